/*
 * Draws a seam mark as three short parallel strokes laid across the middle of a line, taken from
 * either a UVSegment's node coordinates or two given 2D points. Both sources are reduced to four
 * doubles and passed to one shared CreatePoints, which computes six stroke ends. The Initialize
 * methods turn these ends into three styled polylines and add them as children. The Update methods
 * later move the end points of those same polylines rather than building new ones, so an
 * Initialize call that built the lines must come first. Style and selection changes are pushed
 * down to every child figure.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrSeamsSymbol : GrSymbolBase
    {
        private Polyline _line3;

        public GrSeamsSymbol(FigureBase reference, UVSegment segment, double deltaX, double deltaY, IFigureStyle style, Drawing drawing)
            : base(reference, segment, deltaX, deltaY, style, drawing)
        {
        }

        /// <summary>
        /// Point-based form: the base gets no segment, and the strokes are built here straight away
        /// from the two points.
        /// </summary>
        public GrSeamsSymbol(FigureBase reference, Point startPoint, Point endPoint, double deltaX, double deltaY, IFigureStyle style, Drawing drawing)
            : base(reference, null, deltaX, deltaY, style, drawing)
        {
            Initialize(startPoint, endPoint);
        }
        
        public override void Initialize(UVSegment segment)
        {
            // Segment is recorded even when it is null, but a null segment or one without a
            // ParentPanel builds no strokes, so no lines exist for a later Update to move.
            Segment = segment;
            if (segment == null)
                return;
            if (segment.ParentPanel == null)
                return;

            GrIPoint2D fpoint1;
            GrIPoint2D fpoint2;
            GrIPoint2D fpoint3;
            GrIPoint2D fpoint4;
            GrIPoint2D fpoint5;
            GrIPoint2D fpoint6;
            if (CreatePoints(segment, out fpoint1, out fpoint2, out fpoint3, out fpoint4, out fpoint5, out fpoint6))
            {
                _line1 = Factory.CreatePolyline(drawing, new List<IFigure> { fpoint1, fpoint2 });
                _line1.Style = Style;
                _line2 = Factory.CreatePolyline(drawing, new List<IFigure> { fpoint3, fpoint4 });
                _line2.Style = Style;
                _line3 = Factory.CreatePolyline(drawing, new List<IFigure> { fpoint5, fpoint6 });
                _line3.Style = Style;
                Children.Add(_line1);
                Children.Add(_line2);
                Children.Add(_line3);
            }
        }
        
        public override void Update(UVSegment segment)
        {
            Segment = segment;
            if (segment == null)
                return;
            if (segment.ParentPanel == null)
                return;

            GrIPoint2D fpoint1;
            GrIPoint2D fpoint2;
            GrIPoint2D fpoint3;
            GrIPoint2D fpoint4;
            GrIPoint2D fpoint5;
            GrIPoint2D fpoint6;
            // Only the X and Y of the freshly computed points are read; each line's existing
            // Dependencies[0] and [1], its two ends in creation order, are moved in place.
            if (CreatePoints(segment, out fpoint1, out fpoint2, out fpoint3, out fpoint4, out fpoint5, out fpoint6))
            {
                (_line1.Dependencies[0] as GrIPoint2D)?.MoveToCore(new Point(fpoint1.X, fpoint1.Y));
                (_line1.Dependencies[1] as GrIPoint2D)?.MoveToCore(new Point(fpoint2.X, fpoint2.Y));
                (_line2.Dependencies[0] as GrIPoint2D)?.MoveToCore(new Point(fpoint3.X, fpoint3.Y));
                (_line2.Dependencies[1] as GrIPoint2D)?.MoveToCore(new Point(fpoint4.X, fpoint4.Y));
                (_line3.Dependencies[0] as GrIPoint2D)?.MoveToCore(new Point(fpoint5.X, fpoint5.Y));
                (_line3.Dependencies[1] as GrIPoint2D)?.MoveToCore(new Point(fpoint6.X, fpoint6.Y));
                UpdateVisual();
            }
        }

        private bool CreatePoints(UVSegment segment, out GrIPoint2D fpoint1, out GrIPoint2D fpoint2, out GrIPoint2D fpoint3, out GrIPoint2D fpoint4, out GrIPoint2D fpoint5, out GrIPoint2D fpoint6)
        {
            fpoint6 = fpoint1 = fpoint2 = fpoint3 = fpoint4 = fpoint5 = null;
            return CreatePoints(segment.StartNode.Value.X, segment.StartNode.Value.Y, segment.EndNode.Value.X, segment.EndNode.Value.Y, out fpoint1, out fpoint2, out fpoint3, out fpoint4, out fpoint5, out fpoint6);
        }

        /// <summary>
        /// Builds the three strokes from plain points; calling it again creates new polylines and
        /// adds them to Children alongside any earlier ones.
        /// </summary>
        public void Initialize(Point startPoint, Point endPoint)
        {
            GrIPoint2D fpoint1;
            GrIPoint2D fpoint2;
            GrIPoint2D fpoint3;
            GrIPoint2D fpoint4;
            GrIPoint2D fpoint5;
            GrIPoint2D fpoint6;
            if (CreatePoints(startPoint, endPoint, out fpoint1, out fpoint2, out fpoint3, out fpoint4, out fpoint5, out fpoint6))
            {
                _line1 = Factory.CreatePolyline(drawing, new List<IFigure> { fpoint1, fpoint2 });
                _line1.Style = Style;
                _line2 = Factory.CreatePolyline(drawing, new List<IFigure> { fpoint3, fpoint4 });
                _line2.Style = Style;
                _line3 = Factory.CreatePolyline(drawing, new List<IFigure> { fpoint5, fpoint6 });
                _line3.Style = Style;
                Children.Add(_line1);
                Children.Add(_line2);
                Children.Add(_line3);
            }
        }
        
        /// <summary>
        /// Projects the path's start and end into the 2D view with TrvBulkHelper.ConvertTo2D and
        /// moves the existing strokes; unlike Update(UVSegment), it does not change Segment.
        /// </summary>
        public void Update(PathDefinition path, Projection2D projection2D)
        {
            Point startPoint = TrvBulkHelper.ConvertTo2D(path.StartPoint, projection2D);
            Point endPoint = TrvBulkHelper.ConvertTo2D(path.EndPoint, projection2D);

            GrIPoint2D fpoint1;
            GrIPoint2D fpoint2;
            GrIPoint2D fpoint3;
            GrIPoint2D fpoint4;
            GrIPoint2D fpoint5;
            GrIPoint2D fpoint6;
            if (CreatePoints(startPoint, endPoint, out fpoint1, out fpoint2, out fpoint3, out fpoint4, out fpoint5, out fpoint6))
            {
                (_line1.Dependencies[0] as GrIPoint2D)?.MoveToCore(new Point(fpoint1.X, fpoint1.Y));
                (_line1.Dependencies[1] as GrIPoint2D)?.MoveToCore(new Point(fpoint2.X, fpoint2.Y));
                (_line2.Dependencies[0] as GrIPoint2D)?.MoveToCore(new Point(fpoint3.X, fpoint3.Y));
                (_line2.Dependencies[1] as GrIPoint2D)?.MoveToCore(new Point(fpoint4.X, fpoint4.Y));
                (_line3.Dependencies[0] as GrIPoint2D)?.MoveToCore(new Point(fpoint5.X, fpoint5.Y));
                (_line3.Dependencies[1] as GrIPoint2D)?.MoveToCore(new Point(fpoint6.X, fpoint6.Y));
                UpdateVisual();
            }
        }
        
        private bool CreatePoints(Point startPoint, Point endPoint, out GrIPoint2D fpoint1, out GrIPoint2D fpoint2, out GrIPoint2D fpoint3, out GrIPoint2D fpoint4, out GrIPoint2D fpoint5, out GrIPoint2D fpoint6)
        {
            return CreatePoints(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, out fpoint1, out fpoint2, out fpoint3, out fpoint4, out fpoint5, out fpoint6);
        }
        /// <summary>
        /// Always returns true, so the callers' branches always run. Worked example: start (0,0),
        /// end (4,0), _deltaX 0.5 and _deltaY 1 give midpoint (2,0) and v (1,0). Stroke 1 then runs
        /// from (1.5,0)-v1 to (1.5,0)+v1, stroke 2 from (2.5,0)+v1 to (2.5,0)-v1, and stroke 3 from
        /// (2,0)+v1 to (2,0)-v1, so the outer strokes sit _deltaX either side of the centre.
        /// </summary>
        private bool CreatePoints(double startX, double startY, double endX, double endY, out GrIPoint2D fpoint1, out GrIPoint2D fpoint2, out GrIPoint2D fpoint3, out GrIPoint2D fpoint4, out GrIPoint2D fpoint5, out GrIPoint2D fpoint6)
        {
            fpoint6 = fpoint1 = fpoint2 = fpoint3 = fpoint4 = fpoint5 = null;
            var symbolPoint = new Point2D((startX + endX) / 2.0, (startY + endY) / 2.0);
            var v = new Vector2D((endX - startX), (endY - startY));
            v.Normalize();
            // v1 is the right-hand perpendicular of v turned a further 30 degrees by Rotate, which
            // slants all three strokes equally; Rotate keeps the vector's length.
            var v1 = Rotate(Vector2D.CreateOrthogonalVectorRight(v, 1.0), 30.0);
            // Each end is offset from the midpoint by ±_deltaX along v and ±_deltaY along v1;
            // within each outer stroke the two ends take opposite v1 signs, so the stroke is
            // centred on its own point along the line.
            fpoint1 = GetPoint(new Point2D { X = symbolPoint.X - (v.X * _deltaX) - (v1.X * _deltaY), Y = symbolPoint.Y - (v.Y * _deltaX) - (v1.Y * _deltaY), EditableMode = EditModeEnum.EditNone }, "seam1");
            fpoint2 = GetPoint(new Point2D { X = symbolPoint.X - (v.X * _deltaX) + (v1.X * _deltaY), Y = symbolPoint.Y - (v.Y * _deltaX) + (v1.Y * _deltaY), EditableMode = EditModeEnum.EditNone }, "seam2");
            fpoint3 = GetPoint(new Point2D { X = symbolPoint.X + (v.X * _deltaX) + (v1.X * _deltaY), Y = symbolPoint.Y + (v.Y * _deltaX) + (v1.Y * _deltaY), EditableMode = EditModeEnum.EditNone }, "seam3");
            fpoint4 = GetPoint(new Point2D { X = symbolPoint.X + (v.X * _deltaX) - (v1.X * _deltaY), Y = symbolPoint.Y + (v.Y * _deltaX) - (v1.Y * _deltaY), EditableMode = EditModeEnum.EditNone }, "seam4");
            fpoint5 = GetPoint(new Point2D { X = symbolPoint.X + (v1.X * _deltaY), Y = symbolPoint.Y + (v1.Y * _deltaY), EditableMode = EditModeEnum.EditNone }, "seam5");
            fpoint6 = GetPoint(new Point2D { X = symbolPoint.X - (v1.X * _deltaY), Y = symbolPoint.Y - (v1.Y * _deltaY), EditableMode = EditModeEnum.EditNone }, "seam6");
            return true;
        }
        
        /// <summary>
        /// Standard 2D rotation by degrees, counter-clockwise in a y-up frame: (1,0) rotated by 30
        /// gives (cos 30°, sin 30°) ≈ (0.866, 0.5).
        /// </summary>
        public static Vector2D Rotate(Vector2D vector, double degrees)
        {
            double radians = System.Math.PI * degrees / 180.0;
            return new Vector2D(vector.X*System.Math.Cos(radians) - vector.Y*System.Math.Sin(radians),
                                vector.X * System.Math.Sin(radians) + vector.Y * System.Math.Cos(radians));
        }
        /// <summary>
        /// Sets the style on each child stroke only; the symbol's own Style, which Initialize
        /// copies onto new strokes, is left unchanged.
        /// </summary>
        public void UpdateStyle(IFigureStyle style)
        {
            foreach (var figure in Children)
            {
                figure.Style = style;
            }
        }
        
        /// <summary>
        /// Selection is set on every child first, then the parameterless ApplyStyle is called.
        /// </summary>
        public void ApplyStyle(bool selected)
        {
            foreach (var figure in Children)
            {
                figure.Selected = selected;
            }
            ApplyStyle();
        }
    }
}
