namespace SyteLio.GUI.Utilities.Messaging
{
    /// <summary>
    /// A named notification and the object that sent it.
    /// </summary>
    public class MessageBusMsgArgs
    {
        public readonly object sender;
        public readonly string messageName;

        public MessageBusMsgArgs(object sender, string messageName)
        {
            this.sender = sender;
            this.messageName = messageName;
        }
    }
}
