/*
 * Describes a solid or hollow round shaft section. The constructor checks the diameters, then
 * fills the base-class properties from closed-form formulas, and the base setters reject any
 * non-positive area or inertia.
 */
using System;
using System.Globalization;

namespace GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver
{
    public class Circular : CrossSection
    {
        public Circular(double outerDiameter, double innerDiameter, double shearFactor) :
            base()
        {
            if ((outerDiameter > innerDiameter) && (innerDiameter >= 0))
            {
                OuterDiameter = outerDiameter;
                InnerDiameter = innerDiameter;
                Area = Math.PI * (Math.Pow(0.5 * outerDiameter, 2) - Math.Pow(0.5 * innerDiameter, 2));
                ShearFactorY = shearFactor;
                ShearFactorZ = shearFactor;
                // Second moment of an annulus, the same about both axes. For outer 2 and inner 0
                // this gives π·16/64 ≈ 0.785, and J becomes about 1.571.
                IY = Math.PI * (Math.Pow(outerDiameter, 4) - Math.Pow(innerDiameter, 4)) / 64.0;
                IZ = IY;
                J = IY + IZ;
                HYmax = 0.5 * outerDiameter;
                HZmax = 0.5 * outerDiameter;
            }
            else
                throw new ArgumentOutOfRangeException("Invalid outer diameter (" +
                    outerDiameter.ToString(CultureInfo.InvariantCulture) + ") and inner diameter (" +
                    innerDiameter.ToString(CultureInfo.InvariantCulture) + ").");
        }

        /// <summary>
        /// A shear factor of zero makes both shear areas zero.
        /// </summary>
        public Circular(double outerDiameter, double innerDiameter) :
            this(outerDiameter, innerDiameter, 0.0)
        { }

        public double OuterDiameter { get; private set; }

        public double InnerDiameter { get; private set; }
    }
}
