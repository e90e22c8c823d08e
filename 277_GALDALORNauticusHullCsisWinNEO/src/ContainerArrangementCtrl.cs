using System;
using System.Data;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisCompWinControlsNEO
{
	/// <summary>
	/// The containers of one container arrangement (in a hold bay, on a hatch cover or on deck): their stack, tier, size and
	/// weights, edited in a grid over the ship's container table, with the arrangement's summary below.
	/// </summary>
	public class ContainerArrangementCtrl : UserControl
	{
		private readonly SplitContainer _split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
		private readonly DataGridView _grid = new DataGridView { Name = "dataGridViewContainers", Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true };
		private readonly Label _summary = new Label { Name = "labelSummary", Dock = DockStyle.Fill };
		private CompAndLoadsDS.CContainerArr _containerArr;

		public ContainerArrangementCtrl(EditCompartmentController ctrl)
		{
			Controller = new EditCompartmentController();
			Width = 600;
			Height = 400;
			_split.Panel1.Controls.Add(_grid);
			_split.Panel2.Controls.Add(_summary);
			Controls.Add(_split);
			_grid.DefaultValuesNeeded += (sender, e) =>
			{
				e.Row.Cells["C_OID"].Value = Guid.NewGuid().ToString();
				e.Row.Cells["CContainerArr_Id"].Value = _containerArr.CContainerArr_Id;
			};
			_grid.RowValidated += (sender, e) => UpdateSummary();
			_grid.UserDeletedRow += (sender, e) => UpdateSummary();
		}

		/// <summary>The control's own controller; the dialog gives it the ship before the control is shown.</summary>
		public IController Controller { get; }
		public ContainerArrangementTypeEnum ContainerArrangementType { get; set; }
		public string ContainerArrangementId { get; set; }
		public string ContainerBayId { get; set; }
		public string HatchCoverArrId { get; set; }

		public int SplitterDistance
		{
			get { return _split.SplitterDistance; }
			set { _split.SplitterDistance = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			CompAndLoadsDS dataSet = ((EditCompartmentController)Controller).Ship?.CompAndLoads.DataSet;
			_containerArr = dataSet == null || ContainerArrangementId == null ? null : csisCompAndLoadsDSF.GetContainerArrByCOID(dataSet, ContainerArrangementId);
			if (_containerArr == null)
			{
				_grid.Enabled = false;
				return;
			}
			_grid.DataSource = new DataView(dataSet.CContainerTable, "CContainerArr_Id = " + _containerArr.CContainerArr_Id, "mSortValue", DataViewRowState.CurrentRows);
			_grid.Columns["C_OID"].Visible = false;
			_grid.Columns["CContainerArr_Id"].Visible = false;
			UpdateSummary();
		}

		private void UpdateSummary()
		{
			string place = ContainerArrangementType == ContainerArrangementTypeEnum.InHold ? "in hold" : ContainerArrangementType == ContainerArrangementTypeEnum.OnHatch ? "on hatch cover" : "on deck";
			_summary.Text = "Containers " + place + ": " + FEMCommands_Containers.GetContainerArrangementDisplayString(_containerArr);
		}
	}

	/// <summary>A tool window: one tool control, with OK and Cancel below when ShowButtons is set.</summary>
	public class ToolForm : Form
	{
		private readonly Panel _toolPanel = new Panel { Dock = DockStyle.Fill };
		private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36, Visible = false };

		public ToolForm(object desktopController)
		{
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			_buttons.Controls.AddRange(new Control[] { cancel, ok });
			Controls.Add(_toolPanel);
			Controls.Add(_buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public bool ShowButtons
		{
			get { return _buttons.Visible; }
			set { _buttons.Visible = value; }
		}

		/// <summary>Shows the tool control (the header control, if any, above it) working on the controller.</summary>
		public void SetToolChild(Control child, Control header, IController controller)
		{
			_toolPanel.Controls.Clear();
			child.Dock = DockStyle.Fill;
			_toolPanel.Controls.Add(child);
			if (header != null)
			{
				header.Dock = DockStyle.Top;
				_toolPanel.Controls.Add(header);
			}
		}
	}
}
