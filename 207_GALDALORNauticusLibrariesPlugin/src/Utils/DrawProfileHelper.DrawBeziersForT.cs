/*
 * Builds a WPF line drawing of a T-shaped profile passing through a slot. The outline is chosen
 * from the Slot's top and bottom radii, its side connection flags, its flange flag and its
 * collar-plate flags. DrawBeziersForT fills PathFigures with line and cubic Bezier segments and
 * groups them into three Paths stored on the class: the black profile outline, a thicker blue
 * highlight on x = 120 and x = 130, and the black collar-plate rectangles. A collar-plate step
 * runs after the outline step and can write flags and heights back into the Slot.
 */
using GALDALOR.Commons.ModelCore;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
// PathGeometry models a compound curve of multiple primitives

namespace GALDALOR.Nauticus.Libraries.Plugin.Utils
{
    /// <summary>
    /// Class used to draw slot profile/ profiles
    /// </summary>
    internal partial class DrawProfileHelper : Observable
    {
        /// <summary>
        /// Builds all three Paths and stores them in _profilePath, _higlightPaths and
        /// _collarPlatePaths; it returns nothing and adds nothing to a visual tree. The work has
        /// four stages: the fixed base line and T stub figures; one outline branch chosen by mRTop,
        /// mRBot, mPos1Conn and mPos2Conn, then by mFlange; a collar-plate branch that can rebuild
        /// highlight segments and reset slot fields; and the grouping of figures into geometries.
        /// Slot fields are read straight away, so slot must not be null.
        /// </summary>
        public void DrawBeziersForT(Slot slot)
        {
            // Check slot ends
            PathFigure RightPath1 = new PathFigure(); //Vertical web content to left and right of flange
            // When the flange splits the outline, RightPath2 holds the right half, starting at x =
            // 170 - mRTop on y = 200. A branch that sets its start but adds nothing to
            // RightPathSegs2 leaves it with no visible segments.
            PathFigure RightPath2 = new PathFigure(); //Vertical web content to left and right of flange
            // RightPath3 and RightPath4 get segments only where a bottom fillet of radius mRBot is
            // drawn beside the web on a connected side. In other branches they may get start
            // points with no segments.
            PathFigure RightPath3 = new PathFigure(); //Horizontal web content to left and right of flange
            PathFigure RightPath4 = new PathFigure(); //Horizontal web content to left and right of flange
            // RightPath5 is the side-1 highlight on the web's left edge, x = 120. It belongs to
            // the highlight geometry, not the profile geometry.
            PathFigure RightPath5 = new PathFigure(); //Highlight path
            // RightPath7 is the side-2 highlight on the web's right edge, x = 130. It is filled
            // from RightPathSegs6, not from RightPathSegs7.
            PathFigure RightPath7 = new PathFigure(); //Vertical centre line

            // RightPath8 is filled from RightPathSegs7. It gets segments only in the collar-plate
            // branch where both sides have plates and neither side is connected, and there it
            // holds the side-2 rectangle.
            PathFigure RightPath8 = new PathFigure(); //Collar plate line of the 2 position
            // RightPath9 is filled from RightPathSegs8. It holds the side-1 collar-plate
            // rectangle, except in the branch with a side-2 plate alone, where it holds the side-2
            // rectangle.
            PathFigure RightPath9 = new PathFigure(); //Collar plate line

            // Segment collections are tied to figures only near the end of the method, so branches
            // can add to them or clear them in any order until then. Past 5 the numbering does not
            // match the figures: Segs6 goes to RightPath7, Segs7 to RightPath8 and Segs8 to
            // RightPath9.
            PathSegmentCollection RightPathSegs1 = new PathSegmentCollection();
            PathSegmentCollection RightPathSegs2 = new PathSegmentCollection();
            PathSegmentCollection RightPathSegs3 = new PathSegmentCollection();
            PathSegmentCollection RightPathSegs4 = new PathSegmentCollection();
            PathSegmentCollection RightPathSegs5 = new PathSegmentCollection();
            PathSegmentCollection RightPathSegs6 = new PathSegmentCollection();
            PathSegmentCollection RightPathSegs7 = new PathSegmentCollection();
            PathSegmentCollection RightPathSegs8 = new PathSegmentCollection();

            //Base line with cross
            PathFigure RightPath10 = new PathFigure
            {
                StartPoint = new Point(20, 0)
            };

            // C_line1 and C_line2 are the two ends of the y = 0 base line that starts at x = 20. A
            // branch moves an end to 20 units beyond the slot edge when that edge passes the
            // default. For example, a left wall at 80 - 50 = 30 that is below the default left x
            // puts C_line1 at x = 10.
            LineSegment C_line1 = new LineSegment();
            // The defaults come from the class, not from the slot. The two ends stay there
            // whenever no outline edge reaches past them.
            C_line1.Point = new Point(_bottomLeftLineSegXDefault, 0);
            LineSegment C_line2 = new LineSegment();
            C_line2.Point = new Point(_bootomRightLineSegXDefault, 0);

            // RightPath11 outlines the T profile itself and is the same for every slot. Its web
            // runs from x 120 to 130 between y 0 and 190, and its flange from x 80 to 170 between
            // y 190 and 200.
            PathFigure RightPath11 = new PathFigure
            {
                StartPoint = new Point(120, -0)
            };

            // C_Line11 ends at the figure's own start point (120,0), so the figure opens with a
            // zero-length segment before climbing the web's left edge.
            LineSegment C_Line11 = new LineSegment();
            C_Line11.Point = new Point(120, -0);

            LineSegment C_Line12 = new LineSegment();
            // From the top of the web's left edge the stub turns along the flange's inner side to
            // x = 80, then drops to the flange face at y = 200 and runs across it to x = 170.
            C_Line12.Point = new Point(120, 190);

            LineSegment C_Line13 = new LineSegment();
            C_Line13.Point = new Point(80, 190);

            LineSegment C_Line14 = new LineSegment();
            C_Line14.Point = new Point(80, 200);

            LineSegment C_Line15 = new LineSegment();
            C_Line15.Point = new Point(170, 200);

            LineSegment C_Line16 = new LineSegment();
            // The stub returns along the flange's other inner side to x = 130 and down the web's
            // right edge to y = 0. The figure is not closed, so nothing joins (130,0) back to
            // (120,0).
            C_Line16.Point = new Point(170, 190);

            LineSegment C_Line17 = new LineSegment();
            C_Line17.Point = new Point(130, 190);

            LineSegment C_Line18 = new LineSegment();
            C_Line18.Point = new Point(130, -0);

            // This test stands apart from the else-if chain that begins below. Its condition (both
            // radii zero, no connection) matches none of the chain's conditions, so at most one
            // outline branch runs. In this case the side offsets are not used at all.
            if (slot.mRTop == 0 && slot.mRBot == 0 && !slot.mPos1Conn && !slot.mPos2Conn)
            {
                // The left wall is drawn in RightPath1 from (80,0) to (80,200) and the right wall
                // in RightPath2 from (170,200) to (170,0). No outline segment runs along y = 200
                // between them; only the T stub's flange face lies there.
                RightPath1.StartPoint = new Point(80, 0);
                RightPath2.StartPoint = new Point(170, 200);

                LineSegment fullStraightLine1 = new LineSegment();
                fullStraightLine1.Point = new Point(80, -0);

                LineSegment fullStraightLine2 = new LineSegment();
                fullStraightLine2.Point = new Point(80, 200);

                LineSegment fullStraightLine3 = new LineSegment();
                fullStraightLine3.Point = new Point(170, 200);

                LineSegment fullStraightLine4 = new LineSegment();
                fullStraightLine4.Point = new Point(170, 0);

                RightPathSegs1.Add(fullStraightLine1);
                RightPathSegs1.Add(fullStraightLine2);

                RightPathSegs2.Add(fullStraightLine3);
                RightPathSegs2.Add(fullStraightLine4);
            }

            // Side 1 is connected and there are no radii. Both walls move out by their side
            // offsets. A highlight runs up the web's left edge, x = 120, from y 0 to 190, and each
            // base-line end is widened if its wall passes the default.
            if (slot.mRTop == 0 && slot.mRBot == 0 && slot.mPos1Conn && !slot.mPos2Conn)
            {
                // The offsets widen the slot. With mPos1Offset = 10 and mPos2Offset = 15 the walls
                // stand at x 70 and 185.
                RightPath1.StartPoint = new Point(80 - slot.mPos1Offset, 0);
                // RightPath2 gets a start point but no segments in this branch, so it draws
                // nothing; the whole outline is in RightPath1.
                RightPath2.StartPoint = new Point(170, 200);

                RightPath5.StartPoint = new Point(120, 0);
                LineSegment vline = new LineSegment();
                vline.Point = new Point(120, 190);
                vline.IsStroked = true;

                LineSegment line1 = new LineSegment();
                // RightPath1 runs up the left wall to y = 200, across y = 200 through x 80 and 170
                // to the right wall at 170 + mPos2Offset, then down to y = 0. Each segment starts
                // where the previous one ended, so the order of the Add calls below matters.
                line1.Point = new Point(80 - slot.mPos1Offset, 0);

                LineSegment line2 = new LineSegment();
                line2.Point = new Point(80 - slot.mPos1Offset, 200);

                LineSegment line3 = new LineSegment();
                line3.Point = new Point(80, 200);

                LineSegment line4 = new LineSegment();
                line4.Point = new Point(170, 200);

                LineSegment line5 = new LineSegment();
                line5.Point = new Point(170 + slot.mPos2Offset, 200);

                LineSegment line6 = new LineSegment();
                line6.Point = new Point(170 + slot.mPos2Offset, 0);

                // The base line only ever grows. C_line1 moves only when the left wall is below
                // the default left x, and C_line2 only when the right wall is beyond the default
                // right x.
                if ((80 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mPos1Offset - 20, 0);
                }
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    C_line2.Point = new Point(170 + slot.mPos2Offset + 20, 0);
                }


                RightPathSegs5.Add(vline);

                RightPathSegs1.Add(line1);
                RightPathSegs1.Add(line2);
                RightPathSegs1.Add(line3);
                RightPathSegs1.Add(line4);
                RightPathSegs1.Add(line5);
                RightPathSegs1.Add(line6);
            }
            else if (slot.mRTop == 0 && slot.mRBot == 0 && !slot.mPos1Conn && slot.mPos2Conn)
            {
                RightPath1.StartPoint = new Point(80 - slot.mPos1Offset, 0);
                RightPath2.StartPoint = new Point(170, 200);

                RightPath7.StartPoint = new Point(130, 0);
                LineSegment vline = new LineSegment();
                vline.Point = new Point(130, 190);
                vline.IsStroked = true;

                LineSegment line1 = new LineSegment();
                line1.Point = new Point(80 - slot.mPos1Offset, 0);

                LineSegment line2 = new LineSegment();
                line2.Point = new Point(80 - slot.mPos1Offset, 200);

                LineSegment line3 = new LineSegment();
                line3.Point = new Point(80, 200);

                LineSegment line4 = new LineSegment();
                line4.Point = new Point(170, 200);

                LineSegment line5 = new LineSegment();
                line5.Point = new Point(170 + slot.mPos2Offset, 200);

                LineSegment line6 = new LineSegment();
                line6.Point = new Point(170 + slot.mPos2Offset, 0);

                if ((80 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mPos1Offset - 20, 0);
                }
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    C_line2.Point = new Point(170 + slot.mPos2Offset + 20, 0);
                }

                RightPathSegs6.Add(vline);

                RightPathSegs1.Add(line1);
                RightPathSegs1.Add(line2);
                RightPathSegs1.Add(line3);
                RightPathSegs1.Add(line4);
                RightPathSegs1.Add(line5);
                RightPathSegs1.Add(line6);
            }
            else if (slot.mRTop == 0 && slot.mRBot == 0 && slot.mPos1Conn && slot.mPos2Conn)
            {
                RightPath1.StartPoint = new Point(80 - slot.mPos1Offset, 0);
                RightPath2.StartPoint = new Point(170, 200);

                RightPath5.StartPoint = new Point(120, 0);
                RightPath7.StartPoint = new Point(130, 0);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(120, 190);
                vline1.IsStroked = true;

                LineSegment vline2 = new LineSegment();
                vline2.Point = new Point(130, 190);
                vline2.IsStroked = true;

                LineSegment line1 = new LineSegment();
                line1.Point = new Point(80 - slot.mPos1Offset, 0);

                LineSegment line2 = new LineSegment();
                line2.Point = new Point(80 - slot.mPos1Offset, 200);

                LineSegment line3 = new LineSegment();
                line3.Point = new Point(80, 200);

                LineSegment line4 = new LineSegment();
                line4.Point = new Point(170, 200);

                LineSegment line5 = new LineSegment();
                line5.Point = new Point(170 + slot.mPos2Offset, 200);

                LineSegment line6 = new LineSegment();
                line6.Point = new Point(170 + slot.mPos2Offset, 0);

                if ((80 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mPos1Offset - 20, 0);
                }
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    C_line2.Point = new Point(170 + slot.mPos2Offset + 20, 0);
                }

                // Each highlight goes into its own segment collection, so the two vertical lines
                // stay separate figures and no segment joins their ends.
                RightPathSegs5.Add(vline1);
                RightPathSegs6.Add(vline2);

                RightPathSegs1.Add(line1);
                RightPathSegs1.Add(line2);
                RightPathSegs1.Add(line3);
                RightPathSegs1.Add(line4);
                RightPathSegs1.Add(line5);
                RightPathSegs1.Add(line6);
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && !slot.mPos1Conn && !slot.mPos2Conn)
            {
                RightPath1.StartPoint = new Point(80 - slot.mRTop - slot.mPos1Offset, 0);
                // RightPath2 starts at x = 170 - mRTop on the flange side. It gets segments only
                // in the mFlange variant.
                RightPath2.StartPoint = new Point(170 - slot.mRTop, 200);

                //Lines
                LineSegment line1 = new LineSegment();
                line1.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 0);
                LineSegment line2 = new LineSegment();
                line2.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                LineSegment line3 = new LineSegment();
                // line3 is the right wall's descent to y = 0. It is the last segment of whichever
                // figure ends on the right side, RightPathSegs1 without a flange and
                // RightPathSegs2 with one.
                line3.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 0);

                if ((80 - slot.mRTop - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mRTop - slot.mPos1Offset - 20, 0);
                }
                if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    C_line2.Point = new Point(170 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }

                // The left wall goes into RightPathSegs1 first, so both mFlange variants continue
                // from (80 - mRTop - mPos1Offset, 200).
                RightPathSegs1.Add(line1);
                RightPathSegs1.Add(line2);

                //Flange
                if (!slot.mFlange)
                {
                    //Curve Arcs
                    BezierSegment bez1 = new BezierSegment();
                    // Each corner is a cubic Bezier whose first control point equals its start and
                    // whose second control point sits at the square corner. The curve therefore
                    // bows into that corner and ends mRTop along the other axis, approximating a
                    // round of radius mRTop.
                    bez1.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez1.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez1.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez2.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez2.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    // Without a flange the bottom is one run: the left corner curve, a straight
                    // line at y = 200 + mRTop to x = 170 + mPos2Offset, the right corner curve,
                    // then the right wall.
                    LineSegment line4 = new LineSegment();
                    line4.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    RightPathSegs1.Add(bez1);
                    RightPathSegs1.Add(line4);
                    RightPathSegs1.Add(bez2);
                    RightPathSegs1.Add(line3);
                }
                else if (slot.mFlange)
                {
                    //Curve Arcs
                    BezierSegment bez1 = new BezierSegment();
                    bez1.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez1.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez1.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    // With a flange the bottom splits into two figures. RightPath1 ends with a
                    // curve back up to (80 + mRTop, 200), and RightPath2 begins at (170 - mRTop,
                    // 200), leaving the stretch between them open where the T stub's flange lies.
                    // line4 steps from the corner end to x = 80 and has zero length when
                    // mPos1Offset is 0.
                    LineSegment line4 = new LineSegment();
                    line4.Point = new Point(80, 200 + slot.mRTop);

                    BezierSegment bez2 = new BezierSegment();
                    // bez2 rounds the inner corner at the flange's left tip, rising from y = 200 +
                    // mRTop to y = 200 at x = 80 + mRTop.
                    bez2.Point1 = new Point(80, 200 + slot.mRTop);
                    bez2.Point2 = new Point(80 + slot.mRTop, 200 + slot.mRTop);
                    bez2.Point3 = new Point(80 + slot.mRTop, 200);

                    // bez3 mirrors bez2 at the flange's right tip. It has to be the first segment
                    // of RightPathSegs2, because RightPath2 starts at its first point.
                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(170 - slot.mRTop, 200);
                    bez3.Point2 = new Point(170 - slot.mRTop, 200 + slot.mRTop);
                    bez3.Point3 = new Point(170, 200 + slot.mRTop);

                    LineSegment line5 = new LineSegment();
                    // line5 ends where bez3 ends and so draws nothing; line6 carries the bottom
                    // out to 170 + mPos2Offset.
                    line5.Point = new Point(170, 200 + slot.mRTop);

                    LineSegment line6 = new LineSegment();
                    line6.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez4.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez4.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    RightPathSegs1.Add(bez1);
                    RightPathSegs1.Add(line4);   //One side of the flange
                    RightPathSegs1.Add(bez2);

                    RightPathSegs2.Add(bez3);
                    RightPathSegs2.Add(line5);   //Other side of the flange
                    RightPathSegs2.Add(line6);
                    RightPathSegs2.Add(bez4);
                    RightPathSegs2.Add(line3);
                }
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && slot.mPos1Conn && !slot.mPos2Conn)
            {
                // There is a top radius and side 1 is connected. Above y = 190 - mRTop the left
                // part of the slot is cut off by a horizontal edge from the web at x = 120 to the
                // left corner, and RightPath1 starts on that web edge instead of at the left
                // wall's foot.
                RightPath1.StartPoint = new Point(120, 190 - slot.mRTop);
                RightPath2.StartPoint = new Point(170 - slot.mRTop, 200);

                // The side-1 highlight runs from (120,0) to (120, 190 - mRTop) and so ends where
                // the outline begins.
                RightPath5.StartPoint = new Point(120, 0);
                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(120, 190 - slot.mRTop);
                vline1.IsStroked = true;

                // topLeftEndLine runs from the web to x = 80 - mPos1Offset at y = 190 - mRTop,
                // where the upper left corner curve starts.
                LineSegment topLeftEndLine = new LineSegment();
                topLeftEndLine.Point = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);

                if (!slot.mFlange) 
                {
                    // bez1 turns from that edge down to the left wall at x = 80 - mRTop -
                    // mPos1Offset, y = 190. With mRTop = 15 and mPos1Offset = 10 it goes from
                    // (70,175) to (55,190).
                    BezierSegment bez1 = new BezierSegment();
                    bez1.Point1 = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);
                    bez1.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop);
                    bez1.Point3 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190);

                    // A 10-unit straight wall links the upper corner at y = 190 to the lower
                    // corner curve that starts at y = 200.
                    LineSegment line2 = new LineSegment();
                    line2.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez2.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez2.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez3.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez3.Point3 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200);

                    // line3 is added after bez2. It joins the lower left corner's end to the start
                    // of the right corner along y = 200 + mRTop.
                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    LineSegment line4 = new LineSegment();
                    line4.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 0);

                    // Only the right base-line end is checked, because in this case the left wall
                    // stops at y = 190 and never reaches y = 0.
                    if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                    {
                        C_line2.Point = new Point(170 + slot.mRTop + slot.mPos2Offset + 20, 0);
                    }

                    RightPathSegs5.Add(vline1);
                    RightPathSegs1.Add(topLeftEndLine);

                    RightPathSegs1.Add(bez1);
                    RightPathSegs1.Add(line2);
                    RightPathSegs1.Add(bez2);

                    RightPathSegs1.Add(line3);
                    RightPathSegs1.Add(bez3);
                    RightPathSegs1.Add(line4);
                }
                else if (slot.mFlange)
                {
                    BezierSegment bez1 = new BezierSegment();
                    bez1.Point1 = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);
                    bez1.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop);
                    bez1.Point3 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190);

                    LineSegment line2 = new LineSegment();
                    line2.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez2.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez2.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(80, 200 + slot.mRTop);

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(80, 200 + slot.mRTop);
                    bez3.Point2 = new Point(80 + slot.mRTop, 200 + slot.mRTop);
                    bez3.Point3 = new Point(80 + slot.mRTop, 200);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(170 - slot.mRTop, 200);
                    bez4.Point2 = new Point(170 - slot.mRTop, 200 + slot.mRTop);
                    bez4.Point3 = new Point(170, 200 + slot.mRTop);

                    LineSegment line4 = new LineSegment();
                    line4.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez5 = new BezierSegment();
                    bez5.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez5.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez5.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    LineSegment line5 = new LineSegment();
                    line5.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 0);

                    if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                    {
                        C_line2.Point = new Point(170 + slot.mRTop + slot.mPos2Offset + 20, 0);
                    }

                    RightPathSegs5.Add(vline1);
                    RightPathSegs1.Add(topLeftEndLine);
                    RightPathSegs1.Add(bez1);
                    RightPathSegs1.Add(line2);
                    RightPathSegs1.Add(bez2);
                    RightPathSegs1.Add(line3);
                    RightPathSegs1.Add(bez3);
                    RightPathSegs2.Add(bez4);
                    RightPathSegs2.Add(line4);
                    RightPathSegs2.Add(bez5);
                    RightPathSegs2.Add(line5);
                } 
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && !slot.mPos1Conn && slot.mPos2Conn)
            {
                RightPath1.StartPoint = new Point(80 - slot.mPos1Offset - slot.mRTop, 0);
                // RightPath7 starts at (130,0) and vline1 ends at (130, 190 - mRTop), so the
                // side-2 highlight meets the point where the outline finishes.
                RightPath7.StartPoint = new Point(130, 0);
                RightPath2.StartPoint = new Point(170 - slot.mRTop, 200);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(130, 190 - slot.mRTop);
                vline1.IsStroked = true;

                if (!slot.mFlange)
                {
                    LineSegment topLeftEndLine1 = new LineSegment();
                    topLeftEndLine1.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 0);

                    LineSegment line2 = new LineSegment();
                    line2.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);

                    BezierSegment bez1 = new BezierSegment();
                    bez1.Point1 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);
                    bez1.Point2 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200 + slot.mRTop);
                    bez1.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment line1 = new LineSegment();
                    // line1 moves from the corner end to x = 80 on the same y and has zero length
                    // when mPos1Offset is 0; line3 then carries the bottom to 170 + mPos2Offset.
                    line1.Point = new Point(80, 200 + slot.mRTop);

                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez2.Point2 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200 + slot.mRTop);
                    bez2.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    // line2_1 climbs the right wall from y 200 to 190, and bez3 turns the upper
                    // right corner back toward the web, ending at (170 + mPos2Offset, 190 -
                    // mRTop).
                    LineSegment line2_1 = new LineSegment();
                    line2_1.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 190);

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);
                    bez3.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190 - slot.mRTop);
                    bez3.Point3 = new Point(170 + slot.mPos2Offset, 190 - slot.mRTop);

                    // vline2_1 closes the outline against the web's right edge at (130, 190 -
                    // mRTop), the same point where the highlight ends.
                    LineSegment vline2_1 = new LineSegment();
                    vline2_1.Point = new Point(130, 190 - slot.mRTop);

                    // Only the left base-line end is checked, because the right wall stops at y =
                    // 190 and never reaches y = 0.
                    if ((80 - slot.mPos1Offset - slot.mRTop) < _bottomLeftLineSegXDefault)
                    {
                        C_line1.Point = new Point(80 - slot.mPos1Offset - slot.mRTop - 20, 0);
                    }

                    RightPathSegs6.Add(vline1);

                    RightPathSegs1.Add(topLeftEndLine1);
                    RightPathSegs1.Add(line2);
                    RightPathSegs1.Add(bez1);
                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(line3);
                    RightPathSegs1.Add(bez2);
                    RightPathSegs1.Add(line2_1);
                    RightPathSegs1.Add(bez3);
                    RightPathSegs1.Add(vline2_1);
                }
                else if (slot.mFlange)
                {
                    LineSegment topLeftEndLine1 = new LineSegment();
                    topLeftEndLine1.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 0);

                    LineSegment line2 = new LineSegment();
                    line2.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);

                    BezierSegment bez1 = new BezierSegment();
                    bez1.Point1 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);
                    bez1.Point2 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200 + slot.mRTop);
                    bez1.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment line1 = new LineSegment();
                    line1.Point = new Point(80, 200 + slot.mRTop);

                    BezierSegment bez1_1 = new BezierSegment();
                    bez1_1.Point1 = new Point(80, 200 + slot.mRTop);
                    bez1_1.Point2 = new Point(80 + slot.mRTop, 200 + slot.mRTop);
                    bez1_1.Point3 = new Point(80 + slot.mRTop, 200);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(170 - slot.mRTop, 200);
                    bez2.Point2 = new Point(170 - slot.mRTop, 200 + slot.mRTop);
                    bez2.Point3 = new Point(170, 200 + slot.mRTop);

                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez3.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez3.Point3 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200);

                    LineSegment line2_1 = new LineSegment();
                    line2_1.Point = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);
                    bez4.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190 - slot.mRTop);
                    bez4.Point3 = new Point(170 + slot.mPos2Offset, 190 - slot.mRTop);

                    LineSegment vline2_1 = new LineSegment();
                    vline2_1.Point = new Point(130, 190 - slot.mRTop);

                    if ((80 - slot.mPos1Offset - slot.mRTop) < _bottomLeftLineSegXDefault)
                    {
                        C_line1.Point = new Point(80 - slot.mPos1Offset - slot.mRTop - 20, 0);
                    }

                    RightPathSegs6.Add(vline1);

                    RightPathSegs1.Add(topLeftEndLine1);
                    RightPathSegs1.Add(line2);
                    RightPathSegs1.Add(bez1);
                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(bez1_1);

                    RightPathSegs2.Add(bez2);
                    RightPathSegs2.Add(line3);
                    RightPathSegs2.Add(bez3);
                    RightPathSegs2.Add(line2_1);
                    RightPathSegs2.Add(bez4);
                    RightPathSegs2.Add(vline2_1);
                }
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && slot.mPos1Conn && slot.mPos2Conn)
            {
                // There is a top radius and both sides are connected. Both the left and right
                // parts are cut at y = 190 - mRTop, so the outline runs from the web's left edge
                // around the bottom to its right edge and never touches y = 0. That is why neither
                // base-line end is widened in this branch.
                RightPath1.StartPoint = new Point(120, 190 - slot.mRTop);
                RightPath2.StartPoint = new Point(170 - slot.mRTop, 200);

                RightPath5.StartPoint = new Point(120, 0);
                RightPath7.StartPoint = new Point(130, 0);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(120, 190 - slot.mRTop);
                vline1.IsStroked = true;

                LineSegment vline2 = new LineSegment();
                vline2.Point = new Point(130, 190 - slot.mRTop);
                vline2.IsStroked = true;

                // line2_1 goes to RightPath1's own start point and draws nothing; line2_2 is the
                // horizontal edge out to the left corner.
                LineSegment line2_1 = new LineSegment();
                line2_1.Point = new Point(120, 190 - slot.mRTop);

                LineSegment line2_2 = new LineSegment();
                line2_2.Point = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);

                if (!slot.mFlange)
                {
                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);
                    bez3.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop);
                    bez3.Point3 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190);

                    LineSegment line1 = new LineSegment();
                    line1.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez4.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez4.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    BezierSegment bez5 = new BezierSegment();
                    bez5.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez5.Point2 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200 + slot.mRTop);
                    bez5.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    LineSegment line1_1 = new LineSegment();
                    line1_1.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 190);

                    BezierSegment bez6 = new BezierSegment();
                    bez6.Point1 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);
                    bez6.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190 - slot.mRTop);
                    bez6.Point3 = new Point(170 + slot.mPos2Offset, 190 - slot.mRTop);

                    // vline1_1 and vline1_2 both lie on y = 200 + mRTop. The first runs from the
                    // left corner's end to x = 120 - mPos1Offset, and the second continues to 170
                    // + mPos2Offset, so the straight bottom is drawn in two collinear pieces.
                    LineSegment vline1_1 = new LineSegment();
                    vline1_1.Point = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment vline1_2 = new LineSegment();
                    vline1_2.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    LineSegment vline1_3 = new LineSegment();
                    vline1_3.Point = new Point(130, 190 - slot.mRTop);



                    RightPathSegs5.Add(vline1);
                    RightPathSegs6.Add(vline2);

                    RightPathSegs1.Add(line2_1);
                    RightPathSegs1.Add(line2_2);
                    RightPathSegs1.Add(bez3);
                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(bez4);

                    RightPathSegs1.Add(vline1_1);
                    RightPathSegs1.Add(vline1_2);

                    RightPathSegs1.Add(bez5);
                    RightPathSegs1.Add(line1_1);
                    RightPathSegs1.Add(bez6);
                    RightPathSegs1.Add(vline1_3);
                }
                else if (slot.mFlange)
                {
                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);
                    bez3.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop);
                    bez3.Point3 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190);

                    LineSegment line1 = new LineSegment();
                    line1.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez4.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez4.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment line1_1 = new LineSegment();
                    line1_1.Point = new Point(80, 200 + slot.mRTop);

                    BezierSegment bez5 = new BezierSegment();
                    bez5.Point1 = new Point(80, 200 + slot.mRTop);
                    bez5.Point2 = new Point(80 + slot.mRTop, 200 + slot.mRTop);
                    bez5.Point3 = new Point(80 + slot.mRTop, 200);

                    BezierSegment bez6 = new BezierSegment();
                    bez6.Point1 = new Point(170 - slot.mRTop, 200);
                    bez6.Point2 = new Point(170 - slot.mRTop, 200 + slot.mRTop);
                    bez6.Point3 = new Point(170, 200 + slot.mRTop);

                    LineSegment line1_2 = new LineSegment();
                    line1_2.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez7 = new BezierSegment();
                    bez7.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez7.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez7.Point3 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200);

                    LineSegment line1_3 = new LineSegment();
                    line1_3.Point = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);

                    BezierSegment bez8 = new BezierSegment();
                    bez8.Point1 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);
                    bez8.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190 - slot.mRTop);
                    bez8.Point3 = new Point(170 + slot.mPos2Offset, 190 - slot.mRTop);

                    LineSegment vline2_3 = new LineSegment();
                    vline2_3.Point = new Point(130, 190 - slot.mRTop);

                    RightPathSegs5.Add(vline1);
                    RightPathSegs6.Add(vline2);

                    RightPathSegs1.Add(line2_1);
                    RightPathSegs1.Add(line2_2);
                    RightPathSegs1.Add(bez3);
                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(bez4);
                    RightPathSegs1.Add(line1_1);
                    RightPathSegs1.Add(bez5);

                    RightPathSegs2.Add(bez6);
                    RightPathSegs2.Add(line1_2);
                    RightPathSegs2.Add(bez7);
                    RightPathSegs2.Add(line1_3);
                    RightPathSegs2.Add(bez8);
                    RightPathSegs2.Add(vline2_3);

                }
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && !slot.mPos1Conn && !slot.mPos2Conn)
            {
                // There is only a bottom radius and no connection. The walls are straight and
                // widened by the offsets, and no curve is drawn. RightPath3 and RightPath4 get
                // start points but no segments. RightPath1 keeps its default start (0,0), so the
                // outline's first segment runs along y = 0 to the left wall.
                RightPath3.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                RightPath4.StartPoint = new Point(130 + slot.mPos2Offset, 0);

                LineSegment leftLine1 = new LineSegment();
                leftLine1.Point = new Point(80 - slot.mPos1Offset, 0);
                leftLine1.IsStroked = true;

                LineSegment leftLine2 = new LineSegment();
                leftLine2.Point = new Point(80 - slot.mPos1Offset, 200);
                leftLine2.IsStroked = true;

                LineSegment rightLin2 = new LineSegment();
                rightLin2.Point = new Point(170 + slot.mPos2Offset, 200);
                rightLin2.IsStroked = true;

                LineSegment rightLin1 = new LineSegment();
                rightLin1.Point = new Point(170 + slot.mPos2Offset, 0);
                rightLin1.IsStroked = true;

                if ((80 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mPos1Offset - 20, 0);
                }
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    C_line2.Point = new Point(170 + slot.mPos2Offset + 20, 0);
                }

                // The four segments go up the left wall, across y = 200 and down the right wall,
                // in that order.
                RightPathSegs1.Add(leftLine1);
                RightPathSegs1.Add(leftLine2);
                RightPathSegs1.Add(rightLin2);
                RightPathSegs1.Add(rightLin1);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && slot.mPos1Conn && !slot.mPos2Conn)
            {
                // There is a bottom radius and side 1 is connected. The walls are the same as in
                // the unconnected case, and a side-1 highlight runs up x = 120 starting at y =
                // mRBot rather than at 0. As above, RightPath1 starts at its default (0,0).
                RightPath3.StartPoint = new Point(80 - slot.mPos1Offset, 0);
                RightPath4.StartPoint = new Point(170 + slot.mPos2Offset, 0);

                LineSegment leftLine1 = new LineSegment();
                leftLine1.Point = new Point(80 - slot.mPos1Offset, 0);
                leftLine1.IsStroked = true;

                LineSegment leftLine2 = new LineSegment();
                leftLine2.Point = new Point(80 - slot.mPos1Offset, 200);
                leftLine2.IsStroked = true;

                LineSegment rightLine2 = new LineSegment();
                rightLine2.Point = new Point(170 + slot.mPos2Offset, 200);
                rightLine2.IsStroked = true;

                LineSegment rightLine1 = new LineSegment();
                rightLine1.Point = new Point(170 + slot.mPos2Offset, 0);
                rightLine1.IsStroked = true;

                if ((80 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mPos1Offset - 20, 0);
                }
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    C_line2.Point = new Point(170 + slot.mPos2Offset + 20, 0);
                }

                // RightPath5 starts at (120, mRBot) and vline1 ends at that same point, so only
                // vline2, up to y = 190, is visible.
                RightPath5.StartPoint = new Point(120, slot.mRBot);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(120, slot.mRBot);
                vline1.IsStroked = true;

                LineSegment vline2 = new LineSegment();
                vline2.Point = new Point(120, 190);
                vline2.IsStroked = true;

                RightPathSegs1.Add(leftLine1);
                RightPathSegs1.Add(leftLine2);
                RightPathSegs1.Add(rightLine2);
                RightPathSegs1.Add(rightLine1);

                RightPathSegs5.Add(vline1);
                RightPathSegs5.Add(vline2);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && !slot.mPos1Conn && slot.mPos2Conn)
            {
                // There is a bottom radius and side 2 is connected. This mirrors the previous
                // case: the highlight runs on x = 130 from y = mRBot to 190 through RightPath7 and
                // RightPathSegs6.
                RightPath3.StartPoint = new Point(80 - slot.mPos1Offset, 0);
                RightPath4.StartPoint = new Point(170 + slot.mPos2Offset, 0);

                LineSegment leftLine1 = new LineSegment();
                leftLine1.Point = new Point(80 - slot.mPos1Offset, 0);
                leftLine1.IsStroked = true;

                LineSegment leftLine2 = new LineSegment();
                leftLine2.Point = new Point(80 - slot.mPos1Offset, 200);
                leftLine2.IsStroked = true;

                LineSegment rightLine2 = new LineSegment();
                rightLine2.Point = new Point(170 + slot.mPos2Offset, 200);
                rightLine2.IsStroked = true;

                LineSegment rightLine1 = new LineSegment();
                rightLine1.Point = new Point(170 + slot.mPos2Offset, 0);
                rightLine1.IsStroked = true;

                if ((80 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mPos1Offset - 20, 0);
                }
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    C_line2.Point = new Point(170 + slot.mPos2Offset + 20, 0);
                }

                RightPath7.StartPoint = new Point(130, slot.mRBot);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(130, slot.mRBot);
                vline1.IsStroked = true;

                LineSegment vline2 = new LineSegment();
                vline2.Point = new Point(130, 190);
                vline2.IsStroked = true;

                RightPathSegs1.Add(leftLine1);
                RightPathSegs1.Add(leftLine2);
                RightPathSegs1.Add(rightLine2);
                RightPathSegs1.Add(rightLine1);

                RightPathSegs6.Add(vline1);
                RightPathSegs6.Add(vline2);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && slot.mPos1Conn && slot.mPos2Conn)
            {
                // Both sides are connected with a bottom radius. Highlights run on x 120 and 130,
                // each from y = mRBot to 190, and the walls sit at the widened positions.
                RightPath3.StartPoint = new Point(80 - slot.mPos1Offset, 0);
                RightPath4.StartPoint = new Point(130 + slot.mPos2Offset, 0);

                LineSegment leftLine1 = new LineSegment();
                leftLine1.Point = new Point(80 - slot.mPos1Offset, 0);
                leftLine1.IsStroked = true;

                LineSegment leftLine2 = new LineSegment();
                leftLine2.Point = new Point(80 - slot.mPos1Offset, 200);
                leftLine2.IsStroked = true;

                LineSegment rightLine2 = new LineSegment();
                rightLine2.Point = new Point(170 + slot.mPos2Offset, 200);
                rightLine2.IsStroked = true;

                LineSegment rightLine1 = new LineSegment();
                rightLine1.Point = new Point(170 + slot.mPos2Offset, 0);
                rightLine1.IsStroked = true;

                if ((80 - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mPos1Offset - 20, 0);
                }
                if ((170 + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    C_line2.Point = new Point(170 + slot.mPos2Offset + 20, 0);
                }

                // Both highlight figures start at height mRBot. Each first segment returns to that
                // start, and each second segment climbs to 190.
                RightPath5.StartPoint = new Point(120, slot.mRBot);
                RightPath7.StartPoint = new Point(130, slot.mRBot);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(120, slot.mRBot);
                vline1.IsStroked = true;

                LineSegment vline2 = new LineSegment();
                vline2.Point = new Point(120, 190);
                vline2.IsStroked = true;

                LineSegment vline3 = new LineSegment();
                vline3.Point = new Point(130, slot.mRBot);
                vline3.IsStroked = true;

                LineSegment vline4 = new LineSegment();
                vline4.Point = new Point(130, 190);
                vline4.IsStroked = true;

                RightPathSegs1.Add(leftLine1);
                RightPathSegs1.Add(leftLine2);
                RightPathSegs1.Add(rightLine2);
                RightPathSegs1.Add(rightLine1);

                RightPathSegs5.Add(vline1);
                RightPathSegs5.Add(vline2);

                RightPathSegs6.Add(vline3);
                RightPathSegs6.Add(vline4);
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && slot.mPos1Conn && !slot.mPos2Conn)
            {
                // Both radii are set and side 1 is connected. The top outline is the same as the
                // top-radius side-1 case. In addition, a bottom fillet in RightPath3 rises from
                // the base line at x = 120 - mRBot to the web at (120, mRBot), where the highlight
                // begins.
                RightPath1.StartPoint = new Point(120, 190 - slot.mRTop);
                RightPath3.StartPoint = new Point(120 - slot.mRBot, 0);
                RightPath2.StartPoint = new Point(170 - slot.mRTop, 200);
                RightPath5.StartPoint = new Point(120, slot.mRBot);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(120, 190 - slot.mRTop);
                vline1.IsStroked = true;

                LineSegment topLeftEndLine = new LineSegment();
                topLeftEndLine.Point = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);

                BezierSegment bez1 = new BezierSegment();
                // bez1 begins at RightPath3's start point. With mRBot = 20 it runs from (100,0) to
                // (120,20), bowing toward (100,20).
                bez1.Point1 = new Point(120 - slot.mRBot, 0);
                bez1.Point2 = new Point(120 - slot.mRBot, slot.mRBot);
                bez1.Point3 = new Point(120, slot.mRBot);

                // The left base-line end follows the fillet's foot, which is the only left-side
                // point that reaches y = 0 in this case.
                if ((120 - slot.mRBot) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(120 - slot.mRBot - 20, 0);
                }

                if (!slot.mFlange)
                {
                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);
                    bez2.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop);
                    bez2.Point3 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190);

                    LineSegment line2 = new LineSegment();
                    line2.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez3.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez3.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez4.Point2 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200 + slot.mRTop);
                    bez4.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 0);

                    LineSegment vline3 = new LineSegment();
                    vline3.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                    {
                        C_line2.Point = new Point(170 + slot.mRTop + slot.mPos2Offset + 20, 0);
                    }

                    // The fillet goes into RightPathSegs3 rather than RightPathSegs1, so it stays
                    // a figure of its own within the profile geometry.
                    RightPathSegs5.Add(vline1);
                    RightPathSegs1.Add(topLeftEndLine);
                    RightPathSegs3.Add(bez1);

                    RightPathSegs1.Add(bez2);
                    RightPathSegs1.Add(line2);
                    RightPathSegs1.Add(bez3);

                    RightPathSegs1.Add(vline3);
                    RightPathSegs1.Add(bez4);
                    RightPathSegs1.Add(line3);
                }
                else if (slot.mFlange)
                {
                    // In the flanged variant, the left half ends at (80 + mRTop, 200), and
                    // RightPath2 carries the right inner corner, the bottom, the right corner and
                    // the right wall down to y = 0.
                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);
                    bez2.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop);
                    bez2.Point3 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190);

                    LineSegment line2_1 = new LineSegment();
                    line2_1.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);

                    BezierSegment bez2_1 = new BezierSegment();
                    bez2_1.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez2_1.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez2_1.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(80, 200 + slot.mRTop);

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(80, 200 + slot.mRTop);
                    bez3.Point2 = new Point(80 + slot.mRTop, 200 + slot.mRTop);
                    bez3.Point3 = new Point(80 + slot.mRTop, 200);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(170 - slot.mRTop, 200);
                    bez4.Point2 = new Point(170 - slot.mRTop, 200 + slot.mRTop);
                    bez4.Point3 = new Point(170, 200 + slot.mRTop);

                    LineSegment line4 = new LineSegment();
                    line4.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez5 = new BezierSegment();
                    bez5.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez5.Point2 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200 + slot.mRTop);
                    bez5.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    LineSegment line5 = new LineSegment();
                    line5.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 0);

                    if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                    {
                        C_line2.Point = new Point(170 + slot.mRTop + slot.mPos2Offset + 20, 0);
                    }

                    RightPathSegs5.Add(vline1);
                    RightPathSegs1.Add(topLeftEndLine);
                    RightPathSegs3.Add(bez1);

                    RightPathSegs1.Add(bez2);
                    RightPathSegs1.Add(line2_1);
                    RightPathSegs1.Add(bez2_1);
                    RightPathSegs1.Add(line3);
                    RightPathSegs1.Add(bez3);

                    RightPathSegs2.Add(bez4);
                    RightPathSegs2.Add(line4);
                    RightPathSegs2.Add(bez5);
                    RightPathSegs2.Add(line5);
                }
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && !slot.mPos1Conn && slot.mPos2Conn)
            {
                // Both radii are set and side 2 is connected. This mirrors the side-1 case: the
                // bottom fillet in RightPath3 starts on the web's right edge at (130, mRBot) and
                // curves down to (130 + mRBot, 0).
                RightPath1.StartPoint = new Point(80 - slot.mPos1Offset - slot.mRTop, 0);
                RightPath3.StartPoint = new Point(130, slot.mRBot);
                RightPath2.StartPoint = new Point(170 - slot.mRTop, 200);
                // RightPath7 starts at (130, mRBot) and vline1 ends at (130, 190 - mRTop), so the
                // side-2 highlight spans from the fillet's top to the point where the outline
                // meets the web.
                RightPath7.StartPoint = new Point(130, slot.mRBot);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(130, 190 - slot.mRTop);
                vline1.IsStroked = true;

                BezierSegment bez1 = new BezierSegment();
                bez1.Point1 = new Point(130, slot.mRBot);
                bez1.Point2 = new Point(130 + slot.mRBot, slot.mRBot);
                bez1.Point3 = new Point(130 + slot.mRBot, 0);

                // Only the left base-line end is checked here; the left wall reaches y = 0 at x =
                // 80 - mPos1Offset - mRTop.
                if ((80 - slot.mPos1Offset - slot.mRTop) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mPos1Offset - slot.mRTop - 20, 0);
                }

                if (!slot.mFlange)
                {
                    LineSegment topLeftEndLine1 = new LineSegment();
                    topLeftEndLine1.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 0);

                    LineSegment line2 = new LineSegment();
                    line2.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);
                    bez2.Point2 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200 + slot.mRTop);
                    bez2.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment line1 = new LineSegment();
                    line1.Point = new Point(80, 200 + slot.mRTop);

                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez3.Point2 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200 + slot.mRTop);
                    bez3.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    LineSegment line2_1 = new LineSegment();
                    line2_1.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 190);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);
                    bez4.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190 - slot.mRTop);
                    bez4.Point3 = new Point(170 + slot.mPos2Offset, 190 - slot.mRTop);

                    LineSegment vline2_1 = new LineSegment();
                    vline2_1.Point = new Point(130, 190 - slot.mRTop);

                    RightPathSegs6.Add(vline1);
                    RightPathSegs3.Add(bez1);

                    // The outline runs from the foot of the left wall around both lower corners
                    // and the upper right corner to the web, in drawing order.
                    RightPathSegs1.Add(topLeftEndLine1);
                    RightPathSegs1.Add(line2);
                    RightPathSegs1.Add(bez2);
                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(line3);
                    RightPathSegs1.Add(bez3);
                    RightPathSegs1.Add(line2_1);
                    RightPathSegs1.Add(bez4);
                    RightPathSegs1.Add(vline2_1);

                }
                else if (slot.mFlange)
                {
                    // In the flanged variant, RightPath1 ends at (80 + mRTop, 200) after bez2_1,
                    // and RightPath2 starts at (170 - mRTop, 200) and ends on the web at (130, 190
                    // - mRTop).
                    LineSegment topLeftEndLine1 = new LineSegment();
                    topLeftEndLine1.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 0);

                    LineSegment line2 = new LineSegment();
                    line2.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);
                    bez2.Point2 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200 + slot.mRTop);
                    bez2.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment line1 = new LineSegment();
                    line1.Point = new Point(80, 200 + slot.mRTop);

                    BezierSegment bez2_1 = new BezierSegment();
                    bez2_1.Point1 = new Point(80, 200 + slot.mRTop);
                    bez2_1.Point2 = new Point(80 + slot.mRTop, 200 + slot.mRTop);
                    bez2_1.Point3 = new Point(80 + slot.mRTop, 200);

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(170 - slot.mRTop, 200);
                    bez3.Point2 = new Point(170 - slot.mRTop, 200 + slot.mRTop);
                    bez3.Point3 = new Point(170, 200 + slot.mRTop);

                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez4.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez4.Point3 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200);

                    LineSegment line2_1 = new LineSegment();
                    line2_1.Point = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);

                    BezierSegment bez5 = new BezierSegment();
                    bez5.Point1 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);
                    bez5.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190 - slot.mRTop);
                    bez5.Point3 = new Point(170 + slot.mPos2Offset, 190 - slot.mRTop);

                    LineSegment vline2_1 = new LineSegment();
                    vline2_1.Point = new Point(130, 190 - slot.mRTop);

                    RightPathSegs6.Add(vline1);
                    RightPathSegs3.Add(bez1);

                    RightPathSegs1.Add(topLeftEndLine1);
                    RightPathSegs1.Add(line2);
                    RightPathSegs1.Add(bez2);
                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(bez2_1);

                    RightPathSegs2.Add(bez3);
                    RightPathSegs2.Add(line3);
                    RightPathSegs2.Add(bez4);
                    RightPathSegs2.Add(line2_1);
                    RightPathSegs2.Add(bez5);
                    RightPathSegs2.Add(vline2_1);
                }
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && slot.mPos1Conn && slot.mPos2Conn)
            {

                // Both radii are set and both sides are connected. The top outline is the same as
                // the both-connected top-radius case. Fillets sit on both sides of the web:
                // RightPath3 from (120 - mRBot, 0) up to (120, mRBot), and RightPath4 from (130,
                // mRBot) down to (130 + mRBot, 0).
                RightPath1.StartPoint = new Point(120, 190 - slot.mRTop);
                RightPath2.StartPoint = new Point(170 - slot.mRTop, 200);

                RightPath5.StartPoint = new Point(120, slot.mRBot);
                RightPath7.StartPoint = new Point(130, slot.mRBot);
                // RightPath3 and RightPath4 start exactly at the first points of the fillet curves
                // built below, because each Bezier begins at its figure's current point.
                RightPath3.StartPoint = new Point(120 - slot.mRBot, 0);
                RightPath4.StartPoint = new Point(130, slot.mRBot);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(120, 190 - slot.mRTop);
                vline1.IsStroked = true;

                LineSegment vline2 = new LineSegment();
                vline2.Point = new Point(130, 190 - slot.mRTop);
                vline2.IsStroked = true;

                LineSegment line2_1 = new LineSegment();
                line2_1.Point = new Point(120, 190 - slot.mRTop);
              

                LineSegment line2_2 = new LineSegment();
                line2_2.Point = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);

                // The left base-line end follows the left fillet's foot and is checked before the
                // mFlange split. The right end, at 130 + mRBot, is checked inside each variant.
                if ((120 - slot.mRBot) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(120 - slot.mRBot - 20, 0);
                }

                if (!slot.mFlange)
                {
                    BezierSegment bez1 = new BezierSegment();
                    bez1.Point1 = new Point(120 - slot.mRBot, 0);
                    bez1.Point2 = new Point(120 - slot.mRBot, slot.mRBot);
                    bez1.Point3 = new Point(120, slot.mRBot);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(130, slot.mRBot);
                    bez2.Point2 = new Point(130 + slot.mRBot, slot.mRBot);
                    bez2.Point3 = new Point(130 + slot.mRBot, 0);

                    // With mRBot = 20 the right fillet foot is at x = 150. If that is beyond the
                    // default right x, the base line ends at x = 170.
                    if ((130 + slot.mRBot) > _bootomRightLineSegXDefault)
                    {
                        C_line2.Point = new Point(130 + slot.mRBot + 20, 0);
                    }

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);
                    bez3.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop);
                    bez3.Point3 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190);

                    LineSegment line1 = new LineSegment();
                    line1.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez4.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez4.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    BezierSegment bez5 = new BezierSegment();
                    bez5.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez5.Point2 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200 + slot.mRTop);
                    bez5.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    LineSegment line1_1 = new LineSegment();
                    line1_1.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 190);

                    BezierSegment bez6 = new BezierSegment();
                    bez6.Point1 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);
                    bez6.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190 - slot.mRTop);
                    bez6.Point3 = new Point(170 + slot.mPos2Offset, 190 - slot.mRTop);

                    LineSegment vline1_1 = new LineSegment();
                    vline1_1.Point = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment vline1_2 = new LineSegment();
                    vline1_2.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    LineSegment vline1_3 = new LineSegment();
                    vline1_3.Point = new Point(130, 190 - slot.mRTop);

                    // Highlights and fillets each sit in their own collections. The outline in
                    // RightPathSegs1 runs from (120, 190 - mRTop) around the bottom to (130, 190 -
                    // mRTop).
                    RightPathSegs5.Add(vline1);
                    RightPathSegs6.Add(vline2);

                    RightPathSegs3.Add(bez1);
                    RightPathSegs4.Add(bez2);

                    RightPathSegs1.Add(line2_1);
                    RightPathSegs1.Add(line2_2);
                    RightPathSegs1.Add(bez3);
                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(bez4);

                    RightPathSegs1.Add(vline1_1);
                    RightPathSegs1.Add(vline1_2);

                    RightPathSegs1.Add(bez5);
                    RightPathSegs1.Add(line1_1);
                    RightPathSegs1.Add(bez6);
                    RightPathSegs1.Add(vline1_3);


                }
                else if (slot.mFlange)
                {
                    // In the flanged variant, the left half ends at (80 + mRTop, 200) in
                    // RightPath1, and the right half from (170 - mRTop, 200) ends on the web in
                    // RightPath2. The fillets are the same as without a flange.
                    BezierSegment bez1 = new BezierSegment();
                    bez1.Point1 = new Point(120 - slot.mRBot, 0);
                    bez1.Point2 = new Point(120 - slot.mRBot, slot.mRBot);
                    bez1.Point3 = new Point(120, slot.mRBot);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(130, slot.mRBot);
                    bez2.Point2 = new Point(130 + slot.mRBot, slot.mRBot);
                    bez2.Point3 = new Point(130 + slot.mRBot, 0);

                    if ((130 + slot.mRBot) > _bootomRightLineSegXDefault)
                    {
                        C_line2.Point = new Point(130 + slot.mRBot + 20, 0);
                    }

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(80 - slot.mPos1Offset, 190 - slot.mRTop);
                    bez3.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190 - slot.mRTop);
                    bez3.Point3 = new Point(80 - slot.mRTop - slot.mPos1Offset, 190);

                    LineSegment line1 = new LineSegment();
                    line1.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez4.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez4.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment line1_1 = new LineSegment();
                    line1_1.Point = new Point(80, 200 + slot.mRTop);

                    BezierSegment bez5 = new BezierSegment();
                    bez5.Point1 = new Point(80, 200 + slot.mRTop);
                    bez5.Point2 = new Point(80 + slot.mRTop, 200 + slot.mRTop);
                    bez5.Point3 = new Point(80 + slot.mRTop, 200);

                    BezierSegment bez6 = new BezierSegment();
                    bez6.Point1 = new Point(170 - slot.mRTop, 200);
                    bez6.Point2 = new Point(170 - slot.mRTop, 200 + slot.mRTop);
                    bez6.Point3 = new Point(170, 200 + slot.mRTop);

                    LineSegment line1_2 = new LineSegment();
                    line1_2.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez7 = new BezierSegment();
                    bez7.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez7.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez7.Point3 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200);

                    LineSegment line1_3 = new LineSegment();
                    line1_3.Point = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);

                    BezierSegment bez8 = new BezierSegment();
                    bez8.Point1 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190);
                    bez8.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 190 - slot.mRTop);
                    bez8.Point3 = new Point(170 + slot.mPos2Offset, 190 - slot.mRTop);

                    LineSegment vline2_3 = new LineSegment();
                    vline2_3.Point = new Point(130, 190 - slot.mRTop);

                    RightPathSegs5.Add(vline1);
                    RightPathSegs6.Add(vline2);

                    RightPathSegs3.Add(bez1);
                    RightPathSegs4.Add(bez2);

                    RightPathSegs1.Add(line2_1);
                    RightPathSegs1.Add(line2_2);
                    RightPathSegs1.Add(bez3);
                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(bez4);
                    RightPathSegs1.Add(line1_1);
                    RightPathSegs1.Add(bez5);

                    RightPathSegs2.Add(bez6);
                    RightPathSegs2.Add(line1_2);
                    RightPathSegs2.Add(bez7);
                    RightPathSegs2.Add(line1_3);
                    RightPathSegs2.Add(bez8);
                    RightPathSegs2.Add(vline2_3);

                    
                }


            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && !slot.mPos1Conn && !slot.mPos2Conn)
            {

                // Both radii are set and neither side is connected. The outline is the same as the
                // unconnected top-radius-only case; mRBot plays no part in this branch, and both
                // base-line ends are checked against the widened walls.
                RightPath1.StartPoint = new Point(80 - slot.mPos1Offset - slot.mRTop, 0);
                RightPath2.StartPoint = new Point(170 - slot.mRTop, 200);

                LineSegment vline = new LineSegment();
                // vline is the right wall's descent to y = 0. It is the last segment of
                // RightPathSegs1 without a flange and of RightPathSegs2 with one.
                vline.Point = new Point(170 + slot.mRTop + slot.mPos2Offset, 0);


                if ((80 - slot.mPos1Offset - slot.mRTop) < _bottomLeftLineSegXDefault)
                {
                    C_line1.Point = new Point(80 - slot.mPos1Offset - slot.mRTop - 20, 0);
                }

                if ((170 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    C_line2.Point = new Point(170 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }


                // Without a flange, one figure runs from the left wall's foot around both lower
                // corners to the right wall's foot.
                if (!slot.mFlange)
                {
                    BezierSegment bez1 = new BezierSegment();
                    bez1.Point1 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);
                    bez1.Point2 = new Point(80 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop);
                    bez1.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez2.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez2.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    LineSegment line1 = new LineSegment();
                    line1.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 0);

                    LineSegment line2 = new LineSegment();
                    line2.Point = new Point(80 - slot.mRTop - slot.mPos1Offset, 200);

                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(line2);
                    RightPathSegs1.Add(bez1);
                    RightPathSegs1.Add(line3);
                    RightPathSegs1.Add(bez2);
                    RightPathSegs1.Add(vline);
                }
                else if (slot.mFlange)
                {
                    // With a flange, the outline splits like the other flanged variants. line4
                    // ends where bez3 ends and draws nothing, and line5 carries the bottom to 170
                    // + mPos2Offset.
                    LineSegment line1 = new LineSegment();
                    line1.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 0);

                    LineSegment line2 = new LineSegment();
                    line2.Point = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);

                    BezierSegment bez1 = new BezierSegment();
                    bez1.Point1 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200);
                    bez1.Point2 = new Point(80 - slot.mPos1Offset - slot.mRTop, 200 + slot.mRTop);
                    bez1.Point3 = new Point(80 - slot.mPos1Offset, 200 + slot.mRTop);

                    LineSegment line3 = new LineSegment();
                    line3.Point = new Point(80, 200 + slot.mRTop);

                    BezierSegment bez2 = new BezierSegment();
                    bez2.Point1 = new Point(80, 200 + slot.mRTop);
                    bez2.Point2 = new Point(80 + slot.mRTop, 200 + slot.mRTop);
                    bez2.Point3 = new Point(80 + slot.mRTop, 200);

                    BezierSegment bez3 = new BezierSegment();
                    bez3.Point1 = new Point(170 - slot.mRTop, 200);
                    bez3.Point2 = new Point(170 - slot.mRTop, 200 + slot.mRTop);
                    bez3.Point3 = new Point(170, 200 + slot.mRTop);

                    LineSegment line4 = new LineSegment();
                    line4.Point = new Point(170, 200 + slot.mRTop);

                    LineSegment line5 = new LineSegment();
                    line5.Point = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);

                    BezierSegment bez4 = new BezierSegment();
                    bez4.Point1 = new Point(170 + slot.mPos2Offset, 200 + slot.mRTop);
                    bez4.Point2 = new Point(170 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop);
                    bez4.Point3 = new Point(170 + slot.mRTop + slot.mPos2Offset, 200);

                    RightPathSegs1.Add(line1);
                    RightPathSegs1.Add(line2);
                    RightPathSegs1.Add(bez1);
                    RightPathSegs1.Add(line3);
                    RightPathSegs1.Add(bez2);

                    RightPathSegs2.Add(bez3);
                    RightPathSegs2.Add(line4);
                    RightPathSegs2.Add(line5);
                    RightPathSegs2.Add(bez4);
                    RightPathSegs2.Add(vline);
                }


            }      

            //Added for "Collar plates"
            if(slot.mPos1CollarPlate && slot.mPos2Conn && !slot.mPos2CollarPlate && !slot.mPos1Conn)
            {
                // Side 1 has a collar plate and side 2 is connected. This collar-plate chain runs
                // after the outline chain whatever outline branch ran. Here the shared Slot is
                // written to: its side-2 collar-plate flag is set false and its side-2 heights set
                // to 0, so the caller sees these values after the call.
                slot.mPos2CollarPlate = false;
                slot.mPos2HTop = 0;
                slot.mPos2HBot = 0;

                // RightPath9 starts at the rectangle's top corner on the web edge, and its first
                // segment, line2, returns to that point and draws nothing. RightPath5's start
                // replaces any start an outline branch gave it.
                RightPath9.StartPoint = new Point(120, 200 - slot.mPos1HTop);
                RightPath5.StartPoint = new Point(120, slot.mPos1HBot);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(120, slot.mPos1HBot);
                vline1.IsStroked = true;

                LineSegment line1 = new LineSegment();                
                line1.Point = new Point(120, 200 - slot.mPos1HTop);

                LineSegment line2 = new LineSegment();               
                line2.Point = new Point(120, 200 - slot.mPos1HTop);

                LineSegment line3 = new LineSegment();              
                // The rectangle reaches left from the web by 100 plus mPos1Offset. With
                // mPos1Offset = 10, mPos1HTop = 30 and mPos1HBot = 20, its corners are (120,170),
                // (10,170), (10,20) and (120,20).
                line3.Point = new Point(120 - slot.mPos1Offset - 100, 200 - slot.mPos1HTop);

                LineSegment line4 = new LineSegment();               
                line4.Point = new Point(120 - slot.mPos1Offset - 100, slot.mPos1HBot);

                LineSegment line5 = new LineSegment();             
                line5.Point = new Point(120, slot.mPos1HBot);

                // Clearing first makes the side-1 highlight exactly the span from y = mPos1HBot to
                // 200 - mPos1HTop on x = 120, matching the start point set above.
                RightPathSegs5.Clear();
                RightPathSegs5.Add(vline1);
                RightPathSegs5.Add(line1);

                RightPathSegs8.Add(line2);
                RightPathSegs8.Add(line3);
                RightPathSegs8.Add(line4);
                RightPathSegs8.Add(line5);
            }
            else if(slot.mPos2CollarPlate && slot.mPos1Conn && !slot.mPos1CollarPlate && !slot.mPos2Conn)
            {
                // Side 2 has a collar plate and side 1 is connected. The Slot's side-1
                // collar-plate flag is set false and its side-1 heights set to 0, and the side-2
                // highlight and rectangle are rebuilt at x = 130.
                slot.mPos1CollarPlate = false;
                slot.mPos1HTop = 0;
                slot.mPos1HBot = 0;
              
                RightPath7.StartPoint = new Point(130, slot.mPos2HBot);
                // RightPath9 holds the side-2 rectangle in this branch. Its start at 200 -
                // mPos2HTop sits 10 units beyond line3's end, so the figure opens with a 10-unit
                // step along x = 130.
                RightPath9.StartPoint = new Point(130, 200 - slot.mPos2HTop);

                LineSegment line1 = new LineSegment();
                // The highlight spans y = mPos2HBot to 200 - mPos2HTop - 10 in two collinear
                // pieces. With mPos2HBot = 20 and mPos2HTop = 30 it runs (130,20), (130,30),
                // (130,160).
                line1.Point = new Point(130, slot.mPos2HBot + 10);

                LineSegment line2 = new LineSegment();
                line2.Point = new Point(130, 200 - slot.mPos2HTop - 10);
               
                LineSegment line3 = new LineSegment();
                line3.Point = new Point(130, 200 - slot.mPos2HTop - 10);
               
                LineSegment line4 = new LineSegment();
                // The rectangle reaches right by 100 plus mPos2Offset, with its top at 200 -
                // mPos2HTop - 10 and its bottom at mPos2HBot. With mPos2Offset = 5 and the heights
                // above, its far corners are (235,160) and (235,20).
                line4.Point = new Point(130 + slot.mPos2Offset + 100, 200 - slot.mPos2HTop - 10);
               
                LineSegment line5 = new LineSegment();
                line5.Point = new Point(130 + slot.mPos2Offset + 100, slot.mPos2HBot);

                LineSegment line6 = new LineSegment();
                line6.Point = new Point(130, slot.mPos2HBot);

                // Clearing makes these two pieces the only segments of the x = 130 highlight in
                // RightPath7.
                RightPathSegs6.Clear();
                RightPathSegs6.Add(line1);
                RightPathSegs6.Add(line2);

                RightPathSegs8.Add(line3);
                RightPathSegs8.Add(line4);
                RightPathSegs8.Add(line5);
                RightPathSegs8.Add(line6);
            }
            else if(!slot.mPos1Conn && !slot.mPos2Conn && slot.mPos1CollarPlate && slot.mPos2CollarPlate)
            {
                // Both sides have collar plates and neither side is connected. Both highlights and
                // both rectangles are drawn and the Slot is not written to. Side 1 uses RightPath5
                // and RightPath9; side 2 uses RightPath7 and RightPath8.
                RightPath9.StartPoint = new Point(120, 200 - slot.mPos1HTop);
                RightPath5.StartPoint = new Point(120, slot.mPos1HBot);

                RightPath7.StartPoint = new Point(130, slot.mPos2HBot);
                RightPath8.StartPoint = new Point(130, 200 - slot.mPos2HTop);

                LineSegment line1 = new LineSegment();
                // line1 ends at RightPath7's start point, so only line2 draws the x = 130
                // highlight, up to 200 - mPos2HTop.
                line1.Point = new Point(130, slot.mPos2HBot);

                LineSegment line2 = new LineSegment();
                line2.Point = new Point(130, 200 - slot.mPos2HTop);

                LineSegment vline1 = new LineSegment();
                vline1.Point = new Point(120, slot.mPos1HBot);
                vline1.IsStroked = true;

                LineSegment line3 = new LineSegment();
                line3.Point = new Point(120, 200 - slot.mPos1HTop);

                // line3_1 repeats line3's end point, so the side-1 rectangle opens with a
                // zero-length segment at its own start.
                LineSegment line3_1 = new LineSegment();
                line3_1.Point = new Point(120, 200 - slot.mPos1HTop);

                LineSegment line4 = new LineSegment();
                line4.Point = new Point(120 - slot.mPos1Offset - 100, 200 - slot.mPos1HTop);

                LineSegment line5 = new LineSegment();
                line5.Point = new Point(120 - slot.mPos1Offset - 100, slot.mPos1HBot);

                LineSegment line6 = new LineSegment();
                line6.Point = new Point(120, slot.mPos1HBot);

                LineSegment line7 = new LineSegment();
                line7.Point = new Point(130, 200 - slot.mPos2HTop);

                LineSegment line8 = new LineSegment();
                // The side-2 rectangle mirrors side 1 to the right of the web. With mPos2Offset =
                // 5 it reaches x = 235.
                line8.Point = new Point(130 + slot.mPos2Offset + 100, 200 - slot.mPos2HTop);

                LineSegment line9 = new LineSegment();
                line9.Point = new Point(130 + slot.mPos2Offset + 100, slot.mPos2HBot);

                LineSegment line10 = new LineSegment();
                line10.Point = new Point(130, slot.mPos2HBot);

                RightPathSegs5.Clear();
                RightPathSegs5.Add(vline1);              
                RightPathSegs5.Add(line3);

                RightPathSegs6.Clear();
                RightPathSegs6.Add(line1);
                RightPathSegs6.Add(line2);

                RightPathSegs8.Add(line3_1);
                RightPathSegs8.Add(line4);
                RightPathSegs8.Add(line5);
                RightPathSegs8.Add(line6);

                // RightPathSegs7 feeds RightPath8, whose start (130, 200 - mPos2HTop) is the
                // rectangle's corner on the web.
                RightPathSegs7.Add(line7);
                RightPathSegs7.Add(line8);
                RightPathSegs7.Add(line9);
                RightPathSegs7.Add(line10);
            }
            else if(slot.mPos1Conn && slot.mPos2Conn && !slot.mPos1CollarPlate && !slot.mPos2CollarPlate)
            {
                // Both sides are connected and neither has a collar plate. Both sides'
                // collar-plate flags are set false and their heights 0 on the Slot, and nothing
                // extra is drawn. A flag combination matching none of the four collar-plate
                // branches leaves the Slot unchanged and the collar-plate figures empty.
                slot.mPos1CollarPlate = false;
                slot.mPos1HTop = 0;
                slot.mPos1HBot = 0;
                slot.mPos2CollarPlate = false;
                slot.mPos2HTop = 0;
                slot.mPos2HBot = 0;
            }

            // Segments are attached to figures only now, after both chains have run. If no outline
            // branch matched, for example with a negative mRTop, the outline figures stay empty
            // and only the base line, the T stub and any collar-plate figures draw.
            RightPath3.Segments = RightPathSegs3;
            RightPath4.Segments = RightPathSegs4;
            RightPath1.Segments = RightPathSegs1;
            RightPath2.Segments = RightPathSegs2;
            RightPath5.Segments = RightPathSegs5;
            // The mapping crosses here: RightPathSegs6 goes to RightPath7, RightPathSegs8 to
            // RightPath9, and RightPathSegs7 to RightPath8. Changing one side of a pair without
            // the other would draw a highlight or rectangle from the wrong figure.
            RightPath7.Segments = RightPathSegs6;
            RightPath9.Segments = RightPathSegs8;
            RightPath8.Segments = RightPathSegs7;

            // The base line is built from C_line1 and C_line2 only at this point, so any widening
            // a branch made is in effect. The figure runs from (20,0) to C_line1 and then on to
            // C_line2.
            PathSegmentCollection c_lineSegs = new PathSegmentCollection();
            c_lineSegs.Add(C_line1);
            c_lineSegs.Add(C_line2);

            RightPath10.Segments = c_lineSegs;

            // The T stub's eight segments are attached in walking order, from the web's left foot
            // around the flange to the web's right foot.
            PathSegmentCollection c_Line_s = new PathSegmentCollection();
            c_Line_s.Add(C_Line11);
            c_Line_s.Add(C_Line12);
            c_Line_s.Add(C_Line13);
            c_Line_s.Add(C_Line14);
            c_Line_s.Add(C_Line15);
            c_Line_s.Add(C_Line16);
            c_Line_s.Add(C_Line17);
            c_Line_s.Add(C_Line18);

            RightPath11.Segments = c_Line_s;

            //Order of PathFigureColletion is important. RightPath1 must be first as that contains default design 
            PathFigureCollection myPathFigureCollection = new PathFigureCollection();
            // Only the outline, fillet, base-line and stub figures go into the profile geometry.
            // The highlight and collar-plate figures form separate geometries so they can take
            // their own strokes.
            myPathFigureCollection.Add(RightPath1);
            myPathFigureCollection.Add(RightPath2);
            myPathFigureCollection.Add(RightPath3);
            myPathFigureCollection.Add(RightPath4);
            myPathFigureCollection.Add(RightPath10);
            myPathFigureCollection.Add(RightPath11);

            // The two highlight figures, x = 120 for side 1 and x = 130 for side 2, are grouped
            // for the blue highlight Path.
            PathFigureCollection myPathFigureCollection_Highlight = new PathFigureCollection();
            myPathFigureCollection_Highlight.Add(RightPath5);
            myPathFigureCollection_Highlight.Add(RightPath7);

            // Both collar-plate figures are grouped; in any branch except the one where both sides
            // have plates, at least one of them has no segments.
            PathFigureCollection myPathFigureCollection_CollarPlate = new PathFigureCollection();
            myPathFigureCollection_CollarPlate.Add(RightPath9);
            myPathFigureCollection_CollarPlate.Add(RightPath8);

            // Path Geometry consists of a collection of Path Figures
            PathGeometry myPathGeometry = new PathGeometry { Figures = myPathFigureCollection };
            // Each PathFigureCollection becomes its own PathGeometry, so the three drawings share
            // coordinates but not styling.
            PathGeometry myPathGeometry_Highlight = new PathGeometry { Figures = myPathFigureCollection_Highlight };
            PathGeometry myPathGeometry_CollarPlate = new PathGeometry { Figures = myPathFigureCollection_CollarPlate };

            // Draw a path shape using the Path Geometry
            _profilePath = new Path { Stroke = Brushes.Black, StrokeThickness = 0.7, Data = myPathGeometry, Fill = Brushes.Transparent };
            // A Transparent Fill instead of none makes the areas enclosed by the figures respond
            // to WPF hit testing. The highlight's 1.7 stroke draws heavier than the 0.7 outline.
            _higlightPaths = new Path { Stroke = Brushes.RoyalBlue, StrokeThickness = 1.7, Data = myPathGeometry_Highlight, Fill = Brushes.Transparent };
            // Collar plates use the same black 0.7 stroke as the outline. Each call replaces all
            // three field references with new Path objects, so Path instances obtained from an
            // earlier call are not updated.
            _collarPlatePaths = new Path { Stroke = Brushes.Black, StrokeThickness = 0.7, Data = myPathGeometry_CollarPlate, Fill = Brushes.Transparent };
        }
    }
}
