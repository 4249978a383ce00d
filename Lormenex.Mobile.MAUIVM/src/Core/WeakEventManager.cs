using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
namespace Lormenex.Mobile.MAUIVM.Core
{
    /// <summary>
    /// Typed wrapper over the MAUI WeakEventManager that keeps handlers weakly, so subscribers can
    /// still be collected.
    /// </summary>
    public class WeakEventManager<TEventArgs> : AbstractWeakEventManager<TEventArgs>
    {
        //
        // Zusammenfassung:
        //     Adds an event handler.
        //
        // Parameter:
        //   handler:
        //     Event handler.
        //
        //   eventName:
        //     Name of the event.
        //
        // Ausnahmeereignisse:
        //   T:System.ArgumentNullException:
        //     Exception thrown when eventName is null.
        public override void AddEventHandler(EventHandler<TEventArgs> handler, [CallerMemberName] string eventName = "")
        {
            // Cast to Delegate so the base non-generic overload is called and not this method
            // again.
            base.AddEventHandler((Delegate)handler, eventName);
        }

        //
        // Zusammenfassung:
        //     Adds an action-based event handler.
        //
        // Parameter:
        //   action:
        //     Action to be executed when the event is raised.
        //
        //   eventName:
        //     Name of the event.
        public override void AddEventHandler(Action<TEventArgs> action, [CallerMemberName] string eventName = "")
        {
            ArgumentNullException.ThrowIfNull(action, nameof(action));
            var wrapper = new ActionHandler(action, eventName);
            base.AddEventHandler((Delegate)new EventHandler<TEventArgs>(wrapper.Invoke), eventName);
            var handlers = GetActionHandlers(action.Target);
            lock (handlers)
            {
                handlers.Add(wrapper);
            }
        }

        //
        // Zusammenfassung:
        //     Raises an event.
        //
        // Parameter:
        //   sender:
        //     Event sender.
        //
        //   eventArgs:
        //     Event arguments.
        //
        //   eventName:
        //     Name of the event.
        public override void RaiseEvent(object sender, TEventArgs eventArgs, string eventName)
        {
            // Raises to every live handler registered under eventName; handlers whose targets were
            // collected are skipped.
            HandleEvent(sender, eventArgs, eventName);
        }

        //
        // Zusammenfassung:
        //     Removes an event handler.
        //
        // Parameter:
        //   handler:
        //     Event handler.
        //
        //   eventName:
        //     Name of the event.
        //
        // Ausnahmeereignisse:
        //   T:System.ArgumentNullException:
        //     Exception thrown when eventName is null.
        public override void RemoveEventHandler(EventHandler<TEventArgs> handler, [CallerMemberName] string eventName = "")
        {
            base.RemoveEventHandler((Delegate)handler, eventName);
        }

        //
        // Zusammenfassung:
        //     Removes an action-based event handler.
        //
        // Parameter:
        //   action:
        //     Action to be unregistered.
        //
        //   eventName:
        //     Name of the event.
        public override void RemoveEventHandler(Action<TEventArgs> action, [CallerMemberName] string eventName = "")
        {
            ArgumentNullException.ThrowIfNull(action, nameof(action));
            var handlers = GetActionHandlers(action.Target);
            ActionHandler wrapper;
            lock (handlers)
            {
                wrapper = handlers.Find(h => h.Handler.Equals(action) && h.EventName == eventName);
                if (wrapper != null)
                    handlers.Remove(wrapper);
            }
            if (wrapper != null)
                base.RemoveEventHandler((Delegate)new EventHandler<TEventArgs>(wrapper.Invoke), eventName);
        }

        // Keeps each action wrapper alive exactly as long as the action's target.
        private readonly ConditionalWeakTable<object, List<ActionHandler>> _actionHandlers = new ConditionalWeakTable<object, List<ActionHandler>>();
        private readonly List<ActionHandler> _staticActionHandlers = new List<ActionHandler>();

        private List<ActionHandler> GetActionHandlers(object target) =>
            target == null ? _staticActionHandlers : _actionHandlers.GetOrCreateValue(target);

        // Adapts an Action to the (sender, args) shape the base manager invokes.
        private sealed class ActionHandler
        {
            public ActionHandler(Action<TEventArgs> handler, string eventName)
            {
                Handler = handler;
                EventName = eventName;
            }

            public Action<TEventArgs> Handler { get; }

            public string EventName { get; }

            public void Invoke(object sender, TEventArgs eventArgs) => Handler(eventArgs);
        }
    }

    //
    // Zusammenfassung:
    //     Abstract representation of a weak event manager to use when data needs to be passed
    //     to the event handlers.
    //
    // Typparameter:
    //   TEventArgs:
    //     Event type to handle.
    public abstract class AbstractWeakEventManager<TEventArgs> : WeakEventManager
    {
        //
        // Zusammenfassung:
        //     Adds an event handler.
        //
        // Parameter:
        //   handler:
        //     Event handler.
        //
        //   eventName:
        //     Name of the event.
        //
        // Ausnahmeereignisse:
        //   T:System.ArgumentNullException:
        //     Exception thrown when eventName is null.
        public abstract void AddEventHandler(EventHandler<TEventArgs> handler, [CallerMemberName] string eventName = "");

        //
        // Zusammenfassung:
        //     Adds an action-based event handler.
        //
        // Parameter:
        //   action:
        //     Action to be executed when the event is raised.
        //
        //   eventName:
        //     Name of the event.
        public abstract void AddEventHandler(Action<TEventArgs> action, [CallerMemberName] string eventName = "");

        //
        // Zusammenfassung:
        //     Removes an event handler.
        //
        // Parameter:
        //   handler:
        //     Event handler.
        //
        //   eventName:
        //     Name of the event.
        //
        // Ausnahmeereignisse:
        //   T:System.ArgumentNullException:
        //     Exception thrown when eventName is null.
        public abstract void RemoveEventHandler(EventHandler<TEventArgs> handler, [CallerMemberName] string eventName = "");

        //
        // Zusammenfassung:
        //     Removes an action-based event handler.
        //
        // Parameter:
        //   action:
        //     Action to be unregistered.
        //
        //   eventName:
        //     Name of the event.
        public abstract void RemoveEventHandler(Action<TEventArgs> action, [CallerMemberName] string eventName = "");

        //
        // Zusammenfassung:
        //     Raises an event.
        //
        // Parameter:
        //   sender:
        //     Event sender.
        //
        //   eventArgs:
        //     Event arguments.
        //
        //   eventName:
        //     Name of the event.
        public abstract void RaiseEvent(object sender, TEventArgs eventArgs, string eventName);
    }

    public static class WeakEventManagerExtensions
    {
        /// <summary>
        /// Lets the plain MAUI WeakEventManager raise events with untyped arguments.
        /// </summary>
        public static void RaiseEvent(this WeakEventManager weakEventManager, object sender, object eventArgs, string eventName)
        {
            ArgumentNullException.ThrowIfNull(weakEventManager, "weakEventManager");
            weakEventManager.HandleEvent(sender, eventArgs, eventName);
        }
    }
}
