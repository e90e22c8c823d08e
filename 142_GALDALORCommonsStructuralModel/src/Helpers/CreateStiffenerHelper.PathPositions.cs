/*
 * Places and reshapes stiffeners whose path is a PathPositions. It finds the start and end points
 * on the panel curves, snaps them to curve ends, detects collisions and builds split planes. It
 * also resizes transverse stiffener groups to a curve extent, spreads copied stiffeners along
 * their reference, and rewrites distance references. Most helpers do not throw: they add an error
 * ResultItem to the caller's results list and return null, false or -1, and the caller must stop
 * on that value. Several methods pair up: ShouldUpdatePrevLengthToCurrentStiffener and
 * AdjustDistRefAndValue test the same distance-reference conditions.
 */
using OBBEBEX.One;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static partial class CreateStiffenerHelper
    {
        /// <summary>
        /// Returns the stiffener's path as PathPositions, or null after recording an error naming
        /// the stiffener, so callers only need a null check before going on.
        /// </summary>
        private static PathPositions GetPathPositions(Stiffener stiffener, List<ResultItem> results)
        {
            PathPositions pathPosition = stiffener.Path as PathPositions;
            if (pathPosition == null)
            {
                results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener, Message = "Could not create stiffener " + stiffener.Name + " - Wrong path definition type." });
            }
            return pathPosition;
        }

        /// <summary>
        /// Finds the start point on startCurve and the end point on endCurve, then snaps each to a
        /// curve end if it lies within the plate seam snap tolerance. A non-PathPositions path or a
        /// missing panel returns false without a result entry. An error is recorded only when both
        /// points are missing, so a true result can still leave one of the two out parameters null.
        /// </summary>
        private static bool GetStartAndEndPoint(Stiffener previous, Curve startCurve, double startPreviousLength, EnumSortCriterion localSortCriterion, Curve endCurve, double endPreviousLength, List<ResultItem> results, Stiffener stiffener,
            out IntersectionPointData3D startPoint, out IntersectionPointData3D endPoint)
        {
            startPoint = null;
            endPoint = null;

            PathPositions pathPosition = stiffener.Path as PathPositions;
            if (pathPosition == null)
            {
                return false;
            }

            var panel = stiffener.Panel;
            if (panel == null)
            {
                return false;
            }

            // Searches the panel's stiffener topology from startPreviousLength along the sort
            // criterion, using the path's start position and click point; previousExists tells the
            // search whether a preceding stiffener was given.
            IntersectionHelper.GetPointOnCurve(panel.StiffenerTopology, startCurve, startPreviousLength, localSortCriterion,
                pathPosition.StartPosition, ignoreExisting: true,
                ignoreZero: false, previousExists: previous != null, out startPoint, pathPosition.ClickPoint);

            // The end position is searched the same way, on the end curve from its own previous
            // length.
            IntersectionHelper.GetPointOnCurve(panel.StiffenerTopology, endCurve, endPreviousLength, localSortCriterion,
                pathPosition.EndPosition, ignoreExisting: true,
                ignoreZero: false, previousExists: previous != null, out endPoint, pathPosition.ClickPoint);

            // Only the case where both searches failed is treated as an error here; a single
            // missing point is left for the caller to handle.
            if (startPoint == null && endPoint == null)
            {
                results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener, Message = "Could not find start and endPoint for " + stiffener.Name });
                return false;
            }

            //If we are close to the boundary, we snap to it. This avoids tiny segments at start or end
            var snapTolSq = Tolerance.SnapPlateSeam * Tolerance.SnapPlateSeam;
            // Squared lengths are compared with the squared tolerance, so no square root is
            // needed. The first curve point is tested before the last, so on a curve shorter than
            // the tolerance the point snaps to the first one.
            if (startPoint != null)
            {
                if ((startPoint.Point - startCurve.CurvePoints.First().Point3D).LengthSquared < snapTolSq)
                {
                    startPoint.Point = startCurve.CurvePoints.First().Point3D;
                }
                else if ((startPoint.Point - startCurve.CurvePoints.Last().Point3D).LengthSquared < snapTolSq)
                {
                    startPoint.Point = startCurve.CurvePoints.Last().Point3D;
                }
            }
            // The end point is snapped against its own curve's ends, which need not be the same
            // curve as for the start point.
            if (endPoint != null)
            {
                if ((endPoint.Point - endCurve.CurvePoints.First().Point3D).LengthSquared < snapTolSq)
                {
                    endPoint.Point = endCurve.CurvePoints.First().Point3D;
                }
                else if ((endPoint.Point - endCurve.CurvePoints.Last().Point3D).LengthSquared < snapTolSq)
                {
                    endPoint.Point = endCurve.CurvePoints.Last().Point3D;
                }
            }

            return true;
        }

        /// <summary>
        /// Reports a collision only for longitudinal stiffeners, and only when both the start and
        /// end points collide with another item. Transverse stiffeners and non-PathPositions paths
        /// always return false. On a collision an error item is added and true is returned.
        /// </summary>
        private static bool IsStiffenerCollidingWithIntersectingPanels(Stiffener stiffener, IntersectionPointData3D startPoint, IntersectionPointData3D endPoint, StiffenerNumberingHelper numberingHelper,
            EnumStiffenerAtPanelIntersectionAction stiffenerAtPanelIntersectionAction, List<ResultItem> results)
        {
            PathPositions pathPosition = stiffener.Path as PathPositions;
            if (pathPosition == null)
            {
                return false;
            }

            IntersectingGeometryPosition otherObject;
            IntersectingGeometryPosition otherObject1;
            if (stiffener.Type == StiffenerType.Longitudinal)
            {
                //Currently colliding shell stiffener can only lead to a new intersection between shell and panel
                if (numberingHelper.IsStiffenerCollidingWithOtherItem(stiffener, stiffenerAtPanelIntersectionAction, startPoint, out otherObject) &&
                    numberingHelper.IsStiffenerCollidingWithOtherItem(stiffener, stiffenerAtPanelIntersectionAction, endPoint, out otherObject1))
                {
                    // The message is set to null when the action is Remove. Otherwise it quotes
                    // the start position's reference and distance expression and the item hit at
                    // the start point, even though both ends were checked.
                    results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener, Message = stiffenerAtPanelIntersectionAction == EnumStiffenerAtPanelIntersectionAction.Remove ? null :
                        "Could not create stiffener " + stiffener.Name + " at position: " + pathPosition.StartPosition.DistanceReference.Value.ToString() + ", " + pathPosition.StartPosition.DistanceValue.Expression + " " + otherObject.Name + " is already at this position" });
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Delegates to IntersectionUtilities and turns a null plane into an error item; the null
        /// is still returned, so the caller must test it.
        /// </summary>
        private static PlaneObject GetSplitPlane(Stiffener stiffener, IntersectionPointData3D startPoint, IntersectionPointData3D endPoint, EnumSortCriterion sortCriterion, EnumIntersectPlane axis, List<ResultItem> results)
        {
            var splitPlane = IntersectionUtilities.GetSplitPlane(startPoint, endPoint, sortCriterion, axis, stiffener.Name);
            if (splitPlane == null)
            {
                results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener, Message = "Could not create split plane for " + stiffener.Name });
            }
            return splitPlane;
        }

        /// <summary>
        /// Handles each end independently. A previous length is reset to zero only when that end
        /// uses a non-global reference, is defined by a reference point, and that reference is no
        /// longer valid. In every other case the caller's value is kept.
        /// </summary>
        private static void AdjustPreviousLengthIfReferencePointNotFound(PathPositions path, ref double startPreviousLength, ref double endPreviousLength)
        {
            if (!Utilities.IsGlobalDistRef(path.StartPosition.DistanceReference.Value))
            {
                if (path.StartPosition.IsDefinedByReferencePoint)
                {
                    if (!path.StartPosition.IsReferenceValid)
                    {
                        startPreviousLength = 0; // Take straight path to avoid trouble if user changes the reference point name
                    }
                }
            }

            if (!Utilities.IsGlobalDistRef(path.EndPosition.DistanceReference.Value))
            {
                if (path.EndPosition.IsDefinedByReferencePoint)
                {
                    if (!path.EndPosition.IsReferenceValid)
                    {
                        endPreviousLength = 0; // Take straight path to avoid trouble if user changes the reference point name
                    }
                }
            }
        }

        /// <summary>
        /// True only for non-transverse stiffeners with a PathPositions path whose position is
        /// global, or is not tied to a reference point and is measured from the panel start or the
        /// panel. These are the same cases that AdjustDistRefAndValue rewrites to a curve distance
        /// from the panel start.
        /// </summary>
        private static bool ShouldUpdatePrevLengthToCurrentStiffener(Stiffener stiff, Position position)
        {
            if (stiff.Type == StiffenerType.Transverse)
            {
                return false;
            }

            if (stiff.Path is not PathPositions)
            {
                return false;
            }

            return Utilities.IsGlobalDistRef(position.DistanceReference.Value) ||
                (!position.IsDefinedByReferencePoint &&
                (position.ReferenceObject.Value == DistanceReferenceObject.StartOfPanel ||
                 position.ReferenceObject.Value == DistanceReferenceObject.Panel));
        }

        /// <summary>
        /// The extent passed on is the start curve's arc length minus the length already used
        /// before the first stiffener. It is handed over as metres, and the replication runs inside
        /// an InitializationScope.
        /// </summary>
        private static List<Stiffener> ReplicateTransverseStiffenersAccordingToCurveLength(
            Curve startCurve, Stiffener first, double prevStartLength)
        {
            // Adjust the group of transverse stiffeners to the new length (we do not want to change the first stiffener
            // since we guarrantee that its position is where the user created it
            using (new InitializationScope())
            {
                var penultimateStiffenerArcLength = startCurve.GetArcLength() - prevStartLength;
                return ReplicateTransverseStiffenersOnCrossSection(first, penultimateStiffenerArcLength);
            }
        }

        /// <summary>
        /// Resizes the first stiffener's transverse group so that stiffeners spaced at the first
        /// one's distance fill crossSectionExtentInMeter. All group members are then re-placed at
        /// multiples of that spacing. A non-PathPositions path returns an empty list, and a GLOBALX
        /// start returns only the first stiffener with nothing changed. The group is shrunk only
        /// when allowDeletingStiffeners is set.
        /// </summary>
        public static List<Stiffener> ReplicateTransverseStiffenersOnCrossSection(Stiffener first, double crossSectionExtentInMeter, bool allowDeletingStiffeners = false)
        {
            // Adjust the group of transverse stiffeners to the new length (we do not want to change the first stiffener
            // since we guarrantee that its position is where the user created it

            int count = first.ParentGroup.TransverseStiffeners.Count;

            PathPositions pathPos = first.Path as PathPositions;
            if (pathPos == null)
            {
                return new List<Stiffener>();
            }

            if (pathPos.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALX)
            {
                return new List<Stiffener>() { first };
            }

            // The extent is converted to millimetres so it matches the spacing read from the first
            // stiffener.
            double maxDistInMilli = crossSectionExtentInMeter * 1000;

            double distInMilli = Math.Round(((PathPositions)first.Path).StartPosition.DistanceValue.ValueInMillimeter); // ex: 800mm

            int newCount = 1;
            // The spacing is truncated to an integer for the modulo, so a spacing under 1 mm would
            // divide by zero; in that case the count stays at 1.
            if ((int)distInMilli != 0)
            {
                if ((int)maxDistInMilli % (int)distInMilli == 0)
                {
                    // Mid seam was found after an even interval of stiffeners
                    // Ex: maxDistInMillimeter = 2000, distInMilli = 500, newCount = 3;
                    newCount = (int)((maxDistInMilli - distInMilli) / distInMilli);   // We need newCount - 1 stiffeners to get 2000
                }
                else
                {
                    // Mid seam came somewhere between a stiffener
                    // Ex: maxDistInMillimeter = 2000, distInMilli = 800, newCount = 2;
                    newCount = (int)(maxDistInMilli / distInMilli);
                }

                // A spacing larger than the extent gives zero. For example, a 2000 mm extent with
                // a 2500 mm spacing gives 2000 % 2500 ≠ 0, then 2000 / 2500 = 0, which is clamped
                // to 1.
                if (newCount < 1)
                {
                    newCount = 1;
                }
            }

            // Missing stiffeners are added to the group by CreateStiffenersInGroup; the surplus is
            // deleted only when allowed, otherwise extra stiffeners stay and are re-placed below.
            if (newCount > count)
            {
                CreateStiffenersInGroup(first.Panel, first, newCount - count, first.ParentGroup, false);
            }
            else if (allowDeletingStiffeners && count > newCount)
            {
                // The stiffeners at indices newCount to count-1 are all collected first, so every
                // index is read before anything is removed from the group.
                List<Stiffener> deletedStiffeners = new List<Stiffener>();
                for (int i = newCount; i < count; i++)
                {
                    deletedStiffeners.Add(first.ParentGroup.TransverseStiffeners[i]);
                }

                foreach (var deletedStiffener in deletedStiffeners)
                {
                    first.ParentGroup.Stiffeners.Remove(deletedStiffener);
                }
            }

            // Each stiffener is placed at the next multiple of the spacing, measured forward along
            // the curve, starting with the first at its own rounded distance. For example, 800 mm
            // gives 800 and 1600. Setting the panel-start distance to -1 discards the stored value
            // for every member.
            double dist = distInMilli;
            foreach (var item in first.ParentGroup.TransverseStiffeners)
            {

                var path = item.Path as PathPositions;
                if (path == null)
                {
                    continue;
                }
                path.StartPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                path.StartPosition.DistanceValue.ValueInMillimeter = dist;
                path.StartPosition.DistanceFromPanelStartInMillimeter = -1;
                path.StartPosition.DistanceReferenceDirection.Value = EnumDistRefDirection.Forward;

                path.EndPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                path.EndPosition.DistanceValue.ValueInMillimeter = dist;
                path.EndPosition.DistanceFromPanelStartInMillimeter = -1;
                path.EndPosition.DistanceReferenceDirection.Value = EnumDistRefDirection.Forward;

                dist += distInMilli;

                if (first.ParentGroup.TransverseStiffeners.Count > 1)
                {
                    // The tolerance is converted from metres to millimetres. With a 500 mm spacing
                    // and a 2000 mm extent, the value after the third stiffener is 2000, so the
                    // next one would be placed at 2002.
                    if (Math.Abs(dist - maxDistInMilli) < Tolerance.Snap1D * 1000)
                    {
                        dist += 2; // add 0.002 to last curveDist, to make sure we will mot create a new intersection so close to the mid seam the next time
                    }
                }
            }

            // Set last stiffener same as first if it came on top
            if (distInMilli > maxDistInMilli)
            {
                // The first stiffener is pulled back to the extent itself. For example, with a
                // 2500 mm spacing and a 2000 mm extent it ends at 2000, using the same
                // curve-distance settings as the loop.
                pathPos.StartPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                pathPos.StartPosition.DistanceValue.ValueInMillimeter = maxDistInMilli;
                pathPos.StartPosition.DistanceFromPanelStartInMillimeter = -1;
                pathPos.StartPosition.DistanceReferenceDirection.Value = EnumDistRefDirection.Forward;

                pathPos.EndPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                pathPos.EndPosition.DistanceValue.ValueInMillimeter = maxDistInMilli;
                pathPos.EndPosition.DistanceFromPanelStartInMillimeter = -1;
                pathPos.EndPosition.DistanceReferenceDirection.Value = EnumDistRefDirection.Forward;
            }

            // Returns the group's own transverse list, first stiffener included, after the resize.
            return first.ParentGroup.TransverseStiffeners;
        }

        /// <summary>
        /// Applies the spacing expression to every group within one undo scope, taken from the
        /// workspace of the first stiffener of the first group. An empty list, or a first group
        /// without a stiffener or workspace, does nothing.
        /// </summary>
        public static void SetTransverseSpacing(
            string newSpacing,
            List<StiffenerGroup> stiffenerGroups,
            EnumDistRef distRef = EnumDistRef.DISTCURVE)
        {
            if (stiffenerGroups.Count <= 0)
            {
                return;
            }

            var workspace = stiffenerGroups.FirstOrDefault()?.Stiffeners?.FirstOrDefault()?.GetWorkspace();
            if (workspace == null)
            {
                return;
            }

            using (var groupUndoScope = workspace.BeginUndoScope())
            {
                foreach (StiffenerGroup stiffenerGroup in stiffenerGroups)
                {
                    stiffenerGroup.SetTransverseSpacing(newSpacing, distRef);
                }

                // Complete is reached only after every group has been updated.
                groupUndoScope.Complete();
            }
        }

        /// <summary>
        /// Spreads copies of a stiffener along the position's reference. The i-th stiffener gets
        /// the original distance times i+1 at the same position index in its own path. For example,
        /// 0.6 m gives 0.6, 1.2 and 1.8 m. Local references are switched to the matching global
        /// axis and offset from the reference node's coordinate on that axis.
        /// </summary>
        private static void AdjustDistValueForPanelPanelIntersection(List<Stiffener> stiffeners, Position position)
        {
            var paths = stiffeners.Select(s => s.Path)
                .OfType<PathPositions>()
                .ToList();
            var originalDist = position.DistanceValue.ValueInMeter;
            var parent = position.ParentPath;
            if (parent == null)
            {
                // Without a parent path the position's index cannot be found, so no stiffener is
                // changed.
                return;
            }

            var index = parent.Positions.IndexOf(position);
            // The original reference is captured before the loop, so the global-conversion branch
            // is chosen from the source position for every copy.
            var originalDistRef = position.DistanceReference.Value;

            for (int i = 0; i < paths.Count; i++)
            {
                var currentPos = paths[i].Positions[index];
                // When the copy has no reference node, its coordinate counts as 0, so the distance
                // becomes purely relative to that origin.
                var refNodeValue = currentPos.StructureReference.ReferenceNode.Value?.CurvePoint.GetCoordinate(position.DistanceReference.Value.ToEnumCoordinate()) ?? 0;

                // Only go from local to global
                switch (originalDistRef)
                {
                    case EnumDistRef.LOCALX:
                        currentPos.DistanceReference.Value = EnumDistRef.GLOBALX;
                        break;

                    case EnumDistRef.LOCALY:
                        currentPos.DistanceReference.Value = EnumDistRef.GLOBALY;

                        break;
                    case EnumDistRef.LOCALZ:
                        currentPos.DistanceReference.Value = EnumDistRef.GLOBALZ;

                        break;
                }

                if (Utilities.IsLocalDistRef(originalDistRef))
                {
                    // The direction of the offset comes from the copy's current value before it is
                    // overwritten. A Backward direction flips it, so a negative value measured
                    // backward counts as positive.
                    bool offsetIsNegative = currentPos.DistanceValue.ValueInMeter < 0;
                    if (currentPos.DistanceReferenceDirection.Value == EnumDistRefDirection.Backward)
                    {
                        offsetIsNegative = !offsetIsNegative;
                    }

                    if (offsetIsNegative)
                    {
                        // For example, a node at 10 m with a 0.6 m original and a negative offset
                        // gives 9.4 m for the first copy and 8.8 m for the second.
                        currentPos.DistanceValue.ValueInMeter = refNodeValue - originalDist * (i + 1);
                    }
                    else
                    {
                        currentPos.DistanceValue.ValueInMeter = refNodeValue + originalDist * (i + 1);
                    }
                }
                else
                {
                    currentPos.DistanceValue.ValueInMeter = originalDist * (i + 1);
                }
            }
        }

        /// <summary>
        /// Does the same spreading as the panel-panel variant, but writes distance expressions
        /// built on the position's start coordinate reference instead of numeric values. Local
        /// references are switched to global ones in the same way. The copies must have a position
        /// at the same index as the source position in its parent path.
        /// </summary>
        private static void AdjustDistValueFor3DModelStiffeners(List<Stiffener> stiffeners, Position position)
        {
            var paths = stiffeners.Select(s => s.Path).OfType<PathPositions>().ToList();
            var originalDist = position.DistanceValue.ValueInMillimeter;
            var originalCoord = position.StartCoordinateReference;
            var parent = position.ParentPath;
            if (parent == null)
            {
                return;
            }

            var originalDistRef = position.DistanceReference.Value;
            var index = parent.Positions.IndexOf(position);

            // Only go from local to global
            for (int i = 0; i < paths.Count; i++)
            {
                var path = paths[i];
                switch (originalDistRef)
                {
                    case EnumDistRef.LOCALX:
                        path.Positions[index].DistanceReference.Value = EnumDistRef.GLOBALX;
                        break;

                    case EnumDistRef.LOCALY:
                        path.Positions[index].DistanceReference.Value = EnumDistRef.GLOBALY;
                        break;

                    case EnumDistRef.LOCALZ:
                        path.Positions[index].DistanceReference.Value = EnumDistRef.GLOBALZ;
                        break;
                }

                // A simple coordinate is folded into one number. For example, 1000 mm with a 250
                // mm step gives "1250 mm" and then "1500 mm", formatted with the invariant culture
                // and at most one decimal.
                if (originalCoord.HasSimpleExpression())
                {
                    path.Positions[index].DistanceValue.Expression =
                        (originalCoord.ValueInMillimeter + originalDist * (i + 1)).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + " mm";
                }
                else
                {
                    // A non-simple coordinate keeps its expression and gets an explicit addition
                    // or subtraction. A zero distance takes the minus branch and yields "- 0mm".
                    if (originalDist > 0)
                    {
                        path.Positions[index].DistanceValue.Expression =
                            originalCoord.Expression + " + " + (originalDist * (i + 1)).ToString() + "mm";
                    }
                    else
                    {
                        path.Positions[index].DistanceValue.Expression =
                            originalCoord.Expression + " - " + (Math.Abs(originalDist) * (i + 1)).ToString() + "mm";
                    }
                }
            }
        }

        /// <summary>
        /// Moves the end previous length to the closest next geometry found by the numbering
        /// helper, and also returns its panel-direction length through the ref parameter. The
        /// returned value must be used, because the endPreviousLength parameter is not passed by
        /// reference. -1 means the position does not belong to a PathPositions path.
        /// </summary>
        private static double SetPanelPanelIntersection(List<Stiffener> stiffeners,
            double endPreviousLength,
            StiffenerNumberingHelper numberingHelper,
            Curve endCurve,
            Point3D endPositionPoint,
            EnumSortCriterion localSortCriterion,
            Position position,
            bool stiffenerAtPanelStart,
            ref double endPreviousLengthAlongPanelDirection,
            StructureReferenceType newType)
        {
            var path = position.GetParent() as PathPositions;
            if (path == null)
            {
                return -1;
            }

            var pos = path.Positions.IndexOf(position);
            string nextGeometry;
            Point3D? nearestPointOnNextGeometry;
            endPreviousLength = numberingHelper.GetLengthAtClosestNextGeometry(endCurve, endPositionPoint, localSortCriterion,
                position.DistanceReferenceDirectionValue, endPreviousLength, stiffenerAtPanelStart, out nextGeometry, out nearestPointOnNextGeometry);
            endPreviousLengthAlongPanelDirection = IntersectionHelper.ConvertArcLengthToPanelDirection(endPreviousLength, localSortCriterion, endCurve);

            // Only when a next geometry is named are all given stiffeners retyped at the same
            // position index to reference that panel; the nearest point is stored only if one was
            // found.
            if (!string.IsNullOrEmpty(nextGeometry))
            {
                foreach (var stiffener in stiffeners)
                {
                    var pathPositions = stiffener.Path as PathPositions;
                    if (pathPositions != null)
                    {
                        pathPositions.Positions[pos].StructureReference.ReferenceType = newType;
                        pathPositions.Positions[pos].StructureReference.PanelName = nextGeometry;
                        if (nearestPointOnNextGeometry != null)
                        {
                            pathPositions.Positions[pos].StructureReference.IntersectionNearestPoint = new ClickPoint(nearestPointOnNextGeometry.Value);
                        }
                    }
                }
            }

            return endPreviousLength;
        }

        /// <summary>
        /// Gives the point from which stiffener positions are measured. With no curve it is the
        /// zero point. With a previous stiffener and position it is that position's point, or the
        /// zero point if it has none. Otherwise it is the curve's modelling start point for the
        /// sort criterion and direction.
        /// </summary>
        private static Point3D GetStiffenersStartPositionFromCurve(Stiffener previous, Position previousPos, Curve curve,
            EnumSortCriterion sortCriterion, EnumDistRefDirection direction, out bool stiffenerAtStart)
        {
            stiffenerAtStart = false;
            if (curve == null)
            {
                return new Point3D();
            }

            var modellingStartPoint = IntersectionHelper.GetModellingStartPointAtCurve(sortCriterion, direction, curve);

            if (previous != null && previousPos != null)
            {
                var previousPoint = previousPos.Point;
                if (previousPoint != null)
                {
                    // stiffenerAtStart is set only on this path, when the previous point lies
                    // within the snap tolerance of the modelling start point.
                    if ((previousPoint.Value - modellingStartPoint).LengthSquared < Tolerance.SnapSquared)
                    {
                        stiffenerAtStart = true;
                    }
                }

                if (previousPoint == null)
                {
                    return new Point3D();
                }

                return previousPoint.Value;
            }

            return modellingStartPoint;
        }

        /// <summary>
        /// Normalises both ends with the data flow suspended. A local position measured from the
        /// panel start or the panel becomes a forward curve distance from the panel start, using
        /// its stored panel-start distance. A global position that still refers to the panel start
        /// is switched to reference a stiffener.
        /// </summary>
        private static void AdjustDistRefAndValue(PathPositions path)
        {
            using (new SuspendDataFlowServiceScope())
            {
                if (!Utilities.IsGlobalDistRef(path.StartPosition.DistanceReference.Value) && !path.StartPosition.IsDefinedByReferencePoint)
                {
                    if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.StartOfPanel ||
                        path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                    {
                        path.StartPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                        path.StartPosition.DistanceValue.ValueInMillimeter = path.StartPosition.DistanceFromPanelStartInMillimeter;
                        path.StartPosition.ReferenceObject.Value = DistanceReferenceObject.StartOfPanel;
                        path.StartPosition.DistanceReferenceDirection.Value = EnumDistRefDirection.Forward;
                    }
                }
                if (!Utilities.IsGlobalDistRef(path.EndPosition.DistanceReference.Value) && !path.EndPosition.IsDefinedByReferencePoint)
                {
                    if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.StartOfPanel ||
                        path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                    {
                        path.EndPosition.DistanceReference.Value = EnumDistRef.DISTCURVE;
                        path.EndPosition.DistanceValue.ValueInMillimeter = path.EndPosition.DistanceFromPanelStartInMillimeter;
                        path.EndPosition.ReferenceObject.Value = DistanceReferenceObject.StartOfPanel;
                        path.EndPosition.DistanceReferenceDirection.Value = EnumDistRefDirection.Forward;
                    }
                }

                if (Utilities.IsGlobalDistRef(path.StartPosition.DistanceReference.Value) && path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.StartOfPanel)
                {
                    path.StartPosition.ReferenceObject.Value = DistanceReferenceObject.Stiffener;
                    // -1 is the value this file writes whenever the stored panel-start distance is
                    // discarded.
                    path.StartPosition.DistanceFromPanelStartInMillimeter = -1;
                }
                if (Utilities.IsGlobalDistRef(path.EndPosition.DistanceReference.Value) && path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.StartOfPanel)
                {
                    path.EndPosition.ReferenceObject.Value = DistanceReferenceObject.Stiffener;
                    path.EndPosition.DistanceFromPanelStartInMillimeter = -1;
                }
            }
        }
    }
}
