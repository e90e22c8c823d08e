/*
 * Computes plate corrosion additions and permissible stress coefficients by delegating to rule
 * objects taken from _ruleClient.Rules. Each method fetches a rule object as dynamic, assigns its
 * input properties, then reads result properties and casts them to double. The results are read
 * only after every input has been assigned.
 */
using GALDALOR.Nauticus.Hull.Basis;
using System;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public double CalculateCorrosionAdditionPlate(Ship shipHM, GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum compType, bool isLowerPart, bool isUpperSurfaceOfDeck)
        {
            // A missing ship yields a corrosion addition of 0.0 instead of an exception.
            if (shipHM == null)
                return 0.0;
             
            // Stays undefined when the grab-loading notation attribute is null, so isIB3Notation
            // then evaluates to false.
            var grabLoadingIbx = GALDALOR.Nauticus.Hull.CsisModel.GrabLoadingIBxTypes.Types.undefined;
            if (!shipHM.CsisShip.ShipData.CVesselClassNotationsAttr.IsmGrabLoadingIBxNull())
            {
                grabLoadingIbx = (GALDALOR.Nauticus.Hull.CsisModel.GrabLoadingIBxTypes.Types)shipHM.CsisShip.ShipData.CVesselClassNotationsAttr.mGrabLoadingIBx;
            }
             
            dynamic thicknessData = _ruleClient.Rules.Get_tC1side;
            thicknessData.compType = compType;
            thicknessData.isLowerPart = isLowerPart;
            // Only the IB3 grab-loading notation sets this flag; every other notation value leaves
            // it false.
            thicknessData.isIB3Notation = (grabLoadingIbx == CsisModel.GrabLoadingIBxTypes.Types.IB3);
            thicknessData.isUpperSurfaceOfDeck = isUpperSurfaceOfDeck;
            return (double)thicknessData.tC1side;
        }
         
        public double CalculateTotalCorrosionAdditionPlate(double tc1, double tc2, double tGross)
        {
            dynamic plateThickCalc = _ruleClient.Rules.GetPlate_tC;
            plateThickCalc.tC1 = tc1;
            plateThickCalc.tC2 = tc2;
            plateThickCalc.t_gr_off = tGross;
            // The steel type is fixed to standard steel, whatever plate the caller is evaluating.
            plateThickCalc.steelType = GALDALOR.Nauticus.Hull.CsisModel.Enums.MEnumSteelType.STDSTEEL;
            return (double)plateThickCalc.tC;
        }
         
        public void CalculatePermissibleStressCoeffPSMGrillage(string designLoadSet, Ship shipHM, double sig_hg, double R_eH, out double Cs1, out double Cs2, out double Ctau)
        {
            Cs1 = Double.NaN;
            Cs2 = Double.NaN;
            Ctau = Double.NaN;
             
            // The three coefficients come from one rule object, fed with the design load set,
            // ship, hull girder stress and yield strength.
            dynamic calc = _ruleClient.Rules.PSM_BeamAnalysis_C_factors_OK;
            calc.designLoadSet = designLoadSet;
            calc.shipHM = shipHM;
            calc.sig_hg = sig_hg;
            calc.R_eH = R_eH;
             
            Cs1 = (double)calc.C_s1;
            Cs2 = (double)calc.C_s2;
            Ctau = (double)calc.C_t;
        }
    }
}
