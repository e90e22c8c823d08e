/*
 * Hosts two script editors: a read-only journal pane (scriptControl) that mirrors the journal
 * service's text, and a command input box whose Return key hands the typed text to the
 * CommandViewModel found in DataContext. The constructor wires each editor's open-window, help and
 * clear callbacks and subscribes to journal and workspace messages. Journal changes are marshalled
 * onto the dispatcher, and the pane is appended to when the new journal is longer than the shown
 * text, or fully replaced otherwise. Up and Down walk the view model's command history unless
 * Shift, Ctrl or an open IntelliPrompt session claims the key. Loaded syncs the journal pane and
 * configures both editors, and closing a workspace empties both.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Sesam.Commons.ApplicationCore;


namespace GALDALOR.Commons.Plugin.Container
{
    public partial class CommandView : UserControl
    {
        /// <summary>
        /// Resolved once in the constructor; it is the source of the journal text shown in the
        /// script pane and is cleared by ClearClickedScriptEditor.
        /// </summary>
        private IJournalService _journalService;
        /// <summary>
        /// At most one script editor window is kept, because OpenScriptWindow closes the previous
        /// one before creating a new one.
        /// </summary>
        private ScriptEditorWindow _scripWindow;

        public CommandView()
        {
            InitializeComponent();
            // Both editors share the same open-window and help actions but get separate clear
            // handlers, since clearing the journal pane also hands its text to the workspace and
            // clears the journal service.
            scriptControl.OpenScriptWindow = OpenScriptWindow;
            scriptControl.OpenFunctionReference = ScriptEditorViewModel.OpenHelp;
            scriptControl.ClearClicked = ClearClickedScriptEditor;
            commandInput.OpenScriptWindow = OpenScriptWindow;
            commandInput.OpenFunctionReference = ScriptEditorViewModel.OpenHelp;
            commandInput.ClearClicked = ClearClickedCommandInput;

            // Services are resolved from the global container at construction time, so the
            // container must be set up before this control is created.
            var aggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            aggregator.Subscribe<JournalChangedMessage>(HandleJournalChanged);
            _journalService = ServiceContainer.Current.Resolve<IJournalService>();
            aggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }

        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            // Only a Closed action clears both editors; any other action leaves their text
            // unchanged.
            if (workspaceChanged.Action == WorkspaceChangeAction.Closed)
            {
                ((ActiproSoftware.Text.Implementation.EditorDocument)scriptControl.CodeEditor.Document).Text = "";
                ((ActiproSoftware.Text.Implementation.EditorDocument)commandInput.CodeEditor.Document).Text = "";
            }
        }

        private void ClearClickedScriptEditor()
        {
            // Without a current PluginWorkspace nothing is handed over or cleared.
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (workspace == null)
                return;
            // The pane's text is passed to the workspace before the journal service is cleared;
            // the order matters because the pane is then reloaded from the emptied journal.
            workspace.AppendToJournalFromFile(scriptControl.CodeEditor.Text);
            _journalService.Clear();
            // Reloads the pane from the service, so after Clear it shows whatever journal text the
            // service still holds.
            scriptControl.CodeEditor.Text = _journalService.Journal;
        }

        private void ClearClickedCommandInput()
        {
            // The input text is cleared even when no view model is bound; only the history
            // clearing needs one.
            var vm = this.DataContext as CommandViewModel;
            ((ActiproSoftware.Text.Implementation.EditorDocument)commandInput.CodeEditor.Document).Text = "";
            vm?.ClearHistory();
        }

        private void HandleJournalChanged(JournalChangedMessage m)
        {
            // While intermediate journaling is suspended, journal messages are ignored; the pane
            // catches up on the next message that arrives while journaling is not suspended.
            if (NauticusHullUndoRedoService.IsIntermediateJournalingSuspended) return;
            UpdateJournal(_journalService.Journal);
        }

        public void UpdateJournal(string journal)
        {
            // BeginInvoke queues the update on the UI thread, so the message may arrive on any
            // thread, and this method returns before the editors change.
            this.Dispatcher.BeginInvoke(() => { UpdateJournalInternal(journal); });
        }

        private void UpdateJournalInternal(string journal)
        {
            ActiproSoftware.Text.Implementation.EditorDocument doc = scriptControl.CodeEditor.Document as ActiproSoftware.Text.Implementation.EditorDocument;

            // If the journal is longer than the shown text, only the tail past the current length
            // is appended. Example: shown "a;\n" (3 chars) and journal "a;\nb;\n" (6 chars) append
            // "b;\n". The prefix itself is not compared.
            if (doc != null && journal.Length > doc.Text.Length)
            {
                doc.AppendText(ActiproSoftware.Text.TextChangeTypes.Typing, journal.Substring(doc.Text.Length));
            }
            else if (doc != null)
            {
                // Same length or shorter: the document is emptied and the full journal is set
                // again.
                doc.Text = "";
                doc.SetText(journal);
            }

            // Each journal update also empties the command input box.
            ActiproSoftware.Text.Implementation.EditorDocument doc2 = commandInput.CodeEditor.Document as ActiproSoftware.Text.Implementation.EditorDocument;
            if (doc2 != null)
            {
                doc2.Text = "";
            }
            // Keeps the newest journal lines in view.
            ScrollViewer.ScrollToBottom();
        }

        private void CommandInputOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var viewModel = this.DataContext as CommandViewModel;

            // Keys pass through untouched when no CommandViewModel is bound.
            if (viewModel == null) return;

            switch (e.Key)
            {
                case Key.Return:
                    ActiproSoftware.Text.Implementation.EditorDocument doc = commandInput.CodeEditor.Document as ActiproSoftware.Text.Implementation.EditorDocument;
                    // IntelliPrompt eats the return key, so we have to catch it before it gets to IntelliPrompt.
                    if (commandInput.CodeEditor.IntelliPrompt.Sessions.Count > 0) break; // Let IntelliPrompt handle it

                    // Return executes the whole input text as CurrentCommand and marks the key
                    // handled so the editor inserts no new line.
                    viewModel.CurrentCommand = doc.Text;
                    viewModel.Execute();
                    e.Handled = true;
                    break;

                case Key.Up:
                    // Shift or Ctrl with Up leaves the key to the editor for selection or
                    // navigation, and an open IntelliPrompt session also keeps it.
                    if (!CanGoToPreviousCommand()) break;

                    if (commandInput.CodeEditor.IntelliPrompt.Sessions.Count > 0) return; // Let IntelliPrompt handle it
                    // -1 steps back through the history and +1 forward; the view model sets
                    // CurrentCommand, which then replaces the input text.
                    viewModel.SetHistoryItem(-1);
                    e.Handled = false; // Let the editor go to the end of the text. 
                    (commandInput.CodeEditor.Document as ActiproSoftware.Text.Implementation.EditorDocument).Text = viewModel.CurrentCommand;
                    scrollViewerCommandInput.ScrollToBottom();
                    break;

                case Key.Down:
                    if (!CanGoToNextCommand()) break;

                    if (commandInput.CodeEditor.IntelliPrompt.Sessions.Count > 0) return; // Let IntelliPrompt handle it
                    viewModel.SetHistoryItem(+1);
                    e.Handled = false; // Let the editor go to the start of the text. 
                    (commandInput.CodeEditor.Document as ActiproSoftware.Text.Implementation.EditorDocument).Text = viewModel.CurrentCommand;
                    scrollViewerCommandInput.ScrollToBottom();
                    break;
            }
        }

        /// <summary>
        /// Returns false while either Shift or Ctrl is held so the editor handles those
        /// combinations; CanGoToNextCommand applies the same rule for Down.
        /// </summary>
        private bool CanGoToPreviousCommand()
        {
            // Do not interfere if shift-key is down to support text/selection operations.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                return false;

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                return false;

            return true;
        }

        private bool CanGoToNextCommand()
        {
            // Do not interfere if shift-key is down to support text/selection operations.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                return false;

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                return false;

            return true;
        }

        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Scrolling errors are written to the console and swallowed, so a text change never
            // raises out of this handler.
            try
            {
                ScrollViewer.ScrollToBottom();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        private void CommandInput_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+W opens the script window; only the left Ctrl key is checked, and W is read
            // from keyboard state rather than from e.Key.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.W))
            {
                OpenScriptWindow();
            }
        }

        private void OpenScriptWindow()
        {
            var workspaceService=ServiceContainer.Current.Resolve<IWorkspaceService>();
            // No window opens unless both the workspace service and a current workspace exist.
            if (workspaceService == null)
                return;
            if(workspaceService.CurrentWorkspace == null)
                return;

            var model = this.DataContext as CommandViewModel;


            // Closes any window already open so that only one exists.
            _scripWindow?.Close();

            _scripWindow = new ScriptEditorWindow();

            // Without a bound view model the window opens with no RunScriptHandler set.
            if (model != null)
                _scripWindow.RunScriptHandler = model.RunScript;

            _scripWindow.Show();
        }

        private void MenuShowScriptWindow_OnClick(object sender, RoutedEventArgs e)
        {
            OpenScriptWindow();
            
        }

        private void menuShowReference_Click(object sender, RoutedEventArgs e)
        {
            ScriptEditorViewModel.OpenHelp();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // If the pane text is a prefix of the journal, only the missing tail is appended (pane
            // "x;" with journal "x;y;" appends "y;"); otherwise the pane is replaced by the full
            // journal. An empty pane is a prefix of any journal, so the first load appends
            // everything.
            if (_journalService.Journal.StartsWith(scriptControl.CodeEditor.Text))
            {
                string journal = _journalService.Journal.Remove(0, scriptControl.CodeEditor.Text.Length);
                scriptControl.CodeEditor.Document.AppendText(ActiproSoftware.Text.TextChangeTypes.TrimTrailingWhitespace, journal);
            }
            else
            {
                scriptControl.CodeEditor.Document.SetText(_journalService.Journal);
            }

            scriptControl.CodeEditor.IsLineNumberMarginVisible = false;
            scriptControl.CodeEditor.IsAutoCorrectEnabled = false;
            scriptControl.CodeEditor.WordWrapMode = ActiproSoftware.Windows.Controls.SyntaxEditor.WordWrapMode.Word;
            // Read-only is set after the text has been loaded above.
            scriptControl.CodeEditor.Document.IsReadOnly = true;

            ScrollViewer.ScrollToBottom();
            scrollViewerCommandInput.ScrollToBottom();

            commandInput.CodeEditor.IsLineNumberMarginVisible = false;
            commandInput.CodeEditor.WordWrapMode = ActiproSoftware.Windows.Controls.SyntaxEditor.WordWrapMode.Word;
        }
    }
}
