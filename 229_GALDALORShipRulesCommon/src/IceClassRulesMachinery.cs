using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// The Baltic (Finnish-Swedish) ice class hull parameters of a ship at its upper or lower ice waterline, as the
    /// machinery output requirement and its validity range take them.
    /// </summary>
    internal sealed class BalticIceClassParameters
    {
        public double L, B, T, LBow, LPar, Awf, Alpha, Phi1, Phi2, Dp;
        public int NumberOfPropellers;
        public bool FixedPitch;
        public int IceCode;

        public static BalticIceClassParameters From(CsisShipData csis, bool upperIceWaterline)
        {
            var ice = csis.CIceClassDataAttr;
            double D(Func<bool> isNull, Func<double> value) => isNull() ? 0.0 : value();
            var waterline = (upperIceWaterline
                    ? ice.GetCUpperIceClassWaterLineRows().Select(r => r.IsmZposNull() ? 0.0 : r.mZpos)
                    : ice.GetCLowerIceClassWaterLineRows().Select(r => r.IsmZposNull() ? 0.0 : r.mZpos))
                .ToArray();
            return new BalticIceClassParameters
            {
                L = D(ice.IsmShipLengthAtUiwlNull, () => ice.mShipLengthAtUiwl),
                B = D(ice.IsmShipBreadthAtUiwlNull, () => ice.mShipBreadthAtUiwl),
                // the draught amidships (the middle of the aft, mid and forward waterline points)
                T = waterline.Length > 1 ? waterline[1] : waterline.FirstOrDefault(),
                LBow = D(ice.IsmBowLengthAtUiwlNull, () => ice.mBowLengthAtUiwl),
                LPar = upperIceWaterline
                    ? D(ice.IsmUiwlParallelFwdXNull, () => ice.mUiwlParallelFwdX) - D(ice.IsmUiwlParallelAftXNull, () => ice.mUiwlParallelAftX)
                    : D(ice.IsmLiwlParallelFwdXNull, () => ice.mLiwlParallelFwdX) - D(ice.IsmLiwlParallelAftXNull, () => ice.mLiwlParallelAftX),
                Awf = upperIceWaterline
                    ? D(ice.IsmUiwlBowWaterLineAreaAwfNull, () => ice.mUiwlBowWaterLineAreaAwf)
                    : D(ice.IsmLiwlBowWaterLineAreaAwfNull, () => ice.mLiwlBowWaterLineAreaAwf),
                Alpha = upperIceWaterline
                    ? D(ice.IsmWaterLineAngleAtB4Null, () => ice.mWaterLineAngleAtB4)
                    : D(ice.IsmLiwlWaterLineAngleAtB4Null, () => ice.mLiwlWaterLineAngleAtB4),
                Phi1 = upperIceWaterline
                    ? D(ice.IsmStemRakeAtClNull, () => ice.mStemRakeAtCl)
                    : D(ice.IsmLiwlStemRakeAtClNull, () => ice.mLiwlStemRakeAtCl),
                Phi2 = upperIceWaterline
                    ? D(ice.IsmStemRakeAtB4Null, () => ice.mStemRakeAtB4)
                    : D(ice.IsmLiwlStemRakeAtB4Null, () => ice.mLiwlStemRakeAtB4),
                Dp = D(ice.IsmPropellerDiameterNull, () => ice.mPropellerDiameter),
                NumberOfPropellers = ice.IsmNumberOfPropellersNull() ? 1 : ice.mNumberOfPropellers,
                // propeller type 0 is a fixed pitch propeller, 1 a controllable pitch one
                FixedPitch = ice.IsmIcePropellerTypeNull() || ice.mIcePropellerType == 0,
                IceCode = csis.CVesselClassNotationsAttr.IsmIceCodeNull() ? 0 : csis.CVesselClassNotationsAttr.mIceCode,
            };
        }
    }

    /// <summary>
    /// The minimum propulsion machinery output of the Baltic ice classes (Finnish-Swedish ice class rules, 3.2):
    /// P = Ke (R_CH / 1000)^1.5 / Dp, with the ship's resistance R_CH in a brash ice channel.
    /// </summary>
    public static class IceClassRulesMachinery
    {
        /// <summary>
        /// The required output in kW at the upper (true) or lower (false) ice waterline; 0 for a ship of no Baltic ice
        /// class (codes 3 and 4 are IA Super, 5 IA, 6 IB, 7 IC) or without propeller diameter or main dimensions.
        /// </summary>
        public static double MachineryRequiredOutputInkW(CsisShipData csis, bool upperIceWaterline)
        {
            var p = BalticIceClassParameters.From(csis, upperIceWaterline);
            double hm;
            switch (p.IceCode)
            {
                case 3:
                case 4:
                case 5:
                    hm = 1.0;
                    break;
                case 6:
                    hm = 0.8;
                    break;
                case 7:
                    hm = 0.6;
                    break;
                default:
                    return 0.0;
            }
            if (p.L <= 0 || p.B <= 0 || p.T <= 0 || p.Dp <= 0)
                return 0.0;

            double rad = Math.PI / 180.0;
            double hf = 0.26 + Math.Sqrt(hm * p.B);
            double psi = Math.Atan(Math.Tan(p.Phi2 * rad) / Math.Sin(p.Alpha * rad)) / rad;
            double cMu = Math.Max(0.45, 0.15 * Math.Cos(p.Phi2 * rad) + Math.Sin(psi * rad) * Math.Sin(p.Alpha * rad));
            double cPsi = psi <= 45.0 ? 0.0 : 0.047 * psi - 2.115;
            double ltb = Math.Min(20.0, Math.Max(5.0, Math.Pow(p.L * p.T / (p.B * p.B), 3)));

            double c1 = 0.0, c2 = 0.0;
            if (p.IceCode == 3 || p.IceCode == 4)
            {
                // IA Super: f1..f4 [N/m2, N/m, N/m, N/m2], g1..g3 [N, N/m, N/m^1.5]
                c1 = 23.0 * p.B * p.LPar / (2.0 * p.T / p.B + 1.0) + (1.0 + 0.021 * p.Phi1) * (45.8 * p.B + 14.7 * p.LBow + 29.0 * p.B * p.LBow);
                c2 = (1.0 + 0.063 * p.Phi1) * (1530.0 + 170.0 * p.B) + 400.0 * (1.0 + 1.2 * p.T / p.B) * p.B * p.B / Math.Sqrt(p.L);
            }

            double rch = c1 + c2
                         + 845.0 * cMu * Math.Pow(hf + hm, 2) * (p.B + cPsi * hf)
                         + 42.0 * p.LPar * hf * hf
                         + 825.0 * ltb * p.Awf / p.L;

            double ke;
            int propellers = Math.Max(1, Math.Min(3, p.NumberOfPropellers));
            if (p.FixedPitch)
                ke = propellers == 1 ? 2.26 : propellers == 2 ? 1.60 : 1.45;
            else
                ke = propellers == 1 ? 2.03 : propellers == 2 ? 1.44 : 1.31;

            return ke * Math.Pow(rch / 1000.0, 1.5) / p.Dp;
        }
    }

    /// <summary>
    /// The range of the ship's parameters within which the machinery output formula of the Baltic ice classes holds
    /// (Finnish-Swedish ice class rules, 3.2.2).
    /// </summary>
    public static class IceClassRulesParameterValidity
    {
        /// <summary>
        /// True when every parameter at the upper (true) or lower (false) ice waterline lies in its range; otherwise
        /// the text names those outside it, one a line.
        /// </summary>
        public static bool CheckBalticParameterValidityRange(CsisShipData csis, out string text, bool upperIceWaterline)
        {
            var p = BalticIceClassParameters.From(csis, upperIceWaterline);
            var outside = new List<string>();
            void Check(string name, double value, double min, double max)
            {
                if (value < min || value > max)
                    outside.Add($"{name} = {value:0.###} is outside {min} to {max}");
            }
            Check("\u03b1 [deg]", p.Alpha, 15, 55);
            Check("\u03c61 [deg]", p.Phi1, 25, 90);
            Check("\u03c62 [deg]", p.Phi2, 10, 90);
            Check("L [m]", p.L, 65, 250);
            Check("B [m]", p.B, 11, 40);
            Check("T [m]", p.T, 4, 15);
            Check("Lbow/L", p.L > 0 ? p.LBow / p.L : 0, 0.15, 0.40);
            Check("Lpar/L", p.L > 0 ? p.LPar / p.L : 0, 0.25, 0.75);
            Check("Dp/T", p.T > 0 ? p.Dp / p.T : 0, 0.45, 0.75);
            Check("Awf/(L B)", p.L * p.B > 0 ? p.Awf / (p.L * p.B) : 0, 0.09, 0.27);
            text = outside.Count == 0
                ? ""
                : (upperIceWaterline ? "Upper" : "Lower") + " ice waterline parameters outside the validity range of the rules:\r\n" + string.Join("\r\n", outside);
            return outside.Count == 0;
        }
    }
}
