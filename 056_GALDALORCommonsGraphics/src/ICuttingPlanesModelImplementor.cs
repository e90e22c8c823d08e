using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation of a cutting planes model
    /// </summary>
    public interface ICuttingPlanesModelImplementor : ICompositeModelImplementor
    {
        /// <summary>
        /// Cutting planes
        /// </summary>
        IList<Plane> CuttingPlanes { set; }

        /// <summary>
        /// Enables or disables cutting planes
        /// </summary>
        bool IsEnabled { set; }

        /// <summary>
        /// Cutting mode
        /// </summary>
        CuttingMode CuttingMode { set; }
    }
}
