using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// The load area of a block load on a hatch cover or of a deck load: its polygon as the load grids keep it,
	/// "x;y/x;y/..." in metres (x also as "#frame"), or "&lt;default&gt;". A deck load's area starts from its bounding box.
	/// </summary>
	public class HatchCoverLoadAreaDlg : Form
	{
		private readonly EditCompartmentController _ctrl;
		private readonly double[] _boundingBox;
		private readonly TextBox _textArea = new TextBox { Name = "textLoadArea", Width = 420 };

		/// <param name="boundingBox">xmin, xmax, ymin, ymax (mm) of a deck load; the hatch cover's load gives none.</param>
		public HatchCoverLoadAreaDlg(EditCompartmentController ctrl, string value, CompAndLoadsDS.CHatchCoverArr hatchCoverArr, double[] boundingBox, double? zPos)
		{
			_ctrl = ctrl;
			_boundingBox = boundingBox ?? new double[0];
			Text = "Load area" + (hatchCoverArr != null && !hatchCoverArr.IsmNameNull() ? " on " + hatchCoverArr.mName : "") + (zPos.HasValue ? " at z = " + zPos.Value + " mm" : "");
			_textArea.Text = string.IsNullOrEmpty(value) || value == "<default>" ? DefaultArea(value) : value;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
			panel.Controls.Add(new Label { Text = "Corners x;y/x;y/... (m, x also #frame), or <default>", AutoSize = true });
			panel.Controls.Add(_textArea);
			FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true };
			buttons.Controls.AddRange(new Control[] { ok, cancel });
			panel.Controls.Add(buttons);
			Controls.Add(panel);
			AcceptButton = ok;
			CancelButton = cancel;
			ClientSize = new Size(460, 110);
			StartPosition = FormStartPosition.CenterParent;
		}

		public string getValue() { return _textArea.Text.Trim(); }

		/// <summary>xmin, xmax, ymin, ymax (mm) of the area; the given box where the area is the default.</summary>
		public double[] GetBoundingBoxArray()
		{
			List<(double, double)> polygon = CargoBlockLoading.GetLoadAreaPolygonTuple(getValue(), FrameTable);
			if (polygon == null || polygon.Count == 0)
				return _boundingBox;
			return new[] { polygon.Min(p => p.Item1) * 1000.0, polygon.Max(p => p.Item1) * 1000.0, polygon.Min(p => p.Item2) * 1000.0, polygon.Max(p => p.Item2) * 1000.0 };
		}

		private FrameTableDS.CFrametable FrameTable { get { return _ctrl?.Ship?.FrameTable?.CFrametable; } }

		// the deck load's box as its corners, else the default area
		private string DefaultArea(string value)
		{
			if (_boundingBox.Length > 3 && _boundingBox[1] > _boundingBox[0] && _boundingBox[3] > _boundingBox[2])
				return CargoBlockLoading.GetLoadAreaDescriptionForLoadBoundingBox(_boundingBox[0], _boundingBox[1], _boundingBox[2], _boundingBox[3], FrameTable);
			return string.IsNullOrEmpty(value) ? "<default>" : value;
		}
	}

	/// <summary>The link cell of the block load area of hatch cover loads and deck loads (several rows edited at once).</summary>
	internal class HatchCoverLoadAreaLinkDlg : LinkDlg
	{
		private readonly EditCompartmentController _ctrl;
		private readonly FEMLoadCondAndCompLoadsCtrl _femCtrl;
		private HatchCoverLoadAreaDlg _dialog;

		public HatchCoverLoadAreaLinkDlg(EditCompartmentController ctrl, FEMLoadCondAndCompLoadsCtrl femCtrl)
		{
			_ctrl = ctrl;
			_femCtrl = femCtrl;
		}

		public override LinkDlg copy() { return new HatchCoverLoadAreaLinkDlg(_ctrl, _femCtrl); }

		public override DialogResult ShowLinkDialog()
		{
			_dialog = new HatchCoverLoadAreaDlg(_ctrl, base.getValue(), null, null, null);
			DialogResult result = _dialog.ShowDialog();
			if (result == DialogResult.OK)
				base.setValue(_dialog.getValue());
			return result;
		}

		/// <summary>A deck load row takes the area's bounding box with the area.</summary>
		public override DataRow DataRow
		{
			get { return base.DataRow; }
			set
			{
				base.DataRow = value;
				double[] box = _dialog?.GetBoundingBoxArray();
				if (value is CompAndLoadsDS.CDistributedLoadRow deckLoad && box != null && box.Length > 3)
				{
					deckLoad.mXMin = box[0];
					deckLoad.mXMax = box[1];
					deckLoad.mYMin = box[2];
					deckLoad.mYMax = box[3];
				}
			}
		}
	}
}
