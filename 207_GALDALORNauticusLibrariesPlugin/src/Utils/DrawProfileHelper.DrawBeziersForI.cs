/*
 * Builds three WPF Path shapes that draw a slot cut-out around a central strip, using the radii,
 * offsets, connection flags and collar-plate settings of a Slot. A first chain of branches picks
 * one shape from mRTop, mRBot, mPos1Conn, mPos2Conn and mFlange. It fills the outline,
 * bottom-fillet and blue highlight segment collections, and it may move the ends of a horizontal
 * reference line at y=0. A second chain then adds collar-plate rectangles and may clear and
 * replace the highlights. The collections are attached to their figures only at the end, so both
 * chains can add to or clear them first. The results replace the _profilePath, _higlightPaths and
 * _collarPlatePaths fields, and the collar-plate step also writes back into the Slot it is given.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GALDALOR.Nauticus.Libraries.Plugin.Utils
{
    internal partial class DrawProfileHelper : Observable
    {
        /// <summary>
        /// Every call builds new figures and Paths, and nothing from an earlier call is reused.
        /// x=120 and x=130 are the left and right faces of the strip drawn by
        /// highlightFigureActive, and y runs from 0 to 200 along it. mPos1 values act on the left
        /// side, where x falls by mPos1Offset, and mPos2 values act on the right side, where x
        /// grows by mPos2Offset. slot is dereferenced right away, so it must not be null.
        /// </summary>
        public void DrawBeziersForI(Slot slot)
        {
            // The main outline of the cut-out; each shape branch sets its StartPoint and fills
            // GeoSegCollectionActive, which becomes its segment list at the end.
            PathFigure profileFigureActive = new PathFigure();
            // Holds the left bottom fillet (GeoSegBotCollectionActive) in the mRBot branches that
            // draw one; in the right-connected double-radius branch it holds the right fillet
            // instead.
            PathFigure profileFigureBotActive = new PathFigure();
            // Holds a second bottom fillet (GeoSegBot2CollectionActive); only the branch with both
            // radii and both sides connected puts a segment into it.
            PathFigure profilebottomFigureActive = new PathFigure();
            // Blue highlight on the left face at x=120; its segments come from
            // highlightTopLineActive.
            PathFigure higlightTopProfileFigureActive = new PathFigure();
            // Blue highlight on the right face at x=130; its segments come from
            // highlightBotLineActive.
            PathFigure higlightBotProfileFigureActive = new PathFigure();
            // Rectangle for a collar plate; it is filled by whichever collar-plate branch matches,
            // on the left or right side.
            PathFigure collarPlateTop = new PathFigure();
            // Second collar-plate rectangle, used only when both sides carry a plate; it is always
            // the right-hand one.
            PathFigure collarPlate2Top = new PathFigure();
            // These collections are only filled here; they are handed to their figures after both
            // branch chains finish, so the collar-plate step can still Clear a highlight
            // collection that a shape branch filled.
            PathSegmentCollection GeoSegCollectionActive = new PathSegmentCollection();
            PathSegmentCollection GeoSegBotCollectionActive = new PathSegmentCollection();
            PathSegmentCollection GeoSegBot2CollectionActive = new PathSegmentCollection();
            PathSegmentCollection bottom_segment_collectionActive = new PathSegmentCollection();
            PathSegmentCollection highlightLineActive = new PathSegmentCollection();
            PathSegmentCollection highlightTopLineActive = new PathSegmentCollection();
            PathSegmentCollection highlightBotLineActive = new PathSegmentCollection();
            PathSegmentCollection segementsCollarPlateTop = new PathSegmentCollection();
            PathSegmentCollection segementsCollarPlate2Top = new PathSegmentCollection();
            // Horizontal reference line at y=0. In WPF y grows downward, so without a transform
            // y=200 is drawn below it. It starts at x=20, and its two further points are the class
            // defaults unless the shape reaches past them.
            PathFigure boundingBoxActive = new PathFigure
            {
                StartPoint = new Point(20, 0)
            };
            // These two ends may be moved outward by the branches below, so that the line extends
            // 20 units past the outermost x the outline or fillet reaches at y=0.
            LineSegment boundingboxline1 = new LineSegment(new Point(_bottomLeftLineSegXDefault, 0), true);
            LineSegment boundingboxline2 = new LineSegment(new Point(_bootomRightLineSegXDefault, 0), true);
            // Outline of the strip itself, added in every case whatever the Slot holds.
            var highlightFigureActive = new PathFigure
            {
                StartPoint = new Point(120, 0)
            };
            // The first segment ends at the start point and has no length, so the visible strokes
            // run up the left face to y=200, across to x=130, and down the right face to y=0.
            LineSegment highlightL1 = new LineSegment(new Point(120, 0), true);
            LineSegment highlightL2 = new LineSegment(new Point(120, 200), true);
            LineSegment highlightL3 = new LineSegment(new Point(130, 200), true);
            LineSegment highlightL4 = new LineSegment(new Point(130, 0), true);

            // No radii and only the left side connected. The first three branches do not test
            // mFlange, so they match with or without a flange. The outline rises from (120-o1,0)
            // to y=200, crosses the strip, and falls at 130+o2. For example, with mPos1Offset=10
            // and mPos2Offset=5 it runs (110,0)→(110,200)→(120,200)→(130,200)→(135,200)→(135,0).
            if (slot.mRTop == 0 && slot.mRBot == 0 && (slot.mPos1Conn) && !(slot.mPos2Conn))
            {
                profileFigureActive.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                // The connected left face is highlighted over its full height, from (120,0) to
                // (120,200).
                higlightTopProfileFigureActive.StartPoint = new Point(120, 0);

                LineSegment line15Active = new LineSegment(new Point(120, 200), true);
                LineSegment line17Active = new LineSegment(new Point(120 - slot.mPos1Offset, 0), true);
                LineSegment line18Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200), true);
                LineSegment line19Active = new LineSegment(new Point(120, 200), true);
                LineSegment line20Active = new LineSegment(new Point(130, 200), true);
                LineSegment line21Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200), true);
                LineSegment line22Active = new LineSegment(new Point(130 + slot.mPos2Offset, 0), true);

                // The left end of the reference line moves only when the outline's left edge
                // passes it. For example, with mPos1Offset=110 the edge is at x=10, and if that is
                // below the default the line's second point becomes (-10,0). The start at x=20
                // does not move.
                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }
                // Mirror check on the right: if 130+mPos2Offset passes the default right end, that
                // end moves 20 beyond it.
                if (130 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mPos2Offset + 20, 0);
                }
                // The highlight and the outline go to separate collections because they end up in
                // different Paths with different pens.
                highlightTopLineActive.Add(line15Active);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(line19Active);
                GeoSegCollectionActive.Add(line20Active);
                GeoSegCollectionActive.Add(line21Active);
                GeoSegCollectionActive.Add(line22Active);
            }
            else if (slot.mRTop == 0 && slot.mRBot == 0 && (!slot.mPos1Conn) && (slot.mPos2Conn))
            {
                // No radii and only the right side connected: the same outline as the branch
                // above, but the right face at x=130 is highlighted from y=0 to y=200 instead of
                // the left face.
                profileFigureActive.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                higlightBotProfileFigureActive.StartPoint = new Point(130, 0);

                LineSegment line15Active = new LineSegment(new Point(130, 200), true);
                LineSegment line17Active = new LineSegment(new Point(120 - slot.mPos1Offset, 0), true);
                LineSegment line18Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200), true);
                LineSegment line19Active = new LineSegment(new Point(120, 200), true);
                LineSegment line20Active = new LineSegment(new Point(130, 200), true);
                LineSegment line21Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200), true);
                LineSegment line22Active = new LineSegment(new Point(130 + slot.mPos2Offset, 0), true);

                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }
                if (130 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mPos2Offset + 20, 0);
                }
                highlightBotLineActive.Add(line15Active);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(line19Active);
                GeoSegCollectionActive.Add(line20Active);
                GeoSegCollectionActive.Add(line21Active);
                GeoSegCollectionActive.Add(line22Active);
            }
            else if (slot.mRTop == 0 && slot.mRBot == 0 && (slot.mPos1Conn) && (slot.mPos2Conn))
            {
                // No radii and both sides connected: the same outline again, with both faces
                // highlighted over their full height.
                profileFigureActive.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                higlightTopProfileFigureActive.StartPoint = new Point(120, 0);
                higlightBotProfileFigureActive.StartPoint = new Point(130, 0);

                LineSegment line15Active = new LineSegment(new Point(120, 200), true);
                LineSegment line15aActive = new LineSegment(new Point(130, 200), true);
                LineSegment line17Active = new LineSegment(new Point(120 - slot.mPos1Offset, 0), true);
                LineSegment line18Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200), true);
                LineSegment line19Active = new LineSegment(new Point(120, 200), true);
                LineSegment line20Active = new LineSegment(new Point(130, 200), true);
                LineSegment line21Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200), true);
                LineSegment line22Active = new LineSegment(new Point(130 + slot.mPos2Offset, 0), true);

                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }
                if (130 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mPos2Offset + 20, 0);
                }

                highlightTopLineActive.Add(line15Active);
                highlightBotLineActive.Add(line15aActive);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(line19Active);
                GeoSegCollectionActive.Add(line20Active);
                GeoSegCollectionActive.Add(line21Active);
                GeoSegCollectionActive.Add(line22Active);
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && (!slot.mPos1Conn) && (!slot.mPos2Conn) && !(slot.mFlange))
            {
                // Top radius only, neither side connected and no flange: an open outline with two
                // rounded corners of size mRTop. For example, with mRTop=15, mPos1Offset=5 and
                // mPos2Offset=0 it runs (100,0)→(100,200), curves to (115,215), goes across to
                // (130,215), curves to (145,200) and falls to (145,0). The outline is wider than
                // the strip by mRTop plus the offset on each side and reaches mRTop beyond y=200.
                profileFigureActive.StartPoint = new Point((120 - slot.mRTop) - slot.mPos1Offset, 0);
                // The first control point of each corner curve equals the point the curve starts
                // from, and the second sits on the corner. The curve is therefore a rounded cubic
                // through that corner and not an exact circular arc.
                BezierSegment b1Active = new BezierSegment(new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200 + slot.mRTop), new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                BezierSegment b2Active = new BezierSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 + slot.mRTop), new Point((slot.mRTop + 130) + slot.mPos2Offset, 200), true);
                LineSegment line17Active = new LineSegment(new Point(120 - slot.mRTop - slot.mPos1Offset, 0), true);
                LineSegment line18Active = new LineSegment(new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), true);
                LineSegment line19Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), true);
                LineSegment line20Active = new LineSegment(new Point(130 + slot.mRTop + slot.mPos2Offset, 0), true);
                // Both edge checks use the outermost x, including mRTop, because the vertical
                // sides of this outline stand at those positions down to y=0.
                if (((120 - slot.mRTop) - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mRTop - slot.mPos1Offset - 20, 0);
                }
                if ((130 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(b1Active);
                GeoSegCollectionActive.Add(line19Active);
                GeoSegCollectionActive.Add(b2Active);
                GeoSegCollectionActive.Add(line20Active);
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && (slot.mPos1Conn) && (!slot.mPos2Conn) && !(slot.mFlange))
            {
                // Top radius with the left side connected. The outline starts on the left face at
                // (120,200-mRTop) and goes left by mPos1Offset. b1 bulges out to
                // (120-mRTop-o1,200), and b2 turns in to (120-o1,200+mRTop). The outline then
                // crosses the strip and rounds out and down to y=0 on the right only. For example,
                // with mRTop=10 and o1=0 the left part is (120,190)→(120,190)→curve to
                // (110,200)→curve to (120,210).
                profileFigureActive.StartPoint = new Point(120, 200 - slot.mRTop);
                higlightTopProfileFigureActive.StartPoint = new Point(120, 0);

                // The left highlight runs from (120,0) up only to 200-mRTop, the point where the
                // outline leaves the face.
                LineSegment line15Active = new LineSegment(new Point(120, 200 - slot.mRTop), true);
                BezierSegment b1Active = new BezierSegment(new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200 - slot.mRTop), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), true);
                BezierSegment b2Active = new BezierSegment(new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200 + slot.mRTop), new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                BezierSegment b3Active = new BezierSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), true);
                LineSegment line17Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), true);
                LineSegment line18Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), true);
                LineSegment line19Active = new LineSegment(new Point((130 + slot.mRTop) + slot.mPos2Offset, 0), true);
                // In this branch only the right end of the reference line is adjusted; the left
                // end keeps its default.
                if ((130 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }
                highlightTopLineActive.Add(line15Active);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(b1Active);
                GeoSegCollectionActive.Add(b2Active);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(b3Active);
                GeoSegCollectionActive.Add(line19Active);
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && (!slot.mPos1Conn) && (slot.mPos2Conn) && !(slot.mFlange))
            {
                // Top radius with the right side connected, mirroring the branch above. The
                // outline rises on the left from y=0 and rounds into y=200+mRTop. It rounds out to
                // (130+o2+mRTop,200), comes back in to (130+o2,200-mRTop), and ends on the right
                // face at (130,200-mRTop).
                profileFigureActive.StartPoint = new Point(120 - slot.mPos1Offset - slot.mRTop, 0);
                higlightBotProfileFigureActive.StartPoint = new Point(130, 0);

                // The right face is highlighted from (130,0) up to 200-mRTop, where the outline
                // meets it.
                LineSegment line15Active = new LineSegment(new Point(130, 200 - slot.mRTop), true);
                LineSegment line16Active = new LineSegment(new Point(120 - slot.mPos1Offset - slot.mRTop, 0), true);
                LineSegment line17Active = new LineSegment(new Point(120 - slot.mPos1Offset - slot.mRTop, 200), true);
                BezierSegment bezier4 = new BezierSegment(new Point(120 - slot.mPos1Offset - slot.mRTop, 200), new Point(120 - slot.mPos1Offset - slot.mRTop, 200 + slot.mRTop), new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                // line18 and line19 both end at y=200+mRTop, so together they make one straight
                // run across the bottom of the strip after the left corner curve.
                LineSegment line18Active = new LineSegment(new Point(120, 200 + slot.mRTop), true);
                LineSegment line19Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), true);
                BezierSegment bezier3Active = new BezierSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), true);
                BezierSegment b2Active = new BezierSegment(new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 - slot.mRTop), new Point(130 + slot.mPos2Offset, 200 - slot.mRTop), true);
                LineSegment line20Active = new LineSegment(new Point(130, 200 - slot.mRTop), true);
                // Only the left edge reaches y=0 in this shape, so only the left end of the
                // reference line is checked.
                if ((120 - slot.mPos1Offset - slot.mRTop) < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mPos1Offset - slot.mRTop - 20, 0);
                }

                highlightBotLineActive.Add(line15Active);
                GeoSegCollectionActive.Add(line16Active);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(bezier4);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(line19Active);
                GeoSegCollectionActive.Add(bezier3Active);
                GeoSegCollectionActive.Add(b2Active);
                GeoSegCollectionActive.Add(line20Active);
            }
            else if (slot.mRTop > 0 && slot.mRBot == 0 && (slot.mPos1Conn) && (slot.mPos2Conn) && !(slot.mFlange))
            {
                // Top radius with both sides connected. The outline starts and ends on the faces
                // at y=200-mRTop, bulges out and around on both sides, and no part of it reaches
                // y=0. That is why this branch adjusts neither end of the reference line. Both
                // faces are highlighted from y=0 to 200-mRTop.
                profileFigureActive.StartPoint = new Point(120, 200 - slot.mRTop);
                higlightTopProfileFigureActive.StartPoint = new Point(120, 0);
                higlightBotProfileFigureActive.StartPoint = new Point(130, 0);

                LineSegment line15Active = new LineSegment(new Point(120, 200 - slot.mRTop), true);
                LineSegment line16Active = new LineSegment(new Point(130, 200 - slot.mRTop), true);
                BezierSegment b1Active = new BezierSegment(new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200 - slot.mRTop), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), true);
                BezierSegment b2Active = new BezierSegment(new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200 + slot.mRTop), new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                BezierSegment b3Active = new BezierSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), true);
                BezierSegment b4Active = new BezierSegment(new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 - slot.mRTop), new Point(130 + slot.mPos2Offset, 200 - slot.mRTop), true);
                LineSegment line17Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), true);
                LineSegment line18Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                LineSegment line19Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), true);
                LineSegment line20Active = new LineSegment(new Point(120, 200 - slot.mRTop), true);
                LineSegment line21Active = new LineSegment(new Point(130, 200 - slot.mRTop), true);

                highlightBotLineActive.Add(line16Active);
                highlightTopLineActive.Add(line15Active);
                // Segment order sets the path: line20 ends at the start point, then the outline
                // goes left by o1, round two curves on the left, across at y=200+mRTop, round two
                // curves on the right, and back to the right face at (130,200-mRTop).
                GeoSegCollectionActive.Add(line20Active);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(b1Active);
                GeoSegCollectionActive.Add(b2Active);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(line19Active);
                GeoSegCollectionActive.Add(b3Active);
                GeoSegCollectionActive.Add(b4Active);
                GeoSegCollectionActive.Add(line21Active);
            }
            else if (slot.mRTop == 0 && slot.mRBot >= 0 && (!slot.mPos1Conn) && (!slot.mPos2Conn) && !(slot.mFlange))
            {
                // No top radius and no connection: the cut-out is a plain open rectangle.
                // In this branch mRBot affects nothing, and no bottom curve is drawn.
                profileFigureBotActive.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                // The outline is a plain open rectangle, 120-o1 to 130+o2 wide, from y=0 to y=200.
                // For example, with o1=o2=10 its corners are (110,0), (110,200), (140,200) and
                // (140,0).
                profilebottomFigureActive.StartPoint = new Point(130 + slot.mPos2Offset, 0);

                LineSegment line15Active = new LineSegment(new Point(120 - slot.mPos1Offset, 0), true);
                LineSegment line16Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200), true);
                LineSegment line17Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200), true);
                LineSegment line18Active = new LineSegment(new Point(130 + slot.mPos2Offset, 0), true);

                // Same reference-line adjustment as the first branch, using the rectangle's plain
                // edges because there is no radius to add.
                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }
                if (130 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mPos2Offset + 20, 0);
                }
                // The four outline segments are added in left-to-right order, so the path goes
                // down the left edge to y=200, across, and back to y=0 on the right.
                GeoSegCollectionActive.Add(line15Active);
                GeoSegCollectionActive.Add(line16Active);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(line18Active);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && (slot.mPos1Conn) && (!slot.mPos2Conn) && !(slot.mFlange))
            {
                // No top radius, a positive bottom radius, and the left side connected. The
                // outline is the same plain rectangle as the branch above, and no fillet segment
                // is added, so mRBot only moves where the left highlight begins.
                profileFigureBotActive.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                profilebottomFigureActive.StartPoint = new Point(130 + slot.mPos2Offset, 0);

                LineSegment line15Active = new LineSegment(new Point(120 - slot.mPos1Offset, 0), true);
                LineSegment line16Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200), true);
                LineSegment line17Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200), true);
                LineSegment line18Active = new LineSegment(new Point(130 + slot.mPos2Offset, 0), true);

                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }
                if (130 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mPos2Offset + 20, 0);
                }
                // The highlight starts at y=mRBot rather than 0. For example, with mRBot=25 it
                // runs (120,25)→(120,25)→(120,200).
                higlightTopProfileFigureActive.StartPoint = new Point(120, slot.mRBot);

                LineSegment line19Active = new LineSegment(new Point(120, slot.mRBot), true);
                LineSegment line20Active = new LineSegment(new Point(120, 200), true);

                GeoSegCollectionActive.Add(line15Active);
                GeoSegCollectionActive.Add(line16Active);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(line18Active);
                highlightTopLineActive.Add(line19Active);
                highlightTopLineActive.Add(line20Active);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && (!slot.mPos1Conn) && (slot.mPos2Conn) && !(slot.mFlange))
            {
                // Mirror of the branch above for the right side: the same rectangle, with the
                // highlight on x=130 starting at y=mRBot.
                profileFigureBotActive.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                profilebottomFigureActive.StartPoint = new Point(130 + slot.mPos2Offset, 0);

                LineSegment line15Active = new LineSegment(new Point(120 - slot.mPos1Offset, 0), true);
                LineSegment line16Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200), true);
                LineSegment line17Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200), true);
                LineSegment line18Active = new LineSegment(new Point(130 + slot.mPos2Offset, 0), true);

                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }
                if (130 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mPos2Offset + 20, 0);
                }
                higlightBotProfileFigureActive.StartPoint = new Point(130, slot.mRBot);

                LineSegment line19Active = new LineSegment(new Point(130, slot.mRBot), true);
                LineSegment line20Active = new LineSegment(new Point(130, 200), true);

                GeoSegCollectionActive.Add(line15Active);
                GeoSegCollectionActive.Add(line16Active);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(line18Active);
                highlightBotLineActive.Add(line19Active);
                highlightBotLineActive.Add(line20Active);
            }
            else if (slot.mRTop == 0 && slot.mRBot > 0 && (slot.mPos1Conn) && (slot.mPos2Conn) && !(slot.mFlange))
            {
                // Both sides connected with a positive bottom radius and no top radius: the same
                // rectangle, and both faces highlighted from y=mRBot to y=200.
                profileFigureBotActive.StartPoint = new Point(120 - slot.mPos1Offset, 0);
                profilebottomFigureActive.StartPoint = new Point(130 + slot.mPos2Offset, 0);

                LineSegment line15Active = new LineSegment(new Point(120 - slot.mPos1Offset, 0), true);
                LineSegment line16Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200), true);
                LineSegment line17Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200), true);
                LineSegment line18Active = new LineSegment(new Point(130 + slot.mPos2Offset, 0), true);

                if (120 - slot.mPos1Offset < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mPos1Offset - 20, 0);
                }
                if (130 + slot.mPos2Offset > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mPos2Offset + 20, 0);
                }
                higlightTopProfileFigureActive.StartPoint = new Point(120, slot.mRBot);
                higlightBotProfileFigureActive.StartPoint = new Point(130, slot.mRBot);

                LineSegment line19Active = new LineSegment(new Point(120, slot.mRBot), true);
                LineSegment line20Active = new LineSegment(new Point(120, 200), true);

                LineSegment line21Active = new LineSegment(new Point(130, slot.mRBot), true);
                LineSegment line22Active = new LineSegment(new Point(130, 200), true);

                GeoSegCollectionActive.Add(line15Active);
                GeoSegCollectionActive.Add(line16Active);
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(line18Active);

                highlightTopLineActive.Add(line19Active);
                highlightTopLineActive.Add(line20Active);

                highlightBotLineActive.Add(line21Active);
                highlightBotLineActive.Add(line22Active);
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && (slot.mPos1Conn) && (!slot.mPos2Conn) && !(slot.mFlange))
            {
                // Both radii with the left side connected. The main outline is the same as the
                // top-radius left-connected shape. A separate figure adds a bottom fillet from
                // (120-mRBot,0) curving into the left face at (120,mRBot). The left highlight then
                // runs from (120,mRBot) to (120,200-mRTop). For example, with mRBot=20 and
                // mRTop=10, the fillet goes (100,0)→(120,20) and the highlight goes
                // (120,20)→(120,190).
                profileFigureActive.StartPoint = new Point(120, 200 - slot.mRTop);
                profileFigureBotActive.StartPoint = new Point(120 - slot.mRBot, 0);
                higlightTopProfileFigureActive.StartPoint = new Point(120, slot.mRBot);

                LineSegment line17Active = new LineSegment(new Point(120, 200 - slot.mRTop), true);
                // The fillet's control points are the start point and the corner
                // (120-mRBot,mRBot), so it leaves y=0 going up and meets the face going sideways.
                BezierSegment b1Active = new BezierSegment(new Point(120 - slot.mRBot, 0), new Point(120 - slot.mRBot, slot.mRBot), new Point(120, slot.mRBot), true);
                BezierSegment b2Active = new BezierSegment(new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200 - slot.mRTop), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), true);
                BezierSegment b3Active = new BezierSegment(new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200 + slot.mRTop), new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                BezierSegment b4Active = new BezierSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), true);
                LineSegment line18Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), true);
                LineSegment line19Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), true);
                LineSegment line20Active = new LineSegment(new Point((130 + slot.mPos2Offset) + slot.mRTop, 0), true);

                // On the left it is the fillet, not the outline, that reaches y=0, so the left end
                // is checked against 120-mRBot. The right end is checked against the outline's
                // right edge, 130+mRTop+o2.
                if ((120 - slot.mRBot) < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mRBot - 20, 0);
                }
                if ((130 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }
                highlightTopLineActive.Add(line17Active);
                GeoSegBotCollectionActive.Add(b1Active);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(b2Active);
                GeoSegCollectionActive.Add(b3Active);
                GeoSegCollectionActive.Add(line19Active);
                GeoSegCollectionActive.Add(b4Active);
                GeoSegCollectionActive.Add(line20Active);
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && !slot.mPos1Conn && (slot.mPos2Conn) && !(slot.mFlange))
            {
                // Both radii with the right side connected. The main outline matches the
                // top-radius right-connected shape. The bottom-fillet figure starts on the right
                // face at (130,mRBot) and curves down and out to (130+mRBot,0). The right
                // highlight runs from (130,mRBot) to (130,200-mRTop).
                profileFigureActive.StartPoint = new Point((120 - slot.mPos1Offset) - slot.mRTop, 0);
                profileFigureBotActive.StartPoint = new Point(130, slot.mRBot);
                higlightBotProfileFigureActive.StartPoint = new Point(130, slot.mRBot);

                LineSegment line17Active = new LineSegment(new Point(130, 200 - slot.mRTop), true);
                // The control points (130,mRBot) and (130+mRBot,mRBot) make the curve leave the
                // face going sideways and end on y=0 going down.
                BezierSegment bezier6Active = new BezierSegment(new Point(130, slot.mRBot), new Point(130 + slot.mRBot, slot.mRBot), new Point(130 + slot.mRBot, 0), true);
                LineSegment line18Active = new LineSegment(new Point((120 - slot.mPos1Offset) - slot.mRTop, 0), true);
                LineSegment line19Active = new LineSegment(new Point((120 - slot.mPos1Offset) - slot.mRTop, 200), true);
                BezierSegment bezier3Active = new BezierSegment(new Point((120 - slot.mPos1Offset) - slot.mRTop, 200), new Point((120 - slot.mPos1Offset) - slot.mRTop, 200 + slot.mRTop), new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                LineSegment line20Active = new LineSegment(new Point(120, 200 + slot.mRTop), true);
                LineSegment line21Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), true);
                BezierSegment b4Active = new BezierSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), true);
                BezierSegment b5Active = new BezierSegment(new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 - slot.mRTop), new Point(130 + slot.mPos2Offset, 200 - slot.mRTop), true);
                LineSegment line22Active = new LineSegment(new Point(130, 200 - slot.mRTop), true);

                // Only the left end is adjusted here, from the outline's left edge; the right
                // fillet's extent 130+mRBot is not compared with the right default.
                if (((120 - slot.mPos1Offset) - slot.mRTop) < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mPos1Offset - slot.mRTop - 20, 0);
                }
                highlightBotLineActive.Add(line17Active);
                GeoSegBotCollectionActive.Add(bezier6Active);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(line19Active);
                GeoSegCollectionActive.Add(bezier3Active);
                GeoSegCollectionActive.Add(line20Active);
                GeoSegCollectionActive.Add(line21Active);
                GeoSegCollectionActive.Add(b4Active);
                GeoSegCollectionActive.Add(b5Active);
                GeoSegCollectionActive.Add(line22Active);
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && (slot.mPos1Conn) && (slot.mPos2Conn) && !(slot.mFlange))
            {
                // Both radii with both sides connected. Each bottom fillet gets its own figure,
                // because one PathFigure draws one continuous chain from its StartPoint and the
                // two fillets are not connected. profileFigureBotActive takes the left fillet and
                // profilebottomFigureActive takes the right one.
                profileFigureActive.StartPoint = new Point(120, 200 - slot.mRTop);
                higlightTopProfileFigureActive.StartPoint = new Point(120, slot.mRBot);
                higlightBotProfileFigureActive.StartPoint = new Point(130, slot.mRBot);
                profileFigureBotActive.StartPoint = new Point(120 - slot.mRBot, 0);
                profilebottomFigureActive.StartPoint = new Point(130, slot.mRBot);

                LineSegment line18Active = new LineSegment(new Point(120, 200 - slot.mRTop), true);
                LineSegment line19Active = new LineSegment(new Point(130, 200 - slot.mRTop), true);

                BezierSegment b3Active = new BezierSegment(new Point(120 - slot.mRBot, 0), new Point(120 - slot.mRBot, slot.mRBot), new Point(120, slot.mRBot), true);
                BezierSegment b4Active = new BezierSegment(new Point(130, slot.mRBot), new Point(130 + slot.mRBot, slot.mRBot), new Point(130 + slot.mRBot, 0), true);

                // Here only the fillets reach y=0, so both ends of the reference line are checked
                // against the fillet extents, 120-mRBot and 130+mRBot.
                if ((120 - slot.mRBot) < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mRBot - 20, 0);
                }
                if ((130 + slot.mRBot) > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mRBot + 20, 0);
                }

                // The main outline is the same closed-around shape as the top-radius
                // both-connected branch: it starts and ends on the faces at 200-mRTop.
                BezierSegment b1Active = new BezierSegment(new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200 - slot.mRTop), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), true);
                BezierSegment b2Active = new BezierSegment(new Point((120 - slot.mRTop) - slot.mPos1Offset, 200), new Point((120 - slot.mRTop) - slot.mPos1Offset, 200 + slot.mRTop), new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                BezierSegment b4aActive = new BezierSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 + slot.mRTop), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), true);
                BezierSegment b5Active = new BezierSegment(new Point((130 + slot.mPos2Offset) + slot.mRTop, 200), new Point((130 + slot.mPos2Offset) + slot.mRTop, 200 - slot.mRTop), new Point(130 + slot.mPos2Offset, 200 - slot.mRTop), true);
                LineSegment line20Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200 - slot.mRTop), true);
                LineSegment line21Active = new LineSegment(new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                LineSegment line22Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), true);
                LineSegment line23Active = new LineSegment(new Point(120, 200 - slot.mRTop), true);
                LineSegment line24Active = new LineSegment(new Point(130, 200 - slot.mRTop), true);

                // Each highlight runs from its face's fillet end at y=mRBot to y=200-mRTop,
                // because the highlight figures' StartPoints were set to y=mRBot above.
                highlightTopLineActive.Add(line18Active);
                highlightBotLineActive.Add(line19Active);

                GeoSegBotCollectionActive.Add(b3Active);
                GeoSegBot2CollectionActive.Add(b4Active);
                // line23 ends at the start point, after which the segments trace left, round,
                // across and back to (130,200-mRTop) in the same order as the top-radius
                // both-connected branch.
                GeoSegCollectionActive.Add(line23Active);
                GeoSegCollectionActive.Add(line20Active);
                GeoSegCollectionActive.Add(b1Active);
                GeoSegCollectionActive.Add(b2Active);
                GeoSegCollectionActive.Add(line21Active);
                GeoSegCollectionActive.Add(line22Active);
                GeoSegCollectionActive.Add(b4aActive);
                GeoSegCollectionActive.Add(b5Active);
                GeoSegCollectionActive.Add(line24Active);
            }
            else if (slot.mRTop > 0 && slot.mRBot > 0 && !slot.mPos1Conn && !slot.mPos2Conn && !(slot.mFlange))
            {
                // Both radii with neither side connected: the geometry is identical to the
                // top-radius-only unconnected branch, and mRBot is not read. No branch in the
                // first chain accepts a negative mRTop, and with mRTop>0 none accepts
                // mFlange=true, so such slots get only the reference line and the strip outline.
                profileFigureActive.StartPoint = new Point(120 - slot.mRTop - slot.mPos1Offset, 0);

                BezierSegment b1Active = new BezierSegment(new Point(120 - slot.mRTop - slot.mPos1Offset, 200), new Point(120 - slot.mRTop - slot.mPos1Offset, 200 + slot.mRTop), new Point(120 - slot.mPos1Offset, 200 + slot.mRTop), true);
                BezierSegment b2Active = new BezierSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), new Point(130 + slot.mPos2Offset + slot.mRTop, 200 + slot.mRTop), new Point(130 + slot.mRTop + slot.mPos2Offset, 200), true);
                LineSegment line17Active = new LineSegment(new Point(120 - slot.mRTop - slot.mPos1Offset, 0), true);
                LineSegment line18Active = new LineSegment(new Point(120 - slot.mRTop - slot.mPos1Offset, 200), true);
                LineSegment line19Active = new LineSegment(new Point(130 + slot.mPos2Offset, 200 + slot.mRTop), true);
                LineSegment line20Active = new LineSegment(new Point(130 + slot.mRTop + slot.mPos2Offset, 0), true);
                if (((120 - slot.mRTop) - slot.mPos1Offset) < _bottomLeftLineSegXDefault)
                {
                    boundingboxline1.Point = new Point(120 - slot.mRTop - slot.mPos1Offset - 20, 0);
                }
                if ((130 + slot.mRTop + slot.mPos2Offset) > _bootomRightLineSegXDefault)
                {
                    boundingboxline2.Point = new Point(130 + slot.mRTop + slot.mPos2Offset + 20, 0);
                }
                GeoSegCollectionActive.Add(line17Active);
                GeoSegCollectionActive.Add(line18Active);
                GeoSegCollectionActive.Add(b1Active);
                GeoSegCollectionActive.Add(line19Active);
                GeoSegCollectionActive.Add(b2Active);
                GeoSegCollectionActive.Add(line20Active);
            }

            // Second, independent chain for collar plates. It runs after the shape branch, so it
            // can replace highlights that the shape branch built. This case is a plate on the
            // unconnected left side while the right side is connected.
            if (slot.mPos1CollarPlate && (slot.mPos2Conn) && !(slot.mPos2CollarPlate) && !(slot.mPos1Conn))
            {
                // Writes back into the caller's Slot: the right side's plate flag and heights are
                // set to zero, and that change outlives this call.
                slot.mPos2CollarPlate = false;
                slot.mPos2HTop = 0;
                slot.mPos2HBot = 0;

                // The plate is a rectangle from the left face out to 100 units past the outline's
                // left offset, between y=mPos1HBot and y=200-mPos1HTop. For example, with o1=5,
                // mPos1HTop=30 and mPos1HBot=20 its corners are (120,170), (15,170), (15,20) and
                // (120,20).
                collarPlateTop.StartPoint = new Point(120, 200 - slot.mPos1HTop);
                // Moving the highlight start to y=mPos1HBot, together with the Clear below, leaves
                // the left highlight exactly on the face between the plate's two edges.
                higlightTopProfileFigureActive.StartPoint = new Point(120, slot.mPos1HBot);

                LineSegment line1Active = new LineSegment(new Point(120, slot.mPos1HBot), true);
                LineSegment line17Active = new LineSegment(new Point(120, 200 - slot.mPos1HTop), true);

                LineSegment line2Active = new LineSegment(new Point(120, 200 - slot.mPos1HTop), true);
                LineSegment line4Active = new LineSegment(new Point(120 - slot.mPos1Offset - 100, 200 - slot.mPos1HTop), true);
                LineSegment line5Active = new LineSegment(new Point(120 - slot.mPos1Offset - 100, slot.mPos1HBot), true);
                LineSegment line6Active = new LineSegment(new Point(120, slot.mPos1HBot), true);
                // Clear discards any left-face highlight from the shape branch. The right-face
                // highlight of the connected side is kept.
                highlightTopLineActive.Clear();
                highlightTopLineActive.Add(line1Active);
                highlightTopLineActive.Add(line17Active);

                segementsCollarPlateTop.Add(line2Active);
                segementsCollarPlateTop.Add(line4Active);
                segementsCollarPlateTop.Add(line5Active);
                segementsCollarPlateTop.Add(line6Active);
            }
            else if (slot.mPos2CollarPlate && (slot.mPos1Conn) && !(slot.mPos1CollarPlate) && !(slot.mPos2Conn))
            {
                // Mirror case: a plate on the unconnected right side with the left side connected.
                // The left side's plate flag and heights in the Slot are reset to zero.
                slot.mPos1CollarPlate = false;
                slot.mPos1HTop = 0;
                slot.mPos1HBot = 0;

                // The right highlight is moved so that it spans the face between y=mPos2HBot and
                // y=200-mPos2HTop, the edges of the plate.
                higlightBotProfileFigureActive.StartPoint = new Point(130, slot.mPos2HBot);
                collarPlateTop.StartPoint = new Point(130, 200 - slot.mPos2HTop);

                LineSegment line1Active = new LineSegment(new Point(130, slot.mPos2HBot), true);
                LineSegment line17Active = new LineSegment(new Point(130, 200 - slot.mPos2HTop), true);

                LineSegment line2Active = new LineSegment(new Point(130, 200 - slot.mPos2HTop), true);
                // The right plate reaches 100 units beyond 130+mPos2Offset. For example, with
                // o2=10 its outer edge is at x=240.
                LineSegment line4Active = new LineSegment(new Point(130 + slot.mPos2Offset + 100, 200 - slot.mPos2HTop), true);
                LineSegment line5Active = new LineSegment(new Point(130 + slot.mPos2Offset + 100, slot.mPos2HBot), true);
                LineSegment line6Active = new LineSegment(new Point(130, slot.mPos2HBot), true);

                // The right highlight from the shape branch is replaced; the left one is kept as
                // built.
                highlightBotLineActive.Clear();
                highlightBotLineActive.Add(line1Active);
                highlightBotLineActive.Add(line17Active);

                segementsCollarPlateTop.Add(line2Active);
                segementsCollarPlateTop.Add(line4Active);
                segementsCollarPlateTop.Add(line5Active);
                segementsCollarPlateTop.Add(line6Active);
            }
            else if (slot.mPos1CollarPlate && (slot.mPos2CollarPlate) && !(slot.mPos1Conn) && !(slot.mPos2Conn))
            {
                collarPlateTop.StartPoint = new Point(120, 200 - slot.mPos1HTop);
                higlightTopProfileFigureActive.StartPoint = new Point(120, slot.mPos1HBot);
                higlightBotProfileFigureActive.StartPoint = new Point(130, slot.mPos2HBot);
                collarPlate2Top.StartPoint = new Point(130, 200 - slot.mPos2HTop);

                // line1 and line2 form the right-face highlight and line3 and line4 the left-face
                // one. line5 to line12 trace the two rectangles, each starting from its face.
                LineSegment line1Active = new LineSegment(new Point(130, slot.mPos2HBot), true);
                LineSegment line2Active = new LineSegment(new Point(130, 200 - slot.mPos2HTop), true);

                LineSegment line3Active = new LineSegment(new Point(120, slot.mPos1HBot), true);
                LineSegment line4Active = new LineSegment(new Point(120, 200 - slot.mPos1HTop), true);
                LineSegment line5Active = new LineSegment(new Point(120, 200 - slot.mPos1HTop), true);

                LineSegment line6Active = new LineSegment(new Point(120 - slot.mPos1Offset - 100, 200 - slot.mPos1HTop), true);
                LineSegment line7Active = new LineSegment(new Point(120 - slot.mPos1Offset - 100, slot.mPos1HBot), true);
                LineSegment line8Active = new LineSegment(new Point(120, slot.mPos1HBot), true);

                LineSegment line9Active = new LineSegment(new Point(130, 200 - slot.mPos2HTop), true);
                LineSegment line10Active = new LineSegment(new Point(130 + slot.mPos2Offset + 100, 200 - slot.mPos2HTop), true);
                LineSegment line11Active = new LineSegment(new Point(130 + slot.mPos2Offset + 100, slot.mPos2HBot), true);
                LineSegment line12Active = new LineSegment(new Point(130, slot.mPos2HBot), true);
                highlightTopLineActive.Clear();
                highlightTopLineActive.Add(line3Active);
                highlightTopLineActive.Add(line4Active);

                highlightBotLineActive.Clear();
                highlightBotLineActive.Add(line1Active);
                highlightBotLineActive.Add(line2Active);

                segementsCollarPlateTop.Add(line5Active);
                segementsCollarPlateTop.Add(line6Active);
                segementsCollarPlateTop.Add(line7Active);
                segementsCollarPlateTop.Add(line8Active);

                segementsCollarPlate2Top.Add(line9Active);
                segementsCollarPlate2Top.Add(line10Active);
                segementsCollarPlate2Top.Add(line11Active);
                segementsCollarPlate2Top.Add(line12Active);
            }
            else if ((slot.mPos1Conn) && (slot.mPos2Conn) && !slot.mPos1CollarPlate && !slot.mPos2CollarPlate)
            {
                slot.mPos1CollarPlate = false;
                slot.mPos1HTop = 0;
                slot.mPos1HBot = 0;
                slot.mPos2CollarPlate = false;
                slot.mPos2HTop = 0;
                slot.mPos2HBot = 0;
            }

            // The collections are attached only now, after both chains have finished adding and
            // clearing. A collection that stayed empty gives a figure with no visible segments.
            profileFigureBotActive.Segments = GeoSegBotCollectionActive;
            profilebottomFigureActive.Segments = GeoSegBot2CollectionActive;
            profileFigureActive.Segments = GeoSegCollectionActive;
            higlightTopProfileFigureActive.Segments = highlightTopLineActive;
            higlightBotProfileFigureActive.Segments = highlightBotLineActive;
            collarPlateTop.Segments = segementsCollarPlateTop;
            collarPlate2Top.Segments = segementsCollarPlate2Top;

            // The reference line runs from (20,0) to the left end and on to the right end, each
            // end either its default or moved outward by a branch.
            bottom_segment_collectionActive.Add(boundingboxline1);
            bottom_segment_collectionActive.Add(boundingboxline2);
            boundingBoxActive.Segments = bottom_segment_collectionActive;

            // The strip rectangle is drawn the same in every case, independent of the Slot.
            highlightLineActive.Add(highlightL1);
            highlightLineActive.Add(highlightL2);
            highlightLineActive.Add(highlightL3);
            highlightLineActive.Add(highlightL4);
            highlightFigureActive.Segments = highlightLineActive;

            // The first geometry groups the outline, both bottom fillets, the reference line and
            // the strip rectangle, so they are all drawn with the thin black pen of _profilePath.
            PathFigureCollection pathFigureCollectionActive = new PathFigureCollection();
            pathFigureCollectionActive.Add(profileFigureActive);
            pathFigureCollectionActive.Add(profileFigureBotActive);
            pathFigureCollectionActive.Add(profilebottomFigureActive);
            pathFigureCollectionActive.Add(boundingBoxActive);
            pathFigureCollectionActive.Add(highlightFigureActive);

            // The second geometry carries only the two face highlights for the blue pen.
            PathFigureCollection pathFigureCollection2Active = new PathFigureCollection();
            pathFigureCollection2Active.Add(higlightTopProfileFigureActive);
            pathFigureCollection2Active.Add(higlightBotProfileFigureActive);

            // The third geometry carries the collar-plate rectangles, which may both be empty.
            PathFigureCollection pathFigureCollection3Active = new PathFigureCollection();
            pathFigureCollection3Active.Add(collarPlateTop);
            pathFigureCollection3Active.Add(collarPlate2Top);

            PathGeometry boundingBoxGeo = new PathGeometry { Figures = pathFigureCollectionActive };
            PathGeometry higlightGeo = new PathGeometry { Figures = pathFigureCollection2Active };
            PathGeometry collarPlateGeometry = new PathGeometry { Figures = pathFigureCollection3Active };

            // This replaces the field with a new Path. Fill is Transparent, so any enclosed area
            // is invisible but, unlike a null brush, still takes part in WPF hit testing.
            _profilePath = new Path
            {
                Stroke = Brushes.Black,
                StrokeThickness = .7,
                Data = boundingBoxGeo,
                Fill = Brushes.Transparent
            };
            // The thicker RoyalBlue stroke, 1.7 against 0.7, makes the highlighted faces stand out
            // over the black outline that runs along the same lines.
            _higlightPaths = new Path
            {
                Stroke = Brushes.RoyalBlue,
                StrokeThickness = 1.7,
                Data = higlightGeo,
                Fill = Brushes.Transparent
            };
            // Collar plates use the same black pen as the outline but are kept in their own Path,
            // separate from _profilePath.
            _collarPlatePaths = new Path
            {
                Stroke = Brushes.Black,
                StrokeThickness = 0.7,
                Data = collarPlateGeometry,
                Fill = Brushes.Transparent
            };
        }
    }
}
