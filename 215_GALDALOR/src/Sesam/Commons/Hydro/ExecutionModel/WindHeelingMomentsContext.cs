using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// How the wind heeling moments of a stability analysis are calculated: by user tables, by the projected area
    /// or by shape coefficients.
    /// </summary>
    [Serializable]
    public abstract class WindHeelingMomentsContext
    {
        /// <summary>
        /// The calculation method of this context.
        /// </summary>
        public abstract WindHeelingMomentMethods Method { get; }

        /// <summary>
        /// Calculates the heeling moment at each rotation angle, the vessel taken in the attitudes of the GZ results.
        /// </summary>
        public abstract HeelingMomentResult[] Calculate(IEnumerable<Angle> rotationAngles, Angle rotationAxisAzimuthAngle,
            StructureModel structureModel, GzSampler.ResultSet gzResults, Length lengthUnit, Torque torqueUnit,
            bool parallelize = false, Action<HeelingMomentResult> callback = null);

        /// <summary>
        /// True if the heeling moment is the same at all heel angles.
        /// </summary>
        public abstract bool IsConstant();
    }
}
