/*
 * A delegate command that also records a name and whether it acts as the dialog's default or
 * cancel command; these values are set only in the constructor.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class DialogCommand : DelegateCommand, INotifyPropertyChanged
    {
        public DialogCommand(string commandName, Action executeMethod, Func<bool> canExecuteMethod, bool isDefault,
            bool isCancel)
            : base(executeMethod, canExecuteMethod)
        {
            CommandName = commandName;
            IsDefault = isDefault;
            IsCancel = isCancel;
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        #region Public Properties

        public string CommandName { get; private set; }

        public bool IsCancel { get; private set; }

        public bool IsDefault { get; private set; }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Copying the event to a local first means a handler removed between the null check and
        /// the call cannot cause a null invocation; a null name signals that all properties
        /// changed.
        /// </summary>
        protected virtual void OnPropertyChanged([CanBeNull] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion Protected Methods
    }
}
