using System.Collections.Concurrent;
using GALDALOR.Commons.SurfaceGeometry.Services.Triangle;
using GALDALOR.Commons.SurfaceGeometry.Services.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle
{
    /// <summary>
    /// Names which parametric boundary of a surface collapses, at the start or end of U or V; None
    /// marks a surface without such a boundary.
    /// </summary>
    internal enum DegenerateType
    {
        UStart,
        UEnd,
        VStart,
        VEnd,
        None
    }

    /// <summary>
    /// Says whether the second extremum sought is the minimum or the maximum.
    /// </summary>
    internal enum SecondExtremumType
    {
        Min, 
        Max
    }

    /// <summary>
    /// Interface for any 3d object tessellator
    /// This is the base class for Triangle and Polygon tessellator's classes
    /// </summary>
    public interface ITessellator
    {
        /// <summary>
        /// Tesslate the model
        /// </summary>
        void Tessellate();
    }
}
