/*
 * Draws a non-watertight symbol as two parallel strokes beside a UV segment, oriented by that
 * segment's chord in the Y-Z plane. Initialize computes four points and creates two polylines as
 * children. Update recomputes the points and moves the polylines' existing points onto them, so
 * Initialize must run before Update. CreatePoints holds the geometry, spacing the strokes by
 * _deltaX along the chord and sizing them by _deltaY across it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using DynamicGeometry;
using Color = System.Windows.Media.Color;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    using GALDALOR.Commons.SurfaceConcepts;
    using System;

    public class GrNonWatertightSymbol : GrSymbolBase
    {
        public GrNonWatertightSymbol(FigureBase reference, UVSegment segment, double deltaX, double deltaY, IFigureStyle style, Drawing drawing)
            : base(reference, segment, deltaX, deltaY, style, drawing)
        {

        }

        public override void Initialize(UVSegment segment)
        {
            Segment = segment;
            CreatePoints(segment, out GrIPoint2D fpoint1, out GrIPoint2D fpoint2, out GrIPoint2D fpoint3, out GrIPoint2D fpoint4);
            _line1 = DynamicGeometry.Factory.CreatePolyline(this.drawing, new List<IFigure> { fpoint1, fpoint2 });
            _line2 = DynamicGeometry.Factory.CreatePolyline(this.drawing, new List<IFigure> { fpoint3, fpoint4 });
            Children.Add(_line1);
            Children.Add(_line2);
        }

        public override void Update(UVSegment segment)
        {
            Segment = segment;
            // The fresh points are used only for their coordinates; the lines keep their own
            // dependency points, and any dependency that is not a GrIPoint2D stays where it is.
            CreatePoints(segment, out GrIPoint2D fpoint1, out GrIPoint2D fpoint2, out GrIPoint2D fpoint3, out GrIPoint2D fpoint4);
            (_line1.Dependencies[0] as GrIPoint2D)?.MoveToCore(new Point(fpoint1.X, fpoint1.Y));
            (_line1.Dependencies[1] as GrIPoint2D)?.MoveToCore(new Point(fpoint2.X, fpoint2.Y));
            (_line2.Dependencies[0] as GrIPoint2D)?.MoveToCore(new Point(fpoint3.X, fpoint3.Y));
            (_line2.Dependencies[1] as GrIPoint2D)?.MoveToCore(new Point(fpoint4.X, fpoint4.Y));

            UpdateVisual();
        }

        private void CreatePoints(UVSegment segment, out GrIPoint2D fpoint1, out GrIPoint2D fpoint2, out GrIPoint2D fpoint3, out GrIPoint2D fpoint4)
        {
            Vector2D v;
            v = new Vector2D()
            {
                X = segment.EndNode.Value.CurvePoint.Y - segment.StartNode.Value.CurvePoint.Y,
                Y = segment.EndNode.Value.CurvePoint.Z - segment.StartNode.Value.CurvePoint.Z
            };
            Point pointMean = new Point();
            // When the start leaves tangentially and the end arrives tangentially, the chord
            // midpoint is used. Otherwise the four LineReference dependencies are weighted 1/8,
            // 3/8, 3/8 and 1/8, which is a cubic Bézier at t = 0.5 if they are its control points,
            // so this branch needs at least four dependencies.
            if (segment.StartNode.Value.CurvePoint.AngleOutCode == GALDALOR.Commons.SurfaceGeometry.EnumAngleCode.Tangential
                && segment.EndNode.Value.CurvePoint.AngleInCode == GALDALOR.Commons.SurfaceGeometry.EnumAngleCode.Tangential)
            {
                pointMean = new Point((segment.StartNode.Value.CurvePoint.Y + segment.EndNode.Value.CurvePoint.Y) / 2, (segment.StartNode.Value.CurvePoint.Z + segment.EndNode.Value.CurvePoint.Z) / 2);
            }
            else
            {
                pointMean = new Point((0.125 * this.LineReference.Dependencies[0].Center.X + 0.375 * LineReference.Dependencies[1].Center.X + 0.375 * LineReference.Dependencies[2].Center.X + 0.125 * LineReference.Dependencies[3].Center.X),
                                  (0.125 * this.LineReference.Dependencies[0].Center.Y + 0.375 * LineReference.Dependencies[1].Center.Y + 0.375 * LineReference.Dependencies[2].Center.Y + 0.125 * LineReference.Dependencies[3].Center.Y));
            }
            // u is the unit chord direction, and w is u turned 90 degrees counterclockwise.
            var length = Math.Sqrt(v.X * v.X + v.Y * v.Y);
            Vector2D u = new Vector2D()
            {
                X = v.X / length,
                Y = v.Y / length
            };
            Vector2D w = new Vector2D()
            {
                X = u.Y * -1,
                Y = u.X
            };
            // Points 1-2 and 3-4 form strokes across the chord of length 2·_deltaY, placed _deltaX
            // before and after the mean. Example: chord (0,0) to (4,0) with tangential ends,
            // _deltaX 1 and _deltaY 2 gives (1,-2), (1,2), (3,2), (3,-2).
            fpoint1 = GetPoint(new Point2D()
            {
                X = pointMean.X - u.X * _deltaX - w.X * _deltaY,
                Y = pointMean.Y - u.Y * _deltaX - w.Y * _deltaY,
                EditableMode = GALDALOR.Commons.Plugin.Model.EditModeEnum.Unknown
            }, "watertight1");
            fpoint2 = GetPoint(new Point2D()
            {
                X = pointMean.X - u.X * _deltaX + w.X * _deltaY,
                Y = pointMean.Y - u.Y * _deltaX + w.Y * _deltaY,
                EditableMode = GALDALOR.Commons.Plugin.Model.EditModeEnum.Unknown
            }, "watertight2");
            fpoint3 = GetPoint(new Point2D()
            {
                X = pointMean.X + u.X * _deltaX + w.X * _deltaY,
                Y = pointMean.Y + u.Y * _deltaX + w.Y * _deltaY,
                EditableMode = GALDALOR.Commons.Plugin.Model.EditModeEnum.Unknown
            }, "watertight3");
            fpoint4 = GetPoint(new Point2D()
            {
                X = pointMean.X + u.X * _deltaX - w.X * _deltaY,
                Y = pointMean.Y + u.Y * _deltaX - w.Y * _deltaY,
                EditableMode = GALDALOR.Commons.Plugin.Model.EditModeEnum.Unknown
            }, "watertigh4");
        }
    }
}
