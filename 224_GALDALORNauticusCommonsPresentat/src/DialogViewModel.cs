/*
 * Base class for dialog view models, holding sizing hints, title, result, a keyed set of dialog
 * commands and the window that hosts the dialog. The constructor always registers an OK command
 * wired to Submit, and optionally a Cancel command wired to Cancel. Submit marks the result
 * Accepted and closes only if CanClose allows; Cancel marks it Canceled and closes
 * unconditionally. The result starts as Canceled, so a window closed any other way leaves Accepted
 * returning false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    public abstract class DialogViewModel : INotifyPropertyChanged
    {
        private GALDALOR.Sesam.Commons.ApplicationCore.DialogResult dialogResult = GALDALOR.Sesam.Commons.ApplicationCore.DialogResult.Canceled;
        private SizeToContent sizeToContent;
        private IDictionary<string, DialogCommand> dialogCommands;
        private string title;

        /// <summary>
        /// NaN means no explicit size; DialogWindow copies Width and Height only when they are not
        /// NaN.
        /// </summary>
        public double Width { get; protected set; } = Double.NaN;

        public double Height { get; protected set; } = Double.NaN;

        /// <summary>
        /// Positive infinity leaves the window unbounded once it is copied to the window's maximum
        /// size.
        /// </summary>
        public double MaxHeight { get; protected set; } = Double.PositiveInfinity;

        public double MaxWidth { get; protected set; } = Double.PositiveInfinity;

        protected DialogViewModel(bool includeCancelCommand = false)
        {
            InitializeDialogCommands(includeCancelCommand);

            this.SizeToContent = System.Windows.SizeToContent.Manual;

            this.Width = Double.NaN;
            this.Height = Double.NaN;

            this.MinWidth = 0.0;
            this.MinHeight = 0.0;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public IDictionary<string, DialogCommand> DialogCommands
        {
            // Created on first access; the constructor's command registration is normally that
            // first access.
            get { return dialogCommands ?? (dialogCommands = new Dictionary<string, DialogCommand>()); }
        }

        public GALDALOR.Sesam.Commons.ApplicationCore.DialogResult DialogResult
        {
            get { return dialogResult; }
        }

        public double MinHeight { get; protected set; }

        public double MinWidth { get; protected set; }

        public SizeToContent SizeToContent
        {
            get { return sizeToContent; }
            set
            {
                if (sizeToContent == value)
                {
                    return;
                }

                sizeToContent = value;

                OnPropertyChanged();
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                if (title == value)
                {
                    return;
                }

                title = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set by DialogService when it creates the window; while it is null, Close does nothing.
        /// </summary>
        public IDialogWindow DialogWindow { get; protected internal set; }

        /// <summary>
        /// The OK command created in the constructor, kept so subclasses can reach it.
        /// </summary>
        protected DialogCommand SubmitCommand { get; private set; }

        public bool Accepted()
        {
            return DialogResult == GALDALOR.Sesam.Commons.ApplicationCore.DialogResult.Accepted;
        }

        /// <summary>
        /// Subclasses override this to veto closing through Submit and TryClose; Cancel and Close
        /// ignore it.
        /// </summary>
        public virtual bool CanClose()
        {
            return true;
        }

        public virtual void Cancel()
        {
            this.dialogResult = GALDALOR.Sesam.Commons.ApplicationCore.DialogResult.Canceled;

            Close();
        }

        public virtual void Close()
        {
            if (DialogWindow != null)
            {
                DialogWindow.Close();
            }
        }

        /// <summary>
        /// The result is set before the close check, so a close refused by CanClose still leaves
        /// DialogResult at Accepted.
        /// </summary>
        public virtual void Submit()
        {
            this.dialogResult = GALDALOR.Sesam.Commons.ApplicationCore.DialogResult.Accepted;

            TryClose();
        }

        public void TryClose()
        {
            if (CanClose())
            {
                Close();
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Reading the event into a local keeps a handler removed between the null check and
            // the call from causing a null reference.
            var eventHandler = this.PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Support methods for working with multiple dialog commands

        protected void AddCancelCommand(Action execute, Func<bool> canExecute)
        {
            AddDialogCommand("Cancel", new DialogCommand("Cancel", execute, canExecute, false, true));
        }

        /// <summary>
        /// Any object can serve as the name; its ToString() becomes both the dictionary key and the
        /// command name.
        /// </summary>
        protected void AddDialogCommand(object commandName, Action execute, Func<bool> canExecute)
        {
            if (commandName == null)
            {
                throw new ArgumentNullException("commandName");
            }

            AddDialogCommand(commandName.ToString(), new DialogCommand(commandName.ToString(), execute, canExecute, false, false));
        }

        protected void AddDialogCommand(object commandName, DialogCommand command)
        {
            // A duplicate key is ignored, so the first command registered under a name stays in
            // place.
            if (!DialogCommands.ContainsKey(commandName.ToString()))
            {
                DialogCommands.Add(new KeyValuePair<string, DialogCommand>(commandName.ToString(), command));
            }
        }

        /// <summary>
        /// If an "OK" entry already exists, the new command is still returned but is not stored in
        /// DialogCommands.
        /// </summary>
        protected DialogCommand AddOkCommand(Action execute, Func<bool> canExecute)
        {
            var cmd = new DialogCommand("OK", execute, canExecute, true, false);
            AddDialogCommand("OK", cmd);
            return cmd;
        }

        protected bool CanCancel()
        {
            return true;
        }

        protected virtual bool CanSubmit()
        {
            return true;
        }

        /// <summary>
        /// Runs from the base constructor, so these commands exist before any derived constructor
        /// body runs; the lambdas call the virtual Submit and Cancel, so overrides take effect when
        /// the commands execute.
        /// </summary>
        private void InitializeDialogCommands(bool includeCancelCommand)
        {
            SubmitCommand = AddOkCommand(() => Submit(), CanSubmit);

            if (includeCancelCommand)
            {
                AddCancelCommand(() => Cancel(), CanCancel);
            }
        }

        #endregion
    }
}
