/*
 * Lets the user edit twelve loading patterns for container holds with fuel gas tanks, and holds
 * the container and fuel gas inputs the editor reads. The base class, given the pattern names ST1
 * to ST8b in order, owns Patterns, TargetPositions, the controller and the load case editing. This
 * form copies its page into those through ReadPage. Only OK and Save call ReadPage, so values the
 * editor reads through pattern fields or ContainersInStackDeck reflect the page as of the last OK
 * or Save. The text box getters read the boxes directly. The hold stack weights are kept up to
 * date from the design weight and the stack counts, and the Default button clears every pattern's
 * load cases.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Container holds with fuel gas tanks: twelve loading patterns ST1..ST8b (draught, GM, kr, heel angle for ST6..ST8b, load cases
	/// entered per pattern), the containers in hold and on deck and the fuel gas. Patterns start with no load cases: the user enters them.
	/// </summary>
	public partial class RV5_Design_ContainerGasFuel : StandardDesignLoadCombinationsBase
	{
		/// <summary>
		/// Holds the designer's components; Dispose releases them.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Plan and section pictures, one pair per pattern ST1 to ST8b.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBoxPlanST1;
		private System.Windows.Forms.PictureBox pictureBoxPlanST1a;
		private System.Windows.Forms.PictureBox pictureBoxPlanST2;
		private System.Windows.Forms.PictureBox pictureBoxPlanST2a;
		private System.Windows.Forms.PictureBox pictureBoxPlanST2b;
		private System.Windows.Forms.PictureBox pictureBoxPlanST3;
		private System.Windows.Forms.PictureBox pictureBoxPlanST4;
		private System.Windows.Forms.PictureBox pictureBoxPlanST5;
		private System.Windows.Forms.PictureBox pictureBoxPlanST6;
		private System.Windows.Forms.PictureBox pictureBoxPlanST7;
		private System.Windows.Forms.PictureBox pictureBoxPlanST8a;
		private System.Windows.Forms.PictureBox pictureBoxPlanST8b;
		private System.Windows.Forms.PictureBox pictureBoxSecST1;
		private System.Windows.Forms.PictureBox pictureBoxSecST1a;
		private System.Windows.Forms.PictureBox pictureBoxSecST2;
		private System.Windows.Forms.PictureBox pictureBoxSecST2a;
		private System.Windows.Forms.PictureBox pictureBoxSecST2b;
		private System.Windows.Forms.PictureBox pictureBoxSecST5;
		private System.Windows.Forms.PictureBox pictureBoxSecST4;
		private System.Windows.Forms.PictureBox pictureBoxSecST3;
		private System.Windows.Forms.PictureBox pictureBoxSecST6;
		private System.Windows.Forms.PictureBox pictureBoxSecST7;
		private System.Windows.Forms.PictureBox pictureBoxSecST8a;
		private System.Windows.Forms.PictureBox pictureBoxSecST8b;
		private System.Windows.Forms.Label labelDescriptionHeading;
		/// <summary>
		/// One description box per pattern.
		/// </summary>
		private System.Windows.Forms.TextBox textDescriptionST1;
		private System.Windows.Forms.TextBox textDescriptionST1a;
		private System.Windows.Forms.TextBox textDescriptionST2;
		private System.Windows.Forms.TextBox textDescriptionST2a;
		private System.Windows.Forms.TextBox textDescriptionST2b;
		private System.Windows.Forms.TextBox textDescriptionST3;
		private System.Windows.Forms.TextBox textDescriptionST4;
		private System.Windows.Forms.TextBox textDescriptionST6;
		private System.Windows.Forms.TextBox textDescriptionST5;
		private System.Windows.Forms.TextBox textDescriptionST7;
		private System.Windows.Forms.TextBox textDescriptionST8a;
		private System.Windows.Forms.TextBox textDescriptionST8b;
		/// <summary>
		/// Help pictures exist only for ST3 to ST8b.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBoxHelpST3;
		private System.Windows.Forms.PictureBox pictureBoxHelpST4;
		private System.Windows.Forms.PictureBox pictureBoxHelpST5;
		private System.Windows.Forms.PictureBox pictureBoxHelpST6;
		private System.Windows.Forms.PictureBox pictureBoxHelpST7;
		private System.Windows.Forms.PictureBox pictureBoxHelpST8a;
		private System.Windows.Forms.PictureBox pictureBoxHelpST8b;
		/// <summary>
		/// Texts finds these per-pattern boxes by the Name "text" + kind + "LC" + number, where
		/// number is the pattern's position 1 to 12. A box whose Name leaves that scheme is not
		/// found and reads as null.
		/// </summary>
		private System.Windows.Forms.TextBox textDraughtLC1;
		private System.Windows.Forms.TextBox textDraughtLC2;
		private System.Windows.Forms.TextBox textDraughtLC3;
		private System.Windows.Forms.TextBox textDraughtLC4;
		private System.Windows.Forms.TextBox textDraughtLC5;
		private System.Windows.Forms.TextBox textDraughtLC6;
		private System.Windows.Forms.TextBox textDraughtLC7;
		private System.Windows.Forms.TextBox textDraughtLC8;
		private System.Windows.Forms.TextBox textDraughtLC9;
		private System.Windows.Forms.TextBox textDraughtLC10;
		private System.Windows.Forms.TextBox textDraughtLC11;
		private System.Windows.Forms.TextBox textDraughtLC12;
		private System.Windows.Forms.TextBox textKrLC1;
		private System.Windows.Forms.TextBox textKrLC2;
		private System.Windows.Forms.TextBox textKrLC3;
		private System.Windows.Forms.TextBox textKrLC4;
		private System.Windows.Forms.TextBox textKrLC5;
		private System.Windows.Forms.TextBox textKrLC6;
		private System.Windows.Forms.TextBox textKrLC7;
		private System.Windows.Forms.TextBox textKrLC8;
		private System.Windows.Forms.TextBox textKrLC9;
		private System.Windows.Forms.TextBox textKrLC10;
		private System.Windows.Forms.TextBox textKrLC11;
		private System.Windows.Forms.TextBox textKrLC12;
		private System.Windows.Forms.TextBox textGMLC1;
		private System.Windows.Forms.TextBox textGMLC2;
		private System.Windows.Forms.TextBox textGMLC3;
		private System.Windows.Forms.TextBox textGMLC4;
		private System.Windows.Forms.TextBox textGMLC5;
		private System.Windows.Forms.TextBox textGMLC6;
		private System.Windows.Forms.TextBox textGMLC7;
		private System.Windows.Forms.TextBox textGMLC8;
		private System.Windows.Forms.TextBox textGMLC9;
		private System.Windows.Forms.TextBox textGMLC10;
		private System.Windows.Forms.TextBox textGMLC11;
		private System.Windows.Forms.TextBox textGMLC12;
		/// <summary>
		/// Button LCn edits the load cases of pattern n.
		/// </summary>
		private System.Windows.Forms.Button buttonLC1;
		private System.Windows.Forms.Button buttonLC2;
		private System.Windows.Forms.Button buttonLC3;
		private System.Windows.Forms.Button buttonLC4;
		private System.Windows.Forms.Button buttonLC5;
		private System.Windows.Forms.Button buttonLC6;
		private System.Windows.Forms.Button buttonLC7;
		private System.Windows.Forms.Button buttonLC8;
		private System.Windows.Forms.Button buttonLC9;
		private System.Windows.Forms.Button buttonLC10;
		private System.Windows.Forms.Button buttonLC11;
		private System.Windows.Forms.Button buttonLC12;
		/// <summary>
		/// Hold inputs: a design container weight and stack counts for ordinary bays and the FO
		/// bay, and stack weights derived from them.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBoxContainersInHold;
		private System.Windows.Forms.Label unitContainerWeight20ftHold;
		private System.Windows.Forms.TextBox textContainerWeight20ftHold;
		private System.Windows.Forms.Label labelContainerWeight20ftHold;
		private System.Windows.Forms.TextBox textContainersInStackHoldOther;
		private System.Windows.Forms.Label labelContainersInStackHoldOther;
		private System.Windows.Forms.TextBox textContainersInStackHoldFOBay;
		private System.Windows.Forms.ComboBox comboContainerHeightHold;
		private System.Windows.Forms.Label labelContainerHeightHold;
		private System.Windows.Forms.Label labelContainersInStackHoldFOBay;
		private System.Windows.Forms.Label labelMaxStackWeightHfoHold;
		private System.Windows.Forms.TextBox textMaxStackWeightHfoHold;
		private System.Windows.Forms.Label unitMaxStackWeightHfoHold;
		private System.Windows.Forms.Label labelMaxStackWeight20ftHold;
		private System.Windows.Forms.TextBox textMaxStackWeight20ftHold;
		private System.Windows.Forms.Label unitMaxStackWeight20ftHold;
		/// <summary>
		/// Deck inputs: stack counts, stacks across, maximum stack weights and a mixed stowage
		/// switch for the 20+40 ft weight.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBoxContainersOnDeck;
		private System.Windows.Forms.Label labelUnitMaxStackWeight20p40ftDeck;
		private System.Windows.Forms.Label labelMaxStackWeight20p40ftDeck;
		private System.Windows.Forms.TextBox textMaxStackWeight20p40ftDeck;
		private System.Windows.Forms.Label labelUnitMaxStackWeight40ftDeck;
		private System.Windows.Forms.Label labelUnitMaxStackWeight20ftDeck;
		private System.Windows.Forms.Label labelMaxStackWeight40ftDeck;
		private System.Windows.Forms.CheckBox checkMixedStowageDeck;
		private System.Windows.Forms.TextBox textMaxStackWeight40ftDeck;
		private System.Windows.Forms.TextBox textMaxStackWeight20ftDeck;
		private System.Windows.Forms.Label labelMaxStackWeight20ftDeck;
		private System.Windows.Forms.TextBox textStacksInWidthDeck;
		private System.Windows.Forms.Label labelStacksInWidthDeck;
		private System.Windows.Forms.TextBox textContainersInStackDeck;
		private System.Windows.Forms.ComboBox comboContainerHeightDeck;
		private System.Windows.Forms.Label labelContainerHeightDeck;
		private System.Windows.Forms.Label labelContainersInStackDeck;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.Button buttonDefault;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button buttonBMTargets;
		private System.Windows.Forms.Label labelLC1;
		private System.Windows.Forms.Label labelLC2;
		private System.Windows.Forms.Label labelLC3;
		private System.Windows.Forms.Label labelLC4;
		private System.Windows.Forms.Label labelLC5;
		private System.Windows.Forms.Label labelLC6;
		private System.Windows.Forms.Label labelLC7;
		private System.Windows.Forms.Label labelLC8;
		private System.Windows.Forms.Label labelLC9;
		private System.Windows.Forms.Label labelLC10;
		private System.Windows.Forms.Label labelLC11;
		private System.Windows.Forms.Label labelLC12;
		/// <summary>
		/// Heel angle labels exist only for ST6 to ST8b.
		/// </summary>
		private System.Windows.Forms.Label labelHeelAngleST6;
		private System.Windows.Forms.Label labelHeelAngleST7;
		private System.Windows.Forms.Label labelHeelAngleST8a;
		private System.Windows.Forms.Label labelHeelAngleST8b;
		/// <summary>
		/// Heel angle boxes exist only for LC9 to LC12, that is patterns ST6 to ST8b, so the other
		/// eight patterns have no heel angle box.
		/// </summary>
		private System.Windows.Forms.TextBox textHeelAngleLC9;
		private System.Windows.Forms.TextBox textHeelAngleLC10;
		private System.Windows.Forms.TextBox textHeelAngleLC11;
		private System.Windows.Forms.TextBox textHeelAngleLC12;
		/// <summary>
		/// Fuel gas inputs: density and vapour pressure, read straight from the text boxes by the
		/// getters below.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBoxFuelGas;
		private System.Windows.Forms.TextBox textFuelGasDensity;
		private System.Windows.Forms.TextBox textFuelGasVapourP;
		private System.Windows.Forms.Label labelFuelGasDensity;
		private System.Windows.Forms.Label labelFuelGasVapourP;
		private System.Windows.Forms.Label labelGasDensityUnit;
		private System.Windows.Forms.Label labelVapourPresUnit;
		private System.Windows.Forms.Label labelNoteForHeeledDraught;
		private System.Windows.Forms.Label label8;
		// the designer places the pattern rows' labels at this x
		private const int LpCount = 12;

		/// <summary>
		/// The twelve names fix the pattern order: 1 is ST1, 2 is ST1a, and so on up to 12, which
		/// is ST8b.
		/// </summary>
		public RV5_Design_ContainerGasFuel(EditCompartmentController ctrl, CargoRegionEnum cargoRegion, bool irregular, int indexOfBayAboveFuelGasTank,
			bool multipleGasTanks, bool containsFuelGasTankFwdBulkhead, bool containsFuelGasTankAftBulkhead)
			: base(ctrl, cargoRegion, "ST1", "ST1a", "ST2", "ST2a", "ST2b", "ST3", "ST4", "ST5", "ST6", "ST7", "ST8a", "ST8b")
		{
			// InitializeComponent must run first, because it creates the combo boxes filled below.
			InitializeComponent();
			for (int h = 1; h <= 9; h++)
			{
				// The items are the stack heights 1 to 9 in order, so an item's index plus 1
				// equals its value.
				comboContainerHeightHold.Items.Add(h);
				comboContainerHeightDeck.Items.Add(h);
			}
			// Both combo boxes start at the first item, height 1.
			comboContainerHeightHold.SelectedIndex = comboContainerHeightDeck.SelectedIndex = 0;
		}

		/// <summary>
		/// Searches child containers too, since the boxes sit inside group boxes or panels. A name
		/// that is not found gives null at that index, which ReadPage treats as "no input".
		/// </summary>
		private TextBox[] Texts(string name) => Enumerable.Range(1, 12).Select(i => (TextBox)Controls.Find("text" + name + "LC" + i, true).FirstOrDefault()).ToArray();

		/// <summary>The page's input into the patterns and the stack data the editor reads.</summary>
		private void ReadPage()
		{
			TextBox[] draughts = Texts("Draught"), gms = Texts("GM"), krs = Texts("Kr"), heels = Texts("HeelAngle");
			for (int p = 1; p <= 12; p++)
			{
				// Patterns is 0-based while the LC number is 1-based, so box LC9 feeds
				// Patterns[8], which is ST6.
				var pattern = Patterns[p - 1];
				pattern.Draught = Number(draughts[p - 1]);
				pattern.Gm = Number(gms[p - 1]);
				pattern.Kr = Number(krs[p - 1]);
				// Patterns 1 to 8 have no heel angle box, so their heel angle is set to 0.
				pattern.HeelAngle = heels[p - 1] == null ? 0 : Number(heels[p - 1]);
			}
			// Selected index 3 means a stack height of 4.
			ContainerHeightHold = comboContainerHeightHold.SelectedIndex + 1;
			ContainerHeightDeck = comboContainerHeightDeck.SelectedIndex + 1;
			// The cast truncates: 4.7 becomes 4. The value is stored for the deck weight getters.
			ContainersInStackDeck = (int)Number(textContainersInStackDeck);
			StacksInWidthDeck = (int)Number(textStacksInWidthDeck);
		}

		public double GetFuelGasDensity() => Number(textFuelGasDensity);
		public double GetFuelGasVapourP() => Number(textFuelGasVapourP);
		public int GetContainersInStackHoldOther() => (int)Number(textContainersInStackHoldOther);
		public int GetContainersInStackHoldFoBay() => (int)Number(textContainersInStackHoldFOBay);
		/// <summary>The design container load (t/TEU) in the hold; the page gives one for 20 ft and 40 ft.</summary>
		public double GetContainerWeight20FtHold() => Number(textContainerWeight20ftHold);
		public double GetContainerWeight40FtHold(int p) => GetContainerWeight20FtHold();
		/// <summary>On deck: the max stack weight over the containers in a stack.</summary>
		public double GetContainerWeight20FtDeck() => ContainersInStackDeck > 0 ? Number(textMaxStackWeight20ftDeck) / ContainersInStackDeck : 0;
		/// <summary>
		/// Same rule as the 20 ft deck weight, and p is not used. A 120 t stack of 6 containers
		/// gives 20 t per container. With no containers stored the result is 0 instead of a
		/// division by zero. ContainersInStackDeck is the value ReadPage last stored, not the box's
		/// current text.
		/// </summary>
		public double GetContainerWeight40FtDeck(int p) => ContainersInStackDeck > 0 ? Number(textMaxStackWeight40ftDeck) / ContainersInStackDeck : 0;
		/// <summary>
		/// The pattern's fuel tank content is returned as its enum number, whatever the transverse
		/// index.
		/// </summary>
		public int GetFuelGasTankContent(int p, int yIndex) => (int)Patterns[p - 1].FuelTankContent;

		private void UpdateStackWeights()
		{
			// Both hold stack weights are design weight times containers in the stack: 10 t with 8
			// in other bays and 5 in the FO bay gives 80 and 50.
			double weight = Number(textContainerWeight20ftHold);
			textMaxStackWeight20ftHold.Text = (weight * Number(textContainersInStackHoldOther)).ToString();
			textMaxStackWeightHfoHold.Text = (weight * Number(textContainersInStackHoldFOBay)).ToString();
		}

		/// <summary>
		/// These handlers recompute both stack weights whenever one of their inputs changes.
		/// </summary>
		private void ContainersInHfoStackTextChanged(object sender, EventArgs e) => UpdateStackWeights();
		private void ContainersIn20FtStackTextChanged(object sender, EventArgs e) => UpdateStackWeights();
		private void DesignWeight20FtTextChanged(object sender, EventArgs e) => UpdateStackWeights();
		private void MaxStackWeight20FtTextChanged(object sender, EventArgs e) { }
		/// <summary>
		/// The 20+40 ft deck stack weight can be edited only while mixed stowage is ticked.
		/// </summary>
		private void checkMixedStowageDeck_CheckedChanged(object sender, EventArgs e) => textMaxStackWeight20p40ftDeck.Enabled = checkMixedStowageDeck.Checked;

		/// <summary>
		/// OK and Save both copy the page into the patterns. Nothing reaches Patterns by any other
		/// route.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e) => ReadPage();
		private void buttonSave_Click(object sender, EventArgs e) => ReadPage();
		private void buttonDefault_Click(object sender, EventArgs e)
		{
			// Only the load cases are cleared. Draughts, GM, kr, heel angles and the stack inputs
			// stay as entered.
			foreach (var pattern in Patterns)
				pattern.LoadCases.Clear();
		}

		private void buttonBMTargets_Click(object sender, EventArgs e)
		{
			// The dialog accepts an empty list, and it cannot close with OK on an invalid string,
			// so the result is stored without a second check.
			var dlg = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.Positions, "BM target positions", "", true);
			dlg.setValue(TargetPositions);
			if (dlg.ShowDialog() == DialogResult.OK)
				TargetPositions = dlg.getValue();
		}

		/// <summary>
		/// The number passed is the pattern's 1-based position: buttonLC9 edits pattern 9, which is
		/// ST6.
		/// </summary>
		private void buttonLC1_Click(object sender, EventArgs e) => EditLoadCases(1, false, this);
		private void buttonLC2_Click(object sender, EventArgs e) => EditLoadCases(2, false, this);
		private void buttonLC3_Click(object sender, EventArgs e) => EditLoadCases(3, false, this);
		private void buttonLC4_Click(object sender, EventArgs e) => EditLoadCases(4, false, this);
		private void buttonLC5_Click(object sender, EventArgs e) => EditLoadCases(5, false, this);
		private void buttonLC6_Click(object sender, EventArgs e) => EditLoadCases(6, false, this);
		private void buttonLC7_Click(object sender, EventArgs e) => EditLoadCases(7, false, this);
		private void buttonLC8_Click(object sender, EventArgs e) => EditLoadCases(8, false, this);
		private void buttonLC9_Click(object sender, EventArgs e) => EditLoadCases(9, false, this);
		private void buttonLC10_Click(object sender, EventArgs e) => EditLoadCases(10, false, this);
		private void buttonLC11_Click(object sender, EventArgs e) => EditLoadCases(11, false, this);
		private void buttonLC12_Click(object sender, EventArgs e) => EditLoadCases(12, false, this);

		protected override void Dispose(bool disposing)
		{
			// Only an explicit Dispose call releases the designer components; the base then
			// releases the form itself.
			if (disposing)
				components?.Dispose();
			base.Dispose(disposing);
		}
	}
}
