/*
 * Describes a hollow truncated cone whose diameters vary linearly from the aft end to the forward
 * end. The constructor stores length-averaged section properties in the base class. The methods
 * that take x return properties at one station, with x running from 0 at the aft end to 1 at the
 * forward end.
 */
using System;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    public class Cone : CrossSection
    {
        public Cone(double outerDiameterAft, double innerDiameterAft,
            double outerDiameterFwd, double innerDiameterFwd, 
            double shearFactor = 0.0)
        {
            if ((outerDiameterAft > innerDiameterAft) && (innerDiameterAft >= 0.0) &&
                (outerDiameterFwd > innerDiameterFwd) && (innerDiameterFwd >= 0.0))
            {
                OuterDiameterAft = outerDiameterAft;
                InnerDiameterAft = innerDiameterAft;
                OuterDiameterFwd = outerDiameterFwd;
                InnerDiameterFwd = innerDiameterFwd;
                // Mean area over the length, which is the hollow frustum volume divided by its
                // length. With both outer diameters 2 and no bore it gives π, the same as a
                // cylinder.
                Area = Math.PI / 12.0 * (Math.Pow(outerDiameterAft, 2) + Math.Pow(outerDiameterFwd, 2) +
                    outerDiameterAft * outerDiameterFwd -
                    (Math.Pow(innerDiameterAft, 2) + Math.Pow(innerDiameterFwd, 2) + innerDiameterAft * innerDiameterFwd));
                ShearFactorY = shearFactor;
                ShearFactorZ = shearFactor;
                // Average of π·D⁴/64 over the length when D varies linearly, since the mean of D⁴
                // between a and b is (a⁴+a³b+a²b²+ab³+b⁴)/5. Equal diameters of 2 give π/4,
                // matching Circular.
                IY = Math.PI / 320.0 * (Math.Pow(outerDiameterFwd, 4) + Math.Pow(outerDiameterAft, 4) +
                    Math.Pow(outerDiameterFwd, 3) * outerDiameterAft + Math.Pow(outerDiameterAft, 3) * outerDiameterFwd +
                    Math.Pow(outerDiameterAft * outerDiameterFwd, 2) -
                    (Math.Pow(innerDiameterFwd, 4) + Math.Pow(innerDiameterAft, 4) +
                     Math.Pow(innerDiameterFwd, 3) * innerDiameterAft + Math.Pow(innerDiameterAft, 3) * innerDiameterFwd +
                     Math.Pow(innerDiameterAft * innerDiameterFwd, 2)));
                IZ = IY;
                J = IY + IZ;
                // The larger end sets the extreme fibre distance.
                HYmax = 0.5 * Math.Max(outerDiameterFwd, outerDiameterAft);
                HZmax = HYmax;
            }
            else
                throw new ArgumentOutOfRangeException("Invalid cone dimension.");
        }

        public double OuterDiameterAft { get; private set; }

        public double InnerDiameterAft { get; private set; }

        public double OuterDiameterFwd { get; private set; }

        public double InnerDiameterFwd { get; private set; }

        /// <summary>
        /// Uses the same interpolation as Iyx, so the result is the exact annulus area at x, not
        /// the averaged Area.
        /// </summary>
        public double AreaSection(double x)
        {
            double area;
            // The small margin above 1 accepts positions that overshoot the forward end through
            // rounding.
            if ((x >= 0.0) && (x <= (1.0 + 1E-7)))
            {
                double outerDiameter = OuterDiameterAft + (OuterDiameterFwd - OuterDiameterAft) * x;
                double innerDiameter = InnerDiameterAft + (InnerDiameterFwd - InnerDiameterAft) * x;
                area = Math.PI * (Math.Pow(0.5 * outerDiameter, 2) - Math.Pow(0.5 * innerDiameter, 2));
            }
            else
                throw new ArgumentOutOfRangeException(nameof(AreaSection), x, "x must be in the range between 0.0 and 1.0.");
            return area;
        }

        public double Iyx(double x)
        {
            double yx;
            if ((x >= 0.0) && (x <= (1.0 + 1E-7)))
            {
                double outerDiameter = OuterDiameterAft + (OuterDiameterFwd - OuterDiameterAft) * x;
                double innerDiameter = InnerDiameterAft + (InnerDiameterFwd - InnerDiameterAft) * x;
                // Building a Circular reuses its formula and its diameter check at this station.
                var circular = new Circular(outerDiameter, innerDiameter);
                yx = circular.IZ;
            }
            else
                throw new ArgumentOutOfRangeException("IZx", x, "x must be in the range between 0.0 and 1.0.");
            return yx;
        }

        public double Izx(double x)
        {
            // Both axes share one formula because the section is round.
            return Iyx(x);
        }

        public double HYmaxX(double x)
        {
            double hYmaxX;
            if ((x >= 0.0) && (x <= (1.0 + 1E-7)))
            {
                // Linearly interpolates the outer diameter and then halves it. Aft 2, forward 4
                // and x 0.5 give 3, so the result is 1.5.
                hYmaxX = OuterDiameterAft + (OuterDiameterFwd - OuterDiameterAft) * x;
                hYmaxX /= 2.0;
            }
            else
                throw new ArgumentOutOfRangeException(nameof(HYmaxX), x, "x must be in range between 0.0 and 1.0.");
            return hYmaxX;
        }

        public double HZmaxX(double x)
        {
            return HYmaxX(x);
        }
    }
}
