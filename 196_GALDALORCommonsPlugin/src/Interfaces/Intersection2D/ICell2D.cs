/*
 * Declares a 2D cell holding a list of segments and a settable compartment.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Intersection2D
{
    public interface ICell2D
    {
        IList<ISegment2D> Segments { get; }
        ICompartment2D Compartment2D { get; set; }
    }
}
