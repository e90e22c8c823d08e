using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>The hatch cover arrangements (their C_OIDs) selected in the grid or in a view.</summary>
	public class HatchCoverSelectionEventArgs : EventArgs
	{
		public HatchCoverSelectionEventArgs(List<string> hatchCoverArrIds) { HatchCoverArrIds = hatchCoverArrIds; }
		public List<string> HatchCoverArrIds { get; private set; }
	}

	/// <summary>
	/// The grid of the ship's hatch cover arrangements (lengths in mm). It tells the views which arrangements are
	/// selected and when they must be drawn again, and follows their selection and context menu choices.
	/// </summary>
	public class HatchCoverCtrl : CtrlToolBase
	{
		public delegate void GridSelectionChangedEventHandler(object sender, HatchCoverSelectionEventArgs e);
		public delegate void GraphicsUpdateEventHandler(object sender, EventArgs e);
		public event GridSelectionChangedEventHandler GridSelectionChanged;
		public event GraphicsUpdateEventHandler GraphicsUpdate;

		private readonly DataGridView _grid = new DataGridView();
		private EditCompartmentController _ctrl;
		private bool _selecting;

		public HatchCoverCtrl()
		{
			_grid.Name = "dataGridViewHatchCoverArr";
			_grid.Dock = DockStyle.Fill;
			_grid.AutoGenerateColumns = false;
			_grid.AllowUserToAddRows = false;
			_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			string[,] columns =
			{
				{ "mName", "Name" }, { "mXAft", "X aft\n(mm)" }, { "mXFwd", "X fwd\n(mm)" }, { "mHeight", "Height\n(mm)" },
				{ "mWeight", "Weight\n(t)" }, { "mNoOfHatchCovers", "Number of\nhatch covers" }, { "mWidthHC1", "Width HC1\n(mm)" },
				{ "mWidthHC2", "Width HC2\n(mm)" }, { "mWidthHC3", "Width HC3\n(mm)" }, { "mWidthHC4", "Width HC4\n(mm)" },
				{ "mFreeSpaceStacks", "Free space\nstacks (mm)" }, { "mZBottom", "Z bottom\n(mm)" }
			};
			for (int i = 0; i < columns.GetLength(0); i++)
				_grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "col" + columns[i, 0].Substring(1), DataPropertyName = columns[i, 0], HeaderText = columns[i, 1] });
			_grid.Columns["colZBottom"].ReadOnly = true;
			_grid.SelectionChanged += (s, e) => { if (!_selecting && GridSelectionChanged != null) GridSelectionChanged(this, new HatchCoverSelectionEventArgs(SelectedIds())); };
			_grid.CellValueChanged += grid_CellValueChanged;
			Controls.Add(_grid);
		}

		/// <summary>Setting the controller shows its ship's hatch cover arrangements.</summary>
		public override IController Controller
		{
			get { return _ctrl; }
			set
			{
				_ctrl = (EditCompartmentController)value;
				_CHatchCoverArrTable table = _ctrl.Ship.CompAndLoads.DataSet.CHatchCoverArrTable;
				_grid.DataSource = table;
				_grid.Tag = new HatchCoverArrDataTableUpdateManager(table, _ctrl);
			}
		}

		private FEMCommands_HatchCovers HcaCmd
		{
			get
			{
				var cmd = new FEMCommands_HatchCovers(_ctrl.Ship);
				cmd.SetVesselID(_ctrl.SelectedVesselId);
				cmd.GetVesselData();
				cmd.CrossSectionComponent = _ctrl.CrossSectionComponent;
				return cmd;
			}
		}

		private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || _grid.Tag == null)
				return;
			DataRowView row = (DataRowView)_grid.Rows[e.RowIndex].DataBoundItem;
			((DataTableUpdateManager)_grid.Tag).AttributeValueChanged(row.Row, _grid.Columns[e.ColumnIndex].DataPropertyName, null, null);
			_grid.InvalidateRow(e.RowIndex);
			if (GraphicsUpdate != null)
				GraphicsUpdate(this, EventArgs.Empty);
		}

		private List<string> SelectedIds()
		{
			return _grid.SelectedRows.Cast<DataGridViewRow>().Select(r => ((CHatchCoverArr)((DataRowView)r.DataBoundItem).Row).C_OID).ToList();
		}

		private CHatchCoverArr Arrangement(string id)
		{
			return _ctrl.Ship.CompAndLoads.DataSet.CHatchCoverArrTable.Cast<CHatchCoverArr>()
				.FirstOrDefault(a => a.RowState != DataRowState.Deleted && a.C_OID == id);
		}

		/// <summary>Selects in the grid the arrangements selected in a view.</summary>
		public void OnViewSelectionChanged(object sender, HatchCoverSelectionEventArgs e)
		{
			_selecting = true;
			_grid.ClearSelection();
			foreach (DataGridViewRow row in _grid.Rows)
			{
				if (e.HatchCoverArrIds.Contains(((CHatchCoverArr)((DataRowView)row.DataBoundItem).Row).C_OID))
					row.Selected = true;
			}
			_selecting = false;
		}

		/// <summary>Starts editing the name of the arrangement chosen in a view.</summary>
		public void OnEditChosen(object sender, HatchCoverSelectionEventArgs e)
		{
			OnViewSelectionChanged(sender, e);
			if (_grid.SelectedRows.Count == 0)
				return;
			_grid.CurrentCell = _grid.SelectedRows[0].Cells["colName"];
			_grid.BeginEdit(true);
		}

		/// <summary>Copies the chosen arrangements, with their stoppers, by the default shift onto the next bay.</summary>
		public void OnDuplicateChosen(object sender, HatchCoverSelectionEventArgs e)
		{
			FEMCommands_HatchCovers cmd = HcaCmd;
			List<CHatchCoverArr> chosen = e.HatchCoverArrIds.Select(Arrangement).Where(a => a != null).ToList();
			double dx = cmd.GetDefaultHatchCoverArrangementTranslation(chosen);
			foreach (CHatchCoverArr arrangement in chosen)
				cmd.DuplicateHatchCoverArr(arrangement, dx);
			if (GraphicsUpdate != null)
				GraphicsUpdate(this, EventArgs.Empty);
		}

		/// <summary>Deletes the chosen arrangements and their hatch cover loads' links.</summary>
		public void OnDeleteChosen(object sender, HatchCoverSelectionEventArgs e)
		{
			FEMCommands_HatchCovers cmd = HcaCmd;
			foreach (CHatchCoverArr arrangement in e.HatchCoverArrIds.Select(Arrangement).Where(a => a != null).ToList())
				cmd.DeleteHatchCoverArr(arrangement);
			if (GraphicsUpdate != null)
				GraphicsUpdate(this, EventArgs.Empty);
		}

		/// <summary>Ends the grid's edit so that its values stand in the tables.</summary>
		public void UpdateTables()
		{
			_grid.EndEdit();
			if (_grid.DataSource != null)
				BindingContext[_grid.DataSource].EndCurrentEdit();
		}
	}
}
