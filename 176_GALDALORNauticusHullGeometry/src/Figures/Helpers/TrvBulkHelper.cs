/*
 * Provides static helpers for the 2D transverse drawing. ConvertTo2D maps 3D points through the
 * projection's WorldToLocal transform and keeps only local X and Y. GetPointList turns a WPF point
 * collection into hidden, unlocked free points, optionally repeating the first point to close the
 * figure. ResolveFeasiblePanels collects the panels of the plate and surface figures under a
 * point. MatchFeasiblePanels keeps only the panels also present in an earlier list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures.Helpers
{
    public static class TrvBulkHelper
    {

        public static Point ConvertTo2D(this Point3DS point, Projection2D projection)
        {
            // The local Z of the transformed point is discarded.
            var newPt = projection.WorldToLocal.Transform((Point3D)point);
            return new Point(newPt.X, newPt.Y);
        }

        internal static Point ConvertTo2D(CurvePoint point, Projection2D projection)
        {
            var newPt = projection.WorldToLocal.Transform(new Point3D(point.X, point.Y, point.Z));
            return new Point(newPt.X, newPt.Y);
        }

        public static List<IFigure> GetPointList(PointCollection points, bool closed = false)
        {
            var pointList = new List<IFigure>();
            foreach (Point point in points)
            {
                pointList.Add(GetPoint(point.X, point.Y));
            }

            // Closing adds a copy of the first point, so 3 points become 4 figures. An empty
            // collection stays empty even when closed is true.
            if (closed && points.Any())
            {
                var firstPoint =  points.First();
                pointList.Add(GetPoint(firstPoint.X, firstPoint.Y));
            }

            return pointList;
        }

        private static FreePoint GetPoint(double x, double y)
        {
            // Each point is hidden and unlocked, and gets its coordinates after construction.
            var dxfPoint = new FreePoint()
            {
                Locked = false,
                Visible = false
            };
            dxfPoint.Coordinates = new Point(x, y);
            return dxfPoint;
        }

        public static List<object> ResolveFeasiblePanels(Point point, Drawing drawing)
        {
            var otherElements = drawing.Figures.Where(f => f is GrTrvPlate || f is GrTrvSurface).Cast<TrvElement>();
            var candidatePanelList = new List<object>();

            foreach (var element in otherElements)
            {
                if (element.PolygonHitTest(point))
                {
                    IPanel panel = null;
                    if (element is GrTrvPlate plate)
                    {
                        // Plate figures find their panel as an IPanel ancestor of the plate.
                        // Surface figures use the parent surface's scantlings panel.
                        panel = plate.TrvPlate.Plate.GetAncestor<IPanel>();
                    }

                    if (element is GrTrvSurface surface)
                    {
                        panel = surface.TrvSurface.ParentSurface.ScantlingsPanel;
                    }

                    // A panel is added only once, in the order of its first hit. Hits without a
                    // panel are skipped.
                    if (panel != null && !candidatePanelList.Contains(panel))
                    {
                        candidatePanelList.Add(panel);
                    }
                }
            }

            return candidatePanelList;
        }

        public static List<object> MatchFeasiblePanels(List<object> panels, List<object> previousPanels)
        {
            // Keeps the order of panels and tests membership with Contains. For example, [A, B, C]
            // against [C, A] gives [A, C].
            return panels.Where(previousPanels.Contains).ToList();
        }
    }
}
