/*
 * Holds a message and its description. The message is fixed when the entry is built, while the
 * description can be replaced later through its setter.
 */
namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class MessageListEntry
    {
        private string _message;
        private string _description;

        public MessageListEntry(string message, string descriptopn)
        {
            _message = message;
            _description = descriptopn;
        }

        public string Message
        {
            get { return _message; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
