using System;

namespace SyteLio.GUI.Utilities.Messaging
{
    public interface IMessageBus
    {
        void Subscribe<TMessage>(Action<TMessage> handler);
        void Unsubscribe<TMessage>(Action<TMessage> handler);
        void Publish<TMessage>(TMessage message);
    }
}
