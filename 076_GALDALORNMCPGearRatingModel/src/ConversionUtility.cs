/*
 * Holds stateless helpers for gear-rating arithmetic. They cover a stepped depth factor by pinion
 * tooth count, hardness conversions and plausibility checks on material values, and the mapping of
 * module and reference diameter onto a representative value for their band. They also give a step
 * factor per quality class and a translation of one material enumeration into ISO material type,
 * treatment and quality. The hardness conversions chain through Vickers: Rockwell to Brinell
 * passes through Rockwell2Vickers, and CoreAndTensileOk predicts tensile strength with
 * Vickers2Tensile. No method keeps state, so they can be called in any order.
 */
using System;

using GALDALOR.NMCP.Common.Core;


namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Utility class for calculation/conversion
    /// </summary>
    public static class ConversionUtility
    {
        /// <summary>
        /// Depth factor for spiral bevel gear (DIN3990 1987)
        /// </summary>
        /// <param name="z1">Number of pinion teeth</param>
        /// <returns>Depth factor for spiral bevel gear</returns>
        public static double DepthFactorSpiralBevel(double z1)
        {
            // Values above 11, and NaN (every comparison is false), keep 2.0. The chain tests
            // inclusive upper bounds in rising order and the first match wins, so z1 = 6.5 fails
            // z1 <= 6.0 and gets 1.835.
            double dDepthFactor = 2.0;

            if(z1 <= 6.0)
                dDepthFactor = 1.765;
            else if(z1 <= 7.0)
                dDepthFactor = 1.835;
            else if(z1 <= 8.0)
                dDepthFactor = 1.895;
            else if(z1 <= 9.0)
                dDepthFactor = 1.94;
            else if(z1 <= 10.0)
                dDepthFactor = 1.975;
            else if(z1 <= 11.0)
                dDepthFactor = 1.995;

            return dDepthFactor;
        }

        #region Hardness Conversion

        #region Hardness convert function

        /// <summary>
        /// Rockwell hardness to brinell hardness.
        /// </summary>
        public static double RockWell2Brinell(double dHrc)
        {
            // A zero from Rockwell2Vickers, which it returns for non-positive input or its
            // singular point, comes out here as 0.069660795, the offset of the Brinell line.
            return Vickers2Brinell(Rockwell2Vickers(dHrc));
        }

        /// <summary>
        /// Rockwell hardness to vickers hardness
        /// </summary>
        public static double Rockwell2Vickers(double dHrc)
        {
            double dHv = 0.0;

            // The formula is singular where ln(HRC) equals the constant, so that point returns 0.
            // For HRC = 0, Math.Log gives -Infinity and -369.416726 / -Infinity is 0. For negative
            // HRC it gives NaN, the comparison is false, and the result is also 0.
            if(Math.Abs(Math.Log(dHrc) - 4.624185949) > 1e-12)
                dHv = -369.416726 / (Math.Log(dHrc) - 4.624185949);

            return dHv;
        }

        /// <summary>
        /// Vickers hardness to rockwell hardness
        /// </summary>
        public static double Vickers2Rockwell(double dHv)
        {
            double dHrc = 0.0;

            // Hv equal to zero, as judged by Utilities.IsEqual, would divide by zero, so it
            // returns 0 instead.
            if(!Utilities.IsEqual(dHv, 0.0))
                dHrc = Math.Exp(4.624185949 - 369.416726 / dHv);

            return dHrc;
        }

        /// <summary>
        /// Brinell hardness to vickers hardness
        /// </summary>
        public static double Brinell2Vickers(double dHb)
        {
            // Straight-line fit, e.g. 300 HB gives 329.876 - 10.434 = 319.44 HV.
            return 1.099587791 * dHb - 10.43417376;
        }

        /// <summary>
        /// Vickers hardness to brinell hardness
        /// </summary>
        public static double Vickers2Brinell(double dHv)
        {
            // Straight-line fit, e.g. 100 HV gives 95.035 + 0.070 = 95.105 HB.
            return 0.950352353 * dHv + 0.069660795;
        }

        /// <summary>
        /// Vickers hardness to Tensile (for steel)
        /// </summary>
        public static double Vickers2Tensile(double dHv)
        {
            // Straight-line fit used by CoreAndTensileOk, e.g. 300 HV gives 1023.586 - 64.307 =
            // 959.28.
            return 3.411951929 * dHv - 64.30716009;
        }

        #endregion

        #region Hardness checks

        /// <summary>
        /// Check core hardness and tensile are ok
        /// </summary>
        public static bool CoreAndTensileOk(double dCore, double dTens)
        {
            bool bOk = true;
            // The core hardness is treated as a Vickers value to predict the tensile strength it
            // implies.
            double dTensile = Vickers2Tensile(dCore);

            // The deviation is taken relative to the given tensile value. Example: tensile 1000
            // against the predicted 959.28 gives 0.041, which is within 5%. A tensile of zero
            // skips the test and counts as OK.
            if(!Utilities.IsEqual(dTens, 0.0) &&
              (Math.Abs(dTens - dTensile) / dTens) > 0.05) // > 5% deviation
                bOk = false;
            return bOk;
        }

        /// <summary>
        /// Check yield and tensile are ok
        /// </summary>
        public static bool YieldAndTensileOk(double dYield, double dTens)
        {
            // OK only when yield lies in the closed band from 0.7 to 0.9 times tensile. Tensile
            // 1000 accepts 700 through 900, and tensile 0 accepts only a yield of 0.
            if((dYield < 0.7 * dTens) ||
               (dYield > 0.9 * dTens))
                return false;
            return true;
        }

        /// <summary>
        /// Check transition zone is OK
        /// </summary>
        public static bool TransitionZoneOk(double dHvMin, double dCore)
        {
            // A core value of zero or less skips the check. Otherwise the minimum hardness must
            // lie between 0.7 times core and core itself, ends included; core 400 accepts 280 to
            // 400.
            if((dCore > 0.0) && 
              ((dHvMin < 0.7 * dCore) ||
               (dHvMin > dCore)))
                return false;
            return true;
        }

        #endregion

        #endregion


        #region DIN 3961 Geometry Standards

        /// <summary>
        /// Calculate Din standard reference circle diameter
        /// </summary>
        public static double GetDinRefDiam(double dRef)
        {
            double dDinRefDiam;

            // Bands exclude their lower bound, so exactly 125 falls to 87.5. For every closed band
            // from 10 to 1600 the value returned is the mean of the band's bounds, e.g. 125 to 280
            // gives 202.5. Anything above 1600 gets 2050 with no upper limit.
            if(dRef > 1600.0)
                dDinRefDiam = 2050.0;
            else if(dRef > 1000.0)
                dDinRefDiam = 1300.0;
            else if(dRef > 560.0)
                dDinRefDiam = 780.0;
            else if(dRef > 280.0)
                dDinRefDiam = 420.0;
            else if(dRef > 125.0)
                dDinRefDiam = 202.5;
            else if(dRef > 50.0)
                dDinRefDiam = 87.5;
            else if(dRef > 10.0)
                dDinRefDiam = 30.0;
            else
                dDinRefDiam = 4.5;

            return dDinRefDiam;
        }

        /// <summary>
        /// Calculate Din standard mod(nReference diam)
        /// </summary>
        public static double GetDinModule(double dMod)
        {
            double dDinMod;

            // Built like GetDinRefDiam: lower bounds are excluded, and each closed band from 2 to
            // 25 returns the mean of its bounds, e.g. 3.55 to 6 gives 4.775.
            if(dMod > 25.0)
                dDinMod = 37.5;
            else if(dMod > 16.0)
                dDinMod = 20.5;
            else if(dMod > 10.0)
                dDinMod = 13.0;
            else if(dMod > 6.0)
                dDinMod = 8.0;
            else if(dMod > 3.55)
                dDinMod = 4.775;
            else if(dMod > 2.0)
                dDinMod = 2.775;
            else
                dDinMod = 1.5;

            return dDinMod;
        }

        /// <summary>
        /// Calculate Din foot step param
        /// </summary>
        public static double GetDinFifactor(int iQualityClass)
        {
            // Stays 0 for any class outside 1 to 12.
            double dFifactor = 0.0;
            const double B = 1.4;
            const double C = 1.6;

            // Class 4 is the unit step. Each class below divides by B and each class up to 8
            // multiplies by B; classes 9 to 12 then multiply by C per step. Class 1 gives 1/2.744
            // ≈ 0.364, class 6 gives 1.96, and class 10 gives 3.8416 × 2.56 ≈ 9.83.
            switch(iQualityClass)
            {
                case 1:
                    dFifactor = 1.0 / Math.Pow(B, 3);
                    break;
                case 2:
                    dFifactor = 1.0 / Math.Pow(B, 2);
                    break;
                case 3:
                    dFifactor = 1.0 / B;
                    break;
                case 4:
                    dFifactor = 1.0;
                    break;
                case 5:
                    dFifactor = B;
                    break;
                case 6:
                    dFifactor = Math.Pow(B, 2);
                    break;
                case 7:
                    dFifactor = Math.Pow(B, 3);
                    break;
                case 8:
                    dFifactor = Math.Pow(B, 4);
                    break;
                case 9:
                    dFifactor = Math.Pow(B, 4) * C;
                    break;
                case 10:
                    dFifactor = Math.Pow(B, 4) * Math.Pow(C, 2);
                    break;
                case 11:
                    dFifactor = Math.Pow(B, 4) * Math.Pow(C, 3);
                    break;
                case 12:
                    dFifactor = Math.Pow(B, 4) * Math.Pow(C, 4);
                    break;
                default:
                    break;
            }

            return dFifactor;
        }

        #endregion


        #region Iso Steel Gear Based Standard
        /// <summary>
        /// Calculate module of ISO standard series, mod
        /// </summary>
        public static double GetIsoModule(double dMod)
        {
            // Inputs outside 0.5 to 70 are returned unchanged.
            double dIsoMod = dMod;
            double[] dModValue = { 0.5, 2.0, 3.5, 6.0, 10.0, 16.0, 25.0, 40.0, 70.0 }; //  Gear modules
            int iCount = dModValue.Length;

            if(dMod >= dModValue[0] && dMod <= dModValue[iCount - 1])
            {
                for(int i = 0; i < iCount - 1; i++)
                {
                    // Each band returns the geometric mean of its bounds, e.g. 5 lies in 3.5 to 6
                    // and gives √21 ≈ 4.583. A value on a shared bound matches the lower band
                    // first and the loop stops there, so 2.0 gives √(0.5 × 2) = 1.0.
                    if(dMod >= dModValue[i] && dMod <= dModValue[i + 1])
                    {
                        dIsoMod = Math.Sqrt(dModValue[i] * dModValue[i + 1]);
                        break;
                    }
                }
            }

            return dIsoMod;
        }

        /// <summary>
        /// Calculate reference circle diam of ISO standard series, d
        /// </summary>
        public static double GetIsoRefDiam(double dRef)
        {
            double dIsoRefDiam = dRef;
            double[] dRefValue = { 5.0, 20.0, 50.0, 125.0, 280.0, 560.0, 1000.0, 1600.0, 2500.0, 4000.0, 6000.0, 8000.0, 10000.0 }; // Reference circle diameters
            int iCount = dRefValue.Length;

            // Same scheme as GetIsoModule: outside 5 to 10000 the input comes back unchanged.
            if(dIsoRefDiam >= dRefValue[0] && dIsoRefDiam <= dRefValue[iCount - 1])
            {
                for(int i = 0; i < iCount - 1; i++)
                {
                    if(dIsoRefDiam >= dRefValue[i] && dIsoRefDiam <= dRefValue[i + 1])
                    {
                        // Geometric mean of the band, e.g. 100 lies in 50 to 125 and gives √6250 ≈
                        // 79.06. A shared bound such as 125 takes the lower band.
                        dIsoRefDiam = Math.Sqrt(dRefValue[i] * dRefValue[i + 1]);
                        break;
                    }
                }
            }

            return dIsoRefDiam;
        }

        #endregion
        /// <summary>
        /// Get the equivalent Material Type And Treatment Type according to the ISO standard
        /// </summary>
        public static void GetEquivalentIsoMaterialTableFromIsoWithObbebex(MaterialTypeIsoObbebex materialTypeIsoObbebex, out MaterialTypeIso materialTypeIso, out TreatmentIso treatmentIso, out MaterialQualityIso qualityIso)
        {
            // These defaults stand for any input not matched below. Quality is never changed, so
            // it always returns MQ.
            materialTypeIso = MaterialTypeIso.Unknown;
            treatmentIso = TreatmentIso.Unknown;
            qualityIso = MaterialQualityIso.MQ;

            if(materialTypeIsoObbebex == MaterialTypeIsoObbebex.CasehardeningCaseHarden)
            {
                materialTypeIso = MaterialTypeIso.CaseHardenedWroughtSteel;
                treatmentIso = TreatmentIso.CoreHardnessGreaterThan25HrcHigher;
            }
            else if(materialTypeIsoObbebex == MaterialTypeIsoObbebex.NitridingSteelGasNitrided)
            {
                materialTypeIso = MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride;
                treatmentIso = TreatmentIso.NitridingSteels;
            }
            else if(materialTypeIsoObbebex == MaterialTypeIsoObbebex.AlloyedSteelNitrided)
            {
                materialTypeIso = MaterialTypeIso.WroughtSteelsNitrocarburized;
                treatmentIso = TreatmentIso.ThroughHardeningSteels;
            }
            else if(materialTypeIsoObbebex == MaterialTypeIsoObbebex.AlloyedSteelInductionHardened)
            {
                // Only the material type is set here; the treatment stays Unknown.
                materialTypeIso = MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels;
            }
            else if(materialTypeIsoObbebex == MaterialTypeIsoObbebex.AlloyedSteel)
            {
                materialTypeIso = MaterialTypeIso.ThroughHardenedWroughtSteel;
                treatmentIso = TreatmentIso.AlloySteels;
            }
            else if(materialTypeIsoObbebex == MaterialTypeIsoObbebex.UnalloyedSteel)
            {
                materialTypeIso = MaterialTypeIso.ThroughHardenedWroughtSteel;
                treatmentIso = TreatmentIso.CarbonSteels;
            }
            else if(materialTypeIsoObbebex == MaterialTypeIsoObbebex.StructuralSteel)
            {
                materialTypeIso = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel;
                treatmentIso = TreatmentIso.WroughtNormalizedLowCarbonSteels;
            }
            else if(materialTypeIsoObbebex == MaterialTypeIsoObbebex.CastSteel)
            {
                materialTypeIso = MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel;
                treatmentIso = TreatmentIso.CastSteels;
            }
            else if(materialTypeIsoObbebex == MaterialTypeIsoObbebex.NodularCastIron)
            {
                materialTypeIso = MaterialTypeIso.CastIronMaterials;
                treatmentIso = TreatmentIso.NodularCastIronFerritic;
            }
        }
    }
}
