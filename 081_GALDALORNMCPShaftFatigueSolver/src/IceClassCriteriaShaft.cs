using System;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftFatigue.Data;

namespace GALDALOR.NMCP.ShaftFatigue.Solver
{
    /// <summary>
    /// Ice class checks of the propeller shaft: ice bending moment at a notch, static ice torsion
    /// stresses and the least diameters they require. Diameters in mm, moments and torques in kNm,
    /// stresses in N/mm2.
    /// </summary>
    public class IceClassCriteriaShaft : IceClassCriteria
    {
        private readonly IceClassDataShaft _data;

        public IceClassCriteriaShaft(IceClassDataShaft iceClassDataShaft) : base(iceClassDataShaft)
        {
            _data = iceClassDataShaft;
        }

        /// <summary>
        /// Blade failure load Fex [kN] of the blade failing at its critical section (radius
        /// r = ratio·D/2): 0.3·c·t²·σref/(0.8·D − 2·r), chord length c and thickness t of the
        /// section in mm, σref = 0.6·σ0.2 + 0.4·σu in N/mm², propeller diameter D in m.
        /// </summary>
        public void CalculateBladeFailureLoad()
        {
            var d = _data;
            double r = d.PropellerTermRadiusRatio * d.PropellerDiameter / 2.0;
            d.BladeFailureLoad = 0.3 * d.ChordLength * Math.Pow(d.BladeThickness, 2.0) * d.ReferenceStress / (1.0e6 * (0.8 * d.PropellerDiameter - 2.0 * r));
        }

        /// <summary>
        /// Blade failure bending moment on the propeller shaft [kNm]: the failure load acting at
        /// 0.75·R about the critical section, (0.75 − r/R)·R·Fex.
        /// </summary>
        public void CalcualteIceBendingMomentOnPropellerShaft()
        {
            var d = _data;
            d.IceBendingMomentOnPropellerShaft = (0.75 - d.PropellerTermRadiusRatio) * d.PropellerDiameter / 2.0 * d.BladeFailureLoad;
        }

        /// <summary>
        /// The bending moment acts at the aftmost bearing; the shaft runs on to the second bearing
        /// (span l1) and the third (span l2). With the third bearing free to turn, the three-moment
        /// equation gives M2 = −M·l1/(2·(l1 + l2)) at the second bearing; the moment is linear
        /// between bearings. lx is the distance from the aftmost bearing to the notch.
        /// </summary>
        public double CalculateIceBendingMomentOnNotch(double l1, double l2, double lx, double bendingMomentOnPropellerShaft)
        {
            double m2 = -bendingMomentOnPropellerShaft * l1 / (2.0 * (l1 + l2));
            double mx = lx <= l1
                ? bendingMomentOnPropellerShaft + (m2 - bendingMomentOnPropellerShaft) * lx / l1
                : m2 * (1.0 - (lx - l1) / l2);
            return Math.Abs(mx);
        }

        /// <summary>
        /// Least outer diameter whose bending stress 32·M/(pi·D³·(1 − alpha^4)) stays at sigmaY.
        /// </summary>
        public double MinRequiredDiameterForBending(double alpha, double bendingMoment, double sigmaY)
        {
            return Math.Pow(32.0 * bendingMoment * 1.0e6 / (Math.PI * sigmaY * (1.0 - Math.Pow(alpha, 4.0))), 1.0 / 3.0);
        }

        /// <summary>
        /// Peak stress and stress range of the ice torques, times the notch factor alphat.
        /// </summary>
        public void CalculateStaticIceTorsionStress(double alphat, double dout, double din, double icePeakTorque,
            double iceTorqueRange, out double staticPeakStress, out double staticStressRange)
        {
            double w = CommonMethod.CalculateTorsionCrossSectionModulus(dout, din);
            staticPeakStress = alphat * icePeakTorque * 1.0e6 / w;
            staticStressRange = alphat * iceTorqueRange * 1.0e6 / w;
        }

        /// <summary>
        /// Least outer diameter whose peak torsion stress stays at sigmaY/(S·sqrt(3)). The notched
        /// diameter (alphat, safetyFactor) is never less than the plain one (1, safetyFactorPlain).
        /// </summary>
        public double MinRequiredDiameterForTorsion(double alpha, double icePeakTorque, double sigmaY, double alphat,
            double safetyFactor, double safetyFactorPlain)
        {
            Func<double, double, double> diameter = (k, s) =>
                Math.Pow(16.0 * k * icePeakTorque * 1.0e6 * s * Math.Sqrt(3.0) / (Math.PI * sigmaY * (1.0 - Math.Pow(alpha, 4.0))), 1.0 / 3.0);
            return Math.Max(diameter(alphat, safetyFactor), diameter(1.0, safetyFactorPlain));
        }
    }
}
