/*
 * Handles the alignment tool's operating-condition grid and several toolbar actions: propeller and
 * tooltip display toggles, bearing offset reference switching, renaming, and the whirling/axial
 * frequency step. Reordering conditions works by rewriting the Index values on the list from
 * GetOperatingConditionsWithIndex, rebinding the grid to a fresh read, reselecting the moved row,
 * then calling UpdateOcButtonState and GeometryChangedAction. The two offset-reference handlers
 * share the model flag UseShaftCenterAsBearingVerticalOffsetRef, which
 * UpdateBearingOffsetReferenceButtonStatus mirrors onto the pair of buttons.
 */
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.Win.Controls;
using System;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
	public partial class AlignmentTool : NMCPCalculationToolBase, IDataModelManager
	{
		private void showPropellerMenuButton_Click(object sender, EventArgs e)
		{
			_showPropeller = !_showPropeller;
			showPropellerMenuButton.Text = _showPropeller ? "Hide" : "Show";
			showPropellerMenuButton.ToolTipText = _showPropeller ? "Hide Propeller" : "Show Propeller";
			// Checked is the inverse of the flag, so the button shows pressed while the propeller
			// is hidden.
			showPropellerMenuButton.Checked = !_showPropeller;
			// Rebuilds the graphic from the data model, passing the new propeller flag while the
			// other arguments stay fixed.
			ModelUtilities.BuildModel(graphicModel, _dataModel, true, false, _showPropeller, true);
		}

		private void dgvOperatingCondition_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Header clicks report a row index of -1 and have no condition to edit.
			if (e.RowIndex < 0)
				return;

			DataGridViewCell cell = dgvOperatingCondition.Rows[e.RowIndex].Cells[e.ColumnIndex];
			// The bound condition comes from the binding source's current item, not from
			// e.RowIndex.
			OperatingCondition condition = (OperatingCondition)operatingConditionBindingSource.Current;

			// The Campbell column must sit directly right of the whirling column, since the code
			// reaches it with ColumnIndex + 1 here and back with - 1 below.
			if (cell.ColumnIndex == ((DataGridView)sender).Columns.IndexOf(colWhirlingAndAxialAnalysis) && !(bool)cell.Value)
			{
				cell.Value = false;
				condition.WhirlingAndAxialAnalysis = false;
				//Make the show Campbell DataGridViewCheckBox status consistent.
				dgvOperatingCondition.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Value = false;
				condition.showCampbellDiagram = false;
			}
			if (cell.ColumnIndex == ((DataGridView)sender).Columns.IndexOf(colShowCampbellDiagram))
			{
				if ((bool)cell.Value)
				{
					// A speed of exactly zero is treated as unspecified, and the tick is undone
					// before returning.
					if(condition.OperationSpeed == 0.0)
					{
						MessageBox.Show("Shaft speed is not specified, please input it in order to show Campbell Diagram!", "Whirling calculation", MessageBoxButtons.OK, MessageBoxIcon.Information);
						condition.showCampbellDiagram = false;
						cell.Value = false;
						return;
					}
					// A Campbell diagram also ticks whirling analysis in the cell to its left,
					// keeping the pair consistent.
					dgvOperatingCondition.Rows[e.RowIndex].Cells[e.ColumnIndex - 1].Value = true;
					condition.WhirlingAndAxialAnalysis = true;
					cell.Value = true;
					condition.showCampbellDiagram = true;
				}
				else
				{
					condition.showCampbellDiagram = false;
					cell.Value = false;
				}
			}
		}


		private void btnShowToolTip_Click(object sender, EventArgs e)
		{
			_showToolTip = !_showToolTip;
			btnShowToolTip.Text = _showToolTip ? "Hide" : "Show";
			btnShowToolTip.ToolTipText = _showToolTip ? "Hide tool tip" : "Show tool tip";
			// Same inverse pattern as the propeller button: pressed means tooltips are hidden.
			btnShowToolTip.Checked = !_showToolTip;
			graphicModel.IsShowToolTip = _showToolTip;
		} //private void btnShowToolTip_Click


		private void btnConditionUp_Click(object sender, EventArgs e)
		{
			if (dgvOperatingCondition.CurrentRow != null)
			{
				int selectedIndex = dgvOperatingCondition.CurrentRow.Index;
				// The first row cannot move up.
				if (selectedIndex <= 0)
					return;
				var conditions = _dataModel.GetOperatingConditionsWithIndex();
				// Index is one above the row position, so moving row 2 up gives it Index 2 and the
				// row above Index 3, swapping them.
				conditions[selectedIndex].Index = selectedIndex;
				conditions[selectedIndex - 1].Index = selectedIndex + 1;
				operatingConditionBindingSource.DataSource = _dataModel.GetOperatingConditionsWithIndex();
				// Reselecting the moved row lets repeated clicks keep moving the same condition.
				dgvOperatingCondition.CurrentCell = dgvOperatingCondition.Rows[selectedIndex - 1].Cells[0];
				UpdateOcButtonState();
				GeometryChangedAction();
			}
		}

		private void btnConditionDown_Click(object sender, EventArgs e)
		{
			if (dgvOperatingCondition.CurrentRow != null)
			{
				int selectedIndex = dgvOperatingCondition.CurrentRow.Index;
				// The last row cannot move down.
				if (selectedIndex == (_dataModel.OperatingConditions.Count - 1))
					return;
				var conditions = _dataModel.GetOperatingConditionsWithIndex();
				// For row 1 moving down, it gets Index 3 and row 2 gets Index 2.
				conditions[selectedIndex].Index = selectedIndex + 2;
				conditions[selectedIndex + 1].Index = selectedIndex + 1;
				operatingConditionBindingSource.DataSource = _dataModel.GetOperatingConditionsWithIndex();
				dgvOperatingCondition.CurrentCell = dgvOperatingCondition.Rows[selectedIndex + 1].Cells[0];
				UpdateOcButtonState();

				GeometryChangedAction();
			}
		}

		private void UpdateOcButtonState()
		{
			if (dgvOperatingCondition.CurrentRow != null)
			{
				btnConditionUp.Enabled = dgvOperatingCondition.CurrentRow.Index != 0;
				btnConditionDown.Enabled = dgvOperatingCondition.CurrentRow.Index != (dgvOperatingCondition.Rows.Count - 1);
			}
		}


		private void dgvOperatingCondition_SelectionChanged(object sender, EventArgs e)
		{
			UpdateOcButtonState();
		}

		private void dgvOperatingCondition_Enter(object sender, EventArgs e)
		{
			UpdateOcButtonState();
		}

		private void OffsetReferToBearingCenter_Click(object sender, EventArgs e)
		{
			// The conversion dialog appears only when switching from the other reference; clicking
			// the active button just reapplies the flag.
			if (!btnOffsetReferToBearingCenter.Checked)
			{
				_dataModel.IsChanged = true;
				using (DlgOffsetTransformation dlg = new DlgOffsetTransformation())
				{
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						if (dlg.TransformOffsets)
						{
							// The final argument selects the conversion direction, true here and
							// false in the shaft-centre handler.
							SaUtilities.TransformBearingVerticalOffsets(_dataModel.Bearings, dlg.AdjustOffset, true);
							propertyGrid.Refresh();
							dgvBearings.Refresh();
						}
					}
				}
			}
			// The reference switches even when the dialog is cancelled or conversion declined,
			// leaving stored offsets unchanged.
			_dataModel.UseShaftCenterAsBearingVerticalOffsetRef = false;

			UpdateBearingOffsetReferenceButtonStatus();
		}

		private void OffsetReferToShaftCenter_Click(object sender, EventArgs e)
		{
			if (!btnOffsetReferToShaftCenter.Checked)
			{
				_dataModel.IsChanged = true;
				using (DlgOffsetTransformation dlg = new DlgOffsetTransformation())
				{
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						if (dlg.TransformOffsets)
						{
							SaUtilities.TransformBearingVerticalOffsets(_dataModel.Bearings, dlg.AdjustOffset, false);
							propertyGrid.Refresh();
							dgvBearings.Refresh();
						}
					}
				}
			}
			_dataModel.UseShaftCenterAsBearingVerticalOffsetRef = true;

			UpdateBearingOffsetReferenceButtonStatus();
		}

		private void UpdateBearingOffsetReferenceButtonStatus()
		{
			btnOffsetReferToShaftCenter.Checked = _dataModel.UseShaftCenterAsBearingVerticalOffsetRef;
			btnOffsetReferToBearingCenter.Checked = !_dataModel.UseShaftCenterAsBearingVerticalOffsetRef;
		}

		private void btnRenameShafts_Click(object sender, EventArgs e)
		{
			ModelUtilities.RenameShaftElements(_dataModel);
		}

		private void btnRenameBearings_Click(object sender, EventArgs e)
		{
			ModelUtilities.RenameBearings(_dataModel);
		}

		private void RefreshOpenTempalteMenuItemText()
		{
			// A model with elements gets a plain open label; an empty or null model offers a
			// template.
			if (_dataModel != null && _dataModel.Elements.Count > 0)
				openTemplateFileToolStripMenuItem.Text = "Open file";
			else
				openTemplateFileToolStripMenuItem.Text = "Open template file";
		}



		private void btnWhirlingStep_Click(object sender, EventArgs e)
		{
			WhirlingAxialFrequencyStep frequencyStepWhirlingAndAxial = new WhirlingAxialFrequencyStep(_dataModel.FrequencyStepWhirlingAndAxialUI);
			var res = frequencyStepWhirlingAndAxial.ShowDialog();
			if (res == DialogResult.OK)
			{
				// The 1e-9 tolerance keeps confirming an unchanged step from marking the model
				// changed.
				if(Math.Abs(_dataModel.FrequencyStepWhirlingAndAxialUI - frequencyStepWhirlingAndAxial.Step) > 1e-9) // frequency has changed
				{
					_dataModel.FrequencyStepWhirlingAndAxialUI = frequencyStepWhirlingAndAxial.Step;
					_dataModel.IsChanged = true;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
