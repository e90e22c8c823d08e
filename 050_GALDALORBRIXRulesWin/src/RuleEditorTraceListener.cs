using System.Diagnostics;


namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Every Write and WriteLine overload forwards its text to MessageWritten after the default
    /// output.
    /// </summary>
    internal class RuleEditorTraceListener : DefaultTraceListener
    {
        #region properities  and message handler
        public delegate void MessageWrittenEventHandler(MessageWrittenEventArgs e);
         
        public class MessageWrittenEventArgs
        {
            public string Message;
            public MessageWrittenEventArgs(string message)
            {
                this.Message = message;
            }
        }
        #endregion

        #region public events
        public event MessageWrittenEventHandler MessageWritten;
        #endregion

        #region public member functions
        public void OnMessageWritten(string message)
        {
            // With no subscribers nothing is raised; the default output alone remains.
            if (MessageWritten != null)
                MessageWritten(new MessageWrittenEventArgs(message));
        }

        public override void Write(object o)
        {
            base.Write(o);
            // The base output runs first, so it still happens even if a handler throws. A null
            // object reaches handlers as an empty string.
            OnMessageWritten(o != null ? o.ToString() : string.Empty);
        }

        public override void Write(string message)
        {
            base.Write(message);
            // A null message is passed on to handlers unchanged, unlike the object overloads.
            OnMessageWritten(message);
        }

        public override void WriteLine(object o)
        {
            base.WriteLine(o);
            // Handlers get the text without a line break, so they cannot tell WriteLine from
            // Write.
            OnMessageWritten(o != null ? o.ToString() : string.Empty);
        }

        public override void Write(string message, string category)
        {
            base.Write(message, category);
            // The category is dropped; handlers see only the message.
            OnMessageWritten(message);
        }

        public override void Write(object o, string category)
        {
            base.Write(o, category);
            OnMessageWritten(o != null ? o.ToString() : string.Empty);
        }

        public override void WriteLine(string message)
        {
            base.WriteLine(message);
            OnMessageWritten(message);
        }

        public override void WriteLine(string message, string category)
        {
            base.WriteLine(message, category);
            OnMessageWritten(message);
        }

        public override void WriteLine(object o, string category)
        {
            base.WriteLine(o, category);
            OnMessageWritten(o != null ? o.ToString() : string.Empty);
        }
        #endregion
    }
}
