using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// The ship's main dimensions and ballast draughts as the FE load-condition tools read them: the hull model's
	/// main dimensions and the ship data set's ballast draughts at AP and FP (0 where not given).
	/// </summary>
	public class ShipData
	{
		public ShipData(GALDALOR.Nauticus.Hull.Model.Ship ship, CsisShip csisShip) { Ship = ship; CsisShip = csisShip; }

		public GALDALOR.Nauticus.Hull.Model.Ship Ship { get; }
		public CsisShip CsisShip { get; }
		/// <summary>Midship, Lbp - 0.5 L from the aft perpendicular.</summary>
		public double MidshipPosition => GetShipLbp() - 0.5 * GetShipL();

		public double GetShipT() => Ship.MainDimensions.T;
		public double GetShipB() => Ship.MainDimensions.B;
		public double GetShipD() => Ship.MainDimensions.D;
		public double GetShipL() => Ship.MainDimensions.L;
		public double GetShipLbp() => Ship.MainDimensions.Lbp;
		public bool GetShipnoMP() => !Attr.IsmNoMPNull() && Attr.mNoMP;

		public void GetShipMinimumBallastDraught(out double aft, out double fwd)
		{
			aft = Ship1.IsmTmaNull() ? 0 : Ship1.mTma;
			fwd = Ship1.IsmTmfNull() ? 0 : Ship1.mTmf;
		}
		public void GetShipNormalBallastDraught(out double aft, out double fwd)
		{
			aft = Ship1.IsmTnbaNull() ? 0 : Ship1.mTnba;
			fwd = Ship1.IsmTnbfNull() ? 0 : Ship1.mTnbf;
		}
		public void GetShipHeavyBallastDraught(out double aft, out double fwd)
		{
			aft = Ship1.IsmThbaNull() ? 0 : Ship1.mThba;
			fwd = Ship1.IsmThbfNull() ? 0 : Ship1.mThbf;
		}

		private ShipDataDS.CVesselClassNotationsAttr Attr => CsisShip.ShipData.CVesselClassNotationsAttr;
		private ShipDataDS.CVesselShipDataAttr Ship1 => CsisShip.ShipData.CVesselShipDataAttr;
	}
}
