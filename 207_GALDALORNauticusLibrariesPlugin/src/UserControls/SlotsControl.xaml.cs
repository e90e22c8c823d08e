/*
 * Shows a slot list and a slot template list, keeping the grids and the properties control passed
 * to the constructor in step with a SlotsViewModel taken from the DataContext. The properties
 * control draws the current slot or template. New slots come from a wizard dialog. Slot rows are
 * copied and pasted through a private clipboard format holding JSON arrays of strings, while
 * template rows use tab-separated text and become new CSlotTemplates rows when a whole row is
 * pasted. Paste, template paste and delete each group their changes in one undo transaction.
 * Editing is turned on or off on load from the multi-user and check-out state, and later by
 * MultiUserMessage events about ship data.
 */
using ActiproSoftware.Windows.Controls.DataGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.Json;
using JsonSerializer = System.Text.Json.JsonSerializer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    public partial class SlotsControl : UserControl, IUserControl
    {
        /// <summary>
        /// Set only in UserControl_DataContextChanged and null until the DataContext is a
        /// SlotsViewModel; BtnAdd_OnClick, Paste and AddNew use it directly, so the DataContext
        /// must be set before they run.
        /// </summary>
        private SlotsViewModel _viewModel;
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        /// <summary>
        /// Used by the delete command; the paste handlers resolve their own instance at call time
        /// instead.
        /// </summary>
        private GALDALOR.Commons.ModelCore.IUndoRedoService _undoRedoService = ServiceContainer.Current.Resolve<GALDALOR.Commons.ModelCore.IUndoRedoService>();
        /// <summary>
        /// Receives the slot or template to draw and the debug flag; every use is guarded against
        /// null.
        /// </summary>
        private SlotsPropertiesControl _slotsPropertiesControl;
        /// <summary>
        /// Private clipboard format read by CanPaste and Paste and written only by Copy, kept apart
        /// from the plain text format that CopyST writes for templates.
        /// </summary>
        private const string SLOT_CLIPBOARD_ID = "NH_Slots";

        /// <summary>
        /// Any exception from InitializeComponent or from resolving the aggregator is written to
        /// the console and swallowed, so the control can end up only partly built.
        /// </summary>
        public SlotsControl(SlotsPropertiesControl iSlotsPropertiesControl)
        {
            try
            {
                InitializeComponent();
                _slotsPropertiesControl = iSlotsPropertiesControl;
                // Subscribes so that later check-in and check-out messages can switch the grids
                // between read-only and editable.
                ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>().Subscribe<MultiUserMessage>(MultiUserMessage);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void UserControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The "as" cast gives null for any other DataContext type, including null.
            _viewModel = this.DataContext as SlotsViewModel;
        }

        /// <summary>
        /// Invoked when add button is clicked.
        /// </summary>
        public void BtnAdd_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            try
            {
                // The wizard is modal. In template mode it is told not to create a new current
                // slot, because only CurrentSlotType is used to choose a template family.
                SlotsWizard wizard = new SlotsWizard();
                wizard.Title = "Slot Wizard";
                wizard.DisableCreationOfNewCurrentSlotUponOk = this._viewModel.ShowSlotTemplates;
                wizard.Owner = Application.Current.MainWindow;
                wizard.ShowDialog();
                // A dialog closed without OK leaves DialogResult false or null, and
                // GetValueOrDefault treats null as false, so only an accepted wizard with a
                // positive slot type goes on.
                if (wizard.DialogResult.GetValueOrDefault() && wizard.CurrentSlotType > 0)
                {
                    if (_viewModel.ShowSlotTemplates)
                    {
                        string slotFamily = string.Empty;
                        // Maps the four main and four topside slot types to family codes; for
                        // example TopsideLoadLine gives "DLa". Any other type leaves the string
                        // empty, and no template is added.
                        switch (wizard.CurrentSlotType)
                        {
                            case SlotTypes.MainDeckExpTank: slotFamily = "D"; break;
                            case SlotTypes.MainDeckLoadLine: slotFamily = "DL"; break;
                            case SlotTypes.MainLnDeckLoadLine: slotFamily = "LL"; break;
                            case SlotTypes.MainStrengthBulkhead: slotFamily = "S"; break;
                            case SlotTypes.TopsideExpTank: slotFamily = "Da"; break;
                            case SlotTypes.TopsideLoadLine: slotFamily = "DLa"; break;
                            case SlotTypes.TopsideLnDeckLoadLine: slotFamily = "LLa"; break;
                            case SlotTypes.TopsideStrengthBulkhead: slotFamily = "Sa"; break;
                        }

                        if (slotFamily != string.Empty)
                        {
                            this._viewModel.Slots.SlotTemplates.Add(new SlotTemplate()
                            {
                                mSlotFamily = slotFamily,
                            });
                        }
                    }
                    else
                    {
                        this.filterTxt.Text = string.Empty;
                        // The new slot goes to the end of SlotList, so the last index is selected
                        // in the debug grid and the same object in the simplified grid.
                        this._viewModel.Slots.SlotList.Add(wizard.CurrentSlot);
                        DgSlots.SelectedItem = this._viewModel.Slots.SlotList[this._viewModel.Slots.SlotList.Count - 1];
                        this.DgSlots.ScrollIntoView(this.DgSlots.SelectedItem);
                        this.dgSlotsSimplified.SelectedItem = wizard.CurrentSlot;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Event handler for the btn edit click.
        /// </summary>
        private void BtnEdit_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            try
            {
                // Works on DgSlots, which is made visible on load only while Ctrl+Alt+Shift are
                // held. With no Slot selected it does nothing.
                var item = DgSlots.SelectedItem as Slot;
                if (item == null)
                {
                    return;
                }

                // The dialog gets a TemplateSlotViewModel built from the slot, plus the slot
                // itself. Its result is not read here.
                var templatesDialog = new SlotTemplatesDialog(new TemplateSlotViewModel(item), item);
                templatesDialog.Title = "Edit Slot";
                templatesDialog.Owner = Application.Current.MainWindow;
                templatesDialog.ShowDialog();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void DgSlots_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A selection that is not a Slot passes null, which lets CheckAndDrawSlot handle
                // the cleared selection.
                var item = DgSlots.SelectedItem as Slot;
                if (null != _slotsPropertiesControl)
                    _slotsPropertiesControl.CheckAndDrawSlot(item);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Returns null when there is no workspace. Otherwise the cast throws if the workspace is
        /// not a PluginWorkspace, and First throws if it has no ShipData child.
        /// </summary>
        private IWorkspaceItem GetShipDataWsItem()
        {
            var service = ServiceContainer.Current.Resolve<IWorkspaceService>();

            if (service.CurrentWorkspace == null)
            {
                return null;
            }

            return ((PluginWorkspace)service.CurrentWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().First();
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.dgSlotsSimplified.Focusable)
            {
                this.dgSlotsSimplified.Focus();
            }

            // Sorts templates by family text, then symmetry text, then criteria. The Count check
            // keeps a second Loaded event from adding the same keys again.
            if (dgSlotTemplates.ItemsSource is System.Windows.Data.ListCollectionView cv)
            {
                if (cv.SortDescriptions.Count == 0)
                {
                    cv.SortDescriptions.Add(new System.ComponentModel.SortDescription("SlotFamilyText", System.ComponentModel.ListSortDirection.Ascending));
                    cv.SortDescriptions.Add(new System.ComponentModel.SortDescription("SymetryText", System.ComponentModel.ListSortDirection.Ascending));
                    cv.SortDescriptions.Add(new System.ComponentModel.SortDescription("mCriteria", System.ComponentModel.ListSortDirection.Ascending));
                }
            }

            // A caller can set SelectedIdOnLoaded before loading; for example 7 selects the slot
            // whose mIdNo is 7, and nothing is selected if no slot has that id. With 0 or less,
            // the first row is selected only when nothing is selected yet.
            if (SelectedIdOnLoaded > 0)
            {
                foreach (var item in this.dgSlotsSimplified.Items)
                {
                    if (item is Slot slot && slot.mIdNo == this.SelectedIdOnLoaded)
                    {
                        this.SetSelected(slot);
                        break;
                    }
                }
            }
            else if (this.dgSlotsSimplified.Items.Count > 0 && this.dgSlotsSimplified.SelectedIndex < 0)
            {
                this.SetSelected(this.dgSlotsSimplified.Items[0] as Slot);
            }

            // Leaves the template grid with no selected row after load.
            if (this.dgSlotTemplates.SelectedIndex > -1)
            {
                this.dgSlotTemplates.SelectedIndex = -1;
            }

            // In multi-user mode the grids always start read-only. With shared ship data and
            // libraries, they are editable only while the ShipData item is checked out to the
            // current user. Otherwise the read-only state is left unchanged.
            if (PluginStorageService.IsMultiUserEnabled)
            {
                SetReadOnly(true);
            }
            else
            {
                var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

                if (workspace != null && workspace.UseSharedShipDataAndLibraries)
                {
                    var parentItem = GetShipDataWsItem();

                    if (workspace.IsCheckedOutToCurrentUser(parentItem, out var user))
                    {
                        SetReadOnly(false);
                    }
                    else
                    {
                        SetReadOnly(true);
                    }
                }
            }

            // Modifiers must equal Control exactly, so Ctrl together with another key does not
            // reveal the DgCId column.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                this.DgCId.Visibility = Visibility.Visible;
            }

            // Exactly Ctrl+Alt+Shift at load shows the debug grid and sets show_debug. Any other
            // state collapses the grid again if it was visible and clears the flag.
            if (Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift))
            {
                DgSlots.Visibility = Visibility.Visible;
                if (null != _slotsPropertiesControl)
                    _slotsPropertiesControl.show_debug = true;
            }
            else if (DgSlots.Visibility == Visibility.Visible)
            {
                DgSlots.Visibility = Visibility.Collapsed;
                if (null != _slotsPropertiesControl)
                    _slotsPropertiesControl.show_debug = false;
            }
        }

        /// <summary>
        /// Acts only when the message group contains a ShipData item, whether or not multi-user
        /// mode is enabled. Check-in locks the grids, check-out unlocks them, and other actions are
        /// ignored.
        /// </summary>
        private void MultiUserMessage(MultiUserMessage message)
        {
            if (message.ItemGroup.Any(item => item is ShipData.Plugin.Model.ShipData))
            {
                switch (message.Action)
                {
                    case EnumMultiUserAction.CheckedIn:
                        this.SetReadOnly(true);
                        break;
                    case EnumMultiUserAction.CheckedOut:
                        this.SetReadOnly(false);
                        break;
                }
            }
        }

        /// <summary>
        /// Slot id to select on load; 0 or less means the first row is selected instead.
        /// </summary>
        public int SelectedIdOnLoaded { get; set; }

        public void ShowFilter()
        {
            this.menuWhenUsedAsDialog.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// true stops edits in both grids and disables detailControl. CanPaste and CanAddNew read
        /// dgSlotsSimplified.IsReadOnly, and the delete command reads the sender grid's flag, so
        /// all of them follow this call.
        /// </summary>
        public void SetReadOnly(bool val)
        {
            this.dgSlotsSimplified.IsReadOnly = val;
            this.detailControl.IsEnabled = !val;
            this.dgSlotTemplates.IsReadOnly = val;
        }

        public int? GetSelected()
        {
            // Null when nothing is selected or the selection is not a Slot.
            return (this.dgSlotsSimplified.SelectedItem as Slot)?.mIdNo;
        }

        private void SetSelected(Slot item)
        {
            if (item != null)
            {
                // Resetting the index first drops any multi-selection, so only the given slot
                // stays selected. A null item is ignored.
                this.dgSlotsSimplified.SelectedIndex = -1;
                this.dgSlotsSimplified.SelectedItem = item;
                this.dgSlotsSimplified.ScrollIntoView(item);
            }
        }

        private void dgSlotsSimplified_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same forwarding as DgSlots_SelectionChanged, for the simplified grid.
                var item = dgSlotsSimplified.SelectedItem as Slot;
                if (null != _slotsPropertiesControl)
                    _slotsPropertiesControl.CheckAndDrawSlot(item);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        #region DataGridWithPaste
        /// <summary>
        /// Make sure that paste is possible.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Can execute.
        /// </param>
        private void CanPaste(object sender, CanExecuteRoutedEventArgs e)
        {
            // Paste is offered only on the simplified grid, only while it is editable, and only
            // when the clipboard holds the private slot format.
            e.CanExecute = sender == this.dgSlotsSimplified
                           && !this.dgSlotsSimplified.IsReadOnly
                           && System.Windows.Clipboard.ContainsData(SLOT_CLIPBOARD_ID);
            e.Handled = true;
        }

        /// <summary>
        /// Handler for paste
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Executed routed event Args.
        /// </param>
        private void Paste(object sender, ExecutedRoutedEventArgs e)
        {
            // Expects a JSON array of string arrays, one per row in CSlots column order, as Copy
            // writes it. Malformed JSON is logged, clipData stays null and nothing is pasted.
            string rawClipData = Clipboard.GetData(SLOT_CLIPBOARD_ID) as string;
            string[][] clipData = null;

            if (!string.IsNullOrEmpty(rawClipData))
            {
                try
                {
                    clipData = JsonSerializer.Deserialize<string[][]>(rawClipData);
                }
                catch (Exception ex)
                {
                    LogService.Error(ex);
                }
            }

            if (clipData != null && clipData.Length > 0)
            {
                var unRedoService = ServiceContainer.Current.Resolve<GALDALOR.Commons.ModelCore.IUndoRedoService>();
                // One transaction covers all pasted rows so they can be undone together. A null
                // service is skipped.
                unRedoService?.BeginUndoTransaction(string.Empty, null);
                var addedItems = new List<Slot>();
                try
                {
                    foreach (var rowData in clipData)
                    {
                        // Values are matched to CSlots columns by index and parsed by column type
                        // with the current culture, which matches the ToString used in Copy; for
                        // example "0.5" in a double column becomes 0.5. Empty strings keep the
                        // column default, and columns of other types are left unset. A row shorter
                        // than the column count throws.
                        var table = this._viewModel.Slots.CsisShipData.DataSet.CSlots;
                        var r = table.NewCSlotsRow();
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(rowData[i]))
                            {
                                if (table.Columns[i].DataType == typeof(double))
                                {
                                    r[i] = double.Parse(rowData[i]);
                                }
                                else if (table.Columns[i].DataType == typeof(string))
                                {
                                    r[i] = rowData[i];
                                }
                                else if (table.Columns[i].DataType == typeof(int))
                                {
                                    r[i] = int.Parse(rowData[i]);
                                }
                                else if (table.Columns[i].DataType == typeof(bool))
                                {
                                    r[i] = bool.Parse(rowData[i]);
                                }
                            }
                        }

                        // The copied id and name are replaced with the next free id and a name
                        // from GetUniqueName, so a pasted copy of an existing slot does not reuse
                        // them.
                        r.mIdNo = this._viewModel.Slots.CsisShipData.DataSet.CSlots.NextFreeId();
                        r.mItem = _viewModel.GetUniqueName(r.mItem);
                        table.AddCSlotsRow(r);
                        // The row is added to the table before being wrapped, so the Slot is built
                        // over a row that is already stored.
                        var slot = new Slot(r);
                        this._viewModel.Slots.SlotList.Add(slot);
                        addedItems.Add(slot);
                    }
                }
                catch (Exception ex)
                {
                    LogService.Error(ex);
                }

                unRedoService?.EndUndoTransaction();

                // Clearing the index and then setting SelectedItem leaves only the first new slot
                // selected. The loop adds the rest, so every pasted slot ends up selected and the
                // last one is scrolled into view.
                if (addedItems.Count > 0 && sender is DataGrid dataGrid)
                {
                    dataGrid.SelectedIndex = -1;
                    dataGrid.SelectedItem = addedItems.First();
                    foreach (var item in addedItems)
                    {
                        dataGrid.SelectedItems.Add(item);
                    }

                    dataGrid.ScrollIntoView(addedItems.Last());
                }
            }
        }

        /// <summary>
        /// Make sure that copy is possible handler,
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Can execute.
        /// </param>
        private void CanCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy does not depend on read-only state; any selection in the simplified grid can be
            // copied.
            e.CanExecute = sender == this.dgSlotsSimplified
                && this.dgSlotsSimplified.SelectedItems.Count > 0;
            e.Handled = true;
        }

        /// <summary>
        /// Handler for copy.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Executed routed event Args.
        /// </param>
        private void Copy(object sender, ExecutedRoutedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                var clipData = new List<string[]>();
                foreach (var item in dataGrid.SelectedItems)
                {
                    if (item is Slot slot)
                    {
                        var rowValues = new List<string>();
                        // ItemArray keeps column order, which Paste depends on. DBNull turns into
                        // an empty string, which Paste skips, leaving the column default.
                        foreach (var value in (slot).dataRow.ItemArray)
                        {
                            rowValues.Add(value.ToString());
                        }

                        clipData.Add(rowValues.ToArray());
                    }
                }

                // Replaces the clipboard contents with the JSON text under the private format.
                Clipboard.SetData(SLOT_CLIPBOARD_ID, JsonSerializer.Serialize(clipData));
                e.Handled = true;
            }
        }
        #endregion

        #region SlotTemplate code

        private void dg_PasteStarting(object sender, DataGridRowClipboardEventArgs e)
        {
            // Null when there is no view model, so the length comparison below fails and the
            // grid's own paste runs.
            int? colcount = this._viewModel?.Slots.CsisShipData.DataSet.CSlotTemplates.Columns.Count;
            if (e.Item is List<string[]> clipData && clipData.Count > 0)
            {
                // A first line with exactly one value per CSlotTemplates column counts as full
                // rows. Clearing the list after a successful PasteFullRow leaves the grid's own
                // paste with nothing to fill in.
                if (clipData[0].Length == colcount && this.PasteFullRow(sender, clipData))
                {
                    // We have pasted a full row, the Ordinary Dg paste should not be employed
                    clipData.Clear();
                }
            }
        }

        /// <summary>
        /// Handler for paste. 
        /// Will add a new row, as the DataGrid paste functionality only fills in values in existing rows.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="clipData">list of arrays of values to insert as as row</param>
        /// <returns></returns>
        private bool PasteFullRow(object sender, List<string[]> clipData)
        {
            var table = this._viewModel?.Slots.CsisShipData.DataSet.CSlotTemplates;

            // Checks again that the first line matches the template column count, so the method
            // also holds up when called directly.
            if (clipData != null && clipData.Count > 0 && table != null && clipData[0].Length == table.Columns.Count)
            {
                if (sender is DataGrid dataGrid)
                {
                    var unRedoService = ServiceContainer.Current.Resolve<GALDALOR.Commons.ModelCore.IUndoRedoService>();
                    unRedoService?.BeginUndoTransaction(string.Empty, null);
                    var addedItems = new List<SlotTemplate>();
                    try
                    {
                        foreach (var rowData in clipData)
                        {
                            // Lines of the wrong length, and lines whose first value starts with
                            // "m", are not turned into rows; this also covers the header line that
                            // CopyST puts first when its first column name starts with "m".
                            if (rowData.Length != table.Columns.Count || rowData[0].StartsWith("m"))
                            {
                                // DataGrid default paste logic handle "m" sections
                                continue;
                            }

                            // Parses values the same way as Paste. Unlike Paste, no new id or
                            // unique name is given, so the stored values are copied as they stand.
                            var r = table.NewCSlotTemplatesRow();
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                if (!string.IsNullOrEmpty(rowData[i]))
                                {
                                    if (table.Columns[i].DataType == typeof(double))
                                    {
                                        r[i] = double.Parse(rowData[i]);
                                    }
                                    else if (table.Columns[i].DataType == typeof(string))
                                    {
                                        r[i] = rowData[i];
                                    }
                                    else if (table.Columns[i].DataType == typeof(int))
                                    {
                                        r[i] = int.Parse(rowData[i]);
                                    }
                                    else if (table.Columns[i].DataType == typeof(bool))
                                    {
                                        r[i] = bool.Parse(rowData[i]);
                                    }
                                }
                            }

                            table.AddCSlotTemplatesRow(r);
                            var slotTemplate = new SlotTemplate(r);
                            this._viewModel.Slots.SlotTemplates.Add(slotTemplate);
                            addedItems.Add(slotTemplate);
                        }

                        // Ends the transaction before selecting, so selection changes are not part
                        // of the undo step.
                        unRedoService?.EndUndoTransaction();

                        // Selects every new template the same way Paste does for slots.
                        if (addedItems.Count > 0)
                        {
                            dataGrid.SelectedIndex = -1;
                            dataGrid.SelectedItem = addedItems.First();
                            foreach (var item in addedItems)
                            {
                                dataGrid.SelectedItems.Add(item);
                            }

                            dataGrid.ScrollIntoView(addedItems.Last());
                        }

                        // Returns true even when every line was skipped, so the caller still
                        // clears the clip data.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // On failure the transaction is cancelled, the error is shown, and false
                        // is returned, so the grid's default paste then handles the uncleared clip
                        // data.
                        unRedoService?.CancelUndoTransaction();
                        LogService.ErrorMessage("Paste", ex, true);
                    }
                }
            }

            return false;
        }

        private void CanCopyST(object sender, CanExecuteRoutedEventArgs e)
        {
            // Needs a grid that allows clipboard copy and has at least one selected cell.
            e.CanExecute = sender is DataGrid dg && dg.ClipboardCopyMode != DataGridClipboardCopyMode.None && dg.SelectedCells.Count > 0;
            e.Handled = true;
        }

        private void CopyST(object sender, ExecutedRoutedEventArgs e)
        {
            // This command copies the selected rows if there is selected rows, otherwise it checks
            // the selected cells and makes a copy of those cells instead. This way copy + paste will
            // create a full row when pasting instead of individual cells.
            if (sender is DataGrid dataGrid)
            {
                if (dataGrid.SelectedItems.Count > 0)
                {
                    var rowValues = new List<string>();
                    foreach (var item in dataGrid.SelectedItems.OfType<SlotTemplate>())
                    {
                        // Each selected template becomes one tab-separated line of its row values
                        // in column order.
                        rowValues.Add(string.Join("\t", (item).dataRow.ItemArray.Select(p => p.ToString())));
                    }
                    if (rowValues.Count > 0 && dataGrid.SelectedItem is SlotTemplate slotTemplate)
                    {
                        // Also insert header for paste purposes
                        var headerNames = new List<string>();
                        foreach (var colName in (slotTemplate).dataRow.Table.Columns)
                        {
                            headerNames.Add(colName.ToString());
                        }
                        // Header line of column names goes first; for example two selected
                        // templates give three lines joined by CRLF.
                        rowValues.Insert(0, string.Join("\t", headerNames));
                    }
                    Clipboard.SetData(DataFormats.Text, string.Join("\r\n", rowValues));
                }
                else if (dataGrid.SelectedCells.Count > 0)
                {
                    var clipBoardRows = new List<string>();

                    // Cells are grouped by row item, so each row's selected cells become one
                    // tab-separated line, using each column's own clipboard content.
                    foreach (var r in dataGrid.SelectedCells.GroupBy(c => c.Item))
                    {
                        var clipBoardRowData = new List<string>();

                        foreach (var cell in r)
                        {
                            var cellContent = cell.Column.OnCopyingCellClipboardContent(cell.Item);
                            clipBoardRowData.Add(cellContent?.ToString() ?? string.Empty);
                        }

                        clipBoardRows.Add(string.Join("\t", clipBoardRowData));
                    }

                    Clipboard.SetData(DataFormats.Text, string.Join("\r\n", clipBoardRows));
                }
            }

            e.Handled = true;
        }

        private void CommandBinding_CanDeleteExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete needs an editable sender grid, a view model and at least one selected row.
            e.CanExecute = sender is DataGrid dataGrid && !dataGrid.IsReadOnly && _viewModel != null && dataGrid.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBinding_DeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (this._viewModel != null && sender is DataGrid dataGrid)
            {
                try
                {
                    // Any edit pending in the collection view is cancelled, and the grid then
                    // commits any row still being added or edited, before anything is removed.
                    if (dataGrid.ItemsSource is ListCollectionView listCollectionView && listCollectionView.IsEditingItem && listCollectionView.CanCancelEdit)
                    {
                        listCollectionView.CancelEdit();
                    }

                    _undoRedoService?.BeginUndoTransaction(string.Empty, null);

                    IEditableCollectionView editableCollectionView = dataGrid.Items;
                    if (editableCollectionView.IsAddingNew || editableCollectionView.IsEditingItem)
                    {
                        dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                    }

                    // Selected items are copied to a list before removal, because removing items
                    // changes SelectedItems while it would still be enumerated.
                    var toRemove = new List<Slot>();
                    foreach (var item in dataGrid.SelectedItems)
                    {
                        if (item is Slot slot)
                        {
                            toRemove.Add(slot);
                        }
                    }

                    foreach (var item in toRemove)
                    {
                        _ = _viewModel.Slots.SlotList.Remove(item);
                    }

                    // ToArray takes the same copy for templates, so one command covers both grids.
                    foreach (var sitem in dataGrid.SelectedItems.OfType<SlotTemplate>().ToArray())
                    {
                        _ = this._viewModel.Slots.SlotTemplates.Remove(sitem);
                    }

                    _undoRedoService?.EndUndoTransaction();
                }
                catch (Exception ex)
                {
                    // The error is logged and the transaction cancelled, which leaves it open no
                    // longer.
                    LogService.Error("Could not delete slot. ", ex);
                    _undoRedoService?.CancelUndoTransaction();
                }
            }

            e.Handled = true;
        }
        /// <summary>
        /// Make sure that add/insert command is possible.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Can execute.
        /// </param>
        private void CanAddNew(object sender, CanExecuteRoutedEventArgs e)
        {
            // Uses the simplified grid's read-only flag whatever grid sent the command.
            e.CanExecute = !this.dgSlotsSimplified.IsReadOnly && this._viewModel != null;
            e.Handled = true;
        }

        /// <summary>
        /// Handler for add/insert.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Executed routed event Args.
        /// </param>
        private void AddNew(object sender, ExecutedRoutedEventArgs e)
        {
            // If a slot template with a family is current, a new template of the same family is added,
            // otherwise the slot wizard is launched
            if (sender is DataGrid dataGrid)
            {
                // With a cell selected and a current template that has a family, a blank template
                // of that family is added. In every other case the slot wizard opens.
                if (dataGrid.SelectedCells.Count > 0)
                {
                    var selected = dataGrid.CurrentItem as SlotTemplate;
                    if (selected != null && !string.IsNullOrWhiteSpace(selected.mSlotFamily))
                    {
                        _viewModel.Slots.SlotTemplates.Add(new SlotTemplate()
                        {
                            mSlotFamily = selected.mSlotFamily,
                        });

                        e.Handled = true;
                        return;
                    }
                }
            }

            if (!e.Handled)
            {
                // BtnAdd_OnClick does not read its arguments, so null is passed.
                BtnAdd_OnClick(this, null);
                e.Handled = true;
            }
        }
        #endregion


        /// <summary>
        /// clear the filter text box.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="e">the mouse args.</param>
        private void ClearButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.filterTxt.Text = string.Empty;
            // Marked handled so the mouse-down stops routing after the filter is cleared.
            e.Handled = true;
        }

        /// <summary>
        /// Creates a new slot template based on the selected template.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void NewSlotTemplate_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                // since this is a group header, the group is the datacontext
                if (button.DataContext is CollectionViewGroup group)
                {
                    // The family comes from the group's first template; an empty group adds
                    // nothing.
                    var slotTemplate = group.Items.FirstOrDefault() as SlotTemplate;
                    if (slotTemplate != null)
                    {
                        this._viewModel.Slots.SlotTemplates.Add(new SlotTemplate() { mSlotFamily = slotTemplate.mSlotFamily });
                    }
                }
            }
        }

        private void ThemedDataGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls the outer scroll viewer by the wheel delta. For example one notch up, with a
            // delta of 120, lowers the offset by 120. The event is not marked handled.
            this.masterScroll.ScrollToVerticalOffset(this.masterScroll.VerticalOffset - e.Delta);
        }

        private void dgSlotTemplates_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (e.Column.GetCellContent(e.Row) is TextBlock cell)
            {
                // Cells shown with a Transparent foreground cannot be edited. The check compares
                // against the shared Brushes.Transparent instance, so a separately created
                // transparent brush does not block editing.
                e.Cancel = cell.Foreground == System.Windows.Media.Brushes.Transparent;
            }
        }

        private void MakeDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Default templates are added only while the template grid is editable.
            if (!this.dgSlotTemplates.IsReadOnly)
            {
                _viewModel?.Slots.AddDefaultTemplates();
            }
        }

        private void dgSlotTemplates_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                if (sender is DataGrid dataGrid)
                {
                    // Draws the current template, or clears the drawing when the current item is
                    // not a template.
                    if (dataGrid.CurrentItem is SlotTemplate item)
                    {
                        _slotsPropertiesControl?.DrawSlotTemplate(item);
                    }
                    else
                    {
                        _slotsPropertiesControl?.DrawSlotTemplate(null);
                    }
                }
                else
                {
                    _slotsPropertiesControl?.DrawSlotTemplate(null);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void Expander_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any visibility change of the expander clears the drawn template.
            _slotsPropertiesControl?.DrawSlotTemplate(null);
        }
    }
}
