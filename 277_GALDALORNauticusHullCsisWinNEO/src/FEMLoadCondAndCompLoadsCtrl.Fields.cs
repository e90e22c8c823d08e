using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>Probability level of the FE load conditions: ULS (10^-8, the design conditions) and FLS (10^-4, fatigue).</summary>
	public enum ProbLevel : short
	{
		LL10E8 = 0,
		LL10E4 = 1
	}

	public partial class FEMLoadCondAndCompLoadsCtrl
	{
		/// <summary>The cargo region the last design dialog was run for.</summary>
		private CargoRegionEnum _cargoRegion;

		/// <summary>The selected ship's dimensions and ballast draughts.</summary>
		private ShipData ShipData => new ShipData(_ctrl.ShipHM, _ctrl.Ship);

		/// <summary>Selects the hatch cover loads on the arrangements selected in the hatch cover view; the current one's load becomes the current row.</summary>
		private void UpdateGridSelectionFromHatchCoverView(List<CompAndLoadsDS.CHatchCoverArr> hatchCoverArrangements, CompAndLoadsDS.CHatchCoverArr currentHatchCoverArr)
		{
			Func<DataRow, string> arrangement = row => row is CompAndLoadsDS.CHatchCoverLoad load && !load.IsrHatchCoverArrNull() ? load.rHatchCoverArr : null;
			SelectRows(dataGridViewHatchCoverLoads,
				row => hatchCoverArrangements != null && hatchCoverArrangements.Exists(arr => arr.C_OID == arrangement(row)),
				row => currentHatchCoverArr != null && currentHatchCoverArr.C_OID == arrangement(row));
		}

		/// <summary>Selects the crane loads of the cranes selected in the hatch cover view; the current crane's load becomes the current row.</summary>
		private void UpdateCraneSelectionFromHatchCoverView(List<CompAndLoadsDS.CCraneLoadsRow> selectedCranes, CompAndLoadsDS.CCraneLoadsRow currentCrane)
		{
			SelectRows(dataGridViewCraneLoads, row => selectedCranes != null && selectedCranes.Contains(row as CompAndLoadsDS.CCraneLoadsRow), row => row == currentCrane);
		}

		// the current row first (moving it clears the selection), then the selected rows
		private static void SelectRows(DataGridView grid, Func<DataRow, bool> selected, Func<DataRow, bool> current)
		{
			foreach (DataGridViewRow row in grid.Rows)
			{
				DataRow data = (row.DataBoundItem as DataRowView)?.Row;
				if (data != null && current(data) && row.Cells.Count > 0)
				{
					grid.CurrentCell = row.Cells[0];
					break;
				}
			}
			grid.ClearSelection();
			foreach (DataGridViewRow row in grid.Rows)
			{
				DataRow data = (row.DataBoundItem as DataRowView)?.Row;
				row.Selected = data != null && selected(data);
			}
		}
	}
}
