/*
 * Builds the WPF drawing of an L-profile slot from a Slot's top and bottom radii, side offsets,
 * connection flags and collar-plate settings. It stores the result as three Path shapes in
 * _profilePath, _higlightPaths and _collarPlatePaths. A first if/else chain picks the cutout
 * outline from mRTop, mRBot, mPos1Conn and mPos2Conn. A second chain adds collar-plate rectangles
 * and highlight edges, and writes zero heights back into the slot. Both chains only fill local
 * segment collections, which are attached to their figures afterwards and grouped into a black
 * profile geometry, a blue highlight geometry and a black collar-plate geometry.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using PathFigure = System.Windows.Media.PathFigure;

namespace GALDALOR.Nauticus.Libraries.Plugin.Utils
{
    partial class DrawProfileHelper : Observable
    {

            /// <summary>
            /// Rebuilds every figure from scratch on each call and assigns new Path objects to the
            /// three fields. A caller must read the fields again after the call, because a Path
            /// taken from them earlier keeps the old geometry. The collar-plate branches also
            /// assign to some of the slot's flag and height fields, so the argument is written as
            /// well as read.
            /// </summary>
            public void DrawBeziersForL(Slot slot)
            {
                // Carries the main cutout outline; it receives firstSecondarySegments at the end
                // of the method.
                PathFigure lineOnSecondCopy = new PathFigure();
                // Receives secondSecondarySegments: the lone vertical at x 170 in the plain case,
                // or the right-hand half of the outline when the flange is drawn.
                PathFigure horizontalLineFigure = new PathFigure();
                // Receives firstPrimarySegments, which only the case with both radii and side 1
                // connected fills, with the rounded corner at the foot of the web.
                PathFigure firstFullyCurve = new PathFigure();
                PathFigure secondFullyCurve = new PathFigure();
                // Highlight figure for side 1, drawn with the blue stroke: a vertical run along x
                // 110, the web face, either where side 1 is connected or beside a side-1 collar
                // plate.
                PathFigure horizontalTopExtrudingSegment = new PathFigure();
                // Side-2 counterpart of the highlight, running along x 120, the other web face;
                // only the side-2 collar-plate branches fill it.
                PathFigure horizontalLineFigureForSecondSide = new PathFigure();
                // Receives firthSecondarySegments: the rectangle for whichever side has the single
                // collar plate, or the side-1 rectangle when both sides have one.
                PathFigure horizontalLineForLayout = new PathFigure();
                // Receives sixthSecondarySegments, the side-2 rectangle, which only the case with
                // collar plates on both sides fills.
                PathFigure horizontalLineForLayout2 = new PathFigure();
                // Each collection is attached to one figure after both chains: first to
                // lineOnSecondCopy, second to horizontalLineFigure, third to
                // horizontalTopExtrudingSegment, fourth to horizontalLineFigureForSecondSide,
                // firth to horizontalLineForLayout and sixth to horizontalLineForLayout2. A
                // collection left empty leaves its figure with no segments to stroke.
                PathSegmentCollection firstSecondarySegments = new PathSegmentCollection();
                PathSegmentCollection secondSecondarySegments = new PathSegmentCollection();
                // firstPrimarySegments goes to firstFullyCurve and secondPrimarySegments to
                // secondFullyCurve.
                PathSegmentCollection firstPrimarySegments = new PathSegmentCollection();
                PathSegmentCollection secondPrimarySegments = new PathSegmentCollection();
                PathSegmentCollection thirdSecondarySegments = new PathSegmentCollection();
                PathSegmentCollection fourthSecondarySegments = new PathSegmentCollection();
                PathSegmentCollection firthSecondarySegments = new PathSegmentCollection();
                PathSegmentCollection sixthSecondarySegments = new PathSegmentCollection();
                // Baseline along y 0. It starts at x 20, runs to the left leg's point and then to
                // the right leg's point. The legs begin at the default x positions, and the
                // branches push them outward so the baseline reaches 20 units past an opening
                // wider than the defaults.
                PathFigure bottomLineSegFigure = new PathFigure { StartPoint = new(20, 0) };
                LineSegment bottomLeftLineSegLeg = new LineSegment { Point = new(_bottomLeftLineSegXDefault, 0) };
                LineSegment bottomRightLineSegLeg = new LineSegment { Point = new(_bootomRightLineSegXDefault, 0) };
                // Fixed outline of the L section, built the same way in every case. It goes from
                // (110, 0) up the web face to (110, 200), across to (170, 200), back to (170,
                // 190), along the flange face to (120, 190) and down the other web face to (120,
                // 0). The web therefore spans x 110 to 120, and the flange is 10 deep and reaches
                // x 170. Its segments keep the default IsStroked, so it is stroked with the
                // profile.
                PathFigure invisibleFigure = new PathFigure { StartPoint = new(110, 0) };
                // Ends at the figure's start point, so this first segment has zero length.
                LineSegment invisibleSegment1 = new LineSegment { Point = new(110, 0) };
                LineSegment invisibleSegment2 = new LineSegment { Point = new(110, 200) };
                LineSegment invisibleSegment3 = new LineSegment { Point = new(170, 200) };
                LineSegment invisibleSegment4 = new LineSegment { Point = new(170, 190) };
                LineSegment invisibleSegment5 = new LineSegment { Point = new(120, 190) };
                LineSegment invisibleSegment6 = new LineSegment { Point = new(120, 0) };

            // Plain case, with no radii and no connection. Only a vertical at x 170 is added,
            // running from y 200 to y 0. The first chain leaves every other figure empty, and the
            // baseline keeps its default legs.
            if (slot.mRTop == 0 && slot.mRBot == 0 && slot.mPos1Conn == false && slot.mPos2Conn == false)
            {
                horizontalLineFigure.StartPoint = new(170, 200);
                // Ends where the figure starts, so it adds no length; the visible part is the next
                // segment.
                LineSegment horizontalLineForSecondSide = new LineSegment { Point = new(170, 200) };

                LineSegment vertical2StrightSegment = new LineSegment { Point = new(170, 0) };
                secondSecondarySegments.Add(horizontalLineForSecondSide);
                secondSecondarySegments.Add(vertical2StrightSegment);
            }

            else if (slot.mRTop == 0 && slot.mRBot == 0 && slot.mPos1Conn == true && slot.mPos2Conn == false)
            {
                // No radii and side 1 connected. The outline is a rectangular opening from (110 -
                // mPos1Offset, 0) to y 200, across to x 170 + mPos2Offset and back to y 0. With
                // mPos1Offset 15 and mPos2Offset 25 it runs (95, 0), (95, 200), (195, 200), (195,
                // 0).
                lineOnSecondCopy.StartPoint = new(110 - slot.mPos1Offset, 0);
                horizontalLineFigure.StartPoint = new(170, 200);
                // Highlight for the connected side 1: a line from (110, 0) to (110, 200) along the
                // web face.
                horizontalTopExtrudingSegment.StartPoint = new(110, 0);

                LineSegment horizontalLineForSecondSide = new LineSegment { Point = new(110, 200) };
                horizontalLineForSecondSide.IsStroked = true;

                // Ends at lineOnSecondCopy's start point, so it has zero length; the left edge is
                // drawn by the next leg.
                LineSegment linFigLeg1 = new LineSegment { Point = new(110 - slot.mPos1Offset, 0) };
                LineSegment linFigLeg2 = new LineSegment { Point = new(110 - slot.mPos1Offset, 200) };
                // These two points lie on the run at y 200 and only split it into pieces, so the
                // far side of the opening stays one straight edge from x 110 - mPos1Offset to 170
                // + mPos2Offset.
                LineSegment linFigLeg3 = new LineSegment { Point = new(110, 200) };
                LineSegment linFigLeg4 = new LineSegment { Point = new(170, 200) };
                LineSegment linFigLeg5 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200) };
                LineSegment linFigLeg6 = new LineSegment { Point = new(170 + slot.mPos2Offset, 0) };
                // Widens the baseline when the opening's left edge lies left of the default: the
                // leg then ends 20 units beyond the edge. With mPos1Offset 15 the edge is at 95,
                // so the leg moves to x 75 whenever 95 is below the default.
                if ((110 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSegLeg.Point = new((110 - slot.mPos1Offset - 20), 0);
                }
                // Same rule on the right: with mPos2Offset 25 the edge is 195, and the leg moves
                // to 215 whenever 195 exceeds the default.
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSegLeg.Point = new((170 + slot.mPos2Offset + 20), 0);
                }

                // Only side 1's highlight is added here; the vertical at x 170 from the plain case
                // is not part of this shape.
                thirdSecondarySegments.Add(horizontalLineForSecondSide);
                firstSecondarySegments.Add(linFigLeg1);
                firstSecondarySegments.Add(linFigLeg2);
                firstSecondarySegments.Add(linFigLeg3);
                firstSecondarySegments.Add(linFigLeg4);
                firstSecondarySegments.Add(linFigLeg5);
                firstSecondarySegments.Add(linFigLeg6);
            }

            else if (slot.mRTop > 0 && slot.mRBot == 0 && slot.mPos1Conn == false && slot.mPos2Conn == false)
            {
                // Top radius, no connection. The opening widens by mRTop on each side, and its far
                // corners are rounded with size mRTop. With mRTop 10 and zero offsets, the left
                // edge sits at x 100 and the right edge at x 180.
                lineOnSecondCopy.StartPoint = new(110 - slot.mRTop - slot.mPos1Offset, 0);
                // Start of the right-hand half, used only when the flange is drawn; it equals the
                // first point of flangeBezier2.
                horizontalLineFigure.StartPoint = new(170 - slot.mRTop, 200);

                LineSegment linFigLeg1 = new LineSegment { Point = new(110 - slot.mRTop - slot.mPos1Offset, 0) };
                LineSegment linFigLeg2 = new LineSegment { Point = new(110 - slot.mRTop - slot.mPos1Offset, 200) };
                LineSegment linFigLeg6 = new LineSegment { Point = new(170 + slot.mRTop + slot.mPos2Offset, 0) };
                // Edge checks use the widened opening. For example, mRTop 10 and mPos1Offset 5
                // give a left edge of 95; if that is below the default, the leg ends at 75.
                if ((110 - slot.mRTop - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSegLeg.Point = new((110 - slot.mRTop - slot.mPos1Offset - 20), 0);
                }
                if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSegLeg.Point = new((170 + slot.mRTop + slot.mPos2Offset + 20), 0);
                }
                // Left edge from y 0 to y 200, shared by both flange variants; the first leg has
                // zero length because it ends at the start point.
                firstSecondarySegments.Add(linFigLeg1);
                firstSecondarySegments.Add(linFigLeg2);
                // Without a flange the outline is one continuous figure, whose two rounded corners
                // and the run between them dip to y 200 + mRTop.
                if (slot.mFlange == false)
                {
                    // Point1 equals the current point (110 - mRTop - mPos1Offset, 200) and Point2
                    // sits at the corner. The curve therefore leaves vertically and arrives
                    // horizontally, approximating a quarter round of size mRTop. With mRTop 10 and
                    // no offset it goes from (100, 200) to (110, 210).
                    BezierSegment firstBezier = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mRTop - slot.mPos1Offset, 200),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop),
                        Point3 = new(110 - slot.mPos1Offset, (200 + slot.mRTop))
                    };

                    // Mirror of the first corner: it runs from (170 + mPos2Offset, 200 + mRTop)
                    // back to y 200 at x 170 + mRTop + mPos2Offset, leaving horizontally and
                    // arriving vertically.
                    BezierSegment secondBezier = new
                        BezierSegment
                    {
                        Point1 = new(170 + slot.mPos2Offset, (200 + slot.mRTop)),
                        Point2 = new(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170 + slot.mRTop + slot.mPos2Offset, 200)
                    };
                    // Straight run at y 200 + mRTop joining the two corners; it is added between
                    // them so the curves meet it end to end.
                    LineSegment linFigLeg4 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200 + slot.mRTop) };
                    firstSecondarySegments.Add(firstBezier);
                    firstSecondarySegments.Add(linFigLeg4);
                    firstSecondarySegments.Add(secondBezier);
                    firstSecondarySegments.Add(linFigLeg6);

                }
                else if (slot.mFlange == true)
                {
                    // With a flange the outline splits in two. This figure runs up the left edge,
                    // round the first corner and along y 200 + mRTop to x 110, then curves back to
                    // (110 + mRTop, 200). The second half starts at (170 - mRTop, 200). With mRTop
                    // 10, the span from x 120 to 160 at y 200 gets no outline stroke.
                    BezierSegment firstBezier = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mRTop - slot.mPos1Offset, 200),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop),
                        Point3 = new(110 - slot.mPos1Offset, (200 + slot.mRTop))
                    };
                    // Carries the run at y 200 + mRTop from the end of the first corner to x 110,
                    // in line with the web face.
                    LineSegment linFigLeg3 = new LineSegment { Point = new(110, 200 + slot.mRTop) };
                    // The first control point is at the previous end point (x = 110), the same as
                    // the matching lobe in the other flange branches.
                    BezierSegment flangeBezier1 = new
                        BezierSegment
                    {
                        Point1 = new(110, 200 + slot.mRTop),
                        Point2 = new(110 + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(110 + slot.mRTop, 200)
                    };

                    // Left corner of the right half, a mirror image of flangeBezier1, from (170 -
                    // mRTop, 200) to (170, 200 + mRTop). Its start equals the start point given to
                    // horizontalLineFigure for this case, so that figure begins with this curve.
                    BezierSegment flangeBezier2 = new
                        BezierSegment
                    {
                        Point1 = new(170 - slot.mRTop, 200),
                        Point2 = new(170 - slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170, 200 + slot.mRTop)
                    };

                    // flangeBezier2 already ends at this point, so linFigLeg4 has zero length;
                    // linFigLeg5 continues the run to x 170 + mPos2Offset.
                    LineSegment linFigLeg4 = new LineSegment { Point = new(170, 200 + slot.mRTop) };
                    LineSegment linFigLeg5 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200 + slot.mRTop) };
                    // Right corner, the same shape as secondBezier in the flange-less variant.
                    BezierSegment flangeBezier3 = new
                        BezierSegment
                    {
                        Point1 = new(170 + slot.mPos2Offset, 200 + slot.mRTop),
                        Point2 = new(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170 + slot.mRTop + slot.mPos2Offset, 200)
                    };

                    firstSecondarySegments.Add(firstBezier);
                    firstSecondarySegments.Add(linFigLeg3);
                    firstSecondarySegments.Add(flangeBezier1);

                    // These go into horizontalLineFigure rather than lineOnSecondCopy, which
                    // leaves the two halves as separate figures.
                    secondSecondarySegments.Add(flangeBezier2);
                    secondSecondarySegments.Add(linFigLeg4);
                    secondSecondarySegments.Add(linFigLeg5);
                    secondSecondarySegments.Add(flangeBezier3);

                    // Shared final leg back to y 0 at x 170 + mRTop + mPos2Offset. It is declared
                    // before the flange test, so both variants end the same way.
                    secondSecondarySegments.Add(linFigLeg6);
                }
            }

            else if (slot.mRTop > 0 && slot.mRBot == 0 && slot.mPos1Conn == true && slot.mPos2Conn == false)
            {
                // Top radius with side 1 connected. The outline starts on the web face at (110,
                // 190 - mRTop) instead of at y 0, so only the right end of the baseline is ever
                // widened in this case.
                lineOnSecondCopy.StartPoint = new(110, 190 - slot.mRTop);
                horizontalLineFigure.StartPoint = new(170 - slot.mRTop, 200);
                // Highlight from (110, 0) to (110, 190 - mRTop), the connected stretch of the web
                // face below the rounded step.
                horizontalTopExtrudingSegment.StartPoint = new(110, 0);

                LineSegment horizontalLineForSecondSide = new LineSegment { Point = new(110, 190 - slot.mRTop) };
                horizontalLineForSecondSide.IsStroked = true;

                // Horizontal step outward from the web face to x 110 - mPos1Offset, at height 190
                // - mRTop.
                LineSegment linFigLeg2 = new LineSegment { Point = new(110 - slot.mPos1Offset, 190 - slot.mRTop) };


                if (slot.mFlange == false)
                {
                    // Rounds from the end of that step to (110 - mRTop - mPos1Offset, 190). With
                    // mRTop 10 and no offset, the step ends at (110, 180) and the curve reaches
                    // (100, 190).
                    BezierSegment firstBezier = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mPos1Offset, 190 - slot.mRTop),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop),
                        Point3 = new(110 - slot.mRTop - slot.mPos1Offset, 190)
                    };
                    // Short vertical from y 190 to y 200 between the two left-hand roundings.
                    LineSegment Leg1 = new LineSegment { Point = new(110 - slot.mRTop - slot.mPos1Offset, 200) };
                    // Second left-hand rounding, from (110 - mRTop - mPos1Offset, 200) to (110 -
                    // mPos1Offset, 200 + mRTop); with the same numbers, (100, 200) to (110, 210).
                    BezierSegment flangeBezier2 = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mRTop - slot.mPos1Offset, 200),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop),
                        Point3 = new(110 - slot.mPos1Offset, 200 + slot.mRTop)
                    };

                    // Right corner back to y 200 at x 170 + mPos2Offset + mRTop; it is reached
                    // through linFigLeg4, which is added before it.
                    BezierSegment flangeBezier3 = new
                        BezierSegment
                    {
                        Point1 = new(170 + slot.mPos2Offset, 200 + slot.mRTop),
                        Point2 = new(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170 + slot.mPos2Offset + slot.mRTop, 200)
                    };

                    LineSegment linFigLeg4 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200 + slot.mRTop) };
                    // Final leg to y 0 on the right. It is the only edge of this shape that meets
                    // the baseline, hence the single check below.
                    LineSegment linFigLeg5 = new LineSegment { Point = new(170 + slot.mRTop + slot.mPos2Offset, 0) };
                    if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                    {
                        bottomRightLineSegLeg.Point = new((170 + slot.mRTop + slot.mPos2Offset + 20), 0);
                    }

                    // The order below is the drawing order: step, rounding, short vertical,
                    // rounding, run at y 200 + mRTop, right corner, leg to y 0. Reordering would
                    // make the outline jump between points.
                    thirdSecondarySegments.Add(horizontalLineForSecondSide);
                    firstSecondarySegments.Add(linFigLeg2);
                    firstSecondarySegments.Add(firstBezier);
                    firstSecondarySegments.Add(Leg1);
                    firstSecondarySegments.Add(flangeBezier2);

                    firstSecondarySegments.Add(linFigLeg4);
                    firstSecondarySegments.Add(flangeBezier3);
                    firstSecondarySegments.Add(linFigLeg5);
                }
                else if (slot.mFlange == true)
                {
                    // Flange variant. The left-hand steps are the same as above, then the run
                    // stops at x 110 and rounds back to (110 + mRTop, 200); the right half
                    // restarts in horizontalLineFigure at (170 - mRTop, 200).
                    BezierSegment firstBezier = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mPos1Offset, 190 - slot.mRTop),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop),
                        Point3 = new(110 - slot.mRTop - slot.mPos1Offset, 190)
                    };
                    LineSegment Leg1 = new LineSegment { Point = new(110 - slot.mRTop - slot.mPos1Offset, 200) };
                    BezierSegment flangeBezier2 = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mRTop - slot.mPos1Offset, 200),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop),
                        Point3 = new(110 - slot.mPos1Offset, 200 + slot.mRTop)
                    };
                    // End of the run at the web face, where flangeBezier1 starts.
                    LineSegment linFigLeg3 = new LineSegment { Point = new(110, 200 + slot.mRTop) };
                    BezierSegment flangeBezier1 = new
                        BezierSegment
                    {
                        Point1 = new(110, 200 + slot.mRTop),
                        Point2 = new(110 + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(110 + slot.mRTop, 200)
                    };

                    // First curve of the right half; its start equals the start point set for
                    // horizontalLineFigure in this case.
                    BezierSegment flangeBezier3 = new
                        BezierSegment
                    {
                        Point1 = new(170 - slot.mRTop, 200),
                        Point2 = new(170 - slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170, 200 + slot.mRTop)
                    };

                    // Here the run goes straight from the end of flangeBezier3 at (170, 200 +
                    // mRTop) to x 170 + mPos2Offset, with no zero-length leg in between.
                    LineSegment linFigLeg4 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200 + slot.mRTop) };
                    BezierSegment flangeBezier4 = new
                        BezierSegment
                    {
                        Point1 = new(170 + slot.mPos2Offset, 200 + slot.mRTop),
                        Point2 = new(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170 + slot.mPos2Offset + slot.mRTop, 200)
                    };
                    LineSegment linFigLeg5 = new LineSegment { Point = new(170 + slot.mRTop + slot.mPos2Offset, 0) };
                    if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                    {
                        bottomRightLineSegLeg.Point = new((170 + slot.mRTop + slot.mPos2Offset + 20), 0);
                    }
                    // The highlight up the web face is the same with or without a flange.
                    thirdSecondarySegments.Add(horizontalLineForSecondSide);

                    firstSecondarySegments.Add(linFigLeg2);
                    firstSecondarySegments.Add(firstBezier);
                    firstSecondarySegments.Add(Leg1);
                    firstSecondarySegments.Add(flangeBezier2);
                    firstSecondarySegments.Add(linFigLeg3);
                    firstSecondarySegments.Add(flangeBezier1);

                    secondSecondarySegments.Add(flangeBezier3);
                    secondSecondarySegments.Add(linFigLeg4);
                    secondSecondarySegments.Add(flangeBezier4);
                    secondSecondarySegments.Add(linFigLeg5);
                }
            }

            else if (slot.mRTop == 0 && slot.mRBot > 0 && slot.mPos1Conn == false && slot.mPos2Conn == false)
            {
                // Bottom radius only, no connection. The outline is a plain rectangle from x 110 -
                // mPos1Offset to 170 + mPos2Offset, reaching y 200, with no highlight.
                firstFullyCurve.StartPoint = new(110 - slot.mPos1Offset, 0);
                secondFullyCurve.StartPoint = new(120 + slot.mPos2Offset, 0);

                LineSegment LinFigLeg2 = new LineSegment { Point = new(110 - slot.mPos1Offset, 0) };
                LinFigLeg2.IsStroked = true;
                LineSegment LinFigLeg3 = new LineSegment { Point = new(110 - slot.mPos1Offset, 200) };
                LinFigLeg3.IsStroked = true;
                // The run at y 200 goes straight across with no intermediate point at x 110 or
                // 170.
                LineSegment LinFigLeg5 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200) };
                LinFigLeg5.IsStroked = true;
                LineSegment LinFigLeg6 = new LineSegment { Point = new(170 + slot.mPos2Offset, 0) };
                LinFigLeg6.IsStroked = true;
                // Same baseline widening as the other cases, measured from the rectangle's edges.
                if ((110 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSegLeg.Point = new((110 - slot.mPos1Offset - 20), 0);
                }
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSegLeg.Point = new((170 + slot.mPos2Offset + 20), 0);
                }
                firstSecondarySegments.Add(LinFigLeg2);
                firstSecondarySegments.Add(LinFigLeg3);
                firstSecondarySegments.Add(LinFigLeg5);
                firstSecondarySegments.Add(LinFigLeg6);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && slot.mPos1Conn == true && slot.mPos2Conn == false)
            {
                // Bottom radius with side 1 connected. This draws the same rectangle as the
                // unconnected case, plus a highlight along the web face that starts mRBot above y
                // 0.
                firstFullyCurve.StartPoint = new(110 - slot.mPos1Offset, 0);
                secondFullyCurve.StartPoint = new(170 + slot.mPos2Offset, 0);
                // Highlight start at (110, mRBot). With mRBot 20 it runs from (110, 20) to (110,
                // 200), leaving the first 20 units without highlight.
                horizontalTopExtrudingSegment.StartPoint = new(110, slot.mRBot);

                LineSegment LinFigLeg2 = new LineSegment { Point = new(110 - slot.mPos1Offset, 0) };
                LinFigLeg2.IsStroked = true;
                LineSegment LinFigLeg3 = new LineSegment { Point = new(110 - slot.mPos1Offset, 200) };
                LinFigLeg3.IsStroked = true;
                LineSegment LinFigLeg5 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200) };
                LinFigLeg5.IsStroked = true;
                LineSegment LinFigLeg6 = new LineSegment { Point = new(170 + slot.mPos2Offset, 0) };
                LinFigLeg6.IsStroked = true;
                if ((110 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSegLeg.Point = new((110 - slot.mPos1Offset - 20), 0);
                }
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSegLeg.Point = new((170 + slot.mPos2Offset + 20), 0);
                }
                // The first highlight segment ends at the figure's start, so it has zero length;
                // the second carries the line to y 200.
                LineSegment LinFigLeg7 = new LineSegment { Point = new(110, slot.mRBot) };
                LinFigLeg7.IsStroked = true;
                LineSegment LinFigLeg8 = new LineSegment { Point = new(110, 200) };
                LinFigLeg8.IsStroked = true;
                firstSecondarySegments.Add(LinFigLeg2);
                firstSecondarySegments.Add(LinFigLeg3);
                firstSecondarySegments.Add(LinFigLeg5);
                firstSecondarySegments.Add(LinFigLeg6);

                thirdSecondarySegments.Add(LinFigLeg7);
                thirdSecondarySegments.Add(LinFigLeg8);
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && slot.mPos1Conn == true && slot.mPos2Conn == false)
            {
                // Both radii with side 1 connected. The upper part is built as in the top-radius
                // connected case, and the foot of the web gets its own rounded corner of size
                // mRBot in firstFullyCurve.
                lineOnSecondCopy.StartPoint = new(110, 190 - slot.mRTop);
                // The bottom curve starts at (110 - mRBot, 0) on the baseline.
                firstFullyCurve.StartPoint = new(110 - slot.mRBot, 0);
                horizontalLineFigure.StartPoint = new(170 - slot.mRTop, 200);
                // Highlight between the two roundings, from (110, mRBot) to (110, 190 - mRTop).
                // With mRBot 20 and mRTop 10 it spans y 20 to 180.
                horizontalTopExtrudingSegment.StartPoint = new(110, slot.mRBot);

                LineSegment LinFigLeg0 = new LineSegment { Point = new(110, 190 - slot.mRTop) };
                LinFigLeg0.IsStroked = true;
                LineSegment firstHalfCurveFigLeg1 = new LineSegment { Point = new(110 - slot.mPos1Offset, 190 - slot.mRTop) };
                // Bottom rounding from (110 - mRBot, 0) to (110, mRBot). Point1 equals the start
                // and Point2 is the corner, so the curve leaves vertically and meets the web face
                // horizontally. With mRBot 20 it goes from (90, 0) to (110, 20).
                BezierSegment firstHalfCurve = new BezierSegment
                {
                    Point1 = new(110 - slot.mRBot, 0),
                    Point2 = new(110 - slot.mRBot, slot.mRBot),
                    Point3 = new(110, slot.mRBot)
                };
                // The left baseline check uses this curve's foot, 110 - mRBot, because that is the
                // only left-hand point on y 0 here; mPos1Offset plays no part.
                if ((110 - slot.mRBot) < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSegLeg.Point = new((110 - slot.mRBot - 20), 0);
                }
                // The remaining segments match the top-radius connected case, both with and
                // without a flange.
                if (slot.mFlange == false)
                {
                    BezierSegment firstBezier = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mPos1Offset, 190 - slot.mRTop),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop),
                        Point3 = new(110 - slot.mRTop - slot.mPos1Offset, 190)
                    };
                    LineSegment Leg1 = new LineSegment { Point = new(110 - slot.mRTop - slot.mPos1Offset, 200) };
                    BezierSegment flangeBezier2 = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mRTop - slot.mPos1Offset, 200),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop),
                        Point3 = new(110 - slot.mPos1Offset, 200 + slot.mRTop)
                    };

                    BezierSegment flangeBezier3 = new
                        BezierSegment
                    {
                        Point1 = new(170 + slot.mPos2Offset, 200 + slot.mRTop),
                        Point2 = new(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170 + slot.mPos2Offset + slot.mRTop, 200)
                    };

                    LineSegment linFigLeg4 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200 + slot.mRTop) };
                    LineSegment linFigLeg5 = new LineSegment { Point = new(170 + slot.mRTop + slot.mPos2Offset, 0) };
                    // Only the right edge meets the baseline among these segments, so only the
                    // right leg is checked here.
                    if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                    {
                        bottomRightLineSegLeg.Point = new((170 + slot.mRTop + slot.mPos2Offset + 20), 0);
                    }
                    thirdSecondarySegments.Add(LinFigLeg0);
                    // firstHalfCurve goes into the separate firstFullyCurve figure, so it is not
                    // joined to the main outline.
                    firstPrimarySegments.Add(firstHalfCurve);
                    firstSecondarySegments.Add(firstHalfCurveFigLeg1);
                    firstSecondarySegments.Add(firstBezier);
                    firstSecondarySegments.Add(Leg1);
                    firstSecondarySegments.Add(flangeBezier2);

                    firstSecondarySegments.Add(linFigLeg4);
                    firstSecondarySegments.Add(flangeBezier3);
                    firstSecondarySegments.Add(linFigLeg5);
                }
                else if (slot.mFlange == true)
                {
                    BezierSegment firstBezier = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mPos1Offset, 190 - slot.mRTop),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop),
                        Point3 = new(110 - slot.mRTop - slot.mPos1Offset, 190)
                    };
                    LineSegment Leg1 = new LineSegment { Point = new(110 - slot.mRTop - slot.mPos1Offset, 200) };
                    BezierSegment flangeBezier2 = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mRTop - slot.mPos1Offset, 200),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop),
                        Point3 = new(110 - slot.mPos1Offset, 200 + slot.mRTop)
                    };
                    LineSegment linFigLeg3 = new LineSegment { Point = new(110, 200 + slot.mRTop) };
                    BezierSegment flangeBezier1 = new
                        BezierSegment
                    {
                        Point1 = new(110, 200 + slot.mRTop),
                        Point2 = new(110 + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(110 + slot.mRTop, 200)
                    };

                    BezierSegment flangeBezier3 = new
                        BezierSegment
                    {
                        Point1 = new(170 - slot.mRTop, 200),
                        Point2 = new(170 - slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170, 200 + slot.mRTop)
                    };

                    LineSegment linFigLeg4 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200 + slot.mRTop) };
                    BezierSegment flangeBezier4 = new
                        BezierSegment
                    {
                        Point1 = new(170 + slot.mPos2Offset, 200 + slot.mRTop),
                        Point2 = new(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170 + slot.mPos2Offset + slot.mRTop, 200)
                    };
                    LineSegment linFigLeg5 = new LineSegment { Point = new(170 + slot.mRTop + slot.mPos2Offset, 0) };
                    if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                    {
                        bottomRightLineSegLeg.Point = new((170 + slot.mRTop + slot.mPos2Offset + 20), 0);
                    }


                    thirdSecondarySegments.Add(LinFigLeg0);
                    firstPrimarySegments.Add(firstHalfCurve);
                    firstSecondarySegments.Add(firstHalfCurveFigLeg1);
                    firstSecondarySegments.Add(firstBezier);
                    firstSecondarySegments.Add(Leg1);
                    firstSecondarySegments.Add(flangeBezier2);
                    firstSecondarySegments.Add(linFigLeg3);
                    firstSecondarySegments.Add(flangeBezier1);

                    secondSecondarySegments.Add(flangeBezier3);
                    secondSecondarySegments.Add(linFigLeg4);
                    secondSecondarySegments.Add(flangeBezier4);
                    secondSecondarySegments.Add(linFigLeg5);
                }
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && slot.mPos1Conn == false && slot.mPos2Conn == false)
            {
                // Both radii, no connection. The geometry matches the top-radius-only case: the
                // opening widens by mRTop on each side, and the left edge starts at (110 -
                // mPos1Offset - mRTop, 0).
                lineOnSecondCopy.StartPoint = new(110 - slot.mPos1Offset - slot.mRTop, 0);
                horizontalLineFigure.StartPoint = new(170 - slot.mRTop, 200);

                // Closing leg to y 0 at the right edge, shared by both flange variants.
                LineSegment linFigLeg2 = new LineSegment { Point = new(170 + slot.mRTop + slot.mPos2Offset, 0) };
                if ((110 - slot.mPos1Offset - slot.mRTop) < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSegLeg.Point = new((110 - slot.mPos1Offset - slot.mRTop - 20), 0);
                }
                if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSegLeg.Point = new((170 + slot.mRTop + slot.mPos2Offset + 20), 0);
                }
                if (slot.mFlange == false)
                {
                    // Same left corner as in the top-radius-only case; with mRTop 10 and no offset
                    // it goes from (100, 200) to (110, 210).
                    BezierSegment firstBezier = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mRTop - slot.mPos1Offset, 200),
                        Point2 = new(110 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop),
                        Point3 = new(110 - slot.mPos1Offset, (200 + slot.mRTop))
                    };

                    BezierSegment secondBezier = new
                        BezierSegment
                    {
                        Point1 = new(170 + slot.mPos2Offset, (200 + slot.mRTop)),
                        Point2 = new(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170 + slot.mRTop + slot.mPos2Offset, 200)
                    };
                    // The first leg ends at lineOnSecondCopy's start, so it has zero length; the
                    // second draws the left edge up to y 200.
                    LineSegment firstLinFigLeg1 = new LineSegment { Point = new(110 - slot.mRTop - slot.mPos1Offset, 0) };
                    LineSegment firstLinFigLeg2 = new LineSegment { Point = new(110 - slot.mRTop - slot.mPos1Offset, 200) };
                    LineSegment linFigLeg4 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200 + slot.mRTop) };
                    firstSecondarySegments.Add(firstLinFigLeg1);
                    firstSecondarySegments.Add(firstLinFigLeg2);

                    firstSecondarySegments.Add(firstBezier);
                    firstSecondarySegments.Add(linFigLeg4);
                    firstSecondarySegments.Add(secondBezier);
                    firstSecondarySegments.Add(linFigLeg2);
                }
                else if (slot.mFlange == true)
                {
                    // Flange variant, with the same split as the top-radius unconnected case: the
                    // first half ends at (110 + mRTop, 200) and the second starts at (170 - mRTop,
                    // 200).
                    LineSegment firstLinFigLeg1 = new LineSegment { Point = new(110 - slot.mPos1Offset - slot.mRTop, 0) };
                    LineSegment firstLinFigLeg2 = new LineSegment { Point = new(110 - slot.mPos1Offset - slot.mRTop, 200) };
                    BezierSegment flangeBezier2 = new
                        BezierSegment
                    {
                        Point1 = new(110 - slot.mPos1Offset - slot.mRTop, 200),
                        Point2 = new(110 - slot.mPos1Offset - slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(110 - slot.mPos1Offset, 200 + slot.mRTop)
                    };
                    LineSegment linFigLeg3 = new LineSegment { Point = new(110, 200 + slot.mRTop) };

                    BezierSegment flangeBezier1 = new
                        BezierSegment
                    {
                        Point1 = new(110, 200 + slot.mRTop),
                        Point2 = new(110 + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(110 + slot.mRTop, 200)
                    };

                    BezierSegment flangeBezier3 = new
                        BezierSegment
                    {
                        Point1 = new(170 - slot.mRTop, 200),
                        Point2 = new(170 - slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170, 200 + slot.mRTop)
                    };

                    LineSegment linFigLeg4 = new LineSegment { Point = new(170, 200 + slot.mRTop) };
                    LineSegment linFigLeg5 = new LineSegment { Point = new(170 + slot.mPos2Offset, 200 + slot.mRTop) };
                    BezierSegment flangeBezier4 = new
                        BezierSegment
                    {
                        Point1 = new(170 + slot.mPos2Offset, 200 + slot.mRTop),
                        Point2 = new(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop),
                        Point3 = new(170 + slot.mRTop + slot.mPos2Offset, 200)
                    };


                    firstSecondarySegments.Add(firstLinFigLeg1);
                    firstSecondarySegments.Add(firstLinFigLeg2);
                    firstSecondarySegments.Add(flangeBezier2);
                    firstSecondarySegments.Add(linFigLeg3);
                    firstSecondarySegments.Add(flangeBezier1);

                    secondSecondarySegments.Add(flangeBezier3);
                    secondSecondarySegments.Add(linFigLeg4);
                    secondSecondarySegments.Add(linFigLeg5);
                    secondSecondarySegments.Add(flangeBezier4);

                    // The closing leg to y 0 goes at the end of the second half, so the right edge
                    // belongs to horizontalLineFigure.
                    secondSecondarySegments.Add(linFigLeg2);
                }
            }

            // Collar plate on side 1 only, with side 2 connected. This draws side 1's collar-plate
            // rectangle and a highlight up the web face between its two heights. It also writes
            // false and zero heights into the slot's side-2 collar-plate fields.
            if (slot.mPos1CollarPlate == true && slot.mPos2Conn == true && slot.mPos2CollarPlate == false && slot.mPos1Conn == false)
            {
                slot.mPos2CollarPlate = false;
                slot.mPos2HTop = 0;
                slot.mPos2HBot = 0;
                // The collar-plate rectangle starts at (110, 200 - mPos1HTop), mPos1HTop below the
                // flange line at y 200.
                horizontalLineForLayout.StartPoint = new(110, 200 - slot.mPos1HTop);
                // Highlight from (110, mPos1HBot) to (110, 200 - mPos1HTop); with mPos1HBot 30 and
                // mPos1HTop 20 it spans y 30 to 180.
                horizontalTopExtrudingSegment.StartPoint = new(110, slot.mPos1HBot);

                LineSegment LinFigLeg3 = new LineSegment { Point = new(110, slot.mPos1HBot) };
                LinFigLeg3.IsStroked = true;

                LineSegment LinFigLeg4 = new LineSegment { Point = new(110, 200 - slot.mPos1HTop) };
                // Zero-length first segment, since it ends at the figure's start.
                LineSegment LinFigLeg5 = new LineSegment { Point = new(110, 200 - slot.mPos1HTop) };
                // The rectangle reaches 100 units beyond the side-1 offset. With mPos1Offset 0,
                // mPos1HTop 20 and mPos1HBot 30, its corners are (110, 180), (10, 180) and (10,
                // 30), and it closes back at (110, 30).
                LineSegment LinFigLeg6 = new LineSegment { Point = new(110 - slot.mPos1Offset - 100, 200 - slot.mPos1HTop) };
                LineSegment LinFigLeg7 = new LineSegment { Point = new(110 - slot.mPos1Offset - 100, slot.mPos1HBot) };
                LineSegment LinFigLeg8 = new LineSegment { Point = new(110, slot.mPos1HBot) };
                // Clear drops whatever the first chain put in the side-1 highlight, so only the
                // collar-plate edge is highlighted on side 1.
                thirdSecondarySegments.Clear();
                thirdSecondarySegments.Add(LinFigLeg3);
                thirdSecondarySegments.Add(LinFigLeg4);
                firthSecondarySegments.Add(LinFigLeg5);
                firthSecondarySegments.Add(LinFigLeg6);
                firthSecondarySegments.Add(LinFigLeg7);
                firthSecondarySegments.Add(LinFigLeg8);
            }

            else if (slot.mPos2CollarPlate == true && slot.mPos1Conn == true && slot.mPos1CollarPlate == false && slot.mPos2Conn == false)
            {
                // Mirror case: collar plate on side 2 with side 1 connected. It resets the slot's
                // side-1 collar-plate fields and works on the other web face at x 120.
                slot.mPos1CollarPlate = false;
                slot.mPos1HTop = 0;
                slot.mPos1HBot = 0;
                // The side-2 highlight starts at (120, mPos2HBot) and goes through (120, mPos2HBot
                // + 10) to (120, 200 - mPos2HTop - 10). With mPos2HBot 30 and mPos2HTop 20 that
                // covers y 30 to 170.
                horizontalLineFigureForSecondSide.StartPoint = new(120, slot.mPos2HBot);
                // Rectangle start at (120, 200 - mPos2HTop); its first segment steps 10 units to y
                // 190 - mPos2HTop before the rectangle itself.
                horizontalLineForLayout.StartPoint = new(120, 200 - slot.mPos2HTop);

                LineSegment horizontalELINESeg1 = new LineSegment { Point = new(120, slot.mPos2HBot + 10) };
                LineSegment horizontalELINESeg2 = new LineSegment { Point = new(120, 200 - slot.mPos2HTop - 10) };
                LineSegment horizontalELINESeg3 = new LineSegment { Point = new(120, 200 - slot.mPos2HTop - 10) };
                // The rectangle reaches 100 units beyond the side-2 offset. With mPos2Offset 0 and
                // the numbers above, its corners are (120, 170), (220, 170), (220, 30) and (120,
                // 30).
                LineSegment horizontalELINESeg4 = new LineSegment { Point = new(120 + slot.mPos2Offset + 100, 200 - slot.mPos2HTop - 10) };
                LineSegment horizontalELINESeg5 = new LineSegment { Point = new(120 + slot.mPos2Offset + 100, slot.mPos2HBot) };
                LineSegment horizontalELINESeg6 = new LineSegment { Point = new(120, slot.mPos2HBot) };
                // Clear drops anything already in the side-2 highlight before it is filled.
                fourthSecondarySegments.Clear();
                fourthSecondarySegments.Add(horizontalELINESeg1);
                fourthSecondarySegments.Add(horizontalELINESeg2);
                firthSecondarySegments.Add(horizontalELINESeg3);
                firthSecondarySegments.Add(horizontalELINESeg4);
                firthSecondarySegments.Add(horizontalELINESeg5);
                firthSecondarySegments.Add(horizontalELINESeg6);
            }

            else if (slot.mPos1Conn == false && slot.mPos2Conn == false && slot.mPos1CollarPlate == true && slot.mPos2CollarPlate == true)
            {
                // Collar plates on both sides and neither side connected. Both highlights and both
                // rectangles are drawn, side 1 into horizontalLineForLayout and side 2 into
                // horizontalLineForLayout2, and the slot is not written.
                horizontalLineForLayout.StartPoint = new(110, 200 - slot.mPos1HTop);
                horizontalTopExtrudingSegment.StartPoint = new(110, slot.mPos1HBot);
                horizontalLineFigureForSecondSide.StartPoint = new(120, slot.mPos2HBot);
                horizontalLineForLayout2.StartPoint = new(120, 200 - slot.mPos2HTop);

                // Side-2 highlight from (120, mPos2HBot) to (120, 200 - mPos2HTop), without the
                // 10-unit insets of the single side-2 case.
                LineSegment linFigLeg6 = new LineSegment { Point = new(120, slot.mPos2HBot) };
                LineSegment linFigLeg7 = new LineSegment { Point = new(120, 200 - slot.mPos2HTop) };
                LineSegment LinFigLeg3 = new LineSegment { Point = new(110, slot.mPos1HBot) };
                LinFigLeg3.IsStroked = true;
                LineSegment LinFigLeg4 = new LineSegment { Point = new(110, 200 - slot.mPos1HTop) };
                LineSegment LinFigLeg5 = new LineSegment { Point = new(110, 200 - slot.mPos1HTop) };
                // Side-1 rectangle, traced as in the single side-1 case: 100 units beyond x 110 -
                // mPos1Offset, between y mPos1HBot and 200 - mPos1HTop.
                LineSegment LinFigLeg6_1 = new LineSegment { Point = new(110 - slot.mPos1Offset - 100, 200 - slot.mPos1HTop) };
                LineSegment LinFigLeg7_1 = new LineSegment { Point = new(110 - slot.mPos1Offset - 100, slot.mPos1HBot) };
                LineSegment LinFigLeg8 = new LineSegment { Point = new(110, slot.mPos1HBot) };
                LineSegment LinFigLeg9 = new LineSegment { Point = new(120, 200 - slot.mPos2HTop) };
                // Side-2 rectangle from (120, 200 - mPos2HTop) out to x 220 + mPos2Offset and
                // back. Its first segment ends at the figure's start, so it has zero length.
                LineSegment LinFigLeg10 = new LineSegment { Point = new(120 + slot.mPos2Offset + 100, 200 - slot.mPos2HTop) };
                LineSegment LinFigLeg11 = new LineSegment { Point = new(120 + slot.mPos2Offset + 100, slot.mPos2HBot) };
                LineSegment LinFigLeg12 = new LineSegment { Point = new(120, slot.mPos2HBot) };
                // Clear empties the side-1 highlight before the collar-plate edge is added.
                thirdSecondarySegments.Clear();
                thirdSecondarySegments.Add(LinFigLeg3);
                thirdSecondarySegments.Add(LinFigLeg4);
                fourthSecondarySegments.Clear();
                fourthSecondarySegments.Add(linFigLeg6);
                fourthSecondarySegments.Add(linFigLeg7);
                firthSecondarySegments.Add(LinFigLeg5);
                firthSecondarySegments.Add(LinFigLeg6_1);
                firthSecondarySegments.Add(LinFigLeg7_1);
                firthSecondarySegments.Add(LinFigLeg8);
                sixthSecondarySegments.Add(LinFigLeg9);
                sixthSecondarySegments.Add(LinFigLeg10);
                sixthSecondarySegments.Add(LinFigLeg11);
                sixthSecondarySegments.Add(LinFigLeg12);
            }
            else if (slot.mPos1Conn == true && slot.mPos2Conn == true && slot.mPos1CollarPlate == false && slot.mPos2CollarPlate == false)
            {
                // Both sides connected, with no collar plate on either side. Nothing is drawn
                // here, but the slot's heights for both sides are set to zero. Because mPos2Conn
                // is true, no outline branch above matched either, so apart from any collar-plate
                // figures the profile holds only the baseline and the L section.
                slot.mPos1CollarPlate = false;
                slot.mPos1HTop = 0;
                slot.mPos1HBot = 0;
                slot.mPos2CollarPlate = false;
                slot.mPos2HTop = 0;
                slot.mPos2HBot = 0;
            }

            // Collections are attached only after both chains have run, so the second chain's
            // Clear and Add calls are part of what each figure shows.
            horizontalLineFigure.Segments = secondSecondarySegments;
            horizontalLineFigureForSecondSide.Segments = fourthSecondarySegments;
            lineOnSecondCopy.Segments = firstSecondarySegments;
            firstFullyCurve.Segments = firstPrimarySegments;
            horizontalTopExtrudingSegment.Segments = thirdSecondarySegments;
            secondFullyCurve.Segments = secondPrimarySegments;
            horizontalLineForLayout.Segments = firthSecondarySegments;
            horizontalLineForLayout2.Segments = sixthSecondarySegments;
            // Baseline collection: the left leg, then the right leg, after any widening.
            PathSegmentCollection outerSegs = new PathSegmentCollection();
            outerSegs.Add(bottomLeftLineSegLeg);
            outerSegs.Add(bottomRightLineSegLeg);
            bottomLineSegFigure.Segments = outerSegs;

            // L-section collection, the same in every case.
            PathSegmentCollection InvisibleSeg = new PathSegmentCollection();
            InvisibleSeg.Add(invisibleSegment1);
            InvisibleSeg.Add(invisibleSegment2);
            InvisibleSeg.Add(invisibleSegment3);
            InvisibleSeg.Add(invisibleSegment4);
            InvisibleSeg.Add(invisibleSegment5);
            InvisibleSeg.Add(invisibleSegment6);
            invisibleFigure.Segments = InvisibleSeg;

            // Profile geometry: the outline halves, the bottom rounding, the baseline and the L
            // section share one black stroke.
            PathFigureCollection AllFigures = new PathFigureCollection();
            {
                AllFigures.Add(lineOnSecondCopy);
                AllFigures.Add(horizontalLineFigure);
                AllFigures.Add(firstFullyCurve);
                AllFigures.Add(secondFullyCurve);
                AllFigures.Add(bottomLineSegFigure);
                AllFigures.Add(invisibleFigure);
            }

            // Highlight geometry: the two web-face lines, stroked thicker and in blue by the Path
            // below.
            PathFigureCollection higlightPathFigures = new PathFigureCollection();
            {
                higlightPathFigures.Add(horizontalTopExtrudingSegment);
                higlightPathFigures.Add(horizontalLineFigureForSecondSide);
            }

            // Collar-plate geometry: the side-1 and side-2 rectangles.
            PathFigureCollection horizontalLineCollection = new PathFigureCollection();
            {
                horizontalLineCollection.Add(horizontalLineForLayout);
                horizontalLineCollection.Add(horizontalLineForLayout2);
            }
            PathGeometry profilePath = new PathGeometry { Figures = AllFigures };
            PathGeometry higlightPaths = new PathGeometry { Figures = higlightPathFigures };
            PathGeometry collarPlatePath = new PathGeometry { Figures = horizontalLineCollection };

            // A Transparent Fill, unlike a null Fill, makes the enclosed area count for WPF hit
            // testing while only the stroke shows.
            _profilePath = new Path { Stroke = Brushes.Black, StrokeThickness = 0.7, Data = profilePath, Fill = Brushes.Transparent };
            // The highlight uses a 1.7 stroke against 0.7 for the profile and collar plates.
            _higlightPaths = new Path { Stroke = Brushes.RoyalBlue, StrokeThickness = 1.7, Data = higlightPaths, Fill = Brushes.Transparent };
            _collarPlatePaths = new Path { Stroke = Brushes.Black, StrokeThickness = 0.7, Data = collarPlatePath, Fill = Brushes.Transparent };
        }
    }
}
