// Stand-in for StrangeIoC: the [Inject] attribute and the injection binder.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

// Marks a property or field to be set by the injector; name picks a named value (ContextKeys).
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute
{
	public object name;
	public InjectAttribute() { }
	public InjectAttribute(object name) { this.name = name; }
}

namespace strange.extensions.injector.api
{
	public interface IInjectionBinder
	{
		void Inject(object target);
	}
}

namespace strange.extensions.injector.impl
{
	public class InjectionBinding
	{
		internal bool singleton, cross;
		internal object instance;

		public InjectionBinding ToSingleton() { singleton = true; return this; }

		// The binding and its single instance are seen from every live context.
		public InjectionBinding CrossContext() { cross = true; return this; }
	}

	public class InjectionBinder : strange.extensions.injector.api.IInjectionBinder
	{
		const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		readonly Context context;
		readonly Dictionary<Type, InjectionBinding> bindings = new Dictionary<Type, InjectionBinding>();

		public InjectionBinder(Context context) { this.context = context; }

		public InjectionBinding Bind<T>() { return Bind(typeof(T)); }

		public InjectionBinding Bind(Type type)
		{
			InjectionBinding b = new InjectionBinding();
			bindings[type] = b;
			return b;
		}

		// Own bindings first, then the cross-context bindings of the live contexts.
		InjectionBinding find(Type type)
		{
			InjectionBinding b;
			if (bindings.TryGetValue(type, out b)) return b;
			foreach (Context c in Context.live)
				if (c.injectionBinder.bindings.TryGetValue(type, out b) && b.cross) return b;
			return null;
		}

		public object GetInstance(Type type, object name = null)
		{
			if (name != null) {
				if (name.Equals(ContextKeys.CONTEXT_VIEW)) return context.view.gameObject;
				if (name.Equals(ContextKeys.CONTEXT_DISPATCHER)) return context.dispatcher;
				throw new Exception("Strange: no binding for " + type + " named " + name);
			}
			// Every unnamed dispatcher is a new private one.
			if (type == typeof(IEventDispatcher)) return new EventDispatcher();
			InjectionBinding b = find(type);
			if (b == null) throw new Exception("Strange: no binding for " + type);
			if (!b.singleton) return Create(type);
			if ((object)b.instance == null) {
				// Stored before injection, so a cycle gets this same instance; the context that
				// asks first injects it (its CONTEXT_VIEW, its dispatcher).
				b.instance = New(type);
				Inject(b.instance);
			}
			return b.instance;
		}

		internal static object New(Type type)
		{
			return Activator.CreateInstance(type, ALL | BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal object Create(Type type)
		{
			object o = New(type);
			Inject(o);
			return o;
		}

		public void Inject(object target) { Inject(target, null); }

		// view, when given, fills the unnamed members its type can be assigned to (a mediator's view).
		internal void Inject(object target, object view)
		{
			foreach (MemberInfo m in target.GetType().GetMembers(ALL)) {
				PropertyInfo p = m as PropertyInfo;
				FieldInfo f = m as FieldInfo;
				if (p == null && f == null) continue;
				InjectAttribute a = m.GetCustomAttribute<InjectAttribute>();
				if (a == null) continue;
				Type t = p != null ? p.PropertyType : f.FieldType;
				object v = a.name == null && view != null && t.IsInstanceOfType(view) ? view : GetInstance(t, a.name);
				if (p != null) p.SetValue(target, v); else f.SetValue(target, v);
			}
		}
	}
}
