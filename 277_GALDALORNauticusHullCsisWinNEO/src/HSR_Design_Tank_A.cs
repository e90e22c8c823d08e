/*
 * A tank-design settings dialog that fills draught, GM, kr, bending-moment, shear-force,
 * load-case, density and setting-pressure fields for 16 loading patterns, using either saved
 * settings or built-in defaults. SetUp first hands the dialog's tooltip to the load-case manager,
 * then tries ReadSettings and falls back to DefaultSettings. It then labels the window with the
 * cargo region and rule set, and shows or hides region-specific controls. Default load cases come
 * from one of two overrides. The midship override builds harbour and sea-going case lists per
 * pattern. The other override dispatches to aft or forward helpers by cargo region.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public partial class HSR_Design_Tank_A : HSR_ParentLCDialogTank
	{
		private const string _xmlFileTemplate = "CSRH_Design_A";

		/// <summary>
		/// The constructor fixes the number of loading patterns at 16, matching the 16 cases
		/// handled in GetDefaultLoadCasesMidshipCargoRegion.
		/// </summary>
		public HSR_Design_Tank_A()
		{
			InitializeComponent();

			_lpCount = 16; //There are 16 loading patterns 
		}

		/// <summary>
		/// Exposes the designer-created toolTip1, so the base class and the load-case manager
		/// attach hints to the same tooltip component the dialog's own controls use.
		/// </summary>
		protected override System.Windows.Forms.ToolTip ToolTip
		{
			get { return toolTip1; }
		}

		public override void SetUp()
		{
			// Assigned before any settings are read or defaults applied, so tooltips produced
			// while the fields are filled already have a component to attach to.
			_lcManager.ToolTip = ToolTip;

			// Defaults are applied only when ReadSettings returns false; saved values otherwise
			// stay untouched.
			if (ReadSettings() == false)
			{
				DefaultSettings();
			}

			string s0 = "Density of liquid in tanks, but not less than 1.025 t/m^3 for all liquids including oil cargoes.\n";
			s0 += "If the tanks are intended to carry heavier liquid cargoes than 1.025 t/m^3 on a regular basis\n";
			s0 += "(i.e. rho max-LM > 1.025), then density = rho max-LM.";
			toolTip1.SetToolTip(pictureBoxHelpDensity, s0);

			// Each call appends to the existing title rather than replacing it, adding the
			// region's short text and then the rule-set suffix chosen by IsGALRETO.
			Text += " (" + GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegion.ShortText(_cargoRegion) + ")";

			if (_csisShip.ShipData.IsGALRETO())
			{
				Text += " - MELVENIX 1A1 rules";
			}
			else
			{
				Text += " - CSR Bc&Ot rules";
			}

			// The BM targets button and its tooltip are only offered outside the midship cargo
			// area; inside it the button is hidden.
			if (_cargoRegion != CargoRegionEnum.MidshipCargoArea)
			{
				buttonBMTargets.Visible = true;
				UpdateBMTargetPositionsToolTipText(buttonBMTargets, toolTip1);				
			}
			else
			{
				buttonBMTargets.Visible = false;
			}

			// This check goes through GetCargoRegion() rather than the _cargoRegion field. For aft
			// and forward regions, loading pattern 9 is switched off.
			if (GetCargoRegion() != CargoRegionEnum.MidshipCargoArea)
			{
				EnableLoadingPattern(9, false);
			}
		}

		/// <summary>
		/// Writes the built-in defaults into every field. Draught, GM and kr values are formula
		/// strings in terms of Tsc, B or D rather than numbers, and an empty string leaves that
		/// field without a default.
		/// </summary>
		private void DefaultSettings()
		{
			textDraughtA1.Text = "0.9Tsc";
			textDraughtA2.Text = "0.9Tsc";
			textDraughtA3.Text = "0.65Tsc";
			textDraughtA4.Text = "0.6Tsc";
			textDraughtA5.Text = "0.65Tsc";
			textDraughtA6.Text = "0.6Tsc";
			textDraughtA7a.Text = "";
			textDraughtA7b.Text = "";
			textDraughtA8.Text = "";
			textDraughtA9.Text = "0.25Tsc";
			textDraughtA10.Text = "0.25Tsc";
			textDraughtA11.Text = "0.6Tsc";
			textDraughtA12a.Text = "0.33Tsc";
			textDraughtA12b.Text = "0.33Tsc";
			textDraughtA13.Text = "0.7Tsc";
			textDraughtA14.Text = "Tsc";

			textGMA1.Text = "0.12B";
			textGMA2.Text = "0.12B";
			textGMA3.Text = "";
			textGMA4.Text = "0.24B";
			textGMA5.Text = "";
			textGMA6.Text = "0.24B";
			textGMA7a.Text = "";
			textGMA7b.Text = "";
			textGMA8.Text = "";

			textkrA1.Text = "0.35B";
			textkrA2.Text = "0.35B";
			textkrA3.Text = "";
			textkrA4.Text = "0.4B";
			textkrA5.Text = "";
			textkrA6.Text = "0.4B";
			textkrA7a.Text = "";
			textkrA7b.Text = "";
			textkrA8.Text = "";

			// The MELVENIX branch overwrites draughts already set above; the earlier assignments stand
			// only for CSR ships. Fields not touched here (A7a, A7b, A8, A13, A14) keep the common
			// defaults.
			if (_csisShip.ShipData.IsGALRETO())
			{	// Corrected according to UR S36 Section 2.2.2.2
				// Local b is taken from MainDimensions.D and d from MainDimensions.T. Each draught
				// choice below compares a multiple of one against a multiple of the other.
				double b = _shipHullModel.MainDimensions.D;
				double d = _shipHullModel.MainDimensions.T;
				textDraughtA1.Text = "Tsc";
				textDraughtA2.Text = "Tsc";
				textDraughtA3.Text = "TBA";
				textDraughtA4.Text = "TBA";
				textDraughtA5.Text = "TBA";
				textDraughtA6.Text = "TBA";

				// Example: with D = 10 and T = 12, 0.35 × 10 = 3.5 is below 0.5 × 12 = 6, giving
				// "0.35D". With D = 20 and T = 12, 7 is not below 6, giving "0.5Tsc".
				if (0.35 * b < 0.5 * d)
				{
					textDraughtA11.Text = "0.35D";
				}
				else
				{
					textDraughtA11.Text = "0.5Tsc";
				}

				// The four fields A9, A10, A12a and A12b always get the same string. With D = 10
				// and T = 12, 2.5 < 4.2 gives "0.25D". With D = 20, 5 is not below 4.2, giving
				// "0.35Tsc".
				if (0.25 * b < 0.35 * d)
				{
					textDraughtA9.Text = "0.25D";
					textDraughtA10.Text = "0.25D";
					textDraughtA12a.Text = "0.25D";
					textDraughtA12b.Text = "0.25D";
				}
				else
				{
					textDraughtA9.Text = "0.35Tsc";
					textDraughtA10.Text = "0.35Tsc";
					textDraughtA12a.Text = "0.35Tsc";
					textDraughtA12b.Text = "0.35Tsc";
				}
			}

			String hogSag;
			String hogSagL;
			String hogSagQ;
			String hogSagLQ;

			// For each pattern, four default factor strings are fetched. The first two go to
			// bending-moment hog and sag, and the Q pair goes to shear-force hog and sag. Swapping
			// the out arguments would silently swap hog and sag.
			for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
			{
				GetDefaultSWFactors(lp, out hogSag, out hogSagL, out hogSagQ, out hogSagLQ);

				SetBendingMomentFactors(lp, hogSag, HSRHogSagEnum.Hog);
				SetBendingMomentFactors(lp, hogSagL, HSRHogSagEnum.Sag);
				SetShearForceFactors(lp, hogSagQ, HSRHogSagEnum.Hog);
				SetShearForceFactors(lp, hogSagLQ, HSRHogSagEnum.Sag);
			}

			// Set the load cases in the list boxes
			for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
			{
				// Each pattern's list-box selection is set from its default load-case string,
				// computed per pattern by the overrides below.
				String DefaultLoadCaseString = GetDefaultLoadCases(lp);

				SetSelectedLoadCases(lp, DefaultLoadCaseString);
			}

			// Both densities default to 1.025, the minimum named in the density help tooltip set
			// in SetUp.
			textCargoDensity.Text = "1.025";
			textBallastDensity.Text = "1.025";

			// Setting Pressure in cargo tanks
			textSettingPressureCargo.Text = "25";

			// Cleared so no BM target positions from earlier settings survive a reset to defaults.
			_targetPositions = "";
		}

		/// <summary>
		/// Builds the default load cases for one pattern in the midship region by filling separate
		/// harbour and sea-going lists. Patterns 4 and 9 fill only the sea-going list, and 6 to 8
		/// fill only the harbour list. Patterns 10 to 14 put Harbour23 in the sea-going list, and
		/// 15 and 16 put it in the harbour list. A pattern number outside 1 to 16 leaves both lists
		/// empty.
		/// </summary>
		protected override string GetDefaultLoadCasesMidshipCargoRegion(int loadingPattern)
		{
			List<HSRLoadCaseEnum> harbourCaseNos = new List<HSRLoadCaseEnum>();
			List<HSRLoadCaseEnum> seaGoingCaseNos = new List<HSRLoadCaseEnum>();
			int lp;
			lp = loadingPattern;

			switch (lp)
			{
				case 1:
					// Sea	H.L + B.W	+ FC
					//		2 6 11 13 16 18 19 21
					//
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP1);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour13);

					harbourCaseNos.Add(HSRLoadCaseEnum.SP2);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP6);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour13);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour16);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour18);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour19);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour21);
					break;
				case 2:
					// Sea	H.L + Bal + DB
					//		2 6 7 11 9 13
					//
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP1);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP7);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP9);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour13);

					harbourCaseNos.Add(HSRLoadCaseEnum.SP2);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP6);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP7);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP9);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour13);
					break;
				case 3:
					// Sea	H.L + N.O.B.W	+ FC
					//		2 11 13
					if (IsMidHoldOutsideMidship == true)
					{
						seaGoingCaseNos.Add(HSRLoadCaseEnum.SP1);
					}
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour13);

					harbourCaseNos.Add(HSRLoadCaseEnum.SP2);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour13);
					break;
				case 4:
					// Sea	H.L + N.O.DB + FC
					//		1 7 11 9 13 20 22
					//
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP1);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP7);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP9);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour13);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour20);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour22);
					break;
				case 5:
					// Sea	Ball. + B.W
					//		1 11 13
					//
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP1);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour13);
	
					// Pattern 5 adds SP2 to its harbour cases only when the mid hold lies outside
					// midship, mirroring the extra SP1 in pattern 3.
					if (IsMidHoldOutsideMidship == true)
					{
						harbourCaseNos.Add(HSRLoadCaseEnum.SP2);
					}
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour13);
					break;
				case 6:
					// Sea	Ball. + Bal + DB
					//		2 7 11 9 13 19 21
					//
					harbourCaseNos.Add(HSRLoadCaseEnum.SP2);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP7);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP9);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour13);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour19);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour21);
					break;
				case 7:
					// Sea	Ball. + N.O.B + DB
					// 		7,9,11,13,16,18,19,21,20,22
					harbourCaseNos.Add(HSRLoadCaseEnum.SP7);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP9);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour13);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour16);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour18);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour19);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour21);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour20);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour22);
					break;
				case 8:
					// Sea	Ball. + N.O.B + DB
					// 		2,6,7,9,11,13,16,18,19,21,20,22
					harbourCaseNos.Add(HSRLoadCaseEnum.SP2);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP6);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP7);
					harbourCaseNos.Add(HSRLoadCaseEnum.SP9);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour13);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour16);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour18);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour19);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour21);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour20);
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour22);
					break;
				case 9:
					// Sea	Bal + Bal + DB
					//		1,7,11,9,13,20,22
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP1);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP7);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour11);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.SP9);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour13);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour20);
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour22);
					break;
				case 10:
					// Sea Hull weight OFS
					//		23
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour23);
					break;
				case 11:
					// Sea Hull weight UFS
					//		23
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour23);
					break;
				case 12:
					// Sea Hull weight OFE
					//		23
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour23);
					break;
				case 13:
					// Sea Hull weight UFE
					//		23
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour23);
					break;
				case 14:
					// Sea Hull weight ULS
					//		23
					seaGoingCaseNos.Add(HSRLoadCaseEnum.Harbour23);
					break;
				case 15:
					// Harbour Hull weight OFS
					//		23
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour23);
					break;
				case 16:
					// Harbour Hull weight UFS
					//		23
					harbourCaseNos.Add(HSRLoadCaseEnum.Harbour23);
					break;
			}

			// Both lists are passed every time, even when one is empty, together with the
			// pattern's harbour flag from isHarbourCondition. The manager combines them into the
			// single string stored as the selection.
			return LoadCaseManager.CreateLoadCaseString(harbourCaseNos, seaGoingCaseNos, isHarbourCondition(loadingPattern));
		}

		/// <summary>
		/// Chooses the aft or forward helper by the current cargo region. For any other region,
		/// including MidshipCargoArea, no case matches and the empty initial string is returned.
		/// </summary>
		protected override string GetDefaultLoadCasesAftAndForwardRegion(int loadingPattern)
		{
			string DefLCString = "";
			switch (GetCargoRegion())
			{
				case CargoRegionEnum.AftRegion:
					DefLCString = GetDefaultLoadCasesAftRegion(loadingPattern);
					break;
				case CargoRegionEnum.ForwardRegion:
					DefLCString = GetDefaultLoadCasesForwardRegion(loadingPattern);
					break;
			}						
			return DefLCString;
		}

		/// <summary>
		/// Designer-created controls follow. Fields suffixed A1 to A14, with a/b variants for 7 and
		/// 12, belong to the loading pattern of that number. Each pattern has plan and section
		/// pictures, a label, a load-case button and, where present, draught, GM and kr text boxes.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox pictureBoxA12aSec;
		private System.Windows.Forms.PictureBox pictureBoxA13Sec;
		private System.Windows.Forms.PictureBox pictureBoxA11Sec;
		private System.Windows.Forms.PictureBox pictureBoxA14Sec;
		private System.Windows.Forms.PictureBox pictureBoxA9Plan;
		private System.Windows.Forms.PictureBox pictureBoxA10Sec;
		private System.Windows.Forms.PictureBox pictureBoxA9Sec;
		private System.Windows.Forms.PictureBox pictureBoxA10Plan;
		private System.Windows.Forms.PictureBox pictureBoxA11Plan;
		private System.Windows.Forms.PictureBox pictureBoxA12aPlan;
		private System.Windows.Forms.GroupBox groupBoxDensity;
		/// <summary>
		/// Shared tooltip returned by the ToolTip property and used for the density help icon and
		/// the BM targets button.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TextBox textBallastDensity;
		private System.Windows.Forms.TextBox textCargoDensity;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.PictureBox pictureBoxA13Plan;
		private System.Windows.Forms.PictureBox pictureBoxA14Plan;
		private System.Windows.Forms.Label labelA11;
		private System.Windows.Forms.Label labelA10;
		private System.Windows.Forms.Label labelA9;
		private System.Windows.Forms.Label labelA12a;
		private System.Windows.Forms.Label labelA13;
		private System.Windows.Forms.TextBox textkrA8;
		private System.Windows.Forms.TextBox textDraughtA7a;
		private System.Windows.Forms.TextBox textGMA7a;
		private System.Windows.Forms.TextBox textDraughtA13;
		private System.Windows.Forms.TextBox textkrA7a;
		private System.Windows.Forms.TextBox textDraughtA11;
		private System.Windows.Forms.TextBox textGMA8;
		private System.Windows.Forms.TextBox textDraughtA8;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label labelA14;
		private System.Windows.Forms.TextBox textkrA5;
		private System.Windows.Forms.TextBox textGMA5;
		private System.Windows.Forms.TextBox textDraughtA5;
		private System.Windows.Forms.TextBox textkrA3;
		private System.Windows.Forms.TextBox textGMA3;
		private System.Windows.Forms.TextBox textDraughtA3;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonDefault;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.PictureBox pictureBoxA8Plan;
		private System.Windows.Forms.PictureBox pictureBoxA7aPlan;
		private System.Windows.Forms.PictureBox pictureBoxA6Plan;
		private System.Windows.Forms.PictureBox pictureBoxA5Plan;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.PictureBox pictureBoxA4Plan;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.PictureBox pictureBoxA3Plan;
		private System.Windows.Forms.PictureBox pictureBoxA2Plan;
		private System.Windows.Forms.PictureBox pictureBoxA1Plan;
		private System.Windows.Forms.PictureBox pictureBoxA8Sec;
		private System.Windows.Forms.PictureBox pictureBoxA7aSec;
		private System.Windows.Forms.PictureBox pictureBoxA6Sec;
		private System.Windows.Forms.PictureBox pictureBoxA5Sec;
		private System.Windows.Forms.PictureBox pictureBoxA4Sec;
		private System.Windows.Forms.PictureBox pictureBoxA3Sec;
		private System.Windows.Forms.PictureBox pictureBoxA2Sec;
		private System.Windows.Forms.PictureBox pictureBoxA1Sec;
		private System.Windows.Forms.GroupBox groupBoxSeaGoing;
		private System.Windows.Forms.Label labelA8;
		private System.Windows.Forms.Label labelA7a;
		private System.Windows.Forms.Label labelA6;
		private System.Windows.Forms.Label labelA5;
		private System.Windows.Forms.Label labelA4;
		private System.Windows.Forms.Label labelA3;
		private System.Windows.Forms.Label labelA2;
		private System.Windows.Forms.Label labelA1;
		private System.Windows.Forms.GroupBox groupBoxHarbour;
		/// <summary>
		/// Holds the cargo tank setting pressure, defaulted to 25 in DefaultSettings.
		/// </summary>
		private System.Windows.Forms.TextBox textSettingPressureCargo;
		private System.Windows.Forms.TextBox textDraughtA6;
		private System.Windows.Forms.TextBox textDraughtA4;
		private System.Windows.Forms.TextBox textDraughtA2;
		private System.Windows.Forms.TextBox textDraughtA1;
		private System.Windows.Forms.TextBox textGMA6;
		private System.Windows.Forms.TextBox textGMA4;
		private System.Windows.Forms.TextBox textGMA2;
		private System.Windows.Forms.TextBox textGMA1;
		private System.Windows.Forms.TextBox textkrA6;
		private System.Windows.Forms.TextBox textkrA4;
		private System.Windows.Forms.TextBox textkrA2;
		private System.Windows.Forms.TextBox textkrA1;
		private System.Windows.Forms.TextBox textDraughtA14;
		private System.Windows.Forms.TextBox textDraughtA12a;
		private System.Windows.Forms.TextBox textDraughtA10;
		private System.Windows.Forms.TextBox textDraughtA9;
		private System.Windows.Forms.Button buttonLCA1;
		private System.Windows.Forms.Button buttonLCA2;
		private System.Windows.Forms.Button buttonLCA3;
		private System.Windows.Forms.Button buttonLCA8;
		private System.Windows.Forms.Button buttonLCA7a;
		private System.Windows.Forms.Button buttonLCA6;
		private System.Windows.Forms.Button buttonLCA5;
		private System.Windows.Forms.Button buttonLCA4;
		private System.Windows.Forms.Button buttonLCA9;
		private System.Windows.Forms.Button buttonLCA14;
		private System.Windows.Forms.Button buttonLCA13;
		private System.Windows.Forms.Button buttonLCA12a;
		private System.Windows.Forms.Button buttonLCA11;
		private System.Windows.Forms.Button buttonLCA10;
		private System.Windows.Forms.GroupBox groupBoxSettingPressure;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Carries the multi-line density hint built in SetUp; the picture itself acts only as a
		/// hover target.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBoxHelpDensity;
		private System.Windows.Forms.Button buttonLCA12b;
		private System.Windows.Forms.TextBox textDraughtA12b;
		private System.Windows.Forms.Label labelA12b;
		private System.Windows.Forms.PictureBox pictureBoxA12bPlan;
		private System.Windows.Forms.PictureBox pictureBoxA12bSec;
		private System.Windows.Forms.Button buttonLCA7b;
		private System.Windows.Forms.TextBox textkrA7b;
		private System.Windows.Forms.TextBox textGMA7b;
		private System.Windows.Forms.TextBox textDraughtA7b;
		private System.Windows.Forms.PictureBox pictureBoxA7bPlan;
		private System.Windows.Forms.PictureBox pictureBoxA7bSec;
		private System.Windows.Forms.Label labelA7b;
		/// <summary>
		/// Visible only outside the midship cargo area, where SetUp also refreshes its tooltip with
		/// the target positions.
		/// </summary>
		private System.Windows.Forms.Button buttonBMTargets;
	}
}
