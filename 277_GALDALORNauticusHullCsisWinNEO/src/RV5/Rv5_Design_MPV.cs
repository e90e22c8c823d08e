/*
 * Builds the MPV hold load combination form in code and exposes its inputs to
 * LoadCombinationPresenterForMpvHold through ILoadCombinationForMpvViewControls. The constructor
 * lays out one table of five columns: a header row, fifteen combination rows, then one labelled
 * row per scalar input, then the target positions button. It creates the presenter and initializes
 * it only after every control property is set. The presenter switches input groups on and off
 * through the write-only Has* properties, which match the label text by prefix. OK saves the model
 * through the presenter before the form closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>
	/// The MPV hold's load combination dialog: per combination LC1..LC15 draught, GM, kr and load cases; cargo and ballast
	/// densities, the two cranes and the block loads. The deck, tween deck, block and crane inputs are enabled as the hold has them.
	/// </summary>
	public class Rv5_Design_MPV : Form, ILoadCombinationForMpvViewControls
	{
		/// <summary>
		/// Five columns: the combination label, draught, GM, kr and the load cases button. The
		/// single-input rows span the same five columns as 2 + 3.
		/// </summary>
		private readonly TableLayoutPanel _table = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 5 };
		private readonly ToolTip _toolTip = new ToolTip();
		private readonly TextBox _blockLoadAreaInnerBottom = new TextBox();
		private readonly Dictionary<string, Control> _inputs = new Dictionary<string, Control>();

		public Rv5_Design_MPV(EditCompartmentController ctrl, ShipData shipData, int midHoldNo, GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegionEnum cargoRegion)
		{
			Text = "Load combinations, multi purpose hold " + midHoldNo;
			Width = 700;
			Height = 700;
			// The first and last headers are empty, so the labels line up over the draught, GM and
			// kr columns.
			foreach (var header in new[] { "", "Draught (m)", "GM (m)", "kr (m)", "" })
				_table.Controls.Add(new Label { Text = header, AutoSize = true });
			// Each row adds exactly five controls, so the table's flow keeps every row aligned.
			// Index i - 1 in each control list is combination LCi.
			for (int i = 1; i <= 15; i++)
			{
				_table.Controls.Add(new Label { Text = "LC" + i, AutoSize = true });
				DraughtControl.Add(new DecimalExpressionControl(AddText()));
				MetacentricHeightControl.Add(new DecimalExpressionControl(AddText()));
				RollRadiusOfGyrationControl.Add(new DecimalExpressionControl(AddText()));
				var button = new Button { Text = "Load cases" };
				_table.Controls.Add(button);
				// Every combination opens the load case dialog with isHarbour false.
				LoadCaseControl.Add(new LoadCaseControl("LC" + i, false, button, _toolTip));
			}
			CargoDensityControl = Decimal("Cargo density (t/m3)");
			BallastDensityControl = Decimal("Ballast density (t/m3)");
			CraneForceControl = Decimal("Crane safe working load (t)");
			CraneMomentControl = Decimal("Crane moment (t m)");
			Crane1XPosControl = Decimal("Crane 1 x (m)");
			Crane1YPosControl = Decimal("Crane 1 y (m)");
			Crane1ZPosControl = Decimal("Crane 1 z (m)");
			Crane2XPosControl = Decimal("Crane 2 x (m)");
			Crane2YPosControl = Decimal("Crane 2 y (m)");
			Crane2ZPosControl = Decimal("Crane 2 z (m)");
			BlockLoadDeckMassControl = Decimal("Deck block load mass (t)");
			BlockLoadDeckPressureControl = Decimal("Deck block load pressure (t/m2)");
			BlockLoadHeightDeckControl = Decimal("Deck height (m)");
			BlockLoadTweenMassControl = Decimal("Tween deck block load mass (t)");
			BlockLoadTweenPressureControl = Decimal("Tween deck block load pressure (t/m2)");
			BlockLoadHeightTweenControl = Decimal("Tween deck height (m)");
			BlockLoadInnerMassControl = Decimal("Inner bottom block load mass (t)");
			BlockLoadInnerPressureControl = Decimal("Inner bottom block load pressure (t/m2)");
			// The area text box is added through AddRow, so the "Inner bottom" prefix also enables
			// and disables it.
			AddRow("Inner bottom block load area", _blockLoadAreaInnerBottom);
			var targets = new Button { Text = "Target positions" };
			_table.Controls.Add(targets);
			// Spanning all five columns keeps the button on a row of its own.
			_table.SetColumnSpan(targets, 5);
			TargetPositionsControl = new TargetPositionsControl(targets, _toolTip);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			// The model is saved before the form closes with OK. Cancel saves nothing.
			ok.Click += (s, e) => Presenter.UpdateAndSaveModel();
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(_table);
			Controls.Add(buttons);
			// The presenter is created last because it is handed this form, whose control
			// properties are all set by now.
			Presenter = new LoadCombinationPresenterForMpvHold(this);
			Presenter.Initialize(ctrl, shipData, midHoldNo, cargoRegion);
		}

		private TextBox AddText()
		{
			var text = new TextBox { Width = 80 };
			_table.Controls.Add(text);
			return text;
		}

		private void AddRow(string label, Control input)
		{
			_table.Controls.Add(new Label { Text = label, AutoSize = true });
			// The label just added is the last control, and it takes two columns; the input takes
			// the other three.
			_table.SetColumnSpan(_table.Controls[_table.Controls.Count - 1], 2);
			_table.Controls.Add(input);
			_table.SetColumnSpan(input, 3);
			// The label text is the key Enable matches prefixes against, so renaming a label
			// changes which inputs a Has* switch controls.
			_inputs[label] = input;
		}

		private IDecimalControl Decimal(string label)
		{
			var text = new TextBox { Width = 80 };
			AddRow(label, text);
			// Each scalar value is a text box wrapped as an IDecimalControl and registered under
			// its label.
			return new DecimalControl(text, 3, true);
		}

		private void Enable(bool enabled, params string[] prefixes)
		{
			// Prefix match on labels: "Deck" hits the three deck block inputs, "Tween" the three
			// tween deck ones, "Inner bottom" the mass, pressure and area, and "Crane" all eight
			// crane inputs. The densities never match.
			foreach (var input in _inputs.Where(i => prefixes.Any(p => i.Key.StartsWith(p))))
				input.Value.Enabled = enabled;
		}

		public LoadCombinationPresenterForMpvHold Presenter { get; }
		/// <summary>
		/// Write-only pass-through to the presenter.
		/// </summary>
		public DNVRV5CompartmentData MainBulkCompartment { set { Presenter.MainBulkCompartment = value; } }
		public bool HasDeckLoads { set { Enable(value, "Deck"); } }
		public bool HasTweenDeck { set { Enable(value, "Tween"); } }
		public bool HasBlockLoads { set { Enable(value, "Inner bottom"); } }
		public bool HasCraneLoads { set { Enable(value, "Crane"); } }

		public IDecimalControl CargoDensityControl { get; set; }
		public IDecimalControl BallastDensityControl { get; set; }
		public IDecimalControl CraneForceControl { get; set; }
		public IDecimalControl CraneMomentControl { get; set; }
		public IDecimalControl Crane1XPosControl { get; set; }
		public IDecimalControl Crane1YPosControl { get; set; }
		public IDecimalControl Crane1ZPosControl { get; set; }
		public IDecimalControl Crane2XPosControl { get; set; }
		public IDecimalControl Crane2YPosControl { get; set; }
		public IDecimalControl Crane2ZPosControl { get; set; }
		public IDecimalControl BlockLoadDeckMassControl { get; set; }
		public IDecimalControl BlockLoadTweenMassControl { get; set; }
		public IDecimalControl BlockLoadInnerMassControl { get; set; }
		public IDecimalControl BlockLoadDeckPressureControl { get; set; }
		public IDecimalControl BlockLoadTweenPressureControl { get; set; }
		public IDecimalControl BlockLoadInnerPressureControl { get; set; }
		public IDecimalControl BlockLoadHeightDeckControl { get; set; }
		public IDecimalControl BlockLoadHeightTweenControl { get; set; }
		/// <summary>
		/// The inner bottom area is plain text rather than an IDecimalControl, so it is handed over
		/// unparsed.
		/// </summary>
		public string BlockLoadAreaInnerBottomText { get { return _blockLoadAreaInnerBottom.Text; } set { _blockLoadAreaInnerBottom.Text = value; } }
		public List<IDecimalExpressionControl> DraughtControl { get; } = new List<IDecimalExpressionControl>();
		public List<IDecimalExpressionControl> MetacentricHeightControl { get; } = new List<IDecimalExpressionControl>();
		public List<IDecimalExpressionControl> RollRadiusOfGyrationControl { get; } = new List<IDecimalExpressionControl>();
		public List<ILoadCaseControl> LoadCaseControl { get; } = new List<ILoadCaseControl>();
		public ITargetPositionsControl TargetPositionsControl { get; }

		/// <summary>
		/// Shown modally over parentWindow. Only OK counts as confirmed, and OK has already saved
		/// the model.
		/// </summary>
		public bool DialogIsConfirmed(IWin32Window parentWindow) => ShowDialog(parentWindow) == DialogResult.OK;
	}
}
