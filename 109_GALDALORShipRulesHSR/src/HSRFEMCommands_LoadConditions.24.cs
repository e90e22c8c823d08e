/*
 * Routes a method name chosen by a unit test to the matching load-condition calculation in this
 * class or its base class, and returns one double as the test result. Inputs come from positional
 * arrays: intVals, dblVals and an optional boolVal. Each case reads its inputs from fixed array
 * indices, so the caller must fill them in the same order. Several target methods take lists, so
 * single values are wrapped in one-element lists and the first element of a result list is
 * returned. A name that matches no case returns -9999.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.ShipRules.HSR
{
    /// <summary>
    /// This class contains methods to calculate and get the various load conditions
    /// for the high-speed, light craft rules.
    /// </summary>
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        #region Private methods, called only from unit tests

        // ====================================================================
        // Private methods, for testing purposes only!!!
        // ====================================================================

        public double RunPrivateMethodInUnitTest(string secretMethodName,
            int[] intVals, double[] dblVals, bool[] boolVal = null)
        {
            switch (secretMethodName)
            {
                case "SetLoadScenario":
                    // intVals[0] is narrowed to short and stored on the instance; the break then
                    // falls through to the -9999 return, so this case yields the sentinel even
                    // when it succeeds.
                    _rlsdef.loadScenario = (short)intVals[0]; break;
                case "GetAccelerations":
                    {
                        // dblVals[3], dblVals[4] and dblVals[5] are passed by ref, so the results
                        // are written back into the caller's array; only dblVals[3] is returned,
                        // and the other two can be read from that array afterwards.
                        GetAccelerations(dblVals[0], dblVals[1], dblVals[2], ref dblVals[3], ref dblVals[4], ref dblVals[5]);
                        return dblVals[3];
                    }
                case "GetRollAmplitude": return GetRollAmplitude();
                case "GetPitchAmplitude": return GetPitchAmplitude();
                case "GetVerticalWaveBendingMoment":
                    {
                        return GetVerticalWaveBendingMoment(dblVals[0]);
                    }
                case "GetHorizontalWaveBendingMoment":
                    {
                        return GetHorizontalWaveBendingMoment(dblVals[0]);
                    }
                case "GetVerticalWaveShearForcePositive":
                    {
                        // The explicit base call runs the inherited implementation, even if this
                        // class overrides the method.
                        return base.GetVerticalWaveShearForcePositive(dblVals[0]);
                    }
                case "GetVerticalWaveShearForceNegative":
                    {
                        return base.GetVerticalWaveShearForceNegative(dblVals[0]);
                    }
                case "GetWaveTorsionalMoment":
                    {
                        return base.GetWaveTorsionalMoment(dblVals[0]);
                    }
                case "GetShearForceCorrection":
                    {
                        // Expects ten doubles and two bools; boolVal defaults to null, so calling
                        // this case without it throws when boolVal[0] is indexed.
                        return GetShearForceCorrection(dblVals[0], dblVals[1], dblVals[2], dblVals[3], dblVals[4],
                            dblVals[5], dblVals[6], dblVals[7], dblVals[8], dblVals[9],
                            boolVal[0], boolVal[1]);
                    }
                case "GetExternalSeaPressure":
                    {
                        return GetExternalSeaPressure(dblVals[0], dblVals[1], dblVals[2], dblVals[3]);
                    }
                // The pressure values are returned in a List<Double>
                // passed in by the caller.
                case "GetExternalSeaPressuresHatchCover":
                    {
                        // pressure starts empty, so pressure[0] below only succeeds if the called
                        // method adds at least one value to it.
                        var pressure = new List<double>();
                        var externalPressures = new List<double> { dblVals[0] };
                        GetExternalSeaPressuresHatchCover(externalPressures, dblVals[1], dblVals[2], pressure);
                        return pressure[0];
                    }
                // Nothing is passed into this, so just return the value
                case "GetHeadingCorrectionFactor": return GetHeadingCorrectionFactor();
                case "GetExternalSeaPressureOnExposedDeck":
                    {
                        return GetExternalSeaPressureOnExposedDeck(dblVals[0], dblVals[1], dblVals[2],
                            dblVals[3], dblVals[4], dblVals[5]);
                    }
                case "GetExternalSeaPressuresOnExposedDeck":
                    {
                        // Each of dblVals[0] to dblVals[6] goes into its own one-element list, in
                        // parameter order; only the first element of externalPressuresFull is
                        // returned, read after the call has had the chance to change it.
                        var pressure = new List<double> { dblVals[0] };
                        var pressureSlamming = new List<double> { dblVals[1] };
                        var pressureFull = new List<double> { dblVals[2] };
                        var pressureCombined = new List<double> { dblVals[3] };
                        var externalPressures = new List<double> { dblVals[4] };
                        var externalPressuresSlamming = new List<double> { dblVals[5] };
                        var externalPressuresFull = new List<double> { dblVals[6] };

                        GetExternalSeaPressuresOnExposedDeck(pressure, pressureSlamming,
                            pressureFull, pressureCombined, externalPressures,
                            externalPressuresSlamming, externalPressuresFull);
                        return externalPressuresFull[0];
                    }
                case "GetLoadFactorCqw": return base.GetLoadFactorCqw(dblVals[0]);
                case "GetfT": return GetfT();
                case "GetDryCargoFactor":
                    {
                        // Needs boolVal with at least one element.
                        return GetDryCargoFactor(boolVal[0]);
                    }
            }
            // Sentinel for names no case matches and for the SetLoadScenario case.
            return -9999d;
        }


        #endregion
    }
}
