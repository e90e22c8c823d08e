/*
 * Rescales a MassMatrix by a mass unit and a length unit and returns a new matrix.
 */
using System;
using OBBEBEX.Sesam.Commons.ElementModel;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons
{
    /// <summary>
    /// Holds only the Convert extension method.
    /// </summary>
    public static class MassMatrixExtensions
    {
        /// <summary>
        /// Mass is scaled by massFactor, each first moment by massFactor times lengthFactor, and
        /// each inertia term by massFactor times lengthFactor squared. For example, with factors 2
        /// and 3, Ixx is multiplied by 18.
        /// </summary>
        public static MassMatrix Convert(this MassMatrix m, Mass massUnit, Length lengthUnit)
        {
            // The cast selects the Mass? overload of ToStandardUnit, because no overload for a
            // non-nullable Mass is defined.
            double massFactor = ((Mass?)massUnit).ToStandardUnit();
            // The cast to Length? serves the same purpose for the length unit.
            double lengthFactor = ((Length?)lengthUnit).ToStandardUnit();
            // Each first moment is rebuilt as mass times a MassCentre coordinate in standard
            // units, scaled by both factors.
            return new MassMatrix(m.Mass * massFactor,
                m.Mass * massFactor * lengthFactor * m.MassCentre.X.ToStandardUnit(),
                m.Mass * massFactor * lengthFactor * m.MassCentre.Y.ToStandardUnit(),
                m.Mass * massFactor * lengthFactor * m.MassCentre.Z.ToStandardUnit(),
                m.Ixx * massFactor * lengthFactor * lengthFactor,
                m.Iyy * massFactor * lengthFactor * lengthFactor,
                m.Izz * massFactor * lengthFactor * lengthFactor,
                m.Ixy * massFactor * lengthFactor * lengthFactor,
                m.Ixz * massFactor * lengthFactor * lengthFactor,
                m.Iyz * massFactor * lengthFactor * lengthFactor);
        }
    }
}
