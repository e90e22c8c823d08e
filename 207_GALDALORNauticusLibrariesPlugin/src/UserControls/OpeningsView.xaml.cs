/*
 * Shows one list of opening templates from the view model in two data grids, one filtered to
 * standard openings and one to two-radii openings, and points a single property view at the
 * current selection. Whether the grids can be edited is decided on load from multi-user mode or
 * the shared workspace check-out state, then changed by multi-user messages about ship data. The
 * grids' read-only state in turn gates default creation, deletion and adding. Copy, full-row paste
 * and delete all act on the same list and data table, and paste and delete each run inside one
 * undo transaction that is cancelled on error.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
   public partial class OpeningsView : System.Windows.Controls.UserControl, IUserControl
    {
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

        /// <summary>
        /// Resolved once when the control is built and used by delete; paste resolves its own
        /// instance at call time.
        /// </summary>
        private GALDALOR.Commons.ModelCore.IUndoRedoService _undoRedoService
            = ServiceContainer.Current.Resolve<GALDALOR.Commons.ModelCore.IUndoRedoService>();

        private OpeningsViewModel _viewModel;

        /// <summary>
        /// Set from outside; the selection handler pushes the current opening here, so it must be
        /// assigned before rows are selected.
        /// </summary>
        public OpeningsPropertyView PropertyView { get; internal set; }

        public OpeningsView()
        {
            try
            {
                InitializeComponent();
                var eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
                // Check-out changes reported by other components reach MultiUserMessage for as
                // long as this subscription lives; if any step here throws, the message is only
                // printed and the control is still created.
                eventAggregator.Subscribe<MultiUserMessage>(MultiUserMessage);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Keep track of the datacontext set from overview
        /// </summary>
        private void UserControl_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Delete, add and paste read the view model through this field, so until a data
            // context of the right type arrives it stays null and those commands are disabled or
            // do nothing.
            _viewModel = this.DataContext as OpeningsViewModel;
        }

        private IWorkspaceItem GetShipDataWsItem()
        {
            // Resolves the workspace service at call time rather than using the field, so it sees
            // the workspace current at that moment.
            IWorkspaceService srv = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // If there is no workspace yet, return null 
            if (srv.CurrentWorkspace == null) return null;

            // Get the first item of type ShipData
            return ((PluginWorkspace)srv.CurrentWorkspace).Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().First();
        }

        /// <summary>
        /// Set read only if multiuser mode
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Multi-user mode always wins and forces read-only; without it, only a shared-library
            // workspace checks ownership, and otherwise the grids keep whatever state they already
            // have.
            if (PluginStorageService.IsMultiUserEnabled)
            {
                SetReadOnly(true);
            }
            else
            {
                // The cast yields null for a workspace that is not a PluginWorkspace, or when no
                // workspace is open.
                PluginWorkspace? ws = ServiceContainer.Current.Resolve<IWorkspaceService>()
                .CurrentWorkspace as PluginWorkspace;

                // If the ship date is from shared location, check out status apply
                if (ws != null && ws.UseSharedShipDataAndLibraries)
                {
                    // The first ShipData child of the workspace is the item whose check-out
                    // decides editability; First throws if the workspace has no such child.
                    IWorkspaceItem item = GetShipDataWsItem();
                    string wsName;
                    if (ws.IsCheckedOutToCurrentUser(item, out wsName))
                    {
                        SetReadOnly(false);
                    }
                    else
                    {
                        SetReadOnly(true);
                    }
                }
            }
            // Runs after the read-only decision on purpose: defaults are only created when both
            // grids ended up editable.
            AddDefaultOpeningsIfNoneExist(false);
        }

        private void MultiUserMessage(MultiUserMessage message)
        {
            // Messages about item groups without ship data are ignored, since the openings belong
            // to the ship data.
            if (!message.ItemGroup.Any(item => item is GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData))
            {
                return;
            }
            switch (message.Action)
            {
                case EnumMultiUserAction.CheckOutReadOnly:
                    SetReadOnly(true);
                    break;
                case EnumMultiUserAction.CheckOutEditable:
                    SetReadOnly(false);
                    break;
                // Any other action leaves the grids' current read-only state unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// Both grids always share one state, which is why other methods can test either grid
        /// alone.
        /// </summary>
        public void SetReadOnly(bool val)
        {
            dgStandard.IsReadOnly = val;
            dgTwoRadii.IsReadOnly = val;
        }

        /// <summary>
        /// In case there are no openings in the model - add them
        /// (Same as when creating a new model)
        /// </summary>
        private void AddDefaultOpeningsIfNoneExist(bool val)
        {
            // A read-only session never writes default openings into the model.
            if (!dgStandard.IsReadOnly && !dgTwoRadii.IsReadOnly)
            {
                if (this.DataContext is OpeningsViewModel viewModel)
                {
                    // A null list and an empty list are treated the same, both leading to a fresh
                    // default list.
                    if (viewModel.Openings.OpeningList == null || viewModel.Openings.OpeningList.Any() == false)
                    {
                        viewModel.Openings.CreateDefaultOpeningList();
                    }
                }
            }
        }

        /// <summary>
        /// check if copied row from excel or copied all cells in same row
        /// The last one triggers ctrl + c - error handling
        /// </summary>
        private void dg_PasteStarting(object sender, DataGridRowClipboardEventArgs e)
        {
            // Null when no view model is set, in which case the width comparison below never
            // matches and the normal paste path is taken.
            int? columnSize = _viewModel?.Openings.CsisShipData.DataSet.COpeningTemplates.Columns.Count;
            if (e.Item is List<string[]> clipData)
            {
                // Only data whose first row is exactly as wide as the data table counts as a
                // full-row copy; with 5 columns, a 5-cell row goes to PasteFullRow while a 3-cell
                // row falls through to the cell paste below.
                if (clipData.Count > 0 && clipData[0].Length == columnSize)
                {
                    if (PasteFullRow(sender, clipData))
                    {
                        // The list is the same object held in e.Item, so emptying it after a
                        // successful full-row paste leaves no rows there for the sender to paste a
                        // second time.
                        clipData.Clear();
                    }
                    // A failed full-row paste also returns here, without setting the default type.
                    return;
                }
            }
            // New rows created during a cell paste take their type from this static, so rows
            // pasted into the two-radii grid do not vanish under that grid's filter.
            OpeningTemplate.CurrentDefaultType = sender == dgTwoRadii ? OpeningTypes.TwoRadii : OpeningTypes.Standard;
        }

        private bool PasteFullRow(object sender, List<string[]> clipData)
        {
            var table = _viewModel?.Openings.CsisShipData.DataSet.COpeningTemplates;
            // Repeats the width check so the method also holds when called with a list of another
            // shape.
            if (clipData != null && clipData.Count > 0 && table != null && clipData[0].Length == table.Columns.Count)
            {
                if (sender is DataGrid dataGrid)
                {
                    var undoRedoService = ServiceContainer.Current.Resolve<GALDALOR.Commons.ModelCore.IUndoRedoService>();
                    // All rows added by one paste form a single undo step.
                    undoRedoService?.BeginUndoTransaction(string.Empty);
                    List<OpeningTemplate> pastedItems = new List<OpeningTemplate>();
                    try
                    {
                        foreach (string[] cell in clipData)
                        {
                            // Rows of a different width, and rows whose first cell begins with
                            // "m", are skipped without an error, so a paste can add fewer rows
                            // than were copied.
                            if (cell.Length == table.Columns.Count && cell[0].StartsWith("m") == false)
                            {
                                ShipDataDS.COpeningTemplatesRow newRow = table.NewCOpeningTemplatesRow();
                                for (int i = 0; i < table.Columns.Count; i++)
                                {
                                    // Empty cells leave the new row's default value in place, and
                                    // columns of any type other than the four handled here are not
                                    // filled.
                                    if (string.IsNullOrEmpty(cell[i]) == false)
                                    {
                                        if (table.Columns[i].DataType == typeof(double))
                                        {
                                            // Conversions use the current culture and throw on bad
                                            // text; the catch below then cancels the whole
                                            // transaction, including rows already added.
                                            newRow[i] = System.Convert.ToDouble(cell[i]);
                                        }
                                        else if (table.Columns[i].DataType == typeof(string))
                                        {
                                            newRow[i] = cell[i];
                                        }
                                        else if (table.Columns[i].DataType == typeof(int))
                                        {
                                            // Auto-increment columns are left for the table to
                                            // number, so a pasted key does not collide with
                                            // existing rows.
                                            if (!table.Columns[i].AutoIncrement)
                                            {
                                                newRow[i] = System.Convert.ToInt32(cell[i]);
                                            }
                                        }
                                        else if (table.Columns[i].DataType == typeof(bool))
                                        {
                                            newRow[i] = bool.Parse(cell[i]);
                                        }
                                    }
                                }
                                table.AddCOpeningTemplatesRow(newRow);
                                var openingItem = new OpeningTemplate(newRow);
                                // The row goes into the data table first and its wrapper into the
                                // bound list second, so the grid shows each pasted row alongside
                                // its table row.
                                _viewModel.Openings.OpeningList.Add(openingItem);
                                pastedItems.Add(openingItem);
                            }
                        }
                        undoRedoService?.EndUndoTransaction();
                        if (pastedItems.Count > 0)
                        {
                            // Select the pasted items in the grid so that the property view updates.
                            dataGrid.SelectedIndex = -1;
                            dataGrid.SelectedItem = pastedItems.First();
                            foreach (OpeningTemplate pastedItem in pastedItems)
                            {
                                dataGrid.SelectedItems.Add(pastedItem);
                            }
                            dataGrid.ScrollIntoView(pastedItems.Last());
                        }
                        // True even when every row was skipped, so the caller still clears the
                        // clipboard rows.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        undoRedoService?.CancelUndoTransaction();
                        LogService.ErrorMessage("Paste", ex, true);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Enable command update for copy " \t " event
        /// </summary>
        private void CanCopyST(object sender, CanExecuteRoutedEventArgs e)
        {
            // Allowed when the grid permits clipboard copy and at least one cell is selected;
            // marking it handled stops the grid's own check.
            e.CanExecute = sender is DataGrid selectionGrid && selectionGrid.ClipboardCopyMode != DataGridClipboardCopyMode.None && selectionGrid.SelectedCells.Count > 0;
            e.Handled = true;
        }

        /// <summary>
        /// Whole row will be copied as tab "\t"
        /// </summary>
        private void CopyST(object sender, ExecutedRoutedEventArgs e)
        {
            if (sender is DataGrid selectionGrid)
            {
                List<string> clipRows = new List<string>();
                // Whole selected rows are copied from the underlying data row, so every table
                // column goes out, including ones the grid does not show.
                if (selectionGrid.SelectedItems.Count > 0)
                {
                    foreach (var item in selectionGrid.SelectedItems.OfType<OpeningTemplate>())
                    {
                        var cells = item.dataRow.ItemArray.Select(p => p.ToString());
                        clipRows.Add(string.Join("\t", cells));
                    }
                    if (clipRows.Count > 0)
                    {
                        // A header line of column names is put first, so copying two rows gives
                        // three lines, which is also as wide as the table and so is pasted back as
                        // full rows.
                        if (selectionGrid.SelectedItem is OpeningTemplate item)
                        {
                            List<string> clipTop = new List<string>();
                            foreach (object columnName in item.dataRow.Table.Columns)
                            {
                                clipTop.Add(columnName.ToString());
                            }
                            clipRows.Insert(0, string.Join("\t", clipTop));
                        }
                    }
                    Clipboard.SetData(DataFormats.Text, string.Join(Environment.NewLine, clipRows));
                }
                else if (selectionGrid.SelectedCells.Count > 0)
                {
                    // Cells are grouped by their row item, giving one tab-separated line per row
                    // in the order the selected cells are listed, with each cell's text taken as
                    // the column would copy it.
                    foreach (var groupByRow in selectionGrid.SelectedCells.GroupBy(r => r.Item))
                    {
                        var clipCells = new List<string>();
                        foreach (DataGridCellInfo cell in groupByRow)
                        {
                            var content = cell.Column.OnCopyingCellClipboardContent(cell.Item);
                            clipCells.Add(content?.ToString());
                        }
                        clipRows.Add(string.Join("\t", clipCells));
                    }
                    Clipboard.SetData(DataFormats.Text, string.Join(Environment.NewLine, clipRows));
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Enable command update for Delete
        /// </summary>
        private void CommandBinding_CanDeleteExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Needs an editable grid, a view model and some selection; the same selection decides
            // below whether rows are removed or cell values cleared.
            e.CanExecute = sender is DataGrid dataGrid && !dataGrid.IsReadOnly && _viewModel is not null &&
                (dataGrid.SelectedItems.Count > 0 || dataGrid.SelectedCells.Count > 0);
            e.Handled = true;
        }

        /// <summary>
        /// Delete the selected rows, or clear the values of the selected cells
        /// </summary>
        private void CommandBinding_DeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (_viewModel is not null)
            {
                if (sender is DataGrid dataGrid)
                {
                    try
                    {
                        _undoRedoService?.BeginUndoTransaction(string.Empty);

                        // An add or edit still in progress is committed first, so removal and
                        // clearing act on committed rows rather than a half-edited one.
                        var editable = dataGrid.Items as IEditableCollectionView;
                        if (editable.IsAddingNew || editable.IsEditingItem)
                        {
                            dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                        }

                        // A selection of whole rows removes those openings from the list;
                        // otherwise only the values of the selected cells are cleared.
                        if (dataGrid.SelectedItems.Count > 0)
                        {
                            // Items are gathered into a separate list first because removing from
                            // the list updates the grid's SelectedItems while it would still be
                            // enumerated.
                            List<OpeningTemplate> removeItems = new List<OpeningTemplate>();
                            foreach (object item in dataGrid.SelectedItems)
                            {
                                if (item is OpeningTemplate opening)
                                {
                                    removeItems.Add(opening);
                                }
                            }
                            foreach (OpeningTemplate item in removeItems)
                            {
                                _viewModel.Openings.OpeningList.Remove(item);
                            }
                        }
                        else if (dataGrid.SelectedCells.Count > 0)
                        {
                            foreach (DataGridCellInfo cell in dataGrid.SelectedCells)
                            {
                                if (cell.Item is OpeningTemplate)
                                {
                                    // The column's clipboard binding path is taken as the property
                                    // name on the opening, and cells whose path matches no
                                    // property are left unchanged.
                                    string colname = ((Binding)(cell.Column.ClipboardContentBinding)).Path.Path;
                                    PropertyInfo pInfo = cell.Item.GetType().GetProperty(colname);
                                    if (pInfo != null)
                                    {
                                        pInfo.SetValue(cell.Item, null, null);
                                    }
                                }
                            }
                        }

                        // Row removals and cleared cells are undone as one step; on an exception
                        // the transaction is cancelled and the error is logged.
                        _undoRedoService?.EndUndoTransaction();
                    }
                    catch (System.Exception ex)
                    {
                        GALDALOR.Commons.Plugin.Service.LogService.Error("Could not delete opening template. ", ex, true);
                        _undoRedoService?.CancelUndoTransaction();
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Enable command update for Add new item
        /// </summary>
        private void CanAddNew(object sender, CanExecuteRoutedEventArgs e)
        {
            // Only the standard grid is checked, which is enough because SetReadOnly always sets
            // both grids together.
            e.CanExecute = !dgStandard.IsReadOnly && _viewModel is not null;
            e.Handled = true;
        }

        /// <summary>
        /// Adding methods are handled here. In the ViewModel you should utilize that this class will create the NewItem.
        /// </summary>
        private void AddNew(object sender, ExecutedRoutedEventArgs e)
        {
            if (sender == dgStandard)
            {
                // The type is set before the item is added so that the standard grid's filter
                // accepts it and the new row is visible.
                _viewModel.Openings.OpeningList.Add(new OpeningTemplate { mOpeningType = OpeningTypes.Standard });
                e.Handled = true;
            }
            else if (sender == dgTwoRadii)
            {
                _viewModel.Openings.OpeningList.Add(new OpeningTemplate { mOpeningType = OpeningTypes.TwoRadii });
                e.Handled = true;
            }
        }

        private void ThemedDataGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel delta moves the outer scroll viewer rather than the grid, so the whole
            // page scrolls; a delta of 120 from turning the wheel up lowers the offset by 120.
            this.masterScroll.ScrollToVerticalOffset(this.masterScroll.VerticalOffset - e.Delta);
        }

        /// <summary>
        /// As there is now a single property page we will update it on selected changed
        /// </summary>
        private void dg_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.DataGrid dataGrid)
            {
                // Only the current item is shown, so with several rows selected the property view
                // displays the one holding focus.
                if (dataGrid.CurrentItem is OpeningTemplate opening)
                {
                    this.PropertyView.CurrentSelected = opening;
                }
            }
        }

        /// <summary>
        /// Trigger default new item to be the current type.
        /// </summary>
        private void dg_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            // Rows added from a grid's blank new-item row get that grid's type, so they pass the
            // grid's filter and stay visible.
            if (sender == dgStandard)
            {
                e.NewItem = new OpeningTemplate { mOpeningType = OpeningTypes.Standard };
            }
            else if (sender == dgTwoRadii)
            {
                e.NewItem = new OpeningTemplate { mOpeningType = OpeningTypes.TwoRadii };
            }
        }

        /// <summary>
        /// Filter dataview
        /// </summary>
        private void Filter_Standard(object sender, FilterEventArgs e)
        {
            // Each grid's view keeps only openings of its own type, so every opening in the shared
            // list shows in exactly one grid.
            e.Accepted = e.Item is OpeningTemplate opening && opening.mOpeningType == OpeningTypes.Standard;
        }

        /// <summary>
        /// Filter dataview
        /// </summary>
        private void Filter_TwoRadii(object sender, FilterEventArgs e)
        {
            e.Accepted = e.Item is OpeningTemplate opening && opening.mOpeningType == OpeningTypes.TwoRadii;
        }

        /// <summary>
        /// Gives the IUserControl interface the element's WPF Tag value.
        /// </summary>
        object IUserControl.Tag => this.Tag;
    }
}
