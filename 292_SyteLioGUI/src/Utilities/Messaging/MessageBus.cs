using System;
using System.Collections.Generic;
using System.Linq;

namespace SyteLio.GUI.Utilities.Messaging
{
    /// <summary>
    /// The application's message bus: handlers subscribe by message type and each published
    /// message goes to every handler of its type, in subscription order.
    /// </summary>
    public class MessageBus : IMessageBus
    {
        private readonly Dictionary<Type, List<Delegate>> handlers = new Dictionary<Type, List<Delegate>>();

        public static MessageBus Instance { get; } = new MessageBus();

        public void Subscribe<TMessage>(Action<TMessage> handler)
        {
            if (!handlers.TryGetValue(typeof(TMessage), out List<Delegate> list))
                handlers[typeof(TMessage)] = list = new List<Delegate>();
            list.Add(handler);
        }

        public void Unsubscribe<TMessage>(Action<TMessage> handler)
        {
            if (handlers.TryGetValue(typeof(TMessage), out List<Delegate> list))
                list.Remove(handler);
        }

        /// <summary>
        /// Handlers run on a copy of the list, so a handler may subscribe or unsubscribe.
        /// </summary>
        public void Publish<TMessage>(TMessage message)
        {
            if (handlers.TryGetValue(typeof(TMessage), out List<Delegate> list))
            {
                foreach (Action<TMessage> handler in list.ToList())
                    handler(message);
            }
        }
    }
}
