using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
	{
		#region "Event Handlers"

		#region "Compartment loads"

		private void dataGridViewCompartmentLoads_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// While combo processing is suppressed, no SelectedIndexChanged handler is attached
			// and the overridable filter hook is not called, so the dropdown keeps its unfiltered
			// items.
			if (!_processComboBoxSelectedIndexChanged)
			{
				return;
			}

			if (dataGridViewCompartmentLoads.EditingControl != null && dataGridViewCompartmentLoads.EditingControl is DataGridViewComboBoxEditingControl)
			{
				((DataGridViewComboBoxEditingControl)dataGridViewCompartmentLoads.EditingControl).SelectedIndexChanged += ComboBoxSelectedIndexChangedCompLoads;
			}

			// This runs after the handler is attached, so an override that changes the dropdown
			// items already raises SelectedIndexChanged into
			// ComboBoxSelectedIndexChangedCompLoads.
			EditingControlShowingCompLoads();
		}

		/// <summary>
		/// The base implementation does nothing. Overrides may narrow the dropdown items for the
		/// cell being edited.
		/// </summary>
		protected virtual void EditingControlShowingCompLoads()
		{
			// LoadingCondition overrides so as to filter the Value Types shown in the dropdown, according
			// to which Load Type has been selected.
		}

		/// <summary>
		/// If the user chooses a value change between Load Types, handle it with our auto-conversion process.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ComboBoxSelectedIndexChangedCompLoads(object sender, EventArgs e)
		{
			if (!_processComboBoxSelectedIndexChanged)
			{
				return;
			}

			DataGridViewCell currentCell = dataGridViewCompartmentLoads.CurrentCell;
			if (currentCell == null)
			{
				return;
			}

			if (dataGridViewCompartmentLoads.EditingControl != null && dataGridViewCompartmentLoads.EditingControl is DataGridViewComboBoxEditingControl)
			{
				DataGridViewComboBoxEditingControl ctrl = (DataGridViewComboBoxEditingControl)dataGridViewCompartmentLoads.EditingControl;

				// An empty cell takes the selection as it is. A filled cell is only overwritten
				// when the new value has the same runtime type and different text. A selection of
				// another type leaves the cell unchanged, and so does a re-selection of the same
				// value, so no table-change notification is raised for it.
				if (currentCell.Value == null)
				{
					currentCell.Value = ctrl.SelectedValue;
				}
				else if (ctrl.SelectedValue != null &&
					currentCell.Value.GetType() == ctrl.SelectedValue.GetType() &&
					currentCell.Value.ToString() != ctrl.SelectedValue.ToString())
				{
					currentCell.Value = ctrl.SelectedValue;
					// The table-info notification is only raised on the overwrite branch, never
					// when an empty cell is first filled.
					_ctrl.CrossSectionComponent.Commands.NotifyTableInfoChanged();
				}

				// This second step runs only for the reference point column, and only while cell
				// value processing is enabled, so it is skipped during bulk updates that clear
				// _processCellValueChanged.
				if (currentCell.OwningColumn.Name == colRefPointCalculationUsed.Name && _processCellValueChanged)
				{
					bool oldProcessCellValueChanged = _processCellValueChanged;
					// Both flags are cleared so that cell writes made by
					// AttributeValueOfCombinedValuesChanged do not re-enter this handler or the
					// CellValueChanged handlers. The previous values are restored afterwards
					// rather than set to true, so a caller that had already suppressed processing
					// stays suppressed.
					_processCellValueChanged = false;
					bool oldProcessCellComboBoxSelectedIndexChanged = _processComboBoxSelectedIndexChanged;
					_processComboBoxSelectedIndexChanged = false;
					DataRowView drv = (DataRowView)currentCell.OwningRow.DataBoundItem;
					if (drv != null && drv.Row != null)
					{
						DataRow row = drv.Row;
						// The grid's Tag is expected to hold its DataTableUpdateManager. The cast
						// throws if the Tag holds anything else.
						DataTableUpdateManager dataGridManager = (DataTableUpdateManager)dataGridViewCompartmentLoads.Tag;
						dataGridManager.AttributeValueOfCombinedValuesChanged(currentCell, row);
					}
					_processCellValueChanged = oldProcessCellValueChanged;
					_processComboBoxSelectedIndexChanged = oldProcessCellComboBoxSelectedIndexChanged;
				}
			}
		}

		private void dataGridViewCompartmentLoads_DragEnter(object sender, DragEventArgs e)
		{
			UpdateCompartmentLoadsButtons();
			// The buttons are refreshed first so that the drop effect follows the current enabled
			// state of Create New. A disabled button refuses the drop.
			e.Effect = (toolStripCLCreateNew.Enabled) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		private void dataGridViewCompartmentLoads_DragDrop(object sender, DragEventArgs e)
		{
			List<CCompartment> comps = new List<CCompartment>();
			// The drop takes the compartments selected in the tank plan, not the drag data. An
			// empty selection creates nothing.
			GetCompartmentsSelectedInTankPlan(comps);

			if (comps.Count > 0)
			{
				CreateNewCompartmentLoads(comps);
			}
		}

		private void dataGridViewCompartmentLoads_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// If the cell that was clicked is a link column, then call on the overridable to handle the cell click action.
			if (dataGridViewCompartmentLoads.Columns[e.ColumnIndex] is DataGridViewLinkColumn
				&& e.RowIndex != -1)
			{
				DataGridViewCell cell = dataGridViewCompartmentLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
				OnLinkCellContentClick(cell);
			}

		}

		private void dataGridViewCompartmentLoads_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control)
			{
				if (e.KeyCode == Keys.C)  // Copy
				{
					CopyToClipboardCompartmentLoads();
				}
				else if (e.KeyCode == Keys.V)  // Paste
				{
					PasteFromClipboardCompartmentLoads();
				}
			}
			else if (e.KeyCode == Keys.Delete)
			{
				// The Delete key passes existingNameDeletionCtrlKeys: false to mark that the
				// deletion was started from the keyboard in the grid.
				DeleteCompartmentLoads(calledFromFeaTool: false);
			}
		}

		private void dataGridViewCompartmentLoads_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Handle show as value when Load Type is "Large Scale Liquid".
			// We get incorrect error handling due to FomatException.
			if (e.ColumnIndex == colLoadType.Index && e.Context == (DataGridViewDataErrorContexts.Formatting | DataGridViewDataErrorContexts.Display))
			{
				// Show as value in the grid will be different depending on the
				// selected load type. Therefore we will get an exception when
				// we show all kind of values at the same time. So we need
				// to ignore it.
				e.ThrowException = false;
				// Cancel = false lets the grid keep painting the row instead of aborting the
				// operation that raised the error.
				e.Cancel = false;
				return;
			}

			// Errors that are not FormatException are neither shown nor suppressed here. They are
			// left to the grid's default handling.
			if (e.Exception is FormatException)
			{
				ShowFormatErrorMessage(dataGridViewCompartmentLoads, e);
			}
		}

		private void dataGridViewCompartmentLoads_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex < 0 ||
				e.ColumnIndex >= dataGridViewCompartmentLoads.Columns.Count)
			{
				return;
			}

			// Row -1 is the column header, which shows the column's tooltip text. Other negative
			// rows are ignored.
			if (e.RowIndex == -1)
			{
				toolTip1.SetToolTip(dataGridViewCompartmentLoads, dataGridViewCompartmentLoads.Columns[e.ColumnIndex].ToolTipText);
				return;
			}

			if (e.RowIndex < 0)
			{
				return;
			}

			// Show the full cell text when it does not fit in the column
			DataGridViewCell cell = dataGridViewCompartmentLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
			if (cell == null || cell.ReadOnly || cell.OwningColumn == null)
			{
				return;
			}

			// A cell tooltip is shown only when the preferred width of the text exceeds the column
			// width, so text that fits gets none.
			if (cell.PreferredSize.Width <= cell.OwningColumn.Width || cell.FormattedValue == null)
			{
				return;
			}

			if (cell is DataGridViewTargetCell)
			{
				toolTip1.SetToolTip(dataGridViewCompartmentLoads, ((DataGridViewTargetCell)cell).GetTooTipText());
				return;
			}

			// For link cells, the column's disable manager can supply the tooltip text through its
			// link dialog. Without a dialog, the formatted value is shown.
			if (cell is DataGridViewLinkCell && cell.OwningColumn.Tag is DataGridColumnDisableManager)
			{
				DataGridColumnDisableManager disableManager = cell.OwningColumn.Tag as DataGridColumnDisableManager;
				if (disableManager?.LinkDialog != null)
				{
					toolTip1.SetToolTip(dataGridViewCompartmentLoads, disableManager.LinkDialog.CellToolTipText(cell.FormattedValue.ToString()));
					return;
				}
				toolTip1.SetToolTip(dataGridViewCompartmentLoads, cell.FormattedValue.ToString());
				return;
			}

			toolTip1.SetToolTip(dataGridViewCompartmentLoads, cell.FormattedValue.ToString());
		}

		private void dataGridViewCompartmentLoads_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
		{
			toolTip1.SetToolTip(dataGridViewCompartmentLoads, "");
		}
		#endregion

		#region "Hatch Cover Arrangement loads"

		private void dataGridViewHatchCoverLoads_CurrentCellChanged(object sender, EventArgs e)
		{
			// Selection is restored after new load condition has been selected
			// so this method is called. We need to postpone updating of the
			// grid in order to ensure selection is restored when
			// the grid is updated.
			if (_hatchCoverLoadsDataView != null &&
				!string.IsNullOrEmpty(_hatchCoverLoadsDataView.Sort))
			{
				UpdateHatchCoverLoadsGridCellsEnablingDisabling();
			}
		}

		private void dataGridViewHatchCoverLoads_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			UpdateHatchCoverLoadsGridCellsEnablingDisabling();
		}

		private void dataGridViewHatchCoverLoads_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// DBNull is turned into null so that the multi-edit check receives null for an empty
			// cell, not DBNull.
			_oldHatchCoverLoadCellValue = dataGridViewHatchCoverLoads[e.ColumnIndex, e.RowIndex].Value;
			if (_oldHatchCoverLoadCellValue is DBNull) _oldHatchCoverLoadCellValue = null;
		}

		private void dataGridViewHatchCoverLoads_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (!_processCellValueChanged)
			{
				return;
			}

			// Changes can be raised for indices outside the current rows or cells, for example
			// while the grid is rebinding. These are ignored rather than indexed.
			if (e.RowIndex < 0 || (dataGridViewHatchCoverLoads.Rows.Count - 1) < e.RowIndex)
			{
				return;
			}

			if (e.ColumnIndex < 0 || (dataGridViewHatchCoverLoads.Rows[e.RowIndex].Cells.Count - 1) < e.ColumnIndex)
			{
				return;
			}

			// locate the data grid row that has been changed
			DataGridViewCell cell = dataGridViewHatchCoverLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
			DataRowView dataRowView = (DataRowView)cell.OwningRow.DataBoundItem;

			if (dataRowView != null && dataRowView.Row != null)
			{
				var selectedLCs = new List<CLoadCondition>();
				GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);

				// The multi-edit prompt appears only when two or more loading conditions are
				// selected. With a single one, the change stays on this row and only the enabling
				// of its cells is refreshed.
				if (selectedLCs.Count > 1)
				{
					DataRow row = dataRowView.Row;
					string propName = cell.OwningColumn.DataPropertyName;
					// multi selected load conditions, ask the user whether he wants to update all
					// compartment loads for the same hatch covers and with same coverage rule
					MultiEditOfHatchCoverLoads.CheckIfUpdateHatchCoverLoadsForMultiSelectedLoadConditions(row, propName,
						selectedLCs, _oldHatchCoverLoadCellValue);
				}
				UpdateDataGridViewRowCellsEnablingDisabling(cell.OwningRow);
			}
		}

		private void dataGridViewHatchCoverLoads_SelectionChanged(object sender, EventArgs e)
		{
			UpdateHatchCoverViewSelectionFromGrid();
			UpdateHatchCoverLoadsButtons();
		}

		private void dataGridViewHatchCoverLoads_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (dataGridViewHatchCoverLoads.CurrentCell != null)
			{
				dataGridViewHatchCoverLoads.BeginEdit(true);
			}
		}

		private void dataGridViewHatchCoverLoads_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(dataGridViewHatchCoverLoads.Rows.Count > e.RowIndex))
			{
				return;
			}

			DataGridViewRow dataGridViewRow = dataGridViewHatchCoverLoads.Rows[e.RowIndex];

			if (dataGridViewRow != null &&
				dataGridViewRow.Cells.Count > e.ColumnIndex)
			{
				DataGridViewCell cell = dataGridViewRow.Cells[e.ColumnIndex];

				// Keep the ComboBox edit behaviour as it is by default
				if (cell is DataGridViewComboBoxCell)
				{
					// On the first mouse-down on a combo cell the grid switches to EditOnEnter and
					// returns. Later clicks on combo cells find the mode already set and fall
					// through.
					if (dataGridViewHatchCoverLoads.EditMode != DataGridViewEditMode.EditOnEnter)
					{
						dataGridViewHatchCoverLoads.EditMode = DataGridViewEditMode.EditOnEnter;
						return;
					}
				}
				else
				{
					// Every non-combo cell resets the grid to EditOnKeystrokeOrF2, so a single
					// click only selects it.
					dataGridViewHatchCoverLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
				}
			}
		}

		private void dataGridViewHatchCoverLoads_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			// handle default edit mode for this cell
			DataGridViewRow dataGridViewRow = dataGridViewHatchCoverLoads.Rows[e.RowIndex];

			if (dataGridViewRow != null &&
				dataGridViewRow.Cells.Count > e.ColumnIndex)
			{
				DataGridViewCell cell = dataGridViewRow.Cells[e.ColumnIndex];

				// Keep the ComboBox edit behaviour as it is by default
				if (cell != null && !(cell is DataGridViewComboBoxCell))
				{
					if (dataGridViewHatchCoverLoads.EditMode != DataGridViewEditMode.EditOnKeystrokeOrF2)
					{
						dataGridViewHatchCoverLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
					}
				}
			}
		}

		private void dataGridViewHatchCoverLoads_CellLeave(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewComboBoxEditingControl ctrl = dataGridViewHatchCoverLoads.EditingControl as DataGridViewComboBoxEditingControl;
			if (ctrl != null)
			{
				// The grid reuses its editing control between edits. Detaching here keeps the next
				// EditingControlShowing from adding a second handler, which would apply each
				// selection twice.
				ctrl.SelectedIndexChanged -= ComboBoxSelectedIndexChangedHatchCoverLoads;
			}
		}

		private void dataGridViewHatchCoverLoads_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (!_processComboBoxSelectedIndexChanged)
			{
				return;
			}

			DataGridViewComboBoxEditingControl ctrl = dataGridViewHatchCoverLoads.EditingControl as DataGridViewComboBoxEditingControl;
			if (ctrl != null)
			{
				// This handler is paired with the removal in
				// dataGridViewHatchCoverLoads_CellLeave. Each edit session must attach it exactly
				// once.
				ctrl.SelectedIndexChanged += ComboBoxSelectedIndexChangedHatchCoverLoads;
			}
		}

		private void ComboBoxSelectedIndexChangedHatchCoverLoads(object sender, EventArgs e)
		{
			if (!_processComboBoxSelectedIndexChanged)
			{
				return;
			}

			DataGridViewCell currentCell = dataGridViewHatchCoverLoads.CurrentCell;
			if (currentCell == null)
			{
				return;
			}

			DataGridViewComboBoxEditingControl ctrl = dataGridViewHatchCoverLoads.EditingControl as DataGridViewComboBoxEditingControl;
			if (ctrl != null &&
				ctrl.SelectedValue != null &&
				(currentCell.Value == null ||
				(currentCell.Value.GetType() == ctrl.SelectedValue.GetType() &&
				currentCell.Value.ToString() != ctrl.SelectedValue.ToString())))
			{
				currentCell.Value = ctrl.SelectedValue;
			}
		}

		private void dataGridViewHatchCoverLoads_DragEnter(object sender, DragEventArgs e)
		{
			UpdateHatchCoverLoadsButtons();
			// The buttons are refreshed first so that the drop effect follows the current enabled
			// state of Create New. A disabled button refuses the drop.
			e.Effect = (toolStripHLCreateNew.Enabled) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		private void dataGridViewHatchCoverLoads_DragDrop(object sender, DragEventArgs e)
		{
			List<CHatchCoverArr> hatchCovers = new List<CHatchCoverArr>();
			GetHatchCoverArrangementsSelectedInView(hatchCovers);

			if (hatchCovers.Count > 0)
			{
				CreateNewHatchCoverLoads(hatchCovers);
			}
		}

		private void dataGridViewHatchCoverLoads_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control)
			{
				if (e.KeyCode == Keys.C)  // Copy
				{
					CopyToClipboardHatchCoverLoads();
				}
				else if (e.KeyCode == Keys.V)  // Paste
				{
					PasteFromClipboardHatchCoverLoads();
				}
			}
			else if (e.KeyCode == Keys.Delete)
			{
				DeleteHatchCoverLoads();
			}
		}

		private void dataGridViewHatchCoverLoads_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// If the cell that was clicked is a link column, then call on the overridable to handle the cell click action.
			if (dataGridViewHatchCoverLoads.Columns[e.ColumnIndex] is DataGridViewLinkColumn
				&& e.RowIndex != -1)
			{
				DataGridViewCell cell = dataGridViewHatchCoverLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
				OnLinkCellContentClick(cell);
			}
		}

		private void dataGridViewHatchCoverLoads_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			if (e.Exception is FormatException)
			{
				ShowFormatErrorMessage(dataGridViewHatchCoverLoads, e);
			}
		}

		private void dataGridViewHatchCoverLoads_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex < 0 ||
				e.ColumnIndex >= dataGridViewHatchCoverLoads.Columns.Count ||
				e.RowIndex != -1)
			{
				return;
			}
			toolTip1.SetToolTip(dataGridViewHatchCoverLoads, dataGridViewHatchCoverLoads.Columns[e.ColumnIndex].ToolTipText);
		}

		private void dataGridViewHatchCoverLoads_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
		{
			toolTip1.SetToolTip(dataGridViewHatchCoverLoads, "");
		}

		#endregion

		#region "Container on Deck Loads"

		private void dataGridViewContOnDeckLoads_CurrentCellChanged(object sender, EventArgs e)
		{
			// Selection is restored after new load condition has been selected
			// so this method is called. We need to postpone updating of the
			// grid in order to ensure selection is restored when
			// the grid is updated.
			if (_contOnDeckLoadsDataView != null &&
				!string.IsNullOrEmpty(_contOnDeckLoadsDataView.Sort))
			{
				UpdateContOnDeckLoadsGridCellsEnablingDisabling();
			}
		}

		private void dataGridViewContOnDeckLoads_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			UpdateContOnDeckLoadsGridCellsEnablingDisabling();
		}

		private void dataGridViewContOnDeckLoads_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// DBNull is turned into null so that the multi-edit check receives null for an empty
			// cell, not DBNull.
			_oldContOnDeckLoadCellValue = dataGridViewContOnDeckLoads[e.ColumnIndex, e.RowIndex].Value;
			if (_oldContOnDeckLoadCellValue is DBNull) _oldContOnDeckLoadCellValue = null;
		}

		private void dataGridViewContOnDeckLoads_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (!_processCellValueChanged)
			{
				return;
			}

			if (e.RowIndex < 0 || (dataGridViewContOnDeckLoads.Rows.Count - 1) < e.RowIndex)
			{
				return;
			}

			if (e.ColumnIndex < 0 || (dataGridViewContOnDeckLoads.Rows[e.RowIndex].Cells.Count - 1) < e.ColumnIndex)
			{
				return;
			}

			// locate the data grid row that has been changed
			DataGridViewCell cell = dataGridViewContOnDeckLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
			DataRowView dataRowView = (DataRowView)cell.OwningRow.DataBoundItem;

			if (dataRowView != null && dataRowView.Row != null)
			{
				var selectedLCs = new List<CLoadCondition>();
				GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);

				// The multi-edit prompt appears only when two or more loading conditions are
				// selected. With a single one, the change stays on this row and only the enabling
				// of its cells is refreshed.
				if (selectedLCs.Count > 1)
				{
					DataRow row = dataRowView.Row;
					string propName = cell.OwningColumn.DataPropertyName;
					// multi selected load conditions, ask the user whether he wants to update all
					// compartment loads for the same hatch covers and with same coverage rule
					MultiEditOfHatchCoverLoads.CheckIfUpdateHatchCoverLoadsForMultiSelectedLoadConditions(row,
						propName,
						selectedLCs, _oldContOnDeckLoadCellValue);
				}
				UpdateDataGridViewRowCellsEnablingDisabling(cell.OwningRow);
			}
		}

		private void dataGridViewContOnDeckLoads_SelectionChanged(object sender, EventArgs e)
		{
			UpdateContOnDeckViewSelectionFromGrid();
			UpdateContOnDeckLoadsButtons();
		}

		private void dataGridViewContOnDeckLoads_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (dataGridViewContOnDeckLoads.CurrentCell != null)
			{
				dataGridViewContOnDeckLoads.BeginEdit(true);
			}
		}

		private void dataGridViewContOnDeckLoads_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(dataGridViewContOnDeckLoads.Rows.Count > e.RowIndex))
			{
				return;
			}

			DataGridViewRow dataGridViewRow = dataGridViewContOnDeckLoads.Rows[e.RowIndex];

			if (dataGridViewRow != null &&
				dataGridViewRow.Cells.Count > e.ColumnIndex)
			{
				DataGridViewCell cell = dataGridViewRow.Cells[e.ColumnIndex];

				// Keep the ComboBox edit behaviour as it is by default
				if (cell is DataGridViewComboBoxCell)
				{
					if (dataGridViewContOnDeckLoads.EditMode != DataGridViewEditMode.EditOnEnter)
					{
						dataGridViewContOnDeckLoads.EditMode = DataGridViewEditMode.EditOnEnter;
						return;
					}
				}
				else
				{
					dataGridViewContOnDeckLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
				}
			}
		}

		private void dataGridViewContOnDeckLoads_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			// handle default edit mode for this cell
			DataGridViewRow dataGridViewRow = dataGridViewContOnDeckLoads.Rows[e.RowIndex];

			if (dataGridViewRow != null &&
				dataGridViewRow.Cells.Count > e.ColumnIndex)
			{
				DataGridViewCell cell = dataGridViewRow.Cells[e.ColumnIndex];

				// Keep the ComboBox edit behaviour as it is by default
				if (cell != null && !(cell is DataGridViewComboBoxCell))
				{
					if (dataGridViewContOnDeckLoads.EditMode != DataGridViewEditMode.EditOnKeystrokeOrF2)
					{
						dataGridViewContOnDeckLoads.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
					}
				}

			}
		}

		private void dataGridViewContOnDeckLoads_CellLeave(object sender, DataGridViewCellEventArgs e)
		{
			DataGridViewComboBoxEditingControl ctrl = dataGridViewContOnDeckLoads.EditingControl as DataGridViewComboBoxEditingControl;
			if (ctrl != null)
			{
				ctrl.SelectedIndexChanged -= ComboBoxSelectedIndexChangedContOnDeckLoads;
			}
		}

		private void dataGridViewContOnDeckLoads_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (!_processComboBoxSelectedIndexChanged)
			{
				return;
			}

			DataGridViewComboBoxEditingControl ctrl = dataGridViewContOnDeckLoads.EditingControl as DataGridViewComboBoxEditingControl;
			if (ctrl != null)
			{
				// This handler is paired with the removal in
				// dataGridViewContOnDeckLoads_CellLeave. Each edit session must attach it exactly
				// once.
				ctrl.SelectedIndexChanged += ComboBoxSelectedIndexChangedContOnDeckLoads;
			}
		}

		private void ComboBoxSelectedIndexChangedContOnDeckLoads(object sender, EventArgs e)
		{
			if (!_processComboBoxSelectedIndexChanged)
			{
				return;
			}

			DataGridViewCell currentCell = dataGridViewContOnDeckLoads.CurrentCell;
			if (currentCell == null)
			{
				return;
			}

			DataGridViewComboBoxEditingControl ctrl = dataGridViewContOnDeckLoads.EditingControl as DataGridViewComboBoxEditingControl;
			if (ctrl != null &&
				ctrl.SelectedValue != null &&
				(currentCell.Value == null ||
				(currentCell.Value.GetType() == ctrl.SelectedValue.GetType() &&
				currentCell.Value.ToString() != ctrl.SelectedValue.ToString())))
			{
				currentCell.Value = ctrl.SelectedValue;
			}
		}

		/// <summary>
		/// Handling for drag of a hatch cover (from rht-hand view of hatch cover arrangements)
		/// to the container on deck group.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridViewContOnDeckLoads_DragEnter(object sender, DragEventArgs e)
		{
			UpdateContOnDeckLoadsButtons();
			// The buttons are refreshed first so that the drop effect follows the current enabled
			// state of Create New. A disabled button refuses the drop.
			e.Effect = (toolStripCDCreateNew.Enabled) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		private void dataGridViewContOnDeckLoads_DragDrop(object sender, DragEventArgs e)
		{
			List<CHatchCoverArr> hatchCovers = new List<CHatchCoverArr>();
			// The drop takes the hatch covers selected in the view, not the drag data. An empty
			// selection creates nothing.
			GetContOnDeckArrangementsSelectedInView(hatchCovers);

			if (hatchCovers.Count > 0)
			{
				CreateNewContainerOnDeckLoads(hatchCovers);
			}
		}

		private void dataGridViewContOnDeckLoads_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control)
			{
				if (e.KeyCode == Keys.C)  // Copy
				{
					CopyToClipboardContOnDeckLoads();
				}
				else if (e.KeyCode == Keys.V)  // Paste
				{
					PasteFromClipboardContOnDeckLoads();
				}
			}
			else if (e.KeyCode == Keys.Delete)
			{
				DeleteContOnDeckLoads();
			}
		}

		private void dataGridViewContOnDeckLoads_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// If the cell that was clicked is a link column, then call on the overridable to handle the cell click action.
			if (dataGridViewContOnDeckLoads.Columns[e.ColumnIndex] is DataGridViewLinkColumn
				&& e.RowIndex != -1)
			{
				DataGridViewCell cell = dataGridViewContOnDeckLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
				OnLinkCellContentClick(cell);
			}
		}

		private void dataGridViewContOnDeckLoads_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			if (e.Exception is FormatException)
			{
				ShowFormatErrorMessage(dataGridViewContOnDeckLoads, e);
			}
		}

		private void dataGridViewContOnDeckLoads_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex < 0 ||
				e.ColumnIndex >= dataGridViewContOnDeckLoads.Columns.Count ||
				e.RowIndex != -1)
			{
				return;
			}
			toolTip1.SetToolTip(dataGridViewContOnDeckLoads, dataGridViewContOnDeckLoads.Columns[e.ColumnIndex].ToolTipText);
		}

		private void dataGridViewContOnDeckLoads_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
		{
			toolTip1.SetToolTip(dataGridViewContOnDeckLoads, "");
		}

		#endregion

		#region "Deck Loads"

		private void DataGridViewDeckLoads_Leave(object sender, EventArgs e)
		{
			EditCompartmentController ctrl = Controller as EditCompartmentController;

			if (ctrl != null)
			{
				// The loads are validated whenever focus leaves the deck loads grid, but only when
				// the controller is an EditCompartmentController.
				ctrl.ValidateLoads();
			}
		}

		private void dataGridViewDeckLoads_CurrentCellChanged(object sender, EventArgs e)
		{
			// Selection is restored after new load condition has been selected
			// so this method is called. We need to postpone updating of the
			// grid in order to ensure selection is restored when
			// the grid is updated.
			if (_deckLoadsDataView != null && !String.IsNullOrEmpty(_deckLoadsDataView.Sort))
			{
				UpdateDeckLoadsGridCellsEnablingDisabling();
			}
		}

		private void dataGridViewDeckLoads_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			UpdateDeckLoadsGridCellsEnablingDisabling();
		}

		/// <summary>
		/// When the user begins to edit, record the pre-change value locally.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridViewDeckLoads_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// DBNull is turned into null so that the multi-edit check receives null for an empty
			// cell, not DBNull.
			_oldDeckLoadCellValue = dataGridViewDeckLoads[e.ColumnIndex, e.RowIndex].Value;
			if (_oldDeckLoadCellValue is DBNull) _oldDeckLoadCellValue = null;
		}

		/// <summary>
		/// When a deck block load value is changed, update all other cells in the row to reflect the changed 'cell'.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridViewDeckLoads_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (!_processCellValueChanged)
			{
				return;
			}

			// Changes can be raised for indices outside the current rows or cells, for example
			// while the grid is rebinding. These are ignored rather than indexed.
			if (e.RowIndex < 0 || (dataGridViewDeckLoads.Rows.Count - 1) < e.RowIndex)
			{
				return;
			}

			if (e.ColumnIndex < 0 || (dataGridViewDeckLoads.Rows[e.RowIndex].Cells.Count - 1) < e.ColumnIndex)
			{
				return;
			}

			// locate the data grid row that has been changed
			DataGridViewCell cell = dataGridViewDeckLoads.Rows[e.RowIndex].Cells[e.ColumnIndex];
			DataRowView dataRowView = (DataRowView)cell.OwningRow.DataBoundItem;

			if (dataRowView == null || dataRowView.Row == null)
			{
				return;
			}

			DataRow row = dataRowView.Row;
			string propName = cell.OwningColumn.DataPropertyName;
			var selectedLCs = new List<CLoadCondition>();
			GetSelectedLoadingConditionsForSelectedRowsAndCells(selectedLCs);

			// multi selected load conditions, ask the user whether he wants to update all
			// compartment loads for the same hatch covers and with same coverage rule
			if (selectedLCs.Count > 1)
			{
				MultiEditOfDeckBlockLoads.CheckIfUpdateDeckLoadsForMultiSelectedLoadConditions(cell, row, propName,
					selectedLCs, _oldDeckLoadCellValue, IsForFeaTemplate);
				UpdateDataGridViewRowCellsEnablingDisabling(cell.OwningRow);

				return;
			}

			// With a single loading condition, only checkbox and combo cells refresh the row's
			// enabling. Edits to other cell types leave the enabling as it is.
			if (cell is DataGridViewCheckBoxCell)
			{
				UpdateDataGridViewRowCellsEnablingDisabling(cell.OwningRow);
				return;
			}

			if (cell is DataGridViewComboBoxCell)
			{
				UpdateDataGridViewRowCellsEnablingDisabling(cell.OwningRow);
				return;
			}
		}

		#endregion

		#endregion
	}
}
