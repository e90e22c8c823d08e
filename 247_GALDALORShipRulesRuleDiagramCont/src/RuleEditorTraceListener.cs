/*
 * Extends the default trace listener so that text written to it also goes out as a MessageWritten
 * event. Each override first passes the text to the base listener. Subscribers are then called on
 * the same thread before the write returns. Only the string overloads and the null-object case
 * raise the event directly.
 */
using System.Diagnostics;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    internal class RuleEditorTraceListener: DefaultTraceListener
    {
        public delegate void MessageWrittenEventHandler(MessageWrittenEventArgs e);

        public event MessageWrittenEventHandler MessageWritten; 

        /// <summary>
        /// Does nothing when no handler is subscribed. Handlers run on the writing thread, so slow
        /// handlers slow down every trace call.
        /// </summary>
        public void OnMessageWritten(string message)
        {
            if (MessageWritten != null) 
                MessageWritten(new MessageWrittenEventArgs(message));
        }

        public override void Write(object o)
        {
            base.Write(o); 
            // When the object is null, handlers receive an empty string.
            if (o == null) OnMessageWritten(string.Empty); 
        }

        public override void Write(string message)
        {
            base.Write(message); 
            OnMessageWritten(message); 
        }

        public override void WriteLine(object o)
        {
            base.WriteLine(o); 
        }
        /// <summary>
        /// The category is passed to the base listener, which prefixes it to the text that handlers receive.
        /// </summary>
        public override void Write(string message, string category)
        {
            base.Write(message, category);
        }

        public override void Write(object o, string category)
        {
            base.Write(o, category);
        }

        /// <summary>
        /// Handlers get the text without the line break, so they cannot tell a WriteLine call from
        /// a Write call.
        /// </summary>
        public override void WriteLine(string message)
        {
            base.WriteLine(message);
            OnMessageWritten(message);
        }

        public override void WriteLine(string message, string category)
        {
            base.WriteLine(message, category);
        }

        public override void WriteLine(object o, string category)
        {
            base.WriteLine(o, category);
        }

        public class MessageWrittenEventArgs
        {
            public string Message;

            public MessageWrittenEventArgs(string message)
            {
                Message = message;
            }
        }
    }
}
