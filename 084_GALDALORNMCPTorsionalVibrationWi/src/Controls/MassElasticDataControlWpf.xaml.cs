/*
 * Presents the model's inertia and stiffness elements in two editable WPF data grids and keeps
 * them in step with the modeller's selection and the property grid. RefreshData rebuilds both
 * grids from the data model as row objects. Each row holds formatted strings and per-cell edit
 * flags, worked out by reflection on the element properties plus attribute and element-specific
 * rules that decide what is shown, hidden ("-") or editable. A committed cell edit parses the
 * typed text, writes it to the element by reflection, reports the old and new value to the
 * controller, and queues a deferred refresh on the dispatcher. Enter and Tab are intercepted so
 * that, after such an edit, that refresh moves the current cell using navigation recorded before
 * the commit. The _suppressSelectionSync flag is shared by all selection paths so that selection
 * pushed from the grids to the modeller and back does not loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Win.View;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    /// <summary>
    /// Interaction logic for MassElasticDataControlWpf.xaml
    /// </summary>
    public partial class MassElasticDataControlWpf : System.Windows.Controls.UserControl
    {
    /// <summary>
    /// Supplies the elements, unit system and display formats; it is null until Initialize runs,
    /// and RefreshData does nothing while it is null.
    /// </summary>
    private ITvcModel _dataModel;
        /// <summary>
        /// Receives the backup request when an edit starts and the ChangeProperty report when a
        /// value is written; the edit handlers call it without a null check, so Initialize must
        /// have run before any cell edit.
        /// </summary>
        private ViewController _controller;
        /// <summary>
        /// Target of selection pushes from the grids, and the source the property grid is refreshed
        /// from; the selection handlers skip all work while it is null.
        /// </summary>
        private TorsionalVibrationModeller _modeller;
        /// <summary>
        /// Optional; every use goes through ?. so a null property grid only disables its refresh.
        /// </summary>
        private TvcPropertyGrid _propertyGrid;
        /// <summary>
        /// Set while the control itself changes grid selection or pushes selection to the modeller,
        /// so the SelectionChanged handlers and SelectElements return early instead of echoing the
        /// change back; each place that sets it clears it in a finally block.
        /// </summary>
        private bool _suppressSelectionSync;
        /// <summary>
        /// Element property value captured when a cell edit begins and passed to the controller as
        /// the old value; for ICloneable values it is a clone (see CapturePropertyValueBeforeEdit).
        /// </summary>
        private object _cellValueBeforeEdit;
        /// <summary>
        /// Formatted cell text at edit start; a commit whose text equals it is treated as no
        /// change.
        /// </summary>
        private object _cellDisplayValueBeforeEdit;

        public MassElasticDataControlWpf()
        {
            // Header styles need the columns and style resources defined in the XAML, so they can
            // only be set after InitializeComponent.
            InitializeComponent();
            this.ResetHeaderStyles(_dgvMassElements);
            ResetHeaderStyles(_dgvStiffnessElements);
        }

        /// <summary>
        /// Stores the collaborators and must be called before RefreshData or any edit, as no other
        /// method assigns these fields; nothing is loaded here, so the grids stay empty until
        /// RefreshData.
        /// </summary>
        internal void Initialize(ITvcModel dataModel, ViewController controller, TorsionalVibrationModeller modeller, TvcPropertyGrid propertyGrid)
        {
            _dataModel = dataModel;
            _controller = controller;
            _modeller = modeller;
            _propertyGrid = propertyGrid;
        }

        /// <summary>
        /// Rebuilds both grids from the data model and keeps the user's selection across the
        /// rebuild.
        /// </summary>
        public void RefreshData()
        {
            if (_dataModel == null) return;

            // Selection is read before the ItemsSource is replaced, because refreshing creates new
            // row objects and the old selected rows would no longer be in the grid; it is restored
            // afterwards by matching elements with IsSameElement.
            var selectedElements = GetSelectedElements();

            // Rebuilding and reselecting raise SelectionChanged; with the flag set, those handlers
            // do not push the passing selection to the modeller.
            _suppressSelectionSync = true;
            try
            {
                // Headers are updated first so their unit suffix matches the unit system used by
                // the values formatted below.
                UpdateColumnHeaders();
                RefreshMassElements();
                RefreshStiffnessElements();

                // Restore selection
                SelectRowsByElements(selectedElements);
                // Re-highlights the active column header in each grid, since refreshing can change
                // the current cell.
                UpdateCurrentColumnHeaderHighlight(_dgvMassElements);
                UpdateCurrentColumnHeaderHighlight(_dgvStiffnessElements);
            }
            finally
            {
                _suppressSelectionSync = false;
            }
        }

        /// <summary>
        /// Selects rows in both data grids that correspond to the given elements.
        /// Fires when selection changes on the modeller and needs to sync to the data grid.
        /// </summary>
        public void SelectElements(IList<Element> selectedElements)
        {
            // Returns while the control is itself pushing selection to the modeller, which would
            // otherwise reselect rows in the middle of the update.
            if (_suppressSelectionSync || selectedElements == null)
                return;

            _suppressSelectionSync = true;
            try
            {
                SelectRowsByElements(selectedElements);
            }
            finally
            {
                _suppressSelectionSync = false;
            }
        }

        /// <summary>
        /// Collects the elements of selected rows from both grids, mass rows first. Usually only
        /// one grid has a selection, because each SelectionChanged handler clears the other grid.
        /// Rows without an element are skipped, and the result is never null, only empty.
        /// </summary>
        private IList<Element> GetSelectedElements()
        {
            List<Element> elements = new List<Element>();
            foreach (MassRow row in _dgvMassElements.SelectedItems.OfType<MassRow>())
            {
                if (row.Element != null)
                    elements.Add(row.Element);
            }
            foreach (StiffnessRow row in _dgvStiffnessElements.SelectedItems.OfType<StiffnessRow>())
            {
                if (row.Element != null)
                    elements.Add(row.Element);
            }
            return elements;
        }


        /// <summary>
        /// Builds one MassRow per Inertia in the model and replaces the grid's ItemsSource with the
        /// new list. Each numeric cell holds a formatted string, or "-" when hidden. Each CanEdit
        /// flag is worked out once here, so a change to an element's type or damping model shows
        /// only after the next refresh.
        /// </summary>
        private void RefreshMassElements()
        {
            // Create list of mass row objects
            List<MassRow> massItems = new List<MassRow>();

            // OfType keeps Inertia elements of any subclass; ordering by Index fixes the row
            // order.
            List<Inertia> allInertias = _dataModel.Data.Elements
                .OfType<Inertia>()
                .OrderBy(e => e.Index)
                .ToList();

            // PadRight(20) pads the caption to a fixed width so the count lines up; with 3
            // inertias the caption is followed by spaces up to column 20, then "3".
            _lblMassElements.Text = "Mass elements:".PadRight(20) + allInertias.Count.ToString();
            foreach (var e in allInertias)
            {
                massItems.Add(new MassRow
                {
                    Element = e,
                    Index = e.Index,
                    Name = e.Name,
                    Description = e.Description,
                    MomentOfInertia = GetDisplayString(e, "MomentOfInertia"),
                    DynamicMagnifier = GetDisplayString(e, "DynamicMagnifier"),
                    AbsDamping = GetDisplayString(e, "AbsDamping"),
                    CanEditName = CanEditProperty(e, "Name"),
                    CanEditDescription = CanEditProperty(e, "Description"),
                    CanEditMomentOfInertia = CanEditProperty(e, "MomentOfInertia"),
                    CanEditDynamicMagnifier = CanEditProperty(e, "DynamicMagnifier"),
                    CanEditAbsDamping = CanEditProperty(e, "AbsDamping")
                });
            }

            _dgvMassElements.ItemsSource = massItems;
        }

        /// <summary>
        /// Follows the same pattern as RefreshMassElements for Stiffness elements, with one special
        /// case for the torsional stiffness column.
        /// </summary>
        private void RefreshStiffnessElements()
        {
            // Create list of stiffness row objects
            List<StiffnessRow> stiffnessItems = new List<StiffnessRow>();

            List<Stiffness> allStiffnesses = _dataModel.Data.Elements
                .OfType<Stiffness>()
                .OrderBy(e => e.Index)
                .ToList();

            _lblStiffnessElements.Text = "Stiffness elements:".PadRight(25) + allStiffnesses.Count.ToString();
            foreach (var e in allStiffnesses)
            {
                string torsStiffnessStr;
                // For Solid and Fluid couplings the stiffness column shows McrStiffness instead of
                // TorsionalStiffness. CanEditProperty makes that column read-only for these types,
                // so the shown value is never written back to TorsionalStiffness. Coupling.Type
                // holds the enum's description string, hence the comparison through
                // EnumHelper.Description.
                if (e is Coupling coupling && (coupling.Type == EnumHelper.Description(CouplingTypeEnum.Solid) || coupling.Type == EnumHelper.Description(CouplingTypeEnum.Fluid)))
                {
                    object mcrValueObj = GetPropertyValue(coupling, "McrStiffness");
                    // Formatted with the Coupling type's display format for McrStiffness, and
                    // without the hidden check that GetDisplayString applies.
                    torsStiffnessStr = GetFormattedValue(typeof(Coupling), "McrStiffness", mcrValueObj);
                }
                else
                {
                    torsStiffnessStr = GetDisplayString(e, "TorsionalStiffness");
                }

                stiffnessItems.Add(new StiffnessRow
                {
                    Element = e,
                    Index = e.Index,
                    Name = e.Name,
                    Description = e.Description,
                    TorsionalStiffness = torsStiffnessStr,
                    TorsionalFlexibility = GetDisplayString(e, "TorsionalFlexibility"),
                    DiamOuter = GetDisplayString(e, "DiamOuter"),
                    DiamInner = GetDisplayString(e, "DiamInner"),
                    DynamicMagnifier = GetDisplayString(e, "DynamicMagnifier"),
                    RelDamping = GetDisplayString(e, "RelDamping"),
                    CanEditName = CanEditProperty(e, "Name"),
                    CanEditDescription = CanEditProperty(e, "Description"),
                    CanEditTorsionalStiffness = CanEditProperty(e, "TorsionalStiffness"),
                    CanEditTorsionalFlexibility = CanEditProperty(e, "TorsionalFlexibility"),
                    CanEditDiamOuter = CanEditProperty(e, "DiamOuter"),
                    CanEditDiamInner = CanEditProperty(e, "DiamInner"),
                    CanEditDynamicMagnifier = CanEditProperty(e, "DynamicMagnifier"),
                    CanEditRelDamping = CanEditProperty(e, "RelDamping")
                });
            }

            _dgvStiffnessElements.ItemsSource = stiffnessItems;
        }

        /// <summary>
        /// Returns "-" for properties hidden for this element, otherwise the current value
        /// formatted by the element's runtime type, so a subclass's display format attribute
        /// applies.
        /// </summary>
        private string GetDisplayString(Element element, string propertyName)
        {
            if (IsPropertyHiddenForElement(element, propertyName))
                return "-";

            object value = GetPropertyValue(element, propertyName);
            return GetFormattedValue(element.GetType(), propertyName, value);
        }

        /// <summary>
        /// Clears both grids first, so an empty or null list leaves nothing selected. Each element
        /// goes to the grid matching its kind (Inertia or Stiffness) and is matched with
        /// IsSameElement rather than by reference. This lets elements from the modeller, or from
        /// before a refresh, find the new rows; elements with no matching row are skipped.
        /// </summary>
        private void SelectRowsByElements(IList<Element> elements)
        {
            _dgvMassElements.SelectedItems.Clear();
            _dgvStiffnessElements.SelectedItems.Clear();

            if (elements == null || elements.Count == 0) return;

            // ItemsSource may still be null before the first refresh; an empty list stands in so
            // the lookups below find nothing.
            var massItems = _dgvMassElements.ItemsSource as IEnumerable<MassRow> ?? new List<MassRow>();
            var stiffnessItems = _dgvStiffnessElements.ItemsSource as IEnumerable<StiffnessRow> ?? new List<StiffnessRow>();

            List<MassRow> massRows = massItems.ToList();
            List<StiffnessRow> stiffnessRows = stiffnessItems.ToList();

            foreach (var element in elements)
            {
                if (element is Inertia)
                {
                    var row = massRows.FirstOrDefault(r => r.Element != null && element.IsSameElement(r.Element));
                    if (row != null)
                        _dgvMassElements.SelectedItems.Add(row);
                }
                else if (element is Stiffness)
                {
                    var row = stiffnessRows.FirstOrDefault(r => r.Element != null && element.IsSameElement(r.Element));
                    if (row != null)
                        _dgvStiffnessElements.SelectedItems.Add(row);
                }
            }
        }


        /// <summary>
        /// Runs before the grid enters edit mode. It cancels for unknown rows and for cells whose
        /// property is hidden or read-only for this element, otherwise it records the before-edit
        /// values. The column's SortMemberPath serves as the property name on both the row and the
        /// element.
        /// </summary>
        private void DgvMassElements_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (!(e.Row.Item is MassRow row))
            {
                e.Cancel = true;
                return;
            }

            string propertyName = e.Column.SortMemberPath;
            if (!CanEditProperty(row.Element, propertyName))
            {
                e.Cancel = true;
                return;
            }

            _cellDisplayValueBeforeEdit = GetRowValue(row, propertyName);
            // Captured from the element itself, not from the row string, so the controller gets
            // the typed old value; the display text is the fallback when the element value is
            // null.
            _cellValueBeforeEdit = CapturePropertyValueBeforeEdit(row.Element, propertyName, _cellDisplayValueBeforeEdit);

            // Requested on every accepted edit start, before ApplyValueToElement can change
            // anything, including edits that end up cancelled or unchanged.
            _controller.BackupDataModel();
        }

        /// <summary>
        /// Stiffness counterpart of DgvMassElements_BeginningEdit, with identical steps.
        /// </summary>
        private void DgvStiffnessElements_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (!(e.Row.Item is StiffnessRow row))
            {
                e.Cancel = true;
                return;
            }

            string propertyName = e.Column.SortMemberPath;
            if (!CanEditProperty(row.Element, propertyName))
            {
                e.Cancel = true;
                return;
            }

            _cellDisplayValueBeforeEdit = GetRowValue(row, propertyName);
            _cellValueBeforeEdit = CapturePropertyValueBeforeEdit(row.Element, propertyName, _cellDisplayValueBeforeEdit);

            _controller.BackupDataModel();
        }

        /// <summary>
        /// Handles only committed edits. The text is read from the editing TextBox because the row
        /// holds formatted copies. It is then written to the element, reported to the controller,
        /// and a refresh is queued. On failure the message is shown and the grid refreshed, so the
        /// cell returns to the element's actual value.
        /// </summary>
        private void DgvMassElements_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction != DataGridEditAction.Commit)
                return;

            if (!(e.Row.Item is MassRow row) || row.Element == null)
                return;

            // Non-text editors give null here, which ends the handler at the check below.
            string newStringValue = (e.EditingElement as TextBox)?.Text;
            string propertyName = e.Column.SortMemberPath;

            // Compare with the displayed value to skip unchanged edits
            if (string.IsNullOrEmpty(propertyName) || newStringValue == null || Equals(newStringValue, _cellDisplayValueBeforeEdit))
                return;

            try
            {
                // May throw NmcpException for text that is not a number or cannot be converted;
                // the catch block below then shows it.
                ApplyValueToElement(row.Element, propertyName, newStringValue);

                // The new value is read back from the element after conversion, so the controller
                // receives what was actually stored rather than the typed text.
                _controller.ChangeProperty(row.Element, propertyName, _cellValueBeforeEdit, GetPropertyValue(row.Element, propertyName), string.Empty);
                // Runs later on the dispatcher, after the grid has finished the commit, so
                // replacing ItemsSource in RefreshData does not cut across the edit still in
                // progress.
                QueuePostEditRefresh(() =>
                {
                    _suppressSelectionSync = true;
                    try
                    {
                        // RefreshData clears the suppression flag in its own finally block, so
                        // SelectElements below is not skipped.
                        RefreshData();
                        // If Enter or Tab started this commit, the recorded navigation moves the
                        // current cell; otherwise the edited element's row is selected again.
                        if (!TryApplyPendingEditNavigation())
                            SelectElements(new List<Element> { row.Element });
                    }
                    finally
                    {
                        _suppressSelectionSync = false;
                    }
                    // Refreshed after the flag is cleared, so it reflects the modeller's selection
                    // and the new value.
                    _propertyGrid?.RefreshContent(_modeller);
                });
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    GetDetailedExceptionMessage(ex),
                    "Mass Elastic Data", MessageBoxButton.OK, MessageBoxImage.Warning);

                // The element may be partly changed or unchanged; a refresh redraws all rows from
                // the model.
                QueuePostEditRefresh(RefreshData);
            }
        }

        /// <summary>
        /// Same sequence as DgvMassElements_CellEditEnding, for stiffness rows.
        /// </summary>
        private void DgvStiffnessElements_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction != DataGridEditAction.Commit)
                return;

            if (!(e.Row.Item is StiffnessRow row) || row.Element == null)
                return;

            string newStringValue = (e.EditingElement as TextBox)?.Text;
            string propertyName = e.Column.SortMemberPath;

            // Compare with the displayed value to skip unchanged edits
            if (string.IsNullOrEmpty(propertyName) || newStringValue == null || Equals(newStringValue, _cellDisplayValueBeforeEdit))
                return;

            try
            {
                this.ApplyValueToElement(row.Element, propertyName, newStringValue);

                _controller.ChangeProperty(row.Element, propertyName, _cellValueBeforeEdit, GetPropertyValue(row.Element, propertyName), string.Empty);
                QueuePostEditRefresh(() =>
                {
                    _suppressSelectionSync = true;
                    try
                    {
                        RefreshData();
                        if (!TryApplyPendingEditNavigation())
                            SelectElements(new List<Element> { row.Element });
                    }
                    finally
                    {
                        _suppressSelectionSync = false;
                    }
                    _propertyGrid?.RefreshContent(_modeller);
                });
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    GetDetailedExceptionMessage(ex),
                    "Mass Elastic Data", MessageBoxButton.OK, MessageBoxImage.Warning);

                QueuePostEditRefresh(RefreshData);
            }
        }

        /// <summary>
        /// Reads a public property by name from a row object through reflection. Returns null for a
        /// null row, an empty name, or a name the row type lacks; for MassRow and StiffnessRow the
        /// value is the formatted string.
        /// </summary>
        private static object GetRowValue(object row, string propertyName)
        {
            if (row == null || string.IsNullOrEmpty(propertyName)) return null;

            PropertyInfo prop = row.GetType().GetProperty(propertyName);
            return prop?.GetValue(row);
        }

        /// <summary>
        /// A cell is editable only if the element and property exist, the property is not hidden,
        /// and it is neither marked read-only nor missing a public setter. The checks run in this
        /// order; for example, a Name property without a setter fails only the last check.
        /// </summary>
        private bool CanEditProperty(Element element, string propertyName)
        {
            if (element == null || string.IsNullOrEmpty(propertyName)) return false;

            // TorsionalStiffness is never editable for these coupling types.
            if (propertyName == "TorsionalStiffness" && element is Coupling cplHide &&
                (cplHide.Type == EnumHelper.Description(CouplingTypeEnum.Solid) ||
                 cplHide.Type == EnumHelper.Description(CouplingTypeEnum.Fluid)))
            {
                return false;
            }

            if (IsPropertyHiddenForElement(element, propertyName))
                return false;

            return !IsPropertyReadOnlyForElement(element, propertyName);
        }

        /// <summary>
        /// Pushes a user selection in the mass grid to the modeller. Selecting here clears the
        /// stiffness grid so the modeller gets elements from one grid only; the flag stops that
        /// clear from re-entering the stiffness handler.
        /// </summary>
        private void DgvMassElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_suppressSelectionSync || _modeller == null) return;

            // Clear selection in the other grid
            _suppressSelectionSync = true;
            try
            {
                // Only a non-empty selection clears the other grid; deselecting everything here
                // leaves the stiffness selection as it is.
                if (_dgvMassElements.SelectedItems.Count > 0)
                {
                    _dgvStiffnessElements.SelectedItems.Clear();
                }
            }
            finally
            {
                _suppressSelectionSync = false;
            }

            // Runs after the flag is released; SyncSelectionToModeller sets it again for its own
            // duration.
            SyncSelectionToModeller();
        }

        /// <summary>
        /// Fires on every move of the current cell. With Ctrl or Shift held, the user is extending
        /// a selection, so the single current row is not pushed to the property grid and
        /// SelectionChanged handles the multi-selection instead.
        /// </summary>
        private void DgvMassElements_CurrentCellChanged(object sender, EventArgs e)
        {
            UpdateCurrentColumnHeaderHighlight(_dgvMassElements);
            if (IsExtendedSelectionGestureActive()) return;
            SyncCurrentRowToPropertyGrid(_dgvMassElements);
        }

        private void DgvStiffnessElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_suppressSelectionSync || _modeller == null) return;

            // Clear selection in the other grid
            _suppressSelectionSync = true;
            try
            {
                if (_dgvStiffnessElements.SelectedItems.Count > 0)
                {
                    _dgvMassElements.SelectedItems.Clear();
                }
            }
            finally
            {
                _suppressSelectionSync = false;
            }

            SyncSelectionToModeller();
        }

        private void DgvStiffnessElements_CurrentCellChanged(object sender, EventArgs e)
        {
            UpdateCurrentColumnHeaderHighlight(_dgvStiffnessElements);
            if (IsExtendedSelectionGestureActive()) return;
            SyncCurrentRowToPropertyGrid(_dgvStiffnessElements);
        }

        /// <summary>
        /// Reads the live keyboard state, so it reflects the keys held when the event is handled.
        /// </summary>
        private static bool IsExtendedSelectionGestureActive()
        {
            return Keyboard.Modifiers.HasFlag(ModifierKeys.Control) ||
                   Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
        }

        /// <summary>
        /// Takes over Enter and Tab in both grids: Enter moves one row down, Tab one column right,
        /// Shift+Tab one column left, and e.Handled suppresses the default handling. When the key
        /// comes from an editing TextBox, the move is recorded and applied after the commit's
        /// refresh; otherwise the current cell moves at once.
        /// </summary>
        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is DataGrid grid))
                return;

            // An editing text cell hosts a TextBox, so a TextBox source means the key arrived
            // while a cell was in edit mode.
            bool fromEditor = e.OriginalSource is TextBox;

            if (e.Key == Key.Return)
            {
                e.Handled = true;

                if (fromEditor)
                {
                    // Recorded before committing, because committing queues a refresh that
                    // rebuilds the rows and the current cell; TryApplyPendingEditNavigation then
                    // finds the edited element again in the new rows.
                    SetPendingEditNavigation(grid, rowOffset: 1, columnOffset: 0);
                    // Commit editing so selected rows and NMCP state are updated
                    grid.CommitEdit(DataGridEditingUnit.Cell, true);
                    // The cell commit raises CellEditEnding, which applies the value; the row
                    // commit then closes the row edit so the grid leaves edit mode.
                    grid.CommitEdit(DataGridEditingUnit.Row, true);
                }
                else
                {
                    MoveCurrentCell(grid, rowOffset: 1, columnOffset: 0);
                }
                return;
            }

            if (e.Key == Key.Tab)
            {
                e.Handled = true;

                // Shift sets the direction; Shift+Tab gives -1, which CalculateTargetCellIndices
                // wraps to the end of the previous row.
                int columnOffset = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? -1 : 1;
                if (fromEditor)
                {
                    SetPendingEditNavigation(grid, rowOffset: 0, columnOffset: columnOffset);
                    grid.CommitEdit(DataGridEditingUnit.Cell, true);
                    grid.CommitEdit(DataGridEditingUnit.Row, true);
                }
                else
                {
                    MoveCurrentCell(grid, rowOffset: 0, columnOffset: columnOffset);
                }
                return;
            }
        }

        /// <summary>
        /// Navigation recorded by Enter or Tab during an edit and consumed by the refresh queued
        /// after a successful commit. The element is kept instead of a row index because the
        /// refresh recreates the rows. A base column of -1 means no valid current column was
        /// recorded.
        /// </summary>
        private bool _hasPendingEditNavigation;
        private DataGrid _pendingEditNavigationGrid;
        private Element _pendingEditNavigationElement;
        private int _pendingEditNavigationBaseColumnIndex;
        private int _pendingEditNavigationRowOffset;
        private int _pendingEditNavigationColumnOffset;

        private void SetPendingEditNavigation(DataGrid grid, int rowOffset, int columnOffset)
        {
            _hasPendingEditNavigation = true;
            _pendingEditNavigationGrid = grid;
            // CurrentCell.Item is preferred, and CurrentItem is used when the current cell has no
            // item; either may give null, in which case the row is found another way later.
            _pendingEditNavigationElement = GetElementFromItem(grid?.CurrentCell.Item ?? grid?.CurrentItem);
            _pendingEditNavigationBaseColumnIndex = grid != null && grid.CurrentCell.IsValid && grid.CurrentCell.Column != null
                ? grid.Columns.IndexOf(grid.CurrentCell.Column)
                : -1;
            _pendingEditNavigationRowOffset = rowOffset;
            _pendingEditNavigationColumnOffset = columnOffset;
        }

        /// <summary>
        /// Moves the recorded grid's current cell by the recorded offsets, starting from the row
        /// that now holds the recorded element. Returns false when nothing is pending, leaving the
        /// caller to reselect the edited row; an empty grid also clears the pending state. On
        /// success the property grid is synced to the new row and the pending state cleared.
        /// </summary>
        private bool TryApplyPendingEditNavigation()
        {
            if (!_hasPendingEditNavigation || _pendingEditNavigationGrid == null)
                return false;

            DataGrid grid = _pendingEditNavigationGrid;

            if (grid.Items.Count == 0 || grid.Columns.Count == 0)
            {
                ClearPendingEditNavigation();
                return false;
            }

            // The base row falls back from the recorded element, to the grid's current item, to
            // the first row; if the edit removed the element, the move starts from the current
            // item.
            int baseRowIndex = FindRowIndexByElement(grid, _pendingEditNavigationElement);
            if (baseRowIndex < 0)
                baseRowIndex = grid.CurrentItem != null ? grid.Items.IndexOf(grid.CurrentItem) : -1;
            if (baseRowIndex < 0)
                baseRowIndex = 0;

            // Uses the recorded column first, otherwise the current column, otherwise column 0.
            int baseColumnIndex = _pendingEditNavigationBaseColumnIndex;
            if (baseColumnIndex < 0)
                baseColumnIndex = grid.CurrentCell.IsValid && grid.CurrentCell.Column != null
                    ? grid.Columns.IndexOf(grid.CurrentCell.Column)
                    : 0;

            CalculateTargetCellIndices(grid, baseRowIndex, baseColumnIndex, _pendingEditNavigationRowOffset, _pendingEditNavigationColumnOffset, out int targetRowIndex, out int targetColumnIndex);

            object targetItem = grid.Items[targetRowIndex];
            DataGridColumn targetColumn = grid.Columns[targetColumnIndex];

            grid.CurrentCell = new DataGridCellInfo(targetItem, targetColumn);
            grid.ScrollIntoView(targetItem, targetColumn);
            // Layout is forced so the row and cell containers for the scrolled-to item exist
            // before FocusTargetCell looks for them.
            grid.UpdateLayout();

            FocusTargetCell(grid, targetItem, targetColumnIndex, selectTargetCell: true);
            SyncCurrentRowToPropertyGrid(grid);

            ClearPendingEditNavigation();
            return true;
        }

        private void ClearPendingEditNavigation()
        {
            _hasPendingEditNavigation = false;
            _pendingEditNavigationGrid = null;
            _pendingEditNavigationElement = null;
            _pendingEditNavigationBaseColumnIndex = -1;
            _pendingEditNavigationRowOffset = 0;
            _pendingEditNavigationColumnOffset = 0;
        }

        private static Element GetElementFromItem(object item)
        {
            if (item is MassRow massRow) return massRow.Element;
            if (item is StiffnessRow stiffnessRow) return stiffnessRow.Element;
            return null;
        }

        /// <summary>
        /// Linear search that returns the index of the first row whose element matches by
        /// IsSameElement, or -1 when none is found or when grid or element is null.
        /// </summary>
        private static int FindRowIndexByElement(DataGrid grid, Element element)
        {
            if (grid == null || element == null) return -1;

            for (int i = 0; i < grid.Items.Count; i++)
            {
                Element itemElement = GetElementFromItem(grid.Items[i]);
                if (itemElement != null && element.IsSameElement(itemElement))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Pure index arithmetic; both results lie inside the grid whenever it has at least one row
        /// and one column, so callers check for empty grids first.
        /// </summary>
        private static void CalculateTargetCellIndices(DataGrid grid, int baseRowIndex, int baseColumnIndex, int rowOffset, int columnOffset, out int targetRowIndex, out int targetColumnIndex)
        {
            int rowCount = grid.Items.Count;
            int columnCount = grid.Columns.Count;

            if (rowOffset == 0 && columnOffset != 0)
            {
                // Horizontal wrap: continue into next/previous row when going past row ends.
                int linearIndex = baseRowIndex * columnCount + baseColumnIndex + columnOffset;
                // Cells are numbered row by row: with 5 columns, row 1 column 4 plus 1 gives
                // 1*5+4+1 = 10, which is row 2 column 0. The clamp pins the first and last cell,
                // so Shift+Tab at row 0 column 0 gives -1, clamped to 0.
                linearIndex = Math.Max(0, Math.Min(rowCount * columnCount - 1, linearIndex));
                targetRowIndex = linearIndex / columnCount;
                targetColumnIndex = linearIndex % columnCount;
            }
            else
            {
                // Regular navigation cases keep existing bounded behavior.
                targetRowIndex = Math.Max(0, Math.Min(rowCount - 1, baseRowIndex + rowOffset));
                // Vertical moves and combined offsets clamp each axis on its own, with no wrap;
                // Enter on the last of 3 rows gives row 3, clamped back to 2.
                targetColumnIndex = Math.Max(0, Math.Min(columnCount - 1, baseColumnIndex + columnOffset));
            }
        }

        /// <summary>
        /// Moves the current cell when no editor is open. Pending cell and row edits are committed
        /// first so the move does not leave a cell in edit mode. Nothing happens on an empty grid
        /// or without a valid current cell.
        /// </summary>
        private void MoveCurrentCell(DataGrid grid, int rowOffset, int columnOffset)
        {
            if (grid.Items.Count == 0)
                return;

            // End current editing context before moving selection/cell
            grid.CommitEdit(DataGridEditingUnit.Cell, true);
            grid.CommitEdit(DataGridEditingUnit.Row, true);

            DataGridCellInfo current = grid.CurrentCell;
            if (!current.IsValid || current.Column == null)
                return;

            int rowIndex = grid.Items.IndexOf(current.Item);
            int columnIndex = grid.Columns.IndexOf(current.Column);
            if (rowIndex < 0 || columnIndex < 0)
                return;

            CalculateTargetCellIndices(grid, rowIndex, columnIndex, rowOffset, columnOffset, out int targetRowIndex, out int targetColumnIndex);

            // The target cell is selected only when at most one row is selected; with a multi-row
            // selection only the current cell moves and the selection is kept.
            bool selectTargetCell = grid.SelectedItems == null || grid.SelectedItems.Count <= 1;

            object targetItem = grid.Items[targetRowIndex];
            DataGridColumn targetColumn = grid.Columns[targetColumnIndex];

            // Keep a multi-row selection unchanged when only moving the current cell.
            grid.CurrentCell = new DataGridCellInfo(targetItem, targetColumn);

            // Make sure target cell is fully in view (horizontal + vertical)
            grid.ScrollIntoView(targetItem, targetColumn);
            grid.UpdateLayout();

            FocusTargetCell(grid, targetItem, targetColumnIndex, selectTargetCell);
        }

        /// <summary>
        /// Gives keyboard focus to the target cell by locating its container through the row's
        /// cells presenter. When the row or cell container has not been generated, for example
        /// because the row is virtualized away, focus goes to the grid instead.
        /// </summary>
        private static void FocusTargetCell(DataGrid grid, object targetItem, int targetColumnIndex, bool selectTargetCell)
        {
            DataGridRow row = grid.ItemContainerGenerator.ContainerFromItem(targetItem) as DataGridRow;
            if (row == null)
            {
                grid.Focus();
                return;
            }

            var presenter = FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(row);
            if (presenter == null)
            {
                // The presenter exists only after the row template is applied; applying it here
                // gives one more chance to find it.
                row.ApplyTemplate();
                presenter = FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(row);
            }

            DataGridCell cell = presenter?.ItemContainerGenerator.ContainerFromIndex(targetColumnIndex) as DataGridCell;
            if (cell != null)
            {
                cell.Focus();
                if (selectTargetCell)
                {
                    cell.IsSelected = true;
                }
            }
            else
            {
                grid.Focus();
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first descendant of type T,
        /// checking each child before that child's own children; null when none exists.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) return null;

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typedChild) return typedChild;

                T childResult = FindVisualChild<T>(child);
                if (childResult != null) return childResult;
            }

            return null;
        }

        /// <summary>
        /// With more than one selected row, the whole selection goes to the modeller; otherwise
        /// only the current row's element is selected in the modeller and shown in the property
        /// grid. A current item that is not a row object changes nothing.
        /// </summary>
        private void SyncCurrentRowToPropertyGrid(DataGrid activeGrid)
        {
            if (_modeller == null || activeGrid == null) return;

            // Respect explicit multi-row selections (e.g. Ctrl+A, Shift-click) in this grid.
            if (activeGrid.SelectedItems != null && activeGrid.SelectedItems.Count > 1)
            {
                SyncSelectionToModeller();
                return;
            }

            Element elementToSelect = null;
            if (activeGrid.CurrentItem is MassRow massRow)
                elementToSelect = massRow.Element;
            else if (activeGrid.CurrentItem is StiffnessRow stiffnessRow)
                elementToSelect = stiffnessRow.Element;

            if (elementToSelect == null) return;

            _modeller.SelectElementsByData(new List<Element> { elementToSelect });
            _propertyGrid?.RefreshContent(_modeller);
        }

        /// <summary>
        /// Gives each column the plain left or right header style; the style keys must exist as
        /// resources, because FindResource throws when a key is not found.
        /// </summary>
        private void ResetHeaderStyles(DataGrid grid)
        {
            if (grid == null)
                return;

            foreach (DataGridColumn column in grid.Columns)
            {
                column.HeaderStyle = IsRightAlignedColumn(column)
                    ? (Style)this.FindResource("GridHeaderRight")
                    : (Style)this.FindResource("GridHeaderLeft");
            }
        }

        /// <summary>
        /// Both grids are reset first, so at most one column header across the two grids carries
        /// the active style: the current column of the given grid.
        /// </summary>
        private void UpdateCurrentColumnHeaderHighlight(DataGrid grid)
        {
            if (grid == null)
                return;

            ResetHeaderStyles(_dgvMassElements);
            ResetHeaderStyles(_dgvStiffnessElements);

            DataGridCellInfo current = grid.CurrentCell;
            DataGridColumn activeColumn = current.IsValid ? current.Column : null;
            if (activeColumn == null)
                return;

            activeColumn.HeaderStyle = IsRightAlignedColumn(activeColumn)
                ? (Style)this.FindResource("GridHeaderRightActive")
                : (Style)this.FindResource("GridHeaderLeftActive");
        }

        /// <summary>
        /// Numeric columns are recognized by their binding path and get right-aligned headers;
        /// columns that are not bound columns, or whose binding is not a Binding, count as
        /// left-aligned.
        /// </summary>
        private static bool IsRightAlignedColumn(DataGridColumn column)
        {
            string bindingPath = (column as DataGridBoundColumn)?.Binding is System.Windows.Data.Binding binding
                ? binding.Path?.Path
                : null;

            return bindingPath == "MomentOfInertia" || bindingPath == "DynamicMagnifier" ||
                  bindingPath == "AbsDamping" ||
                  bindingPath == "TorsionalStiffness" || bindingPath == "TorsionalFlexibility" ||
                  bindingPath == "DiamOuter" || bindingPath == "DiamInner" ||
                  bindingPath == "DynamicMagnifier" || bindingPath == "RelDamping";
        }

        /// <summary>
        /// Sends the elements selected in the grids to the modeller and refreshes the property
        /// grid. An empty selection sends nothing, so the modeller keeps its previous selection.
        /// The flag is held so that SelectElements, if called during the push, returns early.
        /// </summary>
        private void SyncSelectionToModeller()
        {
            _suppressSelectionSync = true;
            try
            {
                IList<Element> selectedElements = GetSelectedElements();
                if (selectedElements.Count > 0)
                {
                    _modeller.SelectElementsByData(selectedElements);
                    _propertyGrid?.RefreshContent(_modeller);
                }
            }
            finally
            {
                _suppressSelectionSync = false;
            }
        }

        /// <summary>
        /// Defers the action to the dispatcher queue. The loaded check runs both when queueing and
        /// when running, as the control can be unloaded in between. ObjectDisposedException and
        /// InvalidOperationException from the action are swallowed, while other exceptions still
        /// propagate.
        /// </summary>
        private void QueuePostEditRefresh(Action refreshAction)
        {
            if (!IsLoaded)
                return;

            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!IsLoaded)
                    return;

                try
                {
                    refreshAction?.Invoke();
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }));
        }

        #region ============= Helper methods ============

        /// <summary>
        /// A property counts as hidden when the element type lacks it, when it is marked
        /// Browsable(false), or when the element's current settings hide it; hidden cells show "-"
        /// and cannot be edited.
        /// </summary>
        private bool IsPropertyHiddenForElement(Element element, string propertyName)
        {
            PropertyInfo prop = element.GetType().GetProperty(propertyName);
            if (prop == null) return true;

            BrowsableAttribute browsable = prop.GetCustomAttribute<BrowsableAttribute>();
            if (browsable != null && !browsable.Browsable)
                return true;

            return IsPropertyDynamicallyHidden(element, propertyName);
        }

        /// <summary>
        /// Applies rules that depend on the element's current settings rather than on attributes.
        /// Damping-related properties of cylinders and crankthrows are hidden unless the parent
        /// diesel engine uses the User damping model; without a parent engine that rule does not
        /// apply. Further rules follow by element kind, and anything not matched is visible.
        /// </summary>
        private bool IsPropertyDynamicallyHidden(Element element, string propertyName)
        {
            if (propertyName == "AbsDamping" || propertyName == "DynamicMagnifier" || propertyName == "DynamicMagnifierPercent" || propertyName == "RelDamping")
            {
                if (element is Cylinder cylinder)
                {
                    DieselEngine engine = Cylinder.ParentDiesel(cylinder);
                    if (engine != null)
                        return engine.DampingModel != EnumHelper.Description(EngineDampingModelEnum.User);
                }
                else if (element is Crankthrow crankthrow)
                {
                    DieselEngine engine = Crankthrow.ParentDiesel(crankthrow);
                    if (engine != null)
                        return engine.DampingModel != EnumHelper.Description(EngineDampingModelEnum.User);
                }
            }

            if (element is DamperStiffness d)
            {
                if (propertyName == "DynamicMagnifier")
                {
                    // For damper stiffness, the dynamic magnifier shows only for the Proportional
                    // type or the default value of the type enum.
                    return d.Type != DamperStiffnessType.Proportional && d.Type != default(DamperStiffnessType);
                }
                else if (propertyName == "RelDamping")
                {
                    // Relative damping is hidden for Proportional dampers and for DVIS dampers
                    // with custom damping; stiffness and flexibility below are hidden only for
                    // DVIS dampers with both custom damping and custom stiffness.
                    if (d.Type == DamperStiffnessType.Proportional) return true;
                    if (d.Type == DamperStiffnessType.DVIS && d.IsCustomDamping) return true;
                    return false;
                }
                else if (propertyName == "TorsionalStiffness" || propertyName == "TorsionalFlexibility")
                {
                    if (d.Type == DamperStiffnessType.DVIS && d.IsCustomDamping && d.IsCustomStiffness) return true;
                    return false;
                }
            }
            else if (element is Coupling c)
            {
                if (propertyName == "DynamicMagnifier")
                {
                    // A coupling hides its dynamic magnifier only when it is Proportional with
                    // Automatic damping type; both are compared as description strings.
                    return c.Type == EnumHelper.Description(CouplingTypeEnum.Proportional) &&
                           c.DampingType == EnumHelper.Description(CouplingDampingTypeEnum.Automatic);
                }
            }
            else if (element is Propeller p)
            {
                if (propertyName == "DynamicMagnifier")
                {
                    // For propellers, the dynamic magnifier is hidden when any of these three
                    // damping models is selected.
                    return p.DampingModel == EnumHelper.Description(DampingModelEnum.Holzer) ||
                           p.DampingModel == EnumHelper.Description(DampingModelEnum.Lewis) ||
                           p.DampingModel == EnumHelper.Description(DampingModelEnum.ModifiedLewis);
                }
            }

            return false;
        }

        /// <summary>
        /// Read-only when the property is missing, carries ReadOnly(true), or has no public setter.
        /// </summary>
        private bool IsPropertyReadOnlyForElement(Element element, string propertyName)
        {
            PropertyInfo prop = element.GetType().GetProperty(propertyName);
            if (prop == null) return true;

            ReadOnlyAttribute ro = prop.GetCustomAttribute<ReadOnlyAttribute>();
            if (ro != null && ro.IsReadOnly) return true;

            return prop.GetSetMethod() == null;
        }

        /// <summary>
        /// Returns null when the runtime type has no property of that name; callers treat null as
        /// no value.
        /// </summary>
        private object GetPropertyValue(Element element, string propertyName)
        {
            PropertyInfo prop = element.GetType().GetProperty(propertyName);
            if (prop == null) return null;
            return prop.GetValue(element);
        }

        /// <summary>
        /// Formats a value with the format string from the property's display format attribute, or
        /// the general format when there is none. A Quantity is converted to the display unit when
        /// the unit system returns an amount, otherwise its raw Amount is shown. With format "F2",
        /// 1.5 shows as 1.50, using the current culture's decimal separator. Null gives an empty
        /// string, and other types use ToString.
        /// </summary>
        private string GetFormattedValue(Type elementType, string propertyName, object value)
        {
            if (value == null) return string.Empty;

            string format = TvcDataModelHelper.GetDisplayFormatAttribute(elementType, propertyName)?.DisplayFormat ?? string.Empty;

            if (value is Quantity q)
            {
                double? displayAmount = _dataModel.UnitSystem.GetDisplayUnitAmount(q);
                if (displayAmount.HasValue)
                    return displayAmount.Value.ToString(format);
                
                return q.Amount.ToString(format);
            }
            else if (value is double d)
            {
                return d.ToString(format);
            }

            return value.ToString();
        }

        /// <summary>
        /// Gives the unit name for Quantity-typed properties, looked up by the property's declared
        /// type; returns null for missing or non-Quantity properties.
        /// </summary>
        private string GetUnitName(Type elementType, string propertyName)
        {
            PropertyInfo prop = elementType.GetProperty(propertyName);
            if (prop == null) return null;
            
            Type propType = prop.PropertyType;
            if (typeof(Quantity).IsAssignableFrom(propType))
            {
                return _dataModel.UnitSystem.GetUnitName(propType);
            }
            return null;
        }

        /// <summary>
        /// Unit names come from the base types Inertia and Stiffness, so each column shows one unit
        /// for all rows whatever their subclass.
        /// </summary>
        private void UpdateColumnHeaders()
        {
            if (_dataModel?.UnitSystem == null) return;

            UpdateColumnHeaderUnit(_colMassMoI, typeof(Inertia), "MomentOfInertia");
            UpdateColumnHeaderUnit(_colMassAbsDamp, typeof(Inertia), "AbsDamping");
            UpdateColumnHeaderUnit(_colStiffTorsStiff, typeof(Stiffness), "TorsionalStiffness");
            UpdateColumnHeaderUnit(_colStiffDiamOuter, typeof(Stiffness), "DiamOuter");
            UpdateColumnHeaderUnit(_colStiffDiamInner, typeof(Stiffness), "DiamInner");
            UpdateColumnHeaderUnit(_colStiffRelDamp, typeof(Stiffness), "RelDamping");
        }

        /// <summary>
        /// Replaces any unit suffix after the last "\n[" with the current unit, so repeated
        /// refreshes do not stack suffixes; a header "Outer diam\n[old]" becomes "Outer
        /// diam\n[new]". A header that is not a string is treated as empty, and an empty unit name
        /// leaves the header unchanged.
        /// </summary>
        private void UpdateColumnHeaderUnit(DataGridTextColumn column, Type elementType, string propertyName)
        {
            string unit = GetUnitName(elementType, propertyName);
            if (string.IsNullOrEmpty(unit)) return;
            
            string baseHeader = column.Header as string ?? string.Empty;
            int reverseBracketIndex = baseHeader.LastIndexOf("\n[", StringComparison.Ordinal);
            if (reverseBracketIndex >= 0)
            {
                baseHeader = baseHeader.Substring(0, reverseBracketIndex);
            }
            column.Header = baseHeader + "\n[" + unit + "]";
        }

        /// <summary>
        /// Returns the old value to report to the controller. ICloneable values are cloned because
        /// ApplyValueToElement can change a Quantity's Amount in place, which would otherwise alter
        /// the captured old value too; other reference values are kept as they are.
        /// </summary>
        private object CapturePropertyValueBeforeEdit(Element element, string propertyName, object fallbackDisplayValue)
        {
            if (element == null || string.IsNullOrEmpty(propertyName))
                return fallbackDisplayValue;

            object original = GetPropertyValue(element, propertyName);

            if (original == null)
                return fallbackDisplayValue;

            // Immutable value types are safe to keep by reference.
            if (original.GetType().IsValueType || original is string)
                return original;

            if (original is ICloneable cloneable)
                return cloneable.Clone();

            // Fallback for reference-based domain objects.
            return original;
        }

        /// <summary>
        /// Builds the text for the warning box. Reflection wrappers are unwrapped first. The first
        /// NmcpException with a message in the inner chain wins, such as those thrown by
        /// ApplyValueToElement. Otherwise the second loop overwrites at each step, so the innermost
        /// non-blank message that is not the generic invocation text is used.
        /// </summary>
        private static string GetDetailedExceptionMessage(System.Exception ex)
        {
            if (ex == null)
                return "Unknown error.";

            while (ex is TargetInvocationException && ex.InnerException != null)
                ex = ex.InnerException;

            System.Exception current = ex;
            while (current != null)
            {
                if (current is NmcpException && !string.IsNullOrWhiteSpace(current.Message))
                    return current.Message;

                current = current.InnerException;
            }

            string firstUsefulMessage = null;
            current = ex;
            while (current != null)
            {
                if (!string.IsNullOrWhiteSpace(current.Message)
                    && !current.Message.Contains("Exception has been thrown by the target of an invocation"))
                {
                    firstUsefulMessage = current.Message;
                }

                current = current.InnerException;
            }

            return string.IsNullOrWhiteSpace(firstUsefulMessage)
                ? "Unknown error."
                : firstUsefulMessage;
        }

        /// <summary>
        /// Writes the typed text to the element. Name and Description take the raw text. Every
        /// other property is parsed as a number and must be a double, or a type that one of the
        /// later steps can build from a double. The parsed number is passed on as is, with no
        /// conversion from the display unit.
        /// </summary>
        private void ApplyValueToElement(Element element, string propertyName, string valueStr)
        {
            PropertyInfo prop = element.GetType().GetProperty(propertyName);
            if (prop == null) return;

            if (propertyName == "Description" || propertyName == "Name")
            {
                prop.SetValue(element, valueStr);
                return;
            }

            // Empty or non-numeric text throws here; the edit handler reports it and then
            // refreshes.
            if (!TryParseFlexibleDouble(valueStr, out double doubleValue))
                throw new NmcpException("Invalid numeric value: " + valueStr);

            Type propType = prop.PropertyType;

            // If it's a raw double
            if (propType == typeof(double))
            {
                prop.SetValue(element, doubleValue);
            }
            // If it's a Quantity
            else
            {
                // Conversion is tried in order: from a double, then from an invariant-culture
                // string, then by setting Amount on the existing value; the first that applies
                // wins.
                TypeConverter converter = TypeDescriptor.GetConverter(propType);
                if (converter != null)
                {
                    if (converter.CanConvertFrom(typeof(double)))
                    {
                        // This generally applies to subclasses of Quantity in TVC which define explicit double operators or constructors
                        object convertedValue = converter.ConvertFrom(null, CultureInfo.InvariantCulture, doubleValue);
                        prop.SetValue(element, convertedValue);
                        return;
                    }
                    else if (converter.CanConvertFrom(typeof(string)))
                    {
                        string invariantString = doubleValue.ToString(CultureInfo.InvariantCulture);
                        object convertedValue = converter.ConvertFromInvariantString(invariantString);
                        prop.SetValue(element, convertedValue);
                        return;
                    }
                }
                
                // Fallback for Quantity subclasses without TypeConverters or string ctor 
                // Assumes they have an 'Amount' property
                object qValue = prop.GetValue(element);
                // Changes the existing object in place, so the element keeps the same instance
                // with a new Amount; a null current value falls through to the exception.
                if (qValue != null)
                {
                    PropertyInfo amountProp = qValue.GetType().GetProperty("Amount");
                    if (amountProp != null)
                    {
                        amountProp.SetValue(qValue, doubleValue);
                        return;
                    }
                }

                throw new NmcpException($"Unable to convert numeric value for property '{propertyName}' of type '{propType}'.");
            }
        }

        /// <summary>
        /// Parses numbers typed with either a dot or a comma as the decimal separator. Spaces are
        /// removed. When both separators appear, the one used last is the decimal separator and the
        /// other is dropped as a thousands separator: "1.234,5" and "1,234.5" both give 1234.5. A
        /// lone comma is always read as decimal, so "3,5" gives 3.5 and "1,234" gives 1.234.
        /// </summary>
        private static bool TryParseFlexibleDouble(string value, out double result)
        {
            result = 0.0;
            if (string.IsNullOrWhiteSpace(value))
                return false;

            string normalized = value.Trim().Replace(" ", string.Empty);
            int lastDot = normalized.LastIndexOf('.');
            int lastComma = normalized.LastIndexOf(',');

            if (lastDot >= 0 && lastComma >= 0)
            {
                // Last separator is the decimal separator, the other one is thousands.
                if (lastDot > lastComma)
                {
                    normalized = normalized.Replace(",", string.Empty);
                }
                else
                {
                    normalized = normalized.Replace(".", string.Empty);
                    normalized = normalized.Replace(',', '.');
                }
            }
            else if (lastComma >= 0)
            {
                normalized = normalized.Replace(',', '.');
            }

            // NumberStyles.Float allows a leading sign, a decimal point and an exponent, so
            // "1.5e3" parses as 1500.
            return double.TryParse(normalized, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }
        #endregion

        #region ======== Helper Classes and Interfaces ===========
        /// <summary>
        /// Grid row for one Inertia, holding the element plus the display strings and per-cell edit
        /// flags filled in by RefreshMassElements. The strings are copies: values reach the element
        /// only through ApplyValueToElement, and each refresh builds new rows.
        /// </summary>
        private sealed class MassRow
        {
            public Inertia Element { get; set; }
            public int Index { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string MomentOfInertia { get; set; }
            public string DynamicMagnifier { get; set; }
            public string AbsDamping { get; set; }
            public bool CanEditName { get; set; }
            public bool CanEditDescription { get; set; }
            public bool CanEditMomentOfInertia { get; set; }
            public bool CanEditDynamicMagnifier { get; set; }
            public bool CanEditAbsDamping { get; set; }
        }

        /// <summary>
        /// Grid row for one Stiffness, built the same way by RefreshStiffnessElements; for Solid
        /// and Fluid couplings, TorsionalStiffness holds the McrStiffness text.
        /// </summary>
        private sealed class StiffnessRow
        {
            public Stiffness Element { get; set; }
            public int Index { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string TorsionalStiffness { get; set; }
            public string TorsionalFlexibility { get; set; }
            public string DiamOuter { get; set; }
            public string DiamInner { get; set; }
            public string DynamicMagnifier { get; set; }
            public string RelDamping { get; set; }
            public bool CanEditName { get; set; }
            public bool CanEditDescription { get; set; }
            public bool CanEditTorsionalStiffness { get; set; }
            public bool CanEditTorsionalFlexibility { get; set; }
            public bool CanEditDiamOuter { get; set; }
            public bool CanEditDiamInner { get; set; }
            public bool CanEditDynamicMagnifier { get; set; }
            public bool CanEditRelDamping { get; set; }
        }
        #endregion
    }
}
