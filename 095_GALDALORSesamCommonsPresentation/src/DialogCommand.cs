using System;
using System.ComponentModel;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>View model for a dialog commands (Ok, cancel, Yes, No, etc)</summary>
    public class DialogCommand : DelegateCommand, INotifyPropertyChanged
    {
        /// <summary>Initializes an instance of the <see cref="DialogCommand" /> class</summary>
        /// <param name="commandName"></param>
        /// <param name="executeMethod"></param>
        /// <param name="canExecuteMethod"></param>
        /// <param name="isDefault"></param>
        /// <param name="isCancel"></param>
        public DialogCommand (string commandName, Action executeMethod, Func<bool> canExecuteMethod, bool isDefault, bool isCancel)
            : base (executeMethod, canExecuteMethod)
        {
            // Name and roles are fixed at construction, since every setter is private.
            CommandName = commandName;
            IsDefault = isDefault;
            IsCancel = isCancel;
        }

        /// <summary>Name of this command, will appear in the toolbar</summary>
        public string CommandName { get; private set; }
        /// <summary>
        /// No change notification is raised for these flags because they cannot change after
        /// construction.
        /// </summary>
        public bool IsCancel{ get; private set; }
        public bool IsDefault { get; private set; }

        /// <summary>Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises the <see cref="PropertyChanged" /> event.</summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected virtual void OnPropertyChanged (string propertyName = null)
        {
            // Copying the delegate to a local keeps the null check and the call on the same list,
            // even if the last handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // A null name follows the WPF convention meaning that all properties changed.
                handler (this, new PropertyChangedEventArgs (propertyName));
            }
        }
    }
}
