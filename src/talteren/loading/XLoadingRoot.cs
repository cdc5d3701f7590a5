/*
 * Scene root object that creates the loading context in Awake, which sets up its bindings.
 */
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.context.api;

namespace talteren.loading
{
    public class XLoadingRoot : ContextView
    {
        public XLoadingRoot()
        {

        }

        void Awake()
        {
            context = new talteren.loading.context.XLoadingContext(this);
        }

    }


}
