/*
 * Private flags that are each true when one input quantity lies outside a plausibility band. Each
 * band is of one of three kinds: fixed limits in a stated unit, limits scaled from the propeller
 * diameter, or limits relative to another input such as Dcrp, Dpp, Trw or C80. Every property is
 * recomputed from the current values on each read and stores nothing. All comparisons are strict,
 * so a value exactly on a limit counts as in range.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using System;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        /// <summary>
        /// The value is converted to millimetres, while the diameter is taken in metres, so each
        /// factor means millimetres per metre of diameter. For a 4 m propeller, Rcrp must lie
        /// between 120 mm and 1200 mm.
        /// </summary>
        private bool OutOfRangeRcrp { get { return Rcrp.ConvertTo(Length.Millimeter) < 30 * PropellerDiameter.ConvertTo(Length.Meter) || Rcrp.ConvertTo(Length.Millimeter) > 300 * PropellerDiameter.ConvertTo(Length.Meter); } }

        /// <summary>
        /// The stress is converted to N/mm² before the test, so the unit it was entered in does not
        /// change the result. The limits are 200 to 1200 N/mm².
        /// </summary>
        private bool OutOfRangeSigmaYCrp { get { return SigmaYCrp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 200 || SigmaYCrp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1200; } }

        private bool OutOfRangeSigmaUCrp { get { return SigmaUCrp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 300 || SigmaUCrp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1400; } }

        /// <summary>
        /// Angles are compared in degrees, and both 0 and 60 are accepted.
        /// </summary>
        private bool OutOfRangePhiMcr { get { return PhiMcr.ConvertTo(Angle.Degree) < 0 || PhiMcr.ConvertTo(Angle.Degree) > 60; } }

        private bool OutOfRangePhiMech { get { return PhiMech.ConvertTo(Angle.Degree) < 0 || PhiMech.ConvertTo(Angle.Degree) > 70; } }

        /// <summary>
        /// The raw Amount values are compared without conversion, so the 0.005 to 0.25 ratio only
        /// holds when Rfcrp and Dcrp carry the same unit. For Dcrp = 200, Rfcrp must lie between 1
        /// and 50.
        /// </summary>
        private bool OutOfRangeRfcrp { get { return Rfcrp.Amount < 0.005 * Dcrp.Amount || Rfcrp.Amount > 0.25 * Dcrp.Amount; } }

        /// <summary>
        /// A plain number with fixed limits of 1.6 and 20, with no unit conversion involved.
        /// </summary>
        private bool OutOfRangeRacrp { get { return Racrp < 1.6 || Racrp > 20; } }

        /// <summary>
        /// For a 4 m propeller, Trw must lie between 20 mm and 300 mm.
        /// </summary>
        private bool OutOfRangeTrw { get { return Trw.ConvertTo(Length.Millimeter) < 5 * PropellerDiameter.ConvertTo(Length.Meter) || Trw.ConvertTo(Length.Millimeter) > 75 * PropellerDiameter.ConvertTo(Length.Meter); } }

        private bool OutOfRangeSigmaYGb { get { return SigmaYGb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 100 || SigmaYGb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1000; } }

        private bool OutOfRangeSigmaYrw { get { return SigmaY_rw.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 200 || SigmaY_rw.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1200; } }

        private bool OutOfRangeSigmaUrw { get { return SigmaU_rw.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 300 || SigmaU_rw.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1400; } }

        /// <summary>
        /// Bgb may range from equal to Dcrp up to three times Dcrp, comparing raw Amounts.
        /// </summary>
        private bool OutOfRangeBgb { get { return Bgb.Amount < Dcrp.Amount || Bgb.Amount > 3 * Dcrp.Amount; } }

        /// <summary>
        /// The bound comes from the backing field _heightOfCrankPin rather than from a property,
        /// and only Amounts are compared.
        /// </summary>
        private bool OutOfRangeHgb { get { return Hgb.Amount < 0.5 * _heightOfCrankPin.Amount || Hgb.Amount > 1.5 * _heightOfCrankPin.Amount; } }

        /// <summary>
        /// This test uses the quantity type's own comparison operators and its multiplication by a
        /// scalar, unlike the Amount-based tests above.
        /// </summary>
        private bool OutOfRangeHrw { get { return Hrw < 0.5 * Hcrp || Hrw > 1.5 * Hcrp; } }

        private bool OutOfRangeRfrw { get { return Rfrw < 0.005 * Trw || Rfrw > 0.25 * Trw; } }

        private bool OutOfRangeRarw { get { return Rarw < 1.6 || Rarw > 20; } }

        /// <summary>
        /// The upper limit is tested before the lower one, which does not change the result. The
        /// band is 10 to 100 mm per metre of diameter.
        /// </summary>
        private bool OutOfRangeDpp { get { return Dpp.ConvertTo(Length.Millimeter) > 100 * PropellerDiameter.ConvertTo(Length.Meter) || Dpp.ConvertTo(Length.Millimeter) < 10 * PropellerDiameter.ConvertTo(Length.Meter); } }

        private bool OutOfRangeDppMin { get { return DppMin.ConvertTo(Length.Millimeter) > 100 * PropellerDiameter.ConvertTo(Length.Meter) || DppMin.ConvertTo(Length.Millimeter) < 10 * PropellerDiameter.ConvertTo(Length.Meter); } }

        private bool OutOfRangeSigmaYPp { get { return SigmaYPp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 200 || SigmaYPp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1200; } }

        private bool OutOfRangeSigmaUPp { get { return SigmaU_pp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 300 || SigmaU_pp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1400; } }

        private bool OutOfRangeDnotchPp { get { return DnotchPp.ConvertTo(Length.Millimeter) < 10 * PropellerDiameter.ConvertTo(Length.Meter) || DnotchPp.ConvertTo(Length.Millimeter) > 100 * PropellerDiameter.ConvertTo(Length.Meter); } }

        private bool OutOfRangeDweldPp { get { return DweldPp.ConvertTo(Length.Millimeter) > 100 * PropellerDiameter.ConvertTo(Length.Meter) || DweldPp.ConvertTo(Length.Millimeter) < 10 * PropellerDiameter.ConvertTo(Length.Meter); } }

        /// <summary>
        /// The band is narrower than for the other pitch-pin diameters: 2 to 20 mm per metre of
        /// diameter.
        /// </summary>
        private bool OutOfRangeDppFlbolt { get { return Dpp_flbolt.ConvertTo(Length.Millimeter) > 20 * PropellerDiameter.ConvertTo(Length.Meter) || Dpp_flbolt.ConvertTo(Length.Millimeter) < 2 * PropellerDiameter.ConvertTo(Length.Meter); } }

        /// <summary>
        /// Sigma0PpFlbolt must lie between 10% and 80% of SigmaY_pp_flbolt, by Amount. For a yield
        /// value of 640, the band is 64 to 512.
        /// </summary>
        private bool OutOfRangeSigma0PpFlbolt { get { return Sigma0PpFlbolt.Amount < 0.1 * SigmaY_pp_flbolt.Amount || Sigma0PpFlbolt.Amount > 0.8 * SigmaY_pp_flbolt.Amount; } }

        private bool OutOfRangeSigmaYPpFlbolt { get { return SigmaY_pp_flbolt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 200 || SigmaY_pp_flbolt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1200; } }

        private bool OutOfRangeDoppThr { get { return DoppThr.ConvertTo(Length.Millimeter) < 10 * PropellerDiameter.ConvertTo(Length.Meter) || DoppThr.ConvertTo(Length.Millimeter) > 100 * PropellerDiameter.ConvertTo(Length.Meter); } }

        private bool OutOfRangeSigmaYSleeve { get { return SigmaYSleeve.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 200 || SigmaYSleeve.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1200; } }

        private bool OutOfRangeDcross { get { return Dcross.ConvertTo(Length.Millimeter) < 75 * PropellerDiameter.ConvertTo(Length.Meter) || Dcross.ConvertTo(Length.Millimeter) > 250 * PropellerDiameter.ConvertTo(Length.Meter); } }

        private bool OutOfRangeTcross { get { return Tcross.ConvertTo(Length.Millimeter) < 10 * PropellerDiameter.ConvertTo(Length.Meter) || Tcross.ConvertTo(Length.Millimeter) > 100 * PropellerDiameter.ConvertTo(Length.Meter); } }

        /// <summary>
        /// The lower limit scales with the diameter, but the upper limit is Dcross itself, also in
        /// millimetres.
        /// </summary>
        private bool OutOfRangeDppConn { get { return DppConn.ConvertTo(Length.Millimeter) < 10 * PropellerDiameter.ConvertTo(Length.Meter) || DppConn.ConvertTo(Length.Millimeter) > Dcross.ConvertTo(Length.Millimeter); } }

        /// <summary>
        /// Fixed limits of 100000 to 300000 N/mm², converted before comparison.
        /// </summary>
        private bool OutOfRangeEcross { get { return Ecross.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 100000 || Ecross.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 300000; } }

        /// <summary>
        /// Zero is accepted, and so is a value equal to Dpp.
        /// </summary>
        private bool OutOfRangeDipp { get { return Dipp.Amount > Dpp.Amount || Dipp.Amount < 0; } }

        private bool OutOfRangeDippMin { get { return DippMin.Amount > DppMin.Amount || DippMin.Amount < 0; } }

        private bool OutOfRangeLppBuckl { get { return LppBuckl.Amount > 100 * Dpp.Amount || LppBuckl.Amount < 5 * Dpp.Amount; } }

        /// <summary>
        /// Dpps must lie between Dpp and five times Dpp, using the quantity type's operators.
        /// </summary>
        private bool OutOfRangeDpps { get { return Dpps < Dpp || Dpps > 5 * Dpp; } }

        private bool OutOfRangeDinotchPp { get { return DinotchPp.Amount < 0 || DinotchPp > Dpp; } }

        private bool OutOfRangeRfpp { get { return Rfpp.Amount > Dpp.Amount || Rfpp.Amount < 0.01 * Dpp.Amount; } }

        private bool OutOfRangeRapp { get { return Rapp < 1.6 || Rapp > 20; } }

        private bool OutOfRangeDiweldPp { get { return DiweldPp.Amount > Dpp.Amount || DiweldPp.Amount < 0; } }

        /// <summary>
        /// Only zero or negative counts are rejected; there is no upper limit.
        /// </summary>
        private bool OutOfRangeNppFlBolt { get { return NppFlBolt <= 0; } }

        private bool OutOfRangeKppFlBolt { get { return KppFlbolt < 0.15 || KppFlbolt > 0.5; } }

        /// <summary>
        /// Only a lower limit is checked here, so any large DppThr passes.
        /// </summary>
        private bool OutOfRangeDppThr { get { return DppThr.ConvertTo(Length.Millimeter) < 10 * PropellerDiameter.ConvertTo(Length.Meter); } }

        private bool OutOfRangeDippThr { get { return DippThr.Amount < 0 || DippThr > DppThr; } }

        /// <summary>
        /// LppThr must lie between 0.2 and 3 times DppThr. For DppThr = 50 mm, that is 10 mm to 150
        /// mm.
        /// </summary>
        private bool OutOfRangeLppThr { get { return LppThr > 3 * DppThr || LppThr < 0.2 * DppThr; } }

        private bool OutOfRangeDippConn { get { return DiPpconn.Amount < 0 || DiPpconn.Amount > DppConn.Amount; } }

        private bool OutOfRangeNuCross { get { return NuCross < 0.2 || NuCross > 0.5; } }

        private bool OutOfRangeNuPp { get { return NuPp < 0.2 || NuPp > 0.5; } }

        /// <summary>
        /// Delta may be zero and at most 2% of Dcross, by Amount. For Dcross = 500, the limit is
        /// 10.
        /// </summary>
        private bool OutOfRangeDelta { get { return Delta.Amount < 0 || Delta.Amount > 0.02 * Dcross.Amount; } }

        /// <summary>
        /// Both limits are divided by NumberOfBlades. For D = 4 m and 4 blades, C70 must lie
        /// between 0.7 m and 2.5 m.
        /// </summary>
        private bool OutOfRangeC07 { get { return C70.ConvertTo(Length.Meter) < 0.7 * PropellerDiameter.ConvertTo(Length.Meter) / NumberOfBlades || C70.ConvertTo(Length.Meter) > 2.5 * PropellerDiameter.ConvertTo(Length.Meter) / NumberOfBlades; } }

        /// <summary>
        /// With the same 4 m, 4-blade example, C80 must lie between 0.8 m and 3 m.
        /// </summary>
        private bool OutOfRangeC08 { get { return C80.ConvertTo(Length.Meter) < 0.8 * PropellerDiameter.ConvertTo(Length.Meter) / NumberOfBlades || C80.ConvertTo(Length.Meter) > 3 * PropellerDiameter.ConvertTo(Length.Meter) / NumberOfBlades; } }

        /// <summary>
        /// E80 may be negative, and must stay within plus or minus C80, in metres.
        /// </summary>
        private bool OutOfRangeE08 { get { return E80.ConvertTo(Length.Meter) < -C80.ConvertTo(Length.Meter) || E80.ConvertTo(Length.Meter) > C80.ConvertTo(Length.Meter); } }

        /// <summary>
        /// The lower limit follows C70 while the upper limit follows diameter per blade. For C70 =
        /// 1 m, D = 4 m and 4 blades, RSFf must lie between 0.25 m and 2 m.
        /// </summary>
        private bool OutOfRangeRSFf { get { return RSFf.ConvertTo(Length.Meter) < 0.25 * C70.ConvertTo(Length.Meter) || RSFf.ConvertTo(Length.Meter) > 2 * PropellerDiameter.ConvertTo(Length.Meter) / NumberOfBlades; } }

        private bool OutOfRangeRSFb { get { return RSFb.ConvertTo(Length.Meter) < 0.25 * C70.ConvertTo(Length.Meter) || RSFb.ConvertTo(Length.Meter) > 2 * PropellerDiameter.ConvertTo(Length.Meter) / NumberOfBlades; } }

        /// <summary>
        /// The force in kilonewtons is compared against the diameter squared. For D = 4 m, Ff must
        /// lie between 48 kN and 1600 kN.
        /// </summary>
        private bool OutOfRangeFf { get { return Ff.ConvertTo(Force.Kilonewton) < 3 * Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 2) || Ff.ConvertTo(Force.Kilonewton) > 100 * Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 2); } }

        /// <summary>
        /// Same lower factor as Ff, but a higher upper factor of 150: 2400 kN for D = 4 m.
        /// </summary>
        private bool OutOfRangeFb { get { return Fb.ConvertTo(Force.Kilonewton) < 3 * Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 2) || Fb.ConvertTo(Force.Kilonewton) > 150 * Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 2); }  }

        /// <summary>
        /// The band scales with the larger of Ff and Fb. For Ff = 100 kN and Fb = 200 kN, Fexf must
        /// lie between 100 kN and 1000 kN.
        /// </summary>
        private bool OutOfRangeFexf { get { return Fexf.ConvertTo(Force.Kilonewton) < 0.5 * Math.Max(Ff.ConvertTo(Force.Kilonewton), Fb.ConvertTo(Force.Kilonewton)) || Fexf.ConvertTo(Force.Kilonewton) > 5 * Math.Max(Ff.ConvertTo(Force.Kilonewton), Fb.ConvertTo(Force.Kilonewton)); } }

        private bool OutOfRangeFexb { get { return Fexb.ConvertTo(Force.Kilonewton) < 0.5 * Math.Max(Ff.ConvertTo(Force.Kilonewton), Fb.ConvertTo(Force.Kilonewton)) || Fexb.ConvertTo(Force.Kilonewton) > 5 * Math.Max(Ff.ConvertTo(Force.Kilonewton), Fb.ConvertTo(Force.Kilonewton)); } }

        /// <summary>
        /// The lower limit is DefaultRSFex, so values below that default are flagged. The upper
        /// limit is 1.5 times diameter per blade.
        /// </summary>
        private bool OutOfRangeRSFex { get { return RSFex.ConvertTo(Length.Meter) < DefaultRSFex.ConvertTo(Length.Meter) || RSFex.ConvertTo(Length.Meter) > 1.5 * PropellerDiameter.ConvertTo(Length.Meter)/ NumberOfBlades; } }
    }
}
