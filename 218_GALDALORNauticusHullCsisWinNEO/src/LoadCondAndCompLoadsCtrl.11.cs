/*
 * Translates between the rows of four WinForms load grids (compartment, hatch cover, container on
 * deck and deck) and the typed data rows bound to them. Each grid is bound through DataRowView, so
 * every lookup takes DataBoundItem, unwraps it to its Row and casts that to CCompLoadAttr or
 * CHatchCoverLoad. The container-on-deck grid also holds CHatchCoverLoad rows. Collectors append
 * to a list the caller supplies and do nothing when that list is null. Setters work the other way:
 * they scan a grid for the row bound to a given data row, or look up a row by C_OID in the ship's
 * CompAndLoads data set, then select that row or make its first cell current.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// This control class handles the compartment load, hatch cover load,
	///  container on deck load and deck load grids.
	/// </summary>
	public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
	{
		#region Compartment Loads Data Grid View

		// Only editable cells count: cells in columns that are not multi-editable
		// (e.g. attributes that depend on a missing material) are ignored
		/// <summary>
		/// Get the Selected DataGridViewRows where cells selected comparment load data grid view.
		/// note: some rows may be ignored due to invalid attributes
		/// </summary>
		/// <param name="selectedRows">The selected data grid view rows.</param>
		protected void GetCompartmentLoadDataGridViewRowsWhereCellsSelected(List<DataGridViewRow> selectedRows)
		{
			// Rows are appended to whatever the list already holds. Nothing is cleared first, so
			// the caller should pass an empty list if it wants only this grid's rows.
			if (selectedRows == null) return;

			// Excluded columns are gathered first: those whose Tag is a
			// DataGridColumnDisableManager reporting IsMultiEditable false. A column with no such
			// tag stays eligible.
			List<DataGridViewColumn> uneditableColumns = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn column in dataGridViewCompartmentLoads.Columns)
			{
				DataGridColumnDisableManager dgcdm = column.Tag as DataGridColumnDisableManager;
				if (dgcdm != null && !dgcdm.IsMultiEditable)
				{
					uneditableColumns.Add(column);
				}
			}

			foreach (DataGridViewRow dataGridViewRow in dataGridViewCompartmentLoads.Rows)
			{
				if (dataGridViewRow != null)
				{
					bool foundSelectedCell = false;
					// A row qualifies when any selected cell in it is not read-only and not in an
					// excluded column. For example, cells [read-only and selected, editable and
					// unselected, editable and selected] set the flag to false at the second cell
					// and true at the third, so the row is added. A row whose only selected cell
					// is read-only is not added.
					for (int ii = 0; ii < dataGridViewRow.Cells.Count && !foundSelectedCell; ii++)
					{
						DataGridViewCell cell = dataGridViewRow.Cells[ii];
						if (cell != null && !cell.ReadOnly && !uneditableColumns.Contains(cell.OwningColumn))
						{
							// Only eligible cells update the flag. Once it is true the loop
							// condition ends the scan, so a later unselected cell cannot reset it.
							foundSelectedCell = cell.Selected;
						}
					}
					if (foundSelectedCell)
					{
						selectedRows.Add(dataGridViewRow);
					}
				}
			}
		}

		// get selected CCompLoadAttr rows
		private void GetSelectedCompartmentLoadAttrs(List<CCompLoadAttr> selectedCompartmentLoadAttrs)
		{
			// Set up
			if (selectedCompartmentLoadAttrs == null) return;
			// Choosing the rows is left to GetSelectedCompartmentLoadDataGridViewRows. This method
			// only unwraps each returned row into its CCompLoadAttr.
			List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();

			// Get selected compartment load grid view rows
			GetSelectedCompartmentLoadDataGridViewRows(selectedRows);

			// Add related row to the selectedCompartmentLoadAttrs
			foreach (DataGridViewRow dataGridViewRow in selectedRows)
			{
				if (dataGridViewRow != null)
				{
					DataRowView dataRowView = (DataRowView)dataGridViewRow.DataBoundItem;
					if (dataRowView != null && dataRowView.Row != null)
					{
						// The bound row is cast directly, so every row in this grid is expected to
						// be a CCompLoadAttr. No row-state filter is applied here, unlike the
						// hatch cover collectors.
						CCompLoadAttr compLoadAttr = (CCompLoadAttr)dataRowView.Row;

						selectedCompartmentLoadAttrs.Add(compLoadAttr);
					}
				}
			}
		}

		// get selected CCompLoad rows
		protected void GetSelectedCompartmentLoads(List<CCompLoad> selectedCompartmentLoads)
		{
			// Set up
			if (selectedCompartmentLoads == null) return;
			// Selection is resolved to attribute rows first, and each attribute is then mapped to
			// the CCompLoad it references. There is no de-duplication, so two selected attributes
			// that reference the same CCompLoad add it twice.
			List<CCompLoadAttr> selectedCompartmentLoadAttrs = new List<CCompLoadAttr>();

			// Get selected compartment load attrs
			GetSelectedCompartmentLoadAttrs(selectedCompartmentLoadAttrs);

			// Add related row to the selectedCompartmentLoads
			foreach (CCompLoadAttr compLoadAttr in selectedCompartmentLoadAttrs)
			{
				if (compLoadAttr != null && compLoadAttr.CCompLoad != null)
				{
					selectedCompartmentLoads.Add(compLoadAttr.CCompLoad);
				}
			}
		}
		
		/// <summary>
		/// Collects the CCompLoad of every attribute row bound to the grid, whether it is selected
		/// or not. Deleted and detached attribute rows are dropped before their CCompLoad property
		/// is read, because values of a deleted DataRow cannot be read.
		/// </summary>
		private void GetAllCompartmentLoadsInGrid(List<CCompLoad> compartmentLoads)
		{
			if (compartmentLoads == null) return;

			List<CCompLoadAttr> compartmentLoadAttrs = new List<CCompLoadAttr>();
			GetAllCompartmentLoadAttrsInGrid(compartmentLoadAttrs);
			foreach (CCompLoadAttr compLoadAttr in compartmentLoadAttrs)
			{
				if (compLoadAttr.RowState != DataRowState.Deleted && compLoadAttr.RowState != DataRowState.Detached)
				{
					if (compLoadAttr.CCompLoad != null)
					{
						compartmentLoads.Add(compLoadAttr.CCompLoad);
					}
				}
			}
		}

		/// <summary>
		/// Collects every bound CCompLoadAttr in display order, with no row-state filter.
		/// GetAllCompartmentLoadsInGrid applies that filter afterwards.
		/// </summary>
		private void GetAllCompartmentLoadAttrsInGrid(List<CCompLoadAttr> compartmentLoadAttrs)
		{
			if (compartmentLoadAttrs == null) return;

			foreach (DataGridViewRow dataGridViewRow in dataGridViewCompartmentLoads.Rows)
			{
				if (dataGridViewRow != null)
				{
					DataRowView dataRowView = (DataRowView)dataGridViewRow.DataBoundItem;
					if (dataRowView != null && dataRowView.Row != null)
					{
						CCompLoadAttr compLoadAttr = (CCompLoadAttr)dataRowView.Row;

						compartmentLoadAttrs.Add(compLoadAttr);
					}
				}
			}
		}
		
		// get current CCompLoad row
		private CCompLoad GetCurrentCompartmentLoad()
		{
			// Stays null when there is no current row, or when the current attribute row is
			// deleted or detached, because GetCurrentCompartmentLoadAttr returns null in those
			// cases.
			CCompLoad compLoad = null;

			// Get current compartment load attr
			CCompLoadAttr compLoadAttr = GetCurrentCompartmentLoadAttr();
			if (compLoadAttr != null)
			{
				compLoad = compLoadAttr.CCompLoad;
			}
			return compLoad;
		}

		// get current CCompLoadAttr row
		protected CCompLoadAttr GetCurrentCompartmentLoadAttr()
		{
			if (dataGridViewCompartmentLoads.CurrentRow == null) return null;

			CCompLoadAttr compLoadAttr = null;
			DataRowView dataRowView = dataGridViewCompartmentLoads.CurrentRow.DataBoundItem as DataRowView;
			// Deleted and detached rows count as having no current load, so callers never get a
			// row whose values cannot be read.
			if (dataRowView != null && dataRowView.Row != null && dataRowView.Row.RowState != DataRowState.Deleted && dataRowView.Row.RowState != DataRowState.Detached)
			{
				compLoadAttr = (CCompLoadAttr)dataRowView.Row;
			}

			return compLoadAttr;
		}

		// select compartment load
		protected void SelectCompartmentLoad(CCompLoad compartmentLoad) 
		{
			// Setting Selected adds this row to the grid's existing selection and leaves other
			// selected rows as they are. A load with no row in the grid is ignored.
			if (compartmentLoad == null) return;

			DataGridViewRow dataGridViewRow = GetCompartmentLoadDataGridViewRow(compartmentLoad);
			if (dataGridViewRow != null)
			{
				dataGridViewRow.Selected = true;
			}
		}
		protected void SelectCompartmentLoad(CCompLoadAttr compLoadAttr)
		{
			// Works like the CCompLoad overload, but finds the row directly from the attribute row
			// and skips the mapping from load to attribute.
			if (compLoadAttr == null) return;

			DataGridViewRow dataGridViewRow = GetCompartmentLoadDataGridViewRow(compLoadAttr);
			if (dataGridViewRow != null)
			{
				dataGridViewRow.Selected = true;
			}
		}

		// set CCompLoad row current
		protected void SetCurrentCompartmentLoad(CCompLoad compartmentLoad)
		{
			if (compartmentLoad == null) return;

			// Making the row's first cell current also moves CurrentRow to it, which is what
			// GetCurrentCompartmentLoadAttr later reads.
			DataGridViewRow dataGridViewRow = GetCompartmentLoadDataGridViewRow(compartmentLoad);
			if (dataGridViewRow != null && dataGridViewRow.Cells.Count > 0)
			{
				dataGridViewCompartmentLoads.CurrentCell = dataGridViewRow.Cells[0];
			}
		}

		// set CCompLoadAttr row current
		protected void SetCurrentCompartmentLoad(CCompLoadAttr compLoadAttr)
		{
			if (compLoadAttr == null) return;

			DataGridViewRow dataGridViewRow = GetCompartmentLoadDataGridViewRow(compLoadAttr);
			if (dataGridViewRow != null && dataGridViewRow.Cells.Count > 0)
			{
				dataGridViewCompartmentLoads.CurrentCell = dataGridViewRow.Cells[0];
			}
		}

		// set CCompLoad id row current
		protected void SetCurrentCompartmentLoad(string compLoadId)
		{
			// The search covers the whole CCompLoadTable, not just the rows in the grid, and skips
			// deleted, detached and null-ID rows. The loop does not stop at a match, so if two
			// rows share the ID the later one in table order is used. No match leaves the current
			// cell unchanged.
			CompAndLoadsDS compAndLoadsDs = _ctrl.Ship.CompAndLoads.DataSet;
			if (compAndLoadsDs == null) return;

			CCompLoad currentCompLoad = null;
			foreach (CCompLoad cCompLoad in compAndLoadsDs.CCompLoadTable)
			{
				if (cCompLoad != null && cCompLoad.RowState != DataRowState.Deleted && cCompLoad.RowState != DataRowState.Detached)
				{
					if (!cCompLoad.IsC_OIDNull() && cCompLoad.C_OID == compLoadId)
					{
						currentCompLoad = cCompLoad;
					}
				}
			}

			if (currentCompLoad != null)
			{
				SetCurrentCompartmentLoad(currentCompLoad);
			}
		}

		// set CCompLoad row cell current
		private void SetCurrentCompartmentLoadCell(DataGridViewCell cell)
		{
			if (cell == null) return;

			// A cell becomes current only if one of this grid's rows contains it. The scan stops
			// at the first such row, and any other cell leaves the current cell unchanged.
			bool foundCell = false;
			for (int ii = 0; ii < dataGridViewCompartmentLoads.Rows.Count && !foundCell; ii++)
			{
				foundCell = dataGridViewCompartmentLoads.Rows[ii].Cells.Contains(cell);
			}

			if (foundCell)
			{
				dataGridViewCompartmentLoads.CurrentCell = cell;
			}
		}

		// get CCompLoadAttr data grid view row
		protected DataGridViewRow GetCompartmentLoadDataGridViewRow(CCompLoadAttr compLoadAttr)
		{
			if (compLoadAttr == null) return null;

			DataGridViewRow dataGridViewRow = null;
			// Linear scan that compares each bound DataRow with the given attribute row by
			// reference. The first match is returned, or null if the row is not bound to this
			// grid.
			for (int ii = 0; ii < dataGridViewCompartmentLoads.Rows.Count && dataGridViewRow == null; ii++)
			{
				DataGridViewRow dataGridViewRowTemp = dataGridViewCompartmentLoads.Rows[ii];
				if (dataGridViewRowTemp != null && dataGridViewRowTemp.DataBoundItem != null && ((DataRowView)dataGridViewRowTemp.DataBoundItem).Row == compLoadAttr)
				{
					dataGridViewRow = dataGridViewRowTemp;
				}
			}
			return dataGridViewRow;
		}

		// get CCompLoad data grid view row
		private DataGridViewRow GetCompartmentLoadDataGridViewRow(CCompLoad compLoad)
		{
			if (compLoad == null) return null;

			// The grid is bound to attribute rows, not load rows, so the load is first mapped to
			// its attribute row through CompartmentLoadsDSF.CCompLoadAttr. A null result means
			// there is no grid row.
			CCompLoadAttr compLoadAttr = CompartmentLoadsDSF.CCompLoadAttr(compLoad);
			if (compLoadAttr == null) return null;

			return GetCompartmentLoadDataGridViewRow(compLoadAttr);
		}
		#endregion
		
		#region Hatch Cover Load Data Grid View

		// Get selected hatch cover load data grid view rows
		protected void GetSelectedHatchCoverLoadDataGridViewRows(List<DataGridViewRow> dataGridViewRows)
		{
			// Set up
			if (dataGridViewRows == null)  return;

			// Whole-row selections take priority. When there are none, only the current row is
			// returned, so a selection of individual cells yields just the row holding the current
			// cell.
			if (dataGridViewHatchCoverLoads.SelectedRows.Count > 0)
			{
				foreach (DataGridViewRow dataGridViewRow in dataGridViewHatchCoverLoads.SelectedRows)
				{
					dataGridViewRows.Add(dataGridViewRow);
				}
			}
			else if (dataGridViewHatchCoverLoads.CurrentRow != null)
			{
				dataGridViewRows.Add(dataGridViewHatchCoverLoads.CurrentRow);
			}
		}

		protected void GetHatchCoverLoadDataGridViewRowsWhereCellsSelected(List<DataGridViewRow> selectedRows)
		{
			// Applies the same cell-level test as the compartment grid: a row counts if any
			// selected cell in it is editable and its column is not marked non-multi-editable.
			if (selectedRows == null) return;

			List<DataGridViewColumn> uneditableColumns = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn column in dataGridViewHatchCoverLoads.Columns)
			{
				DataGridColumnDisableManager dgcdm = column.Tag as DataGridColumnDisableManager;
				if (dgcdm != null && !dgcdm.IsMultiEditable)
				{
					uneditableColumns.Add(column);
				}
			}

			foreach (DataGridViewRow dataGridViewRow in dataGridViewHatchCoverLoads.Rows)
			{
				if (dataGridViewRow != null)
				{
					bool foundSelectedCell = false;
					for (int ii = 0; ii < dataGridViewRow.Cells.Count && !foundSelectedCell; ii++)
					{
						DataGridViewCell cell = dataGridViewRow.Cells[ii];
						if (cell != null && !cell.ReadOnly && !uneditableColumns.Contains(cell.OwningColumn))
						{
							foundSelectedCell = cell.Selected;
						}
					}
					if (foundSelectedCell)
					{
						selectedRows.Add(dataGridViewRow);
					}
				}
			}
		}

		// Get selected hatch cover loads
		protected void GetSelectedHatchCoverLoads(List<CHatchCoverLoad> selectedHatchCoverLoads, bool includePartlySelectedRows = false)
		{
			// Set up
			if (selectedHatchCoverLoads == null) return;
			// includePartlySelectedRows switches from whole-row selection (with the current-row
			// fallback) to the cell-level test. The cell-level test also picks rows in which only
			// some editable cells are selected.
			List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();

			// Get selected hatch cover load dataGridView rows
			if (includePartlySelectedRows)
			{
				GetHatchCoverLoadDataGridViewRowsWhereCellsSelected(selectedRows);
			}
			else
			{
				GetSelectedHatchCoverLoadDataGridViewRows(selectedRows);
			}

			// Add selected rows to selectedHatchCoverLoads
			foreach (DataGridViewRow dataGridViewRow in selectedRows)
			{
				if (dataGridViewRow != null)
				{
					DataRowView dataRowView = dataGridViewRow.DataBoundItem as DataRowView;
					// Deleted and detached rows are skipped, so the list holds only rows whose
					// values can be read.
					if (dataRowView != null && dataRowView.Row != null && dataRowView.Row.RowState != DataRowState.Deleted && dataRowView.Row.RowState != DataRowState.Detached)
					{
						CHatchCoverLoad hatchCoverLoad = (CHatchCoverLoad)dataRowView.Row;
						selectedHatchCoverLoads.Add(hatchCoverLoad);
					}
				}
			}
		}

		protected void GetAllLoadsInHatchCoverGrid(List<CHatchCoverLoad> hatchCoverLoads)
		{
			// Collects every live hatch cover load bound to the grid, in display order, regardless
			// of selection.
			if (hatchCoverLoads == null) return;

			foreach (DataGridViewRow dataGridViewRow in dataGridViewHatchCoverLoads.Rows)
			{
				if (dataGridViewRow != null)
				{
					DataRowView dataRowView = dataGridViewRow.DataBoundItem as DataRowView;
					if (dataRowView != null && dataRowView.Row != null && dataRowView.Row.RowState != DataRowState.Deleted && dataRowView.Row.RowState != DataRowState.Detached)
					{
						CHatchCoverLoad hatchCoverLoad = (CHatchCoverLoad)dataRowView.Row;
						hatchCoverLoads.Add(hatchCoverLoad);
					}
				}
			}
		}

		protected void GetAllLoadsInContOnDeckGrid(List<CHatchCoverLoad> contOnDeckLoads)
		{
			// Fills the list from the container-on-deck grid, using the same row-state filter as
			// the hatch cover grid.
			if (contOnDeckLoads == null) return;

			foreach (object dataGridViewRowObj in dataGridViewContOnDeckLoads.Rows)
			{
				DataGridViewRow dataGridViewRow = (DataGridViewRow)dataGridViewRowObj;

				// The null-conditional and the as-cast together turn a null row, or a row without
				// a DataRowView, into null, and that row is then skipped.
				DataRowView dataRowView = dataGridViewRow?.DataBoundItem as DataRowView;
				if (dataRowView != null && dataRowView.Row != null && dataRowView.Row.RowState != DataRowState.Deleted && dataRowView.Row.RowState != DataRowState.Detached)
				{
					CHatchCoverLoad contOnDeckLoad = (CHatchCoverLoad)dataRowView.Row;
					contOnDeckLoads.Add(contOnDeckLoad);
				}
			}
		}

		// Get current hatch cover load
		public CHatchCoverLoad GetCurrentHatchCoverLoad()
		{
			CHatchCoverLoad hatchCoverLoad = null;
			// The null-conditional chain gives null when the grid, its current row or a
			// DataRowView is absent. The check below also returns null for deleted or detached
			// rows.
			DataRowView dataRowView = dataGridViewHatchCoverLoads?.CurrentRow?.DataBoundItem as DataRowView;

			if (dataRowView != null && dataRowView.Row != null && dataRowView.Row.RowState != DataRowState.Deleted && dataRowView.Row.RowState != DataRowState.Detached)
			{
				hatchCoverLoad = (CHatchCoverLoad)dataRowView.Row;
			}

			return hatchCoverLoad;
		}

		// select hatch cover load
		protected void SelectHatchCoverLoad(CHatchCoverLoad hatchCoverLoad)
		{
			// Adds the matching row to the existing selection. A load that is not shown in this
			// grid is ignored.
			if (hatchCoverLoad == null) return;

			DataGridViewRow dataGridViewRow = GetHatchCoverLoadDataGridViewRow(hatchCoverLoad);
			if (dataGridViewRow != null)
			{
				dataGridViewRow.Selected = true;
			}
		}

		// set hatch cover load row current
		protected void SetCurrentHatchCoverLoad(CHatchCoverLoad hatchCoverLoad)
		{
			if (hatchCoverLoad == null) return;

			// Moves the current cell to the first cell of the matching row, which makes it the row
			// GetCurrentHatchCoverLoad returns.
			DataGridViewRow dataGridViewRow = GetHatchCoverLoadDataGridViewRow(hatchCoverLoad);
			if (dataGridViewRow != null && dataGridViewRow.Cells.Count > 0)
			{
				dataGridViewHatchCoverLoads.CurrentCell = dataGridViewRow.Cells[0];
			}
		}

		// set hatch cover load id row current
		protected void SetCurrentHatchCoverLoad(string hatchCoverLoadId)
		{
			CompAndLoadsDS compAndLoadsDs = _ctrl.Ship.CompAndLoads.DataSet;
			if (compAndLoadsDs == null) return;

			// Scans the whole CHatchCoverLoadTable, skipping deleted, detached and null-ID rows.
			// The last row with a matching C_OID wins, and no match changes nothing.
			CHatchCoverLoad curHatchCoverLoad = null;
			foreach (CHatchCoverLoad cHatchCoverLoad in compAndLoadsDs.CHatchCoverLoadTable)
			{
				if (cHatchCoverLoad != null && cHatchCoverLoad.RowState != DataRowState.Deleted && cHatchCoverLoad.RowState != DataRowState.Detached)
				{
					if (!cHatchCoverLoad.IsC_OIDNull() && cHatchCoverLoad.C_OID == hatchCoverLoadId)
					{
						curHatchCoverLoad = cHatchCoverLoad;
					}
				}
			}

			if (curHatchCoverLoad != null)
			{
				SetCurrentHatchCoverLoad(curHatchCoverLoad);
			}
		}

		// set hatch cover load row cell current
		private void SetCurrentHatchCoverLoadCell(DataGridViewCell cell)
		{
			if (cell == null) return;

			// Guards the assignment so that only a cell found in one of this grid's rows becomes
			// current.
			bool foundCell = false;
			for (int ii = 0; ii < dataGridViewHatchCoverLoads.Rows.Count && !foundCell; ii++)
			{
				foundCell = dataGridViewHatchCoverLoads.Rows[ii].Cells.Contains(cell);
			}

			if (foundCell)
			{
				dataGridViewHatchCoverLoads.CurrentCell = cell;
			}
		}

		private DataGridViewRow GetHatchCoverLoadDataGridViewRow(CHatchCoverLoad hatchCoverLoad)
		{
			if (hatchCoverLoad == null) return null;

			DataGridViewRow dataGridViewRow = null;
			// Reference comparison of each bound DataRow with the given load. The scan stops at
			// the first match and returns null when none is found.
			for (int ii = 0; ii < dataGridViewHatchCoverLoads.Rows.Count && dataGridViewRow == null; ii++)
			{
				DataGridViewRow dataGridViewRowTemp = dataGridViewHatchCoverLoads.Rows[ii];
				if (dataGridViewRowTemp != null && dataGridViewRowTemp.DataBoundItem != null && ((DataRowView)dataGridViewRowTemp.DataBoundItem).Row == hatchCoverLoad)
				{
					dataGridViewRow = dataGridViewRowTemp;
				}
			}
			return dataGridViewRow;
		}
		#endregion

		#region Container On Deck Loads Data Grid View

		// Get selected container on deck load data grid view rows
		protected void GetSelectedContOnDeckLoadDataGridViewRows(List<DataGridViewRow> dataGridViewRows)
		{
			// Set up
			if (dataGridViewRows == null) return;

			// Whole-row selections first; if there are none, falls back to the current row alone.
			if (dataGridViewContOnDeckLoads.SelectedRows.Count > 0)
			{
				foreach (DataGridViewRow dataGridViewRow in dataGridViewContOnDeckLoads.SelectedRows)
				{
					dataGridViewRows.Add(dataGridViewRow);
				}
			}
			else if (dataGridViewContOnDeckLoads.CurrentRow != null)
			{
				dataGridViewRows.Add(dataGridViewContOnDeckLoads.CurrentRow);
			}
		}

		protected void GetContOnDeckLoadDataGridViewRowsWhereCellsSelected(List<DataGridViewRow> selectedRows)
		{
			// Same rule as the other grids: a row is included when a selected cell in it is
			// editable and its column is not marked non-multi-editable.
			if (selectedRows == null) return;

			List<DataGridViewColumn> uneditableColumns = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn column in dataGridViewContOnDeckLoads.Columns)
			{
				DataGridColumnDisableManager dgcdm = column.Tag as DataGridColumnDisableManager;
				if (dgcdm != null && !dgcdm.IsMultiEditable)
				{
					uneditableColumns.Add(column);
				}
			}

			foreach (DataGridViewRow dataGridViewRow in dataGridViewContOnDeckLoads.Rows)
			{
				if (dataGridViewRow != null)
				{
					bool foundSelectedCell = false;
					for (int ii = 0; ii < dataGridViewRow.Cells.Count && !foundSelectedCell; ii++)
					{
						DataGridViewCell cell = dataGridViewRow.Cells[ii];
						if (cell != null && !cell.ReadOnly && !uneditableColumns.Contains(cell.OwningColumn))
						{
							foundSelectedCell = cell.Selected;
						}
					}
					if (foundSelectedCell)
					{
						selectedRows.Add(dataGridViewRow);
					}
				}
			}
		}

		// Get selected container on deck loads
		protected void GetSelectedContOnDeckLoads(List<CHatchCoverLoad> selectedContOnDeckLoads, bool includePartlySelectedRows = false)
		{
			// Set up
			if (selectedContOnDeckLoads == null) return;
			// As with hatch cover loads, the flag chooses between the cell-level test and
			// whole-row selection with the current-row fallback. Either way, deleted and detached
			// rows are filtered out below.
			List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();

			// Get selected CHatchCoverLoads dataGridView rows
			if (includePartlySelectedRows)
			{
				GetContOnDeckLoadDataGridViewRowsWhereCellsSelected(selectedRows);
			}
			else
			{
				GetSelectedContOnDeckLoadDataGridViewRows(selectedRows);
			}

			// Add selected rows to selectedContOnDeckLoads
			foreach (DataGridViewRow dataGridViewRow in selectedRows)
			{
				if (dataGridViewRow != null)
				{
					DataRowView dataRowView = dataGridViewRow.DataBoundItem as DataRowView;
					if (dataRowView != null && dataRowView.Row != null && dataRowView.Row.RowState != DataRowState.Deleted && dataRowView.Row.RowState != DataRowState.Detached)
					{
						CHatchCoverLoad contOnDeckLoad = (CHatchCoverLoad)dataRowView.Row;
						selectedContOnDeckLoads.Add(contOnDeckLoad);
					}
				}
			}
		}

		protected void GetAllContOnDeckLoadsInGrid(List<CHatchCoverLoad> contOnDeckLoads)
		{
			// Unlike GetAllLoadsInContOnDeckGrid, this applies no row-state filter, so every bound
			// row is included whatever its state.
			if (contOnDeckLoads == null) return;

			foreach (DataGridViewRow dataGridViewRow in dataGridViewContOnDeckLoads.Rows)
			{
				if (dataGridViewRow != null)
				{
					DataRowView dataRowView = (DataRowView)dataGridViewRow.DataBoundItem;
					if (dataRowView != null && dataRowView.Row != null)
					{
						CHatchCoverLoad contOnDeckLoad = (CHatchCoverLoad)dataRowView.Row;
						contOnDeckLoads.Add(contOnDeckLoad);
					}
				}
			}
		}

		// Get current container on deck load
		public CHatchCoverLoad GetCurrentContOnDeckLoad()
		{
			// Returns the bound row of the current row without checking its row state, unlike
			// GetCurrentHatchCoverLoad.
			if (dataGridViewContOnDeckLoads.CurrentRow == null) return null;

			CHatchCoverLoad contOnDeckLoad = null;
			DataRowView dataRowView = (DataRowView)dataGridViewContOnDeckLoads.CurrentRow.DataBoundItem;

			if (dataRowView != null && dataRowView.Row != null)
			{
				contOnDeckLoad = (CHatchCoverLoad)dataRowView.Row;
			}

			return contOnDeckLoad;
		}

		// select container on deck load
		protected void SelectContOnDeckLoad(CHatchCoverLoad contOnDeckLoad) 
		{
			// Adds the matching row to the existing selection; a load not shown in this grid is
			// ignored.
			if (contOnDeckLoad == null) return;

			DataGridViewRow dataGridViewRow = GetContOnDeckLoadDataGridViewRow(contOnDeckLoad);
			if (dataGridViewRow != null)
			{
				dataGridViewRow.Selected = true;
			}
		}

		// set container on deck load row current
		protected void SetCurrentContOnDeckLoad(CHatchCoverLoad contOnDeckLoad)
		{
			if (contOnDeckLoad == null) return;

			// The first cell is made current only when the load is bound to this grid and the row
			// has at least one cell.
			DataGridViewRow dataGridViewRow = GetContOnDeckLoadDataGridViewRow(contOnDeckLoad);
			if (dataGridViewRow != null && dataGridViewRow.Cells.Count > 0)
			{
				dataGridViewContOnDeckLoads.CurrentCell = dataGridViewRow.Cells[0];
			}
		}

		// set cont on deck load id row current
		protected void SetCurrentContOnDeckLoad(string contOnDeckLoadId)
		{
			CompAndLoadsDS compAndLoadsDs = _ctrl.Ship.CompAndLoads.DataSet;
			if (compAndLoadsDs == null) return;

			CHatchCoverLoad curContOnDeckLoad = null;
			// The ID is looked up in CHatchCoverLoadTable, the same table used for hatch cover
			// loads. The match becomes current only if its row is shown in the container-on-deck
			// grid; otherwise nothing happens.
			foreach (CHatchCoverLoad cContOnDeckLoad in compAndLoadsDs.CHatchCoverLoadTable)
			{
				if (cContOnDeckLoad != null && cContOnDeckLoad.RowState != DataRowState.Deleted && cContOnDeckLoad.RowState != DataRowState.Detached)
				{
					if (!cContOnDeckLoad.IsC_OIDNull() && cContOnDeckLoad.C_OID == contOnDeckLoadId)
					{
						curContOnDeckLoad = cContOnDeckLoad;
					}
				}
			}

			if (curContOnDeckLoad != null)
			{
				SetCurrentContOnDeckLoad(curContOnDeckLoad);
			}
		}

		// set container on deck load row cell current
		private void SetCurrentContOnDeckLoadCell(DataGridViewCell cell)
		{
			if (cell == null) return;

			// The cell must belong to a row of this grid before it is made current; any other cell
			// is ignored.
			bool foundCell = false;
			for (int ii = 0; ii < dataGridViewContOnDeckLoads.Rows.Count && !foundCell; ii++)
			{
				foundCell = dataGridViewContOnDeckLoads.Rows[ii].Cells.Contains(cell);
			}

			if (foundCell)
			{
				dataGridViewContOnDeckLoads.CurrentCell = cell;
			}
		}

		private DataGridViewRow GetContOnDeckLoadDataGridViewRow(CHatchCoverLoad contOnDeckLoad)
		{
			if (contOnDeckLoad == null) return null;

			DataGridViewRow dataGridViewRow = null;
			// Same first-match scan by reference as the other grids. It returns null when the load
			// is not bound here.
			for (int ii = 0; ii < dataGridViewContOnDeckLoads.Rows.Count && dataGridViewRow == null; ii++)
			{
				DataGridViewRow dataGridViewRowTemp = dataGridViewContOnDeckLoads.Rows[ii];
				if (dataGridViewRowTemp != null && dataGridViewRowTemp.DataBoundItem != null && ((DataRowView)dataGridViewRowTemp.DataBoundItem).Row == contOnDeckLoad)
				{
					dataGridViewRow = dataGridViewRowTemp;
				}
			}
			return dataGridViewRow;
		}

		#endregion

		#region Deck Loads Data Grid View

		// Get selected deck load data grid view rows
		protected void GetSelectedDeckLoadDataGridViewRows(List<DataGridViewRow> dataGridViewRows)
		{
			// Set up
			if (dataGridViewRows == null) return;

			// Whole-row selections take priority over the current row, as in the other grids.
			if (dataGridViewDeckLoads.SelectedRows.Count > 0)
			{
				foreach (DataGridViewRow dataGridViewRow in dataGridViewDeckLoads.SelectedRows)
				{
					dataGridViewRows.Add(dataGridViewRow);
				}
			}
			else if (dataGridViewDeckLoads.CurrentRow != null)
			{
				dataGridViewRows.Add(dataGridViewDeckLoads.CurrentRow);
			}
		}

		protected void GetDeckLoadDataGridViewRowsWhereCellsSelected(List<DataGridViewRow> selectedRows)
		{
			// Collects deck load rows with at least one selected cell that is editable and not in
			// a column marked non-multi-editable. Rows are appended to the caller's list.
			if (selectedRows == null) return;

			List<DataGridViewColumn> uneditableColumns = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn column in dataGridViewDeckLoads.Columns)
			{
				DataGridColumnDisableManager dgcdm = column.Tag as DataGridColumnDisableManager;
				if (dgcdm != null && !dgcdm.IsMultiEditable)
				{
					uneditableColumns.Add(column);
				}
			}

			foreach (DataGridViewRow dataGridViewRow in dataGridViewDeckLoads.Rows)
			{
				if (dataGridViewRow != null)
				{
					bool foundSelectedCell = false;
					for (int ii = 0; ii < dataGridViewRow.Cells.Count && !foundSelectedCell; ii++)
					{
						DataGridViewCell cell = dataGridViewRow.Cells[ii];
						if (cell != null && !cell.ReadOnly && !uneditableColumns.Contains(cell.OwningColumn))
						{
							foundSelectedCell = cell.Selected;
						}
					}
					if (foundSelectedCell)
					{
						selectedRows.Add(dataGridViewRow);
					}
				}
			}
		}

		#endregion
	}
}
