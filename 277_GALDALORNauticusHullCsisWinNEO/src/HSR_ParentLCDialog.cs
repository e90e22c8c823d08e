using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Base of the HSR design load-condition dialogs: the loading patterns (numbered from 1, their controls named by
	/// the pattern's ID), the load cases and still-water factors selected per pattern, the ship and the mid hold.
	/// </summary>
	public class HSR_ParentLCDialog : Form
	{
		protected int _lpCount;
		protected LoadCaseManager _lcManager = new LoadCaseManager();
		protected CargoRegionEnum _cargoRegion = CargoRegionEnum.MidshipCargoArea;
		protected CsisShip _csisShip;
		protected GALDALOR.Nauticus.Hull.Model.Ship _shipHullModel;
		protected EditCompartmentController _ctrl;
		protected string _setupDirectory = "";
		protected string _targetPositions = "";
		private double _xAftBulkhead, _xForeBulkhead, _xMidship;

		protected virtual ToolTip ToolTip { get { return null; } }
		public virtual void SetUp() { }
		protected virtual string GetDefaultLoadCasesMidshipCargoRegion(int loadingPattern) { return ""; }
		protected virtual string GetDefaultLoadCasesAftAndForwardRegion(int loadingPattern) { return ""; }
		// the aft and forward regions take the midship defaults where a dialog has no table of their own
		protected virtual string GetDefaultLoadCasesAftRegion(int loadingPattern) { return GetDefaultLoadCasesMidshipCargoRegion(loadingPattern); }
		protected virtual string GetDefaultLoadCasesForwardRegion(int loadingPattern) { return GetDefaultLoadCasesMidshipCargoRegion(loadingPattern); }
		protected virtual bool isHarbourCondition(int loadingPattern) { return false; }
		protected virtual string GetLoadingPatternID(int loadingPattern) { return loadingPattern >= 1 && loadingPattern <= _plainPatternIds.Count ? _plainPatternIds[loadingPattern - 1] : loadingPattern.ToString("00"); }
		protected virtual bool IsTanker { get { return false; } }
		public virtual HSRLoadScenarioEnum GetLoadScenario(int lp, int lc) { return HSRLoadScenarioEnum.Undefined; }
		public virtual int GetTransversePositionCount() { return 1; }

		public CargoRegionEnum CargoRegion { get { return _cargoRegion; } set { _cargoRegion = value; } }
		public CargoRegionEnum GetCargoRegion() { return _cargoRegion; }
		public void SetSetupDirectory(string setupDirectory) { _setupDirectory = setupDirectory; }
		public void SetCSISShip(CsisShip ship) { _csisShip = ship; }
		public void SetShipHullModel(GALDALOR.Nauticus.Hull.Model.Ship ship) { _shipHullModel = ship; }
		public void SetEditCompartmentController(EditCompartmentController ctrl) { _ctrl = ctrl; }
		public void SetBulkheadPositions(double xAft, double xFore) { _xAftBulkhead = xAft; _xForeBulkhead = xFore; }
		public void SetMidshipPosition(double x) { _xMidship = x; }
		public int GetLoadingPatternCount() { return _lpCount; }
		/// <summary>The design dialogs serve strength conditions; a fatigue dialog says otherwise.</summary>
		protected virtual bool isFatigueCondition() { return false; }
		public virtual string GetXMLString() { return ""; }
		public virtual void SetXMLString(string xml) { }

		/// <summary>Mid hold length over the rule length.</summary>
		protected double CargoTankLengthOnRuleLengthFactor
		{
			get { return (_xForeBulkhead - _xAftBulkhead) / _shipHullModel.MainDimensions.L; }
		}

		/// <summary>True when the mid hold reaches outside the midship part, 0.4L about the midship position.</summary>
		protected bool IsMidHoldOutsideMidship
		{
			get
			{
				double half = 0.2 * _shipHullModel.MainDimensions.L;
				return _xAftBulkhead < _xMidship - half || _xForeBulkhead > _xMidship + half;
			}
		}

		/// <summary>True when midship, 0.5L from the aft perpendicular (bulkhead positions in mm, L in m), lies outside the mid hold.</summary>
		protected bool Is05LOutsideMidHold
		{
			get
			{
				double x05L = 500.0 * _ctrl.ShipHM.MainDimensions.L;
				return x05L < _xAftBulkhead || x05L > _xForeBulkhead;
			}
		}

		protected string GetSettingsFileName(string template)
		{
			return template + "_" + _cargoRegion + ".xml";
		}

		/// <summary>Midship defaults in the midship region, the regional ones elsewhere.</summary>
		protected string GetDefaultLoadCases(int loadingPattern)
		{
			return _cargoRegion == CargoRegionEnum.MidshipCargoArea
				? GetDefaultLoadCasesMidshipCargoRegion(loadingPattern)
				: GetDefaultLoadCasesAftAndForwardRegion(loadingPattern);
		}

		/// <summary>Still-water factors per load case: empty keeps the factor 1 of every case.</summary>
		protected void GetDefaultSWFactors(int loadingPattern, out string bmHog, out string bmSag, out string sfHog, out string sfSag)
		{
			bmHog = bmSag = sfHog = sfSag = "";
		}

		public string GetSelectedLoadCases(int lp) { return _lcManager.GetLoadCases(lp); }
		public void SetSelectedLoadCases(int lp, string loadCases)
		{
			_lcManager.SetLoadCases(lp, loadCases);
			Control button = FindControl("buttonLC" + GetLoadingPatternID(lp));
			if (button != null)
				_lcManager.ShowLoadCases(button, loadCases);
		}
		public string GetBendingMomentFactors(int lp, HSRHogSagEnum hogSag) { return _lcManager.GetFactors(lp, hogSag, true); }
		public void SetBendingMomentFactors(int lp, string factors, HSRHogSagEnum hogSag) { _lcManager.SetFactors(lp, hogSag, true, factors); }
		public string GetShearForceFactors(int lp, HSRHogSagEnum hogSag) { return _lcManager.GetFactors(lp, hogSag, false); }
		public void SetShearForceFactors(int lp, string factors, HSRHogSagEnum hogSag) { _lcManager.SetFactors(lp, hogSag, false, factors); }

		/// <summary>The load case at position loadCase (from 1) among the selected cases of the pattern.</summary>
		public HSRLoadCaseEnum GetLoadCase(int loadingPattern, int loadCase)
		{
			List<string> names = LoadCaseManager.GetNames(GetSelectedLoadCases(loadingPattern));
			if (loadCase < 1 || loadCase > names.Count)
				return HSRLoadCaseEnum.Undefined;
			foreach (HSRLoadCaseEnum e in Enum.GetValues(typeof(HSRLoadCaseEnum)))
			{
				if (LoadCaseManager.Name(e) == names[loadCase - 1])
					return e;
			}
			return HSRLoadCaseEnum.Undefined;
		}

		/// <summary>Opens the load case dialog of the pattern and keeps its selection and factors on OK.</summary>
		protected void SetLoadCasesAndSWFactors(int lp)
		{
			string bmHog, bmSag, sfHog, sfSag;
			using (HSR_LoadCasesDlg dlg = new HSR_LoadCasesDlg(isHarbourCondition(lp), isFatigueCondition(), IsTanker, GetSelectedLoadCases(lp),
				GetBendingMomentFactors(lp, HSRHogSagEnum.Hog), GetBendingMomentFactors(lp, HSRHogSagEnum.Sag),
				GetShearForceFactors(lp, HSRHogSagEnum.Hog), GetShearForceFactors(lp, HSRHogSagEnum.Sag), GetLoadingPatternID(lp)))
			{
				GetDefaultSWFactors(lp, out bmHog, out bmSag, out sfHog, out sfSag);
				dlg.SetDefaultValues(GetDefaultLoadCases(lp), bmHog, bmSag, sfHog, sfSag);
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				SetSelectedLoadCases(lp, dlg.GetLoadCases());
				SetBendingMomentFactors(lp, dlg.GetFactorsBM(HSRHogSagEnum.Hog), HSRHogSagEnum.Hog);
				SetBendingMomentFactors(lp, dlg.GetFactorsBM(HSRHogSagEnum.Sag), HSRHogSagEnum.Sag);
				SetShearForceFactors(lp, dlg.GetFactorsSF(HSRHogSagEnum.Hog), HSRHogSagEnum.Hog);
				SetShearForceFactors(lp, dlg.GetFactorsSF(HSRHogSagEnum.Sag), HSRHogSagEnum.Sag);
			}
		}

		/// <summary>Enables or disables every control of the pattern (text boxes, button, label, pictures).</summary>
		protected void EnableLoadingPattern(int lp, bool enable)
		{
			foreach (Control c in PatternControls(lp))
				c.Enabled = enable;
		}

		/// <summary>Shows or hides every control of the pattern.</summary>
		protected void ShowLoadingPattern(int lp, bool show)
		{
			foreach (Control c in PatternControls(lp))
				c.Visible = show;
		}

		private List<Control> PatternControls(int lp)
		{
			Regex own = new Regex("^(textDraught|textGM|textkr|buttonLC|labelLC|label|pictureBox|picture)" + Regex.Escape(GetLoadingPatternID(lp)) + "(Sec|Plan|_Long|_Aft|_Mid|_For)?$");
			return AllControls(this).Where(c => own.IsMatch(c.Name)).ToList();
		}

		protected void UpdateBMTargetPositionsToolTipText(Button button, ToolTip toolTip)
		{
			toolTip.SetToolTip(button, "BM target positions: " + (_targetPositions.Length > 0 ? _targetPositions : "none"));
		}

		protected bool CheckDraught() { return CheckExpressions("textDraught"); }
		protected bool CheckGM() { return CheckExpressions("textGM"); }
		protected bool Checkkr() { return CheckExpressions("textkr"); }

		/// <summary>Target positions are numbers separated by ';' (none is allowed).</summary>
		protected bool CheckTargetPositions()
		{
			return MomentTargetsDlg.IsValid(_targetPositions);
		}

		// A value is a number, a factor times a ship symbol (0.9Tsc, 0.35B, TBA) or empty; wrong ones turn salmon.
		private bool CheckExpressions(string prefix)
		{
			Regex expression = new Regex(@"^\s*(([0-9]*[.,]?[0-9]+)?\s*(Tsc|TBA|D|B|L)|[0-9]*[.,]?[0-9]+)?\s*$");
			bool ok = true;
			foreach (Control c in AllControls(this))
			{
				if (c is TextBox && c.Name.StartsWith(prefix) && c.Enabled)
				{
					bool valid = expression.IsMatch(c.Text);
					c.BackColor = valid ? SystemColors.Window : Color.Salmon;
					ok &= valid;
				}
			}
			return ok;
		}

		private Control FindControl(string name)
		{
			foreach (Control c in AllControls(this))
			{
				if (c.Name == name)
					return c;
			}
			return null;
		}

		private static IEnumerable<Control> AllControls(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control child in AllControls(c))
					yield return child;
			}
		}
	
		protected double _scantlingDraught, _minimumBallastDraught, _normalBallastDraught, _heavyBallastDraught, _mouldedBreadth;

		/// <summary>The vessel's folder.</summary>
		public string DataDirectory { get; set; } = "";
		public void SetScantlingDraught(double t) { _scantlingDraught = t; }
		public void SetMinimumBallastDraught(double t) { _minimumBallastDraught = t; }
		public void SetNormalBallastDraught(double t) { _normalBallastDraught = t; }
		public void SetHeavyBallastDraught(double t) { _heavyBallastDraught = t; }
		public void SetMouldedBreadth(double b) { _mouldedBreadth = b; }
		public string GetTargetPositions() { return _targetPositions; }

		public double GetDraught(int lp) { return Evaluate(ControlText("textDraught" + GetLoadingPatternID(lp))); }
		/// <summary>A dialog without GM and kr per pattern takes the ship's (_GM, _kr) for every pattern.</summary>
		protected double _kr, _GM;
		public double GetGM(int lp) { return FindControl("textGM" + GetLoadingPatternID(lp)) == null ? _GM : Evaluate(ControlText("textGM" + GetLoadingPatternID(lp))); }
		public double Getkr(int lp) { return FindControl("textkr" + GetLoadingPatternID(lp)) == null ? _kr : Evaluate(ControlText("textkr" + GetLoadingPatternID(lp))); }

		public int GetLoadCaseCount(int lp) { return LoadCaseManager.GetNames(GetSelectedLoadCases(lp)).Count; }

		/// <summary>The load case at position loadCase (from 1) is ticked for hog or sag ("name,hog,sag").</summary>
		public bool IsLoadCombinationSelected(int lp, int loadCase, HSRHogSagEnum hogSag)
		{
			string[] entries = GetSelectedLoadCases(lp).Split(';');
			if (loadCase < 1 || loadCase > entries.Length)
				return false;
			string[] fields = entries[loadCase - 1].Split(',');
			return fields.Length == 3 && bool.TryParse(fields[hogSag == HSRHogSagEnum.Hog ? 1 : 2], out bool selected) && selected;
		}

		public double GetBendingMomentFactor(int lp, int loadCase, HSRHogSagEnum hogSag) { return Factor(GetBendingMomentFactors(lp, hogSag), loadCase); }
		public double GetShearForceFactor(int lp, int loadCase, HSRHogSagEnum hogSag) { return Factor(GetShearForceFactors(lp, hogSag), loadCase); }

		/// <summary>The loading condition of the pattern (fatigue patterns: full load, ballast ...) from its condition list, if the dialog has one.</summary>
		public virtual LoadingTypeEnum GetCondition(int lp)
		{
			return Enum.TryParse(ControlText("comboCondition" + GetLoadingPatternID(lp)), out LoadingTypeEnum condition) ? condition : LoadingTypeEnum.Undefined;
		}

		/// <summary>The hull girder corrections of a load combination: vertical bending moment and shear force corrected, horizontal and torsional not.</summary>
		public HSRMomentCorrectionEnum GetBendingMomentCorrectionType(int lp) { return HSRMomentCorrectionEnum.Yes; }
		public HSRShearForceCorrectionEnum GetShearForceCorrectionType(int lp, int loadCase, HSRHogSagEnum hogSag) { return HSRShearForceCorrectionEnum.Yes; }
		public HSRMomentCorrectionEnum GetHorizontalBendingMomentCorrectionType(int lp, int loadCase) { return HSRMomentCorrectionEnum.No; }
		public HSRMomentCorrectionEnum GetTorsionalMomentCorrectionType(int lp, int loadCase) { return HSRMomentCorrectionEnum.No; }
		public AftBulkheadForAdjustmentOfSFEnum GetAftBulkheadForAdjustmentOfSF(int lp) { return AftBulkheadForAdjustmentOfSFEnum.NA; }

		/// <summary>Adds, per load condition to create for the combination, whether it is a maximum shear force condition and its
		/// target bulkhead; returns the number of conditions. Plainly one condition, not at maximum shear force.</summary>
		public virtual int GetMaxSFLC(int lp, int loadCase, HSRHogSagEnum hogSag, List<bool> maxSFLC, List<TargetSFBulkheadEnum> targetSFBhd)
		{
			maxSFLC.Add(false);
			targetSFBhd.Add(TargetSFBulkheadEnum.Omt16);
			return maxSFLC.Count;
		}

		/// <summary>"NNN_pattern_case_HogSag", the shear force target bulkhead appended when the combination gives more than one condition.</summary>
		public string GetLoadCombinationName(int lp, int loadCase, HSRHogSagEnum hogSag, int prefixNumber, int count, TargetSFBulkheadEnum targetSFBhd)
		{
			return prefixNumber.ToString("000") + "_" + GetLoadingPatternID(lp) + "_" + LoadCaseManager.Name(GetLoadCase(lp, loadCase)) + "_" + hogSag + (count > 1 ? "_" + targetSFBhd : "");
		}

		// the still-water factor of the case (';'-separated, from 1); 1 where none is given
		private static double Factor(string factors, int loadCase)
		{
			string[] values = factors.Split(';');
			return loadCase >= 1 && loadCase <= values.Length && values[loadCase - 1].Trim().Length > 0 ? ConvertString.ToDouble(values[loadCase - 1]) : 1.0;
		}

		// "0.9Tsc", "0.35B", "TBA" or a number (see CheckExpressions); empty reads 0
		private double Evaluate(string text)
		{
			Match m = Regex.Match(text ?? "", @"^\s*([0-9]*[.,]?[0-9]+)?\s*(Tsc|TBA|D|B|L)?\s*$");
			if (!m.Success || (m.Groups[1].Value.Length == 0 && m.Groups[2].Value.Length == 0))
				return 0.0;
			double factor = m.Groups[1].Value.Length > 0 ? ConvertString.ToDouble(m.Groups[1].Value) : 1.0;
			switch (m.Groups[2].Value)
			{
				case "Tsc": return factor * _scantlingDraught;
				case "TBA": return factor * _normalBallastDraught;
				case "B": return factor * _mouldedBreadth;
				case "D": return factor * _shipHullModel.MainDimensions.D;
				case "L": return factor * _shipHullModel.MainDimensions.L;
				default: return factor;
			}
		}

		protected string ControlText(string name)
		{
			Control[] found = Controls.Find(name, true);
			return found.Length > 0 ? found[0].Text : "";
		}

		private readonly List<string> _plainPatternIds = new List<string>();
		private FlowLayoutPanel _plainPatterns;
		private string _plainContentsHint = "";
		private bool _plainWithCondition;

		/// <summary>
		/// Plain dialogs (no pattern sketches): the title, the dialog's inputs ("name|label|default"), the loading pattern rows the
		/// user adds (no rule defaults: each pattern's draught, GM, kr, tank contents and load cases are entered), OK and Cancel.
		/// </summary>
		protected void BuildPlainDialog(string title, string patternPrefix, string contentsHint, bool withCondition, params string[] inputs)
		{
			_plainContentsHint = contentsHint;
			_plainWithCondition = withCondition;
			Text = title;
			Size = new Size(820, 520);
			StartPosition = FormStartPosition.CenterParent;
			FlowLayoutPanel main = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true, WrapContents = false };
			foreach (string input in inputs)
			{
				string[] parts = input.Split('|');
				FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
				row.Controls.Add(new Label { Text = parts[1], Width = 220 });
				row.Controls.Add(new TextBox { Name = parts[0], Text = parts[2], Width = 80 });
				main.Controls.Add(row);
			}
			main.Controls.Add(new Label { Text = "Pattern, draught (m), GM (m), kr (m), contents" + (withCondition ? ", condition" : ""), AutoSize = true });
			_plainPatterns = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
			main.Controls.Add(_plainPatterns);
			Button add = new Button { Name = "buttonAddPattern", Text = "Add pattern", AutoSize = true };
			add.Click += (sender, e) => AddPlainPattern(patternPrefix + (_plainPatternIds.Count + 1));
			Button ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true };
			buttons.Controls.AddRange(new Control[] { add, ok, cancel });
			main.Controls.Add(buttons);
			Controls.Add(main);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>Plain dialogs: adds a loading pattern with the given ID (its inputs empty).</summary>
		public void AddPlainPattern(string id)
		{
			_plainPatternIds.Add(id);
			_lpCount = _plainPatternIds.Count;
			AddPatternRow(_plainPatterns, _lpCount, _plainContentsHint, _plainWithCondition);
		}

		/// <summary>Plain dialogs: adds the input row of pattern lp (ID, draught, GM, kr, tank contents, condition, load cases) to the panel.</summary>
		protected void AddPatternRow(Control panel, int lp, string contentsHint, bool withCondition)
		{
			string id = GetLoadingPatternID(lp);
			FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Name = "row" + id };
			row.Controls.Add(new Label { Name = "label" + id, Text = id, Width = 50 });
			foreach (string name in new[] { "textDraught", "textGM", "textkr" })
				row.Controls.Add(new TextBox { Name = name + id, Width = 60 });
			TextBox contents = new TextBox { Name = "textContents" + id, Width = 120 };
			ToolTip?.SetToolTip(contents, contentsHint);
			row.Controls.Add(contents);
			if (withCondition)
			{
				ComboBox condition = new ComboBox { Name = "comboCondition" + id, DropDownStyle = ComboBoxStyle.DropDownList, Width = 100 };
				condition.Items.AddRange(new object[] { LoadingTypeEnum.Full.ToString(), LoadingTypeEnum.Ballast.ToString(), LoadingTypeEnum.HeavyBallast.ToString(), LoadingTypeEnum.Alternate.ToString() });
				condition.SelectedIndex = 0;
				row.Controls.Add(condition);
			}
			Button button = new Button { Name = "buttonLC" + id, Text = "Load cases", AutoSize = true };
			button.Click += (sender, e) => SetLoadCasesAndSWFactors(lp);
			row.Controls.Add(button);
			panel.Controls.Add(row);
		}
}

	public class HSR_ParentLCDialogTank : HSR_ParentLCDialog
	{
		protected override bool IsTanker { get { return true; } }

		protected GALDALOR.Nauticus.Hull.CrossSection.CrossSectionComponent _crossSectionComponent;

		public void SetCrossSectionComponent(GALDALOR.Nauticus.Hull.CrossSection.CrossSectionComponent component) { _crossSectionComponent = component; }

		public double GetCargoDensity() { return ConvertString.ToDouble(ControlText("textCargoDensity")); }
		public double GetBallastDensity() { return ConvertString.ToDouble(ControlText("textBallastDensity")); }
		public double GetPressureValveSettingCargoTanks() { return ConvertString.ToDouble(ControlText("textSettingPressureCargo")); }
		public double GetPressureValveSettingBallastTanks() { return ConvertString.ToDouble(ControlText("textSettingPressureBallast")); }

		public int GetMaxSFLC(int lp, int loadCase, HSRHogSagEnum hogSag, out List<bool> maxSFLC, out List<TargetSFBulkheadEnum> targetSFBhd)
		{
			maxSFLC = new List<bool>();
			targetSFBhd = new List<TargetSFBulkheadEnum>();
			return GetMaxSFLC(lp, loadCase, hogSag, maxSFLC, targetSFBhd);
		}

		/// <summary>The tank contents of the pattern, "port/centre/starboard cargo tanks (aft, mid, fore);port centre starboard ballast",
		/// O oil cargo, B ballast, E (or nothing) empty, e.g. "OEO/EOE/OEO;EBE".</summary>
		public const string ContentsHint = "Cargo tanks port/centre/starboard (aft, mid, fore); ballast port, centre, starboard. O oil, B ballast, E empty, e.g. OEO/EOE/OEO;EBE";

		public CompLoadTypeEnum GetCargoTankContent(int lp, int region, int position)
		{
			string[] regions = ControlText("textContents" + GetLoadingPatternID(lp)).Split(';')[0].Split('/');
			return region <= regions.Length ? Content(regions[region - 1].Trim(), position) : CompLoadTypeEnum.EmptyHold;
		}

		public CompLoadTypeEnum GetBallastTankContent(int lp, int side)
		{
			string[] parts = ControlText("textContents" + GetLoadingPatternID(lp)).Split(';');
			return parts.Length > 1 ? Content(parts[1].Trim(), side) : CompLoadTypeEnum.EmptyHold;
		}

		private static CompLoadTypeEnum Content(string codes, int position)
		{
			if (position < 1 || position > codes.Length)
				return CompLoadTypeEnum.EmptyHold;
			switch (char.ToUpperInvariant(codes[position - 1]))
			{
				case 'O': return CompLoadTypeEnum.Oil;
				case 'B': return CompLoadTypeEnum.WB;
				default: return CompLoadTypeEnum.EmptyHold;
			}
		}
	}
}
