/*
 * A contract for snap targets that also expose a curve through GetCurve.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public interface ICurveSnappableTo : IObjectSnappableTo, IDataFlowSource
    {
        Curve GetCurve();
    }
}
