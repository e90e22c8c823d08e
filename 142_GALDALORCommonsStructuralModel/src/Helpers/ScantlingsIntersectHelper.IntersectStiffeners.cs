/*
 * Turns 3D stiffeners into 2D section data where a cutting plane or surface passes through a
 * panel. Longitudinal stiffeners are tested coedge by coedge against either a plane or a surface.
 * The first hit is moved into the projection's local frame, together with its web direction,
 * flange direction and plate offset. Transverse stiffeners are grouped by plane position and
 * clustered into equivalent sets, starting from the plane nearest the cut. From each set only the
 * stiffeners closest to the cut are kept, and their spacing comes from neighbouring planes. The
 * static IntersectMode decides whether transverse stiffeners are used at all and whether spacing
 * is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Helpers.MouldedLine;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;

using GALDALOR.Commons.Plugin.Service.Model;
using Intersection2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using Point2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D;
using Vector2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public partial class ScantlingsIntersectHelper
    {
        /// <summary>
        /// Reduces the transverse stiffeners to one representative set per equivalent family and
        /// appends the chosen ones to panelIntersection.TrvStiffeners. The groups' inner lists are
        /// consumed in place, so allTrvStiffeners itself is not changed, but the grouped copies are
        /// emptied as the loop runs.
        /// </summary>
        private static void IdealizeTrvStiffeners(PlaneObject intersectionPlane, PanelIntersection panelIntersection,
            List<TrvStiffener2DIntersect> allTrvStiffeners, List<Curve> intersectionCurves)
        {
            // Each inner list is one idealized family: a seed stiffener plus every stiffener on
            // later planes found equivalent to it, each tagged with the plane it lies on.
            List<List<Tuple<PlaneObject, TrvStiffener2DIntersect>>> idealizedPanelStiffenerList = new List<List<Tuple<PlaneObject, TrvStiffener2DIntersect>>>();

            var listOfGroupedTrvStiffeners = new List<Tuple<PlaneObject, List<TrvStiffener2DIntersect>>>();
            // Planes are keyed by their value rounded to two decimals, so stiffeners at 12.344 and
            // 12.341 share the key 12.34 and fall into one group. The group stores the plane of
            // its first member, not the rounded key.
            foreach (var item in allTrvStiffeners.GroupBy(s => Math.Round(s.Projection.GetPlaneObject().Value, 2)))
            {
                List<TrvStiffener2DIntersect> groupedTrvStiffeners = item.ToList();
                if (groupedTrvStiffeners.Count > 0)
                {
                    var plane = groupedTrvStiffeners[0].Projection.GetPlaneObject();
                    listOfGroupedTrvStiffeners.Add(new Tuple<PlaneObject, List<TrvStiffener2DIntersect>>(plane, groupedTrvStiffeners));
                }
            }

            // Groups are sorted by distance from the cutting plane so that each pass seeds from
            // the nearest plane that still holds stiffeners. For a cut at 10.0 with groups at 9.4,
            // 10.6 and 12.0, the distances are 0.6, 0.6 and 2.0, and the tie keeps the original
            // group order because OrderBy is stable.
            var orderedListOfTrvStiffeners = listOfGroupedTrvStiffeners.OrderBy(gr => Math.Abs(gr.Item1.Value - intersectionPlane.Value)).ToList();

            bool foundFirst;
            // Each pass takes the first remaining stiffener of the first non-empty group as the
            // seed. It then scans only the groups after that one and removes every stiffener
            // equivalent to the seed. The loop ends on the first pass that finds no stiffener left
            // anywhere.
            do
            {
                foundFirst = false;
                List<Tuple<PlaneObject, TrvStiffener2DIntersect>> idealizedPanelStiffeners = null;
                TrvStiffener2DIntersect panelTrvStiffener = null;

                foreach (var listOfParallelStiffenersItem in orderedListOfTrvStiffeners)
                {
                    if (listOfParallelStiffenersItem.Item2.Count > 0)
                    {
                        if (!foundFirst)
                        {
                            panelTrvStiffener = listOfParallelStiffenersItem.Item2[0];
                            foundFirst = true;

                            idealizedPanelStiffeners = new List<Tuple<PlaneObject, TrvStiffener2DIntersect>>();
                            idealizedPanelStiffeners.Add(new Tuple<PlaneObject, TrvStiffener2DIntersect>(listOfParallelStiffenersItem.Item1, panelTrvStiffener));
                            // Removing the seed from its group is what makes every pass consume at
                            // least one stiffener; without it the do-while would repeat forever.
                            listOfParallelStiffenersItem.Item2.RemoveAt(0);

                            idealizedPanelStiffenerList.Add(idealizedPanelStiffeners);
                        }
                        else
                        {
                            // The copy is walked backwards while RemoveAt(i) acts on the original
                            // list, so removing a later index never shifts the lower indices still
                            // to be visited.
                            List<TrvStiffener2DIntersect> stiffeners = listOfParallelStiffenersItem.Item2.ToList();

                            for (int i = stiffeners.Count - 1; i >= 0; i--)
                            {
                                TrvStiffener2DIntersect testStiffener = stiffeners[i];
                                // The equivalence test is given the intersection curve nearest to
                                // the candidate stiffener's path midpoint.
                                Curve nearestCurve = GetCurveNearestStiffener(intersectionCurves, testStiffener.Stiffener);

                                if (panelTrvStiffener.IsEquivalentWith(testStiffener, nearestCurve))
                                {
                                    idealizedPanelStiffeners.Add(new Tuple<PlaneObject, TrvStiffener2DIntersect>(listOfParallelStiffenersItem.Item1, testStiffener));
                                    listOfParallelStiffenersItem.Item2.RemoveAt(i);
                                }
                            }
                        }
                    }
                }
            } while (foundFirst);

            // take all trv. stiffener which are closest to the intersection curve
            foreach (var idealizedPanelStiffeners in idealizedPanelStiffenerList)
            {
                // Only the members of each family nearest the cut survive; the others are dropped
                // and never reach the panel intersection.
                GetStiffenersClosestToX(intersectionPlane.Value, idealizedPanelStiffeners).ForEach(s => panelIntersection.TrvStiffeners.Add(s));
            }
        }

        /// <summary>
        /// Evaluates each stiffener path at parameter 0.5 and picks the curve with the smallest
        /// squared distance to that point. Squared distance gives the same ordering as true
        /// distance without a square root.
        /// </summary>
        private static Curve GetCurveNearestStiffener(IEnumerable<Curve> curves, Stiffener stiffener)
        {
            Point3D stiffenerMidPoint = stiffener.Path.GetCurve().GetPointAtT(0.5);
            var curve = curves.GetObjectWithMinValue(c => c.GetDistanceSquaredToPoint(stiffenerMidPoint));
            return curve;
        }

        /// <summary>
        /// Walks the family in ascending plane order and keeps the stiffener nearest xIntersection,
        /// plus any others tied with it within Snap1D. Because the list is sorted by x, distances
        /// shrink until the cut is passed and then grow, so the first farther stiffener ends the
        /// walk. For a cut at 10.0 with stiffeners at 9.0, 9.8 and 11.0: 9.0 (distance 1.0) sets
        /// spacing 0.8. Then 9.8 (distance 0.2) replaces it, with a gap of 0.8 behind and 1.2
        /// ahead, and spacing stays min(1.2, 0.8) = 0.8. Finally 11.0 (distance 1.0) stops the
        /// walk.
        /// </summary>
        private static List<TrvStiffener2DIntersect> GetStiffenersClosestToX(double xIntersection, List<Tuple<PlaneObject, TrvStiffener2DIntersect>> listOfParallelStiffeners)
        {
            var returnValue = new List<TrvStiffener2DIntersect>();
            var currentSmallestDistance = double.MaxValue;
            var minXDistanceToNextStiffener = double.MaxValue;
            var xDistanceToBeforeStiffener = double.MaxValue;

            var orderedTrvStiffeners =
                listOfParallelStiffeners.OrderBy(s => s.Item1.Value).ToList();

            for (int i = 0; i < orderedTrvStiffeners.Count; i++)
            {
                var xStiffener = orderedTrvStiffeners[i].Item1.Value;

                // A stiffener outside the search window is skipped rather than stopping the walk,
                // because stiffeners still far below the cut come before the near ones.
                if (Math.Abs(xStiffener - xIntersection) > MaximumDistanceToSearchForTrvStiffenersInMeter)
                    continue;

                var stiffener = orderedTrvStiffeners[i].Item2;
                var distance = Math.Abs(xStiffener - xIntersection);

                if (distance > MaximumDistanceToSearchForTrvStiffenersInMeter)
                    continue;

                // A stiffener replaces the current set only when it is closer by more than Snap1D;
                // near-equal distances go to the tie branch instead.
                if (distance < (currentSmallestDistance - Tolerance.Snap1D))
                {
                    returnValue.Clear();
                    returnValue.Add(stiffener);

                    // The gap behind exists only from the second stiffener on. For the first one
                    // it stays at double.MaxValue, so the Min below falls back to the gap ahead.
                    if (i > 0)
                        xDistanceToBeforeStiffener = xStiffener - orderedTrvStiffeners[i - 1].Item1.Value;

                    if (i < orderedTrvStiffeners.Count - 1)
                    {
                        var xNextParallelStiffener = orderedTrvStiffeners[i + 1].Item1.Value;
                        // The next stiffener counts only if it lies on a distinctly later plane. A
                        // coincident plane would otherwise give a spacing near zero, so in that
                        // case the spacing is left unchanged.
                        if (xNextParallelStiffener > (xStiffener + Tolerance.Snap1D))
                            minXDistanceToNextStiffener = Math.Min(xNextParallelStiffener - xStiffener, xDistanceToBeforeStiffener);
                    }

                    currentSmallestDistance = distance;
                }
                else if (Math.Abs(distance - currentSmallestDistance) < Tolerance.Snap1D)
                {
                    // A tie adds its stiffener but keeps the earlier gap behind. Its own gap ahead
                    // can still overwrite the spacing through the Min with that gap behind.
                    returnValue.Add(stiffener);

                    if (i < orderedTrvStiffeners.Count - 1)
                    {
                        var xNextParallelStiffener = orderedTrvStiffeners[i + 1].Item1.Value;
                        if (xNextParallelStiffener > (xStiffener + Tolerance.Snap1D))
                            minXDistanceToNextStiffener = Math.Min(xNextParallelStiffener - xStiffener, xDistanceToBeforeStiffener);
                    }
                }
                else
                {
                    break;
                }
            }

            // In CreateCrossSectionOn3DModel mode the spacing fields are left untouched. In every
            // other mode they are capped at MaximumSpacingOfTransverseStiffenersInMeter, so a lone
            // stiffener with no neighbour found (spacing still double.MaxValue) gets exactly that
            // maximum.
            if (IntersectMode != IntersectMode.CreateCrossSectionOn3DModel)
            {
                // the full spacing is the space both in front and back of the stiffener
                minXDistanceToNextStiffener = Math.Min(minXDistanceToNextStiffener, MaximumSpacingOfTransverseStiffenersInMeter);
                foreach (var trvStiffener2DIntersect in returnValue)
                {
                    trvStiffener2DIntersect.Spacing = minXDistanceToNextStiffener;
                    trvStiffener2DIntersect.SpacingUpper = minXDistanceToNextStiffener;
                    trvStiffener2DIntersect.SpacingLower = minXDistanceToNextStiffener;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns false in transverse bulkhead mode. In 3D-model mode it returns true only when
        /// the panel has an ICrossSectionPart ancestor that is not a transverse bulkhead part; a
        /// null panelIntersection makes the whole expression null and so yields false. All other
        /// modes return true.
        /// </summary>
        private static bool ShouldIntersectTrvStiffeners(IPanelIntersection panelIntersection)
        {
            if (IntersectMode == IntersectMode.CreateCrossSectionForTransverseBulkhead)
                return false;

            if (IntersectMode == IntersectMode.CreateCrossSectionOn3DModel)
            {
                var crossSectionPart = panelIntersection?.Panel.GetAncestor<ICrossSectionPart>(false);
                return crossSectionPart != null && !(crossSectionPart is ITransverseBulkheadPart);
            }

            return true;
        }

        /// <summary>
        /// Resets both result lists and then refills only the longitudinal one. Because srfx is a
        /// surface, each valid stiffener goes through the surface overload of
        /// LongitudinalStiffenerIntersection, and stiffeners that produce no hit are left out.
        /// </summary>
        private static void IntersectStiffeners(Projection2D projection, Panel intersectionPanel, Panel panel, PanelIntersection panelIntersection)
        {
            panelIntersection.Stiffeners.Clear();
            panelIntersection.TrvStiffeners.Clear();

            var srfx = intersectionPanel.PlateTopology.GeometryPart.Surfaces.FirstOrDefault();

            foreach (var stiffener in panel.GetAllValidStiffeners())
            {
                var panelStiffener = LongitudinalStiffenerIntersection(projection, stiffener, srfx, panelIntersection);

                if (panelStiffener != null)
                    panelIntersection.Stiffeners.Add(panelStiffener);
            }
        }

        /// <summary>
        /// In the 3D case the groups are used to find the stiffeners in the same plane as the Trv_stiffener being idealized
        /// In the 2D case all stiffeners are supposed to be uniquely positioned in the same plane
        /// </summary>
        /// <param name="projection"></param>
        /// <param name="panel"></param>
        /// <param name="panelIntersection"></param>
        private static void GetTrvStiffenersOnUniquePositions(Projection2D projection, Panel panel, PanelIntersection panelIntersection, double curX)
        {
            // For each dependency group, the stiffener whose path start X is nearest curX
            // represents the group; on equal distances the earlier group member wins. Groups whose
            // representative yields no intersection add nothing.
            var groups = panel.TransverseStiffeners.GroupScantlingsObjects(StiffenerGroupingOptions.GroupByDependency);

            foreach (var group in groups)
            {
                var transStiffener = group.OrderBy(s => Math.Abs(s.Path.StartPoint.X - curX)).FirstOrDefault();

                TrvStiffener2DIntersect trvStiffener2DIntersect;
                if (transStiffener != null && (trvStiffener2DIntersect = TransverseStiffenerIntersection(projection, transStiffener, null, false)) != null)
                    panelIntersection.TrvStiffeners.Add(trvStiffener2DIntersect);
            }
        }

        public static Vector3DS GetStiffenerWebDirection(Curve curve, CurvePoint cp, Stiffener stiffener)
        {
            // Back-side stiffeners get their web vector negated, while front-side and centered
            // ones keep the adjusted vector as it is.
            double offSide = stiffener.PanelSideValue == PanelSides.BackSide ? -1 : 1;
            return (Vector3DS)(TransverseStiffenerGeometry.AdjustVectorToWebOrientation(stiffener, cp.SurfaceNormalIn, curve) * offSide);
        }

        protected static Stiffener2DIntersect LongitudinalStiffenerIntersection(
            Projection2D projection, Stiffener stiffener, PlaneObject intersectionPlane,
            PanelIntersection panelIntersection = null)
        {
            // A missing stiffener or path returns null at once, before the try block, and nothing
            // is logged.
            if (stiffener?.Path == null)
                return null;

            string preText;
            try
            {
                // An empty path or an Error validity also returns null silently; only the case
                // where no coedge produces a point reaches the warning at the end.
                if (!stiffener.Path.Wire.CoEdges.Any() || stiffener.Validity == EnumValidation.Error)
                    return null;

                // Coedges are tried in path order, and the first one that yields a curve point
                // decides the result.
                for (int zz = 0; zz < stiffener.Path.Wire.CoEdges.Count; zz++)
                {
                    RefCoEdge coEdge = stiffener.Path.Wire.CoEdges[zz];

                    Point3D start3D = coEdge.GetStartPoint().Point3D;
                    Point3D end3D = coEdge.GetEndPoint().Point3D;

                    CurvePoint curvePoint = null;

                    // When the coedge has no edge geometry or does not reach the plane, a snapped
                    // end can still count. A single-coedge path tries its start and then its end,
                    // the first coedge tries only its start, and the last tries only its end.
                    // Inner coedges are skipped.
                    if (coEdge.Edge.Edges.Count == 0 || !intersectionPlane.IsTouchingOrCrossingPlane(start3D, end3D, IsCoordinatePlane(projection)))
                    {
                        if (zz == 0 && zz == stiffener.Path.Wire.CoEdges.Count - 1)
                        {
                            if (IsInPlaneViaSnapStiffener(stiffener, start3D, end3D, intersectionPlane, projection, true))
                            {
                                curvePoint = new CurvePoint(start3D);
                            }
                            else if (IsInPlaneViaSnapStiffener(stiffener, end3D, start3D, intersectionPlane, projection, false))
                            {
                                curvePoint = new CurvePoint(end3D);
                            }
                            else
                            {
                                //neither start or end stiffener are actually in plane
                                continue;
                            }
                        }
                        else if (zz == 0)
                        {
                            if (IsInPlaneViaSnapStiffener(stiffener, start3D, end3D, intersectionPlane, projection, true))
                            {
                                curvePoint = new CurvePoint(start3D);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (zz == stiffener.Path.Wire.CoEdges.Count - 1)
                        {
                            if (IsInPlaneViaSnapStiffener(stiffener, end3D, start3D, intersectionPlane, projection, false))
                            {
                                curvePoint = new CurvePoint(end3D);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (curvePoint == null)
                    {
                        // Reaching here with no point means the coedge touches or crosses the
                        // plane, so its first edge is intersected directly. Snapped points already
                        // exist at this stage but carry no surface normals.
                        curvePoint = coEdge.Edge.Edges[0].Intersect(intersectionPlane);

                    }
                    else if (curvePoint.SurfaceNormalIn.LengthSquared < Tolerance.SnapSquared)
                    {
                        // This could lead to an error in cases where the surface normals in and out are completely different.
                        var surfaceNormalPoint = coEdge.Edge.Edges[0].CurveReference.SurfaceNormalVectors.FirstOrDefault(b => b.VertexReference.Point.DistanceToSquared(curvePoint) < Tolerance.SnapSquared);

                        if (surfaceNormalPoint != null)
                        {
                            curvePoint.SurfaceNormalIn = surfaceNormalPoint.SurfaceNormalIn;
                            curvePoint.SurfaceNormalOut = surfaceNormalPoint.SurfaceNormalOut;
                        }
                    }

                    // The edge intersection can return null, in which case the loop moves on to
                    // the next coedge.
                    if (curvePoint != null)
                    {
                        double flangeOrientationX = stiffener.FlangeOrientationValue == FlangeOrientations.Left ? -1 : 1;

                        // The hit is moved into the projection's local frame, and only X and Y are
                        // kept as the 2D position.
                        Point3D intersect = projection.WorldToLocal.Transform(curvePoint.Point3D);

                        var position = new Intersection2D.Point2D
                        {
                            X = intersect.X,
                            Y = intersect.Y
                        };

                        Vector3D wd = projection.WorldToLocal.Transform(GetStiffenerWebDirection(coEdge.Edge.Edges[0].CurveReference.Curve, curvePoint, stiffener));

                        Vector2D webDirection = new Vector2D
                        {
                            X = wd.X,
                            Y = wd.Y
                        };

                        // The flange direction is perpendicular to both the surface normal and the
                        // curve direction, negated for left flanges, and then projected into the
                        // local frame with Z dropped.
                        Vector3D flangeDirection = projection.WorldToLocal.Transform(
                            (Vector3DS)(Vector3D.CrossProduct(curvePoint.SurfaceNormalIn, curvePoint.SurfaceDirectionVector) * flangeOrientationX));
                        Vector2D flangeDir = new Vector2D
                        {
                            X = flangeDirection.X,
                            Y = flangeDirection.Y
                        };

                        double offSide = stiffener.PanelSideValue == PanelSides.BackSide ? -1 : 1;

                        // start intersect with offset of the actual plate
                        Vector2D actualPlateOffset = MouldedLineHelper.GetLongitudinalStiffenerPlateOffset(curvePoint.Point3D, curvePoint.SurfaceNormalIn,
                            offSide, panelIntersection, projection, out Plate intersectionPlate);

                        // Centered stiffeners keep the moulded position; others are shifted by the
                        // plate offset. For example, position (2.0, 5.0) with offset (0.0, 0.012)
                        // gives (2.0, 5.012).
                        Point2D actualPoint = stiffener.PanelSideValue == PanelSides.Centered ? position : new Point2D
                        {
                            X = position.X + actualPlateOffset.X,
                            Y = position.Y + actualPlateOffset.Y
                        };

                        var endSupportInput = new Stiffener2DIntersect
                        {
                            Position = position,
                            WebDirection = webDirection,
                            FlangeDirection = flangeDir,
                            Stiffener = GetStiffenerToReference(stiffener),
                            ActualPoint = actualPoint,
                            ConnectedPlate = intersectionPlate
                        };

                        return endSupportInput;
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, ex.Message, ex);
                return null;
            }

            // Reached only when no coedge produced a point. The message names the stiffener, the
            // plane value and the path, and ShowIntersectionErrorMessages and its negation are
            // passed on to the logger.
            preText = $"Intersection of stiffener {stiffener.DisplayName} at {intersectionPlane.Value} failed.\n" +
                      $"Stiffener path: {stiffener.Path}";

            LogService.Warning(Constants.LogServiceModellingCategory, preText, null, ShowIntersectionErrorMessages, !ShowIntersectionErrorMessages);

            return null;
        }

        /// <summary>
        /// When the given end of the path snaps to a stiffener, the segment is extended past point
        /// by that stiffener's web height and the longer segment is tested against the plane. With
        /// otherPoint (0,0,0), point (1,0,0) and a web height of 0.3, the segment tested runs to
        /// (1.3,0,0), so a plane at x = 1.2 counts as hit. A snap object that is not a Stiffener
        /// returns false.
        /// </summary>
        private static bool IsInPlaneViaSnapStiffener(IScantlingsObjectWithPathDefinition stiffener, Point3D point, Point3D otherPoint, PlaneObject intersectionPlane, Projection2D projection, bool isStart)
        {
            //is start/end of stiffener and has empty dependency -> are we intersecting the snapped stiffener (should only happen on stiffeners intersected below this one) - if yes - re calculate position and move on!
            Stiffener snapStiffener;
            if (isStart)
            {
                if (!(stiffener.Path.GetSnapObjectAtStart() is Stiffener startSnapStiffener))
                    return false;

                snapStiffener = startSnapStiffener;
            }
            else
            {
                if (!(stiffener.Path.GetSnapObjectAtEnd() is Stiffener endSnapStiffener))
                    return false;

                snapStiffener = endSnapStiffener;
            }

            // The web height is read from the first profile property entry only.
            var webHeight = snapStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;

            var dir = (point - otherPoint).Normalized();

            var projectedPoint = point + dir * webHeight;

            if (!intersectionPlane.IsTouchingOrCrossingPlane(otherPoint, projectedPoint, IsCoordinatePlane(projection)))
                return false;

            return true;
        }

        /// <summary>
        /// Runs the same web-height extension test as the overload above, but the caller supplies
        /// the snap stiffener instead of having it looked up from the path.
        /// </summary>
        private static bool IsInPlaneViaSnapStiffener(IScantlingsObjectWithPathDefinition stiffener,
            Stiffener snapStiffener, Point3D point, Point3D otherPoint,
            PlaneObject intersectionPlane, Projection2D projection)
        {
            var webHeight = snapStiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;

            var dir = (point - otherPoint).Normalized();

            var projectedPoint = point + dir * webHeight;

            if (!intersectionPlane.IsTouchingOrCrossingPlane(otherPoint, projectedPoint, IsCoordinatePlane(projection)))
                return false;

            return true;
        }

        /// <summary>
        /// Sets the out value to the path's start snap object when that object is a Stiffener;
        /// otherwise sets it to null and returns false.
        /// </summary>
        private static bool HasSnapStiffenerStart(IScantlingsObjectWithPathDefinition stiffener, out Stiffener snapStiffener)
        {
            snapStiffener = null;

            if (!(stiffener.Path.GetSnapObjectAtStart() is Stiffener st))
                return false;

            snapStiffener = st;

            return true;
        }

        /// <summary>
        /// Works like HasSnapStiffenerStart but looks at the snap object at the path end.
        /// </summary>
        private static bool HasSnapStiffenerEnd(IScantlingsObjectWithPathDefinition stiffener, out Stiffener snapStiffener)
        {
            snapStiffener = null;

            if (!(stiffener.Path.GetSnapObjectAtEnd() is Stiffener st))
                return false;

            snapStiffener = st;

            return true;
        }

        /// <summary>
        /// Surface variant with no snap fallback. It also returns null for stiffeners that have a
        /// global model reference without a parent part, and it returns null silently when no
        /// coedge hits.
        /// </summary>
        private static Stiffener2DIntersect LongitudinalStiffenerIntersection(
            Projection2D projection, Stiffener stiffener, Surface intersectionSurface,
            PanelIntersection panelIntersection = null)
        {
            if (stiffener?.Path == null)
                return null;

            try
            {
                if (!stiffener.Path.Wire.CoEdges.Any() || stiffener.Validity == EnumValidation.Error)
                    return null;

                if (stiffener.GlobalModelReference.HasValue && stiffener.GlobalModelReference.Value.ParentPart == null)
                    return null;

                foreach (var coEdge in stiffener.Path.Wire.CoEdges)
                {
                    // A cheap bounding-box check with a margin argument of 1.0 skips coedges that
                    // cannot reach the surface before the costly intersection is tried.
                    if (coEdge.Edge.Edges.Count == 0 || !coEdge.SurfaceEdge.GetBoundingBox(false).IsOverlappingOrTouching(intersectionSurface.BoundingBox, 1.0D))
                        continue;

                    var curvePoint = coEdge.Edge.Edges[0].Intersect(intersectionSurface);

                    if (curvePoint != null)
                    {
                        double flangeOrientationX = stiffener.FlangeOrientationValue == FlangeOrientations.Left ? -1 : 1;

                        Point3D intersect = projection.WorldToLocal.Transform(curvePoint.Point3D);

                        var position = new Intersection2D.Point2D
                        {
                            X = intersect.X,
                            Y = intersect.Y
                        };

                        // The web direction here is built from the coedge's surface-edge curve,
                        // whereas the plane overload uses the curve reference of the edge.
                        Vector3D wd = projection.WorldToLocal.Transform(GetStiffenerWebDirection(coEdge.SurfaceEdge.Curve, curvePoint, stiffener));

                        Vector2D webDirection = new Vector2D
                        {
                            X = wd.X,
                            Y = wd.Y
                        };

                        Vector3D flangeDirection = projection.WorldToLocal.Transform(
                            (Vector3DS)(Vector3D.CrossProduct(curvePoint.SurfaceNormalIn, curvePoint.SurfaceDirectionVector) * flangeOrientationX));
                        Vector2D flangeDir = new Vector2D
                        {
                            X = flangeDirection.X,
                            Y = flangeDirection.Y
                        };

                        double offSide = stiffener.PanelSideValue == PanelSides.BackSide ? -1 : 1;

                        // start intersect with offset of the actual plate
                        Vector2D actualPlateOffset = MouldedLineHelper.GetLongitudinalStiffenerPlateOffset(curvePoint.Point3D, curvePoint.SurfaceNormalIn,
                            offSide, panelIntersection, projection, out Plate intersectionPlate);

                        Point2D actualPoint = stiffener.PanelSideValue == PanelSides.Centered ? position : new Point2D
                        {
                            X = position.X + actualPlateOffset.X,
                            Y = position.Y + actualPlateOffset.Y
                        };

                        var endSupportInput = new Stiffener2DIntersect
                        {
                            Position = position,
                            WebDirection = webDirection,
                            FlangeDirection = flangeDir,
                            Stiffener = GetStiffenerToReference(stiffener),
                            ActualPoint = actualPoint,
                            ConnectedPlate = intersectionPlate
                        };

                        return endSupportInput;
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, ex.Message, ex);
                return null;
            }

            return null;
        }
        /// <summary>
        /// True when the projection maps to a defined coordinate axis. The result tells
        /// IsTouchingOrCrossingPlane whether the plane is a coordinate plane.
        /// </summary>
        private static bool IsCoordinatePlane(Projection2D projection)
        {
            return projection.Projection.ToEnumCoordinate() != EnumCoordinate.Undefined;
        }        
    }
}
