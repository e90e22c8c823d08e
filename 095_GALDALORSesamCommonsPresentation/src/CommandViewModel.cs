using System;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Scripting.AutoCompletion;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System.Windows.Input;

    /// <summary>
    /// View model for the command input.
    /// </summary>
    public class CommandViewModel : ExecuteScriptViewModel
    {
        private readonly IJournalService journalService;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandViewModel"/> class.
        /// </summary>
        public CommandViewModel(
            ILocalizationService localizationService,
            IWorkspaceService workspaceService,
            IScriptingService scriptingService,
            IUndoRedoService undoRedoService,
            IEventAggregator eventAggregator,
            IPresentationPreferences presentationPreferences,
            IOutputService outputService,
            IJournalService journalService,
            IAutoCompletionProvider autoCompletionProvider,
            IChangeNotificationService changeNotificationService,
            IExceptionService exceptionService)
            : base(localizationService, workspaceService, scriptingService, undoRedoService, eventAggregator, outputService, presentationPreferences, changeNotificationService, exceptionService)
        {
            this.journalService = journalService;
            AutoCompletionProvider = autoCompletionProvider;

            Title = this.GetLocalizedString(LocalizationKeys.Title);

            // With an event aggregator, a journal change refreshes the bound Journal property.
            if (eventAggregator != null)
                eventAggregator.Subscribe<JournalChangedMessage>(msg => RaisePropertyChanged(() => Journal));
        }

        /// <summary>
        /// Gets the journal.
        /// </summary>
        public string Journal
        {
            get { return journalService.Journal; }
            // The setter ignores the value; the journal changes only through the journal service.
            set { }
        }

        /// <summary>
        /// Gets the auto completion provider.
        /// </summary>
        public IAutoCompletionProvider AutoCompletionProvider { get; private set; }

        /// <summary>
        /// Gets or sets the command to copy the current selection to the clipboard.
        /// </summary>
        public ICommand CopySelectionCommand { get; set; }

        /// <summary>
        /// Check whether the journal can be cleared.
        /// </summary>
        /// <returns>True when the journal can be cleared; otherwise false.</returns>
        protected override bool CanClear()
        {
            // Clearing is allowed only when the journal holds some text.
            return Journal.Length > 0;
        }

        /// <summary>
        /// Clears the journal.
        /// </summary>
        protected override void Clear()
        {
            journalService.Clear();
            // CanClear depends on the journal's length, so the command's enabled state must be
            // refreshed after clearing.
            ClearCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Handles the comments.
        /// </summary>
        /// <param name="comments">The comments.</param>
        protected override void HandleComments(string comments)
        {
            // Comments are written to the journal as JavaScript comments.
            journalService.AppendJavaScriptComment(comments);
        }

        #region LocalizationKeys enum

        /// <summary>
        /// The enum containing the list of localization keys used to localize the text in the command.
        /// </summary>
        private enum LocalizationKeys
        {
            Title
        }
        #endregion
    }
}
