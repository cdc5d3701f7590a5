/*
 * Binds the loading scene's model, view-mediator pair and one-time startup command.
 */
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.context.api;

using talteren.loading.view;
using talteren.loading.view.mediator;
using talteren.loading.controller;

namespace talteren.loading.context
{
    public class XLoadingContext : MVCSContext
    {
        public XLoadingContext(MonoBehaviour view) : base(view)
        {
            Debug.Log("Loading INIT");
        }

        override protected void mapBindings()
        {
            // Nothing is bound when this is the first context, that is, when the loading scene is
            // the first to start a context; the bindings apply only when it is entered from
            // another context.
            if (this != strange.extensions.context.impl.Context.firstContext)
            {
                injectionBinder.Bind<talteren.loading.model.AsyncOperationModel>().ToSingleton();
                mediationBinder.Bind<LoadingContainerView>().To<LoadingContainerMediator>();
                commandBinder.Bind(ContextEvent.START).To<StarupCommand>().Once();
            }
        }
    }
}
