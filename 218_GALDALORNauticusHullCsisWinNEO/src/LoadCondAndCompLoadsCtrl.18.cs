/*
 * Supplies helpers for a Windows Forms control whose grids edit loading conditions and the
 * compartment, hatch cover, container-on-deck, deck, wheel, point, crane and acceleration loads
 * tied to them. Compartments are found by scanning the compartment table of the ship's
 * CompAndLoads data set and matching a string id taken from each compartment's first cell, or from
 * the compartment itself. UpdateDataTables is the refresh path: it calls StopUpdate to mute grid,
 * selection and button handlers, saves each grid's current row, cell and selection, clears and
 * restores them, and then calls ContinueUpdate. ContinueUpdate turns the handlers back on and
 * recomputes cell enabling, buttons and view selections. The remaining methods choose the visible
 * load panel, report grid format errors, refresh rule-category messages and scale grids and tool
 * strips for larger fonts.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
	{
		#region Protected Methods

		/// <summary>
		/// Does a linear scan and returns the first live compartment whose cell-based id equals the
		/// given string, or null when the data set is missing or nothing matches. Detached and
		/// Deleted rows are skipped because their column values cannot be read reliably.
		/// </summary>
		protected CCompartment GetCompartment(string cellCompartmentId)
		{
			CompAndLoadsDS dataSet = _ctrl.Ship.CompAndLoads.DataSet;
			if (dataSet == null)
			{
				return null;
			}
			
			CCompartment findComp = null;
			// The loop condition stops the scan as soon as findComp is set, so the first match
			// wins even if two compartments produce the same id.
			for (int indexComp = 0; indexComp < dataSet.CCompartmentTable.Count && findComp == null; indexComp++)
			{
				CCompartment comp = dataSet.CCompartmentTable[indexComp];
				if (comp != null && comp.RowState != DataRowState.Detached && comp.RowState != DataRowState.Deleted &&
					GetCellCompartmentId(comp) == cellCompartmentId)
				{
					findComp = comp;
				}
			}
			
			return findComp;
		}

		/// <summary>
		/// Fills the caller's list with top-level compartments, meaning those whose parent OID is
		/// null or empty. The list is cleared only after the data set is known to exist, so an
		/// early return leaves its previous contents untouched.
		/// </summary>
		private void GetCompartmentsAll(List<CCompartment> compartments)
		{
			if (compartments == null)
			{
				return;
			}
			
			CompAndLoadsDS dataSet = _ctrl.Ship.CompAndLoads.DataSet;
			if (dataSet == null)
			{
				return;
			}

			compartments.Clear();
			
			// Select() with no filter returns every row in the table, so child compartments are
			// filtered out by the parent test below rather than by the query.
			foreach (CCompartment comp in dataSet.CCompartmentTable.Select())
			{
				//Get all top compartments
				if (comp.IsmCompParentC_OIDNull() == true || comp.mCompParentC_OID == string.Empty)
				{
					// In a symmetric model only one side is listed. A starboard-side compartment
					// is still listed when it was entered by the user and has no cells.
					if (_ctrl.IsSymmetricModel == true)
					{
						if (_ctrl.IsStarboardSideCompartment(comp) == false)
						{
							compartments.Add(comp);
						}
						else
						{
							//Add port side compartment even if in centerline
							if (comp.mDataFromUser == true && comp.GetCCellRows().Length == 0)
							{
								compartments.Add(comp);
							}
						}
					}
					else
					{
						compartments.Add(comp);
					}
				}
			}
		}

		/// <summary>
		/// Appends, without clearing first, the compartments whose ids the cross-section view
		/// reports as selected. Ids that match no live compartment are ignored.
		/// </summary>
		protected virtual void GetCompartmentsSelectedInTankPlan(List<CCompartment> compartments)
		{
			if (compartments == null)
			{
				return;
			}
			
			if (_ctrl == null)
			{
				return;
			}
			
			List<string> compartmentIds = _ctrl.CrossSectionComponent.Commands.GetSelectedCompartmentIDs();
			if (compartmentIds != null && compartmentIds.Count > 0)
			{
				foreach (string cellCompartmentId in compartmentIds)
				{
					CCompartment comp = GetCompartment(cellCompartmentId);
					if (comp != null)
					{
						if (_ctrl.IsSymmetricModel == true)
						{
							// The bounding box comes back through the ref arguments. Only y2, the
							// upper transverse bound, decides the side: a value above 100 counts
							// as the listed side of a symmetric model.
							double x1 = 0, x2 = 0, y1 = 0, y2 = 0, z1 = 0, z2 = 0;
							CommonCommand_PrescriptiveLoads.GetCSISCompartmentBoundingBox(comp, ref x1, ref x2, ref y1, ref y2, ref z1, ref z2);
							if (y2 > 100)
							{
								compartments.Add(comp);
							}
							else
							{
								//Add port side compartment even if in centerline
								if (comp.mDataFromUser == true && comp.GetCCellRows().Length == 0)
								{
									compartments.Add(comp);
								}
							}
						}
						else
						{
							compartments.Add(comp);
						}
					}
				}
			}
		}

		/// <summary>
		/// Appends the compartment of each compartment load in the current loading condition.
		/// Nothing is added when there is no current condition or its row is detached or deleted.
		/// There is no de-duplication, so a compartment referenced by two loads is added twice.
		/// </summary>
		protected void GetCompartmentsFromCurrentLoadingCondition(List<CCompartment> compartments)
		{
			if (compartments == null)
			{
				return;
			}
			
			if (_currentLoadCondition == null ||
				_currentLoadCondition.RowState == DataRowState.Detached ||
				_currentLoadCondition.RowState == DataRowState.Deleted)
			{
				return;
			}
			
			CCompLoad[] compLoads = _currentLoadCondition.GetCCompLoadRows();
			if (compLoads == null || compLoads.Length == 0)
			{
				return;
			}
			
			foreach (CCompLoad compLoad in compLoads)
			{
				CCompartment comp = GetCompartment(compLoad);
				if (comp != null)
				{
					compartments.Add(comp);
				}
			}
		}

		/// <summary>
		/// Builds the id used to match a compartment with the tank plan selection. The first cell's
		/// CCompartment_Id is used when present; otherwise the compartment's own CCompartment_Id is
		/// used. For example, a compartment whose first cell holds id 7 yields "7" whatever its own
		/// id is. The result is "" for a null compartment or when neither id is set.
		/// </summary>
		private static string GetCellCompartmentId(CCompartment comp)
		{
			if (comp == null)
			{
				return "";
			}

			string compId = "";
			GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCellRow[] cellRows = comp.GetCCellRows();
			if (cellRows != null && cellRows.Length > 0)
			{
				GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCellRow cellRow = cellRows[0];
				if (cellRow != null && cellRow.IsCCompartment_IdNull() == false)
				{
					compId = cellRow.CCompartment_Id.ToString();
				}
			}

			// IsNull by column name is checked first because reading the typed CCompartment_Id
			// property of a null column throws.
			if (compId == "" && comp.IsNull("CCompartment_Id") == false)
			{
				compId = comp.CCompartment_Id.ToString();
			}

			return compId;
		}

		/// <summary>
		/// Resolves the load to its compartment first, so an unresolved compartment also yields ""
		/// through the null check in the static overload.
		/// </summary>
		private string GetCellCompartmentId(CCompLoad compLoad)
		{
			if (compLoad == null)
			{
				return "";
			}

			return GetCellCompartmentId(GetCompartment(compLoad));
		}

		/// <summary>
		/// Turns off every handler and sync flag so programmatic changes to grids and combo boxes
		/// do not trigger cascading updates. Each call must be paired with ContinueUpdate, which is
		/// the only method shown that sets the flags back to true.
		/// </summary>
		protected void StopUpdate()
		{
			_updateCellEnabling = false;
			_updateTankPlanSelection = false;
			_updateHatchCoverViewSelection = false;
			_updateContOnDeckViewSelection = false;
			_updateButtons = false;
			_processComboBoxSelectedIndexChanged = false;
			_processCellValueChanged = false;
		}

		/// <summary>
		/// The flags are restored before the Update calls below, otherwise those calls would
		/// themselves be muted. After that, cell enabling is recomputed for each grid, then tool
		/// strip buttons, then the tank plan, hatch cover and container-on-deck views are re-synced
		/// from the grid selections.
		/// </summary>
		protected void ContinueUpdate()
		{
			_updateCellEnabling = true;
			_updateTankPlanSelection = true;
			_updateHatchCoverViewSelection = true;
			_updateContOnDeckViewSelection = true;
			_updateButtons = true;
			_processComboBoxSelectedIndexChanged = true;
			_processCellValueChanged = true;
			
			UpdateLoadCondGridCellsEnablingDisabling();

			UpdateCompLoadGridCellsEnablingDisabling();

			UpdateHatchCoverLoadsGridCellsEnablingDisabling();
			
			UpdateContOnDeckLoadsGridCellsEnablingDisabling();

			UpdateDeckLoadsGridCellsEnablingDisabling();

			UpdateWheelLoadsGridCellsEnablingDisabling();

			UpdateDynamicSeaPressureGridCellsEnablingDisabling();

			UpdatePointLoadsGridCellsEnablingDisabling();

			UpdateCraneLoadsGridCellsEnablingDisabling();

			UpdateLoadingConditionsButtons();
			UpdateCompartmentLoadsButtons();
			UpdateHatchCoverLoadsButtons();
			UpdateContOnDeckLoadsButtons();
			UpdateDeckLoadsButtons();
			UpdateWheelLoadsButtons();
			UpdateAccelerationsButtons();
			UpdateDynamicPressureButtons();
			UpdatePointLoadsButtons();
			UpdateCraneLoadsButtons();

			UpdateTankPlanSelectionFromGrid();
			UpdateHatchCoverViewSelectionFromGrid();
			UpdateContOnDeckViewSelectionFromGrid();

			// Subscribers are notified last, once grids and views are consistent, and only when a
			// current loading condition exists.
			if (LoadingConditionChanged != null && _currentLoadCondition != null)
			{
				LoadingConditionChanged(_currentLoadCondition);
			}
		}

		/// <summary>
		/// Rebuilds grid state after the underlying tables change while keeping the user's
		/// position. It returns before StopUpdate if any grid has not been created, so the update
		/// flags are then left as they were.
		/// </summary>
		public void UpdateDataTables()
		{
			if (dataGridViewLoadingConditions == null)
			{
				return;
			}
			if (dataGridViewCompartmentLoads == null)
			{
				return;
			}
			if (dataGridViewHatchCoverLoads == null)
			{
				return;
			}
			if (dataGridViewContOnDeckLoads == null)
			{
				return;
			}
			if (dataGridViewDeckLoads == null)
			{
				return;
			}
			if (dataGridViewWheelLoads == null)
			{
				return;
			}
			if (dataGridViewPointLoads == null)
			{
				return;
			}
			if (dataGridViewCraneLoads == null)
			{
				return;
			}
			if (dataGridViewAccelerations == null)
			{
				return;
			}

			StopUpdate();

			//
			// Save currencies and cursor positions
			//

			CLoadCondition currentLoadingCondition = GetCurrentLoadingCondition();
			List<CLoadCondition> selectedLoadingConditions = new List<CLoadCondition>();
			GetSelectedLoadingConditions(selectedLoadingConditions);
			// A lone selected item while the current row itself is not selected is treated as no
			// selection and dropped. This keeps the restore step below from selecting a row the
			// user had not selected. The same rule is applied to each grid that follows.
			if (selectedLoadingConditions.Count == 1 &&
				dataGridViewLoadingConditions.CurrentRow != null &&
				dataGridViewLoadingConditions.CurrentRow.Selected == false)
			{
				selectedLoadingConditions.Clear();
			}
			DataGridViewCell currentLoadingConditionCell = dataGridViewLoadingConditions.CurrentCell;

			CCompLoad currentCompartmentLoad = GetCurrentCompartmentLoad();
			List<CCompLoad> selectedCompartmentLoads = new List<CCompLoad>();
			GetSelectedCompartmentLoads(selectedCompartmentLoads);
			if (selectedCompartmentLoads.Count == 1 &&
				dataGridViewCompartmentLoads.CurrentRow != null &&
				dataGridViewCompartmentLoads.CurrentRow.Selected == false)
			{
				selectedCompartmentLoads.Clear();
			}
			DataGridViewCell currentCompartmentLoadCell = dataGridViewCompartmentLoads.CurrentCell;
			
			CHatchCoverLoad currentHatchCoverLoad = GetCurrentHatchCoverLoad();
			List<CHatchCoverLoad> selectedHatchCoverLoads = new List<CHatchCoverLoad>();
			// The false argument is passed unchanged to the getter and is mirrored for
			// container-on-deck loads below.
			GetSelectedHatchCoverLoads(selectedHatchCoverLoads, false);
			if (selectedHatchCoverLoads.Count == 1 &&
				dataGridViewHatchCoverLoads.CurrentRow != null &&
				dataGridViewHatchCoverLoads.CurrentRow.Selected == false)
			{
				selectedHatchCoverLoads.Clear();
			}
			DataGridViewCell currentHatchCoverLoadCell = dataGridViewHatchCoverLoads.CurrentCell;
			
			CHatchCoverLoad currentContOnDeckLoad = GetCurrentContOnDeckLoad();
			List<CHatchCoverLoad> selectedContOnDeckLoads = new List<CHatchCoverLoad>();
			GetSelectedContOnDeckLoads(selectedContOnDeckLoads, false);
			if (selectedContOnDeckLoads.Count == 1 &&
				dataGridViewContOnDeckLoads.CurrentRow != null &&
				dataGridViewContOnDeckLoads.CurrentRow.Selected == false)
			{
				selectedContOnDeckLoads.Clear();
			}
			DataGridViewCell currentContOnDeckLoadCell = dataGridViewContOnDeckLoads.CurrentCell;
			
			CDistributedLoadRow currentDeckLoad = GetCurrentDeckLoad();
			List<CDistributedLoadRow> selectedDeckLoads = new List<CDistributedLoadRow>();
			GetSelectedDeckLoads(selectedDeckLoads);
			if (selectedDeckLoads.Count == 1 &&
				dataGridViewDeckLoads.CurrentRow != null &&
				dataGridViewDeckLoads.CurrentRow.Selected == false)
			{
				selectedDeckLoads.Clear();
			}
			DataGridViewCell currentDeckLoadCell = dataGridViewDeckLoads.CurrentCell;
			
			CWheelLoadRow currentWheelLoad = GetCurrentWheelLoad();
			List<CWheelLoadRow> selectedWheelLoads = new List<CWheelLoadRow>();
			GetSelectedWheelLoads(selectedWheelLoads);
			if (selectedWheelLoads.Count == 1 &&
				dataGridViewWheelLoads.CurrentRow != null &&
				dataGridViewWheelLoads.CurrentRow.Selected == false)
			{
				selectedWheelLoads.Clear();
			}
			DataGridViewCell currentWheelLoadCell = dataGridViewWheelLoads.CurrentCell;
			
			PointLoadProxy currentPointLoad = GetCurrentPointLoad();
			List<PointLoadProxy> selectedPointLoads = new List<PointLoadProxy>();
			GetSelectedPointLoads(selectedPointLoads);
			if (selectedPointLoads.Count == 1 &&
				dataGridViewPointLoads.CurrentRow != null &&
				dataGridViewPointLoads.CurrentRow.Selected == false)
			{
				selectedPointLoads.Clear();
			}
			DataGridViewCell currentPointLoadCell = dataGridViewPointLoads.CurrentCell;
			
			CCraneLoadsRow currentCraneLoad = GetCurrentCraneLoad();
			List<CCraneLoadsRow> selectedCraneLoads = new List<CCraneLoadsRow>();
			GetSelectedCraneLoads(selectedCraneLoads);
			if (selectedCraneLoads.Count == 1 &&
				dataGridViewCraneLoads.CurrentRow != null &&
				dataGridViewCraneLoads.CurrentRow.Selected == false)
			{
				selectedCraneLoads.Clear();
			}
			DataGridViewCell currentCraneLoadCell = dataGridViewCraneLoads.CurrentCell;
			
			// The accelerations grid only keeps its current cell; it has no row or selection state
			// to save.
			DataGridViewCell currentAccelerationsCell = dataGridViewAccelerations.CurrentCell;
			
			//
			// Clean currencies
			//
			
			try
			{
				// Setting CurrentCell to null makes each grid commit or leave its current cell
				// before the positions are restored.
				dataGridViewLoadingConditions.CurrentCell = null;
				dataGridViewCompartmentLoads.CurrentCell = null;
				dataGridViewHatchCoverLoads.CurrentCell = null;
				dataGridViewContOnDeckLoads.CurrentCell = null;
				dataGridViewDeckLoads.CurrentCell = null;
				dataGridViewWheelLoads.CurrentCell = null;
				dataGridViewPointLoads.CurrentCell = null;
				dataGridViewCraneLoads.CurrentCell = null;
				dataGridViewAccelerations.CurrentCell = null;
			}
			catch (Exception)
			{
				// Clearing CurrentCell throws while a cell is in edit mode; the refresh is then
				// abandoned after the update flags are turned back on.
				ContinueUpdate();
				return; //the remove current cell will throw exception while cell editing
			}

			//
			// Restore currencies and cursor positions
			//

			SetCurrentLoadingCondition(currentLoadingCondition);
			SetCurrentLoadingConditionCell(currentLoadingConditionCell);
			foreach (CLoadCondition loadCond in selectedLoadingConditions)
			{
				SelectLoadingCondition(loadCond);
			}

			SetCurrentCompartmentLoad(currentCompartmentLoad);
            SetCurrentCompartmentLoadCell(currentCompartmentLoadCell);
			foreach (CCompLoad compLoad in selectedCompartmentLoads)
			{
				SelectCompartmentLoad(compLoad);
			}
			
			SetCurrentHatchCoverLoad(currentHatchCoverLoad);
			SetCurrentHatchCoverLoadCell(currentHatchCoverLoadCell);
			foreach (CHatchCoverLoad hclRow in selectedHatchCoverLoads)
			{
				SelectHatchCoverLoad(hclRow);
			}

			SetCurrentContOnDeckLoad(currentContOnDeckLoad);
			SetCurrentContOnDeckLoadCell(currentContOnDeckLoadCell);
			foreach (CHatchCoverLoad coodlRow in selectedContOnDeckLoads)
			{
				SelectContOnDeckLoad(coodlRow);
			}

			SetCurrentDeckLoad(currentDeckLoad);
			SetCurrentDeckLoadCell(currentDeckLoadCell);
			foreach (CDistributedLoadRow dlRow in selectedDeckLoads)
			{
				SelectDeckLoad(dlRow);
			}

			SetCurrentWheelLoad(currentWheelLoad);
			SetCurrentWheelLoadCell(currentWheelLoadCell);
			foreach (CWheelLoadRow wlRow in selectedWheelLoads)
			{
				SelectWheelLoad(wlRow);
			}

			SetCurrentPointLoad(currentPointLoad);
			SetCurrentPointLoadCell(currentPointLoadCell);
			foreach (PointLoadProxy plRow in selectedPointLoads)
			{
				SelectPointLoad(plRow);
			}

			SetCurrentCraneLoad(currentCraneLoad);
			SetCurrentCraneLoadCell(currentCraneLoadCell);
			foreach (CCraneLoadsRow craneRow in selectedCraneLoads)
			{
				SelectCraneLoad(craneRow);
			}

			if (currentAccelerationsCell != null)
			{
				dataGridViewAccelerations.CurrentCell = currentAccelerationsCell;
			}

			// The fatigue fields are refreshed while updates are still stopped, so their changes
			// do not fire the muted handlers.
			UpdateFatigueDesignLife();
			UpdateFractionTimeAtSea();
			UpdateFatigueTrading(false);
			UpdateFatigueAge();

			//
			// Initialize button states
			//
			ContinueUpdate();
		}

		/// <summary>
		/// Only the loading condition and compartment load grids and the two load tool strips are
		/// affected; the other grids keep their own tooltip setting.
		/// </summary>
		public void ShowToolTips(bool show)
		{
			dataGridViewLoadingConditions.ShowCellToolTips = show;
			dataGridViewCompartmentLoads.ShowCellToolTips = show;
			toolStripLC.ShowItemToolTips = show;
			toolStripCL.ShowItemToolTips = show;
		}
		
		/// <summary>
		/// Shows only the panel for the first checked tool strip button, in the order tested below,
		/// and docks it to fill the area. The crane load panel is always hidden first. If no button
		/// is checked, the other panels keep their previous visibility.
		/// </summary>
		protected virtual void UpdateVisiblePanels()
		{
			panelCraneLoads.Visible = false;
			if (toolStripCLCompartmentLoads.Checked)
			{
				panelDynamicSeaPressure.Visible = false;
				panelAccelerations.Visible = false;
				panelWheelLoads.Visible = false;
				panelDeckLoads.Visible = false;
				panelHatchCoverLoads.Visible = false;
				panelContOnDeckLoads.Visible = false;
				panelPointLoads.Visible = false;
				panelCompartmentLoads.Visible = true;
				panelCompartmentLoads.Dock = DockStyle.Fill;
			}
			else if (toolStripCLHatchCoverLoads.Checked)
			{
				panelDynamicSeaPressure.Visible = false;
				panelAccelerations.Visible = false;
				panelWheelLoads.Visible = false;
				panelDeckLoads.Visible = false;
				panelHatchCoverLoads.Visible = true;
				panelContOnDeckLoads.Visible = false;
				panelPointLoads.Visible = false;
				panelCompartmentLoads.Visible = false;
				panelHatchCoverLoads.Dock = DockStyle.Fill;
			}
			else if (toolStripCLContOnDeckLoads.Checked)
			{
				panelDynamicSeaPressure.Visible = false;
				panelAccelerations.Visible = false;
				panelWheelLoads.Visible = false;
				panelDeckLoads.Visible = false;
				panelHatchCoverLoads.Visible = false;
				panelContOnDeckLoads.Visible = true;
				panelPointLoads.Visible = false;
				panelCompartmentLoads.Visible = false;
				panelContOnDeckLoads.Dock = DockStyle.Fill;
			}
			else if (toolStripCLDeckLoads.Checked)
			{
				panelDynamicSeaPressure.Visible = false;
				panelAccelerations.Visible = false;
				panelWheelLoads.Visible = false;
				panelDeckLoads.Visible = true;
				panelHatchCoverLoads.Visible = false;
				panelContOnDeckLoads.Visible = false;
				panelPointLoads.Visible = false;
				panelCompartmentLoads.Visible = false;
				panelDeckLoads.Dock = DockStyle.Fill;
			}
			else if (toolStripCLWheelLoads.Checked)
			{
				panelDynamicSeaPressure.Visible = false;
				panelAccelerations.Visible = false;
				panelWheelLoads.Visible = true;
				panelDeckLoads.Visible = false;
				panelHatchCoverLoads.Visible = false;
				panelContOnDeckLoads.Visible = false;
				panelPointLoads.Visible = false;
				panelCompartmentLoads.Visible = false;
				panelWheelLoads.Dock = DockStyle.Fill;
			}
			else if (toolStripCLPointLoads.Checked)
			{
				panelDynamicSeaPressure.Visible = false;
				panelAccelerations.Visible = false;
				panelWheelLoads.Visible = false;
				panelDeckLoads.Visible = false;
				panelHatchCoverLoads.Visible = false;
				panelContOnDeckLoads.Visible = false;
				panelPointLoads.Visible = true;
				panelCompartmentLoads.Visible = false;
				panelPointLoads.Dock = DockStyle.Fill;
			}
			else if (toolStripCLAccelerations.Checked)
			{
				panelDynamicSeaPressure.Visible = false;
				panelAccelerations.Visible = true;
				panelWheelLoads.Visible = false;
				panelDeckLoads.Visible = false;
				panelHatchCoverLoads.Visible = false;
				panelContOnDeckLoads.Visible = false;
				panelPointLoads.Visible = false;
				panelCompartmentLoads.Visible = false;
				panelAccelerations.Dock = DockStyle.Fill;
			}
			else if (toolStripCLDynamicSeaPressure.Checked)
			{
				panelDynamicSeaPressure.Visible = true;
				panelAccelerations.Visible = false;
				panelWheelLoads.Visible = false;
				panelDeckLoads.Visible = false;
				panelHatchCoverLoads.Visible = false;
				panelContOnDeckLoads.Visible = false;
				panelPointLoads.Visible = false;
				panelCompartmentLoads.Visible = false;
				panelDynamicSeaPressure.Dock = DockStyle.Fill;
			}
		}

		/// <summary>
		/// Builds the text of a DataError dialog for a cell whose input could not be parsed. For
		/// example, header "Draft\n[m]" with RowIndex 2 gives "Input error in column 'Draft [m]'
		/// row 3". The row number is 1-based, and the numeric hint is added only for double or int
		/// columns.
		/// </summary>
		protected void ShowFormatErrorMessage(DataGridView dataGridView, DataGridViewDataErrorEventArgs e)
		{
			if (dataGridView == null)
			{
				return;
			}
			if (e == null)
			{
				return;
			}
			
			string columnName = dataGridView.Columns[e.ColumnIndex].HeaderText;
			columnName = columnName.Replace("\n", " ");
			
			string errorMessage = "Input error in column '" + columnName + "' row " + (e.RowIndex + 1).ToString();
			errorMessage += "\nInput is not of the correct format.";
			
			if (dataGridView.Columns[e.ColumnIndex].ValueType.Equals(typeof(double)) ||
				dataGridView.Columns[e.ColumnIndex].ValueType.Equals(typeof(int)))
			{
				errorMessage += "\nMust be a numeric value.";
			}
			
			MessageBox.Show(this, errorMessage, "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// For the fatigue FPSO and FSO categories, the fraction-of-operation and past-operation
		/// messages are refreshed only when IsFatigue is set. The no-compartment-load and
		/// unique-name messages are then refreshed for the current load condition type through the
		/// rule command for the category. Any other category gets no messages.
		/// </summary>
		public void UpdateMessages(bool show)
		{
			if (IsFatigue)
			{
                switch (_ctrl.RuleCategory)
                {
                    case (int)CommonRuleCategory.FatigueFPSO:
                    case (int) CommonRuleCategory.FatigueFSO:
                        this.MelvenixRv5Command.UpdateFatigueFractionOfOperationMessages(show);
                        this.MelvenixRv5Command.UpdateFatiguePastOperationLoadingConditionsMessage(show);
                        break;
                }
            }

			switch (_ctrl.RuleCategory)
			{
				case (int)CommonRuleCategory.HullStrength:
					this.HsrCommand.UpdateNoCompartmentLoadsMessages(_loadConditionType, show);
					this.HsrCommand.UpdateLoadingConditionsUniqueNameMessages(_loadConditionType, show);
					break;
				case (int)CommonRuleCategory.FatigueFPSO:
                case (int)CommonRuleCategory.FatigueFSO:
					this.MelvenixRv5Command.UpdateNoCompartmentLoadsMessages(_loadConditionType, show);
					this.MelvenixRv5Command.UpdateLoadingConditionsUniqueNameMessages(_loadConditionType, show);
					break;
			}
		}

		/// <summary>
		/// Returns null, rather than letting the indexer throw, when the grid is null or has no
		/// column with that name.
		/// </summary>
		protected static DataGridViewColumn GetDataGridViewColumn(DataGridView dataGridView, string columnName)
		{
			if (dataGridView == null)
			{
				return null;
			}
			
			DataGridViewColumn dataGridViewColumn = null;
			if (dataGridView.Columns.Contains(columnName))
			{
				dataGridViewColumn = dataGridView.Columns[columnName];
			}
			
			return dataGridViewColumn;
		}

		protected static void InitializeRowsHeightAndColumnsWidth(DataGridView dataGridView)
		{
			if (dataGridView == null)
			{
				return;
			}
			
			// The factor is the height of a fixed 8.25-point font divided by 13, and sizes are
			// only ever scaled up. For example, a height of 15 gives about 1.154, so a 22-pixel
			// row becomes 25 after the int cast truncates. A factor of 1 or less leaves the grid
			// unchanged.
			double zoomFactor = new Font("Microsoft Sans Serif", 8.25f).Height / 13.0D;
			if (zoomFactor > 1)
			{
				dataGridView.RowTemplate.Height = (int) (dataGridView.RowTemplate.Height * zoomFactor);

				foreach (DataGridViewColumn clmn in dataGridView.Columns)
				{
					clmn.Width = (int) (clmn.Width * zoomFactor);
				}
			}
		}

		/// <summary>
		/// Uses the same font-based factor as the grid scaling and likewise only enlarges.
		/// </summary>
		protected static void InitializeToolStripWidth(ToolStrip toolStrip)
		{
			if (toolStrip == null)
			{
				return;
			}
			
			double zoomFactor = new Font("Microsoft Sans Serif", 8.25f).Height / 13.0D;
			if (zoomFactor > 1)
			{
				toolStrip.Width = (int) (toolStrip.Width * zoomFactor);

				foreach (ToolStripItem item in toolStrip.Items)
				{
					// Every item is given the strip's full new width, while only its height is
					// scaled by the factor.
					item.Width = toolStrip.Width;
					item.Height = (int)(item.Height * zoomFactor);
				}
			}
		}

		/// <summary>
		/// Applies only to the FSO fatigue category. Age at conversion plus fatigue design life is
		/// rounded half away from zero, so 12.5 + 20 = 32.5 is shown as 33. Invariant culture keeps
		/// the decimal separator a point under any locale.
		/// </summary>
		private void UpdateTotalFatigueLife()
		{
			if (_ctrl.RuleCategory != (int)CommonRuleCategory.FatigueFSO)
				return;

			var life = Math.Round(this.MelvenixRv5Command.GetAgeAtConversion() + this.MelvenixRv5Command.GetFatigueDesignLife(), MidpointRounding.AwayFromZero);

			toolStripLCTextTotFatLife.Text = life.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		#endregion Methods

	}
}
