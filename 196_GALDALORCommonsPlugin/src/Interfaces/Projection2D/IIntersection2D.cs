/*
 * Declares a 2D intersection: its panel intersections, the projection used, and its compartments.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface IIntersection2D
    {
        IList<IPanelIntersection> Panels { get; }
        IProjection2D Projection { get; }
        IList<ICompartment2D> Compartments { get; }
    }
}
