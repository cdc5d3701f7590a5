// Stand-in for StrangeIoC: commands and the command binder.
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.command.api
{
	/// <summary>
	/// This interface declares no members in this stub, unlike StrangeIoC's ICommandBinder, which
	/// declares Bind and ReactTo among others.
	/// </summary>
	public interface ICommandBinder
	{
	}
}

namespace strange.extensions.command.impl
{
	public class Command
	{
		internal CommandBinder binder;

		public virtual void Execute()
		{
		}

		// A retained command is kept alive until Release, for its later events.
		public void Retain()
		{
			if (!binder.retained.Contains(this)) binder.retained.Add(this);
		}

		public void Release()
		{
			binder.retained.Remove(this);
		}
	}

	public class EventCommand : Command
	{
		public IEvent evt { get; set; }

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
	}

	public class CommandBinding
	{
		internal object key;
		internal bool once;
		internal readonly List<Type> commands = new List<Type>();

		public CommandBinding To<T>() where T : Command
		{
			commands.Add(typeof(T));
			return this;
		}

		// Unbinds after the first run.
		public CommandBinding Once()
		{
			once = true;
			return this;
		}
	}

	public class CommandBinder : strange.extensions.command.api.ICommandBinder
	{
		readonly Context context;
		readonly List<CommandBinding> bindings = new List<CommandBinding>();
		internal readonly List<Command> retained = new List<Command>();

		public CommandBinder(Context context) { this.context = context; }

		public CommandBinding Bind(object key)
		{
			CommandBinding b = new CommandBinding();
			b.key = key;
			bindings.Add(b);
			return b;
		}

		// A new command per event: made and injected, given the event, executed.
		internal void run(IEvent evt)
		{
			foreach (CommandBinding b in bindings.ToArray()) {
				if (!Equals(b.key, evt.type) || !bindings.Contains(b)) continue;
				if (b.once) bindings.Remove(b);
				foreach (Type t in b.commands) {
					Command c = (Command)context.injectionBinder.Create(t);
					c.binder = this;
					EventCommand ec = c as EventCommand;
					if (ec != null) ec.evt = evt;
					c.Execute();
				}
			}
		}
	}
}
