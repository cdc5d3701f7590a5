// Stand-in for StrangeIoC: events and event dispatchers.
using System;
using System.Collections.Generic;

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public interface IEvent
	{
		object type { get; set; }
		object data { get; set; }
	}

	public interface IEventDispatcher
	{
		void AddListener(object key, Action<IEvent> callback);
		void RemoveListener(object key, Action<IEvent> callback);
		void Dispatch(object key);
		void Dispatch(object key, object data);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	using strange.extensions.dispatcher.eventdispatcher.api;

	/// <summary>
	/// Events here carry no target and TmEvent takes none, unlike StrangeIoC, where each event also
	/// holds the dispatcher that sent it.
	/// </summary>
	public class TmEvent : IEvent
	{
		public object type { get; set; }
		public object data { get; set; }
		public TmEvent(object type, object data) { this.type = type; this.data = data; }
	}

	// Keys are enum values or strings, compared with Equals.
	public class EventDispatcher : IEventDispatcher
	{
		readonly List<KeyValuePair<object, Action<IEvent>>> listeners = new List<KeyValuePair<object, Action<IEvent>>>();

		int find(object key, Action<IEvent> callback)
		{
			return listeners.FindIndex(l => Equals(l.Key, key) && l.Value == callback);
		}

		public void AddListener(object key, Action<IEvent> callback)
		{
			if (find(key, callback) < 0) listeners.Add(new KeyValuePair<object, Action<IEvent>>(key, callback));
		}

		public void RemoveListener(object key, Action<IEvent> callback)
		{
			int i = find(key, callback);
			if (i >= 0) listeners.RemoveAt(i);
		}

		public void Dispatch(object key) { Dispatch(key, null); }

		public virtual void Dispatch(object key, object data) { deliver(new TmEvent(key, data)); }

		// Iterates a copy: callbacks may add or remove listeners; removed ones are skipped.
		protected void deliver(IEvent evt)
		{
			foreach (KeyValuePair<object, Action<IEvent>> l in listeners.ToArray())
				if (Equals(l.Key, evt.type) && listeners.Contains(l)) l.Value(evt);
		}
	}
}
