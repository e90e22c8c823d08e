/*
 * Base view model for dialogs. The constructor registers an OK command wired to Submit and
 * CanSubmit and, unless told not to, a Cancel command wired to Cancel and CanCancel, storing both
 * in a dictionary keyed by name. Submit records an OK result and then closes only if CanClose
 * allows, while Cancel records a Cancel result and closes unconditionally. Closing goes through
 * DialogWindow and does nothing until that window has been assigned. Sizing defaults to manual,
 * with NaN width and height and zero minimums.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Presentation.Controls;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public abstract class DialogViewModel : ViewModelBase
    {
        private enum LocalizationKeys
        {
            Cancel,
            OK
        }

        private IDictionary<string, DialogCommand> dialogCommands;
        /// <summary>
        /// Starts as Cancel, so Accepted() returns false unless Submit has run since the last
        /// Cancel.
        /// </summary>
        private DialogResult dialogResult = DialogResult.Cancel;
        private SizeToContent sizeToContent;

        protected DialogViewModel(ILocalizationService localizationService, IPresentationPreferences presentationPreferences, Boolean includeCancelCommand = true) : base(localizationService)
        {
            // The commands hold delegates to the virtual Submit, Cancel and CanSubmit, so
            // overrides in derived classes are the ones called when the commands run.
            InitializeDialogCommands(includeCancelCommand);
            WindowScale = presentationPreferences.ShellWindowScale;

            SizeToContent = SizeToContent.Manual;
            // NaN leaves width and height unspecified until a derived class sets them through the
            // protected setters.
            Width = Double.NaN;
            Height = Double.NaN;
            MinWidth = 0;
            MinHeight = 0;
        }

        public IDictionary<String, DialogCommand> DialogCommands
        {
            // Created on first access, so commands can be added from the constructor, and the
            // getter never returns null.
            get {return dialogCommands ?? (dialogCommands = new Dictionary<String, DialogCommand>());}
        }

        public DialogResult DialogResult
        {
            get { return dialogResult; }
        }

        public IDialogWindow DialogWindow { get; protected internal set; }

        /// <summary>
        /// Returns Height;
        /// </summary>
        public Double Height
        {
            get;
            protected set;
        }

        /// <summary>
        /// Return MinHeight
        /// </summary>
        public Double MinHeight
        {
            get;
            protected set;
        }

        /// <summary>
        /// Returns MinWidth
        /// </summary>
        public Double MinWidth
        {
            get;
            protected set;
        }

        /// <summary>
        /// Returns Icon
        /// </summary>
        public ImageSource Icon
        {
            get;
            protected set;
        }

        public SizeToContent SizeToContent
        {
            get { return sizeToContent; }
            set
            {
                // Only this sizing property goes through SetValue; Width, Height and the minimums
                // are plain auto-properties.
                SetValue( ref sizeToContent, value, () => SizeToContent);
            }
        }

        /// <summary>
        /// Returns Width
        /// </summary>
        public Double Width
        {
            get;
            protected set;
        }

        /// <summary>
        /// Returns WindowScale
        /// </summary>
        public Double WindowScale { get; private set; }

        protected DialogCommand SubmitCommand { get; private set; }

        public Boolean Accepted()
        {
            return DialogResult == DialogResult.OK;
        }

        public override Boolean CanClose()
        {
            return true;
        }

        /// <summary>
        /// Unlike Submit, this does not consult CanClose before closing.
        /// </summary>
        public virtual void Cancel()
        {
            dialogResult = DialogResult.Cancel;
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
        /// The result becomes OK before CanClose is checked, so if CanClose returns false the
        /// dialog stays open but Accepted() already reports true.
        /// </summary>
        public virtual void Submit()
        {
            dialogResult = DialogResult.OK;
            TryClose();
        }

        public void TryClose()
        {
            if (CanClose())
            {
                Close();
            }
        }

        protected void AddCancelCommand(Action execute, Func<Boolean> canExecute)
        {
            var commandName = this.GetLocalizedString(LocalizationKeys.Cancel);
            // The key is the enum member's name, "Cancel", so a second call is ignored by
            // AddDialogCommand.
            AddDialogCommand(LocalizationKeys.Cancel, new DialogCommand(commandName, execute, canExecute, false, true));
        }

        protected void AddDialogCommand( Object commandName, Action execute, Func<Boolean> canExecute)
        {
            if (commandName == null)
                throw new ArgumentNullException("commandName");

            var caption = this.GetLocalizedString(commandName);
            // The caption is localized from the key object, while the dictionary key is its
            // ToString(); for example, the enum value OK gives the key "OK".
            AddDialogCommand(commandName.ToString(), new DialogCommand(caption, execute, canExecute, false, false));
        }

        /// <summary>
        /// The first command added under a name wins. This overload has no null check, so a null
        /// name fails at ToString().
        /// </summary>
        protected void AddDialogCommand( Object commandName, DialogCommand command)
        {
            // Skip if already added.
            if (DialogCommands.ContainsKey(commandName.ToString()))
                return;

            DialogCommands.Add( commandName .ToString(), command);
        }

        protected DialogCommand AddOkCommand(Action execute, Func<Boolean> canExecute)
        {
            var commandName = this.GetLocalizedString(LocalizationKeys.OK);
            // If an "OK" entry already exists, this new command is still returned and becomes
            // SubmitCommand, but it is not stored in DialogCommands.
            var command = new DialogCommand(commandName, execute, canExecute, true, false);
            AddDialogCommand(LocalizationKeys.OK, command);

            return command;
        }

        protected Boolean CanCancel()
        {
            return true;
        }

        protected virtual Boolean CanSubmit()
        {
            return true;
        }

        void InitializeDialogCommands(Boolean includeCancelCommand)
        {
            // SubmitCommand keeps a direct reference to the OK command for derived classes.
            this.SubmitCommand = AddOkCommand(Submit, CanSubmit);

            if (includeCancelCommand)
            {
                AddCancelCommand(Cancel, CanCancel );
            }
        }
    }
}
