using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.Nauticus.Hull.CommonModels.Extensions
{
    /// <summary>
    /// Point and stiffener look-ups on a cross-section panel that the 3D model import makes (all lengths in millimetres).
    /// </summary>
    public static class MPanelExtensions
    {
        /// <summary>
        /// Projects the point onto the panel curve. The projection is always returned; tolerance gets the distance to it.
        /// Returns whether the point lay within the given tolerance.
        /// </summary>
        public static bool ClosestPointOnPanel(this MPanel panel, MPoint point, ref double tolerance, ref MPoint closestPoint)
        {
            int segment = -1;
            var onCurve = new MPoint();
            double distance = MCurLib.distPoint2Curve(panel, point, ref onCurve, ref segment);
            closestPoint = onCurve;
            bool within = distance <= tolerance;
            tolerance = distance;
            return within;
        }

        /// <summary>
        /// The longitudinal stiffener nearest the point, or null when none lies within the tolerance; tolerance gets its distance.
        /// </summary>
        public static MStiffener NearestLStiff(this MPanel panel, MPoint point, ref double tolerance)
        {
            MPilotObject nearest = null;
            double distance = panel.NearestStiffener(point, ref nearest);
            if (!(nearest is MStiffener stiffener) || distance > tolerance)
                return null;
            tolerance = distance;
            return stiffener;
        }

        /// <summary>
        /// The curve length along the panel from start to the point, when the point lies on the panel (within 1 mm).
        /// </summary>
        public static bool TryToGetCurveLength(MPanel panel, MPoint start, MPoint point, out double curveLength)
        {
            double tolerance = 1.0;
            var onPanel = new MPoint();
            curveLength = 0;
            if (!panel.ClosestPointOnPanel(point, ref tolerance, ref onPanel))
                return false;
            curveLength = panel.GetCurveLengthAtPoint(onPanel) - panel.GetCurveLengthAtPoint(start);
            return true;
        }
    }
}
