/*
 * Routes text lines either to the console or to the AppendLine hooks, which do nothing here and
 * are left for subclasses to fill, as are SetDocumentDefault and Flush. After every write it
 * raises PropertyChanged for "Document" so bound listeners can refresh. Deriving from
 * MarshalByRefObject lets an instance be used by reference across application domain boundaries.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.ShipRules.Common
{
    public class ClientTextBuffer : MarshalByRefObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to false, so writes go to AppendLine unless a caller switches console output
        /// on.
        /// </summary>
        private bool _doWriteConsole = false;
        public bool DoWriteConsole
        {
            get
            {
                return _doWriteConsole;
            }
            set
            {
                _doWriteConsole = value;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            // Checks for subscribers first, since invoking an event with no handlers would throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion

        public void WriteLine()
        {
            if(_doWriteConsole)
                Console.WriteLine();
            else
                AppendLine();

            // Raised in console mode too, so listeners hear of every write whichever sink took it.
            NotifyTextChanged();
        }

        public void WriteLine(string value)
        {
            if(_doWriteConsole)
                Console.WriteLine(value);
            else
                AppendLine(value);

            NotifyTextChanged();
        }

        protected virtual void AppendLine()
        {
        }

        protected virtual void AppendLine(string line)
        {
        }

        public virtual void SetDocumentDefault()
        {
        }

        public virtual void Flush()
        {
        }

        private void NotifyTextChanged()
        {
            NotifyPropertyChanged("Document");
        }


        /// <summary>
        /// Delegate for evenhandler Document_TextChanged
        /// </summary>
        /// <param name="document"></param>
        /// <param name="line"></param>
        public delegate void DocumentHandlerDelegate(Object document, String line);

        /// <summary>
        /// A public delegate field rather than an event; nothing in this class invokes it.
        /// </summary>
        public DocumentHandlerDelegate DocumentHandler;
    }

}
