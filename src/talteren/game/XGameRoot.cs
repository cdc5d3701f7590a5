/*
 * Creates the game's XRootContext in Awake, with this component as its context view.
 */
using UnityEngine;

using strange.extensions.context.impl;
using talteren;

namespace talteren.game
{
	public class XGameRoot : ContextView
	{
		public XGameRoot()
		{
		}

		void Awake()
		{
			context = new XRootContext(this);
		}  
	}
}
