/*
 * Sets up a dialog for 20 loading patterns of mid-hold-empty cases; each pattern has a draught
 * text box, a label, a button and four pictures. SetUp first runs DefaultSettings, then loads the
 * JBP parameter dataset either from an XML file or from the ship model. It then lets a saved
 * settings file overwrite the defaults, and last adapts the title, labels and targets button to
 * the cargo region. DefaultSettings sets the draughts, turns patterns on or off by hold type,
 * reworks the pattern 5 pictures, and seeds strength factors and selected load cases for each
 * pattern. The two overrides build default load case strings per pattern, one for the midship
 * region and one for the aft and forward regions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using Enums = GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public partial class HSR_Design_Bulk_BCA_MidHoldEmpty : HSR_ParentLCDialogBulk
	{
		#region private variables
		/// <summary>
		/// Base name of the per-dialog settings file; SetUp passes it to GetSettingsFileName to get
		/// the actual file name, which is then looked up in the setup directory.
		/// </summary>
		private const string		_xmlFileTemplate	= "CSRH_Design_Bulk_BCA_Empty";
		/// <summary>
		/// Designer container for components such as toolTip1.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The controls below are grouped by a two-digit pattern number 01 to 20: textDraughtNN
		/// holds the draught expression, labelLCNN shows the pattern number, buttonLCNN belongs to
		/// the pattern, and pictureNN_For, _Mid, _Aft and _Long are its images.
		/// </summary>
		private System.Windows.Forms.Button buttonParameters;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelLC16;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label labelLC17;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TextBox textDraught15;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.PictureBox picture16_Mid;
		private System.Windows.Forms.PictureBox picture16_Aft;
		private System.Windows.Forms.PictureBox picture16_Long;
		private System.Windows.Forms.PictureBox picture15_For;
		private System.Windows.Forms.PictureBox picture15_Mid;
		private System.Windows.Forms.PictureBox picture15_Aft;
		private System.Windows.Forms.PictureBox picture15_Long;
		private System.Windows.Forms.PictureBox picture14_For;
		private System.Windows.Forms.PictureBox picture14_Mid;
		private System.Windows.Forms.PictureBox picture14_Aft;
		private System.Windows.Forms.PictureBox picture14_Long;
		private System.Windows.Forms.PictureBox picture13_For;
		private System.Windows.Forms.PictureBox picture13_Mid;
		private System.Windows.Forms.PictureBox picture13_Aft;
		private System.Windows.Forms.PictureBox picture13_Long;
		private System.Windows.Forms.PictureBox picture12_For;
		private System.Windows.Forms.PictureBox picture12_Mid;
		private System.Windows.Forms.PictureBox picture12_Aft;
		private System.Windows.Forms.PictureBox picture12_Long;
		private System.Windows.Forms.PictureBox picture16_For;
		private System.Windows.Forms.PictureBox picture10_For;
		private System.Windows.Forms.PictureBox picture10_Mid;
		private System.Windows.Forms.PictureBox picture10_Aft;
		private System.Windows.Forms.PictureBox picture10_Long;
		private System.Windows.Forms.PictureBox picture09_For;
		private System.Windows.Forms.PictureBox picture09_Mid;
		private System.Windows.Forms.PictureBox picture09_Aft;
		private System.Windows.Forms.PictureBox picture09_Long;
		private System.Windows.Forms.PictureBox picture08_For;
		private System.Windows.Forms.PictureBox picture08_Mid;
		private System.Windows.Forms.PictureBox picture08_Aft;
		private System.Windows.Forms.PictureBox picture08_Long;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label labelLC14;
		private System.Windows.Forms.Label labelLC15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.PictureBox picture17_For;
		private System.Windows.Forms.PictureBox picture17_Mid;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.PictureBox picture17_Aft;
		private System.Windows.Forms.PictureBox picture17_Long;
		private System.Windows.Forms.Label labelLC13;
		private System.Windows.Forms.Label labelLC12;
		private System.Windows.Forms.Label labelLC10;
		private System.Windows.Forms.Label labelLC09;
		private System.Windows.Forms.Label labelLC08;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonDefault;
		private System.Windows.Forms.TextBox textDraught05;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.PictureBox picture07_For;
		private System.Windows.Forms.PictureBox picture07_Mid;
		private System.Windows.Forms.PictureBox picture07_Aft;
		private System.Windows.Forms.PictureBox picture07_Long;
		private System.Windows.Forms.PictureBox picture06_For;
		private System.Windows.Forms.PictureBox picture06_Mid;
		private System.Windows.Forms.PictureBox picture06_Aft;
		private System.Windows.Forms.PictureBox picture06_Long;
		private System.Windows.Forms.PictureBox picture05_For;
		private System.Windows.Forms.PictureBox picture05_Mid;
		private System.Windows.Forms.PictureBox picture05_Aft;
		private System.Windows.Forms.PictureBox picture05_Long;
		private System.Windows.Forms.PictureBox picture04_For;
		private System.Windows.Forms.PictureBox picture04_Mid;
		private System.Windows.Forms.PictureBox picture04_Aft;
		private System.Windows.Forms.PictureBox picture04_Long;
		private System.Windows.Forms.Button buttonMaxCargoMass;
		private System.Windows.Forms.PictureBox picture03_For;
		private System.Windows.Forms.PictureBox picture03_Mid;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.PictureBox picture03_Aft;
		private System.Windows.Forms.PictureBox picture03_Long;
		private System.Windows.Forms.Label labelLC07;
		private System.Windows.Forms.Label labelLC06;
		private System.Windows.Forms.Label labelLC05;
		private System.Windows.Forms.Label labelLC04;
		private System.Windows.Forms.Label labelLC03;
		private System.Windows.Forms.PictureBox picture02_For;
		private System.Windows.Forms.PictureBox picture02_Mid;
		private System.Windows.Forms.PictureBox picture02_Aft;
		private System.Windows.Forms.PictureBox picture02_Long;
		private System.Windows.Forms.Label labelLC02;
		private System.Windows.Forms.PictureBox picture01_For;
		private System.Windows.Forms.PictureBox picture01_Mid;
		private System.Windows.Forms.PictureBox picture01_Aft;
		private System.Windows.Forms.PictureBox picture01_Long;
		private System.Windows.Forms.Label labelLC01;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textDraught14;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox textDraught07;
		private System.Windows.Forms.TextBox textDraught06;
		private System.Windows.Forms.TextBox textDraught01;
		private System.Windows.Forms.TextBox textDraught02;
		private System.Windows.Forms.TextBox textDraught03;
		private System.Windows.Forms.TextBox textDraught04;
		private System.Windows.Forms.TextBox textDraught08;
		private System.Windows.Forms.TextBox textDraught09;
		private System.Windows.Forms.TextBox textDraught10;
		private System.Windows.Forms.TextBox textDraught12;
		private System.Windows.Forms.TextBox textDraught13;
		private System.Windows.Forms.TextBox textDraught17;
		private System.Windows.Forms.TextBox textDraught16;
		private System.Windows.Forms.Button buttonLC07;
		private System.Windows.Forms.Button buttonLC06;
		private System.Windows.Forms.Button buttonLC05;
		private System.Windows.Forms.Button buttonLC04;
		private System.Windows.Forms.Button buttonLC03;
		private System.Windows.Forms.Button buttonLC02;
		private System.Windows.Forms.Button buttonLC01;
		private System.Windows.Forms.Button buttonLC14;
		private System.Windows.Forms.Button buttonLC13;
		private System.Windows.Forms.Button buttonLC12;
		private System.Windows.Forms.Button buttonLC10;
		private System.Windows.Forms.Button buttonLC09;
		private System.Windows.Forms.Button buttonLC08;
		private System.Windows.Forms.Button buttonLC15;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button buttonLC17;
		private System.Windows.Forms.Button buttonLC16;		
		private System.Windows.Forms.Button buttonLC11;
		private System.Windows.Forms.TextBox textDraught11;
		private System.Windows.Forms.PictureBox picture11_Mid;
		private System.Windows.Forms.PictureBox picture11_Long;
		private System.Windows.Forms.Label labelLC11;
		private System.Windows.Forms.PictureBox picture11_For;
		private System.Windows.Forms.PictureBox picture11_Aft;
		private System.Windows.Forms.Button buttonBMTargets;
		private System.Windows.Forms.Button buttonLC18;
		private System.Windows.Forms.TextBox textDraught18;
		private System.Windows.Forms.PictureBox picture18_For;
		private System.Windows.Forms.PictureBox picture18_Mid;
		private System.Windows.Forms.PictureBox picture18_Aft;
		private System.Windows.Forms.PictureBox picture18_Long;
		private System.Windows.Forms.Label labelLC18;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Button buttonLC20;
		private System.Windows.Forms.TextBox textDraught20;
		private System.Windows.Forms.Label labelLC20;
		private System.Windows.Forms.Button buttonLC19;
		private System.Windows.Forms.TextBox textDraught19;
		private System.Windows.Forms.Label labelLC19;
		private System.Windows.Forms.PictureBox picture20_For;
		private System.Windows.Forms.PictureBox picture20_Mid;
		private System.Windows.Forms.PictureBox picture20_Aft;
		private System.Windows.Forms.PictureBox picture19_For;
		private System.Windows.Forms.PictureBox picture19_Mid;
		private System.Windows.Forms.PictureBox picture19_Aft;
		private System.Windows.Forms.PictureBox picture20_Long;
		private System.Windows.Forms.PictureBox picture19_Long;		
		double[] _MBLK = new double[6];

		#endregion key
		public HSR_Design_Bulk_BCA_MidHoldEmpty()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Set after InitializeComponent so the pattern count is 20, matching the 20 sets of
			// controls; the loops in DefaultSettings run from 1 to GetLoadingPatternCount().
			_LP_COUNT = 20;			
		}		
		/// <summary>
		/// Hands the designer's toolTip1 to base-class code, so every tooltip it sets lands on this
		/// form's tooltip component.
		/// </summary>
		protected override System.Windows.Forms.ToolTip ToolTip
		{
			get { return toolTip1; }
		}
		public override void SetUp()
		{
			// The load case manager gets the tooltip before DefaultSettings runs, because
			// DefaultSettings already sets selected load cases for each pattern.
			_lcManager.ToolTip = ToolTip;
			// Defaults come first so that anything later read from the settings file overwrites
			// them; patterns missing from the file keep their defaults.
			DefaultSettings();
			// A fresh parameter dataset is built on every SetUp, so values from an earlier call
			// are not carried over.
			this._ParametersDataSet = GALDALOR.Nauticus.Hull.CsisModel.JBP_Parameters.CreateDataSet();
			string fileName = System.IO.Path.Combine(this._setupDirectory, _parametersXML);
			if(System.IO.File.Exists(fileName))
			{						
				// Clear before ReadXml so that rows from CreateDataSet are not merged with the
				// file's rows.
				this._ParametersDataSet.Clear();
				this._ParametersDataSet.ReadXml(fileName);
				// AcceptChanges marks the loaded rows as unchanged, so only the user's later edits
				// count as changes.
				this._ParametersDataSet.AcceptChanges();
			}
			else
			{
				// With no parameter file on disk, the values come from the ship model instead, and
				// are likewise accepted as the unchanged baseline.
				JBP_Parameters.LoadParametersFromCSIS(this._csisShip, this._ParametersDataSet);
				this._ParametersDataSet.AcceptChanges();
			}
			// Copies _kr and _GM out of whichever dataset source was used; they are passed by ref
			// and set in place.
			JBP_Parameters.GetParametersFromDataSet(this._ParametersDataSet, ref _kr, ref _GM);			
			// xml data file
			fileName = System.IO.Path.Combine(this._setupDirectory, this.GetSettingsFileName(HSR_Design_Bulk_BCA_MidHoldEmpty._xmlFileTemplate));						
			// When no saved settings file exists, the values written by DefaultSettings stay in
			// effect.
			if(System.IO.File.Exists(fileName))
			{		
				this.ReadXML(fileName);
			}
			// Fills the "<CargoRegion>" placeholder in the title with the short text of the
			// current region; if the title has no placeholder, it stays the same.
			this.Text = this.Text.Replace("<CargoRegion>", Enums.CargoRegion.ShortText(_cargoRegion));
			//Not for midshipCargo
			if(_cargoRegion == Enums.CargoRegionEnum.ForwardRegion || _cargoRegion == Enums.CargoRegionEnum.AftRegion)
			{
				// For the forward and aft regions, patterns 14 and 15 are hidden, even if
				// DefaultSettings had left them enabled.
				ShowLoadingPattern(14, false);
				ShowLoadingPattern(15, false);

				// Because 14 and 15 are hidden, the shown numbers of patterns 16 to 20 move down
				// by two (16 shows "14" and so on up to 20 showing "18"), keeping the visible
				// numbers without gaps. The internal pattern numbers stay the same.
				this.labelLC16.Text = "14";
				this.labelLC17.Text = "15";
				this.labelLC18.Text = "16";
				this.labelLC19.Text = "17";
				this.labelLC20.Text = "18";
			}

			// The targets button and its tooltip are shown only outside the midship cargo area; in
			// the midship region the button is hidden.
			if(_cargoRegion != Enums.CargoRegionEnum.MidshipCargoArea)
			{
				buttonBMTargets.Visible = true;
				UpdateBMTargetPositionsToolTipText(buttonBMTargets, toolTip1);
			}
			else
			{
				buttonBMTargets.Visible = false;
			}
		}
		private void DefaultSettings()
		{
			// Each draught box holds an expression based on Tsc, for example "0.67Tsc" for
			// patterns 6 and 7. Patterns 5 and 14 to 20 start empty.
			this.textDraught01.Text = "Tsc";
			this.textDraught02.Text = "Tsc";
			this.textDraught03.Text = "Tsc";
			this.textDraught04.Text = "Tsc";
			this.textDraught05.Text = "";
			this.textDraught06.Text = "0.67Tsc"; 
			this.textDraught07.Text = "0.67Tsc";
			this.textDraught08.Text = "0.75Tsc";
			this.textDraught09.Text = "0.75Tsc";
			this.textDraught10.Text = "Tsc";
			this.textDraught11.Text = "Tsc";
			this.textDraught12.Text = "Tsc";
			this.textDraught13.Text = "Tsc";
			this.textDraught14.Text = "";
			this.textDraught15.Text = "";
			this.textDraught16.Text = "";
			this.textDraught17.Text = "";
			this.textDraught18.Text = "";
			this.textDraught19.Text = "";
			this.textDraught20.Text = "";

			// When _noMP is set, patterns 6 to 9 are disabled.
			if(_noMP)
			{
				EnableLoadingPattern(6, false);
				EnableLoadingPattern(7, false);
				EnableLoadingPattern(8, false);
				EnableLoadingPattern(9, false);
			}

			// Hold index 1 decides between two choices: if it is not a BulcCargoWBHold, patterns
			// 14 and 15 are disabled; if it is, pattern 5 is disabled instead. So each call
			// disables one of these two choices.
			if(GetCargoHoldType(1) != CompartmentTypeEnum.BulcCargoWBHold)
			{
				EnableLoadingPattern(14, false);
				EnableLoadingPattern(15, false);
			}
            //LC5 Midship cargo Empty, if wing tank is open hold type
			if(GetCargoHoldType(1) == CompartmentTypeEnum.BulcCargoWBHold)
			{
				EnableLoadingPattern(5, false);
			}

			// If hold index 0 is a BulcCargoWBHold, the pattern 5 long view is mirrored left to
			// right, and the aft and forward images are swapped to match the mirrored layout.
			if(GetCargoHoldType(0) == CompartmentTypeEnum.BulcCargoWBHold)
			{
				// The null-conditional call skips the flip when there is no image.
				picture05_Long.Image?.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
				// Both images are saved in temporaries before either box is reassigned; assigning
				// directly would lose one of them.
				System.Drawing.Image tempImage	= picture05_Aft.Image;
				System.Drawing.Image tempImage1	= picture05_For.Image;
				picture05_Aft.Image				= tempImage1;
				picture05_For.Image				= tempImage;
			}
			else if(
				GetCargoHoldType(0) != CompartmentTypeEnum.BulcCargoWBHold &&
				GetCargoHoldType(1) != CompartmentTypeEnum.BulcCargoWBHold &&
				GetCargoHoldType(2) != CompartmentTypeEnum.BulcCargoWBHold)
			{
				// The mid and forward boxes get the same Image object as the aft box, not copies,
				// so all three show the aft picture.
				picture05_Mid.Image = picture05_Aft.Image;
				picture05_For.Image = picture05_Aft.Image;
				// A missing long image gives 0 for width and height, so both calls below get
				// coordinates near zero.
				int x = picture05_Long.Image?.Width ?? 0;
				int y = picture05_Long.Image?.Height ?? 0;
				// Example: for a 120 by 60 image, the first call gets x = 100 (five sixths of the
				// width) and y = 30; the second gets x = 60 and y = 58.
				Int32 xInt32 = Convert.ToInt32(x * 0.8333333333333334d);
				Int32 yInt32 = Convert.ToInt32(y/2.0d);
				FillImageRectangle(picture05_Long.Image, xInt32,yInt32, Color.FromArgb(255, 255, 255));
				xInt32 	= Convert.ToInt32(x/2.0d);
				yInt32	= y-2;
				// The second call uses a different RGB colour, (200, 150, 100), at mid-width just
				// above the bottom edge.
				FillImageRectangle(picture05_Long.Image, xInt32,yInt32, Color.FromArgb(200, 150, 100));
			}
			// Each pattern gets four default factor strings: the first pair goes to the bending
			// moment factors as hog then sag, and the second pair goes to the shear force factors
			// as hog then sag.
			for(int i = 1; i <= this.GetLoadingPatternCount(); i++)
			{
				string sogHSO = "";
				string sogHOG = "";
				string soscHSO = "";
				string soscHOG = "";
				this.GetDefaultSWFactors(i, out sogHSO, out sogHOG, out soscHSO, out soscHOG);
				this.SetBendingMomentFactors(i, sogHSO, Enums.HSRHogSagEnum.Hog);
				this.SetBendingMomentFactors(i, sogHOG, Enums.HSRHogSagEnum.Sag);
				this.SetShearForceFactors(i, soscHSO, Enums.HSRHogSagEnum.Hog);
				this.SetShearForceFactors(i, soscHOG, Enums.HSRHogSagEnum.Sag);
			}
			//Initialise Selected Load Cases
			for(int i = 1; i <= this.GetLoadingPatternCount(); i++)
			{
				// Runs in its own loop after all the factors are set; each pattern's selected load
				// cases start as its default string.
				this.SetSelectedLoadCases(i, this.GetDefaultLoadCases(i));
			}
			// The targets string is reset to empty, so targets from an earlier setup are not kept.
			this._targetPositions = "";
		}
		/// <summary>
		/// Builds the default load case string for one pattern in the midship region. Cases are
		/// collected in two ordered lists, normal and harbour. They are then combined by
		/// CreateLoadCaseString, with isHarbourCondition telling it which kind of condition the
		/// pattern is.
		/// </summary>
		protected override string GetDefaultLoadCasesMidshipCargoRegion(int loadingPattern)
		{
			System.Collections.Generic.List<Enums.HSRLoadCaseEnum> normal = new System.Collections.Generic.List<Enums.HSRLoadCaseEnum>();
			System.Collections.Generic.List<Enums.HSRLoadCaseEnum> harbour = new System.Collections.Generic.List<Enums.HSRLoadCaseEnum>();				
			// A pattern number outside 1 to 20 matches no case, so both lists stay empty when they
			// are passed on.
			switch(loadingPattern)
			{
				// Pattern 1 has only harbour cases, ballast and loaded, in sea and in repair; its
				// normal list stays empty.
				case 1:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);					
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRep);					
					break;
				// Patterns 2, 3 and 4 give the same result: only the two ballast harbour cases.
				case 2:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);
					break;
				case 3:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);
					break;						
				case 4:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);
					break;						
				case 5:
					// Pattern 5 gets its six harbour cases only if any of hold indices 0 to 2 is a
					// BulcCargoWBHold. Its five normal cases are added in every case.
					if(GetCargoHoldType(0) == CompartmentTypeEnum.BulcCargoWBHold || 
						GetCargoHoldType(1) == CompartmentTypeEnum.BulcCargoWBHold || 
						GetCargoHoldType(2) == CompartmentTypeEnum.BulcCargoWBHold)
					{
						harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
						harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);					
						harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSeaBW);											
						harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRepBW);			
						harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRep);
						harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSea);									
					}
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmpty);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSeaBW);											
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRepBW);			
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRepBW);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSeaBW);					
					break;						
				// Patterns 6 and 7 give the same result: the mid-hold case plus the loaded sea and
				// repair harbour cases, with no normal cases.
				case 6:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyMidHold);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRep);
					break;						
				case 7:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyMidHold);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSea);		
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRep);
					break;						
				// Patterns 8 and 9 give the same result: six harbour cases, then GZero and the two
				// loaded BW cases as normal.
				case 8:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);					
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSeaBW);											
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRepBW);			
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRep);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSea);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyGZero);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRepBW);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSeaBW);
					break;						
				case 9:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);					
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSeaBW);											
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRepBW);			
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRep);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSea);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyGZero);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRepBW);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSeaBW);
					break;						
				case 10:
					// In pattern 10, the mid-hold harbour case is added first, and only when
					// Is05LOutsideMidHold is true; the rest of the list follows after it.
					if(this.Is05LOutsideMidHold)
					{
						harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyMidHold);//Midship cargo, no negative 05S.
					}
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);					
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRep);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmpty);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRepBW);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSeaBW);
					break;						
				case 11:
					// Pattern 11 applies the same Is05LOutsideMidHold rule as pattern 10. It has
					// only the ballast harbour cases, and it also adds GZero to the normal list.
					if(this.Is05LOutsideMidHold)
					{
						harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyMidHold);//Midship cargo, no negative 05S.
					}
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmpty);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyGZero);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRepBW);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSeaBW);
					break;						
				// Patterns 12 and 13 give the same result: the mid-hold case leads five harbour
				// cases, with three normal cases.
				case 12:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyMidHold);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRep);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmpty);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRepBW);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSeaBW);
					break;						
				case 13:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyMidHold);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRep);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSea);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRep);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmpty);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedRepBW);					
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyLoadedSeaBW);
					break;						
				case 14:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyMidHold);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSeaBW);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRepBW);
					// In pattern 14, the mid-hold-empty and GZero normal cases come before the BW
					// cases, and only when Is05LOutsideMidHold is true.
					if(this.Is05LOutsideMidHold)
					{
						normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmpty);//Midship cargo, no negative 05S.
						normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyGZero);
					}
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSeaBW);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRepBW);
					break;						
				case 15:
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSeaBW);
					harbour.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRepBW);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastSeaBW);
					normal.Add(Enums.HSRLoadCaseEnum.DryMidHoldEmptyBallastRepBW);
					break;						
				// Patterns 16 to 20 each use the in-port case alone, in both lists.
				case 16:
					harbour.Add(Enums.HSRLoadCaseEnum.LCInport);
					normal.Add(Enums.HSRLoadCaseEnum.LCInport);
					break;						
				case 17:
					harbour.Add(Enums.HSRLoadCaseEnum.LCInport);
					normal.Add(Enums.HSRLoadCaseEnum.LCInport);
					break;						
				case 18:
					harbour.Add(Enums.HSRLoadCaseEnum.LCInport);
					normal.Add(Enums.HSRLoadCaseEnum.LCInport);
					break;						
				case 19:
					harbour.Add(Enums.HSRLoadCaseEnum.LCInport);
					normal.Add(Enums.HSRLoadCaseEnum.LCInport);
					break;						
				case 20:
					harbour.Add(Enums.HSRLoadCaseEnum.LCInport);
					normal.Add(Enums.HSRLoadCaseEnum.LCInport);
					break;						
			}
			// The order in which items were added to each list is the order passed on.
			return LoadCaseManager.CreateLoadCaseString(normal, harbour, this.isHarbourCondition(loadingPattern));
		}
		/// <summary>
		/// Sends the pattern to the aft or forward region builder based on GetCargoRegion. Any
		/// other region returns an empty string.
		/// </summary>
		protected override string GetDefaultLoadCasesAftAndForwardRegion(int loadingPattern)
		{
            string defaultLCCases = "";
			switch(GetCargoRegion())
			{
				case Enums.CargoRegionEnum.AftRegion:
					defaultLCCases = GetDefaultLoadCasesAftRegion(loadingPattern);
					break;
				case Enums.CargoRegionEnum.ForwardRegion:
					defaultLCCases = GetDefaultLoadCasesForwardRegion(loadingPattern);
					break;
				default:
					break;
			}
			return defaultLCCases;
		}		     	
	}
}
