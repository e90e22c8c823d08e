/*
 * Backs a WPF screen for a library of calculation tools. It loads tools from an
 * ICalculationToolLibrary, filters them by tool type and name, and tracks the selected tool and
 * its selected revision. It also exposes commands to add, edit, delete, check out, check in, edit
 * revisions and download tools. Setting ToolLibrary or changing a filter replaces Tools, whose
 * setter rebuilds the type list and picks a default selection; selecting a tool refreshes
 * Revisions and picks that list's first entry. Writes go through Utility.BackgroundSaving.Save,
 * often after setting a CallBack that reloads the list and restores the selection by OID. Command
 * availability depends on being online and on Utility.LogonUser being a tool admin.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.View;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.BL.Properties;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    public class ToolLibraryViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Source of all tool and revision data; the filter setters skip reloading while it is
        /// still null.
        /// </summary>
        ICalculationToolLibrary _toolLibrary;
        ObservableCollection<string> _toolTypes;
        /// <summary>
        /// Also passed by ref to PackageTool when editing, so the dialog can swap the instance
        /// without going through the SelectedCalculationTool setter.
        /// </summary>
        ICalculationTool _selectedCalculationTool;
        ICalculationTool _selectedRevision;
        IEmployee _currentUser;
        ICommand _addCalculationToolCommand;
        ICommand _deleteCalculationToolCommand;
        ICommand _updateCalculationToolCommand;
        ICommand _checkoutCalculationToolCommand;
        ICommand _checkinCalculationToolCommand;
        ICommand _refreshCalculationToolCommand;
        ICommand _updateRevisionCommand;
        ICommand _downloadRevisionCommand;
        ICommand _downloadOpenRevisionCommand;
        /// <summary>
        /// Holds the chosen type description, or the "All" entry that stands for no type filter.
        /// </summary>
        string _toolType;
        string _toolName;
        /// <summary>
        /// Current filtered result; NumberOfCalculationTools and the CalculationTools snapshot are
        /// both derived from it.
        /// </summary>
        BindingList<ICalculationTool> _tools;
        public ICalculationToolLibrary ToolLibrary
        {
            get { return _toolLibrary; }
            // The value must not be null, because ToolsFromLibrary is read from it at once;
            // assigning Tools also rebuilds ToolTypes and may select the first tool.
            set
            {
                _toolLibrary = value;
                Tools = _toolLibrary.ToolsFromLibrary;
                OnPropertyChanged("CalculationTools");
            }
        }

        /// <summary>
        /// Every reload funnels through this setter, which raises the change events for all
        /// list-derived properties.
        /// </summary>
        BindingList<ICalculationTool> Tools
        {
            get { return _tools; }
            set
            {
                _tools = value;
                OnPropertyChanged(nameof(Tools));
                OnPropertyChanged("CalculationTools");
                OnPropertyChanged("NumberOfCalculationTools");
                if (_tools is not null && _tools.Count > 0)
                {
                    // Types come from the currently filtered tools, so the type list only holds
                    // types present in that result. For descriptions "A", "", "A", "B" this gives
                    // "A", "B", and the ToolTypes setter then prepends "All".
                    ToolTypes = new ObservableCollection<string>(_tools.Select(x => x.ToolTypeDescription).Where(t => !string.IsNullOrEmpty(t)).Distinct());
                    // When nothing is selected, the OID comparison against a null selection
                    // matches no tool, so this reduces to selecting the first tool; an existing
                    // selection is left as it is.
                    if (SelectedCalculationTool is null && CalculationTools is not null && !CalculationTools.Any(ct => ct.OID == SelectedCalculationTool?.OID))
                        SelectedCalculationTool = CalculationTools.FirstOrDefault();
                }
                else
                    ToolTypes = new ObservableCollection<string>();
            }
        }

        /// <summary>
        /// The setter modifies the collection it is given by inserting "All" at index 0, unless the
        /// collection already contains it.
        /// </summary>
        public ObservableCollection<string> ToolTypes
        {
            get { return _toolTypes; }
            set
            {
                _toolTypes = value;
                if (_toolTypes is not null && !_toolTypes.Contains("All"))
                    _toolTypes.Insert(0, "All");
                OnPropertyChanged("ToolTypes");
                // Only the first time, when no type is chosen yet, this picks "All". The ToolType
                // setter then reloads Tools, which sets ToolTypes again, but the nested call finds
                // ToolType filled and stops.
                if (string.IsNullOrEmpty(ToolType))
                    ToolType = _toolTypes.FirstOrDefault();
            }
        }

        public string ToolType
        {
            get { return _toolType; }
            set
            {
                if (_toolType != value)
                {
                    // Stored before reloading, so the nested ToolTypes setter sees a non-empty
                    // type and does not reset it.
                    _toolType = value;
                    if (_toolLibrary is not null)
                        Tools = _toolLibrary.GetToolsFromLibrary(_toolType == "All" ? "" : _toolType, ToolNameFilter);
                    OnPropertyChanged("ToolType");
                }
            }
        }

        /// <summary>
        /// Gets or sets filter on tool name.
        /// </summary>
        public string ToolNameFilter
        {
            // Never returns null, so callers can pass it straight to the library.
            get { return _toolName ?? ""; }
            set
            {
                if (_toolName != value)
                {
                    _toolName = value;
                    if (_toolLibrary is not null)
                        Tools = _toolLibrary.GetToolsFromLibrary(ToolType == "All" ? "" : ToolType, _toolName);
                    OnPropertyChanged("ToolNameFilter");
                }
            }
        }

        public int NumberOfCalculationTools => Tools is not null ? Tools.Count : 0;

        /// <summary>
        /// Builds a new copy on every read; changes to the returned collection do not reach Tools,
        /// and each lookup works on a fresh snapshot.
        /// </summary>
        public ObservableCollection<ICalculationTool> CalculationTools => _tools is not null ? new ObservableCollection<ICalculationTool>(Tools) : new ObservableCollection<ICalculationTool>();

        public ICalculationTool SelectedCalculationTool
        {
            get { return _selectedCalculationTool; }
            set
            {
                // Null is ignored, so once a tool is selected the selection cannot be cleared,
                // even if a reload no longer contains that tool.
                if (_selectedCalculationTool != value && value is not null)
                {
                    _selectedCalculationTool = value;
                    OnPropertyChanged("SelectedCalculationTool");
                    OnPropertyChanged("Revisions");
                    // The first revision of the newly selected tool is picked, so the revision
                    // selection always belongs to the selected tool.
                    SelectedRevision = Revisions?.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Asks the library for the versions on every read and wraps them in a new collection. The
        /// first element is what tool selection and check-in pick as the selected revision.
        /// </summary>
        public ObservableCollection<ICalculationTool> Revisions => SelectedCalculationTool is not null ? new ObservableCollection<ICalculationTool>(ToolLibrary.GetVersions(SelectedCalculationTool)) : new ObservableCollection<ICalculationTool>();

        public ICalculationTool SelectedRevision
        {
            get { return _selectedRevision; }
            set
            {
                // Unlike the tool selection, null is accepted here; it disables both download
                // commands.
                if (_selectedRevision != value)
                {
                    _selectedRevision = value;
                    OnPropertyChanged("SelectedRevision");
                }
            }
        }

        /// <summary>
        /// Created lazily by AddMessage, which raises the change notification itself.
        /// </summary>
        public ObservableCollection<ImageListBoxItem> Messages { get; set; }

        internal IEmployee CurrentUser
        {
            get { return _currentUser; }
            set
            {
                // The check reports on Utility.LogonUser, which the permission properties also
                // read; the assigned employee is only stored.
                if (_currentUser != value)
                {
                    _currentUser = value;
                    LogonUserValidate();
                }
            }
        }

        /// <summary>
        /// Each command is created on first read and cached in its field. Its can-execute lambda
        /// reads the permission properties each time it is queried.
        /// </summary>
        public ICommand AddCalculationToolCommand => _addCalculationToolCommand ?? (_addCalculationToolCommand = new DelegateCommand(AddCalculationTool, () => CanAddCalculationTool));

        public ICommand EditCalculationToolCommand => _updateCalculationToolCommand ?? (_updateCalculationToolCommand = new DelegateCommand(UpdateCalculationTool, () => CanEditCalculationTool));

        public ICommand DeleteCalculationToolCommand => _deleteCalculationToolCommand ?? (_deleteCalculationToolCommand = new DelegateCommand(DeleteCalculationTool, () => CanDeleteCalculationTool));

        public ICommand CheckoutCalculationToolCommand => _checkoutCalculationToolCommand ?? (_checkoutCalculationToolCommand = new DelegateCommand(CheckoutCalculationTool, () => CanCheckoutCalculationTool));

        public ICommand CheckinCalculationToolCommand => _checkinCalculationToolCommand ?? (_checkinCalculationToolCommand = new DelegateCommand(CheckinCalculationTool, () => CanCheckinCalculationTool));

        /// <summary>
        /// Always executable, and refreshing with true keeps the current selection by OID.
        /// </summary>
        public ICommand RefreshCalculationToolsCommand => _refreshCalculationToolCommand ?? (_refreshCalculationToolCommand = new DelegateCommand(() => { RefreshCalculationTools(true); }, () => true));

        public ICommand EditRevisionCommand => _updateRevisionCommand ?? (_updateRevisionCommand = new DelegateCommand(EditRevision, () => CanEditRevision));

        public ICommand DownloadRevisionCommand => _downloadRevisionCommand ?? (_downloadRevisionCommand = new DelegateCommand(DownloadRevision, () => CanDownloadRevision));

        public ICommand DownloadOpenRevisionCommand => _downloadOpenRevisionCommand ?? (_downloadOpenRevisionCommand = new DelegateCommand(DownloadOpenRevision, () => CanDownloadOpenRevision));

        /// <summary>
        /// Adds exactly one status message: no logon user, a user without tool-admin rights, or a
        /// user who may update the library.
        /// </summary>
        private void LogonUserValidate()
        {
            var user = Utility.LogonUser;
            if (user is null)
                AddMessage("The current user can not update the tool library...", MessageStatus.NotOK);
            else if (!user.IsToolAdmin)
                AddMessage($"User '{user}' can not update the tool library...", MessageStatus.NotOK);
            else
                AddMessage($"User '{user}' can update the tool library...", MessageStatus.OK);
        }

        /// <summary>
        /// Shows the add dialog modally. On OK, the tool is created from the dialog's path and name
        /// and packaged with ActionType.Add, then queued for saving.
        /// </summary>
        private void AddCalculationTool()
        {
            AddEditCalculationToolView dlg = new() { Owner = Application.Current.MainWindow };

            AddEditCalculationToolViewModel vm = dlg.DataContext as AddEditCalculationToolViewModel;
            if (vm is not null)
                vm.Title = "Add New Calculation Tool";
            if (dlg.ShowDialog() == true)
            {
                var tool = _toolLibrary.AddTool(vm.OriginalPath, vm.CalculationToolName, string.Empty);
                if (tool is not null)
                {
                    // PackageTool takes the tool by ref and may replace it, so the closure below
                    // captures the packaged instance.
                    vm.PackageTool(ref tool, ActionType.Add);
                    var backgroundSaving = Utility.BackgroundSaving;
                    // The refresh does not keep the old selection; instead the new tool is located
                    // by OID in the reloaded snapshot and selected.
                    backgroundSaving.CallBack = new Action(() =>
                    {
                        RefreshCalculationTools(false);
                        SelectedCalculationTool = CalculationTools.FirstOrDefault(ct => ct.OID == tool.OID);
                    });
                    backgroundSaving.Save("Tool Library - Add tool", tool, SavingType.Add);
                }
            }
        }

        /// <summary>
        /// Opens the edit dialog for the selected tool. On OK, the tool is repackaged in place and
        /// saved as an edit.
        /// </summary>
        private void UpdateCalculationTool()
        {
            AddEditCalculationToolView dlg = new(SelectedCalculationTool) { Owner = Application.Current.MainWindow };
            AddEditCalculationToolViewModel vm = dlg.DataContext as AddEditCalculationToolViewModel;
            if (vm is not null)
                vm.Title = "Edit Calculation Tool";
            if (dlg.ShowDialog() == true)
            {
                // Passing the backing field by ref lets PackageTool replace the selected instance
                // without raising SelectedCalculationTool change events.
                vm.PackageTool(ref _selectedCalculationTool, ActionType.EditInformation);
                var backgroundSaving = Utility.BackgroundSaving;
                // Captured after packaging, so the callback can find the reloaded instance with
                // the same OID.
                var selectedToolOid = SelectedCalculationTool?.OID;
                backgroundSaving.CallBack = new Action(() =>
                {
                    RefreshCalculationTools(false);
                    if (selectedToolOid != null)
                        RestoreSelectedCalculationTool(selectedToolOid.Value);
                });
                backgroundSaving.Save("Tool Library - Edit tool", SelectedCalculationTool, SavingType.Edit);
            }
        }

        /// <summary>
        /// After the user confirms, the tool is removed from the library, a message is logged, and
        /// a delete save is queued for the same tool.
        /// </summary>
        private void DeleteCalculationTool()
        {
            if (MessageBox.Show("Delete the '" + SelectedCalculationTool.Name + "' tool?", "Delete tool", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _toolLibrary.DeleteTool(SelectedCalculationTool);
                AddMessage("Delete tool '" + SelectedCalculationTool.Name + "'.", MessageStatus.OK);
                var backgroundSaving = Utility.BackgroundSaving;
                backgroundSaving.CallBack = new Action(() =>
                {
                    RefreshCalculationTools(false);
                    // Falls back to the first remaining tool. The setter ignores null, so with an
                    // empty list the previous selection stays.
                    SelectedCalculationTool = CalculationTools.FirstOrDefault();
                });
                backgroundSaving.Save("Tool Library - Delete tool", SelectedCalculationTool, SavingType.Delete);
            }
        }

        /// <summary>
        /// Checks the tool out, writes its file into the configured check-out folder, and offers to
        /// open it.
        /// </summary>
        private void CheckoutCalculationTool()
        {
            string checkoutPath = GetCheckOutPath();
            if (!ValidateCheckOutPath(checkoutPath))
                return;
            string responsible;
            // The local file keeps the original file name; for example, folder "D:\co" and
            // original path "x\calc.xlsm" give "D:\co\calc.xlsm".
            var destinationPath = Path.Combine(checkoutPath, Path.GetFileName(SelectedCalculationTool.OriginalPath));
            var selectedToolOid = SelectedCalculationTool?.OID;
            // If CheckOut returns false, the method ends without a message; the responsible value
            // is not used here.
            if (SelectedCalculationTool.CheckOut(out responsible))
            {
                // An older local copy is removed first, so the saved file starts clean.
                if (File.Exists(destinationPath))
                    FileVisitor.DeleteFile(destinationPath);
                SelectedCalculationTool.RevisionAction = ActionType.Checkout;
                var backgroundSaving = Utility.BackgroundSaving;
                // Queued without setting a CallBack here; the list is refreshed below through
                // property notifications instead.
                backgroundSaving.Save("Tool Library - Check out tool", SelectedCalculationTool, SavingType.Edit);
                try
                {
                    _toolLibrary.Save(SelectedCalculationTool, destinationPath);
                    var message = "Tool '" + SelectedCalculationTool.Name + "' has been checked out.";
                    AddMessage(message, MessageStatus.OK);
                    message = "The tool has been checked out to:\n" + destinationPath + "\n\nDo you want to open it for edit?";
                    if (MessageBox.Show(message, "Check out tool", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                    {
                        Process.Start(destinationPath);
                    }
                    // The raised events re-read the lists, and the restore swaps in the reloaded
                    // instance with the same OID.
                    OnPropertyChanged("Tools");
                    OnPropertyChanged("CalculationTools");
                    OnPropertyChanged("SelectedCalculationTool");
                    if (selectedToolOid != null)
                        RestoreSelectedCalculationTool(selectedToolOid.Value);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Check out tool", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Check-in runs four guards in order: the tool is checked out, the local file exists, the
        /// current Windows user made the check-out, and the file is not open elsewhere. Each failed
        /// guard adds a message and stops.
        /// </summary>
        private void CheckinCalculationTool()
        {
            string checkOutPath = GetCheckOutPath();
            if (!ValidateCheckOutPath(checkOutPath))
                return;
            try
            {
                var sourcePath = Path.Combine(checkOutPath, Path.GetFileName(SelectedCalculationTool.OriginalPath));
                var checkedOutResponsible = SelectedCalculationTool.CheckedOutResponsible;
                if (!SelectedCalculationTool.CheckOutStatus)
                {
                    AddMessage("Unable to check in as the tool has not been checked out.", MessageStatus.NotOK);
                    return;
                }
                else if (!File.Exists(sourcePath))
                {
                    AddMessage("Unable to check in as the tool is not found on " + sourcePath, MessageStatus.NotOK);
                    return;
                }
                else if (!checkedOutResponsible.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase))
                {
                    AddMessage("Unable to check in  as the tool is checked out by another user (" + checkedOutResponsible.ToUpper() + ")", MessageStatus.NotOK);
                    return;
                }
                else if (FileVisitor.CheckIfFileIsOpen(sourcePath))
                {
                    AddMessage("Unable to check in as the tool is open in another application from " + sourcePath, MessageStatus.NotOK);
                    return;
                }
                else
                {
                    EditToolRevisionView dlg = new EditToolRevisionView { Owner = Application.Current.MainWindow };
                    EditToolRevisionViewModel vm = new EditToolRevisionViewModel();
                    // The dialog proposes the next revision number; for example, VersionLatest 3
                    // suggests 4.
                    vm.Revision = SelectedCalculationTool.VersionLatest + 1;
                    dlg.DataContext = vm;
                    if (dlg.ShowDialog() == true)
                    {
                        // Captured before CheckIn, so the selection can be restored after the
                        // save.
                        var selectedToolOid = SelectedCalculationTool?.OID;
                        string errorMessage;
                        if (SelectedCalculationTool.CheckIn(sourcePath, out errorMessage))
                        {
                            SelectedCalculationTool.RevisionDateSort = DateTime.Now;
                            SelectedCalculationTool.RevisionDescription = vm.CommentsToRevision;
                            // The revision is credited to the user who checked the tool out.
                            SelectedCalculationTool.RevisionResponsible = checkedOutResponsible;
                            SelectedCalculationTool.RevisionAction = ActionType.CheckIn;
                            // The local copy is made read-only after check-in, matching how
                            // DownloadTool marks files of tools that are not checked out.
                            File.SetAttributes(sourcePath, FileAttributes.ReadOnly);
                            var backgroundSaving = Utility.BackgroundSaving;
                            backgroundSaving.CallBack = new Action(() =>
                            {
                                // The backing field is set directly, so the events are raised
                                // once, explicitly, after the revision list has been re-read.
                                _selectedRevision = Revisions.FirstOrDefault();
                                OnPropertyChanged("Revisions");
                                OnPropertyChanged("SelectedRevision");
                                if (selectedToolOid != null)
                                    RestoreSelectedCalculationTool(selectedToolOid.Value);
                            });
                            backgroundSaving.Save("Tool Library - Check in tool", SelectedCalculationTool, SavingType.Edit);
                            AddMessage("Tool '" + SelectedCalculationTool.Name + "' checked in successfully.", MessageStatus.OK);
                        }
                        else
                        {
                            MessageBox.Show(errorMessage, "Check in tool", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddMessage("Unable to check in tool: " + ex.Message, MessageStatus.NotOK);
            }
        }

        /// <summary>
        /// Loads the selected revision's number and comments into the dialog. Only the edited
        /// comments are written back before the revision is queued for saving.
        /// </summary>
        private void EditRevision()
        {
            EditToolRevisionView dlg = new EditToolRevisionView { Owner = Application.Current.MainWindow };
            EditToolRevisionViewModel vm = dlg.DataContext as EditToolRevisionViewModel;
            if (vm is not null)
            {
                vm.Revision = SelectedRevision.Version;
                vm.CommentsToRevision = SelectedRevision.RevisionDescription;
            }
            if (dlg.ShowDialog() == true)
            {
                SelectedRevision.RevisionAction = ActionType.EditRevisionInfo;
                SelectedRevision.RevisionDescription = vm.CommentsToRevision;
                Utility.BackgroundSaving.Save(_toolName + " - Edit revision", SelectedRevision, SavingType.Edit);
            }
        }

        private void DownloadRevision()
        {
            DownloadTool(SelectedRevision, false);
        }

        private void DownloadOpenRevision()
        {
            DownloadTool(SelectedRevision, true);
        }

        private bool CanAddCalculationTool => IsAllowedToAddToolLibraryItems;

        private bool CanEditCalculationTool => IsAllowedToChangeToolLibraryItems;

        private bool CanDeleteCalculationTool => IsAllowedToChangeToolLibraryItems;

        private bool CanCheckoutCalculationTool => IsAllowedToChangeToolLibraryItems;

        private bool CanCheckinCalculationTool => IsAllowedToChangeToolLibraryItems;

        private bool CanEditRevision => IsAllowedToEditToolRevisions;

        /// <summary>
        /// Downloads need only a selected revision: no admin rights and no online check.
        /// </summary>
        private bool CanDownloadRevision => SelectedRevision is not null;

        private bool CanDownloadOpenRevision => SelectedRevision is not null;

        /// <summary>
        /// Shows a warning and returns false when no check-out folder is configured or it cannot be
        /// written. Callers then return without any further message.
        /// </summary>
        private static bool ValidateCheckOutPath(string path)
        {
            bool statusOk = true;
            if (string.IsNullOrEmpty(path))
            {
                MessageBox.Show("You must specify a check out folder in the Settings-task.", "Tool library", MessageBoxButton.OK, MessageBoxImage.Warning);
                statusOk = false;
            }
            else if (!CheckFolderWritePermission(path))
            {
                MessageBox.Show(String.Format("You do not have write permission on {0}. Please check it or contact your IT Administrator.", path), "Tool library", MessageBoxButton.OK, MessageBoxImage.Warning);
                statusOk = false;
            }
            return statusOk;
        }

        /// <summary>
        /// Probes write access by creating and deleting a randomly named .txt file in the folder.
        /// Only access-denied and missing-directory errors return false; other exceptions reach the
        /// caller.
        /// </summary>
        private static bool CheckFolderWritePermission(string path)
        {
            var testFilePath = Path.Combine(path, Path.GetRandomFileName() + ".txt");
            try {
                using (var sw = new StreamWriter(testFilePath))
                {
                    sw.WriteLine("This file is used to check permission.");
                }
            } catch (UnauthorizedAccessException) {
                return false;
            } catch (DirectoryNotFoundException) {
                return false;
            } finally {
                if (File.Exists(testFilePath))
                    File.Delete(testFilePath);
            }
            return true;
        }

        /// <summary>
        /// Prefixes the short local time and a tab, for example "14:05\tDelete tool 'X'.", and
        /// picks the green icon for OK and the red one otherwise.
        /// </summary>
        private void AddMessage(string message, MessageStatus status)
        {
            if (Messages is null)
                Messages = new ObservableCollection<ImageListBoxItem>();
            message = DateTime.Now.ToShortTimeString() + "\t" + message;
            Messages.Add(new ImageListBoxItem { Message = message, Pic = status == MessageStatus.OK ? "/Images/OK_Green.png" : "/Images/NotOK_Red.png" });
            OnPropertyChanged("Messages");
        }

        /// <summary>
        /// Writes the tool's stored bytes into the check-out folder under its FullName, optionally
        /// opens the file, and reports the result. A null tool does nothing.
        /// </summary>
        private void DownloadTool(ICalculationTool tool, bool launchTool)
        {
            if (tool is not null)
            {
                try
                {
                    string checkoutPath = GetCheckOutPath();
                    if (!ValidateCheckOutPath(checkoutPath))
                        return;
                    var fileSave = Path.Combine(checkoutPath, tool.FullName);
                    var fi = new FileInfo(fileSave);
                    bool versionIsSaved = true;
                    byte[] fileFromDb = tool.ByteArray;
                    // An existing local file is compared byte for byte with the stored content: if
                    // it cannot be read, it is treated as open and the download stops; if it
                    // differs, the user must confirm overwriting.
                    if (fi.Exists)
                    {
                        Exception exOpen;
                        byte[] fileFromClient = IOHelper.FileToByteArray(fileSave, out exOpen);
                        if (exOpen != null)
                        {
                            AddMessage("Unable to download as tool already is opened on " + fileSave, MessageStatus.NotOK);
                            return;
                        }
                        else if (!IOHelper.CompareByteArrays(fileFromClient, fileFromDb))
                        {
                            versionIsSaved = false;
                            if (MessageBox.Show("Overwrite file on client?\n\nCurrent path:\n" + fileSave.Replace("\\","\\"), "Load Calculation Tool", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                                return;
                        }
                    }
                    else
                        versionIsSaved = false;
                    // The file is written even when the contents already match; in that case only
                    // the message differs.
                    _toolLibrary.Save(fileFromDb, fileSave);
                    // Checked-out tools stay writable; any other download is marked read-only.
                    File.SetAttributes(fileSave, tool.CheckOutStatus ? FileAttributes.Normal : FileAttributes.ReadOnly);
                    if (!versionIsSaved)
                    {
                        // Version 1 is reported as the head revision; any other number is reported
                        // as is.
                        if (tool.Version == 1)
                            AddMessage("Copied head revision of tool to " + fileSave, MessageStatus.OK);
                        else
                            AddMessage("Copied revision " + tool.Version + " of tool to " + fileSave, MessageStatus.OK);
                    }
                    else
                        AddMessage("Revision " + tool.Version + " of tool is already downloaded to " + fileSave, MessageStatus.OK);
                    if (launchTool)
                    {
                        Process.Start(fileSave);
                    }
                }
                catch (Exception ex)
                {
                    AddMessage("Unable to load calculation tool: " + ex.Message, MessageStatus.NotOK);
                }
            }
        }

        /// <summary>
        /// Adding needs only online mode and a tool-admin logon; changing a tool or revision also
        /// needs a selected tool or revision.
        /// </summary>
        private bool IsAllowedToAddToolLibraryItems => IsOnline && Utility.LogonUser is not null && Utility.LogonUser.IsToolAdmin;

        private bool IsAllowedToChangeToolLibraryItems => IsOnline && SelectedCalculationTool is not null && Utility.LogonUser is not null && Utility.LogonUser.IsToolAdmin;

        private bool IsAllowedToEditToolRevisions => IsOnline && SelectedRevision is not null && Utility.LogonUser is not null && Utility.LogonUser.IsToolAdmin;

        /// <summary>
        /// Read from OfflineService each time, so command availability follows the current offline
        /// state.
        /// </summary>
        public bool IsOnline => !OfflineService.IsOffline;

        /// <summary>
        /// Reloads using the current filters, where an empty type or "All" becomes "". Reloading
        /// does not replace an existing selection, so keepSelectedTool swaps in the reloaded
        /// instance with the same OID.
        /// </summary>
        private void RefreshCalculationTools(bool keepSelectedTool)
        {
            var selectedToolOid = SelectedCalculationTool?.OID;
            var tooltype = string.IsNullOrEmpty(ToolType) ? "" : ToolType == "All" ? "" : ToolType;
            Tools = _toolLibrary.GetToolsFromLibrary(tooltype, ToolNameFilter ?? "");
            if (keepSelectedTool && selectedToolOid != null)
                RestoreSelectedCalculationTool((Guid)selectedToolOid);
        }

        /// <summary>
        /// Same reload with filters given explicitly, where null becomes "". The selection is
        /// always restored.
        /// </summary>
        private void RefreshCalculationTools(string tooltype, string toolname)
        {
            var selectedToolOid = SelectedCalculationTool?.OID;
            Tools = _toolLibrary.GetToolsFromLibrary(tooltype ?? "", toolname ?? "");
            if (selectedToolOid != null)
                RestoreSelectedCalculationTool(selectedToolOid.Value);
        }

        /// <summary>
        /// Searches a fresh CalculationTools snapshot; if the OID is gone, the current selection
        /// stays unchanged.
        /// </summary>
        private void RestoreSelectedCalculationTool(Guid selectedToolOid)
        {
            var selectedTool = CalculationTools.FirstOrDefault(ct => ct.OID == selectedToolOid);
            if (selectedTool is not null)
                SelectedCalculationTool = selectedTool;
        }

        private string GetCheckOutPath()
        {
            // Read from the application settings on each call and trimmed, so a value of only
            // spaces counts as empty in ValidateCheckOutPath.
            return Settings.Default.ToolCheckOutPath.Trim();
        }
        /// <summary>
        /// Only selects the icon in AddMessage: OK is green, and NotOK is red.
        /// </summary>
        private enum MessageStatus
        {
            OK,
            NotOK
        }
    }
}
