using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>One load case of a loading pattern: the case, the hog/sag states it runs in and its corrections.</summary>
	public class StandardLoadCase
	{
		public HSRLoadCaseEnum LoadCase;
		public bool Hog = true, Sag = true;
		public HSRMomentCorrectionEnum Vbm = HSRMomentCorrectionEnum.Yes, Hbm, Tm;
		public HSRShearForceCorrectionEnum Vsf = HSRShearForceCorrectionEnum.Yes;
		public double BmFactorHog = 1, BmFactorSag = 1, SfFactorHog = 1, SfFactorSag = 1;
		public TargetSFBulkheadEnum TargetSfBulkhead = TargetSFBulkheadEnum.Calculate;
	}

	/// <summary>One loading pattern of a standard design load combination page: draught, GM, kr, scenario, load cases,
	/// additional loads and the container type per bay and per deck hatch cover (-1 empty, 0 20 ft, 1 40 ft).</summary>
	public class StandardLoadingPattern
	{
		public string Id = "";
		public double Draught, Gm, Kr;
		public HSRLoadScenarioEnum LoadScenario;
		public string StillWaterBendingMomentCurve = "";
		public List<StandardLoadCase> LoadCases = new List<StandardLoadCase>();
		public List<AdditionalLoad> AdditionalLoads = new List<AdditionalLoad> { new AdditionalLoad() };
		public int[] ContainerTypeInBay = new int[0], ContainerTypeOnDeck = new int[0];
		public double HeelAngle;
		public bool WaterBallastFilled;
		public CompLoadTypeEnum[] HoldContent = new CompLoadTypeEnum[0];
		public CompLoadTypeEnum FuelTankContent = CompLoadTypeEnum.FuelGas;
	}

	/// <summary>
	/// Base of the container design and fatigue pages: the loading patterns (numbered from 1) with their load cases
	/// (numbered from 1), the BM target positions and the container stack data the FE editor builds its conditions from.
	/// </summary>
	public class StandardDesignLoadCombinationsBase : Form
	{
		public readonly List<StandardLoadingPattern> Patterns = new List<StandardLoadingPattern>();
		protected EditCompartmentController _ctrl;
		protected CargoRegionEnum _cargoRegion;

		protected StandardDesignLoadCombinationsBase() { }

		/// <summary>A page with its patterns named as it shows them, each with no load cases until the user enters them.</summary>
		protected StandardDesignLoadCombinationsBase(EditCompartmentController ctrl, CargoRegionEnum cargoRegion, params string[] patternIds)
		{
			_ctrl = ctrl;
			_cargoRegion = cargoRegion;
			Patterns.AddRange(patternIds.Select(id => new StandardLoadingPattern { Id = id }));
		}

		public double GetHeelAngle(int p) { return P(p).HeelAngle; }
		public bool AreWaterBallastTanksFilled(int p) { return P(p).WaterBallastFilled; }
		/// <summary>Void (containers) unless the pattern names another content for the hold.</summary>
		public CompLoadTypeEnum GetContainerHoldContent(int p, int hold) { var c = P(p).HoldContent; return hold < c.Length ? c[hold] : CompLoadTypeEnum.Void; }

		/// <summary>Opens the load case dialog over pattern p's cases ("name,hog,sag;..."); OK replaces them, keeping the factors of cases kept.</summary>
		protected void EditLoadCases(int p, bool isHarbour, IWin32Window owner)
		{
			var old = P(p).LoadCases;
			var dlg = new HSR_LoadCasesDlg(isHarbour, false, false, string.Join(";", old.Select(c => LoadCaseManager.Name(c.LoadCase) + "," + c.Hog + "," + c.Sag)), "", "", "", "", "LP" + P(p).Id);
			if (dlg.ShowDialog(owner) == DialogResult.OK)
				SetLoadCases(p, dlg.GetLoadCases());
		}

		/// <summary>Pattern p's load cases from "name,hog,sag;..." (the load case dialog's format).</summary>
		public void SetLoadCases(int p, string loadCases)
		{
			var old = P(p).LoadCases;
			P(p).LoadCases = loadCases.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split(','))
				.Where(f => f.Length == 3).Select(f =>
				{
					var lc = System.Enum.GetValues(typeof(HSRLoadCaseEnum)).Cast<HSRLoadCaseEnum>().First(e => LoadCaseManager.Name(e) == f[0]);
					var c = old.FirstOrDefault(o => o.LoadCase == lc) ?? new StandardLoadCase { LoadCase = lc };
					c.Hog = f[1] == bool.TrueString;
					c.Sag = f[2] == bool.TrueString;
					return c;
				}).ToList();
		}

		protected static double Number(TextBox text) { double.TryParse(text.Text, out double v); return v; }
		public string TargetPositions { get; set; } = "";
		public int ContainerHeightHold { get; set; } = 1;
		public int ContainerHeightDeck { get; set; } = 1;
		public int ContainersInStackDeck { get; set; }
		public int StacksInWidthDeck { get; set; }

		StandardLoadingPattern P(int p) { return Patterns[p - 1]; }
		StandardLoadCase C(int p, int lc) { return P(p).LoadCases[lc - 1]; }

		public int GetLoadingPatternCount() { return Patterns.Count; }
		public double GetDraught(int p) { return P(p).Draught; }
		public double GetGm(int p) { return P(p).Gm; }
		public double GetKr(int p) { return P(p).Kr; }
		public HSRLoadScenarioEnum GetLoadScenario(int p) { return P(p).LoadScenario; }
		public string GetStillWaterBendingMomentCurve(int p) { return P(p).StillWaterBendingMomentCurve; }
		public IEnumerable<AdditionalLoad> GetAdditionalLoads(int p) { return P(p).AdditionalLoads; }
		public int GetLoadCaseCount(int p) { return P(p).LoadCases.Count; }
		public HSRLoadCaseEnum GetLoadCase(int p, int lc) { return C(p, lc).LoadCase; }
		public bool IsLoadCaseSelected(int p, int lc, HSRHogSagEnum hs) { return hs == HSRHogSagEnum.Hog ? C(p, lc).Hog : C(p, lc).Sag; }
		public HSRMomentCorrectionEnum GetVbmCorrection(int p, int lc) { return C(p, lc).Vbm; }
		public HSRMomentCorrectionEnum GetHbmCorrection(int p, int lc) { return C(p, lc).Hbm; }
		public HSRMomentCorrectionEnum GetTmCorrection(int p, int lc) { return C(p, lc).Tm; }
		public HSRShearForceCorrectionEnum GetVsfCorrection(int p, int lc, HSRHogSagEnum hs) { return C(p, lc).Vsf; }
		public double GetBendingMomentFactor(int p, int lc, HSRHogSagEnum hs) { return hs == HSRHogSagEnum.Hog ? C(p, lc).BmFactorHog : C(p, lc).BmFactorSag; }
		public double GetShearForceFactor(int p, int lc, HSRHogSagEnum hs) { return hs == HSRHogSagEnum.Hog ? C(p, lc).SfFactorHog : C(p, lc).SfFactorSag; }
		public TargetSFBulkheadEnum GetTargetSfBulkhead(int p, int lc, HSRHogSagEnum hs) { return C(p, lc).TargetSfBulkhead; }
		public int GetContainerTypeInBay(int p, int bay) { int[] t = P(p).ContainerTypeInBay; return bay < t.Length ? t[bay] : -1; }
		public int GetContainerTypeOnDeck(int p, int i) { int[] t = P(p).ContainerTypeOnDeck; return i < t.Length ? t[i] : -1; }
		public int GetContainerHeightHold() { return ContainerHeightHold; }
		public int GetContainerHeightDeck() { return ContainerHeightDeck; }
		public int GetContainersInStackDeck() { return ContainersInStackDeck; }
		public int GetStacksInWidthDeck() { return StacksInWidthDeck; }

		/// <summary>Running number, pattern, load case and H/S, with the additional load where there is one: "012_LP03_HSM_1_S".</summary>
		public string GetLoadConditionName(int p, int lc, HSRHogSagEnum hs, int number, AdditionalLoad additionalLoad)
		{
			string name = number.ToString("000") + "_LP" + (P(p).Id.Length > 0 ? P(p).Id : p.ToString("00")) + "_" + LoadCaseManager.Name(GetLoadCase(p, lc))
				+ (hs == HSRHogSagEnum.Hog ? "_H" : "_S");
			return additionalLoad == null || additionalLoad.LoadType == AdditionalDesignLoadTypeEnum.Undefined ? name : name + "_" + additionalLoad.LoadType;
		}
	}
}
