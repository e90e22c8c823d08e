/*
 * Declares a 2D node at a point, listing its attached segments and accepting more.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface INode2D
    {
        IPoint2D Point { get; }
        IList<ISegment2D> Segments { get; }
        void AddSegment(ISegment2D seg);
    }
}
