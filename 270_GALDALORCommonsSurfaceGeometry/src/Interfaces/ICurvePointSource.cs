/*
 * Declares read-only contracts: a curve that lists its points, a point that gives X, Y and Z, and
 * an internal source of a result curve.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry.Interfaces
{
    public interface ICurveSource
    {
        IList<ICurvePointSource> CurvePoints { get;  }
    }

    public interface ICurvePointSource
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }

    interface IPlaneSurfaceActionSource
    {
        Curve ResultCurve { get; }
    }
}
