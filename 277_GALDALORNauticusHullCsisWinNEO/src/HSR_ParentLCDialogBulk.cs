using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Base of the HSR bulk carrier design and fatigue load-condition dialogs: the class notation, the ship's draughts, the three
	/// holds of the FE model (aft, mid, fore: type, empty, full/homogeneous/heavy cargo masses) and per pattern the hold and
	/// ballast tank contents ("holds aft mid fore;ballast aft mid fore": B bulk, H heavy bulk, L liquid, E empty; ballast B or E).
	/// </summary>
	public class HSR_ParentLCDialogBulk : HSR_ParentLCDialog
	{
		public const string ContentsHint = "Holds aft, mid, fore; ballast tanks at the holds: B bulk, H heavy bulk, L liquid, E empty; ballast B or E, e.g. BHB;EBE";

		protected int _classNotation;
		protected bool _noMP;
		protected bool _midHoldEmpty;
		protected readonly CompartmentTypeEnum[] _holdType = new CompartmentTypeEnum[3];
		protected readonly bool[] _holdEmpty = new bool[3];
		protected readonly double[] _mFull = new double[3], _mh = new double[3], _mhd = new double[3];

		/// <summary>Set by the FE editor: the topside and double bottom ballast tanks are connected.</summary>
		public bool HasConnectedTopsideAndDblBottomTanks { get; set; }

		/// <summary>The tank filling the pattern is being run with (from 1); the plain dialogs give each pattern one filling.</summary>
		public int CurrentTankFillingIndex { get; set; } = 1;
		public int GetMaxTankFillingIndex(int lp) { return 1; }

		public void SetClassNotation(int classNotation) { _classNotation = classNotation; }
		public void SetnoMP(bool noMP) { _noMP = noMP; }
		public void SetB(double b) { SetMouldedBreadth(b); }
		public void SetCargoHoldType(CompartmentTypeEnum aft, CompartmentTypeEnum mid, CompartmentTypeEnum fore) { _holdType[0] = aft; _holdType[1] = mid; _holdType[2] = fore; }
		public void SetCargoHoldEmpty(bool aft, bool mid, bool fore) { _holdEmpty[0] = aft; _holdEmpty[1] = mid; _holdEmpty[2] = fore; }
		public void SetMFull(double aft, double mid, double fore) { _mFull[0] = aft; _mFull[1] = mid; _mFull[2] = fore; }
		public void SetMH(double aft, double mid, double fore) { _mh[0] = aft; _mh[1] = mid; _mh[2] = fore; }
		public void SetMHD(double aft, double mid, double fore) { _mhd[0] = aft; _mhd[1] = mid; _mhd[2] = fore; }
		public void SetMidHoldEmpty(bool empty) { _midHoldEmpty = empty; }

		public new bool isHarbourCondition(int loadingPattern) { return base.isHarbourCondition(loadingPattern); }
		public bool isLoadCaseSelected(int lp, int loadCase, HSRHogSagEnum hogSag) { return IsLoadCombinationSelected(lp, loadCase, hogSag); }
		public HSRMomentCorrectionEnum GetVBMCorrection(int lp, int loadCase) { return GetBendingMomentCorrectionType(lp); }
		public HSRShearForceCorrectionEnum GetVSFCorrection(int lp, int loadCase, HSRHogSagEnum hogSag) { return GetShearForceCorrectionType(lp, loadCase, hogSag); }
		public HSRMomentCorrectionEnum GetHBMCorrection(int lp, int loadCase) { return GetHorizontalBendingMomentCorrectionType(lp, loadCase); }
		public HSRMomentCorrectionEnum GetTMCorrection(int lp, int loadCase) { return GetTorsionalMomentCorrectionType(lp, loadCase); }
		public string GetLoadConditionName(int lp, int loadCase, HSRHogSagEnum hogSag, int prefixNumber, int count, TargetSFBulkheadEnum targetSFBhd)
		{
			return GetLoadCombinationName(lp, loadCase, hogSag, prefixNumber, count, targetSFBhd);
		}

		/// <summary>The content of hold 1..3 (aft, mid, fore) as a compartment load type code; an empty hold stays empty.</summary>
		public int GetCargoHoldContent(int lp, int hold)
		{
			if (_holdEmpty[hold - 1])
				return (int)CompLoadTypeEnum.EmptyHold;
			switch (Code(lp, 0, hold))
			{
				case 'B': return (int)CompLoadTypeEnum.Bulk;
				case 'H': return (int)CompLoadTypeEnum.HeavyBulk;
				case 'L': return (int)CompLoadTypeEnum.Liquid;
				default: return (int)CompLoadTypeEnum.EmptyHold;
			}
		}

		/// <summary>The cargo mass of the hold: the homogeneous mass MH for bulk, the heavy cargo mass MHD for heavy bulk.</summary>
		public double GetCargoHoldMass(int lp, int hold)
		{
			switch (GetCargoHoldContent(lp, hold))
			{
				case (int)CompLoadTypeEnum.Bulk: return _mh[hold - 1];
				case (int)CompLoadTypeEnum.HeavyBulk: return _mhd[hold - 1];
				default: return 0.0;
			}
		}

		/// <summary>The ballast tanks at hold 1..3: water ballast in the fore side, centre and aft side tanks, or none (0).</summary>
		public void GetTankContent(int lp, int hold, ref int fore, ref int center, ref int aft)
		{
			fore = center = aft = Code(lp, 1, hold) == 'B' ? (int)CompLoadTypeEnum.WB : 0;
		}

		/// <summary>No hold whose ballast tanks are left out.</summary>
		public int GetMasterHoldForTankContent(int lp, int hold) { return 0; }

		private char Code(int lp, int part, int position)
		{
			string[] parts = ControlText("textContents" + GetLoadingPatternID(lp)).Split(';');
			string codes = part < parts.Length ? parts[part].Trim() : "";
			return position >= 1 && position <= codes.Length ? char.ToUpperInvariant(codes[position - 1]) : 'E';
		}
	}
}
