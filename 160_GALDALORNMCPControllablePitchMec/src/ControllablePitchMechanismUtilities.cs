/*
 * Holds the static helpers behind the controllable pitch mechanism calculations. It sets up modal
 * dialogs and looks up bolt data from a thread-size table. It supplies default fatigue parameters
 * and correction factors chosen by material type, ice class, load-cycle count or propeller
 * operation, and maps component material enums onto the shared MaterialTypeFatigueEnum that those
 * helpers branch on. Two Newton-Raphson solvers find bearing force components from force and
 * moment balances. The class keeps no mutable state beyond the DicThread table and the two temp
 * XML files that VerifyIfDataModelIsChanged overwrites on each call.
 */
using GALDALOR.BRIX.Explorer.ModalDialogs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra.Double;


namespace GALDALOR.NMCP.ControllablePitchMechanism
{
    /// <summary>
    /// Class for Controllable Pitch Mechanism Utilities
    /// </summary>
    public static class ControllablePitchMechanismUtilities
    {
        #region Const 
        /// <summary>
        /// Table keyed by metric thread size. DefaultBoltStressArea reads it, and DefaultBoltMinDia
        /// turns each value into the diameter of a circle of that area. A size missing from the
        /// table yields 0.0 from both helpers, not an exception.
        /// </summary>
        public static readonly Dictionary<ThreadSizeEnum, double> DicThread = new Dictionary<ThreadSizeEnum, double>
        {
            {ThreadSizeEnum.M5, 14.2},
            {ThreadSizeEnum.M6, 20.1},
            {ThreadSizeEnum.M8, 36.6},
            {ThreadSizeEnum.M10, 58.0},
            {ThreadSizeEnum.M12, 84.3},
            {ThreadSizeEnum.M14, 115.0},
            {ThreadSizeEnum.M16, 157.0},
            {ThreadSizeEnum.M18, 192.0},
            {ThreadSizeEnum.M20, 245.0},
            {ThreadSizeEnum.M22, 303.0},
            {ThreadSizeEnum.M24, 353.0},
            {ThreadSizeEnum.M27, 459.0},
            {ThreadSizeEnum.M30, 561.0},
            {ThreadSizeEnum.M33, 694.0},
            {ThreadSizeEnum.M36, 817.0},
            {ThreadSizeEnum.M39, 976.0},
            {ThreadSizeEnum.M42, 1120.0},
            {ThreadSizeEnum.M45, 1300.0},
            {ThreadSizeEnum.M48, 1470.0},
            {ThreadSizeEnum.M52, 1760.0},
            {ThreadSizeEnum.M56, 2030.0},
            {ThreadSizeEnum.M60, 2360.0},
            {ThreadSizeEnum.M64, 2700.0},
            {ThreadSizeEnum.M68, 3060.0},
            {ThreadSizeEnum.M72, 3460.0},
            {ThreadSizeEnum.M76, 3890.0},
            {ThreadSizeEnum.M80, 4340.0},
            {ThreadSizeEnum.M85, 4950.0},
            {ThreadSizeEnum.M90, 5590.0},
            {ThreadSizeEnum.M95, 6270.0},
            {ThreadSizeEnum.M100, 7000.0},
            {ThreadSizeEnum.M105, 7750.0},
            {ThreadSizeEnum.M110, 8560.0},
            {ThreadSizeEnum.M115, 9370.0},
            {ThreadSizeEnum.M120, 10210.0},
            {ThreadSizeEnum.M125, 11080.0}
        };
        #endregion

        #region Functions
        /// <summary>
        /// Win32 import that returns the handle of the window currently in the foreground.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetForegroundWindow();
        /// <summary>
        /// Set modal dialog 
        /// </summary>
        public static void SetModalDialog(this IModalDialog dlg, string title)
        {
            // Shorthand overload that always adds an OK button.
            SetModalDialog(dlg, title, true);
        }

        /// <summary>
        /// Sets the title, adds OK (unless hasOkButton is false) before Cancel, then fixes the size
        /// and centres the dialog on its owner.
        /// </summary>
        public static void SetModalDialog(this IModalDialog dlg, string title, bool hasOkButton)
        {
            dlg.Title = title;
            if (hasOkButton)
            {
                dlg.AddOKButton();
            }
            dlg.AddCancelButton();
            dlg.ResizeMode = System.Windows.ResizeMode.NoResize;
            dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// Reads the numeric part of the enum member's name, for example ThreadSizeEnum.M12 gives
        /// "M12" and then 12.
        /// </summary>
        public static int BoltSize(ThreadSizeEnum threadSize)
        {
            int boltSize = 0;
            // Enum.GetName returns null for a value that has no named member, so such a value
            // yields 0.
            var strThreadSize = Enum.GetName(typeof(ThreadSizeEnum), threadSize);

            if (!string.IsNullOrEmpty(strThreadSize))
            {
                // TrimStart removes only leading 'M' characters, so any other character left in
                // the name makes int.Parse throw.
                boltSize = int.Parse(strThreadSize.TrimStart('M'));
            }

            return boltSize;
        }

        /// <summary>
        /// Treats the table value as an area A and returns sqrt(4A/π). For example, M12 gives 84.3,
        /// so sqrt(337.2/π) ≈ 10.36. A size missing from the table gives 0.
        /// </summary>
        public static double DefaultBoltMinDia(ThreadSizeEnum threadSize)
        {
            var sqrt = DefaultBoltStressArea(threadSize);

            return Math.Sqrt(4.0 * sqrt / Math.PI);
        }

        public static double DefaultBoltStressArea(ThreadSizeEnum threadSize)
        {
            // FirstOrDefault returns 0.0 when the size is not a key in DicThread.
            return DicThread.Where(kvp => kvp.Key == threadSize).Select(kvp => kvp.Value).FirstOrDefault();
        }

        /// <summary>
        /// Sea-water-exposed grades get fixed values that ignore SigmaU. The other listed grades
        /// get a fraction of SigmaU, for example cast steel with SigmaU = 600 gives 0.40 × 600 =
        /// 240. Any type not listed, including OtherMaterialNotExposedToSeaWater, returns 0.0.
        /// </summary>
        public static double DefaultSigmaFatE7(MaterialTypeFatigueEnum materialType, double SigmaU)
        {
            double sigmaFatE7 = 0.0;
            // The chain is checked in order, so each material type matches at most one branch.
            if (materialType == MaterialTypeFatigueEnum.BronzeAlloyNotExposedToSeaWater)
            {
                sigmaFatE7 = 0.30 * SigmaU;
            }
            else if (materialType == MaterialTypeFatigueEnum.CastSteelNotExposedToSeaWater)
            {
                sigmaFatE7 = 0.40 * SigmaU;
            }
            else if (materialType == MaterialTypeFatigueEnum.ForgedSteelNotExposedToSeaWater || materialType == MaterialTypeFatigueEnum.RolledSteelNotExposedToSeaWaterl)
            {
                sigmaFatE7 = 0.50 * SigmaU;
            }
            else if (materialType == MaterialTypeFatigueEnum.NodularCastIronNotExposedToSeaWater)
            {
                sigmaFatE7 = 0.35 * SigmaU;
            }
            else if (materialType == MaterialTypeFatigueEnum.MnBronzeCu1ExposedToSeaWater)
            {
                sigmaFatE7 = 80.0;
            }
            else if (materialType == MaterialTypeFatigueEnum.MnNiBronzeCu2ExposedToSeaWater)
            {
                sigmaFatE7 = 80.0;
            }
            else if (materialType == MaterialTypeFatigueEnum.NiAlBronzeCu3ExposedToSeaWater)
            {
                sigmaFatE7 = 120.0;
            }
            else if (materialType == MaterialTypeFatigueEnum.MnAlBronzeCu4ExposedToSeaWater)
            {
                sigmaFatE7 = 105.0;
            }
            else if (materialType == MaterialTypeFatigueEnum.StainlessSteel12Cr1NiExposedToSeaWater)
            {
                sigmaFatE7 = 120.0;
            }
            else if (materialType == MaterialTypeFatigueEnum.StainlessSteel13Cr4NiExposedToSeaWater || materialType == MaterialTypeFatigueEnum.StainlessSteel13Cr6NiExposedToSeaWater)
            {
                sigmaFatE7 = 150.0;
            }
            else if (materialType == MaterialTypeFatigueEnum.StainlessSteel16Cr5NiExposedToSeaWater)
            {
                sigmaFatE7 = 165.0;
            }
            else if (materialType == MaterialTypeFatigueEnum.StainlessSteel19Cr10NiExposedToSeaWater)
            {
                sigmaFatE7 = 130.0;
            }
            else if (materialType == MaterialTypeFatigueEnum.StainlessSteelNotExposedToSeaWater)
            {
                sigmaFatE7 = 0.40 * SigmaU;
            }

            // Still 0.0 if no branch matched.
            return sigmaFatE7;
        }

        /// <summary>
        /// Forged and rolled steel always get 1e7, whatever the ice class. Every other material
        /// gets 1e7 only for NoIceClass or IceC, and 1e8 for any other ice class.
        /// </summary>
        public static double DefaultNHC(MaterialTypeFatigueEnum materialType, IceClassEnum iceClass)
        {
            double nLC = 0.0;
            if (materialType == MaterialTypeFatigueEnum.ForgedSteelNotExposedToSeaWater || materialType == MaterialTypeFatigueEnum.RolledSteelNotExposedToSeaWaterl)
            {
                nLC = 10000000.0;
            }
            else
            {
                nLC = iceClass == IceClassEnum.NoIceClass || iceClass == IceClassEnum.IceC ? 10000000.0 : 100000000.0;
            }
            return nLC;
        }

        /// <summary>
        /// For the listed not-exposed materials, the result comes from the ratio of the two
        /// stresses. All other materials get a flat 4.5.
        /// </summary>
        public static double DefaultmLC(MaterialTypeFatigueEnum materialType, double sigmaU, double sigmaFatE7)
        {   
            double mLC = 0.0;
            if (materialType == MaterialTypeFatigueEnum.BronzeAlloyNotExposedToSeaWater
                || materialType == MaterialTypeFatigueEnum.CastSteelNotExposedToSeaWater
                || materialType == MaterialTypeFatigueEnum.ForgedSteelNotExposedToSeaWater
                || materialType == MaterialTypeFatigueEnum.RolledSteelNotExposedToSeaWaterl
                || materialType == MaterialTypeFatigueEnum.NodularCastIronNotExposedToSeaWater
                || materialType == MaterialTypeFatigueEnum.OtherMaterialNotExposedToSeaWater)
            {
                // Example: forged steel with sigmaFatE7 = 0.5·sigmaU gives log10(2) ≈ 0.301, so
                // mLC ≈ 13.3. Bronze at 0.3·sigmaU gives 4 / 0.523 ≈ 7.65. Equal stresses give
                // log10(1) = 0 and an infinite result. A sigmaFatE7 of 0 makes the ratio infinite
                // and the result 0.
                mLC = 4.0 / Math.Log10(sigmaU / sigmaFatE7);
            }
            else
            {
                mLC = 4.5;
            }
            return mLC;
        }

        /// <summary>
        /// Returns 50 for the listed not-exposed grades and 10 for the sea-water-exposed grades.
        /// Nodular cast iron instead returns the mLC argument unchanged.
        /// </summary>
        public static double DefaultmHC(MaterialTypeFatigueEnum materialType, double mLC)
        {
            double mHC = 0.0;
            if (materialType == MaterialTypeFatigueEnum.BronzeAlloyNotExposedToSeaWater
                || materialType == MaterialTypeFatigueEnum.CastSteelNotExposedToSeaWater
                || materialType == MaterialTypeFatigueEnum.ForgedSteelNotExposedToSeaWater
                || materialType == MaterialTypeFatigueEnum.RolledSteelNotExposedToSeaWaterl
                || materialType == MaterialTypeFatigueEnum.OtherMaterialNotExposedToSeaWater)
            {
                mHC = 50.0;
            }
            else if (materialType == MaterialTypeFatigueEnum.NodularCastIronNotExposedToSeaWater)
            {
                mHC = mLC;
            }
            else
            {
                mHC = 10.0;
            }
            return mHC;
        }

        /// <summary>
        /// Piecewise in the cycle count N. Below 1000 cycles (but above 0) the result is 0. Between
        /// 1000 and 1e7 it grows with log10(N/1000). Beyond 1e7, and also for N ≤ 0, the log term
        /// is fixed at log10(10000) = 4, which is the value reached at N = 1e7.
        /// </summary>
        public static double CalculateFrough(double ni, double SigmaU, double Ra)
        {
            double N = ni;
            double sigmaFr = 0.0;
            if (sigmaFr == 0.0)
            {
                if (N < 1000.0 && N > 0.0)
                {
                    sigmaFr = 0.0;
                }
                else if (N >= 1000.0 && N <= 10000000.0)
                {
                    // Example: N = 1e5, SigmaU = 600, Ra = 1 gives log10(100) = 2, then 2 × 400 ×
                    // 0.8 × 0.0001 = 0.064.
                    sigmaFr = Math.Log10(N / 1000.0) * (SigmaU - 200.0) * (0.8 + Math.Log10(Ra)) * 0.0001;
                }
                else
                {
                    sigmaFr = Math.Log10(10000.0) * (SigmaU - 200.0) * (0.8 + Math.Log10(Ra)) * 0.0001;
                }
            }
            return sigmaFr;
        }

        /// <summary>
        /// Linear in sigmaY, for example sigmaY = 300 gives 0.82 − 0.2 = 0.62. It reaches 0 at
        /// sigmaY = 1230 and is negative above that.
        /// </summary>
        public static double CalculateSquareRootA(double sigmaY)
        {
            return 0.82 - sigmaY / 1500.0;
        }

        /// <summary>
        /// sigmaY is floored at 400 before the exponential, so every sigmaY up to 400 gives
        /// 22000·e^(−400/130) ≈ 1014.
        /// </summary>
        public static double CalculateNq(double sigmaY)
        {
            double SigmaY = sigmaY;
            // Works on a local copy, so the caller's argument is left unchanged.
            SigmaY = SigmaY < 400.0 ? 400.0 : SigmaY;
            return 22000.0 * Math.Exp(-SigmaY / 130.0);
        }

        /// <summary>
        /// q is 0 below nq cycles and rises with log10(N/nq) up to 1e7 cycles, after which it stays
        /// at its 1e7 value. Because 7 = log10(1e7), at N ≥ 1e7 the numerator equals the (7 − log10
        /// nq) factor and q reduces to 1 / (1 + squareRootA/√R).
        /// </summary>
        public static double CalculateQ(double ni, double R, double nq, double squareRootA)
        {
            double N = ni;
            double q = 0.0;
            // A NaN cycle count fails all three tests and returns 0.
            if (N >= nq && N <= 10000000.0)
            {
                q = Math.Log10(N / nq) / ((1 + squareRootA / Math.Sqrt(R)) * (7.0 - Math.Log10(nq)));
            }
            else if (N < nq)
            {
                q = 0.0;
            }
            else if (N > 10000000.0)
            {
                q = Math.Log10(10000000.0 / nq) / ((1 + squareRootA / Math.Sqrt(R)) * (7.0 - Math.Log10(nq)));
            }
            return q;
        }

        /// <summary>
        /// Inside the sealing the reduction is linear. Outside it uses 1 − (1.4·σm/σu)^0.75.
        /// Example: σm = 100, σu = 600 gives 0.833 inside and 1 − 0.2333^0.75 ≈ 0.664 outside.
        /// </summary>
        public static double CalculateKmean(double sigmaMean, double sigmaU, bool isOutsideSealing)
        {
            if (!isOutsideSealing)
            {
                return 1.0 - sigmaMean / sigmaU;
            }
            else
            {
                // A negative sigmaMean gives a negative base, and Math.Pow with the fractional
                // exponent 0.75 then returns NaN.
                return 1.0 - Math.Pow(1.4 * sigmaMean / sigmaU, 0.75);
            }
        }

        /// <summary>
        /// Groups by material family. Not-exposed bronze, cast steel, nodular iron and other
        /// materials get 0.03. Exposed stainless grades get 0.0125 and exposed bronzes get 0.025.
        /// </summary>
        public static double CalculateAsize(MaterialTypeFatigueEnum materialTypeFatigue)
        {
            double Asize = 0.0;
            if (materialTypeFatigue == MaterialTypeFatigueEnum.BronzeAlloyNotExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.CastSteelNotExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.NodularCastIronNotExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.OtherMaterialNotExposedToSeaWater)
            {
                Asize = 0.03;
            }
            else if (materialTypeFatigue == MaterialTypeFatigueEnum.StainlessSteel12Cr1NiExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.StainlessSteel13Cr4NiExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.StainlessSteel13Cr6NiExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.StainlessSteel16Cr5NiExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.StainlessSteel19Cr10NiExposedToSeaWater)
            {
                Asize = 0.0125;
            }
            else if (materialTypeFatigue == MaterialTypeFatigueEnum.MnBronzeCu1ExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.MnNiBronzeCu2ExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.NiAlBronzeCu3ExposedToSeaWater ||
                materialTypeFatigue == MaterialTypeFatigueEnum.MnAlBronzeCu4ExposedToSeaWater)
            {
                Asize = 0.025;
            }
            // Forged steel, rolled steel and StainlessSteelNotExposedToSeaWater match no group and
            // return 0.0.
            return Asize;
        }

        /// <summary>
        /// Size reduction combines log10 of the cycle count with the natural log of thickness/25.
        /// Example: a = 0.03, N = 1e6, thickness = 50 gives 1 − 0.03 × 3 × ln 2 ≈ 0.938.
        /// </summary>
        public static double CalculateKsize(double ni, MaterialTypeFatigueEnum materialType, double thickness, double a)
        {
            double N = ni;
            double kSize;

            // Forged and rolled steel skip the size reduction entirely.
            if (materialType == MaterialTypeFatigueEnum.RolledSteelNotExposedToSeaWaterl || materialType == MaterialTypeFatigueEnum.ForgedSteelNotExposedToSeaWater)
            {
                kSize = 1.0;
            }
            else
            {
                // Thin sections (under 25) and low cycle counts get no reduction, which also keeps
                // the logarithm of thickness/25 from going negative.
                if (N < 1000.0 || thickness < 25.0)
                {
                    kSize = 1.0;
                }
                else if (N >= 1000.0 && N <= 10000000.0)
                {
                    kSize = 1.0 - a * Math.Log10(N / 1000.0) * Math.Log(thickness / 25.0);
                }
                else
                {
                    // Above 1e7 cycles the cycle term is held at log10(1e4) = 4, the value it has
                    // at exactly 1e7.
                    kSize = 1.0 - a * Math.Log10(10000.0) * Math.Log(thickness / 25.0);
                }
            }
            return kSize;
        }

        /// <summary>
        /// Constant factor of 1.0 for every input.
        /// </summary>
        public static double CalculateKvar()
        {
            return 1.0;
        }

        /// <summary>
        /// Same cycle capping as CalculateKsize, without the thickness term. Example: a = 0.03 at N
        /// ≥ 1e7 gives 1 − 0.03 × 4 = 0.88. A NaN count matches no branch and returns 0.0.
        /// </summary>
        public static double CalculateKload(double ni, double a)
        {
            double N = ni;
            double k_load = 0.0;
            if (N >= 1000.0 && N <= 10000000.0)
            {
                k_load = 1.0 - a * Math.Log10(N / 1000.0);
            }
            else if (N < 1000.0)
            {
                k_load = 1.0;
            }
            else if (N > 10000000.0)
            {
                k_load = 1.0 - a * Math.Log10(10000.0);
            }
            return k_load;
        }

        /// <summary>
        /// Stays 1.0 unless the servo diameter is positive. All lengths are converted to
        /// millimetres before use.
        /// </summary>
        public static double DefaultKshape(DataModel model)
        {
            double kShape = 1.0;
            if (model.ServoDiameter.Amount > 0)
            {
                // td is the ratio of Hcyl to (servo diameter + 2·TsEnd), floored at 0.1. The floor
                // caps the power law below, because smaller td gives larger values.
                double td = Math.Max(
                    model.Hcyl.ConvertTo(Length.Millimeter) / (model.ServoDiameter.ConvertTo(Length.Millimeter) + 2 * model.TsEnd.ConvertTo(Length.Millimeter)), 0.1);
                // Example: Hcyl = 40, diameter = 300, TsEnd = 50 gives td = 40/400 = 0.1 and
                // exponent 1.13 + 400/50000 = 1.138. That yields 0.2 × 10^1.138 ≈ 2.75.
                kShape = 0.2 * Math.Pow(td, -(1.13 + (model.ServoDiameter.ConvertTo(Length.Millimeter) + 2 * model.TsEnd.ConvertTo(Length.Millimeter)) / (1000 * model.TsEnd.ConvertTo(Length.Millimeter))));
                // Results below 1 are raised to 1. For example, td = 0.5 gives 0.2 × 2^1.138 ≈
                // 0.44, which becomes 1.0.
                kShape = Math.Max(kShape, 1.0);
            }
            return kShape;
        }

        /// <summary>
        /// Maps each crank-pin material to its not-exposed fatigue type. Any value outside the five
        /// handled members returns null.
        /// </summary>
        public static MaterialTypeFatigueEnum? GetMaterialTypeReWaCrPin(MaterialOfRetainingWallCrankPinEnum eEnum)
        {
            MaterialTypeFatigueEnum? mEnum = null;
            if (eEnum == MaterialOfRetainingWallCrankPinEnum.BronzeAlloy)
            {
                mEnum = MaterialTypeFatigueEnum.BronzeAlloyNotExposedToSeaWater;
            }
            else if (eEnum == MaterialOfRetainingWallCrankPinEnum.CastSteel)
            {
                mEnum = MaterialTypeFatigueEnum.CastSteelNotExposedToSeaWater;
            }

            else if (eEnum == MaterialOfRetainingWallCrankPinEnum.ForgedSteel)
            {
                mEnum = MaterialTypeFatigueEnum.ForgedSteelNotExposedToSeaWater;
            }
            else if (eEnum == MaterialOfRetainingWallCrankPinEnum.NodularCastIron)
            {
                mEnum = MaterialTypeFatigueEnum.NodularCastIronNotExposedToSeaWater;
            }
            else if (eEnum == MaterialOfRetainingWallCrankPinEnum.OtherMaterial)
            {
                mEnum = MaterialTypeFatigueEnum.OtherMaterialNotExposedToSeaWater;
            }

            return mEnum;
        }

        /// <summary>
        /// Same mapping as for the crank pin, plus RolledSteel. Unhandled values return null.
        /// </summary>
        public static MaterialTypeFatigueEnum? GetMaterialTypePushPullRod(MaterialOfPushPullRodEnum eEnum)
        {
            MaterialTypeFatigueEnum? mEnum = null;
            if (eEnum == MaterialOfPushPullRodEnum.BronzeAlloy)
            {
                mEnum = MaterialTypeFatigueEnum.BronzeAlloyNotExposedToSeaWater;
            }
            else if (eEnum == MaterialOfPushPullRodEnum.CastSteel)
            {
                mEnum = MaterialTypeFatigueEnum.CastSteelNotExposedToSeaWater;
            }
            else if (eEnum == MaterialOfPushPullRodEnum.ForgedSteel)
            {
                mEnum = MaterialTypeFatigueEnum.ForgedSteelNotExposedToSeaWater;
            }
            else if (eEnum == MaterialOfPushPullRodEnum.NodularCastIron)
            {
                mEnum = MaterialTypeFatigueEnum.NodularCastIronNotExposedToSeaWater;
            }
            else if (eEnum == MaterialOfPushPullRodEnum.RolledSteel)
            {
                mEnum = MaterialTypeFatigueEnum.RolledSteelNotExposedToSeaWaterl;
            }
            else if (eEnum == MaterialOfPushPullRodEnum.OtherMaterial)
            {
                mEnum = MaterialTypeFatigueEnum.OtherMaterialNotExposedToSeaWater;
            }

            return mEnum;
        }

        /// <summary>
        /// OtherMaterial maps to the not-exposed other-material type regardless of notch location.
        /// Otherwise the notch location decides between generic not-exposed groups and specific
        /// sea-water-exposed grades.
        /// </summary>
        public static MaterialTypeFatigueEnum? GetMaterialTypeHub(MaterialOfBladeHubCylinderEnum eEnum, NotchLocationBladeCarrierEnum notchLocation)
        {
            MaterialTypeFatigueEnum? mEnum = null;
            if (eEnum == MaterialOfBladeHubCylinderEnum.OtherMaterial)
            {
                mEnum = MaterialTypeFatigueEnum.OtherMaterialNotExposedToSeaWater;
            }
            else if (notchLocation == NotchLocationBladeCarrierEnum.InsideSealing)
            {
                // Inside the sealing, all four bronze grades collapse to
                // BronzeAlloyNotExposedToSeaWater and all stainless grades to
                // StainlessSteelNotExposedToSeaWater.
                if (eEnum == MaterialOfBladeHubCylinderEnum.MnBronzeCu1 ||
                    eEnum == MaterialOfBladeHubCylinderEnum.MnNiBronzeCu2 ||
                    eEnum == MaterialOfBladeHubCylinderEnum.NiAlBronzeCu3 ||
                    eEnum == MaterialOfBladeHubCylinderEnum.MnAlBronzeCu4)
                {
                    mEnum = MaterialTypeFatigueEnum.BronzeAlloyNotExposedToSeaWater;
                }
                else if (eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel12Cr1Ni ||
                    eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr4Ni ||
                    eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr6Ni ||
                    eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel16Cr5Ni ||
                    eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel19Cr10Ni)
                {
                    mEnum = MaterialTypeFatigueEnum.StainlessSteelNotExposedToSeaWater;
                }
            }
            else if (notchLocation == NotchLocationBladeCarrierEnum.OutsideSealing)
            {
                // Outside the sealing, each grade maps one-to-one to its exposed counterpart.
                if (eEnum == MaterialOfBladeHubCylinderEnum.MnBronzeCu1)
                {
                    mEnum = MaterialTypeFatigueEnum.MnBronzeCu1ExposedToSeaWater;
                }
                else if (eEnum == MaterialOfBladeHubCylinderEnum.MnNiBronzeCu2)
                {
                    mEnum = MaterialTypeFatigueEnum.MnNiBronzeCu2ExposedToSeaWater;
                }
                else if (eEnum == MaterialOfBladeHubCylinderEnum.NiAlBronzeCu3)
                {
                    mEnum = MaterialTypeFatigueEnum.NiAlBronzeCu3ExposedToSeaWater;
                }
                else if (eEnum == MaterialOfBladeHubCylinderEnum.MnAlBronzeCu4)
                {
                    mEnum = MaterialTypeFatigueEnum.MnAlBronzeCu4ExposedToSeaWater;
                }
                else if (eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel12Cr1Ni)
                {
                    mEnum = MaterialTypeFatigueEnum.StainlessSteel12Cr1NiExposedToSeaWater;
                }
                else if (eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr4Ni)
                {
                    mEnum = MaterialTypeFatigueEnum.StainlessSteel13Cr4NiExposedToSeaWater;
                }
                else if (eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr6Ni)
                {
                    mEnum = MaterialTypeFatigueEnum.StainlessSteel13Cr6NiExposedToSeaWater;
                }
                else if (eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel16Cr5Ni)
                {
                    mEnum = MaterialTypeFatigueEnum.StainlessSteel16Cr5NiExposedToSeaWater;
                }
                else if (eEnum == MaterialOfBladeHubCylinderEnum.StainlessSteel19Cr10Ni)
                {
                    mEnum = MaterialTypeFatigueEnum.StainlessSteel19Cr10NiExposedToSeaWater;
                }
            }

            // Null when the notch location or material matched no branch.
            return mEnum;
        }

        /// <summary>
        /// The operation mode is tested before the application, so a load-control propeller gets
        /// 1e10 even when used for propulsion. Anything that is neither gets 0.
        /// </summary>
        public static double NhcDyn(DataModel datamodel)
        {
            double Nhcdyn;
            if (datamodel.PropellerOperation == PropellerOperationEnum.UsedAsLoadControlSystemOfPrimemover)
            {
                Nhcdyn = 1E10;
            }
            else if (datamodel.PropellerApplication == PropellerApplicationEnum.Propulsion)
            {
                //Main free open propeller
                Nhcdyn = 100000000;
            }
            else
            {
                Nhcdyn = 0;
            }

            return Nhcdyn;
        }

        /// <summary>
        /// Order decides the result. Load control (1e10) is tested before Dynpos (1e8), and both
        /// before the auxiliary-thruster case (0). A Dynpos auxiliary thruster therefore gets 1e8.
        /// All remaining cases get 1e7.
        /// </summary>
        public static double Npitch(DataModel datamodel)
        {
            double npitch;
            if (datamodel.PropellerOperation == PropellerOperationEnum.UsedAsLoadControlSystemOfPrimemover)
            {
                npitch = 10000000000;
            }
            else if (datamodel.PropellerOperation == PropellerOperationEnum.Dynpos)
            {
                //Dynpos
                npitch = 100000000;
            }
            else if (datamodel.PropellerApplication == PropellerApplicationEnum.AuxiliaryThruster)
            {
                npitch = 0;
            }
            else
            {
                npitch = 10000000;
            }

            return npitch;
        }

        /// <summary>
        /// Selected only by operation mode. Dynpos and frequent start-ups give 1e6, long voyages
        /// 1e4, and any other mode 1e5.
        /// </summary>
        public static double Nss(DataModel datamodel)
        {
            double nss;
            if (datamodel.PropellerOperation == PropellerOperationEnum.Dynpos)
            {
                nss = 1000000;
            }
            else if (datamodel.PropellerOperation == PropellerOperationEnum.FrequentStartUps)
            {
                nss = 1000000;
            }
            else if (datamodel.PropellerOperation == PropellerOperationEnum.LongVoyages)
            {
                nss = 10000;
            }
            else
            {
                nss = 100000;
            }

            return nss;
        }

        /// <summary>
        /// Method to calculate the FRB blade force driving in the X and Y directions using a numerical method (Newton-Raphson).
        /// Calculation of FRB blade driving based on a formula defined in the Offshore Standard for Propellers
        /// * D.2.1 Blade force driving FRB
        /// </summary>
        /// <param name="qsp">Static part of QBL</param>
        /// <param name="fload">Local blade force perpendicular to the blade</param>
        /// <param name="rcr">Crank pin radius rCR</param>
        /// <param name="phi">Angle between vertical axis and crank pin go centre line (rad)</param>
        /// <param name="diBlc">The bore of the blade carrier bearing</param>
        /// <param name="mu">Coefficient of friction (typically has value of 0.08)</param>
        /// <param name="qfrb">Rolling part of QBL</param>
        /// <param name="alpha">Local blade angle</param>
        /// <param name="frbx">FRB in X direction</param>
        /// <param name="frby">FRB in Y direction</param>
        /// <param name="frb">Total FRB</param>
        /// <param name="fcrp">FCRp</param>
        public static void FrbBladeForceDriving(string loadType, double qsp, double fload, double rcr, double phi, double diBlc, double mu, double qfrb, double alpha, double beta,
            out double frbx, out double frby, out double frb, out double fcrp, double epsilon = 1.0e-6)
        {
            // Cap on Newton-Raphson iterations. When it is reached, the last iterate is returned
            // with no indication that tolerance was not met.
            int maxIter = 1000;

            // Starting values at which the first residual and Jacobian are evaluated.
            double x1 = Math.Abs(fload);
            double x2 = Math.Abs(fload);
            double x3 = Math.Abs(fload);  // calculated result will be in this variable

            // Matrix calculation
            DenseMatrix X = new DenseMatrix(3, 1);

            bool isDone = false;
            int i = 0;
            do
            {
                Matrix equation = ControllablePitchMechanismUtilities.EquationBladeForceDriving(x1, x2, x3, fload, alpha, beta, diBlc, mu, rcr, qsp, qfrb);
                Matrix jacobi = ControllablePitchMechanismUtilities.JacobiBladeForceDriving(qsp, x1, x2, beta, diBlc, mu, rcr);

                // Newton step: the Jacobian-inverse times residual is subtracted from X, which
                // holds the unknowns (x1, x2, x3) as a 3×1 vector.
                X = X - jacobi.Inverse() * equation as DenseMatrix;
                Matrix diff = jacobi.Inverse() * equation as Matrix;

                // update values
                x1 = X[0, 0];
                x2 = X[1, 0];
                x3 = X[2, 0];

                i++;

                // Largest step component, used together with the largest residual for the stopping
                // test.
                double max = Math.Max(Math.Max(Math.Abs(diff[0, 0]), Math.Abs(diff[1, 0])), Math.Abs(diff[2, 0]));
                double maxEquation = Math.Max(Math.Abs(equation[0, 0]), Math.Abs(equation[1, 0]));
                maxEquation = Math.Max(maxEquation, Math.Abs(equation[2, 0]));

                // Stops only when both the step and the residual are below epsilon in every
                // component, or when the iteration cap is hit.
                if ((max < epsilon && maxEquation < epsilon) || i >= maxIter)
                {
                    isDone = true;
                }
            } while (isDone == false);

            // x3 is the force that closes the moment balance in the third equation, and frb is the
            // magnitude of the (x1, x2) resultant.
            fcrp = x3;
            frbx = x1;
            frby = x2;
            frb = Math.Sqrt(x1 * x1 + x2 * x2);
        }

        /// <summary>
        /// Residuals F(x). Rows 0 and 1 balance forces in X and Y, with alpha and beta in degrees.
        /// Row 2 balances moments: x3·rCR + qsp against a friction torque on |(x1, x2)| plus qfrb.
        /// </summary>
        private static Matrix EquationBladeForceDriving(double x1, double x2, double x3, double fload, double alpha, double beta, double dffric, double mu, double rCR, double qsp, double qfrb)
        {
            DenseMatrix X = new DenseMatrix(3, 1);
            X[0, 0] = -fload * Math.Sin(alpha * Math.PI / 180.0) - x3 * Math.Sin(beta * Math.PI / 180.0) + x1;
            X[1, 0] = fload * Math.Cos(alpha * Math.PI / 180.0) + x3 * Math.Cos(beta * Math.PI / 180.0) + x2;
            if (qsp > 0.0)
            {
                // 5π/0.01 equals 500π, the same divisor the crank-pin equations use. The sign of
                // the friction term follows the sign of qsp, so friction opposes the static
                // moment.
                X[2, 0] = x3 * rCR + qsp - (dffric * mu * Math.Pow(x1 * x1 + x2 * x2, 0.5) / (5.0 * Math.PI / 0.01) + qfrb);
            }
            else
            {
                X[2, 0] = x3 * rCR + qsp + (dffric * mu * Math.Pow(x1 * x1 + x2 * x2, 0.5) / (5.0 * Math.PI / 0.01) + qfrb);
            }
            return X;
        }

        /// <summary>
        /// Analytic partial derivatives of the residuals. Rows 0 and 1 are linear, so their entries
        /// are constants. Row 2 differentiates |(x1, x2)|, giving x1/|F| and x2/|F|, with the same
        /// sign choice on qsp as the residual.
        /// </summary>
        private static Matrix JacobiBladeForceDriving(double qsp, double x1, double x2, double beta, double diBlc, double mu, double rCR)
        {
            DenseMatrix X = new DenseMatrix(3, 3);
            X[0, 0] = 1.0;
            X[0, 1] = 0.0;
            X[0, 2] = -Math.Sin(beta * Math.PI / 180.0);
            X[1, 0] = 0.0;
            X[1, 1] = 1.0;
            X[1, 2] = Math.Cos(beta * Math.PI / 180.0);
            if (qsp > 0.0)
            {
                // If x1 and x2 are both zero, Math.Pow(0, −0.5) is infinity and these entries are
                // not finite.
                X[2, 0] = -diBlc * mu * x1 * Math.Pow(x1 * x1 + x2 * x2, -0.5) / (5.0 * Math.PI / 0.01);
                X[2, 1] = -diBlc * mu * x2 * Math.Pow(x1 * x1 + x2 * x2, -0.5) / (5.0 * Math.PI / 0.01);
            }
            else
            {
                X[2, 0] = diBlc * mu * x1 * Math.Pow(x1 * x1 + x2 * x2, -0.5) / (5.0 * Math.PI / 0.01);
                X[2, 1] = diBlc * mu * x2 * Math.Pow(x1 * x1 + x2 * x2, -0.5) / (5.0 * Math.PI / 0.01);
            }
            // The moment residual depends on x3 only through x3·rCR.
            X[2, 2] = rCR;
            return X;
        }

        /// <summary>
        /// Method to calculate the FRB crank pin driving in the X and Y directions using a numerical method (Newton-Raphson).
        /// Calculation of FRB crank pin driving based on a formula defined in the Offshore Standard for Propellers
        /// * D.2.3 Crank pin driving FRB
        /// </summary>
        /// <param name="qCrPin">QBL</param>
        /// <param name="fCrPin">Local bearing load (Fcrp)</param>
        /// <param name="fload">Local blade force perpendicular to the blade</param>
        /// <param name="phi">Angle between vertical axis and crank pin go centre line (rad)</param>
        /// <param name="diBlc">The bore of the blade carrier bearing</param>
        /// <param name="mu">Coefficient of friction (typically has value of 0.08)</param>
        /// <param name="qfrb">Rolling part of QBL</param>
        /// <param name="alpha">Local blade angle</param>
        /// <param name="beta">Local blade angle + phi</param>
        /// <param name="frbx">FRB in X direction</param>
        /// <param name="frby">FRB in Y direction</param>
        /// <param name="frb">Total FRB</param>
        /// <param name="qsp">Static part of QBL </param>
        /// <param name="signQf">Sign of qBL -1 or +1</param>
        /// <param name="diffX">Diff in X</param>
        /// <param name="diffY">Diff in Y</param>
        /// <param name="diffQ">Diff in Q</param>
        public static void FrbCrankPinDriving(double qCrPin, double fCrPin, double fload, double phi, double diBlc, double mu, double qfrb, double alpha, double beta,
            out double frbx, out double frby, out double frb, out double qsp, out double signQf, out double diffX,
            out double diffY, out double diffQ, double epsilon = 1.0e-6)
        {
            // Same iteration cap and stopping rule as the blade-force solver, over four unknowns:
            // x1, x2, x3 (returned as qsp) and x4 (returned as signQf).
            int maxIter = 1000;

            double x1 = Math.Abs(fload);
            double x2 = Math.Abs(fload);
            double x3 = fload;
            // x4 starts as the opposite sign of qCrPin, which is the root of the fourth equation.
            double x4 = qCrPin >= 0.0 ? -1.0 : 1.0;  // calculated result will be in this variable
            // Placeholders needed because C# requires every out parameter to be assigned. They are
            // overwritten with the final step components when the loop ends.
            diffX = -100;
            diffY = -100;
            diffQ = -100;

            // Matrix calculation
            DenseMatrix X = new DenseMatrix(4, 1);

            bool isDone = false;
            int i = 0;
            do
            {
                Matrix equation = ControllablePitchMechanismUtilities.EquationCrankPinDriving(x1, x2, x3, x4, fCrPin, fload, alpha, beta, diBlc, mu, qCrPin, qfrb);
                Matrix jacobi = ControllablePitchMechanismUtilities.JacobiCrankPinDriving(x1, x2, x4, diBlc, mu, qfrb, qCrPin);

                // Here too, X starts as a 4×1 zero vector and the Newton step is subtracted from
                // it each pass.
                X = X - jacobi.Inverse() * equation as DenseMatrix;
                Matrix diff = jacobi.Inverse() * equation as Matrix;

                // update values
                x1 = X[0, 0];
                x2 = X[1, 0];
                x3 = X[2, 0];
                x4 = X[3, 0];

                i++;

                double max = Math.Max(Math.Max(Math.Max(Math.Abs(diff[0, 0]), Math.Abs(diff[1, 0])), Math.Abs(diff[2, 0])), Math.Abs(diff[3, 0]));
                {
                    double maxEquation = Math.Max(Math.Abs(equation[0, 0]), Math.Abs(equation[1, 0]));
                    maxEquation = Math.Max(maxEquation, Math.Abs(equation[2, 0]));
                    maxEquation = Math.Max(maxEquation, Math.Abs(equation[3, 0]));

                    // On exit, diffX, diffY and diffQ take step components 0–2. The step for x4 is
                    // not reported.
                    if ((max < epsilon && maxEquation < epsilon) || i >= maxIter)
                    {
                        isDone = true;
                        diffX = diff[0, 0];
                        diffY = diff[1, 0];
                        diffQ = diff[2, 0];
                    }
                }
            } while (isDone == false);

            // qsp is the value of x3 that satisfies the moment balance.
            qsp = x3;
            frbx = x1;
            frby = x2;
            frb = Math.Sqrt(x1 * x1 + x2 * x2);
            signQf = x4;
        }

        /// <summary>
        /// Rows 0 and 1 use the given fCrPin, so x1 and x2 are fixed by them directly. Row 2 sets
        /// x3 to −qCrPin − x4·(friction torque + qfrb). Row 3 holds only when x4 = −sign(qCrPin).
        /// </summary>
        private static Matrix EquationCrankPinDriving(double x1, double x2, double x3, double x4, double fCrPin, double fload, double alpha, double beta,
            double dffric, double mu, double qCrPin, double qfrb)
        {
            DenseMatrix X = new DenseMatrix(4, 1);
            X[0, 0] = -fload * Math.Sin(alpha * Math.PI / 180.0) - fCrPin * Math.Sin(beta * Math.PI / 180.0) + x1;
            X[1, 0] = fload * Math.Cos(alpha * Math.PI / 180.0) + fCrPin * Math.Cos(beta * Math.PI / 180.0) + x2;
            // The friction torque is divided by 500π, the same constant as 5π/0.01 in the
            // blade-force equations.
            X[2, 0] = x3 + qCrPin + x4 * (dffric * mu * Math.Pow(x1 * x1 + x2 * x2, 0.5) / (500 * Math.PI) + qfrb);
            // For qCrPin = 5, x4 = −1 gives 5 − 5 = 0. For qCrPin = −5, x4 = +1 gives −5 + 5 = 0.
            X[3, 0] = qCrPin + x4 * Math.Abs(qCrPin);
            return X;
        }

        /// <summary>
        /// Jacobian of the crank-pin residuals. The force rows are identity rows because fCrPin is
        /// a constant input.
        /// </summary>
        private static Matrix JacobiCrankPinDriving(double x1, double x2, double x4, double diBlc, double mu, double qfrb, double qCrPin)
        {
            DenseMatrix X = new DenseMatrix(4, 4);
            X[0, 0] = 1.0;
            X[0, 1] = 0.0;
            X[0, 2] = 0.0;
            X[0, 3] = 0.0;
            X[1, 0] = 0.0;
            X[1, 1] = 1.0;
            X[1, 2] = 0.0;
            X[1, 3] = 0.0;
            // Derivatives of x4·|(x1, x2)| with respect to x1 and x2, scaled by diBlc·mu/(500π).
            X[2, 0] = x4 * diBlc * mu * x1 * Math.Pow(x1 * x1 + x2 * x2, -0.5) / (500 * Math.PI);
            X[2, 1] = x4 * diBlc * mu * x2 * Math.Pow(x1 * x1 + x2 * x2, -0.5) / (500 * Math.PI);
            X[2, 2] = 1.0;
            // The derivative with respect to x4 is the full friction torque plus qfrb.
            X[2, 3] = diBlc * mu * Math.Pow(x1 * x1 + x2 * x2, 0.5) / (500 * Math.PI) + qfrb;
            X[3, 0] = 0.0;
            X[3, 1] = 0.0;
            X[3, 2] = 0.0;
            // When qCrPin is 0 this row is all zeros, which makes the Jacobian singular for the
            // inversion.
            X[3, 3] = Math.Abs(qCrPin);
            return X;
        }

        /// <summary>
        /// Serializes both models to XML and compares the inner text of each child of the
        /// ControllablePitchMechanism root, in order. It returns true when they differ. Element
        /// names and attributes are not compared, only the concatenated text in document order.
        /// </summary>
        public static bool VerifyIfDataModelIsChanged(DataModel model1, DataModel model2)
        {
            // The file names are fixed, so each call overwrites the files written by the previous
            // call, and they stay on disk afterwards.
            var pathModel1 = Path.Combine(FileVisitor.GetTempPath(), "model1.xml");
            ObjectXMLSerializer<DataModel>.Save(model1, pathModel1);

            var pathModel2 = Path.Combine(FileVisitor.GetTempPath(), "model2.xml");
            ObjectXMLSerializer<DataModel>.Save(model2, pathModel2);

            var lstNode1 = new List<string>();
            var lstNode2 = new List<string>();

            var xmlDoc1 = new XmlDocument();
            xmlDoc1.Load(pathModel1);
            // If the root element is not named ControllablePitchMechanism, the selection is empty,
            // so two such models compare as unchanged.
            var xmlNodes1 = xmlDoc1.SelectNodes("/ControllablePitchMechanism/*");
            if (xmlNodes1 != null)
            {
                // InnerText concatenates all descendant text, so nested structure is flattened
                // into one string per child.
                lstNode1.AddRange(xmlNodes1.Cast<XmlNode>().Select(item => item.InnerText));
            }

            var xmlDoc2 = new XmlDocument();
            xmlDoc2.Load(pathModel2);
            var xmlNodes2 = xmlDoc2.SelectNodes("/ControllablePitchMechanism/*");
            if (xmlNodes2 != null)
            {
                lstNode2.AddRange(xmlNodes2.Cast<XmlNode>().Select(item => item.InnerText));
            }

            // SequenceEqual also requires equal counts, so an added or missing child element
            // counts as a change.
            var result = lstNode1.SequenceEqual(lstNode2);

            lstNode1.Clear();
            lstNode2.Clear();
            // The equality result is negated, so true means the models differ.
            return !result;
        }
        #endregion
    }
}
