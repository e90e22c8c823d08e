/*
 * A trace listener that keeps the default trace output and also raises an event carrying the text
 * of each write, so other code can show the messages. Overloads whose base versions may route text
 * through other overloads raise a depth counter around the base call, so each write produces one
 * event, raised after the base output finishes.
 */
using System.Diagnostics;


namespace GALDALOR.BRIX.Rules.Win
{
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
        /// <summary>
        /// Handlers run on whichever thread wrote the trace message.
        /// </summary>
        public event MessageWrittenEventHandler MessageWritten;
        #endregion

        // Non-zero while a base overload runs that routes its text through the other overloads.
        private int suppressDepth;

        #region public member functions
        public void OnMessageWritten(string message)
        {
            // An event is raised only when there are subscribers and no wrapped base call is
            // running; for example, base.Write(o) reaching the overridden Write(string) sees depth
            // 1 and stays silent, and the outer Write(object) then reports once at depth 0.
            if (MessageWritten != null && suppressDepth == 0)
                MessageWritten(new MessageWrittenEventArgs(message));
        }

        public override void Write(object o)
        {
            suppressDepth++;
            try
            {
                base.Write(o);
            }
            finally
            {
                // The finally block restores the counter even when the base call throws, otherwise
                // every later message would stay silenced; in that case no event is raised for the
                // failed write.
                suppressDepth--;
            }
            // A null object is reported as an empty string rather than passed on as null.
            OnMessageWritten(o != null ? o.ToString() : string.Empty);
        }

        public override void Write(string message)
        {
            // The plain string overloads add no depth, so they report directly unless reached from
            // inside a wrapped overload.
            base.Write(message);
            OnMessageWritten(message);
        }

        public override void WriteLine(object o)
        {
            suppressDepth++;
            try
            {
                base.WriteLine(o);
            }
            finally
            {
                suppressDepth--;
            }
            OnMessageWritten(o != null ? o.ToString() : string.Empty);
        }

        public override void Write(string message, string category)
        {
            suppressDepth++;
            try
            {
                base.Write(message, category);
            }
            finally
            {
                suppressDepth--;
            }
            // Only the message is reported; the category is dropped from the event text.
            OnMessageWritten(message);
        }

        public override void Write(object o, string category)
        {
            suppressDepth++;
            try
            {
                base.Write(o, category);
            }
            finally
            {
                suppressDepth--;
            }
            OnMessageWritten(o != null ? o.ToString() : string.Empty);
        }

        public override void WriteLine(string message)
        {
            base.WriteLine(message);
            OnMessageWritten(message);
        }

        public override void WriteLine(string message, string category)
        {
            suppressDepth++;
            try
            {
                base.WriteLine(message, category);
            }
            finally
            {
                suppressDepth--;
            }
            OnMessageWritten(message);
        }

        public override void WriteLine(object o, string category)
        {
            suppressDepth++;
            try
            {
                base.WriteLine(o, category);
            }
            finally
            {
                suppressDepth--;
            }
            OnMessageWritten(o != null ? o.ToString() : string.Empty);
        }
        #endregion
    }
}
