// Stand-in for StrangeIoC: views, mediators and the mediation binder.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.mediation.api
{
	public interface IMediationBinder
	{
	}
}

namespace strange.extensions.mediation.impl
{
	public class MediationBinding
	{
		internal readonly List<Type> mediators = new List<Type>();

		public MediationBinding To<T>() where T : Mediator
		{
			mediators.Add(typeof(T));
			return this;
		}

		public MediationBinding ToMediator<T>() where T : Mediator { return To<T>(); }
	}

	public class MediationBinder : strange.extensions.mediation.api.IMediationBinder
	{
		internal readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();

		public MediationBinding Bind<T>()
		{
			MediationBinding b;
			if (!bindings.TryGetValue(typeof(T), out b)) bindings[typeof(T)] = b = new MediationBinding();
			return b;
		}

		public MediationBinding BindView<T>() { return Bind<T>(); }
	}

	public class Mediator : MonoBehaviour
	{
		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}
	}

	public class EventMediator : Mediator
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
	}

	// Registers with the context of the nearest ContextView above whose context is set:
	// at Awake, else at Start (with the first context when there is none).
	public class View : MonoBehaviour
	{
		// null until registered; not a value field, so Instantiate's copy starts unregistered.
		List<Mediator> mediators;

		protected virtual void Awake()
		{
			register(findContext());
		}

		protected virtual void Start()
		{
			register(findContext() ?? Context.firstContext);
		}

		protected virtual void OnDestroy()
		{
			if (mediators == null) return;
			List<Mediator> ms = mediators;
			mediators = new List<Mediator>();
			foreach (Mediator m in ms) m.OnRemove();
		}

		Context findContext()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				ContextView cv = t.GetComponent<ContextView>();
				if (cv != null && cv.context != null) return cv.context as Context;
			}
			return null;
		}

		static void registerBelow(Transform parent, Context context)
		{
			for (int i = 0; i < parent.childCount; i++) {
				Transform child = parent.GetChild(i);
				foreach (View v in child.GetComponents<View>()) v.register(context);
				registerBelow(child, context);
			}
		}

		// The views beneath first, then this one is injected and gets its bound mediators.
		void register(Context context)
		{
			if (mediators != null || context == null) return;
			mediators = new List<Mediator>();
			registerBelow(transform, context);
			context.injectionBinder.Inject(this);
			MediationBinding b;
			if (!context.mediationBinder.bindings.TryGetValue(GetType(), out b)) return;
			foreach (Type t in b.mediators) {
				Mediator m = (Mediator)gameObject.AddComponent(t);
				mediators.Add(m);
				context.injectionBinder.Inject(m, this);
				m.OnRegister();
			}
		}
	}

	public class EventView : View
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
	}
}
