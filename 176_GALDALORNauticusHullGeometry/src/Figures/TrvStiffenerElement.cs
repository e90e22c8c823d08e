/*
 * Draws one transverse stiffener in a 2D section view as a composite figure whose children are
 * straight polylines and cubic Bezier curves. PrepareShape reads _pointsList, which must already
 * hold the web-foot points in local 2D coordinates (GetTrvStiffPoints builds such a list), and
 * needs at least two of them. It picks end web directions, offsets every point by the web height
 * into a flange curve, trims that curve for main-frame end brackets, and splits the result into
 * polyline runs and Bezier segments. All children share one style field, which is set by
 * validation, hover and explicit colour calls and pushed to the children by ApplyCurrentStyle.
 * Model snapshots taken at construction let IsGraphicsModelOutOfDate report when the figure must
 * be rebuilt, and an optional leader-line label is managed alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.HullGeometry.Styles;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// The element's Children are the generated polylines and curves; HitTest answers for the whole
    /// element whenever one of them is hit.
    /// </summary>
    public class TrvStiffenerElement : CompositeFigure
    {
        /// <summary>
        /// Wraps the model stiffener (its Stiffener property) together with its projection, end
        /// positions and PointsList; PointsList[0].FlangeDirection drives both the flange direction
        /// of new points and the style choice.
        /// </summary>
        public TrvStiffener2DIntersect Stiffener { get; protected set; }

        /// <summary>
        /// Web-foot points in local 2D, in curve order; PrepareShape and CreateFlangeCurve read its
        /// first and last entries and the point pairs between them.
        /// </summary>
        protected List<TrvStiffenerPoint> _pointsList;
        protected bool _canBeVisible = true;
        /// <summary>
        /// Stays at the origin until PrepareLabelAt moves it half a web height away from the label
        /// position.
        /// </summary>
        private Point _center = new(0.0, 0.0);
        /// <summary>
        /// The one style given to every child; SetCurrentStyle, AssignHoverStyle and AssignStyle
        /// replace it, and ApplyCurrentStyle propagates it.
        /// </summary>
        private IFigureStyle _currentStyle;
        /// <summary>
        /// True only while the last SetCurrentStyle chose the red error style, so a later
        /// revalidation knows it must pick a normal style again.
        /// </summary>
        private bool _hasErrorStyle;
        private readonly IFigureStyle _normalStyle;
        private readonly IFigureStyle _dashedStyle;
        private readonly IFigureStyle _floorStyle;

        /// <summary>
        /// Property snapshots of the owning panel and of the stiffener taken in the constructor;
        /// IsGraphicsModelOutOfDate compares them with fresh ones.
        /// </summary>
        protected PanelModelProperties _panelProperties;
        protected StiffenerModelProperties _stiffenerProperties;

        /// <summary>
        /// Created at most once, by PrepareLabelAt; null until then, which makes the label methods
        /// no-ops.
        /// </summary>
        protected GrLabelWithLeaderLine _label;
        /// <summary>
        /// Colour in effect when the mouse entered, put back when it leaves.
        /// </summary>
        private Color _restoreHoverColor;

        /// <summary>
        /// Records the snapshots and picks the initial style, but builds no geometry; the shape
        /// comes from a later PrepareShape call.
        /// </summary>
        protected TrvStiffenerElement(Drawing draw, TrvStiffener2DIntersect stiffener,
            IFigureStyle normalStyle, IFigureStyle dashedStyle, IFigureStyle floorStyle)
        {
            Stiffener = stiffener;

            _panelProperties = new PanelModelProperties(stiffener.Stiffener.GetAncestor<Panel>());
            _stiffenerProperties = new StiffenerModelProperties(stiffener.Stiffener);

            drawing = draw;
            _normalStyle = normalStyle;
            _dashedStyle = dashedStyle;
            _floorStyle = floorStyle;

            // Called without isValidate, so a valid stiffener always gets its style from purpose
            // and flange direction here.
            SetCurrentStyle();
        }

        protected virtual void PrepareLabel()
        {
        }

        public override string ToString()
        {
            // The label is used only when the whole chain up to the parent panel's name is
            // present; otherwise the base text is returned.
            if (Stiffener?.Stiffener?.ParentGroup?.ParentPanel?.Name != null)
            {
                return Stiffener.Stiffener.Name + "/" + Stiffener.Stiffener.IdNo +
                       " - " + Stiffener.Stiffener.ParentGroup.ParentPanel.Name;
            }

            return base.ToString();
        }

        /// <summary>
        /// Reads the colour from the first child's style, which must be a LineStyle or the cast
        /// throws.
        /// </summary>
        public Color GetElementColor()
        {
            // Before PrepareShape has run there are no children, so a warning is logged and
            // Transparent is returned instead of a colour.
            if (Children == null || Children.Count == 0)
            {
                LogService.WarningMessage(Constants.LogServiceModellingCategory,
                    "Fail to create plate " +
                    Stiffener.Stiffener?.DisplayName + " on panel " +
                    Stiffener.Stiffener?.Panel.Name + ".");

                return Colors.Transparent;
            }

            return ((LineStyle)Children.First().Style).Color;
        }

        public string ToolTipInfo { get; set; }

        protected void PrepareShape()
        {
            ZIndex = 56;
            List<List<IFigure>> points = new();
            List<List<IFigure>> beziers = new();

            // Either direction may be replaced by a vector to the stiffener top when an end point
            // coincides with the stiffener's start or end point.
            GetStartEndWebDirection(out var startWebDir, out var endWebDir);
            // Web height from the first profile entry; it is the offset distance from the web foot
            // to the flange for every point.
            var stiffenerHeight = Stiffener.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;

            // With fewer than two points this list comes back empty and the First and Last calls
            // below have nothing to read, so _pointsList must hold two or more points.
            var movedPoints =
                CreateFlangeCurve(stiffenerHeight, startWebDir,
                    endWebDir);

            // Without brackets the flange ends are simply the first and last offset points.
            CurvePoint start = movedPoints.First().CurvePoint;
            CurvePoint end = movedPoints.Last().CurvePoint;

            // For main-frame stiffeners a positive bracket length moves the flange end to a point
            // that far from the web foot along the end web direction; GetPointInDirection
            // normalises the direction first, so the length is exact.
            if (Stiffener.Stiffener.IsMainFrameStiffener)
            {
                StiffenerMainFrameEndBrackets brackets = Stiffener.Stiffener.MainFrameEndBrackets;
                if (brackets.LowerBracketLa.ValueInMeter > 0)
                {
                    start = GetPointInDirection(_pointsList.First().CurvePoint,
                        brackets.LowerBracketLa.ValueInMeter,
                        startWebDir.Item2);
                }

                if (brackets.UpperBracketLa.ValueInMeter > 0)
                {
                    end = GetPointInDirection(_pointsList.Last().CurvePoint,
                        brackets.UpperBracketLa.ValueInMeter,
                        endWebDir.Item2);
                }

                // Passed by ref: the method swaps movedPoints for a trimmed list, so the polylines
                // and Beziers below are built from the trimmed points and the bracket curves are
                // kept separately.
                beziers.AddRange(PrepareBeziersBrackets(Stiffener, ref movedPoints, brackets, start, end));
            }


            // Two short lines, one at each end, joining the web foot to the flange end.
            points.AddRange(PrepareStartEndPolylines(_pointsList.First().CurvePoint, start, _pointsList.Last().CurvePoint, end));
            // Runs whose joints are Transition on both sides become polylines; every other pair of
            // consecutive points becomes a Bezier, so each pair is drawn once.
            points.AddRange(PreparePolylines(movedPoints));
            beziers.AddRange(PrepareBeziers(movedPoints));

            // Every new child gets the current style, which may already be the error or hover
            // style.
            foreach (List<IFigure> point in points)
            {
                Polyline polyline = Factory.CreatePolyline(drawing, point);
                polyline.Style = _currentStyle;
                Children.Add(polyline);
            }

            foreach (List<IFigure> bezier in beziers)
            {
                var curve = Factory.CreateBezier(drawing, bezier);
                curve.Style = _currentStyle;
                Children.Add(curve);
            }
        }

        /// <summary>
        /// By default each end uses the web direction of the first or last point. If a point lies
        /// within Tolerance.Snap of the stiffener's start or end point, the direction is replaced
        /// by the vector to the stiffener top divided by the web height. For example, height 0.3
        /// and a vector (0.06, 0.3) give (0.2, 1.0); CreateFlangeCurve multiplies by 0.3 again, so
        /// the offset reproduces (0.06, 0.3) exactly.
        /// </summary>
        protected virtual void GetStartEndWebDirection(out System.Tuple<TrvStiffenerPoint, Vector2D> startVector,
            out System.Tuple<TrvStiffenerPoint, Vector2D> endVector)
        {
            TrvStiffenerPoint start = _pointsList.First();
            TrvStiffenerPoint end = _pointsList.Last();

            startVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(start, start.WebDirection);
            endVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(end, end.WebDirection);
            var stiffenerHeight = Stiffener.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight;

            // Each match is looked for anywhere in the list, not only at its ends; when a match is
            // not found that end keeps its default direction.
            var startTopCurveIntersectPoint = _pointsList.FirstOrDefault(p =>
                (p.CurvePoint.Point3D - Stiffener.StartPoint).Length < Tolerance.Snap);
            var endTopCurveIntersectPoint =
                _pointsList.FirstOrDefault(p =>
                    (p.CurvePoint.Point3D - Stiffener.EndPoint).Length < Tolerance.Snap);

            if (startTopCurveIntersectPoint != null)
            {
                // Main-frame stiffeners measure toward the top with the bracket length; others use
                // the web height.
                var laY = Stiffener.Stiffener.IsMainFrameStiffener
                    ? Stiffener.Stiffener.MainFrameEndBrackets.LowerBracketLa
                    : stiffenerHeight;

                var vecToTop = TransverseStiffenerGeometry.GetVectorToTopOfStiffener(Stiffener.StartPosition,
                    startTopCurveIntersectPoint.WebDirection, laY, stiffenerHeight);

                // A null vector from the geometry helper leaves the default direction in place.
                if (vecToTop != null)
                {
                    startVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(startTopCurveIntersectPoint,
                        new Vector2D(
                            vecToTop.X / stiffenerHeight.ValueInMeter, vecToTop.Y / stiffenerHeight.ValueInMeter)
                    );
                }
            }

            if (endTopCurveIntersectPoint != null)
            {
                var laY = Stiffener.Stiffener.IsMainFrameStiffener
                    ? Stiffener.Stiffener.MainFrameEndBrackets.UpperBracketLa
                    : stiffenerHeight;

                var vecToTop = TransverseStiffenerGeometry.GetVectorToTopOfStiffener(Stiffener.EndPosition,
                    endTopCurveIntersectPoint.WebDirection, laY, stiffenerHeight);

                if (vecToTop != null)
                {
                    endVector = new System.Tuple<TrvStiffenerPoint, Vector2D>(endTopCurveIntersectPoint,
                        new Vector2D(
                            vecToTop.X / stiffenerHeight.ValueInMeter, vecToTop.Y / stiffenerHeight.ValueInMeter));
                }
            }

            // Applies only to main-frame stiffeners, when neither matched point is the list's own
            // first or last entry; a missing match counts as not equal. Each tuple still carries
            // its own point, so CreateFlangeCurve is unaffected, but PrepareShape then applies the
            // lower bracket with the direction from the former end tuple.
            if (Stiffener.Stiffener.IsMainFrameStiffener && startTopCurveIntersectPoint != start &&
                endTopCurveIntersectPoint != end)
            {
                (endVector, startVector) = (startVector, endVector);
            }
        }

        /// <summary>
        /// Offsets the web-foot polyline by the web height to give the flange line. The first and
        /// last points are moved straight along their web directions. Each interior point becomes
        /// the intersection of the two segments next to it, after each segment is shifted sideways
        /// to the web side; a point is added only when that corner passes the cap tests below.
        /// Every result point gets a copied CurvePoint, so _pointsList is not altered.
        /// </summary>
        private List<TrvStiffenerPoint> CreateFlangeCurve(double stiffenerHeight,
            System.Tuple<TrvStiffenerPoint, Vector2D> startWebDir,
            System.Tuple<TrvStiffenerPoint, Vector2D> endWebDir)
        {
            var res = new List<TrvStiffenerPoint>();
            // A single point or an empty list gives no flange, and no curve is built.
            if (_pointsList.Count < 2)
            {
                return res;
            }

            var directions = new List<Vector2D>();

            // A new vector is made for each point so that overriding X and Y for the matched ends
            // leaves the point's own WebDirection untouched.
            foreach (var v in _pointsList)
            {
                var direction = new Vector2D(v.WebDirection.X, v.WebDirection.Y);
                if (v == startWebDir.Item1)
                {
                    direction.X = startWebDir.Item2.X;
                    direction.Y = startWebDir.Item2.Y;
                }

                if (v == endWebDir.Item1)
                {
                    direction.X = endWebDir.Item2.X;
                    direction.Y = endWebDir.Item2.Y;
                }

                directions.Add(direction);
            }

            // Cap segments through the first and last points run along their web directions, from
            // one height behind the foot to two heights in front. For example, a point at (0, 0)
            // with direction (0, 1) and height 0.5 gives a cap from (0, -0.5) to (0, 1.0). Corner
            // tests below check whether the line from a point to its corner crosses these caps.
            var geoStart =
                new Point3D(0,
                    _pointsList[0].Position.X -
                    directions[0].X * stiffenerHeight,
                    _pointsList[0].Position.Y -
                    directions[0].Y * stiffenerHeight);
            var geoEnd = new Point3D(0, _pointsList[0].Position.X + directions[0].X * stiffenerHeight * 2,
                _pointsList[0].Position.Y + directions[0].Y * stiffenerHeight * 2);
            var geoStartLast = new Point3D(0, _pointsList[_pointsList.Count - 1].Position.X -
                                              directions[_pointsList.Count - 1].X * stiffenerHeight,
                _pointsList[_pointsList.Count - 1].Position.Y -
                directions[_pointsList.Count - 1].Y * stiffenerHeight);
            var geoEndLast = new Point3D(0, _pointsList[_pointsList.Count - 1].Position.X +
                                            directions[_pointsList.Count - 1].X * stiffenerHeight *
                                            2,
                _pointsList[_pointsList.Count - 1].Position.Y + directions[_pointsList.Count - 1].Y *
                stiffenerHeight *
                2);

            // The first flange point is the first foot point moved one web height along its
            // direction.
            TrvStiffenerPoint firstStart;
            firstStart = new TrvStiffenerPoint
            {
                Position = new Point2D
                {
                    X = _pointsList[0].Position.X + directions[0].X *
                        stiffenerHeight,
                    Y = _pointsList[0].Position.Y + directions[0].Y *
                        stiffenerHeight
                },
                CurvePoint = new CurvePoint(_pointsList[0].CurvePoint),
                FlangeDirection = _pointsList[0].FlangeDirection,
                WebDirection = directions[0]
            };

            res.Add(firstStart);

            // A sliding window over the points: previousPoint and tmpPoint bound the incoming
            // segment and nextPoint the outgoing one. previousTmpDirection is a web direction used
            // only to tell which side the web is on.
            var previousPoint = _pointsList[0];
            var tmpPoint = _pointsList[1];
            var previousTmpDirection = directions[1];

            for (var i = 1; i < _pointsList.Count - 1; i++)
            {
                var nextPoint = _pointsList[i + 1];
                var nextNextPointDirection = directions[i + 1];

                Vector3D previousGeo =
                    new(0, previousTmpDirection.X, previousTmpDirection.Y);
                // Unit directions of the incoming and outgoing segments; their lengths are kept
                // for the fallback when the offset lines do not meet.
                Vector3DS tmpGeo = new(0, tmpPoint.Position.X - previousPoint.Position.X,
                    tmpPoint.Position.Y - previousPoint.Position.Y);
                double tmpLength = tmpGeo.Length;
                tmpGeo.Normalize();
                Vector3DS nextGeo = new(0, nextPoint.Position.X - tmpPoint.Position.X,
                    nextPoint.Position.Y - tmpPoint.Position.Y);
                double nextLength = nextGeo.Length;
                nextGeo.Normalize();

                // (0, -z, y) turns the segment direction 90 degrees in the Y–Z plane. It is
                // negated when it lies on the other side of the segment from the reference web
                // direction, so the offset always goes toward the web.
                Vector3DS tmpGeoStart = new(0, -tmpGeo.Z, tmpGeo.Y);
                tmpGeoStart.Normalize();
                if (IsWebLeftOfGeometry(tmpGeo, tmpGeoStart) != IsWebLeftOfGeometry(tmpGeo, previousGeo))
                {
                    tmpGeoStart.Negate();
                }

                Vector3DS nextGeoEnd = new(0, -nextGeo.Z, nextGeo.Y);
                nextGeoEnd.Normalize();
                if (IsWebLeftOfGeometry(nextGeo, nextGeoEnd) != IsWebLeftOfGeometry(nextGeo, previousGeo))
                {
                    nextGeoEnd.Negate();
                }

                // intP1 to intP2 is the incoming segment shifted by the web height and stretched 5
                // units past tmpPoint. intP3 to intP4 is the outgoing segment shifted the same way
                // and started 5 units before tmpPoint. The stretch lets the two shifted segments
                // still meet at a sharp corner.
                Point3DS intP1 = new()
                {
                    X = 0,
                    Y = previousPoint.Position.X + tmpGeoStart.Y * stiffenerHeight,
                    Z = previousPoint.Position.Y + tmpGeoStart.Z * stiffenerHeight
                };
                Point3DS intP2 = new()
                {
                    X = 0,
                    Y = tmpPoint.Position.X + tmpGeoStart.Y * stiffenerHeight + tmpGeo.Y * 5,
                    Z = tmpPoint.Position.Y + tmpGeoStart.Z * stiffenerHeight + tmpGeo.Z * 5
                };
                Point3DS intP3 = new()
                {
                    X = 0,
                    Y = tmpPoint.Position.X + nextGeoEnd.Y * stiffenerHeight - nextGeo.Y * 5,
                    Z = tmpPoint.Position.Y + nextGeoEnd.Z * stiffenerHeight - nextGeo.Z * 5
                };
                Point3DS intP4 = new()
                {
                    X = 0,
                    Y = nextPoint.Position.X + nextGeoEnd.Y * stiffenerHeight,
                    Z = nextPoint.Position.Y + nextGeoEnd.Z * stiffenerHeight
                };

                if (Poly3D.IntersectTwoLineSegments(intP1, intP2,
                        intP3, intP4, Tolerance.Snap, out var intersect,
                        Tolerance.SnapSquared))
                {
                    Point3DS tmpPForCheck = new()
                    {
                        X = 0,
                        Y = tmpPoint.Position.X,
                        Z = tmpPoint.Position.Y
                    };

                    // When the line from tmpPoint to the corner crosses the start cap, the corner
                    // is dropped and the window moves on with no point added.
                    if (Poly3D.IntersectTwoLineSegments(tmpPForCheck, intersect,
                            geoStart, geoEnd, Tolerance.Snap,
                            out _, double.Epsilon))
                    {
                        previousPoint = tmpPoint;
                        tmpPoint = nextPoint;
                        previousTmpDirection = nextNextPointDirection;
                    }
                    else if (Poly3D.IntersectTwoLineSegments(tmpPForCheck, intersect,
                                 geoStartLast, geoEndLast, Tolerance.Snap,
                                 out _, double.Epsilon))
                    {
                        // For the first interior point only, if the shifted start of the incoming
                        // segment is not near the corner, its line to the corner does not cross
                        // the start cap, and it lies at least one web height plus Snap from the
                        // cap end, that shifted start is added as an extra point. Its outgoing
                        // angle code is copied from tmpPoint's incoming one.
                        if (i == 1 && intP1.DistanceToSquared(intersect) > Tolerance.Snap)
                        {
                            if (!Poly3D.IntersectTwoLineSegments(intP1, intersect,
                                    geoStart, geoEnd, Tolerance.Snap,
                                    out _, double.Epsilon))
                            {
                                Vector3DS diffVec = intP1 - geoEnd;
                                if (diffVec.Length >= stiffenerHeight + Tolerance.Snap)
                                {
                                    firstStart = new TrvStiffenerPoint
                                    {
                                        Position = new Point2D
                                        {
                                            X = intP1.Y,
                                            Y = intP1.Z
                                        },
                                        CurvePoint = new CurvePoint(previousPoint.CurvePoint),
                                        FlangeDirection = previousPoint.FlangeDirection
                                    };
                                    firstStart.CurvePoint.AngleOutCode =
                                        tmpPoint.CurvePoint.AngleInCode;
                                    firstStart.WebDirection = new Vector2D(tmpGeoStart.Y, tmpGeoStart.Z);
                                    res.Add(firstStart);
                                }
                            }
                        }

                        // The corner itself becomes a flange point, copying tmpPoint's CurvePoint
                        // and flange direction.
                        firstStart = new TrvStiffenerPoint
                        {
                            Position = new Point2D
                            {
                                X = intersect.Y,
                                Y = intersect.Z
                            },
                            CurvePoint = new CurvePoint(tmpPoint.CurvePoint),
                            FlangeDirection = tmpPoint.FlangeDirection
                        };
                        // A point marked as reversed gets its in and out angle codes swapped on
                        // the copy.
                        if (tmpPoint.IsReversedDirection)
                        {
                            ReversePoint(firstStart.CurvePoint);
                        }

                        // This web direction is the raw corner-minus-foot vector, not normalised,
                        // so its length is about one web height.
                        firstStart.WebDirection = new Vector2D(firstStart.Position.X - tmpPoint.Position.X,
                            firstStart.Position.Y - tmpPoint.Position.Y);
                        res.Add(firstStart);

                        // For the last interior point a mirror check adds the shifted end of the
                        // outgoing segment, with its incoming angle code copied from tmpPoint's
                        // outgoing one.
                        if (i == _pointsList.Count - 2)
                        {
                            if (!Poly3D.IntersectTwoLineSegments(intersect, intP4,
                                    geoStartLast, geoEndLast, Tolerance.Snap,
                                    out _, double.Epsilon))
                            {
                                var diffVec = intP4 - geoEndLast;
                                if (diffVec.Length >= stiffenerHeight + Tolerance.Snap)
                                {
                                    firstStart = new TrvStiffenerPoint
                                    {
                                        Position = new Point2D
                                        {
                                            X = intP4.Y,
                                            Y = intP4.Z
                                        },
                                        CurvePoint = new CurvePoint(nextPoint.CurvePoint),
                                        FlangeDirection = nextPoint.FlangeDirection
                                    };
                                    firstStart.CurvePoint.AngleInCode = tmpPoint.CurvePoint.AngleOutCode;
                                    firstStart.WebDirection = new Vector2D(tmpGeoStart.Y, tmpGeoStart.Z);
                                    res.Add(firstStart);
                                }
                            }
                        }

                        previousPoint = tmpPoint;
                        tmpPoint = nextPoint;
                        previousTmpDirection = nextNextPointDirection;
                    }
                }
                else
                {
                    // When the shifted segments do not meet, the window moves on only if the
                    // incoming segment is shorter or the next point is fixed or free. Otherwise
                    // previousPoint and tmpPoint stay, and the next pass pairs them with the
                    // following point.
                    if ((tmpLength < nextLength) || nextPoint.CurvePoint.IsFixedOrFree())
                    {
                        previousPoint = tmpPoint;
                        tmpPoint = nextPoint;
                        previousTmpDirection = nextNextPointDirection;
                    }
                }
            }

            // The last flange point mirrors the first: the last foot point moved one web height
            // along its direction, with angle codes swapped when reversed.
            var lastPoint = _pointsList.Last();
            firstStart = new TrvStiffenerPoint
            {
                Position = new Point2D()
                {
                    X = lastPoint.Position.X +
                        directions[_pointsList.Count - 1].X * stiffenerHeight,
                    Y = lastPoint.Position.Y +
                        directions[_pointsList.Count - 1].Y * stiffenerHeight
                },
                CurvePoint = new CurvePoint(lastPoint.CurvePoint),
                FlangeDirection = lastPoint.FlangeDirection,
                WebDirection = directions[_pointsList.Count - 1]
            };

            if (lastPoint.IsReversedDirection)
            {
                ReversePoint(firstStart.CurvePoint);
            }

            res.Add(firstStart);

            // Each result CurvePoint is rewritten so that Y and Z hold its local 2D position while
            // X keeps the original value. The points are then chained into a new intersection
            // curve. A point within SnapSquared of the last one added is left out of the curve but
            // stays in the returned list.
            var curve = Curve.CreateIntersectionCurve();
            foreach (var pl in res)
            {
                pl.CurvePoint.Point3D = new Point3D(pl.CurvePoint.X,
                    pl.Position.X,
                    pl.Position.Y);
                if (curve.CurvePoints.Count == 0 ||
                    pl.CurvePoint.DistanceToSquared(
                        curve.CurvePoints[curve.CurvePoints.Count - 1]) >
                    Tolerance.SnapSquared)
                {
                    curve.AddCurvePoint(pl.CurvePoint);
                }
            }

            curve.CreateCurveSegments();
            return res;
        }

        /// <summary>
        /// Swaps a point's in and out angle codes in place.
        /// </summary>
        private static void ReversePoint(CurvePoint curvePoint)
        {
            (curvePoint.AngleInCode, curvePoint.AngleOutCode) = (curvePoint.AngleOutCode, curvePoint.AngleInCode);
        }

        /// <summary>
        /// Builds window points from model curve points and matching 3D web directions,
        /// transforming both into the projection's local frame and keeping local X and Y. Lists of
        /// different lengths give an empty result. Every point takes its flange direction from
        /// Stiffener.PointsList[0].
        /// </summary>
        protected List<TrvStiffenerPoint> GetTrvStiffPoints(List<CurvePoint> points,
            List<Vector3D> webDirections, Projection2D proj2D)
        {
            var res = new List<TrvStiffenerPoint>();
            if (points.Count != webDirections.Count)
            {
                return res;
            }

            for (var i = 0; i < points.Count; i++)
            {
                CurvePoint p = points[i];
                Vector3D v = webDirections[i];
                Vector3D trf = proj2D.WorldToLocal.Transform((Vector3DS)v);
                Point3D pos = proj2D.WorldToLocal.Transform(p.Point3D);
                res.Add(new TrvStiffenerPoint
                {
                    CurvePoint = p,
                    FlangeDirection = Stiffener.PointsList[0].FlangeDirection,
                    WebDirection = new Vector2D {X = trf.X, Y = trf.Y},
                    Position = new Point2D {X = pos.X, Y = pos.Y}
                });
            }

            return res;
        }

        /// <summary>
        /// Reruns the error check in validation mode, so a hover or assigned colour is kept unless
        /// the error state changed, and then pushes the result to every child.
        /// </summary>
        public void UpdateValidationGraphics()
        {
            SetCurrentStyle(true);
            ApplyCurrentStyle();
        }

        protected void ApplyCurrentStyle()
        {
            // Only children whose style differs from the current one are reassigned.
            foreach (IFigure figure in Children)
            {
                if (figure.Style != _currentStyle)
                {
                    figure.Style = _currentStyle;
                }
            }
        }

        /// <summary>
        /// An error or a failed validation always gives a red one-unit line. With isValidate set, a
        /// valid stiffener keeps its current style unless it was last given the error style, so a
        /// hover or assigned colour survives revalidation. Otherwise tank-top stiffeners use the
        /// floor style, and other stiffeners use the normal style for a positive flange direction
        /// or a T-bar, and the dashed style for the rest.
        /// </summary>
        protected void SetCurrentStyle(bool isValidate = false)
        {
            // An error or any validity other than Success overrides every other style and is
            // remembered in _hasErrorStyle.
            if (Stiffener.Stiffener.HasError() ||
                Stiffener.Stiffener.Validity != EnumValidation.Success)
            {
                _currentStyle = StyleCache.GetLineStyle(1d, Colors.Red);
                _hasErrorStyle = true;
                return;
            }

            // In validation mode a valid stiffener that was not shown as an error keeps whatever
            // style it has.
            if (isValidate && !_hasErrorStyle)
            {
                return;
            }

            _hasErrorStyle = false;

            if (Stiffener.Purpose == StiffenerPurpose.TankTop)
            {
                _currentStyle = _floorStyle;
            }
            else
            {
                // A missing profile entry counts as not a T-bar. If the flange-direction
                // comparison involves null it is false, so such a stiffener gets the dashed style
                // unless it is a T-bar.
                var isTBar = Stiffener?.Stiffener?.ProfilePropertyEntries.FirstOrDefault()?.Properties.IsTBar ?? false;
                _currentStyle = Stiffener?.PointsList[0].FlangeDirection > 0 || isTBar ? _normalStyle : _dashedStyle;
            }
        }

        public bool IsGraphicsModelOutOfDate()
        {
            // Any change in the panel or stiffener properties since construction marks the figure
            // stale, whatever the geometry says.
            if (!_panelProperties.Equals(
                    new PanelModelProperties(Stiffener.Stiffener.GetAncestor<Panel>()))
                || !_stiffenerProperties.Equals(
                    new StiffenerModelProperties(Stiffener.Stiffener)))
            {
                return true;
            }

            Point3D? curveStart =
                Stiffener?.Stiffener?.Path.StartPoint;

            Point3D? curveEnd =
                Stiffener?.Stiffener?.Path.EndPoint;

            // A stiffener without a path start is always reported as stale.
            if (!curveStart.HasValue)
            {
                return true;
            }
            
            var startPoint = ConvertTo2D(curveStart.Value);
            var endPoint = ConvertTo2D(curveEnd.Value);

            // Path ends are projected to 2D and compared with the drawn end positions as squared
            // distances against Tolerance.Snap.
            var d1 = DistanceSquaredBetween(startPoint, Stiffener.Position1);
            var d2 = DistanceSquaredBetween(endPoint, Stiffener.Position2);

            // A path that runs in the opposite direction still matches: if start and end match
            // Position2 and Position1, the second check passes and false is returned.
            if (d1 > Tolerance.Snap || d2 > Tolerance.Snap)
            {
                d1 = DistanceSquaredBetween(startPoint, Stiffener.Position2);
                d2 = DistanceSquaredBetween(endPoint, Stiffener.Position1);
            }

            return d1 > Tolerance.Snap ||
                   d2 > Tolerance.Snap;
        }

        /// <summary>
        /// Check if the element belongs to the given panel or if it belongs to any panel where the element is a linked object
        /// </summary>
        public bool BelongsToPanel(Panel panel)
        {
            if (panel == null || Stiffener?.Stiffener == null)
            {
                return false;
            }

            // A direct match on the owning panel wins; otherwise the panel counts only if a
            // stiffener placed on it links back to this stiffener through its global model
            // reference.
            if (Stiffener.Stiffener.Panel == panel)
            {
                return true;
            }

            return Stiffener.Stiffener.GetReferrers().OfType<Stiffener>()
                .Any(s => s.GlobalModelReference.Value == Stiffener.Stiffener
                          && s.Panel == panel);
        }

        public bool ModelStiffenerEquals(Stiffener stiffener)
        {
            if (stiffener == null || Stiffener?.Stiffener == null)
            {
                return false;
            }

            // True for the same stiffener, or for a stiffener that links back to this one through
            // its global model reference.
            if (Stiffener.Stiffener == stiffener)
            {
                return true;
            }

            return Stiffener.Stiffener.GetReferrers().OfType<Stiffener>()
                .Any(s => s.GlobalModelReference.Value == Stiffener.Stiffener && s == stiffener);
        }

        private Point2D ConvertTo2D(Point3D p)
        {
            // Keeps the two world coordinates that lie in the projection plane. For example, a
            // ProjXY-type projection drops X and maps (x, y, z) to (y, z).
            switch (Stiffener.Projection.Projection)
            {
                case EnumProjection.ProjXY:
                case EnumProjection.ProjFNormal:
                case EnumProjection.ProjFNormal3:
                    return new Point2D {X = p.Y, Y = p.Z};
                case EnumProjection.ProjYZ:
                case EnumProjection.ProjBNormal:
                case EnumProjection.ProjBNormal3:
                    return new Point2D {X = p.X, Y = p.Z};
                case EnumProjection.ProjXZ:
                case EnumProjection.ProjHorizontal:
                case EnumProjection.ProjPNormal:
                    return new Point2D {X = p.X, Y = p.Y};
                // Any other projection gives the origin, so the end-position checks compare
                // against (0, 0).
                default:
                    return new Point2D();
            }
        }

        private static double DistanceSquaredBetween(Point2D p1, Point2D p2)
        {
            return (p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y);
        }

        /// <summary>
        /// The filter is applied only to the children; the element is returned as a whole, never
        /// the child that was hit.
        /// </summary>
        public override IFigure HitTest(Point point, Predicate<IFigure> filter)
        {
            if (Children.Where(f => filter(f)).Select(item => item.HitTest(point))
                .Any(found => found != null))
            {
                return this;
            }

            return null;
        }

        /// <summary>
        /// Returns a copy moved by length l along dir, read as a vector in the Y–Z plane and
        /// normalised, so X never changes. For example, l = 2 and dir = (3, 4) add 1.2 to Y and 1.6
        /// to Z.
        /// </summary>
        public static CurvePoint GetPointInDirection(CurvePoint curvePoint, double l, Vector2D dir)
        {
            Vector3DS sDir = new(0, dir.X, dir.Y);
            sDir.Normalize();

            CurvePoint res = new(curvePoint);
            res.X += l * sDir.X;
            res.Y += l * sDir.Y;
            res.Z += l * sDir.Z;

            return res;
        }

        /// <summary>
        /// Calls PreparePolyline until the end is reached and keeps only runs with at least two
        /// points. Each call returns a larger index than it was given, so the loop ends.
        /// </summary>
        private List<List<IFigure>> PreparePolylines(List<TrvStiffenerPoint> movedPoints)
        {
            List<List<IFigure>> res = new();
            int index = 0;
            do
            {
                List<IFigure> points = new();
                index = PreparePolyline(movedPoints, points, index);
                if (points.Count > 1)
                {
                    res.Add(points);
                }
            } while (index < movedPoints.Count);

            return res;
        }

        /// <summary>
        /// Collects the first run of pairs whose joint is Transition on both sides, starting at
        /// index, and returns the index of the run's last point. The next run may start there.
        /// Example with four points, where pairs 0–1 and 2–3 are Transition and 1–2 is not: the
        /// calls return 1, 3, then 4. The runs drawn are p0–p1 and p2–p3.
        /// </summary>
        private int PreparePolyline(List<TrvStiffenerPoint> movedPoints, List<IFigure> polylinePoints, int index)
        {
            int last = index + 1;
            for (int i = index; i < movedPoints.Count - 1; ++i)
            {
                if (movedPoints[i].CurvePoint.AngleOutCode == EnumAngleCode.Transition &&
                    movedPoints[i + 1].CurvePoint.AngleInCode == EnumAngleCode.Transition)
                {
                    if (polylinePoints.Count == 0)
                    {
                        polylinePoints.Add(Factory.CreateFreePoint(drawing,
                            new Point(movedPoints[i].Position.X,
                                movedPoints[i].Position.Y)));
                    }

                    polylinePoints.Add(Factory.CreateFreePoint(drawing,
                        new Point(movedPoints[i + 1].Position.X,
                            movedPoints[i + 1].Position.Y)));
                    last = i + 1;
                }
                else if (polylinePoints.Count > 0)
                {
                    return last;
                }
            }

            return last;
        }

        /// <summary>
        /// Same scan as PreparePolylines with the opposite condition. Each run found by FindBezier
        /// is then drawn as one Bezier per consecutive pair.
        /// </summary>
        private List<List<IFigure>> PrepareBeziers(List<TrvStiffenerPoint> movedPoints)
        {
            List<List<IFigure>> res = new();

            int index = 0;
            do
            {
                List<TrvStiffenerPoint> points = new();
                index = FindBezier(movedPoints, points, index);
                if (points.Count > 0)
                {
                    var beziersAtSegments = PrepareBeziersAtSegments(points);
                    if (beziersAtSegments.Count > 0)
                    {
                        res.AddRange(beziersAtSegments);
                    }
                }
            } while (index < movedPoints.Count);

            return res;
        }

        private List<List<IFigure>> PrepareBeziersAtSegments(List<TrvStiffenerPoint> points)
        {
            var res = new List<List<IFigure>>();
            if (points.Count < 2)
            {
                return res;
            }

            for (int i = 1; i < points.Count; ++i)
            {
                // Pairs with no Bezier give an empty list and are dropped.
                var pl = PrepareBezierBetween(points[i - 1], points[i]);
                if (pl != null && pl.Any())
                {
                    res.Add(new List<IFigure>(pl));
                }
            }

            return res;
        }

        /// <summary>
        /// Asks point1's curve for the cubic between the two CurvePoints in the projection's local
        /// frame. The four control points become free points in the order the Bezier figure
        /// expects; a null result gives an empty list.
        /// </summary>
        private List<IFigure> PrepareBezierBetween(TrvStiffenerPoint point1, TrvStiffenerPoint point2)
        {
            List<IFigure> res = new();
            Curve curve = point1.CurvePoint.Curve;
            var bezier = Curve.CreateBezierCurvesFromTo(Stiffener.Projection.WorldToLocal, curve,
                point1.CurvePoint, point2.CurvePoint);
            if (bezier == null)
            {
                return res;
            }

            res.Add(Factory.CreateFreePoint(drawing, new Point(bezier.P0.X,
                bezier.P0.Y)));
            res.Add(Factory.CreateFreePoint(drawing, new Point(bezier.P1.X,
                bezier.P1.Y)));
            res.Add(Factory.CreateFreePoint(drawing, new Point(bezier.P2.X,
                bezier.P2.Y)));
            res.Add(Factory.CreateFreePoint(drawing, new Point(bezier.P3.X,
                bezier.P3.Y)));

            return res;
        }

        /// <summary>
        /// Mirror of PreparePolyline: collects a run of pairs where either side of the joint is not
        /// Transition and returns the index of its last point, or index + 1 when none is found.
        /// </summary>
        private static int FindBezier(List<TrvStiffenerPoint> movedPoints, List<TrvStiffenerPoint> points, int index)
        {
            int last = index + 1;
            for (int i = index; i < movedPoints.Count - 1; ++i)
            {
                if (movedPoints[i].CurvePoint.AngleOutCode != EnumAngleCode.Transition ||
                    movedPoints[i + 1].CurvePoint.AngleInCode != EnumAngleCode.Transition)
                {
                    if (points.Count == 0)
                    {
                        points.Add(movedPoints[i]);
                    }

                    points.Add(movedPoints[i + 1]);
                    last = i + 1;
                }
                else if (points.Count > 0)
                {
                    return last;
                }
            }

            return last;
        }

        /// <summary>
        /// Trims the flange points for main-frame end brackets and builds one bracket curve per end
        /// with a positive bracket length. Each cut distance along the flange curve starts from the
        /// bracket length plus a share of the web height that depends on the angle, and may be
        /// replaced by the route through the point where the line from the h-point to the bracket
        /// point meets the curve. Points inside a cut region are replaced by one point at the cut.
        /// Through ref, the caller's list becomes the trimmed one.
        /// </summary>
        private List<List<IFigure>> PrepareBeziersBrackets(
            TrvStiffener2DIntersect stiffener, ref List<TrvStiffenerPoint> movedPoints,
            StiffenerMainFrameEndBrackets endBackets, CurvePoint laLowerPoint,
            CurvePoint laUpperPoint)
        {
            List<List<IFigure>> res = new();
            var curve = movedPoints.First().CurvePoint.Curve;
            double l = curve.GetArcLength();
            // A flange curve of zero length leaves the points unchanged and gives no bracket
            // curves.
            if (l <= 0)
            {
                return res;
            }

            var topPoints = _pointsList;
            var start = topPoints.First().CurvePoint;
            var end = topPoints.Last().CurvePoint;

            var tmpTopLowPoint = laLowerPoint.Point3D;
            var help = tmpTopLowPoint - start.Point3D;
            var tmpTopVec = (Vector3DS) (end.Point3D - start.Point3D);
            tmpTopVec.Normalize();
            Vector3DS tmpLowVec = (Vector3DS) help;
            tmpLowVec.Normalize();
            // Absolute cosine between the web-foot chord and the direction from its start to the
            // lower bracket point: 1 when they are parallel, 0 when perpendicular.
            var anglePart = Math.Abs(Vector3D.DotProduct(tmpTopVec, tmpLowVec));

            var h = stiffener.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight
                .ValueInMeter;
            var lowerWebHeight = endBackets.LowerBracketWebHeight.ValueInMeter;
            // The bracket web height is never less than the profile web height and is replaced by
            // it when the calculate flag is set. For example, profile 0.4 and bracket 0.3 give
            // 0.4.
            if (endBackets.CalculateLowerBracketWebHeight.Value || lowerWebHeight < h)
            {
                lowerWebHeight = h;
            }

            var upperWebHeight = endBackets.UpperBracketWebHeight.ValueInMeter;
            if (endBackets.CalculateUpperBracketWebHeight.Value || upperWebHeight < h)
            {
                upperWebHeight = h;
            }

            var hLowerPoint = (Point3DS) TransverseStiffenerGeometry.GetHPointAngleBisect(start.Point3D, end.Point3D,
                laLowerPoint.Point3D, lowerWebHeight);

            // The chord is negated so the upper end measures its angle from the end point back
            // toward the start.
            tmpTopVec.Negate();
            tmpTopLowPoint = laUpperPoint.Point3D;

            help = tmpTopLowPoint - end.Point3D;
            tmpLowVec = (Vector3DS) help;
            tmpLowVec.Normalize();
            var anglePart2 = Math.Abs(Vector3D.DotProduct(tmpTopVec, tmpLowVec));

            var hUpperPoint = (Point3DS) TransverseStiffenerGeometry.GetHPointAngleBisect(end.Point3D, start.Point3D,
                laUpperPoint.Point3D, upperWebHeight);

            var brackets = Stiffener.Stiffener.MainFrameEndBrackets;
            var lowerBracketPoint = Math.Max(0, brackets.LowerBracketLa.ValueInMeter);

            if (brackets.LowerBracketLa.ValueInMeter > 0)
            {
                // Starting cut distance is the bracket length plus anglePart times the web height.
                // For example, 0.5 + 0.6 × 0.4 = 0.74.
                lowerBracketPoint += anglePart * stiffener.Stiffener.ProfilePropertyEntries[0].Properties
                    .WebHeight.ValueInMeter;

                // Used only when the line meets the flange curve exactly once away from the first
                // point. The cut distance then becomes the straight-line distance from the first
                // point to the intersection plus the distance from the intersection to the bracket
                // point, and the h-point is moved onto the intersection.
                if (IntersectHelper.IntersectLineCurve(hLowerPoint, laLowerPoint.Point3D, curve,
                        out var intersectLowerPoints) && intersectLowerPoints.Count == 1)
                {
                    var tmpDiff = movedPoints.First().CurvePoint.Point3D - intersectLowerPoints.First().Point3D;
                    var tmpLen = tmpDiff.Length;
                    if (tmpLen > 0)
                    {
                        tmpDiff = laLowerPoint.Point3D - intersectLowerPoints.First().Point3D;
                        var lowDiffLen = tmpDiff.Length;
                        lowerBracketPoint = tmpLen + lowDiffLen;
                        hLowerPoint.Y = intersectLowerPoints.First().Point3D.Y;
                        hLowerPoint.Z = intersectLowerPoints.First().Point3D.Z;
                    }
                }
            }

            var upperBracketPoint = Math.Max(0, brackets.UpperBracketLa.ValueInMeter);

            if (brackets.UpperBracketLa.ValueInMeter > 0)
            {
                upperBracketPoint += anglePart2 * stiffener.Stiffener.ProfilePropertyEntries[0].Properties
                    .WebHeight.ValueInMeter;

                if (IntersectHelper.IntersectLineCurve(hUpperPoint, laUpperPoint.Point3D, curve,
                        out var intersectUpperPoints) &&
                    intersectUpperPoints.Count == 1)
                {
                    var tmpDiff = movedPoints.Last().CurvePoint.Point3D - intersectUpperPoints.First().Point3D;
                    var tmpLen = tmpDiff.Length;
                    if (tmpLen > 0)
                    {
                        tmpDiff = laUpperPoint.Point3D - intersectUpperPoints.First().Point3D;
                        var upperLen = tmpDiff.Length;
                        upperBracketPoint = tmpLen + upperLen;
                        hUpperPoint.Y = intersectUpperPoints.First().Point3D.Y;
                        hUpperPoint.Z = intersectUpperPoints.First().Point3D.Z;
                    }
                }
            }

            // Each cut distance divided by the curve's arc length gives the T passed to
            // GetPointAtT. The upper cut is measured back from the end. The resulting points are
            // taken into local coordinates.
            var start3 = curve.GetPointAtT(lowerBracketPoint / l);
            Matrix3DS dw = Stiffener.Projection.WorldToLocal;
            Point3D cptos3 = dw.Transform(start3);
            var bracketStartF = cptos3.X;
            var bracketStartG = cptos3.Y;

            var end3 = curve.GetPointAtT(1 - upperBracketPoint / l);
            dw = Stiffener.Projection.WorldToLocal;
            cptos3 = dw.Transform(end3);
            var bracketEndF = cptos3.X;
            var bracketEndG = cptos3.Y;

            List<TrvStiffenerPoint> newMovedPoints = new();
            var first = true;
            var f = false;

            if (brackets.LowerBracketLa.ValueInMeter > 0)
            {
                // BezierSegment serves only as a holder for the three points: the bracket point,
                // the h-point and the cut point. The figure gets four control points with the
                // middle one twice.
                var bezier = new System.Windows.Media.BezierSegment(new Point(laLowerPoint.Y, laLowerPoint.Z),
                    new Point(hLowerPoint.Y, hLowerPoint.Z), new Point(bracketStartF, bracketStartG), false);
                res.Add(new List<IFigure>
                {
                    Factory.CreateFreePoint(drawing, new Point(bezier.Point1.X,
                        bezier.Point1.Y)),
                    Factory.CreateFreePoint(drawing, new Point(bezier.Point2.X,
                        bezier.Point2.Y)),
                    Factory.CreateFreePoint(drawing, new Point(bezier.Point2.X,
                        bezier.Point2.Y)),
                    Factory.CreateFreePoint(drawing, new Point(bezier.Point3.X,
                        bezier.Point3.Y))
                });
            }

            foreach (var point in movedPoints)
            {
                // Points closer to the start than the lower cut collapse into a single point at
                // the lower cut, and points past the upper cut collapse into a single point at the
                // upper cut. Every point in between is copied unchanged.
                var pointDist = curve.GetArcLengthAtPoint(point.CurvePoint.Point3D);
                if (pointDist < lowerBracketPoint)
                {
                    if (first)
                    {
                        first = false;
                        var bracketStart = new TrvStiffenerPoint
                        {
                            Position = new Point2D
                            {
                                X = bracketStartF,
                                Y = bracketStartG
                            },
                            CurvePoint = new CurvePoint(point.CurvePoint),
                            WebDirection = point.WebDirection,
                            FlangeDirection = point.FlangeDirection
                        };
                        bracketStart.CurvePoint.Point3D = new Point3D(point.CurvePoint.X, bracketStartF, bracketStartG);
                        newMovedPoints.Add(bracketStart);
                    }
                }
                else if (pointDist > l - upperBracketPoint)
                {
                    if (!f)
                    {
                        f = true;
                        var bracketEnd = new TrvStiffenerPoint
                        {
                            Position = new Point2D
                            {
                                X = bracketEndF,
                                Y = bracketEndG
                            },
                            CurvePoint = new CurvePoint(point.CurvePoint),
                            WebDirection = point.WebDirection,
                            FlangeDirection = point.FlangeDirection
                        };
                        bracketEnd.CurvePoint.Point3D = new Point3D(point.CurvePoint.X, bracketEndF, bracketEndG);
                        newMovedPoints.Add(bracketEnd);
                    }
                }
                else
                {
                    var newPoint = new TrvStiffenerPoint
                    {
                        Position = new Point2D
                        {
                            X = point.Position.X,
                            Y = point.Position.Y
                        },
                        CurvePoint = new CurvePoint(point.CurvePoint),
                        WebDirection = point.WebDirection,
                        FlangeDirection = point.FlangeDirection
                    };
                    newMovedPoints.Add(newPoint);
                }
            }

            if (brackets.UpperBracketLa.ValueInMeter > 0)
            {
                var bezier = new System.Windows.Media.BezierSegment(new Point(laUpperPoint.Y, laUpperPoint.Z),
                    new Point(hUpperPoint.Y, hUpperPoint.Z), new Point(bracketEndF, bracketEndG), false);
                res.Add(new List<IFigure>
                {
                    Factory.CreateFreePoint(drawing, new Point(bezier.Point1.X,
                        bezier.Point1.Y)),
                    Factory.CreateFreePoint(drawing, new Point(bezier.Point2.X,
                        bezier.Point2.Y)),
                    Factory.CreateFreePoint(drawing, new Point(bezier.Point2.X,
                        bezier.Point2.Y)),
                    Factory.CreateFreePoint(drawing, new Point(bezier.Point3.X,
                        bezier.Point3.Y))
                });
            }

            // The kept points' CurvePoints are chained into a new curve.
            Curve intersectCurve = new();
            foreach (var cp in newMovedPoints)
            {
                intersectCurve.AddCurvePoint(cp.CurvePoint);
            }

            intersectCurve.CreateCurveSegments();

            movedPoints = newMovedPoints;

            return res;
        }

        /// <summary>
        /// Returns two two-point lines from each end's web foot to its flange end, using the Y and
        /// Z coordinates as drawing coordinates.
        /// </summary>
        private List<List<IFigure>> PrepareStartEndPolylines(CurvePoint start, CurvePoint startFlange,
            CurvePoint end, CurvePoint endFlange)
        {
            return new List<List<IFigure>>
            {
                new()
                {
                    Factory.CreateFreePoint(drawing,
                        new Point(start.Y, start.Z)),
                    Factory.CreateFreePoint(drawing,
                        new Point(startFlange.Y, startFlange.Z))
                },
                new()
                {
                    Factory.CreateFreePoint(drawing, new Point(end.Y, end.Z)),
                    Factory.CreateFreePoint(drawing,
                        new Point(endFlange.Y, endFlange.Z))
                }
            };
        }

        /// <summary>
        /// Measures the web direction's angle from the geometry direction in the Y–Z plane, in
        /// degrees normalised to [0, 360). Strictly between 180 and 360 gives true. For example,
        /// geometry (0, 1, 0) and web (0, 0, -1) give -90, then 270, so true. Directions that are
        /// parallel or opposite give false.
        /// </summary>
        private static bool IsWebLeftOfGeometry(Vector3D dirGeo, Vector3D dirWeb)
        {
            var angleSurface = Math.Atan2(dirGeo.Z, dirGeo.Y) * 180.0 / Math.PI;
            var angle = Math.Atan2(dirWeb.Z, dirWeb.Y) * 180.0 / Math.PI - angleSurface;

            if (angle < 0)
            {
                angle += 360;
            }

            return angle > 180 && angle < 360;
        }

        public override Point Center => _center;
        public Point LabelPosition { get; set; }

        /// <summary>
        /// Changing the text also rebuilds the leader line.
        /// </summary>
        private void SetLabel(string content)
        {
            _label.Text = content;
            _label.CreateLabelLeaderLine();
        }

        /// <summary>
        /// Does nothing without a drawing or for tank-top stiffeners. The label sits at midPoint,
        /// and the centre is moved half a web height along dirVector; dirVector is not normalised,
        /// so its length scales that shift. Only the first call creates and adds the label; later
        /// calls move LabelPosition and the centre but leave the existing label's angle and text as
        /// they are.
        /// </summary>
        protected void PrepareLabelAt(Point2D midPoint, Vector2D dirVector, string label)
        {
            if (Drawing == null)
            {
                return;
            }

            if (Stiffener.Purpose == StiffenerPurpose.TankTop)
            {
                return;
            }
            
            var stiffenerHeight = Stiffener.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;

            LabelPosition = new Point(midPoint.X, midPoint.Y);
            var angle = Math.Atan2(dirVector.Y, dirVector.X) * 180 / Math.PI;
            _center = new Point(LabelPosition.X + dirVector.X * stiffenerHeight / 2,
                LabelPosition.Y + dirVector.Y * stiffenerHeight / 2);

            if (_label == null)
            {
                _label = new GrLabelWithLeaderLine
                {
                    Angle = angle,
                    Drawing = drawing
                };
                // The label depends on this element, so it follows changes to the element.
                _label.Dependencies.Add(this);
                SetLabel(label);
                Drawing.Figures.Add(_label);
            }
        }

        /// <summary>
        /// Set label content.
        /// It will automatically update the label if it is hidden/showed when necessary
        /// </summary>
        public void SetLabelContent(string content)
        {
            // No label, or unchanged text, means nothing to do.
            if (_label == null || _label.Text == content)
            {
                return;
            }

            // An empty text takes the label out of the drawing; changing from empty to non-empty
            // puts it back. The text is set in both cases.
            if (content == string.Empty)
            {
                _label.RemoveFromDrawing();
            }
            else if (_label.Text == string.Empty)
            {
                _label.AddToDrawing();
            }

            SetLabel(content);
        }

        public virtual void AddToFigureList(List<IFigure> figures)
        {
            // The label, when present, is listed right after the element.
            figures.Add(this);
            _label?.AddToFigureList(figures);
        }

        /// <summary>
        /// On enter, the current colour is remembered and the inverted colour is shown. On leave,
        /// the remembered colour comes back, which is the default Color if no enter came first.
        /// Width and dash pattern are kept, and _currentStyle must be a LineStyle.
        /// </summary>
        public void AssignHoverStyle(bool isMouseOver)
        {
            Color elementColor;
            if (isMouseOver)
            {
                _restoreHoverColor = ((LineStyle)_currentStyle).Color;
                elementColor = _restoreHoverColor.InvertColor();
            }
            else
            {
                elementColor = _restoreHoverColor;
            }

            var strokeWidth = ((LineStyle)_currentStyle).StrokeWidth;
            var dashArray = ((LineStyle)_currentStyle).StrokeDashArray;

            CreateAndApplyStyle(elementColor, strokeWidth, dashArray);
        }

        /// <summary>
        /// Fetches a style of the given width and colour from StyleCache, sets its dash pattern,
        /// makes it current and pushes it to every child.
        /// </summary>
        private void CreateAndApplyStyle(Color elementColor, double strokeWidth, DoubleCollection dashArray)
        {
            var fStyle = StyleCache.GetLineStyle(strokeWidth, elementColor);
            fStyle.StrokeDashArray = dashArray;
            _currentStyle = fStyle;
            ApplyCurrentStyle();
        }

        /// <summary>
        /// Width is the normal style's width plus the optional increment, for example 1.5 + 1 =
        /// 2.5. The dash pattern is taken from the current style, so a dashed stiffener stays
        /// dashed.
        /// </summary>
        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            var strokeWidth = ((LineStyle)_normalStyle).StrokeWidth;
            if (incrementStrokeWidth != null)
            {
                strokeWidth += (double)incrementStrokeWidth;
            }

            DoubleCollection dashArray = ((LineStyle)_currentStyle).StrokeDashArray;
            CreateAndApplyStyle(elementColor, strokeWidth, dashArray);
        }
    }
}
