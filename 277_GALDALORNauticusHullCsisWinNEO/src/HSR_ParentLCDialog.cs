using System;
using System.Collections.Generic;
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
		protected virtual string GetLoadingPatternID(int loadingPattern) { return loadingPattern.ToString("00"); }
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
			Regex own = new Regex("^(textDraught|textGM|textkr|buttonLC|label|pictureBox)" + Regex.Escape(GetLoadingPatternID(lp)) + "(Sec|Plan)?$");
			foreach (Control c in AllControls(this))
			{
				if (own.IsMatch(c.Name))
					c.Enabled = enable;
			}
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
	}

	public class HSR_ParentLCDialogTank : HSR_ParentLCDialog
	{
		protected override bool IsTanker { get { return true; } }
	}
}
