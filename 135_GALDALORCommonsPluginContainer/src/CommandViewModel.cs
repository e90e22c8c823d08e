/*
 * Drives a script console. The text in CurrentCommand is run through ScriptCommandHelper, recorded
 * in an in-memory history, and then cleared. After each run, every message the scripting service
 * collected is copied into the journal as a "//" line and into the "Scripting" log category, and
 * then the service's message log is emptied. A JournalChangedMessage rewrites the workspace
 * journal file and refreshes the bound Journal property. SetHistoryItem relies on
 * AddCommandHistory setting the index to -1 after every run.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Model;
using Observable = GALDALOR.Commons.ModelCore.Observable;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Container
{
    public class CommandViewModel : Observable
    {
        /// <summary>
        /// Past commands in run order. Entry 0 is the empty string added by the constructor and by
        /// ClearHistory, so cycling reaches a blank prompt.
        /// </summary>
        private readonly List<string> history = new List<string>();
        private readonly IJournalService journalService;
        private readonly IUndoRedoService undoRedoService;
        private readonly IScriptingService scriptingService;

        private string currentCommand;

        /// <summary>
        /// Index of the entry SetHistoryItem last showed; -1 means nothing has been browsed since
        /// the last run or clear.
        /// </summary>
        private int currentHistoryIndex;

        public CommandViewModel(IJournalService journalService, IScriptingService scriptingService, IEventAggregator eventAggregator, IUndoRedoService undoRedoService)
        {
            this.journalService = journalService;
            this.scriptingService = scriptingService;
            this.undoRedoService = undoRedoService;
            eventAggregator.Subscribe<JournalChangedMessage>(HandleJournalChanged);
            this.history.Add("");
        }

        public void RunScript(string script)
        {
            this.CurrentCommand = script;
            // Goes through Execute, so scripts started from code also enter the history and clear
            // the input.
            Execute();
        }

        public string Journal
        {
            get
            {
                return this.journalService.Journal;
            }
        }

        public string CurrentCommand
        {
            get
            {
                return this.currentCommand;
            }
            set
            {
                if (this.currentCommand != value)
                {
                    this.currentCommand = value;
                    this.RaisePropertyChanged("CurrentCommand");
                }
            }
        }

        private ICommand executeCommand;
        public ICommand ExecuteCommand
        {
            get
            {
                // Created once and cached. CanExecute reads CurrentCommand, so the command stays
                // disabled while the input is blank.
                if (executeCommand == null)
                    executeCommand = new DelegateCommand(Execute, CanExecute);
                return executeCommand;
            }
        }

        /// <summary>
        /// After a run (index -1), the first call jumps to the newest entry whatever delta is.
        /// Later calls step by delta and wrap at both ends. With history "", "a", "b" and delta -1,
        /// the calls give "b", "a", "", then wrap back to "b".
        /// </summary>
        public void SetHistoryItem(int delta)
        {
            if (this.currentHistoryIndex == -1)
            {
                this.currentHistoryIndex = this.history.Count - 1;
            }
            else
            {
                this.currentHistoryIndex += delta;
            }

            if (this.currentHistoryIndex < 0)
            {
                this.currentHistoryIndex = this.history.Count - 1;
            }

            if (this.currentHistoryIndex >= this.history.Count)
            {
                this.currentHistoryIndex = 0;
            }

            if (this.currentHistoryIndex >= 0)
            {
                this.CurrentCommand = this.history[this.currentHistoryIndex];
            }
        }


        public void ClearHistory()
        {
            this.currentHistoryIndex = -1;
            this.history.Clear();
            this.history.Add("");
        }

        public void Execute()
        {
            MouseCursor.SetBusyState();
            LogService.ClearMessageCategory("Scripting");

            // .Result blocks until the script task finishes, so the steps below see the completed
            // run. The command enters the history whether or not it succeeded.
            bool success = ScriptCommandHelper.RunScript(CurrentCommand, this.scriptingService, this.undoRedoService, this.journalService, true).Result;
            this.AddCommandHistory(this.CurrentCommand);
            this.CurrentCommand = string.Empty;

            // The message log exists only on the concrete ScriptingService, so any other
            // IScriptingService implementation makes this cast throw.
            ScriptingService scriptingService = (ScriptingService)this.scriptingService;
            // Show messages

            foreach (GALDALOR.Common.Message message in scriptingService.MessageLog)
            {
                // Every message goes to the journal as a comment line; only Information, Error and
                // Warning messages also go to the log.
                this.journalService.Append("//" + message.Text);
                if (message.Type == GALDALOR.Common.MessageType.Information)
                {
                    LogService.InfoMessage("Scripting", message.Text, true);
                }
                else if (message.Type == GALDALOR.Common.MessageType.Error)
                {
                    LogService.ErrorMessage("Scripting", message.Text, true);
                }
                else if (message.Type == GALDALOR.Common.MessageType.Warning)
                {
                    LogService.WarningMessage("Scripting", message.Text, true);
                }
            }
            // Emptied so that the next run does not repeat these messages.
            scriptingService.MessageLog.Clear();
        }

        private bool CanExecute()
        {
            return !string.IsNullOrWhiteSpace(this.CurrentCommand);
        }

        private void AddCommandHistory(string command)
        {
            this.history.Add(command);
            this.currentHistoryIndex = -1;
        }

        private void HandleJournalChanged(JournalChangedMessage m)
        {
            UpdateJournalFile();
            this.RaisePropertyChanged("Journal");
        }

        private void UpdateJournalFile()
        {
            // Only a PluginWorkspace has a journal file, and one with SkipJournalFile set writes
            // nothing.
            if (ServiceContainer.Current.TryResolve<IWorkspaceService>().CurrentWorkspace is PluginWorkspace workspace)
            {
                if (workspace.SkipJournalFile)
                    return;
                string sessionName = workspace.JournalSessionName;
                workspace.UpdateJournalFile(sessionName);
            }
        }
    }
}
