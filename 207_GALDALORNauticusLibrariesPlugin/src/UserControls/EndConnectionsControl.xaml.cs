/*
 * Code-behind for a WPF grid of end connections that edits the view model's end connection list.
 * It adds items through a wizard dialog, copies and pastes rows through the clipboard as JSON
 * arrays of strings, and deletes selected rows inside an undo transaction. Every selection change
 * is pushed both to the view model's commands, as an object array, and to the optional properties
 * control. Editability is switched by SetReadOnly. Loaded calls it from the multi-user or
 * shared-workspace checkout state, and later multi-user check-in or check-out messages for ship
 * data call it again. The view model is captured only when DataContext changes, so handlers that
 * use it depend on that event having fired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using GALDALOR.Commons.Plugin;
using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.Libraries.Plugin.Utils;
using GALDALOR.Nauticus.Hull.CsisModel;
using Microsoft.Win32;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Text.Json;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for EndConnectionsControl.xaml
    /// </summary>
    public partial class EndConnectionsControl : UserControl, IUserControl
    {
        /// <summary>
        /// Id of the end connection to select on load; zero or below instead selects the first row
        /// when nothing is selected yet.
        /// </summary>
        public int SelectedIdOnLoaded { get; set; }

        /// <summary>
        /// Services are resolved from the global container when the instance is created; Loaded and
        /// Delete test the undo/redo and journal services for null before using them.
        /// </summary>
        private readonly IWorkspaceService mWorkspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private readonly IUndoRedoService undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
        private readonly IJournalService journalService = ServiceContainer.Current.Resolve<IJournalService>();
        private readonly IEventAggregator msEventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

        /// <summary>
        /// Optional side panel that is given the selected end connection and is enabled or disabled
        /// together with the grid; it may be null.
        /// </summary>
        private readonly EndConnectionPropertiesControl _endConnectionPropControl;

        /// <summary>
        /// Ship data of the current plugin workspace, assigned only after an accepted wizard run.
        /// </summary>
        private ShipData.Plugin.Model.ShipData mShipData;

        /// <summary>
        /// The subscription to MultiUserMessage is what lets later checkout changes toggle
        /// read-only; an exception here is only written to the console, leaving the control partly
        /// set up.
        /// </summary>
        public EndConnectionsControl(EndConnectionPropertiesControl iEndConnectionPropControl)
        {
            try
            {
                InitializeComponent();
                _endConnectionPropControl = iEndConnectionPropControl;
                ServiceContainer.Current.Resolve<IEventAggregator>().Subscribe<MultiUserMessage>(MultiUserMessage);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast yields null when the new DataContext is not an EndConnectionsViewModel.
            viewModel = this.DataContext as EndConnectionsViewModel;
        }

        private EndConnectionsViewModel viewModel { get; set; }

        /// <summary>
        /// Also called from AddNew with a null event argument, so the argument must not be used
        /// here.
        /// </summary>
        public void BtnNewAdd_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            try
            {
                var initData = new TemplateEndConnectionViewModel();
                var endConnectionsWizard = new EndConnectionsWizard(initData) { Title = "End Connection Wizard" };

                endConnectionsWizard.Owner = Application.Current.MainWindow;
                // ShowDialog blocks until the wizard closes; a null or false DialogResult means
                // nothing is added.
                endConnectionsWizard.ShowDialog();
                if (endConnectionsWizard.DialogResult != null)
                    if (endConnectionsWizard.DialogResult != null)
                        if ((bool)endConnectionsWizard.DialogResult)
                        {
                            if (this.mWorkspaceService.CurrentWorkspace is GALDALOR.Commons.Plugin.Model.PluginWorkspace)
                            {
                                GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this.mWorkspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
                                // Single throws when the workspace holds zero or several ShipData
                                // children, which the outer catch only writes to the console.
                                this.mShipData = pluginWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Single();
                            }

                            (this.filterTxt.Text) = string.Empty;

                            // The template view model filled in by the wizard is turned into an
                            // end connection; a null result adds nothing.
                            var newEndConnection = EndConnectionOperations.InitTemplateEndConnection(initData);
                            if (newEndConnection != null)
                            {
                                viewModel.EndConnections.EndConnectionList.Add(newEndConnection);
                                SetSelected(newEndConnection);
                            }
                        }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public void ShowFilter()
        {
            this.menuWhenUsedAsDialog.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The paste, add and delete command checks read DgEndCons.IsReadOnly, so this one switch
        /// also enables or disables those commands.
        /// </summary>
        public void SetReadOnly(bool val)
        {
            this.DgEndCons.IsReadOnly = val;
            this.detailControl.IsEnabled = !val;
            if (this._endConnectionPropControl != null)
            {
                this._endConnectionPropControl.IsEnabled = !val;
            }
        }


        /// <summary>
        /// Returns the mId of the current item, or null when nothing is selected or the item is not
        /// an EndConnection.
        /// </summary>
        public int? GetSelected()
        {
            var curItem = DgEndCons.SelectedItem as ShipData.Plugin.Model.EndConnection;
            if (curItem == null) return null;
            return curItem.mId;
        }

        /// <summary>
        /// Resetting SelectedIndex first drops any multi-selection so that only the given item
        /// stays selected; a null argument does nothing.
        /// </summary>
        private void SetSelected(ShipData.Plugin.Model.EndConnection xEndConnection)
        {
            if (xEndConnection != null)
            {
                this.DgEndCons.SelectedIndex = -1;
                this.DgEndCons.SelectedItem = xEndConnection;
                this.DgEndCons.ScrollIntoView(xEndConnection);
                InformCommandAboutSelectedItems();
            }
        }

        private void DgEndCons_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.InformCommandAboutSelectedItems();

                // Ec is null when nothing, or something other than an EndConnection, is selected,
                // and the properties panel is updated with that null.
                var Ec = DgEndCons.SelectedItem as ShipData.Plugin.Model.EndConnection;
                if (_endConnectionPropControl != null)
                    _endConnectionPropControl.TriggerUpdate(Ec);
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The selection is copied into a new array, so the commands hold a snapshot rather than
        /// the grid's live collection; for example, three selected rows give an array of length
        /// three.
        /// </summary>
        private void InformCommandAboutSelectedItems()
        {
            if ((this.viewModel != null) && (this.viewModel.Commands != null))
            {
                object[] indexes = new object[this.DgEndCons.SelectedItems.Count];
                this.DgEndCons.SelectedItems.CopyTo(indexes, 0);
                this.viewModel.Commands.SelectedEcList = indexes;
            }
        }

        /// <summary>
        /// Returns the first ShipData child of the current workspace, or null when there is no
        /// workspace.
        /// </summary>
        private IWorkspaceItem GetShipDataWsItem()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService.CurrentWorkspace == null)
                return null;
            return (workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().First();
        }

        /// <summary>
        /// The heel-type migration below runs between BeginSuspend and EndSuspend on the journal
        /// and undo/redo services.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (journalService != null)
                journalService.BeginSuspend();

            if (undoRedoService != null)
                undoRedoService.BeginSuspend();

            if (viewModel != null)
            foreach (EndConnection conn in viewModel.EndConnections.EndConnectionList)
            {
                if (conn != null)
                {
                    // A connection with heel type TIGHTCOLLAR is rewritten to CONVENTIONAL with
                    // mCollarPlate set to true.
                    if (conn.mHeelTypeEnumValue == GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EHeelType.TIGHTCOLLAR)
                    {
                        conn.mHeelType = (int)GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS.EHeelType.CONVENTIONAL;
                        conn.mCollarPlate = true;
                    }
                }
            }

            if (journalService != null)
                journalService.EndSuspend();

            if (undoRedoService != null)
                undoRedoService.EndSuspend();

            if (DgEndCons.Focusable)
                this.DgEndCons.Focus();

            // The items are searched for the requested id; if none matches, nothing gets selected.
            if (this.SelectedIdOnLoaded > 0)
            {
                foreach (var item in DgEndCons.Items)
                {
                    if (item is EndConnection)
                    {
                        var fc = item as EndConnection;
                        if (fc.mId == this.SelectedIdOnLoaded)
                        {
                            SetSelected(item as EndConnection);
                            break;
                        }
                    }
                }
            }
            else
            {
                if ((DgEndCons.Items.Count > 0) && (DgEndCons.SelectedIndex < 0))
                {
                    SetSelected(DgEndCons.Items[0] as ShipData.Plugin.Model.EndConnection);
                }
            }

            // In multi-user mode the grid starts read-only until a CheckedOut message arrives;
            // otherwise, with shared ship data, it is editable only when the ship data is checked
            // out to the current user, and any other workspace leaves the current state as it is.
            if (PluginStorageService.IsMultiUserEnabled == true)
            {
                this.SetReadOnly(true);
            }
            else
            {
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                var ws = workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
                if (ws != null && ws.UseSharedShipDataAndLibraries)
                {
                    IWorkspaceItem wsItem = GetShipDataWsItem();
                    string userName;
                    if (ws.IsCheckedOutToCurrentUser(wsItem, out userName))
                    {
                        SetReadOnly(false);
                    }
                    else
                    {
                        SetReadOnly(true);
                    }
                }
            }

            // The equality test means exactly Control held while loading, with no other modifier,
            // reveals the DgCId column.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                this.DgCId.Visibility = Visibility.Visible;
            }

            // Holding exactly Control, Shift and Alt opens a separate window whose grid
            // auto-generates columns over the same items source and copies with headers.
            if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt))
            {
                var grid = new Grid();
                var elements = grid.Children;
                var dataGrid = new DataGrid();
                dataGrid.ItemsSource = DgEndCons.ItemsSource;
                dataGrid.AutoGenerateColumns = true;
                dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                elements.Add(dataGrid);
                var win = new Window();
                win.Content = grid;
                win.Show();
            }
        }

        private void MultiUserMessage(MultiUserMessage message)
        {
            // Messages whose item group holds no ShipData are ignored; CheckedOut unlocks editing,
            // CheckedIn locks it, and any other action changes nothing.
            bool isShipData = message.ItemGroup.Any(item => item is ShipData.Plugin.Model.ShipData);
            if (!isShipData)
                return;

            switch (message.Action)
            {
                case EnumMultiUserAction.CheckedOut:
                    SetReadOnly(false);
                    break;
                case EnumMultiUserAction.CheckedIn:
                    SetReadOnly(true);
                    break;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Paste is allowed only while editable and when the clipboard holds the "EndConnections"
        /// format that Copy writes.
        /// </summary>
        private void CanPaste(object sender,
                              CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ((this.DgEndCons.IsReadOnly == false) &&
                            (Clipboard.ContainsData("EndConnections")));

            e.Handled = true;
        }

        private void Paste(object sender,
                           ExecutedRoutedEventArgs e)
        {
            // The expected data is a JSON array of string arrays, one inner array per row with
            // values in the table's column order.
            string jsonDataString = Clipboard.GetData("EndConnections") as string;

            string[][] ecGridList = null;

            if (!string.IsNullOrEmpty(jsonDataString))
            {
                try
                {
                    ecGridList = JsonSerializer.Deserialize<string[][]>(jsonDataString);
                }
                catch (Exception exc)
                {
                    LogService.Error(exc, true, false);
                }
            }

            // All pasted rows go into one undo transaction, which is ended even when a row fails,
            // so rows added before the failure stay.
            if ((ecGridList != null) &&
                (ecGridList.Length > 0))
            {
                var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                if (undoRedoService != null)
                {
                    undoRedoService.BeginUndoTransaction(string.Empty);
                }

                List<ShipData.Plugin.Model.EndConnection> addedEcList = new List<ShipData.Plugin.Model.EndConnection>();
                try
                {
                    foreach (string[] ecString in ecGridList)
                    {
                        ShipDataDS.CEndConnectionsDataTable endConnDataTable = this.viewModel.EndConnections.CsisShipData.DataSet.CEndConnections;
                        var endConnRow = endConnDataTable.NewCEndConnectionsRow();

                        // Each non-empty value is parsed by the column's data type, using the
                        // current culture just as Copy's ToString does; for example, "12.5" in a
                        // double column becomes 12.5. Empty strings and columns of other types
                        // keep the new row's defaults.
                        for (int index = 0; index < endConnDataTable.Columns.Count; index++)
                        {
                            if (!string.IsNullOrEmpty(ecString[index]))
                            {
                                if (endConnDataTable.Columns[index].DataType == typeof(double))
                                {
                                    endConnRow[index] = double.Parse(ecString[index]);
                                }
                                else if (endConnDataTable.Columns[index].DataType == typeof(string))
                                {
                                    endConnRow[index] = ecString[index];
                                }
                                else if (endConnDataTable.Columns[index].DataType == typeof(int))
                                {
                                    endConnRow[index] = int.Parse(ecString[index]);
                                }
                                else if (endConnDataTable.Columns[index].DataType == typeof(bool))
                                {
                                    endConnRow[index] = bool.Parse(ecString[index]);
                                }
                            }
                        }

                        // The copied id and name are replaced with the next free id and a unique
                        // name, so a pasted row never duplicates its source.
                        endConnRow.mId = this.viewModel.EndConnections.CsisShipData.DataSet.CEndConnections.NextFreeId();
                        endConnRow.mName = this.viewModel.GetUniqueName(endConnRow.mName);

                        endConnDataTable.AddCEndConnectionsRow(endConnRow);

                        var newEc = new ShipData.Plugin.Model.EndConnection(endConnRow);
                        this.viewModel.EndConnections.EndConnectionList.Add(newEc);
                        addedEcList.Add(newEc);
                    }
                }
                catch (Exception exc)
                {
                    LogService.Error(exc, true, false);
                }

                if (undoRedoService != null)
                {
                    undoRedoService.EndUndoTransaction();
                }

                // All pasted rows end up selected, and the last one is scrolled into view.
                if (addedEcList.Count > 0)
                {
                    this.DgEndCons.SelectedIndex = -1;
                    this.DgEndCons.SelectedItem = addedEcList.First();
                    foreach (ShipData.Plugin.Model.EndConnection ec in addedEcList)
                    {
                        this.DgEndCons.SelectedItems.Add(ec);
                    }

                    this.DgEndCons.ScrollIntoView(addedEcList.Last());
                }
            }
        }

        private void CanCopy(object sender,
                             CanExecuteRoutedEventArgs e)
        {
            // Copy needs at least one selected item.
            e.CanExecute = (this.DgEndCons.SelectedItems.Count > 0);

            e.Handled = true;
        }

        private void Copy(object sender,
                          ExecutedRoutedEventArgs e)
        {
            List<string[]> jsonObject = new List<string[]>();
            foreach (var item in DgEndCons.SelectedItems)
            {
                if (item is ShipData.Plugin.Model.EndConnection)
                {
                    List<string> values = new List<string>();
                    // Each selected row's underlying data row is flattened to strings in column
                    // order; DBNull values become empty strings, which Paste then leaves at their
                    // default.
                    foreach (var value in ((item as ShipData.Plugin.Model.EndConnection).dataRow).ItemArray)
                    {
                        values.Add(value.ToString());
                    }
                    jsonObject.Add(values.ToArray());
                }
            }

            Clipboard.SetData("EndConnections", JsonSerializer.Serialize(jsonObject));

            e.Handled = true;
        }

        private void CanAddNew(object sender, CanExecuteRoutedEventArgs e)
        {
            // Adding requires an editable grid and a view model, since the add handler writes into
            // the view model's list.
            e.CanExecute = !this.DgEndCons.IsReadOnly && (this.viewModel != null);
            e.Handled = true;
        }

        private void AddNew(object sender, ExecutedRoutedEventArgs e)
        {
            // Reuses the ribbon button handler, so the keyboard command and the button share one
            // path.
            this.BtnNewAdd_OnClick(this, null);
            e.Handled = true;
        }

        private void TextBlock_TargetUpdated(object sender, DataTransferEventArgs e)
        {
        }


        private void TextBlock_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }

        private void CommandBinding_CanDeleteExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete needs an editable grid, a view model and at least one selected row.
            e.CanExecute =  !this.DgEndCons.IsReadOnly &&
                            (this.viewModel != null) &&
                            (this.DgEndCons.SelectedItems.Count > 0);

            e.Handled = true;
        }

        private void CommandBinding_DeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.viewModel != null)
            {
                try
                {
                    undoRedoService?.BeginUndoTransaction(string.Empty);

                    // Any pending row addition or edit is committed before items are removed.
                    IEditableCollectionView cv = this.DgEndCons.Items;

                    if (cv.IsAddingNew || cv.IsEditingItem)
                    {
                        DgEndCons.CommitEdit(DataGridEditingUnit.Row, true);
                    }

                    // Selected items are copied into a separate list first because removing them
                    // from the view model can change SelectedItems while it is being enumerated.
                    List<ShipData.Plugin.Model.EndConnection> endConnList = new List<ShipData.Plugin.Model.EndConnection>();
                    foreach (var item in DgEndCons.SelectedItems)
                    {
                        if (item is ShipData.Plugin.Model.EndConnection)
                        {
                            endConnList.Add(item as ShipData.Plugin.Model.EndConnection);
                        }
                    }

                    foreach (var endConn in endConnList)
                    {
                        // Removal is only from the view model's list; any change to the underlying
                        // data table happens outside this control.
                        this.viewModel.EndConnections.EndConnectionList.Remove(endConn);
                    }

                    undoRedoService?.EndUndoTransaction();
                }
                catch (Exception le)
                {
                    // On failure the undo transaction is cancelled instead of ended, and the error
                    // is logged.
                    LogService.Error("Could not delete end connection. ", le, true, false);
                    undoRedoService?.CancelUndoTransaction();
                }
            }

            e.Handled = true;
        }

        private void ClearButton_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clears the filter text and marks the mouse event handled so it goes no further.
            this.filterTxt.Text = string.Empty;
            e.Handled = true;
        }

        /// <summary>
        /// Explicit IUserControl member that exposes the element's own Tag value.
        /// </summary>
        object IUserControl.Tag
        {
            get { return base.Tag; }
        }
    }
}
