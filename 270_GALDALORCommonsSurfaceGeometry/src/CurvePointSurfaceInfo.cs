/*
 * Pairs a curve point with the surface info of its incoming and outgoing segments. Reverse swaps
 * the two so they match the opposite direction along the curve.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    public class CurvePointSurfaceInfo
    {
        public CurvePoint CurvePoint { get; }
        public CurveSegmentSurfaceInfo InfoIn { get; private set; }
        public CurveSegmentSurfaceInfo InfoOut { get; private set; }

        public CurvePointSurfaceInfo(CurvePoint cp, CurveSegmentSurfaceInfo infoIn, CurveSegmentSurfaceInfo infoOut)
        {
            CurvePoint = cp;
            InfoIn = infoIn;
            InfoOut = infoOut;
        }

        /// <summary>
        /// Only the two infos swap. The CurvePoint is unchanged, and a second call restores the
        /// original order.
        /// </summary>
        public void Reverse()
        {
            var tempInfo = InfoOut;
            InfoOut = InfoIn;
            InfoIn = tempInfo;
        }
    }
}
