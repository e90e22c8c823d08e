/*
 * Builds the WPF geometry for one slot's HP profile drawing and stores it in three Path fields: a
 * thin black profile, a thicker RoyalBlue highlight and a thin black collar-plate outline.
 * DrawBeziersForHp first picks one profile case from mRTop, mRBot, mPos1Conn, mPos2Conn and
 * mFlange. It then picks a separate collar-plate case, and both fill shared segment collections
 * that are joined to their figures only at the end. Along the way it widens a bottom line past the
 * points it drew and writes zeroed collar-plate fields back into the slot. Coordinates are
 * literals such as x = 120, 130, 147 and y = 0, 200, shifted by the slot's values.
 */
using System.Windows.Media;
using System.Windows.Shapes;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Windows;

namespace GALDALOR.Nauticus.Libraries.Plugin.Utils
{
    internal partial class DrawProfileHelper : GALDALOR.Commons.ModelCore.Observable
    {
        #region Draw the Profile

        /// <summary>
        /// Rebuilds _profilePath, _higlightPaths and _collarPlatePaths from scratch on every call,
        /// reusing nothing from an earlier call. The slot itself is written to in two collar-plate
        /// cases and in the both-connected, no-plate case, so calling this changes the model as
        /// well as the picture. Every figure starts empty, and a figure left with only a start
        /// point and no segments draws nothing; that is how parts a case does not need disappear.
        /// </summary>
        public void DrawBeziersForHp(Slot slot)
        {
            // Create the Path to represent the Bezier curve
            PathFigure myPathFigure = new PathFigure();
            // Each PathFigure pairs with the PathSegmentCollection of the same stem. myPathFigure
            // carries the main outline, MirrorBot the highlight at x = 120, MirrorMirrorBot the
            // highlight at x = 130, and the two HpCollarPlate figures the plate rectangles. The
            // pairs are joined only near the end, so cases can add to and clear collections freely
            // until then.
            PathFigure myPathFigureMirror = new PathFigure();
            PathFigure myPathFigureBotLeft = new PathFigure();
            PathFigure myPathFigureBotRight = new PathFigure();
            PathFigure myPathFigureMirrorBot = new PathFigure();
            PathFigure myPathFigureMirrorMirrorBot = new PathFigure();
            PathFigure myPathFigureHpCollarPlate = new PathFigure();
            PathFigure myPathFigureMirrorHpCollarPlate = new PathFigure();
            // The eight segment collections start empty; each case below fills only the ones it
            // needs.
            PathSegmentCollection mySegments = new PathSegmentCollection();
            PathSegmentCollection myMirrorSegments = new PathSegmentCollection();
            PathSegmentCollection myBotLeftSegments = new PathSegmentCollection();
            PathSegmentCollection myBotRightSegments = new PathSegmentCollection();
            PathSegmentCollection myMirrorBotSegments = new PathSegmentCollection();
            PathSegmentCollection myMirrorMirrorBotSegments = new PathSegmentCollection();
            PathSegmentCollection myHpCollarPlateSegments = new PathSegmentCollection();
            PathSegmentCollection myMirrorHpCollarPlateSegments = new PathSegmentCollection();

            // Create the PathFigures for Bottom parts of profile
            PathFigure myPathFigureBottom = new PathFigure() { StartPoint = new Point(20, 0) };
            // The bottom line starts at (20, 0), runs to the left end, then to the right end. Both
            // ends begin at the class's default x values. A case moves an end only when its
            // drawing reaches beyond that default, and then places the end 20 past its outermost
            // point.
            LineSegment bottomLeftLineSeg = new LineSegment() { Point = new Point(_bottomLeftLineSegXDefault, 0) };
            LineSegment bottomRightLineSeg = new LineSegment() { Point = new Point(_bootomRightLineSegXDefault, 0) };

            // Fixed outline drawn on every call, whatever the slot holds: from (120, 0) up to
            // (120, 200), across to (140, 200), a curve to (135, 180), then to (130, 177) and
            // straight to (130, 0). The first line to (120, 0) has zero length because the figure
            // already starts there.
            PathFigure myPathFigureBezOut = new PathFigure() { StartPoint = new Point(120, 0) };
            LineSegment mline1 = new LineSegment() { Point = new Point(120, 0) };
            LineSegment mline2 = new LineSegment() { Point = new Point(120, 200) };
            LineSegment mline3 = new LineSegment() { Point = new Point(140, 200) };
            // mbezier2 leaves (140, 200) with control points (145, 200) and (155, 190) and ends at
            // (135, 180), which rounds the end of the fixed outline to the right of x = 140.
            BezierSegment mbezier2 = new BezierSegment() { Point1 = new Point(145, 200), Point2 = new Point(155, 190), Point3 = new Point(135, 180) };
            LineSegment mline4 = new LineSegment() { Point = new Point(130, 177) };
            LineSegment mline5 = new LineSegment() { Point = new Point(130, 0) };


            // Create default figure if when reopening the design, there is no top/bot radius and no offset and also no collar plate
            if (slot.mRTop == 0 && slot.mRBot == 0 && slot.mPos1Conn == false && slot.mPos2Conn == false)
            {
                // Case with no radii and no connections: a second outline from (140, 200) to (147,
                // 200) and then to (147, 0), closing the shape to the right of the fixed outline.
                // This if stands apart from the chain below, and no branch of that chain matches
                // the same values, so the two never both add segments. mFlange is not checked
                // here.
                myPathFigureMirror.StartPoint = new Point(140, 200);
                LineSegment mline8 = new LineSegment() { Point = new Point(140, 200) };
                LineSegment mline9 = new LineSegment() { Point = new Point(147, 200) };
                LineSegment mline10 = new LineSegment() { Point = new Point(147, 0) };

                myMirrorSegments.Add(mline8);
                myMirrorSegments.Add(mline9);
                myMirrorSegments.Add(mline10);
            }

            // Now do the Path based on top radius, bottom radius, and offset
            if (slot.mRTop == 0 && slot.mRBot == 0 && slot.mPos1Conn == true && slot.mPos2Conn == false)
            {
                // Case with no radii and only position 1 connected. The outline steps out by
                // mPos1Offset on the left and mPos2Offset on the right. With mPos1Offset = 10 and
                // mPos2Offset = 5 it runs (110,0), (110,200), (120,200), (147,200), (152,200),
                // (152,0); the first segment repeats the start point and has zero length. mFlange
                // is not checked in this case or the next.
                myPathFigure.StartPoint = new Point(120 - slot.mPos1Offset, 0);

                // myPathFigureMirror gets a start point but no segments in this case, so it draws
                // nothing. The blue highlight is the MirrorBot figure, a line at x = 120 from y =
                // 0 to y = 200.
                myPathFigureMirror.StartPoint = new Point(147, 200);
                myPathFigureMirrorBot.StartPoint = new Point(120, 0);

                LineSegment lineMirrorT = new LineSegment() { Point = new Point(120, 200) };
                lineMirrorT.IsStroked = true;

                LineSegment lineMirrorPos1T = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 0) };
                LineSegment lineMirrorPos1B = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200) };
                LineSegment lineMirrorPos1D = new LineSegment() { Point = new Point(120, 200) };
                LineSegment lineMirrorPos2D = new LineSegment() { Point = new Point(147, 200) };
                LineSegment lineMirrorPos2T = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200) };
                LineSegment lineMirrorPos2B = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 0) };

                // The bottom line is extended only when the outline reaches past its default end.
                // With mPos1Offset = 10 the left edge is 110; if 110 is below the default, the
                // left end moves to 90. The right side does the same with 147 + mPos2Offset.
                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }

                if (147 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(147 + slot.mPos2Offset + 20, 0);
                }

                myMirrorBotSegments.Add(lineMirrorT);

                // Segments are added in drawing order, each continuing from the last point, so
                // reordering these Add calls changes the shape of the path.
                mySegments.Add(lineMirrorPos1T);
                mySegments.Add(lineMirrorPos1B);
                mySegments.Add(lineMirrorPos1D);
                mySegments.Add(lineMirrorPos2D);
                mySegments.Add(lineMirrorPos2T);
                mySegments.Add(lineMirrorPos2B);

            }
            else if (slot.mRTop == 0 && slot.mRBot == 0 && slot.mPos1Conn == true && slot.mPos2Conn == true)
            {
                // Case with no radii and both positions connected. It matches the previous case
                // except that the right side is measured from x = 130 instead of 147, and a second
                // highlight runs at x = 130 from y = 0 to y = 200. With both offsets at 10 the
                // outline goes (110,0), (110,200), (120,200), (130,200), (140,200), (140,0).
                myPathFigure.StartPoint = new Point(120 - slot.mPos1Offset, 0);

                myPathFigureMirror.StartPoint = new Point(130, 200);
                myPathFigureMirrorBot.StartPoint = new Point(120, 0);
                myPathFigureMirrorMirrorBot.StartPoint = new Point(130, 0);

                LineSegment lineMirrorT = new LineSegment() { Point = new Point(120, 200) };
                lineMirrorT.IsStroked = true;
                LineSegment lineMirrorCollarPlateT = new LineSegment() { Point = new Point(130, 200) };
                lineMirrorCollarPlateT.IsStroked = true;
                LineSegment lineMirrorPos1T = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 0) };
                LineSegment lineMirrorPos1B = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200) };
                LineSegment lineMirrorPos1D = new LineSegment() { Point = new Point(120, 200) };
                LineSegment lineMirrorPos2D = new LineSegment() { Point = new Point(130, 200) };
                LineSegment lineMirrorPos2T = new LineSegment() { Point = new Point(130 + slot.mPos2Offset, 200) };
                LineSegment lineMirrorPos2B = new LineSegment() { Point = new Point(130 + slot.mPos2Offset, 0) };

                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }

                if (130 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(130 + slot.mPos2Offset + 20, 0);
                }

                myMirrorBotSegments.Add(lineMirrorT);
                myMirrorMirrorBotSegments.Add(lineMirrorCollarPlateT);

                mySegments.Add(lineMirrorPos1T);
                mySegments.Add(lineMirrorPos1B);
                mySegments.Add(lineMirrorPos1D);
                mySegments.Add(lineMirrorPos2D);
                mySegments.Add(lineMirrorPos2T);
                mySegments.Add(lineMirrorPos2B);
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && slot.mPos1Conn == false && slot.mPos2Conn == false && slot.mFlange == false)
            {
                // Case with a top radius only, nothing connected and no flange. The outline rises
                // at x = 120 - mRTop - mPos1Offset, rounds over the top with two curves and comes
                // down at x = 147 + mRTop + mPos2Offset. With mRTop = 20 and zero offsets: (100,0)
                // up to (100,200), curve to (120,220), line to (147,220), curve to (167,200), line
                // to (167,0).
                myPathFigure.StartPoint = new Point(120 - slot.mRTop - slot.mPos1Offset, 0);

                // Each curve uses its own start point as the first control point and the corner of
                // the square it rounds as the second. bezierTop therefore bends from (x, 200) to
                // (x + mRTop, 200 + mRTop) around the corner (x, 200 + mRTop), and bezierMirrorTop
                // does the same on the right side, heading back to y = 200.
                BezierSegment bezierTop = new BezierSegment() { Point1 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop), Point3 = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop) };
                BezierSegment bezierMirrorTop = new BezierSegment() { Point1 = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop), Point2 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop), Point3 = new Point(147 + slot.mRTop + slot.mPos2Offset, 200) };

                LineSegment lineMirrorPos1T = new LineSegment() { Point = new Point(120 - slot.mRTop - slot.mPos1Offset, 0) };
                LineSegment lineMirrorPos1D = new LineSegment() { Point = new Point(120 - slot.mRTop - slot.mPos1Offset, 200) };
                LineSegment lineMirrorPos2D = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop) };
                LineSegment lineMirrorPos2T = new LineSegment() { Point = new Point(147 + slot.mRTop + slot.mPos2Offset, 0) };
                // Both bottom-line checks use the outermost x of this outline. In the example
                // above, 100 and 167 are compared with the defaults, and any end that lies beyond
                // its default becomes 80 or 187.
                if (120 - slot.mRTop - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mRTop - slot.mPos1Offset - 20, 0);
                }

                if (147 + slot.mRTop + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(147 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }

                mySegments.Add(lineMirrorPos1T);
                mySegments.Add(lineMirrorPos1D);
                mySegments.Add(bezierTop);
                mySegments.Add(lineMirrorPos2D);
                mySegments.Add(bezierMirrorTop);
                mySegments.Add(lineMirrorPos2T);
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && slot.mPos1Conn == true && slot.mPos2Conn == false && slot.mFlange == false)
            {
                // Case with a top radius and position 1 connected. The outline starts on x = 120
                // at y = 200 - mRTop and moves left by mPos1Offset. Two curves then bulge out to x
                // = 120 - mRTop - mPos1Offset and come back in at y = 200 + mRTop, and the right
                // side follows as in the unconnected case. With mRTop = 20 and zero offsets: start
                // (120,180), curve to (100,200), curve to (120,220), line to (147,220), curve to
                // (167,200), line to (167,0).
                myPathFigure.StartPoint = new Point(120, 200 - slot.mRTop);

                // Here the highlight runs at x = 120 from y = 0 only up to y = 200 - mRTop, where
                // the outline's bulge begins.
                myPathFigureMirrorBot.StartPoint = new Point(120, 0);

                LineSegment lineMirrorTtmp = new LineSegment() { Point = new Point(120, 200 - slot.mRTop) };
                lineMirrorTtmp.IsStroked = true;

                BezierSegment bezierBottom = new BezierSegment() { Point1 = new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 - slot.mRTop), Point3 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200) };
                BezierSegment bezierTop = new BezierSegment() { Point1 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop), Point3 = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop) };
                BezierSegment bezierMirrorTop = new BezierSegment() { Point1 = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop), Point2 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop), Point3 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200) };

                LineSegment lineMirrorPos1T = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200 - slot.mRTop) };
                LineSegment lineMirrorPos2D = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop) };
                LineSegment lineMirrorPos2T = new LineSegment() { Point = new Point(147 + slot.mRTop + slot.mPos2Offset, 0) };
                // Only the right end of the bottom line is checked here, because the left side of
                // this outline never reaches y = 0.
                if (147 + slot.mRTop + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(147 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }

                myMirrorBotSegments.Add(lineMirrorTtmp);

                mySegments.Add(lineMirrorPos1T);
                mySegments.Add(bezierBottom);
                mySegments.Add(bezierTop);
                mySegments.Add(lineMirrorPos2D);
                mySegments.Add(bezierMirrorTop);
                mySegments.Add(lineMirrorPos2T);
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && slot.mPos1Conn == true && slot.mPos2Conn == true && slot.mFlange == false)
            {
                // Case with a top radius and both positions connected. The left side matches the
                // previous case. The right side curves back in with bezierMirrorBottom and ends at
                // (147, 200 - mRTop) instead of running to y = 0. With mRTop = 20 and zero offsets
                // the outline goes from (120,180) out to (100,200), over through (120,220) and
                // (147,220) to (167,200), and back to (147,180). Neither bottom-line end moves in
                // this case.
                myPathFigure.StartPoint = new Point(120, 200 - slot.mRTop);
                myPathFigureMirrorBot.StartPoint = new Point(120, 0);
                // There are two highlights, at x = 120 and x = 130, each running from y = 0 to y =
                // 200 - mRTop.
                myPathFigureMirrorMirrorBot.StartPoint = new Point(130, 0);

                LineSegment lineMirrorTtmp = new LineSegment() { Point = new Point(120, 200 - slot.mRTop) };
                lineMirrorTtmp.IsStroked = true;
                // The right highlight is drawn at x = 130, running straight up from (130,0) to
                // (130, 200 - mRTop).
                LineSegment lineMirrorCollarPlateTtmp = new LineSegment() { Point = new Point(130, 200 - slot.mRTop) };
                lineMirrorCollarPlateTtmp.IsStroked = true;
                BezierSegment bezierBottom = new BezierSegment() { Point1 = new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 - slot.mRTop), Point3 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200) };
                BezierSegment bezierTop = new BezierSegment() { Point1 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop), Point3 = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop) };
                BezierSegment bezierMirrorTop = new BezierSegment() { Point1 = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop), Point2 = new Point(147 + slot.mRTop + slot.mPos2Offset, 200 + slot.mRTop), Point3 = new Point(147 + slot.mRTop + slot.mPos2Offset, 200) };
                // bezierMirrorBottom bends from (147 + mPos2Offset + mRTop, 200) to (147 +
                // mPos2Offset, 200 - mRTop) around the corner (147 + mPos2Offset + mRTop, 200 -
                // mRTop). It mirrors bezierBottom, which rounds the left side around (120 - mRTop
                // - mPos1Offset, 200 - mRTop).
                BezierSegment bezierMirrorBottom = new BezierSegment() { Point1 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200), Point2 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200 - slot.mRTop), Point3 = new Point(147 + slot.mPos2Offset, 200 - slot.mRTop) };

                LineSegment lineMirrorPos1B = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop) };
                LineSegment lineMirrorPos2D = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop) };
                LineSegment lineMirrorPos1D = new LineSegment() { Point = new Point(120, 200 - slot.mRTop) };
                LineSegment lineMirrorPos1T = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200 - slot.mRTop) };
                LineSegment lineMirrorPos2BD = new LineSegment() { Point = new Point(147, 200 - slot.mRTop) };

                myMirrorBotSegments.Add(lineMirrorTtmp);
                myMirrorMirrorBotSegments.Add(lineMirrorCollarPlateTtmp);

                // The order traces the path. lineMirrorPos1D always has zero length, and
                // lineMirrorPos1T has zero length when mPos1Offset is 0. Next come the left bulge
                // and lineMirrorPos1B, which repeats the end of bezierTop. Then the top line, the
                // right bulge, and a last step to x = 147 that has zero length when mPos2Offset is
                // 0.
                mySegments.Add(lineMirrorPos1D);
                mySegments.Add(lineMirrorPos1T);
                mySegments.Add(bezierBottom);
                mySegments.Add(bezierTop);
                mySegments.Add(lineMirrorPos1B);
                mySegments.Add(lineMirrorPos2D);
                mySegments.Add(bezierMirrorTop);
                mySegments.Add(bezierMirrorBottom);
                mySegments.Add(lineMirrorPos2BD);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && slot.mPos1Conn == false && slot.mPos2Conn == false && slot.mFlange == false)
            {
                // Case with a bottom radius only, nothing connected and no flange. The segments go
                // up x = 120 - mPos1Offset, across y = 200 and back along x = 147 + mPos2Offset to
                // y = 0; mRBot enters no point. The BotLeft and BotRight figures get start points
                // but no segments, so they draw nothing.
                myPathFigureBotLeft.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                myPathFigureBotRight.StartPoint = new Point(147 + slot.mPos2Offset, 0);

                LineSegment lineMirrorPos1DTtmp = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 0) };
                lineMirrorPos1DTtmp.IsStroked = true;

                LineSegment lineMirrorPos1DBtmp = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200) };
                lineMirrorPos1DBtmp.IsStroked = true;
                LineSegment lineMirrorPos2DBtmp = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200) };
                lineMirrorPos2DBtmp.IsStroked = true;
                LineSegment lineMirrorPos2DTtmp = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 0) };
                lineMirrorPos2DTtmp.IsStroked = true;

                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }

                if (147 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(147 + slot.mPos2Offset + 20, 0);
                }

                mySegments.Add(lineMirrorPos1DTtmp);
                mySegments.Add(lineMirrorPos1DBtmp);
                mySegments.Add(lineMirrorPos2DBtmp);
                mySegments.Add(lineMirrorPos2DTtmp);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && slot.mPos1Conn == true && slot.mPos2Conn == false && slot.mFlange == false)
            {
                // Case with a bottom radius and position 1 connected: the same outline segments
                // and bottom-line checks as the case above, plus the highlight built below.
                myPathFigureBotLeft.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                myPathFigureBotRight.StartPoint = new Point(147 + slot.mPos2Offset, 0);

                LineSegment lineMirrorPos1DTtmp = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 0) };
                lineMirrorPos1DTtmp.IsStroked = true;

                LineSegment lineMirrorPos1DBtmp = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200) };
                lineMirrorPos1DBtmp.IsStroked = true;
                LineSegment lineMirrorPos2DBtmp = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200) };
                lineMirrorPos2DBtmp.IsStroked = true;
                LineSegment lineMirrorPos2DTtmp = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 0) };
                lineMirrorPos2DTtmp.IsStroked = true;

                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }

                if (147 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(147 + slot.mPos2Offset + 20, 0);
                }

                // This highlight starts at y = mRBot instead of y = 0. With mRBot = 15 the blue
                // line covers x = 120 from y = 15 to y = 200; its first segment repeats the start
                // point and has zero length.
                myPathFigureMirrorBot.StartPoint = new Point(120, slot.mRBot);
                LineSegment lineMirrorTTmp1 = new LineSegment() { Point = new Point(120, slot.mRBot) };
                lineMirrorTTmp1.IsStroked = true;
                LineSegment lineMirrorTTmp2 = new LineSegment() { Point = new Point(120, 200) };
                lineMirrorTTmp2.IsStroked = true;

                mySegments.Add(lineMirrorPos1DTtmp);
                mySegments.Add(lineMirrorPos1DBtmp);
                mySegments.Add(lineMirrorPos2DBtmp);
                mySegments.Add(lineMirrorPos2DTtmp);
                myMirrorBotSegments.Add(lineMirrorTTmp1);
                myMirrorBotSegments.Add(lineMirrorTTmp2);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && slot.mPos1Conn == true && slot.mPos2Conn == true && slot.mFlange == false)
            {
                // Case with a bottom radius and both positions connected: the same outline again,
                // with highlights at x = 120 and x = 130, each from y = mRBot to y = 200.
                myPathFigureBotLeft.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                myPathFigureBotRight.StartPoint = new Point(147 + slot.mPos2Offset, 0);

                LineSegment lineMirrorPos1DTtmp1 = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 0) };
                lineMirrorPos1DTtmp1.IsStroked = true;
                LineSegment lineMirrorPos1DBtmp1 = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200) };
                lineMirrorPos1DBtmp1.IsStroked = true;
                LineSegment lineMirrorPos2DBtmp1 = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200) };
                lineMirrorPos2DBtmp1.IsStroked = true;
                LineSegment lineMirrorPos2DTtmp1 = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 0) };
                lineMirrorPos2DTtmp1.IsStroked = true;

                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }

                if (147 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(147 + slot.mPos2Offset + 20, 0);
                }
                myPathFigureMirrorBot.StartPoint = new Point(120, slot.mRBot);
                myPathFigureMirrorMirrorBot.StartPoint = new Point(130, slot.mRBot);
                LineSegment lineMirrorTTmp11 = new LineSegment() { Point = new Point(120, slot.mRBot) };
                lineMirrorTTmp11.IsStroked = true;
                LineSegment lineMirrorTTmp21 = new LineSegment() { Point = new Point(120, 200) };
                lineMirrorTTmp21.IsStroked = true;
                LineSegment lineMirrorTTmp12 = new LineSegment() { Point = new Point(130, slot.mRBot) };
                lineMirrorTTmp12.IsStroked = true;
                LineSegment lineMirrorTTmp22 = new LineSegment() { Point = new Point(130, 200) };
                lineMirrorTTmp22.IsStroked = true;

                mySegments.Add(lineMirrorPos1DTtmp1);
                mySegments.Add(lineMirrorPos1DBtmp1);
                mySegments.Add(lineMirrorPos2DBtmp1);
                mySegments.Add(lineMirrorPos2DTtmp1);
                myMirrorBotSegments.Add(lineMirrorTTmp11);
                myMirrorBotSegments.Add(lineMirrorTTmp21);
                myMirrorMirrorBotSegments.Add(lineMirrorTTmp12);
                myMirrorMirrorBotSegments.Add(lineMirrorTTmp22);
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && slot.mPos1Conn == true && slot.mPos2Conn == false && slot.mFlange == false)
            {
                // Case with both radii and position 1 connected. The main outline and its
                // right-hand bottom-line check match the top-radius, position 1 case. mRBot adds a
                // fillet figure at the bottom left and shortens the highlight.
                myPathFigure.StartPoint = new Point(120, 200 - slot.mRTop);

                myPathFigureBotLeft.StartPoint = new Point(120 - slot.mRBot, 0);
                // The highlight starts at (120, mRBot), the end point of the left fillet, so the
                // two meet.
                myPathFigureMirrorBot.StartPoint = new Point(120, slot.mRBot);

                LineSegment lineMirrorTtmp = new LineSegment() { Point = new Point(120, 200 - slot.mRTop) };
                lineMirrorTtmp.IsStroked = true;

                // bezierBottomLeft bends from (120 - mRBot, 0) to (120, mRBot) around the corner
                // (120 - mRBot, mRBot). With mRBot = 15 it runs from (105,0) to (120,15), and the
                // highlight carries on from (120,15) to (120, 200 - mRTop).
                BezierSegment bezierBottomLeft = new BezierSegment() { Point1 = new Point(120 - slot.mRBot, 0), Point2 = new Point(120 - slot.mRBot, slot.mRBot), Point3 = new Point(120, slot.mRBot) };
                BezierSegment bezierBottom = new BezierSegment() { Point1 = new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 - slot.mRTop), Point3 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200) };
                BezierSegment bezierTop = new BezierSegment() { Point1 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop), Point3 = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop) };
                BezierSegment bezierMirrorTop = new BezierSegment() { Point1 = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop), Point2 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop), Point3 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200) };

                LineSegment lineMirrorPos1T = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200 - slot.mRTop) };
                LineSegment lineMirrorPos2D = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop) };
                LineSegment lineMirrorPos2T = new LineSegment() { Point = new Point(147 + slot.mRTop + slot.mPos2Offset, 0) };

                // The left bottom-line end is tested against the fillet's start, 120 - mRBot, not
                // the outline. With mRBot = 15 the edge is 105, and if 105 is below the default
                // the end becomes 85.
                if (120 - slot.mRBot < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mRBot - 20, 0);
                }

                if (147 + slot.mRTop + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(147 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }

                myMirrorBotSegments.Add(lineMirrorTtmp);
                myBotLeftSegments.Add(bezierBottomLeft);

                mySegments.Add(lineMirrorPos1T);
                mySegments.Add(bezierBottom);
                mySegments.Add(bezierTop);
                mySegments.Add(lineMirrorPos2D);
                mySegments.Add(bezierMirrorTop);
                mySegments.Add(lineMirrorPos2T);
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && slot.mPos1Conn == true && slot.mPos2Conn == true && slot.mFlange == false)
            {
                // Case with both radii and both positions connected. It combines the outline of
                // the top-radius, both-connected case with a fillet on each side. Each fillet
                // meets its highlight, and the two highlights run from y = mRBot to y = 200 -
                // mRTop.
                myPathFigure.StartPoint = new Point(120, 200 - slot.mRTop);
                myPathFigureMirrorBot.StartPoint = new Point(120, slot.mRBot);
                myPathFigureMirrorMirrorBot.StartPoint = new Point(130, slot.mRBot);
                myPathFigureBotLeft.StartPoint = new Point(120 - slot.mRBot, 0);
                // myPathFigureBotRight starts at (130, mRBot), the start of the x = 130 highlight,
                // so the right fillet joins it there.
                myPathFigureBotRight.StartPoint = new Point(130, slot.mRBot);

                LineSegment lineMirrorTtmp = new LineSegment() { Point = new Point(120, 200 - slot.mRTop) };
                lineMirrorTtmp.IsStroked = true;
                LineSegment lineMirrorMirrorTtmp = new LineSegment() { Point = new Point(130, 200 - slot.mRTop) };
                lineMirrorMirrorTtmp.IsStroked = true;
                BezierSegment bezierBottomLeft = new BezierSegment() { Point1 = new Point(120 - slot.mRBot, 0), Point2 = new Point(120 - slot.mRBot, slot.mRBot), Point3 = new Point(120, slot.mRBot) };
                // bezierMirrorBottomLeft mirrors the left fillet: from (130, mRBot) around the
                // corner (130 + mRBot, mRBot) to (130 + mRBot, 0). With mRBot = 15 it ends at
                // (145, 0), and the two bottom-line ends are tested against 105 and 145.
                BezierSegment bezierMirrorBottomLeft = new BezierSegment() { Point1 = new Point(130, slot.mRBot), Point2 = new Point(130 + slot.mRBot, slot.mRBot), Point3 = new Point(130 + slot.mRBot, 0) };

                if (120 - slot.mRBot < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mRBot - 20, 0);
                }

                if (130 + slot.mRBot > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(130 + slot.mRBot + 20, 0);
                }

                BezierSegment bezierBottom = new BezierSegment() { Point1 = new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 - slot.mRTop), Point3 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200) };
                BezierSegment bezierTop = new BezierSegment() { Point1 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop), Point3 = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop) };
                BezierSegment bezierMirrorTop = new BezierSegment() { Point1 = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop), Point2 = new Point(147 + slot.mRTop + slot.mPos2Offset, 200 + slot.mRTop), Point3 = new Point(147 + slot.mRTop + slot.mPos2Offset, 200) };
                BezierSegment bezierMirrorBottom = new BezierSegment() { Point1 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200), Point2 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200 - slot.mRTop), Point3 = new Point(147 + slot.mPos2Offset, 200 - slot.mRTop) };

                LineSegment lineMirrorPos1B = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop) };
                LineSegment lineMirrorPos2D = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop) };
                LineSegment lineMirrorPos1D = new LineSegment() { Point = new Point(120, 200 - slot.mRTop) };
                LineSegment lineMirrorPos1T = new LineSegment() { Point = new Point(120 - slot.mPos1Offset, 200 - slot.mRTop) };
                LineSegment lineMirrorPos2BD = new LineSegment() { Point = new Point(147, 200 - slot.mRTop) };


                myMirrorBotSegments.Add(lineMirrorTtmp);
                myMirrorMirrorBotSegments.Add(lineMirrorMirrorTtmp);

                myBotLeftSegments.Add(bezierBottomLeft);
                myBotRightSegments.Add(bezierMirrorBottomLeft);
                mySegments.Add(lineMirrorPos1D);
                mySegments.Add(lineMirrorPos1T);
                mySegments.Add(bezierBottom);
                mySegments.Add(bezierTop);
                mySegments.Add(lineMirrorPos1B);
                mySegments.Add(lineMirrorPos2D);
                mySegments.Add(bezierMirrorTop);
                mySegments.Add(bezierMirrorBottom);
                mySegments.Add(lineMirrorPos2BD);
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && slot.mPos1Conn == false && slot.mPos2Conn == false && slot.mFlange == false)
            {
                // Case with both radii and nothing connected. The points and bottom-line checks
                // match the top-radius-only case, so mRBot does not change the drawing here. In
                // this case bezierBottom is the curve over the top-left corner.
                myPathFigure.StartPoint = new Point(120 - slot.mRTop - slot.mPos1Offset, 0);

                BezierSegment bezierBottom = new BezierSegment() { Point1 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200), Point2 = new Point(120 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop), Point3 = new Point(120 - slot.mPos1Offset, 200 + slot.mRTop) };
                BezierSegment bezierMirrorTop = new BezierSegment() { Point1 = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop), Point2 = new Point(147 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop), Point3 = new Point(147 + slot.mRTop + slot.mPos2Offset, 200) };

                LineSegment lineMirrorPos1T = new LineSegment() { Point = new Point(120 - slot.mRTop - slot.mPos1Offset, 0) };
                LineSegment lineMirrorPos1D = new LineSegment() { Point = new Point(120 - slot.mRTop - slot.mPos1Offset, 200) };
                LineSegment lineMirrorPos2D = new LineSegment() { Point = new Point(147 + slot.mPos2Offset, 200 + slot.mRTop) };
                LineSegment lineMirrorPos2T = new LineSegment() { Point = new Point(147 + slot.mRTop + slot.mPos2Offset, 0) };

                if (120 - slot.mRTop - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mRTop - slot.mPos1Offset - 20, 0);
                }

                if (147 + slot.mRTop + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(147 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }

                mySegments.Add(lineMirrorPos1T);
                mySegments.Add(lineMirrorPos1D);
                mySegments.Add(bezierBottom);
                mySegments.Add(lineMirrorPos2D);
                mySegments.Add(bezierMirrorTop);
                mySegments.Add(lineMirrorPos2T);
            }

            // The collar-plate cases form a second chain that runs after the profile cases and can
            // override them. They move highlight start points, clear highlight segments and set
            // bottom-line ends again, and the later assignment wins. This case needs a position 1
            // collar plate, position 2 connected and position 1 not connected, and it zeroes the
            // position 2 plate heights in the slot.
            if (slot.mPos1CollarPlate == true && slot.mPos2Conn == true && slot.mPos2CollarPlate == false && slot.mPos1Conn == false)
            {
                slot.mPos2CollarPlate = false;
                slot.mPos2HTop = 0;
                slot.mPos2HBot = 0;

                // The x = 120 highlight now spans y = mPos1HBot to y = 200 - mPos1HTop. The plate
                // rectangle sits to its left: from (120, 200 - mPos1HTop) across to x = 120 -
                // mPos1Offset - 100, then to y = mPos1HBot, then back to x = 120. With mPos1Offset
                // = 0, mPos1HTop = 30 and mPos1HBot = 20, it covers x from 20 to 120 and y from 20
                // to 170.
                myPathFigureHpCollarPlate.StartPoint = new Point(120, 200 - slot.mPos1HTop);
                myPathFigureMirrorBot.StartPoint = new Point(120, slot.mPos1HBot);

                LineSegment lineHpCollarPlateBotReverseTtmp = new LineSegment() { Point = new Point(120, slot.mPos1HBot) };
                lineHpCollarPlateBotReverseTtmp.IsStroked = true;

                LineSegment lineHpCollarPlateTopTtmp = new LineSegment() { Point = new Point(120, 200 - slot.mPos1HTop) };
                LineSegment lineMirrorHpCollarPlateTtmp = new LineSegment() { Point = new Point(120, 200 - slot.mPos1HTop) };
                LineSegment lineMirrorPos1HBot = new LineSegment() { Point = new Point(120 - slot.mPos1Offset - 100, 200 - slot.mPos1HTop) };
                LineSegment lineMirrorPos1HTop = new LineSegment() { Point = new Point(120 - slot.mPos1Offset - 100, slot.mPos1HBot) };
                LineSegment lineMirrorPos1HTopHBot = new LineSegment() { Point = new Point(120, slot.mPos1HBot) };

                // In this case the left bottom-line end is tested against 120 - mRBot, the same
                // value the bottom-fillet cases use.
                if (120 - slot.mRBot < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mRBot - 20, 0);
                }

                // Clear empties the x = 120 highlight, so it holds only the two lines added next.
                // The first of those has zero length because the figure starts at (120,
                // mPos1HBot).
                myMirrorBotSegments.Clear();

                myMirrorBotSegments.Add(lineHpCollarPlateBotReverseTtmp);
                myMirrorBotSegments.Add(lineHpCollarPlateTopTtmp);
                myHpCollarPlateSegments.Add(lineMirrorHpCollarPlateTtmp);
                myHpCollarPlateSegments.Add(lineMirrorPos1HBot);
                myHpCollarPlateSegments.Add(lineMirrorPos1HTop);
                myHpCollarPlateSegments.Add(lineMirrorPos1HTopHBot);
            }
            else if (slot.mPos2CollarPlate == true && slot.mPos1Conn == true && slot.mPos1CollarPlate == false && slot.mPos2Conn == false)
            {
                // Mirror of the case above, for a position 2 collar plate with position 1
                // connected. It zeroes the position 1 plate heights in the slot and limits the x =
                // 130 highlight to y = mPos2HBot through y = 200 - mPos2HTop. It draws the
                // rectangle to the right, out to x = 130 + mPos2Offset + 100; with mPos2Offset = 0
                // the plate reaches x = 230.
                slot.mPos1CollarPlate = false;
                slot.mPos1HTop = 0;
                slot.mPos1HBot = 0;

                myPathFigureMirrorMirrorBot.StartPoint = new Point(130, slot.mPos2HBot);
                myPathFigureHpCollarPlate.StartPoint = new Point(130, 200 - slot.mPos2HTop);

                LineSegment lineHpCollarPlateBotReversePos2Ttmp = new LineSegment() { Point = new Point(130, slot.mPos2HBot) };

                LineSegment lineHpCollarPlateTopPos2Ttmp = new LineSegment() { Point = new Point(130, 200 - slot.mPos2HTop) };
                LineSegment lineMirrorHpCollarPlateTtmp = new LineSegment() { Point = new Point(130, 200 - slot.mPos2HTop) };
                LineSegment lineMirrorPos2HBot = new LineSegment() { Point = new Point(130 + slot.mPos2Offset + 100, 200 - slot.mPos2HTop) };
                LineSegment lineMirrorPos2HTop = new LineSegment() { Point = new Point(130 + slot.mPos2Offset + 100, slot.mPos2HBot) };
                LineSegment lineMirrorPos2HTopHBot = new LineSegment() { Point = new Point(130, slot.mPos2HBot) };

                // The right end of the bottom line moves 20 past the plate's far edge, but only
                // when that edge exceeds the default end.
                if (130 + slot.mPos2Offset + 100 > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(130 + slot.mPos2Offset + 100 + 20, 0);
                }

                // Clear leaves the x = 130 highlight with only the two lines bounded by the plate
                // heights.
                myMirrorMirrorBotSegments.Clear();

                myMirrorMirrorBotSegments.Add(lineHpCollarPlateBotReversePos2Ttmp);
                myMirrorMirrorBotSegments.Add(lineHpCollarPlateTopPos2Ttmp);
                myHpCollarPlateSegments.Add(lineMirrorHpCollarPlateTtmp);
                myHpCollarPlateSegments.Add(lineMirrorPos2HBot);
                myHpCollarPlateSegments.Add(lineMirrorPos2HTop);
                myHpCollarPlateSegments.Add(lineMirrorPos2HTopHBot);
            }
            else if (slot.mPos1Conn == false && slot.mPos2Conn == false && slot.mPos1CollarPlate == true && slot.mPos2CollarPlate == true)
            {
                // Case with both collar plates and neither position connected: the two
                // single-plate drawings combined. One rectangle sits left of x = 120 and one right
                // of x = 130, each with its own bounded highlight. Unlike the single-plate cases,
                // this one does not modify the slot.
                myPathFigureHpCollarPlate.StartPoint = new Point(120, 200 - slot.mPos1HTop);
                myPathFigureMirrorBot.StartPoint = new Point(120, slot.mPos1HBot);
                myPathFigureMirrorMirrorBot.StartPoint = new Point(130, slot.mPos2HBot);
                myPathFigureMirrorHpCollarPlate.StartPoint = new Point(130, 200 - slot.mPos2HTop);

                // Go by the Add calls below, not the names: lineHpCollarPlateBotReverseTtmp and
                // lineHpCollarPlateTopTtmp form the x = 130 highlight, while
                // lineHpCollarPlateBotTtmp and lineHpCollarPlatePos1TopTtmp form the x = 120 one.
                LineSegment lineHpCollarPlateBotReverseTtmp = new LineSegment() { Point = new Point(130, slot.mPos2HBot) };
                LineSegment lineHpCollarPlateTopTtmp = new LineSegment() { Point = new Point(130, 200 - slot.mPos2HTop) };
                LineSegment lineHpCollarPlateBotTtmp = new LineSegment() { Point = new Point(120, slot.mPos1HBot) };
                lineHpCollarPlateBotTtmp.IsStroked = true;
                LineSegment lineHpCollarPlatePos1TopTtmp = new LineSegment() { Point = new Point(120, 200 - slot.mPos1HTop) };
                LineSegment lineMirrorHpCollarPlateTtmp = new LineSegment() { Point = new Point(120, 200 - slot.mPos1HTop) };
                LineSegment lineMirrorPos1HBot = new LineSegment() { Point = new Point(120 - slot.mPos1Offset - 100, 200 - slot.mPos1HTop) };
                LineSegment lineMirrorPos1HTop = new LineSegment() { Point = new Point(120 - slot.mPos1Offset - 100, slot.mPos1HBot) };
                LineSegment lineMirrorPos1HTopHBot = new LineSegment() { Point = new Point(120, slot.mPos1HBot) };
                LineSegment lineMirrorPos2DetailTtmp = new LineSegment() { Point = new Point(130, 200 - slot.mPos2HTop) };
                LineSegment lineMirrorPos2HBot = new LineSegment() { Point = new Point(130 + slot.mPos2Offset + 100, 200 - slot.mPos2HTop) };
                LineSegment lineMirrorPos2HTop = new LineSegment() { Point = new Point(130 + slot.mPos2Offset + 100, slot.mPos2HBot) };
                LineSegment lineMirrorPos2HTopHBot = new LineSegment() { Point = new Point(130, slot.mPos2HBot) };


                // The left end of the bottom line moves 20 past the left plate's far edge, but only
                // when that edge is below the default end.
                if (120 - slot.mPos1Offset - 100 < _bottomLeftLineSegXDefault)
                {
                    bottomLeftLineSeg.Point = new Point(120 - slot.mPos1Offset - 100 - 20, 0);
                }

                // With mPos2Offset = 0 the right plate edge is 230, so the right end can become
                // 250. Together with the left check, plates with zero offsets put the ends at 0
                // and 250 whenever 20 and 230 lie beyond the defaults.
                if (130 + slot.mPos2Offset + 100 > _bootomRightLineSegXDefault)
                {
                    bottomRightLineSeg.Point = new Point(130 + slot.mPos2Offset + 100 + 20, 0);
                }

                // Both highlight collections are cleared and refilled with their plate-bounded
                // lines. The two rectangles go to separate figures: myPathFigureHpCollarPlate for
                // the left and myPathFigureMirrorHpCollarPlate for the right.
                myMirrorBotSegments.Clear();
                myMirrorBotSegments.Add(lineHpCollarPlateBotTtmp);
                myMirrorBotSegments.Add(lineHpCollarPlatePos1TopTtmp);

                myMirrorMirrorBotSegments.Clear();
                myMirrorMirrorBotSegments.Add(lineHpCollarPlateBotReverseTtmp);
                myMirrorMirrorBotSegments.Add(lineHpCollarPlateTopTtmp);

                myHpCollarPlateSegments.Add(lineMirrorHpCollarPlateTtmp);
                myHpCollarPlateSegments.Add(lineMirrorPos1HBot);
                myHpCollarPlateSegments.Add(lineMirrorPos1HTop);
                myHpCollarPlateSegments.Add(lineMirrorPos1HTopHBot);

                myMirrorHpCollarPlateSegments.Add(lineMirrorPos2DetailTtmp);
                myMirrorHpCollarPlateSegments.Add(lineMirrorPos2HBot);
                myMirrorHpCollarPlateSegments.Add(lineMirrorPos2HTop);
                myMirrorHpCollarPlateSegments.Add(lineMirrorPos2HTopHBot);
            }
            else if (slot.mPos1Conn == true && slot.mPos2Conn == true && slot.mPos1CollarPlate == false && slot.mPos2CollarPlate == false)
            {
                // Case with both positions connected and no collar plates. Nothing extra is drawn,
                // but the slot's plate flags are set false and all four plate heights are zeroed,
                // so the slot holds zero heights from then on.
                slot.mPos1CollarPlate = false;
                slot.mPos1HTop = 0;
                slot.mPos1HBot = 0;
                slot.mPos2CollarPlate = false;
                slot.mPos2HTop = 0;
                slot.mPos2HBot = 0;
            }

            // Attach the segments to their PathFigures
            myPathFigureBotLeft.Segments = myBotLeftSegments;
            // Segments are attached only now, after both chains have finished adding to and
            // clearing the collections; figures whose collections stayed empty draw nothing.
            myPathFigureBotRight.Segments = myBotRightSegments;
            myPathFigure.Segments = mySegments;
            myPathFigureMirror.Segments = myMirrorSegments;
            myPathFigureMirrorBot.Segments = myMirrorBotSegments;
            myPathFigureMirrorMirrorBot.Segments = myMirrorMirrorBotSegments;
            myPathFigureHpCollarPlate.Segments = myHpCollarPlateSegments;
            myPathFigureMirrorHpCollarPlate.Segments = myMirrorHpCollarPlateSegments;

            // The bottom line is built from the final end points, after every case has had its
            // chance to move them.
            myPathFigureBottom.Segments = new PathSegmentCollection() { bottomLeftLineSeg, bottomRightLineSeg };
            myPathFigureBezOut.Segments = new PathSegmentCollection() { mline1, mline2, mline3, mbezier2, mline4, mline5 };

            // Create PathFigureCollection for the profile, the Highlight PathFigure (of different colors) and the collar plates
            PathFigureCollection profileFigures = new PathFigureCollection()
            {
                myPathFigure,
                myPathFigureMirror,
                myPathFigureBotLeft,
                myPathFigureBotRight,
                myPathFigureBottom,
                myPathFigureBezOut
            };
            // The figures are split by stroke into three groups: outlines and the bottom line, the
            // two highlights, and the two plate rectangles. Each group becomes one Path below, so
            // a figure's color follows from the collection it is placed in.
            PathFigureCollection highlightFigures = new PathFigureCollection()
            {
                myPathFigureMirrorBot,
                myPathFigureMirrorMirrorBot
            };
            PathFigureCollection collarPlateFigures = new PathFigureCollection()
            {
                myPathFigureHpCollarPlate,
                myPathFigureMirrorHpCollarPlate
            };

            // Create PathGeometry to attach top-level PathFigure 
            PathGeometry profileGeometry = new PathGeometry() { Figures = profileFigures };
            PathGeometry highlightGeometry = new PathGeometry() { Figures = highlightFigures };
            PathGeometry collarPlateGeometry = new PathGeometry() { Figures = collarPlateFigures };

            // The fields are replaced with new Path objects rather than updated, and this method
            // does not add them to any panel. A Transparent fill, unlike a null one, makes each
            // shape's interior hit-testable in WPF.
            _profilePath = new Path()
            {
                Stroke = Brushes.Black,
                StrokeThickness = 0.7,
                Data = profileGeometry,
                Fill = Brushes.Transparent,
            };
            // The highlight is stroked at 1.7 in RoyalBlue, against the 0.7 black of the other two
            // Paths.
            _higlightPaths = new Path()
            {
                Stroke = Brushes.RoyalBlue,
                StrokeThickness = 1.7,
                Data = highlightGeometry,
                Fill = Brushes.Transparent,
            };
            // The plate rectangles share the profile's stroke and thickness but sit in their own
            // Path, separate from the profile's.
            _collarPlatePaths = new Path()
            {
                Stroke = Brushes.Black,
                StrokeThickness = 0.7,
                Data = collarPlateGeometry,
                Fill = Brushes.Transparent,
            };
        }
        #endregion
    }
}
