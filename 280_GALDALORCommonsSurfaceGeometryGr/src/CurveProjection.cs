/*
 * Empty serializable class that holds no data and has only a parameterless constructor.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics
{
    [Serializable]
    public class CurveProjection
    {
        public CurveProjection() { }
    }
}
