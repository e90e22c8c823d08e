/*
 * Edits the JavaScript attachments of the current workspace. JavaScriptAttachments holds their
 * names in the same order as _attachments holds the objects, and SelectedJSIndex points into both.
 * Loading, creating, renaming and deleting keep the workspace's attachment collection, both lists
 * and the index in step. GetUniqueName keeps names unique by raising a numeric suffix. The view
 * sets two delegates: NewFileHandler, called when the last script is deleted, and UpdateEditor,
 * called to show a remaining script after a deletion. Help is generated as HTML, saved to the temp
 * folder and opened with the shell.
 */
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    public class ScriptEditorViewModel : Observable
    {
        public delegate void NewFileHandlerDelegate();
        public delegate void UpdateEditorDelegate(string name);

        public ObservableCollection<string> JavaScriptAttachments { get; set; } = new ObservableCollection<string>();

        private int _selectedIndex;
        /// <summary>
        /// Negative values are ignored, so a FindIndex result of -1 leaves the previous index in
        /// place. The getter does no bounds check.
        /// </summary>
        public int SelectedJSIndex
        {
            get => _selectedIndex;
            set
            {
                if (value >= 0)
                    _selectedIndex = value;
            }
        }
        /// <summary>
        /// Must stay in the same order as JavaScriptAttachments, because ChangedItemName and
        /// DeleteScript index both lists in parallel.
        /// </summary>
        private List<IAttachment> _attachments = new List<IAttachment>();

        public DelegateCommand DeleteScriptCommand { get; }
        public DelegateCommand HelpCommand { get; }

        /// <summary>
        /// The getter throws when the name list is empty. The setter renames the selected script to
        /// a unique name and keeps its directory and extension. For example, "Hull" applied to
        /// "UserScripts\Old.js" gives the FileName "UserScripts\Hull.js".
        /// </summary>
        public string ChangedItemName
        {
            get => JavaScriptAttachments[_selectedIndex];
            set
            {
                if (SelectedJSIndex > -1 && JavaScriptAttachments[_selectedIndex] != value && !string.IsNullOrEmpty(value))
                {
                    var uniqueName = GetUniqueName(value);

                    JavaScriptAttachments[_selectedIndex] = uniqueName;

                    var javaScriptAtt = _attachments[_selectedIndex] as JavaScriptAttachment;
                    javaScriptAtt.Name = uniqueName;
                    var ext = Path.GetExtension(javaScriptAtt.FileName);
                    var path = Path.GetDirectoryName(javaScriptAtt.FileName);
                    var file = uniqueName + ext;
                    javaScriptAtt.FileName = Path.Combine(path, file);

                    // Raised on the collection property so bindings that read the whole list
                    // re-read the renamed entry.
                    RaisePropertyChanged(nameof(JavaScriptAttachments));
                }
            }
        }

        public NewFileHandlerDelegate NewFileHandler { get; set; }

        public UpdateEditorDelegate UpdateEditor { get; set; }

        private WorkspaceService _workspaceService;

        public ScriptEditorViewModel()
        {
            // The "as" cast gives null if the registered IWorkspaceService is not the concrete
            // WorkspaceService.
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>() as Service.Services.WorkspaceService;
            DeleteScriptCommand = new DelegateCommand(DeleteScript, CanDeleteScript);
            HelpCommand = new DelegateCommand(OpenHelp, CanOpenHelp);
        }

        /// <summary>
        /// Returns null when no workspace is open. Otherwise it loads every not-yet-loaded
        /// JavaScript attachment and appends its name to the list. It returns the attachment marked
        /// IsSelected (the last one wins if several are marked), else the first one, else a new
        /// "UserScript" attachment. For example, with A and B where B is selected, the index
        /// becomes 1 and B is returned.
        /// </summary>
        public JavaScriptAttachment LoadAttachments()
        {
            if (_workspaceService.CurrentWorkspace == null)
                return null;

            _attachments =
                _workspaceService.CurrentWorkspace.Attachments.Where(a => a is JavaScriptAttachment).ToList();
            var lastSelectedJSFile = "";
            foreach (var javaScriptAtt in _attachments.Cast<JavaScriptAttachment>())
            {
                JavaScriptAttachments.Add(javaScriptAtt.Name);
                if (!javaScriptAtt.IsLoaded)
                {
                    javaScriptAtt.LoadAttachment();
                }
                if (javaScriptAtt.IsSelected)
                {
                    lastSelectedJSFile = javaScriptAtt.Name;
                }
            }

            // FindIndex returns the first match. With no selected attachment it returns -1, which
            // the setter ignores, so the else-if branch selects index 0.
            var index = JavaScriptAttachments.ToList().FindIndex(x => x == lastSelectedJSFile);
            SelectedJSIndex = index;
            JavaScriptAttachment js;
            if (index >= 0 && _attachments.Count > index)
            {
                js = _attachments[index] as JavaScriptAttachment;
            }
            else if (_attachments.Count > 0)
            {
                js = _attachments[0] as JavaScriptAttachment;
                SelectedJSIndex = 0;
            }
            else
            {
                // NewAttachment adds, selects and raises notifications itself, so this branch
                // returns early.
                js = NewAttachment("UserScript");
                return js;
            }
            RaisePropertyChanged(nameof(JavaScriptAttachments));
            RaisePropertyChanged(nameof(SelectedJSIndex));
            return js;
        }

        public void PropertyChanged(string property)
        {
            RaisePropertyChanged(property);
        }

        /// <summary>
        /// Requires an open workspace. The file goes under UserScripts with a .js extension. For
        /// example, "UserScript" with an existing "UserScript" becomes "UserScript1" in
        /// "UserScripts\UserScript1.js". The new attachment is added to the workspace and to both
        /// lists, then selected.
        /// </summary>
        public JavaScriptAttachment NewAttachment(string suggestedName, string newJsScript = null)
        {
            var uniqueName = GetUniqueName(suggestedName);
            var javaScriptAtt = new JavaScriptAttachment
            {
                Name = uniqueName,
                FileName = Path.Combine("UserScripts", uniqueName + ".js"),
            };

            //if there is a JS script to be added, add it
            if (!string.IsNullOrEmpty(newJsScript))
            {
                javaScriptAtt.Script = newJsScript;
            }

            //add new attachment
            _workspaceService.CurrentWorkspace.Attachments.Add(javaScriptAtt);
            _attachments.Add(javaScriptAtt);
            JavaScriptAttachments.Add(uniqueName);
            SelectedJSIndex = JavaScriptAttachments.Count - 1;
            RaisePropertyChanged(nameof(JavaScriptAttachments));
            RaisePropertyChanged(nameof(SelectedJSIndex));

            return javaScriptAtt;
        }

        /// <summary>
        /// Applies CheckName until the name stops changing. For example, with S, S1 and S2 taken: S
        /// becomes S1, then S2, then S3, and S3 is free.
        /// </summary>
        private string GetUniqueName(string suggestedName)
        {
            string newName = CheckName(suggestedName);
            while (newName != suggestedName)
            {
                suggestedName = newName;
                newName = CheckName(suggestedName);
            }
            return newName;
        }

        /// <summary>
        /// One renaming step, with case-sensitive comparison. A free name is returned unchanged. A
        /// taken name has its trailing number raised by one, or gets "1" appended if it has none.
        /// For example, "Script09" becomes "Script10".
        /// </summary>
        private string CheckName(string name)
        {
            foreach (JavaScriptAttachment att in _workspaceService.CurrentWorkspace.Attachments.Where(a => a is JavaScriptAttachment).ToList<IAttachment>())
            {
                if (name == att.Name)
                {
                    var numOfDigits = 0;
                    // The loop stops before index 0, so the first character is never counted. For
                    // example, "123" splits into "1" and "23" and becomes "124".
                    for (int i = name.Length - 1; i > 0; i--)
                    {
                        if (!Char.IsDigit(name[i]))
                        {
                            break;
                        }
                        numOfDigits++;
                    }

                    var newSuffix = 1;
                    if (numOfDigits > 0)
                    {
                        var suffixStr = name.Substring(name.Length - numOfDigits);
                        var originalName = name.Substring(0, name.Length - numOfDigits);
                        int suffixNum;
                        // A digit run too large for int fails TryParse, so the suffix falls back
                        // to 1. For example, "S99999999999" becomes "S1".
                        if (int.TryParse(suffixStr, out suffixNum))
                        {
                            newSuffix = suffixNum + 1;
                        }

                        return originalName + newSuffix.ToString();
                    }
                    else
                    {
                        return name + 1.ToString();
                    }
                }
            }
            return name;
        }

        /// <summary>
        /// Finds the workspace attachment whose name matches the selected entry and removes it from
        /// the workspace and _attachments. It then removes the name from the list. If nothing is
        /// left it calls NewFileHandler; otherwise it selects index 0 and shows that script. Any
        /// exception, including an unset delegate, is logged under Scripting.
        /// </summary>
        private void DeleteScript()
        {
            if (JavaScriptAttachments.Count <= 0)
                return;

            try
            {
                var selName = JavaScriptAttachments[SelectedJSIndex];
                var javaScriptAtts = _workspaceService.CurrentWorkspace.Attachments.Where(a => a is JavaScriptAttachment).ToList();
                JavaScriptAttachment javaScriptAtt = javaScriptAtts.Find(x => ((JavaScriptAttachment)x).Name == selName) as JavaScriptAttachment;
                // Removing from the local copy means javaScriptAtts[0] below is the first
                // remaining JavaScript attachment in the workspace.
                javaScriptAtts.Remove(javaScriptAtt);
                _workspaceService.CurrentWorkspace.Attachments.Remove(javaScriptAtt);
                _attachments.Remove(javaScriptAtt);

                // If the selected item is the first in the list.
                if (JavaScriptAttachments.IndexOf(selName) == 0 && JavaScriptAttachments.Count > 1)
                {
                    SelectedJSIndex = 1; // Change the item here before removing. This to give the editor time to change the content to the new selection.
                    PropertyChanged(nameof(JavaScriptAttachments));
                    PropertyChanged(nameof(SelectedJSIndex));
                }
                JavaScriptAttachments.Remove(selName);
                if (JavaScriptAttachments.Count <= 0)
                {
                    NewFileHandler();
                }
                else
                {
                    SelectedJSIndex = 0; // Change the item again to get the editor to be refreshed with the first file.
                    // The name passed is the workspace's first remaining script, which is not
                    // necessarily JavaScriptAttachments[0] if the two orders differ.
                    UpdateEditor(javaScriptAtts[0].Name);
                    PropertyChanged(nameof(JavaScriptAttachments));
                    PropertyChanged(nameof(SelectedJSIndex));
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Scripting", "Error deleting script: " + ex.Message, true);
            }
        }

        /// <summary>
        /// Deleting is allowed whenever at least one script is listed.
        /// </summary>
        public bool CanDeleteScript()
        {
            if (JavaScriptAttachments.Count <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Static, but used as the HelpCommand action. The temp file has a fixed name and is
        /// overwritten on each call. Any failure is logged, and the finally block always clears the
        /// wait cursor.
        /// </summary>
        public static void OpenHelp()
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                var html = ScriptCommandHelper.GenerateHtmlHelpForScripting();
                // File name in %TEMP%
                string tempFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NHScriptingReference.html");
                // Save file to disk to pop it in default browser
                Plugin.Helpers.FileHelper.SaveTextFile(tempFile, html);
                // Converting the path to a file URI lets the shell open it with the default
                // browser.
                string url = new Uri(tempFile).ToString();
                var processInfo = new System.Diagnostics.ProcessStartInfo { FileName = url, UseShellExecute = true, Verb = "open" };
                System.Diagnostics.Process.Start(processInfo);
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Scripting", "Error opening help: " + ex.Message, true);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        public bool CanOpenHelp()
        {
            return true;
        }
    }
}
