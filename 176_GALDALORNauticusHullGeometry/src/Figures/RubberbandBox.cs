/*
 * Draws a rectangular selection box in a DynamicGeometry drawing between a fixed start corner and
 * the cursor, and decides which hull figures the box selects. VisualUpdate builds or rebinds four
 * styled edge segments and records the cursor. Every hit test, IsBox and SetSelectionOptionAuto
 * read that recorded cursor, so VisualUpdate must run before them for a box to exist. The HitTest
 * overloads turn each figure kind into an ordered list of 2D points and pass it to
 * HitTestInternal, which applies the current SelectionOption. Enclosed needs every point inside
 * the box, while Touching needs one point inside or one edge crossing the box border. Reset
 * removes the edge segments from the drawing, while MakeUnvisible only hides them for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.HullGeometry.Styles;

using DynamicGeometry;
using Segment = DynamicGeometry.Segment;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows.Media.Media3D;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class RubberbandBox
    {
        /// <summary>
        /// Chooses how HitTestInternal treats a figure's points; the constructor starts with
        /// Enclosed and SetSelectionOptionAuto can switch it by drag direction.
        /// </summary>
        public enum SelectionOption
        {
            Touching = 1 << 0,
            Enclosed = 1 << 1,
        }

        /// <summary>
        /// Fixed corner where the drag began; VisualUpdate never moves it, only the constructor and
        /// ResetStartPoint set it.
        /// </summary>
        private Point _mStartPoint;
        /// <summary>
        /// Opposite corner, the point last given to VisualUpdate; it equals the start point until
        /// the first update, which makes HitTestInternal return false.
        /// </summary>
        private Point _mCurrentCursorPosition;
        /// <summary>
        /// Either empty or the four edge segments in corner order, the last one closing the box
        /// back to the start corner.
        /// </summary>
        private readonly List<Segment> _mRubberbandboxLines;
        private Drawing _mDrawing;
        private SelectionOption _mSelectionOption;

        public RubberbandBox(Point startPoint, Drawing drawing)
        {
            _mCurrentCursorPosition = _mStartPoint = startPoint;
            _mRubberbandboxLines = new List<Segment>();
            _mDrawing = drawing;

            _mSelectionOption = SelectionOption.Enclosed;
        }

        /// <summary>
        /// Existing segments are kept for the same drawing and the next VisualUpdate rebinds them;
        /// for a different drawing they are removed and the next VisualUpdate creates new ones.
        /// </summary>
        public void ResetStartPoint(Point newStartPoint, Drawing drawing)
        {
            // Collapsing the cursor onto the new start leaves no box, so hit tests return false
            // until VisualUpdate is called again.
            _mCurrentCursorPosition = _mStartPoint = newStartPoint;
            if (drawing != _mDrawing) Reset();
            _mDrawing = drawing;
        }

        public void SetSelectionOption(SelectionOption newSelectionOption)
        {
            _mSelectionOption = newSelectionOption;
        }


        /// <summary>
        /// Auto setting the SelectionOption to touching or enclosed option
        /// </summary>
        public void SetSelectionOptionAuto(bool flipX)
        {
            // Reads the cursor stored by the last VisualUpdate, so call this after VisualUpdate;
            // with no movement the previous option is kept.
            var qCurrentPosition = _mCurrentCursorPosition;
            var qStartPoint = _mStartPoint;

            if (qCurrentPosition == qStartPoint) return;

            //
            // Calculating X value
            //
            var qRubberbandTop = _mCurrentCursorPosition.X;
            var qRubberbandBottom = _mStartPoint.X;
            // Top is the start X unless flipX is set, in which case start and cursor swap roles.
            if (!flipX)
            {
                qRubberbandTop = _mStartPoint.X;
                qRubberbandBottom = _mCurrentCursorPosition.X;
            }

            //if both x-values are greater than 0
            if (qRubberbandTop >= 0 && qRubberbandBottom >= 0)
            {
                if (qRubberbandTop > qRubberbandBottom)
                {
                    _mSelectionOption = SelectionOption.Touching;
                    return;
                }
                _mSelectionOption = SelectionOption.Enclosed;
                return;
            }
            //if x-values are on different sides of the origin and
            //'start X' is greater than 0 and 'end X' is less than 0
            if (qRubberbandTop >= 0 && qRubberbandBottom < 0)
            {
                _mSelectionOption = SelectionOption.Touching;
                return;
            }
            //if x-values are on different sides of the origin and
            //'start X' is less than 0 and 'end X' is greater than 0
            if (qRubberbandTop < 0 && qRubberbandBottom >= 0)
            {
                _mSelectionOption = SelectionOption.Enclosed;
                return;
            }
            //if both x-values are less than 0
            _mSelectionOption = System.Math.Abs(qRubberbandTop) > System.Math.Abs(qRubberbandBottom)
                                    ? SelectionOption.Enclosed
                                    : SelectionOption.Touching;
        }

        public void VisualUpdate(Point currentCursorPos)
        {
            // Set only when segments are freshly built, so they get added to the drawing instead
            // of being rebound.
            bool qUseExsistingGeometry = false;

            // Adjust rubberband to the current cursor position
            IPoint[] qPoints = new IPoint[4];

            // Corners in drawing order: start, start X with cursor Y, cursor, cursor X with start
            // Y; new free points are made on every call.
            qPoints[0] = Factory.CreateFreePoint(_mDrawing, _mStartPoint);
            qPoints[1] = Factory.CreateFreePoint(_mDrawing, new Point(_mStartPoint.X, currentCursorPos.Y));
            qPoints[2] = Factory.CreateFreePoint(_mDrawing, currentCursorPos);
            qPoints[3] = Factory.CreateFreePoint(_mDrawing, new Point(currentCursorPos.X, _mStartPoint.Y));


            // Any count other than four, including the empty list after Reset or a drawing change,
            // rebuilds all edges; Reset first removes any leftover segments from the drawing.
            if (_mRubberbandboxLines.Count != 4)
            {
                Reset();

                for (int j = 0; j < 4; j++)
                {
                    IPoint[] qNodes;
                    // Edges 0 to 2 join corners j and j+1; edge 3 closes corner 3 back to corner
                    // 0.
                    if (j >= 3)
                    {
                        qNodes = new IPoint[] { qPoints[3], qPoints[0] };
                    }
                    else
                    {
                        var qSlice = new ArraySegment<IPoint>(qPoints, j, 2);
                        qNodes = qSlice.ToArray();
                    }

                    // create new Segment
                    var qSegmentLeft = Factory.CreateSegment(_mDrawing, qNodes);

                    // apply style
                    qSegmentLeft.Style = StyleCache.RubberbandStyle;

                    // Index j fixes the edge order that the rebinding branch below relies on.
                    _mRubberbandboxLines.Insert(j, qSegmentLeft);
                }

                qUseExsistingGeometry = true;
            }


            if (qUseExsistingGeometry)
            {
                foreach (var qSegment in _mRubberbandboxLines)
                {
                    qSegment.Visible = true;
                    // Fresh segments appear only once they are added to the drawing.
                    Actions.Add(_mDrawing, qSegment);
                }
            }
            else
            {
                var qSlice = new ArraySegment<IPoint>(qPoints, 0, 2);
                // Rebinding gives each kept segment the new corners in the same edge order used
                // when it was built.
                _mRubberbandboxLines.ElementAt(0).Dependencies = qSlice.ToArray();

                qSlice = new ArraySegment<IPoint>(qPoints, 1, 2);
                _mRubberbandboxLines.ElementAt(1).Dependencies = qSlice.ToArray();

                qSlice = new ArraySegment<IPoint>(qPoints, 2, 2);
                _mRubberbandboxLines.ElementAt(2).Dependencies = qSlice.ToArray();

                _mRubberbandboxLines.ElementAt(3).Dependencies = new IPoint[] { qPoints[3], qPoints[0] };

                foreach (var qSegment in _mRubberbandboxLines)
                {
                    qSegment.Visible = true;
                    // Refreshing visual and existence makes kept segments follow the new corners
                    // and shows them again after MakeUnvisible.
                    qSegment.UpdateVisual();
                    qSegment.UpdateExistence();
                }
            }

            // Stored last; HitTest, IsBox and SetSelectionOptionAuto all read this corner.
            _mCurrentCursorPosition = currentCursorPos;
        }

        /// <summary>
        /// Twice the signed area of triangle p0 p1 p2: positive when p2 is left of the directed
        /// line p0 to p1, negative when right, zero when on it; p0 (0,0), p1 (0,1), p2 (1,0) gives
        /// 0·0 − 1·1 = −1, right of the line.
        /// </summary>
        private double IsLeft(Point p0, Point p1, Point p2)
        {
            return (p1.X - p0.X) * (p2.Y - p0.Y) - (p2.X - p0.X) * (p1.Y - p0.Y);
        }

        public bool HitTest(Point pointToHit)
        {
            // Non-finite coordinates never hit.
            if (double.IsNaN(pointToHit.X) ||
                double.IsNegativeInfinity(pointToHit.X) ||
                double.IsPositiveInfinity(pointToHit.X) ||
                double.IsNaN(pointToHit.Y) ||
                double.IsNegativeInfinity(pointToHit.Y) ||
                double.IsPositiveInfinity(pointToHit.Y))
            {
                return false;
            }
            int qWn1 = 0;
            int qWn2 = 0;
            // With zero width or height the box is a line or a point, and only a point exactly at
            // the start corner counts.
            if (!IsBox())
            {
                return (pointToHit.X == _mStartPoint.X && pointToHit.Y == _mStartPoint.Y);
            }
            // line p1 to p2 from startpoint to X
            // between p1 and p2 far left point
            // a point to left and right
            if (IsLeft(_mStartPoint, new Point(_mStartPoint.X, _mCurrentCursorPosition.Y), pointToHit) < 0)
                qWn1++;
            else
                qWn2++;
            if (IsLeft(new Point(_mStartPoint.X, _mCurrentCursorPosition.Y), _mCurrentCursorPosition, pointToHit) < 0)
                qWn1++;
            else
                qWn2++;
            if (IsLeft(_mCurrentCursorPosition, new Point(_mCurrentCursorPosition.X, _mStartPoint.Y), pointToHit) < 0)
                qWn1++;
            else
                qWn2++;
            if (IsLeft(new Point(_mCurrentCursorPosition.X, _mStartPoint.Y), _mStartPoint, pointToHit) < 0)
                qWn1++;
            else
                qWn2++;

            // Inside means the same side of all four edges; accepting either count covers both
            // loop directions, which follow the drag direction. A point exactly on an edge scores
            // zero there and joins qWn2, so edge points count as inside only when the interior
            // lies on the left.
            return (qWn1 == 4 || qWn2 == 4);
        }

        public bool HitTest(GrStiffener2D longStiff)
        {
            return HitTestInternal(longStiff.VertexCoordinates);
        }

        public bool HitTest(GrTrvStiffener trvStiff)
        {
            // A transverse stiffener is tested as the segment between its two positions; a missing
            // stiffener or position gives no hit.
            if (trvStiff.Stiffener?.Position1 == null || trvStiff.Stiffener.Position2 == null) return false;

            return HitTestInternal(new[]
            {
                new Point(trvStiff.Stiffener.Position1.X, trvStiff.Stiffener.Position1.Y),
                new Point(trvStiff.Stiffener.Position2.X, trvStiff.Stiffener.Position2.Y)
            });
        }

        public bool HitTest(GrTrvStiffenerSpan trvStiffSpan)
        {
            if (trvStiffSpan.Stiffener?.Position1 == null || trvStiffSpan.Stiffener.Position2 == null) return false;

            return HitTestInternal(new[]
            {
                new Point(trvStiffSpan.Stiffener.Position1.X, trvStiffSpan.Stiffener.Position1.Y),
                new Point(trvStiffSpan.Stiffener.Position2.X, trvStiffSpan.Stiffener.Position2.Y)
            });
        }

        public bool HitTest(GrCell2D compartment)
        {
            if (compartment.Points == null || compartment.Points.Count < 1) return false;

            return HitTestInternal(compartment.Points.ToArray());
        }

        public bool HitTest(GrTrvPlate trvPlate)
        {
            // The plate's bounding box is projected to 2D and tested through its four corners in
            // order.
            IBoundingBox qPlateBB = trvPlate.TrvPlate.Plate.GetBoundingBox();

            Point qMinPoint = TrvBulkHelper.ConvertTo2D((Point3DS)qPlateBB.MinPoint, trvPlate.Projection2D);
            Point qMaxPoint = TrvBulkHelper.ConvertTo2D((Point3DS)qPlateBB.MaxPoint, trvPlate.Projection2D);

            Point[] qPoints = new[]
            {
                new Point(qMinPoint.X, qMinPoint.Y),
                new Point(qMaxPoint.X, qMinPoint.Y),
                new Point(qMaxPoint.X, qMaxPoint.Y),
                new Point(qMinPoint.X, qMaxPoint.Y)
            };

            return HitTestInternal(qPoints);
        }

        public bool HitTest(GrTrvSurface trvSurface)
        {
            BoundingBox qPlateBB = trvSurface.TrvSurface.ParentSurface.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED);

            Point qMinPoint = TrvBulkHelper.ConvertTo2D((Point3DS)qPlateBB.MinPoint, trvSurface.Projection2D);
            Point qMaxPoint = TrvBulkHelper.ConvertTo2D((Point3DS)qPlateBB.MaxPoint, trvSurface.Projection2D);

            Point[] qPoints = new[]
            {
                new Point(qMinPoint.X, qMinPoint.Y),
                new Point(qMaxPoint.X, qMinPoint.Y),
                new Point(qMaxPoint.X, qMaxPoint.Y),
                new Point(qMinPoint.X, qMaxPoint.Y)
            };

            return HitTestInternal(qPoints);
        }

        /// <summary>
        /// Plate stiffener elements, and plate seams below, are tested as the line between their
        /// end points.
        /// </summary>
        public bool HitTest(TrvPlateStiffenerElement trvPlateStiffener)
        {
            return HitTestInternal(new[] { trvPlateStiffener.StartPoint, trvPlateStiffener.EndPoint });
        }

        public bool HitTest(GrPlateSeam plateSeam)
        {
            return HitTestInternal(new[] { plateSeam.StartPoint, plateSeam.EndPoint });
        }

        public bool HitTest(GrConnection connection)
        {
            // Here the bounding box's Y and Z are used directly as 2D X and Y, without a
            // projection.
            BoundingBox qBoundingBox = connection.GetBoundingBox();

            Point[] qPoints = new Point[]
            {
                    new Point( qBoundingBox.MinPoint.Y, qBoundingBox.MinPoint.Z),
                    new Point( qBoundingBox.MaxPoint.Y, qBoundingBox.MinPoint.Z),
                    new Point( qBoundingBox.MaxPoint.Y, qBoundingBox.MaxPoint.Z),
                    new Point( qBoundingBox.MinPoint.Y, qBoundingBox.MaxPoint.Z)
            };

            return HitTestInternal(qPoints);
        }

        public bool HitTest(GrPlateProfile plateprofile)
        {
            // An absent plate, no segments, or any segment with missing curve points or fewer than
            // two gives no hit.
            if (plateprofile.Plate == null || plateprofile.Plate.Segments == null || plateprofile.Plate.Segments.Count < 1)
            {
                return false;
            }

            List<Point> qPointList = new List<Point>();
            int qSegmentCount = plateprofile.Plate.Segments.Count;
            for (int i = 0; i < qSegmentCount; i++)
            {
                if (plateprofile.Plate.Segments.ElementAt(i).CurvePoints == null)
                {
                    return false;
                }
                int qNumberOfVertices = plateprofile.Plate.Segments.ElementAt(i).CurvePoints.Count;
                if (qNumberOfVertices < 2)
                {
                    return false;
                }


                // For segments of 3 and 4 curve points the list gets 3 + 3 = 6 points.
                int qStartVertex = i == 0 ? 0 : 1;

                //The first one of two adjacent segments is irrelevant to finding curve points, we have already found it in the last pass
                //over the loop.
                for (int j = qStartVertex; j < qNumberOfVertices; j++)
                {
                    IPoint2D qPoint2D = plateprofile.Plate.Segments.ElementAt(i).CurvePoints.ElementAt(j);
                    qPointList.Add(new Point(qPoint2D.X, qPoint2D.Y));
                }
            }

            return HitTestInternal(qPointList.ToArray());
        }

        /// <summary>
        /// Segments, polylines and Bézier curves pass their vertex or control points straight
        /// through; null or empty arrays give no hit.
        /// </summary>
        public bool HitTest(IGrUVSegment segment)
        {
            if (segment.VertexCoordinates == null || segment.VertexCoordinates.Length == 0)
            {
                return false;
            }

            return HitTestInternal(segment.VertexCoordinates);
        }

        public bool HitTest(Polyline polyline)
        {
            if (polyline.VertexCoordinates == null || polyline.VertexCoordinates.Length == 0)
            {
                return false;
            }

            return HitTestInternal(polyline.VertexCoordinates);
        }

        public bool HitTest(Bezier bezier)
        {
            if (bezier.Info.Points == null || bezier.Info.Points.Length == 0)
            {
                return false;
            }

            return HitTestInternal(bezier.Info.Points);
        }

        /// <summary>
        /// Points form an open polyline: edges join consecutive entries only, with no edge from the
        /// last point back to the first. A box whose start and cursor are equal hits nothing.
        /// </summary>
        private bool HitTestInternal(Point[] iPointOfPolylineStructure)
        {
            if (_mStartPoint == _mCurrentCursorPosition) return false;

            switch (_mSelectionOption)
            {
                case SelectionOption.Touching:
                    // Touching: a hit when the first point is inside, or when any later point is
                    // inside or any edge crosses the box border.
                    if (iPointOfPolylineStructure.Count() == 0) return false;

                    bool qStartPointContain = HitTest(iPointOfPolylineStructure.ElementAt(0));

                    // A single point decides alone.
                    if (iPointOfPolylineStructure.Length == 1 || qStartPointContain == true) return qStartPointContain;

                    for (int i = 0; i < iPointOfPolylineStructure.Length - 1; i++)
                    {
                        if (HitTest(iPointOfPolylineStructure.ElementAt(i + 1)) == true ||
                            IntersectBoundingBoxLines(iPointOfPolylineStructure.ElementAt(i),
                                  iPointOfPolylineStructure.ElementAt(i + 1)) == true)
                            return true;
                    }
                    return false;
                case SelectionOption.Enclosed:
                    // Enclosed: every point must be inside, and one point outside rejects the
                    // figure.
                    if (iPointOfPolylineStructure.Count() == 0) return false;

                    foreach (var qPoint in iPointOfPolylineStructure)
                    {
                        if (HitTest(qPoint) == false)
                            return false;
                    }
                    return true;

            }
            return false;
        }


        /// <summary>
        /// Orders the box corners so that s2 is the minimum corner and s3 the maximum, whatever the
        /// drag direction, then tests the edge against that box. Every Z is 1, so only the X and Y
        /// faces can produce a crossing.
        /// </summary>
        bool IntersectBoundingBoxLines(Point startPLine, Point endPLine)
        {
            Point s1 = new Point(), s2 = new Point(), s3 = new Point();

            // For example, start (0,10) and cursor (5,2) give s2 (0,2) and s3 (5,10).
            if (_mCurrentCursorPosition.X > _mStartPoint.X && _mCurrentCursorPosition.Y < _mStartPoint.Y)
            {
                s1 = new Point(_mCurrentCursorPosition.X, _mStartPoint.Y);
                s2 = new Point(_mStartPoint.X, _mCurrentCursorPosition.Y);
                s3 = s1;
            }
            else if (_mCurrentCursorPosition.X > _mStartPoint.X)
            {
                s1 = _mStartPoint;
                s2 = s1;
                s3 = _mCurrentCursorPosition;
            }
            else if (_mCurrentCursorPosition.Y < _mStartPoint.Y)
            {
                s1 = _mStartPoint;
                s2 = _mCurrentCursorPosition;
                s3 = s1;
            }
            else
            {
                s1 = new Point(_mCurrentCursorPosition.X, _mStartPoint.Y);
                Point tempS4 = new Point(_mStartPoint.X, _mCurrentCursorPosition.Y);
                s2 = s1;
                s3 = tempS4;
            }

            return CheckLineBox(new Vector3D(s2.X, s2.Y, 1), new Vector3D(s3.X, s3.Y, 1),
                                                new Vector3D(startPLine.X, startPLine.Y, 1),
                                                    new Vector3D(endPLine.X, endPLine.Y, 1));
        }

        /// <summary>
        /// b1 and b2 must be the minimum and maximum corners. Segments lying wholly beyond one face
        /// are rejected first; otherwise each face plane is checked for a crossing point that also
        /// lies within the box on the other two axes.
        /// </summary>
        bool CheckLineBox(Vector3D b1, Vector3D b2, Vector3D l1,
                              Vector3D l2)
        {
            if ((l2.X < b1.X && l1.X < b1.X) ||
                 (l2.X > b2.X && l1.X > b2.X) ||
                 (l2.Y < b1.Y && l1.Y < b1.Y) ||
                 (l2.Y > b2.Y && l1.Y > b2.Y) ||
                 (l2.Z < b1.Z && l1.Z < b1.Z) ||
                 (l2.Z > b2.Z && l1.Z > b2.Z))
                return false;

            if (l1.X > b1.X && l1.X < b2.X &&
                    l1.Y > b1.Y && l1.Y < b2.Y &&
                    l1.Z > b1.Z && l1.Z < b2.Z)
                return true;

            Vector3D hit = new Vector3D();

            if ((GetIntersection(l1.X - b1.X, l2.X - b1.X, l1, l2, ref hit) &&
                                  InBox(hit, b1, b2, 1))
                || (GetIntersection(l1.Y - b1.Y, l2.Y - b1.Y, l1, l2, ref hit)
                                  && InBox(hit, b1, b2, 2))
                || (GetIntersection(l1.Z - b1.Z, l2.Z - b1.Z, l1, l2, ref hit)
                                  && InBox(hit, b1, b2, 3))
                || (GetIntersection(l1.X - b2.X, l2.X - b2.X, l1, l2, ref hit)
                                  && InBox(hit, b1, b2, 1))
                || (GetIntersection(l1.Y - b2.Y, l2.Y - b2.Y, l1, l2, ref hit)
                                  && InBox(hit, b1, b2, 2))
                || (GetIntersection(l1.Z - b2.Z, l2.Z - b2.Z, l1, l2, ref hit)
                                  && InBox(hit, b1, b2, 3)))
                return true;

            return false;
        }

        bool GetIntersection(double fDst1, double fDst2, Vector3D p1, Vector3D p2,
                                    ref Vector3D hit)
        {
            // fDst1 and fDst2 are the signed offsets of the two ends from a face plane. A shared
            // sign or a zero end means no strict crossing, and a difference under Tolerance.Snap
            // is rejected to avoid dividing by almost zero.
            if ((fDst1 * fDst2 >= 0) || System.Math.Abs(fDst1 - fDst2) < Tolerance.Snap)
                return false;


            // Linear interpolation: offsets −2 and 3 give the factor 2/5, so the hit lies 0.4 of
            // the way from p1 to p2.
            hit = p1 + (p2 - p1) * (-fDst1 / (fDst2 - fDst1));
            return true;
        }

        /// <summary>
        /// Inclusive check on the two axes other than the crossed face's axis (1 X, 2 Y, 3 Z).
        /// </summary>
        bool InBox(Vector3D hit, Vector3D b1, Vector3D b2, int axis)
        {
            if (axis == 1 && hit.Z >= b1.Z && hit.Z <= b2.Z &&
                    hit.Y >= b1.Y && hit.Y <= b2.Y) return true;
            if (axis == 2 && hit.Z >= b1.Z && hit.Z <= b2.Z &&
                    hit.X >= b1.X && hit.X <= b2.X) return true;
            if (axis == 3 && hit.X >= b1.X && hit.X <= b2.X &&
                    hit.Y >= b1.Y && hit.Y <= b2.Y) return true;

            return false;
        }


        /// <summary>
        /// Removes the edge segments from the drawing while keeping the selection, and empties the
        /// list so the next VisualUpdate builds new ones.
        /// </summary>
        public void Reset()
        {
            if (_mRubberbandboxLines != null && _mRubberbandboxLines.Count > 0)
            {
                foreach (var qSegment in _mRubberbandboxLines)
                {
                    Actions.RemoveKeepSelection(qSegment);
                }
                _mRubberbandboxLines.Clear();
            }
        }

        /// <summary>
        /// Hides the edges but keeps them in the list and the drawing, so the next VisualUpdate
        /// rebinds them and shows them again.
        /// </summary>
        public void MakeUnvisible()
        {
            if (_mRubberbandboxLines != null && _mRubberbandboxLines.Count > 0)
            {
                foreach (var qSegment in _mRubberbandboxLines)
                {
                    var qFigure = (FigureBase)qSegment;

                    qFigure.Visible = false;
                    qFigure.UpdateVisual();
                }
            }
        }

        /// <summary>
        /// True only when the box has non-zero width and non-zero height.
        /// </summary>
        private bool IsBox()
        {
            return _mStartPoint.X - _mCurrentCursorPosition.X != 0 &&
                    _mStartPoint.Y - _mCurrentCursorPosition.Y != 0;
        }
    }
}
