/*
 * Numbers stiffeners laid out between a start curve and an end curve on a panel, and finds where
 * the next intersecting panel or node lies along those curves. The constructor runs once and
 * caches two things. The first is every point where other panels of the same structural part cross
 * the start or end curve, with its arc length on that curve. The second is the general-panel nodes
 * that lie on each curve. GetNextStiffenerNumber steps a counter that persists across calls and
 * can skip one number for each intersection passed between the previous and current stiffener. The
 * collision checks and next-position searches read the same caches, so they reflect the geometry
 * as it was at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using surface = GALDALOR.Commons.SurfaceGeometry.Surface;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Helperclass to Number Stiffeners based on another Stiffener, and in relation to intersecting panels.
    /// </summary>
    public class StiffenerNumberingHelper
    {
        /// <summary>
        /// A running counter: each GetNextStiffenerNumber call moves it, then returns it.
        /// </summary>
        private int _startNumber;
        private readonly Curve _startCurve;
        private readonly Curve _endCurve;
        /// <summary>
        /// Intersection points found on both curves, deduplicated by point and surface.
        /// </summary>
        private readonly List<IntersectingGeometryPosition> _positions;
        /// <summary>
        /// Nodes on the start curve, each paired with its non-negative arc length along that curve.
        /// </summary>
        private readonly List<Tuple<UVNode, double>> _uvNodesStartCurve;
        private readonly List<Tuple<UVNode, double>> _uvNodesEndCurve;
        /// <summary>
        /// Arc length on the start curve of each intersection recorded there, used to count
        /// intersections skipped between two stiffeners.
        /// </summary>
        private readonly List<double> _lengthpositionstartcurve;
        private readonly List<double> _lengthpositionendcurve;
        /// <summary>
        /// True until the first number is issued, so the first call returns the start number
        /// unchanged.
        /// </summary>
        private bool _isFirst;
        /// <summary>
        /// Controls whether the first call may add skipped intersections; it is set to true after
        /// every call, so later calls always may.
        /// </summary>
        private bool _canAdjustId;
        /// <summary>
        /// When true, numbers count upward; when false, they count downward and never go below
        /// zero.
        /// </summary>
        private readonly bool _increaseId;

        public StiffenerNumberingHelper(Panel panel, Curve startCurve, Curve endCurve, int startNumber,
            bool increaseId, bool canAdjustId)
        {
            _startNumber = startNumber;
            _isFirst = true;
            _increaseId = increaseId;
            _startCurve = startCurve;
            _endCurve = endCurve;
            _positions = new List<IntersectingGeometryPosition>();
            _lengthpositionstartcurve = new List<double>();
            _lengthpositionendcurve = new List<double>();
            _canAdjustId = canAdjustId;

            // Reference surfaces of every other panel in the structural part; the current panel is
            // excluded, so it never counts as an intersection with itself.
            List<surface> surfaces = panel.StructuralPart.StructuralObjects
                .SelectMany(so => so.Panels)
                .Where(p => p != panel)
                .SelectMany(p => p.RefSurfaces)
                .Select(rs => rs.Surface)
                .ToList();

            // Only the current panel's first reference surface is intersected with the others.
            surface currentPanelSurface = panel.RefSurfaces[0].Surface;
            foreach (surface otherSurface in surfaces)
            {
                GetPositions(currentPanelSurface, otherSurface, _positions, _lengthpositionstartcurve,
                    _lengthpositionendcurve);
            }

            _uvNodesStartCurve = LoadNodesAtCurve(panel, startCurve);
            _uvNodesEndCurve = LoadNodesAtCurve(panel, endCurve);
        }

        /// <summary>
        /// Collects nodes of general panels whose location plane contains the curve, measuring each
        /// node's arc length on the curve's reference in the panel's stiffener topology. A null
        /// curve, or a curve absent from the topology, gives an empty list. Nodes with a negative
        /// arc length are dropped.
        /// </summary>
        private static List<Tuple<UVNode, double>> LoadNodesAtCurve(Panel panel, Curve curve)
        {
            var result = new List<Tuple<UVNode, double>>();
            if (curve == null)
            {
                return result;
            }

            var generalPanels = panel.StructuralPart.GetDescendantsOfTypeGeneralPanelConnectedToSurface();
            CurveReference cRef = panel.StiffenerTopology.CurveReferences.FirstOrDefault(cRef => cRef.Curve == curve);

            if (cRef == null)
            {
                return result;
            }

            foreach (var generalPanel in generalPanels)
            {
                if (curve.IsInPlane(generalPanel.LocationPlane, generalPanel.LocationPlaneValue.ValueInMeter))
                {
                    foreach (var uvNode in generalPanel.UVNodes)
                    {
                        var nodeLength = cRef.GetArcLengthAtPoint(uvNode.CurvePoint);

                        if (nodeLength >= 0)
                        {
                            result.Add(new Tuple<UVNode, double>(uvNode, nodeLength));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Example with a start number of 10, counting up: the first call returns 10. On a later
        /// call, the previous stiffener starts at arc length 2 and the current one at 5, with
        /// start-curve intersections at 3 and 7. Only 3 lies strictly between 2 and 5, so diff is 1
        /// + 1 and the call returns 12.
        /// </summary>
        public int GetNextStiffenerNumber(Point3D currentPoint, Stiffener previousStiffener, bool isStart,
            bool includeGirdersInNumbering)
        {
            var diff = 1;
            if (_isFirst)
            {
                diff = 0;
            }

            // Min and max make the count independent of direction, and bounds are exclusive. Start
            // points are measured on the start curve; end points are measured on the end curve,
            // using the previous stiffener's path end.
            if (includeGirdersInNumbering && _canAdjustId && previousStiffener != null)
            {
                if (isStart)
                {
                    var lengthCurrent = _startCurve.GetArcLengthAtPoint(currentPoint);
                    var lengthPrevious = _startCurve.GetArcLengthAtPoint(previousStiffener.Path.StartPoint);
                    diff += _lengthpositionstartcurve.Count(l =>
                        l > Math.Min(lengthPrevious, lengthCurrent) && l < Math.Max(lengthPrevious, lengthCurrent));
                }
                else
                {
                    var lengthCurrent = _endCurve.GetArcLengthAtPoint(currentPoint);
                    var lengthPrevious = _endCurve.GetArcLengthAtPoint(previousStiffener.Path.EndPoint);
                    diff += _lengthpositionendcurve.Count(l =>
                        l > Math.Min(lengthPrevious, lengthCurrent) && l < Math.Max(lengthPrevious, lengthCurrent));
                }
            }

            _isFirst = false;
            _canAdjustId = true;

            if (!_increaseId)
            {
                // If diff exceeds the counter, 0 is returned and the counter is left unchanged, so
                // later calls continue from the old value.
                return _startNumber >= diff ? _startNumber -= diff : 0;
            }

            return _startNumber += diff;
        }

        /// <summary>
        /// Maps the chosen action to a removal decision. KeepAlways never reports a collision.
        /// Remove reports any root collision. RemoveIfWebIntersectsOtherPanel also requires the web
        /// to hit the found panel, and any other action returns false. found is non-null only when
        /// true is returned.
        /// </summary>
        internal bool IsStiffenerCollidingWithOtherItem(Stiffener stiffener,
            EnumStiffenerAtPanelIntersectionAction stiffenerAtPanelIntersectionAction, IntersectionPointData3D currentPoint,
            out IntersectingGeometryPosition found)
        {
            found = null;

            if (currentPoint == null)
            {
                return false;
            }

            // ignore options: we always keep the stiffener
            if (stiffenerAtPanelIntersectionAction == EnumStiffenerAtPanelIntersectionAction.KeepAlways)
            {
                return false;
            }

            if (!IsStiffenerWebRootCollidingWithOtherItem(currentPoint, out found))
            {
                return false;
            }

            // option 1: remove the stiffeners at panel intersection
            if (stiffenerAtPanelIntersectionAction == EnumStiffenerAtPanelIntersectionAction.Remove)
            {
                return true;
            }

            // option 2: if the other panel would be crossing (intersecting) the current panel
            // -> remove stiffener
            // if this is not the case -> keep the stiffener
            if (found.IsStiffenerWebCollidingWithIntersectingPanel(stiffener, currentPoint) &&
                stiffenerAtPanelIntersectionAction ==
                EnumStiffenerAtPanelIntersectionAction.RemoveIfWebIntersectsOtherPanel)
            {
                return true;
            }

            found = null;
            return false;
        }

        internal bool IsStiffenerWebRootCollidingWithOtherItem(IntersectionPointData3D currentPoint,
            out IntersectingGeometryPosition found)
        {
            // Only the first position that matches the point is tested; if its angle fails, no
            // other position is tried.
            if (_positions != null && AnyGeometryAtPoint(currentPoint.Point, _positions, out found))
            {
                // The angle is compared in degrees: it must be more than 20 away from both
                // parallel and antiparallel, so 90 counts but 10 or 170 does not.
                var angle = Vector3D.AngleBetween(currentPoint.Normal, found.SurfaceNormal);

                // accept, if the difference is > 20 degrees. Watch out for rounding issues.
                if ((Math.Abs(angle) > 20) && (Math.Abs(angle - 180) > 20))
                {
                    return true;
                }
            }

            found = null;
            return false;
        }

        /// <summary>
        /// Finds the cached intersection closest to previousCurveLength that lies beyond
        /// relativePoint in the modelling direction. It returns that intersection's arc length,
        /// panel name and point, or -1 when the curve is null or nothing qualifies.
        /// </summary>
        public double GetLengthAtClosestNextGeometry(Curve curve, Point3D? relativePoint, EnumSortCriterion sortBy,
            EnumDistRefDirection direction, double previousCurveLength,
            bool stiffenerAtPanelStart, out string panelName, out Point3D? previousPoint)
        {
            panelName = string.Empty;
            previousPoint = null;

            if (curve == null)
            {
                return -1;
            }

            // reset value if previousValue is start and we need to move in the other direction
            if (!stiffenerAtPanelStart && IntersectionHelper.IsArcLengthAtModellingStart(previousCurveLength,
                    sortBy, curve, direction))
            {
                return IntersectionHelper.GetArcLengthAtStartPointInModellingDirection(
                    sortBy, direction, curve, out previousPoint);
            }

            // A missing reference point defaults to the origin.
            if (!relativePoint.HasValue)
            {
                relativePoint = new Point3D();
            }

            var previousLength = curve.GetArcLengthAtPoint(relativePoint.Value);

            var numbercurveLength = previousLength;
            var smallestDiff = double.MaxValue;
            bool found = false;
            foreach (var iPosition in _positions)
            {
                var numberLengthAtCurve = curve.GetArcLengthAtPoint(iPosition.IntersectionPoint);

                var distance =
                    IntersectionHelper.GetArcLengthDiff(numberLengthAtCurve, previousCurveLength, sortBy, curve,
                        direction);

                // "Beyond" is judged from relativePoint, while "closest" is measured from
                // previousCurveLength. A negative arc length excludes the point, and on ties the
                // earlier position in the list wins.
                if ((numberLengthAtCurve >= 0) && IntersectionHelper.IsArcLengthGreaterThan(numberLengthAtCurve,
                        previousLength, sortBy, curve, direction)
                                               && distance < smallestDiff)
                {
                    found = true;
                    numbercurveLength = numberLengthAtCurve;
                    smallestDiff = distance;
                    panelName = iPosition.Name;
                    previousPoint = new Point3D(iPosition.IntersectionPoint.X, iPosition.IntersectionPoint.Y,
                        iPosition.IntersectionPoint.Z);
                }
            }

            if (!found) return -1;

            return numbercurveLength;
        }

        /// <summary>
        /// Searches the nodes cached for the start curve.
        /// </summary>
        public double GetLengthAtClosestNextNodeStartCurve(Curve curve, Point3D relativePoint, EnumSortCriterion sortBy,
            EnumDistRefDirection direction,
            double previousValue, bool stiffenerAtPanelStart)
        {
            return GetLengthAtClosestNextNode(curve, relativePoint, sortBy, direction, previousValue,
                stiffenerAtPanelStart, _uvNodesStartCurve);
        }

        /// <summary>
        /// Searches the nodes cached for the end curve.
        /// </summary>
        public double GeLengthAtClosestNextNodeEndCurve(Curve curve, Point3D relativePoint, EnumSortCriterion sortBy,
            EnumDistRefDirection direction,
            double previousValue, bool stiffenerAtPanelStart)
        {
            return GetLengthAtClosestNextNode(curve, relativePoint, sortBy, direction, previousValue,
                stiffenerAtPanelStart, _uvNodesEndCurve);
        }

        /// <summary>
        /// Uses the same search as for intersections, but over the cached node arc lengths, which
        /// were measured at construction. It returns only a length, or -1 when nothing qualifies.
        /// </summary>
        private static double GetLengthAtClosestNextNode(Curve curve, Point3D relativePoint, EnumSortCriterion sortBy,
            EnumDistRefDirection direction,
            double previousValue, bool stiffenerAtPanelStart, List<Tuple<UVNode, double>> uvnodes)
        {
            if (curve == null)
            {
                return -1;
            }

            if (!stiffenerAtPanelStart && IntersectionHelper.IsArcLengthAtModellingStart(
                    previousValue, sortBy, curve, direction))
            {
                return IntersectionHelper.GetArcLengthAtStartPointInModellingDirection(
                    sortBy, direction, curve);
            }

            // Candidates must lie beyond this length, while closeness is measured from
            // previousValue.
            var currentLength = curve.GetArcLengthAtPoint(relativePoint);

            var numberLength = currentLength;
            var smallestDiff = double.MaxValue;
            bool found = false;
            foreach (var uvnode in uvnodes)
            {
                var numberLengthAtCurve = uvnode.Item2;
                var distance = IntersectionHelper.GetArcLengthDiff(numberLengthAtCurve, previousValue, sortBy, curve, direction);

                if ((numberLengthAtCurve >= 0) &&
                    IntersectionHelper.IsArcLengthGreaterThan(numberLengthAtCurve, currentLength, sortBy, curve,
                        direction)
                    && distance < smallestDiff)
                {
                    found = true;
                    numberLength = numberLengthAtCurve;
                    smallestDiff = distance;
                }
            }

            if (!found) return -1;

            return numberLength;
        }

        /// <summary>
        /// Does nothing unless both the start curve and the end curve exist. An intersection curve
        /// with no points is skipped, and any later curves are still examined.
        /// </summary>
        private void GetPositions(surface currentPanelSurface, surface otherSurface,
            List<IntersectingGeometryPosition> positions,
            List<double> lengthstartcurve, List<double> lengthendcurve)
        {
            if (_startCurve == null || _endCurve == null || positions == null)
            {
                return;
            }

            // Each intersection curve of the two surfaces is cut with both the start and the end
            // curve.
            var intersectionCurves = otherSurface.GetIntersectionCurves(currentPanelSurface, false);

            foreach (var curveOnIntersectingPanel in intersectionCurves)
            {
                if (curveOnIntersectingPanel == null)
                {
                    continue;
                }

                if (curveOnIntersectingPanel.CurvePoints.Count == 0)
                {
                    continue;
                }

                IntersectAndAddPoint(curveOnIntersectingPanel, _startCurve, positions, otherSurface,
                    lengthstartcurve);
                IntersectAndAddPoint(curveOnIntersectingPanel, _endCurve, positions, otherSurface, lengthendcurve);
            }
        }

        private static void IntersectAndAddPoint(Curve curveOnIntersectingPanel, Curve curveOnCurrentPanel,
            List<IntersectingGeometryPosition> positions, surface surface, List<double> lengthpositions)
        {
            // Intersections of the current panel will be stored
            CurvePoint pointS = curveOnIntersectingPanel.IntersectCurveCurve(curveOnCurrentPanel);
            // A point already recorded for the same surface is skipped, and an arc length is
            // recorded only together with a new position.
            if (pointS != null &&
                !positions.Exists(p => p.Equals(pointS.Point3D, surface)))
            {
                positions.Add(new IntersectingGeometryPosition(pointS.Point3D, curveOnIntersectingPanel,
                    surface));
                lengthpositions.Add(curveOnCurrentPanel.GetArcLengthAtPoint(pointS.Point3D));
            }
        }

        /// <summary>
        /// Returns the first position in list order that EqualsYZ accepts for the point, or null
        /// with false when none does.
        /// </summary>
        private static bool AnyGeometryAtPoint(Point3D point, List<IntersectingGeometryPosition> positions,
            out IntersectingGeometryPosition found)
        {
            foreach (var iPosition in positions)
            {
                if (iPosition.EqualsYZ(point))
                {
                    found = iPosition;
                    return true;
                }
            }

            found = null;
            return false;
        }
    }
}
