using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// The B-series design dialog for oil tankers with one oil-tight centre line bulkhead (the A series has two): densities,
	/// valve settings and the loading patterns B1, B2 ... the user enters (draught, GM, kr, tank contents, load cases).
	/// </summary>
	public class HSR_Design_Tank_B : HSR_ParentLCDialogTank
	{
		private readonly ToolTip _toolTip = new ToolTip();

		public HSR_Design_Tank_B() : this("FE loading combinations for oil tankers with one oil-tight centre line bulkhead", "B", false) { }

		protected HSR_Design_Tank_B(string title, string patternPrefix, bool fatigue)
		{
			BuildPlainDialog(title, patternPrefix, ContentsHint, fatigue,
				"textCargoDensity|Cargo density (t/m3)|1.025", "textBallastDensity|Ballast density (t/m3)|1.025",
				"textSettingPressureCargo|Setting pressure cargo tanks (kN/m2)|25", "textSettingPressureBallast|Setting pressure ballast tanks (kN/m2)|");
		}

		protected override ToolTip ToolTip { get { return _toolTip; } }

		public override void SetUp()
		{
			_lcManager.ToolTip = ToolTip;
			Text += " (" + GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegion.ShortText(_cargoRegion) + ")";
		}
	}

	/// <summary>The B-series tank design dialog for the aftmost cargo tanks.</summary>
	public class HSR_Design_Tank_B_AftMost : HSR_Design_Tank_B
	{
		public HSR_Design_Tank_B_AftMost() { CargoRegion = CargoRegionEnum.AftRegion; }
	}

	/// <summary>The B-series tank design dialog for the foremost cargo tanks.</summary>
	public class HSR_Design_Tank_B_ForeMost : HSR_Design_Tank_B
	{
		public HSR_Design_Tank_B_ForeMost() { CargoRegion = CargoRegionEnum.ForwardRegion; }
	}

	/// <summary>The tanker fatigue dialog: the fatigue loading patterns F1, F2 ... with their condition (full load, ballast ...).</summary>
	public class HSR_Fatigue_Tank : HSR_Design_Tank_B
	{
		private readonly int _nrOfCargoTanksMid;

		public HSR_Fatigue_Tank(int nrOfCargoTanksMid, CargoRegionEnum cargoRegion) : base("FE fatigue loading conditions for oil tankers", "F", true)
		{
			_nrOfCargoTanksMid = nrOfCargoTanksMid;
			CargoRegion = cargoRegion;
		}

		protected override bool isFatigueCondition() { return true; }

		/// <summary>The cargo tanks across the mid tank region.</summary>
		public override int GetTransversePositionCount() { return _nrOfCargoTanksMid; }
	}
}
