// Stand-in for StrangeIoC: contexts, context views and the cross-context bridge.
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.api
{
	public interface IContext
	{
	}

	public enum ContextKeys
	{
		CONTEXT_VIEW,
		CONTEXT_DISPATCHER
	}

	public enum ContextEvent
	{
		START
	}
}

namespace strange.extensions.context.impl
{
	using strange.extensions.context.api;

	// Keys bound here, dispatched on a context's dispatcher, reach every other live context once.
	public class CrossContextBridge
	{
		internal static readonly List<object> keys = new List<object>();

		public void Bind(object key)
		{
			if (!keys.Contains(key)) keys.Add(key);
		}
	}

	// A context's event bus: listeners, then the bound commands, then the bridge.
	class ContextDispatcher : EventDispatcher
	{
		readonly Context context;

		public ContextDispatcher(Context context) { this.context = context; }

		public override void Dispatch(object key, object data)
		{
			local(key, data);
			if (!CrossContextBridge.keys.Contains(key)) return;
			foreach (Context c in Context.live.ToArray())
				if (c != context && Context.live.Contains(c)) ((ContextDispatcher)c.dispatcher).local(key, data);
		}

		void local(object key, object data)
		{
			IEvent evt = new TmEvent(key, data);
			deliver(evt);
			context.commandBinder.run(evt);
		}
	}

	public class Context : IContext
	{
		public static Context firstContext;
		internal static readonly List<Context> live = new List<Context>();
		internal readonly MonoBehaviour view;

		public IEventDispatcher dispatcher { get; private set; }
		public InjectionBinder injectionBinder { get; private set; }
		public CommandBinder commandBinder { get; private set; }
		public MediationBinder mediationBinder { get; private set; }
		public CrossContextBridge crossContextBridge { get; private set; }

		// Binds, then starts: START runs before the caller gets the context.
		public Context(MonoBehaviour view)
		{
			this.view = view;
			if (firstContext == null) firstContext = this;
			live.Add(this);
			dispatcher = new ContextDispatcher(this);
			injectionBinder = new InjectionBinder(this);
			commandBinder = new CommandBinder(this);
			mediationBinder = new MediationBinder();
			crossContextBridge = new CrossContextBridge();
			mapBindings();
			dispatcher.Dispatch(ContextEvent.START);
		}

		protected virtual void mapBindings()
		{
		}

		internal void remove()
		{
			live.Remove(this);
			if (firstContext == this) firstContext = null;
			if (live.Count == 0) CrossContextBridge.keys.Clear();
		}
	}

	public class MVCSContext : Context
	{
		public MVCSContext(MonoBehaviour view) : base(view)
		{
		}
	}

	// The root of a context; destroying its object ends the context.
	public class ContextView : MonoBehaviour
	{
		public IContext context { get; set; }

		protected virtual void OnDestroy()
		{
			foreach (Context c in Context.live.ToArray())
				if (ReferenceEquals(c.view, this)) c.remove();
		}
	}
}
