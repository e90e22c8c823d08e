/*
 * Window for editing the workspace's JavaScript attachments in a code editor and for handing
 * script text to a run handler set by the caller. When a workspace is open, the constructor builds
 * the view model, loads the attachments and shows the active one's script. The editor's
 * ScriptModified callback is pointed at whichever attachment is shown, whether it is new, opened
 * from disk or picked in the combo box. Each event handler catches exceptions and logs them under
 * "Scripting" so they do not escape.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ActiproSoftware.Text.Implementation;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using Microsoft.Win32;
using System.Linq;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    /// Interaction for ScriptEditorWindow.xaml
    /// </summary>
    public partial class ScriptEditorWindow : Window
    {
        /// <summary>
        /// Resolved once in the constructor. If the service is not a WorkspaceService, this stays
        /// null and the constructor stops before setting any data context.
        /// </summary>
        private readonly WorkspaceService? _workspaceService;

        public ScriptEditorWindow()
        {
            _workspaceService =
            ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService;
            InitializeComponent();
            try
            {
                // With no open workspace the window has no data context, so OpenFile later finds
                // no view model and creates nothing.
                if (_workspaceService?.CurrentWorkspace is null)
                    return;

                ScriptEditorViewModel scriptEditorVM = new();
                DataContext = scriptEditorVM;

                // LoadAttachments returns the attachment to show first. Its script fills the
                // editor, and its ScriptModified receives the editor's change notifications.
                var activeJs = scriptEditorVM.LoadAttachments();
                // Lets the view model start the same new-file routine as the New button.
                scriptEditorVM.NewFileHandler = new ScriptEditorViewModel.NewFileHandlerDelegate(NewFile);
                // If the document is some other type, the text is not set, but the callback below
                // is still wired.
                EditorDocument? document = scriptControl.CodeEditor.Document as EditorDocument;
                if (document != null)
                {
                    document.Text = (activeJs).Script;
                }
                scriptControl.ScriptModified = new JavaScriptAttachment.ScriptModifiedDelegate(activeJs.ScriptModified);
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Scripting", ex.Message, true);
            }
        }

        /// <summary>
        /// Receives the script text to run. RunScriptClick passes either the selection or the whole
        /// document.
        /// </summary>
        public delegate void RunScriptHandlerDelegate(string script);

        /// <summary>
        /// Gets or sets the run script handler.
        /// </summary>
        /// <value>The run script handler.</value>
        public RunScriptHandlerDelegate? RunScriptHandler { get; set; }

        /// <summary>
        /// Run the selected script when clicking the Run button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void RunScriptClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (scriptControl.CodeEditor.Document != null)
                {
                    EditorDocument? document = scriptControl.CodeEditor.Document as EditorDocument;

                    // A non-empty selection runs on its own. For example, selecting one line sends
                    // just that line; with nothing selected, the full document text is sent.
                    if (!string.IsNullOrEmpty(scriptControl.CodeEditor.ActiveView.SelectedText))
                    {
                        RunScriptHandler!(scriptControl.CodeEditor.ActiveView.SelectedText);
                    }
                    else
                    {
                        RunScriptHandler!(document?.Text);
                    }
                }
            }
            catch (Exception exception)
            {
                LogService.ErrorMessage("Scripting", exception.Message, true);
            }
        }

        private void OnNewFileButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                NewFile();
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Scripting", ex.Message, true);
            }
        }

        /// <summary>
        /// Creates an attachment named "UserScript" and shows the text the view model gave it. It
        /// then raises notifications so the attachment list, the selected index and the name field
        /// refresh.
        /// </summary>
        private void NewFile()
        {
            OpenFile("UserScript.js", null);
            var vm = DataContext as ScriptEditorViewModel;
            vm?.PropertyChanged("JavaScriptAttachments");
            vm?.PropertyChanged("SelectedJSIndex");
            vm?.PropertyChanged("ChangedItemName");
        }

        private void OnOpenFileButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                if (pluginStorageService == null) return;
                // The dialog starts in the workspace folder under the storage client's root; for
                // example, root "data" with relative path "ws1" gives "data\ws1".
                var userFolder = Path.Combine(pluginStorageService!.ClientAdapter.ClientRoot, _workspaceService.CurrentWorkspace.RelativePath);
                OpenFileDialog fileDialog = new()
                {
                    InitialDirectory = userFolder
                };

                // The chosen file must already exist only when the window is not browser hosted.
                if (!BrowserInteropHelper.IsBrowserHosted)
                {
                    fileDialog.CheckFileExists = true;
                }
                fileDialog.Multiselect = false;
                fileDialog.Filter = "JavaScript files (*.js)|*.js|All files (*.*)|*.*";
                if (fileDialog.ShowDialog() == true)
                {
                    // The stream is disposed when this block ends, after OpenFile has read it into
                    // the editor.
                    using var stream = fileDialog.OpenFile();
                    OpenFile(Path.GetFileName(fileDialog.FileName), stream);
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Scripting", ex.Message, true);
            }
        }

        private void OpenFile(string filename, Stream? stream)
        {
            // The attachment takes the bare name, so "Foo.js" becomes "Foo". It is created with
            // empty script text.
            string name = Path.GetFileNameWithoutExtension(filename);
            var att = ((ScriptEditorViewModel?)DataContext)?.NewAttachment(name, "");
            if (att == null) return;
            // The callback is rewired before the editor content is replaced, so the previously
            // shown attachment is no longer its target.
            scriptControl.ScriptModified = new JavaScriptAttachment.ScriptModifiedDelegate(att.ScriptModified);
            if (stream != null)
            {
                // The file is read as UTF-8.
                scriptControl.CodeEditor.Document.LoadFile(stream, System.Text.Encoding.UTF8);
            }
            else
            {
                scriptControl.CodeEditor.Document.SetText(att.Script);
            }

            scriptControl.CodeEditor.Document.FileName = Path.GetFileName(att.FileName);
            // Copies the editor text back, so the attachment holds the loaded content rather than
            // the empty text it was created with.
            att.Script = scriptControl.CodeEditor.Text;
        }

        private void FileCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Changes that arrive before the script control has loaded are ignored. Otherwise,
                // the first added item is taken as the attachment name.
                if (e.AddedItems.Count > 0 && scriptControl.IsLoaded)
                {
                    var fn = e.AddedItems[0] as string;
                    SelectAttachment(fn);
                }
                else if (e.RemovedItems.Count > 0)
                {
                    var deselect = scriptCombo.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Scripting", ex.Message, true);
            }
        }

        private void SelectAttachment(string? selName)
        {
            // Only JavaScript attachments are searched, matched by Name. An unknown name leaves
            // the editor, the callback and all selection flags unchanged.
            var scripts = _workspaceService.CurrentWorkspace.Attachments.Where(a => a is JavaScriptAttachment)
                .ToList();
            var selAtt = scripts.Find(x => ((JavaScriptAttachment)x).Name == selName) as JavaScriptAttachment;
            if (selAtt == null) return;
            // Shows the chosen script, then points change notifications at that attachment.
            scriptControl.CodeEditor.Text = selAtt.Script;
            scriptControl.ScriptModified = new JavaScriptAttachment.ScriptModifiedDelegate(selAtt.ScriptModified);

            // Reset all other script selected boolean, except the current.
            foreach (var a in scripts)
            {
                ((JavaScriptAttachment)a).IsSelected = false;
            }
            // After the loop, only the chosen attachment is flagged as selected.
            selAtt.IsSelected = true;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the find window of the script control.
                scriptControl.OpenFindWindow();
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Scripting", $"Error opening find: {ex.Message}", true);
            }
        }
    }
}
