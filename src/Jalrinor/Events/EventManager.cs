using System;
using System.Collections.Generic;

namespace Jalrinor.Events
{
    public interface IEvent
    {
    }

    /// <summary>
    /// Hands each posted event to the handlers registered for its exact type.
    /// </summary>
    public class EventManager
    {
        private static EventManager instance;
        private readonly Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();

        public static EventManager GetInstance()
        {
            if (instance == null)
            {
                instance = new EventManager();
            }
            return instance;
        }

        public void Register<T>(Action<T> handler) where T : IEvent
        {
            Delegate current;
            handlers.TryGetValue(typeof(T), out current);
            handlers[typeof(T)] = Delegate.Combine(current, handler);
        }

        public void Unregister<T>(Action<T> handler) where T : IEvent
        {
            Delegate current;
            if (handlers.TryGetValue(typeof(T), out current))
            {
                handlers[typeof(T)] = Delegate.Remove(current, handler);
            }
        }

        public void Post<T>(T e) where T : IEvent
        {
            Delegate current;
            if (handlers.TryGetValue(typeof(T), out current) && current != null)
            {
                ((Action<T>)current)(e);
            }
        }
    }
}
