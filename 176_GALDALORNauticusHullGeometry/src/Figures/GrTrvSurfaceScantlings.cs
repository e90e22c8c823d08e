/*
 * Shows a surface's scantling intersection as light-yellow faces that turn yellow-green on hover,
 * using the same build order as the geometry variant. It can also find the other visible scantling
 * figures drawn for the same parent surface. It holds a helper that turns edges into two-point
 * polylines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DynamicGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;


namespace GALDALOR.Nauticus.HullGeometry.Figures {
    // Represents a SurfaceScantlings in the GraphicalDrawing.
    public class GrTrvSurfaceScantlings : GrTrvSurface {
        #region Constructors

        public GrTrvSurfaceScantlings(Drawing draw, TrvSurfaceScantling2DIntersect trvSurface,
            Projection2D projection2D)
            : base(draw, trvSurface, projection2D) {
            TrvSurfaceScantlings = trvSurface;
            // Set before PrepareShape, which reads DefaultColor to build the style.
            DefaultColor = Colors.LightYellow;
            _restoreHoverColor = DefaultColor;
            PrepareShape();
            PrepareLabel();
        }

        #endregion

        #region Public Members

        protected override Color HoverColor => Colors.YellowGreen;

        public TrvSurfaceScantling2DIntersect TrvSurfaceScantlings {
            get;
            private set;
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Records the baseline in the base first, then projects the one intersection face into
        /// child shapes using the default-colour style.
        /// </summary>
        protected override void PrepareShape() {
            // first call base then this
            base.PrepareShape();

            TrvShapeStyle style = GetStyle(DefaultColor);

            PrepareShapeForFaces(new List<Face> {TrvSurface.Face},
                TrvSurface.Projection2D, style, drawing, Children);
        }

        #endregion

        /// <summary>
        /// Works in two passes. The first converts each edge into a projected start/end pair and
        /// turns it into figure points. The second creates one polyline per pair, styles it and
        /// appends it to the children. An empty edge list adds nothing.
        /// </summary>
        private static void PrepareShapeForEdge(List<Edge> edgeList, Projection2D projection2D,
            TrvShapeStyle style,
            Drawing drawing, CollectionWithEvents<IFigure> children) {
            var points = new List<List<IFigure>>();
            foreach (var e in edgeList) {
                var segments = new System.Windows.Media.PointCollection();
                segments.Add(TrvBulkHelper.ConvertTo2D(e.Start.Point, projection2D));
                segments.Add(TrvBulkHelper.ConvertTo2D(e.End.Point, projection2D));
                points.Add(TrvBulkHelper.GetPointList(segments).ToList());
            }

            foreach (var p in points) {
                var line = Factory.CreatePolyline(drawing, p);
                line.Style = style;

                children.Add(line);
            }
        }

        /// <summary>
        /// Gets the sibling surface graphical elements for surfaces that are not combined
        /// </summary>
        /// <returns>the list of surface graphical elements transversal to the same plate</returns>
        public IEnumerable<GrTrvSurface> GetSiblings ()
        {
            // For a combined parent surface the result holds only this figure. Otherwise it scans
            // the drawing for visible scantling figures whose ParentSurface is == to this one's.
            // That list includes this figure only while it is visible.
            if (TrvSurface.ParentSurface.IsCombined ())
            {
                return new List<GrTrvSurface> { this };
            }
            else
            {
                // ToList returns a snapshot, so later changes to the drawing do not alter the
                // returned list.
                return Drawing.Figures.OfType<GrTrvSurfaceScantlings>().Where(n => n.Visible && n.ParentSurface == ParentSurface).ToList();
            }
       }
    }
}
