/*
 * Exposes the class's internal load-condition calculations, and some of its base class's, to unit
 * tests. A string name selects the call, and its arguments come by position from the int, double,
 * bool and object arrays. Each result comes back as one double, either returned directly or read
 * back from a ref or out slot of dblVals or from a one-element list. Unknown names, and the
 * scenario setter that only stores a value in _rlsdef, return -9999.00.
 */
using System.Collections.Generic;

using GRAPI;
using GALDALOR.Nauticus.Hull.Model;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : GALDALOR.ShipRules.Common.FEMCommands_LoadConditions
    {
        /// <summary>
        /// Each case reads only the array slots it needs, so arrays that are too short throw
        /// IndexOutOfRangeException, and a null boolVal or objVal throws when a case uses it.
        /// </summary>
        public double RunPrivateMethodInUnitTest(string secretMethodName, 
            int[] intVals, double[] dblVals, bool[] boolVal = null, object[] objVal = null)
        {
            // These lists stay null unless the selected case builds them, and each list holds a
            // single point.
            List<double> gs = null;
            List<double> pressures = null;
            List<double> x = null;
            List<double> y = null;
            List<double> z = null;
            List<double> fwds = null;
            List<double> axs = null;
            List<double> ays = null;
            List<double> azs = null;
            switch (secretMethodName)
            {
                case "SetLoadScenario":
                    // The cast to short keeps only the low 16 bits of the int. The case breaks
                    // instead of returning, so it ends at the final -9999.00.
                    _rlsdef.loadScenario = (short)intVals[0];
                    break;
                case "GetAccelerations":
                    // Slots 3 to 5 of the caller's dblVals are overwritten by reference, but only
                    // slot 3 is returned.
                    GetAccelerations(dblVals[0], dblVals[1], dblVals[2], ref dblVals[3], ref dblVals[4], ref dblVals[5]);
                    return dblVals[3];
                case "GetEnvelopeAccelerationY":
                    return GetEnvelopeAccelerationY(dblVals[0]);
                case "GetEnvelopeAccelerationZ":
                    return GetEnvelopeAccelerationZ(dblVals[0], dblVals[1]);
                case "GetRollAmplitude":
                    return GetRollAmplitude();
                case "GetPitchAmplitude":
                    return GetPitchAmplitude();
                case "GetVerticalWaveBendingMoment":
                    return GetVerticalWaveBendingMoment(dblVals[0]);
                case "GetHorizontalWaveBendingMoment":
                    return GetHorizontalWaveBendingMoment(dblVals[0]);
                case "GetVerticalWaveShearForcePositive":
                    // Calling through base skips any override this class may define.
                    return base.GetVerticalWaveShearForcePositive(dblVals[0]);
                case "GetVerticalWaveShearForceNegative":
                    return base.GetVerticalWaveShearForceNegative(dblVals[0]);
                case "GetWaveTorsionalMoment":
                    return base.GetWaveTorsionalMoment(dblVals[0]);
                case "GetShearForceCorrection":
                    // Needs ten doubles (slots 0 to 9) and two bools.
                    return GetShearForceCorrection(dblVals[0], dblVals[1], dblVals[2], dblVals[3],
                        dblVals[4], dblVals[5], dblVals[6], dblVals[7],
                        dblVals[8], dblVals[9], boolVal[0], boolVal[1]);
                case "GetExternalSeaPressure":
                    return GetExternalSeaPressure(dblVals[0], dblVals[1], dblVals[2], dblVals[3]);
                case "GetExternalSeaPressuresHatchCover":
                    gs = new List<double>();
                    // The single pressure is wrapped in a list. gs starts empty, so gs[0] throws
                    // unless the call adds to it.
                    pressures = new List<double>() { dblVals[0] };
                    GetExternalSeaPressuresHatchCover(pressures, dblVals[1], dblVals[2], gs);
                    return gs[0];
                case "GetHeadingCorrectionFactor":
                    return GetHeadingCorrectionFactor();
                case "GetExternalSeaPressuresOnExposedDeck":
                    x = new List<double>() { dblVals[0] };
                    y = new List<double>() { dblVals[1] };
                    z = new List<double>() { dblVals[2] };
                    fwds = new List<double>() { dblVals[3] };
                    axs = new List<double>() { dblVals[4] };
                    ays = new List<double>() { dblVals[5] };
                    azs = new List<double>() { dblVals[6] };
                    // azs is returned after the call. If the call leaves it unchanged, the result
                    // is just dblVals[6].
                    GetExternalSeaPressuresOnExposedDeck(x, y, z, fwds, axs, ays, azs);
                    return azs[0];
                case "GetExternalSeaPressures":
                    x = new List<double>() { dblVals[0] };
                    y = new List<double>() { dblVals[1] };
                    z = new List<double>() { dblVals[2] };
                    fwds = new List<double>() { dblVals[3] };
                    azs = new List<double>() { dblVals[4] };
                    // The same pattern with five lists, where dblVals[4] seeds azs.
                    GetExternalSeaPressures(x, y, z, fwds, azs);
                    return azs[0];
                case "GetLoadFactorCqw":
                    return base.GetLoadFactorCqw(dblVals[0]);
                case "GetfT":
                    return GetfT();
                case "GetDryCargoFactor":
                    return GetDryCargoFactor(boolVal[0]);
                case "GetzST":
                    // An object of the wrong type throws InvalidCastException at the cast.
                    return GetzST((CCompartment)objVal[0], (CCompLoad)objVal[1]);
                case "GetP0":
                    return GetP0((DNVRV5CompartmentData)objVal[0]);
                case "GetDistributedDeckLoad":
                    // The out results land in dblVals[3] and dblVals[4], and only the first is
                    // returned.
                    GetDistributedDeckLoad(dblVals[0], dblVals[1], boolVal[0], dblVals[2],
                        out dblVals[3], out dblVals[4]);
                    return dblVals[3];
                default:
                    // -9999.00 is a sentinel for an unmatched name.
                    return -9999.00;
            }
            // Only the SetLoadScenario case reaches this line.
            return -9999.00;
        }

    }
}
