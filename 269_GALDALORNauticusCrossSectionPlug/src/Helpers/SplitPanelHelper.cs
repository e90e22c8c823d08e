/*
 * Supports splitting a structural panel at selected segments. It first works out which scantlings
 * (plate strakes, stiffeners, cut-outs, girders) sit on each segment, then rebuilds or shifts them
 * on the resulting panels. Positions are compared as arc lengths along the panel's curve times
 * 1000, so they line up with the millimetre distances stored on seams and stiffener paths. The
 * collection methods run first on the original panel and produce SegmentWithScantlings and
 * AdjustItem records. The adjust methods then consume those records, pairing new segments with old
 * ones by node coordinates. Several adjust steps set DistanceFromPanelStartInMillimeter to -1
 * before rewriting reference values; the plate walks treat that negative value as an unset seam
 * distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    /// <summary>
    /// Stateless helper: every method works only on its arguments and on the scripting service
    /// resolved below.
    /// </summary>
    public static class SplitPanelHelper
    {
        /// <summary>
        /// Get the panel script service.
        /// </summary>
        private static IScriptingService ScriptingService => ServiceContainer.Current.Resolve<IScriptingService>();

        /// <summary>
        /// Gets all scantlings on the segment.
        /// </summary>
        /// <param name="generalPanel3D">The general panel3 d.</param>
        /// <param name="scantlingsPanel">The scantlings panel.</param>
        /// <param name="part">The cross-section part.</param>
        /// <param name="segments">The original(selected) segments.</param>
        /// <returns>A list of all segments with scantlings.</returns>
        public static List<SegmentWithScantlings> GetAllSegmentsWithScantlingsOnPanel(GeneralPanel3DBase generalPanel3D, Panel scantlingsPanel, CrossSectionPart part, List<UVSegment> segments)
        {
            // Any null panel or part gives an empty list rather than an exception; segments itself
            // is not checked here and is used by the Contains call below.
            if (generalPanel3D == null || scantlingsPanel == null || part == null) return new List<SegmentWithScantlings>();

            // Only the first general panel is read; its segment list and its curve define every
            // entry.
            var gp = generalPanel3D.GeneralPanels[0];

            // One entry per segment of that panel, in the panel's segment order. Start and end are
            // curve arc lengths times 1000, so a segment from 2.5 to 4.0 along the curve becomes
            // 2500 to 4000, matching the millimetre distances on the scantlings.
            // IsSelectedForSplit marks segments present in the passed list; AdjustPlates and
            // ShouldAdjustItem later choose cut widths by that flag.
            var listSegments = gp.UVSegments.Select(segment => new SegmentWithScantlings
            {
                Segment = segment,
                StartSegment = gp.Curve.GetArcLengthAtPoint(segment.StartNode.Value.CurvePoint.Point3D) * 1000,
                EndSegment = gp.Curve.GetArcLengthAtPoint(segment.EndNode.Value.CurvePoint.Point3D) * 1000,
                Stiffeners = GetAllStiffenersCrossingSegment(scantlingsPanel, segment),
                Plates = GetAllPlatesCrossingSegment(scantlingsPanel, segment),
                CutOuts = GetAllCutOutsOnSegment(scantlingsPanel, segment),
                Girders = GetAllGirdersOnSegment(part, segment),
                IsSelectedForSplit = segments.Contains(segment)
            }).ToList();

            return listSegments;
        }

        /// <summary>
        /// Retrieves all plates that lie inside the segments (not touching them).
        /// </summary>
        /// <param name="panel">The scantlings panel to retrieve the plates from.</param>
        /// <param name="segments">The segments.</param>
        /// <returns>A list of PlateStrake.</returns>
        public static List<PlateStrake> GetAllPlatesInsideSegments(Panel panel, List<UVSegment> segments)
        {
            // Stays empty when the panel has no plate groups or no segments are given.
            var platesInsideSelectedSegments = new List<PlateStrake>();

            if(panel?.PlateGroups == null || !panel.PlateGroups.Any() || segments == null ||  !segments.Any()) return platesInsideSelectedSegments;

            // The range runs from the first segment's start to the last segment's end, so the list
            // is expected in order along the curve; segments between the first and last are not
            // inspected.
            double selectedSegmentStart = GetCurve(segments[0].StartNode.Value).GetArcLengthAtPoint(segments[0].StartNode.Value.CurvePoint.Point3D) * 1000;
            double selectedSegmentEnd = GetCurve(segments.Last().EndNode.Value).GetArcLengthAtPoint(segments.Last().EndNode.Value.CurvePoint.Point3D) * 1000;

            // Plate strakes carry only their end seam position, so each plate's start is taken
            // from the previous plate's end and the first one starts at 0. This relies on
            // PlateGroups being ordered along the panel.
            double plateStart = 0;

            foreach (var plateStrake in panel.PlateGroups.OfType<PlateStrake>())
            {
                // Plates whose end seam is not PathPositions are skipped and do not advance
                // plateStart, so the next plate starts where the last positioned plate ended.
                if (!(plateStrake.SeamEnd is PathPositions plate)) continue;

                double distanceToStart = plateStart;
                double distanceToEnd = plate.StartPosition.DistanceFromPanelStartInMillimeter;
                // True only when the last selected segment is the last segment of its panel; this
                // lets the plate at the panel end be caught whatever its computed extent.
                var isLastSegment = IsLastSegmentOnPanel(segments.Last());

                // A negative seam distance means none is stored (the adjust methods write -1); the
                // end then falls back to start plus WidthStart. Example: previous end 4500 and
                // WidthStart 1500 give 4500 to 6000.
                if (distanceToEnd < 0)
                {
                    distanceToEnd = distanceToStart + plateStrake.WidthStart.ValueInMillimeter;
                }

                // The panel-end plate is taken whenever the selection reaches the panel end and
                // the plate starts at or after the range start, regardless of its computed end.
                if (plateStrake.IsAtPanelEnd && isLastSegment && distanceToStart >= selectedSegmentStart)
                {
                    platesInsideSelectedSegments.Add(plateStrake);
                }
                else if (ItemLiesInsideOrCoversSegment(distanceToStart, distanceToEnd, selectedSegmentStart, selectedSegmentEnd))
                {
                    platesInsideSelectedSegments.Add(plateStrake);
                }

                // The end, including a fallback end derived from WidthStart, becomes the next
                // plate's start.
                plateStart = distanceToEnd;
            }

            return platesInsideSelectedSegments;
        }

        /// <summary>
        /// Segment ends are measured on the curve of the general panel that owns each node, not on
        /// a curve passed in by the caller.
        /// </summary>
        private static Curve GetCurve(UVNode node)
        {
            return node.ParentPanel.Curve;
        }

        /// <summary>
        /// Gets all stiffeners crossing segment.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="segment">The segment.</param>
        /// <returns>A list of all stiffeners on segment.</returns>
        private static List<ScantlingsItemOnSegment> GetAllStiffenersCrossingSegment(Panel panel, UVSegment segment)
        {
            // A null panel gives an empty list; the segment is not null-checked.
            var onSegment = new List<ScantlingsItemOnSegment>();
            if (panel == null) return onSegment;

            // Segment bounds in millimetres along the owning curve, computed the same way as in
            // GetAllSegmentsWithScantlings.
            var stStart = GetCurve(segment.StartNode.Value).GetArcLengthAtPoint(segment.StartNode.Value.CurvePoint.Point3D) * 1000;
            var stEnd = GetCurve(segment.EndNode.Value).GetArcLengthAtPoint(segment.EndNode.Value.CurvePoint.Point3D) * 1000;

            // Transverse
            foreach (var trvStiff in panel.TransverseStiffeners)
            {
                // Transverse stiffeners without a PathPositions path are ignored.
                if (!(trvStiff.Path is PathPositions path)) continue;

                // Both ends are measured from the panel start by DeleteStiffenerHelper and then
                // put in ascending order, because a stiffener path may run in either direction.
                var dist1 = DeleteStiffenerHelper.GetPositionDistInMm(panel, path.StartPosition);
                var dist2 = DeleteStiffenerHelper.GetPositionDistInMm(panel, path.EndPosition);

                if (dist1 > dist2)
                {
                    var temp = dist2;
                    dist2 = dist1;
                    dist1 = temp;
                }

                // Kept when it touches the segment in any of the four ways ItemIsOnSegment tests;
                // no offset is recorded for transverse items.
                if (ItemIsOnSegment(dist1, dist2, stStart, stEnd))
                {
                    onSegment.Add(new ScantlingsItemOnSegment
                    {
                        Item = trvStiff
                    });
                }
            }

            // Longitudinal
            foreach (var lonStiff in panel.LongitudinalStiffeners)
            {
                // Longitudinal stiffeners without a PathPositions path are ignored as well.
                if (!(lonStiff.Path is PathPositions path)) continue;

                // A longitudinal stiffener is placed by its start distance alone. Both bounds are
                // inclusive, so one lying exactly on a shared node is listed for both adjacent
                // segments; the hash set in AdjustStiffeners stops it from being copied twice onto
                // the same new panel.
                if (path.StartPosition.DistanceFromPanelStartInMillimeter >= stStart && path.StartPosition.DistanceFromPanelStartInMillimeter <= stEnd)
                {
                    // DistanceFromSegmentStart is the offset inside this segment: a start of 4600
                    // on a segment from 4000 gives 600. AdjustStiffeners later adds it to the new
                    // segment's start.
                    onSegment.Add(new ScantlingsItemOnSegment
                    {
                        Item = lonStiff,
                        DistanceFromSegmentStart = path.StartPosition.DistanceFromPanelStartInMillimeter - stStart
                    });
                }
            }

            return onSegment;
        }

        /// <summary>
        /// Returns transverse stiffeners whose ordered extent lies within the first-to-last
        /// selected range, each bound widened by Snap1D. Partial overlaps are excluded here, unlike
        /// in GetAllStiffenersCrossingSegment.
        /// </summary>
        public static List<Stiffener> GetAllTrvStiffenersInsideSegments(Panel panel, List<UVSegment> segments)
        {
            var stiffenersInsideSelectedSegments = new List<Stiffener>();

            if (panel?.StiffenerGroups == null || !panel.TransverseStiffeners.Any() || segments == null || !segments.Any()) return stiffenersInsideSelectedSegments;

            // Same range rule as GetAllPlatesInsideSegments: first segment's start to last
            // segment's end, so the list is expected in curve order.
            double selectedSegmentStart = GetCurve(segments[0].StartNode.Value).GetArcLengthAtPoint(segments[0].StartNode.Value.CurvePoint.Point3D) * 1000;
            double selectedSegmentEnd = GetCurve(segments.Last().EndNode.Value).GetArcLengthAtPoint(segments.Last().EndNode.Value.CurvePoint.Point3D) * 1000;

            // Transverse
            foreach (var trvStiff in panel.TransverseStiffeners)
            {
                // Transverse stiffeners without a PathPositions path are ignored.
                if (!(trvStiff.Path is PathPositions path)) continue;

                var dist1 = DeleteStiffenerHelper.GetPositionDistInMm(panel, path.StartPosition);
                var dist2 = DeleteStiffenerHelper.GetPositionDistInMm(panel, path.EndPosition);

                if (dist1 > dist2)
                {
                    var temp = dist2;
                    dist2 = dist1;
                    dist1 = temp;
                }

                if (ItemLiesInsideOrCoversSegment(dist1, dist2, selectedSegmentStart, selectedSegmentEnd))
                {
                    stiffenersInsideSelectedSegments.Add(trvStiff);
                }
            }

            return stiffenersInsideSelectedSegments;
        }

        /// <summary>
        /// Returns longitudinal stiffeners whose start distance falls in the selected range, with
        /// both bounds inclusive; their end positions are not checked.
        /// </summary>
        public static List<Stiffener> GetAllLongStiffenersInsideSegments(Panel panel, List<UVSegment> segments)
        {
            var stiffenersInsideSelectedSegments = new List<Stiffener>();

            if (panel?.StiffenerGroups == null || !panel.LongitudinalStiffeners.Any() || segments == null || !segments.Any()) return stiffenersInsideSelectedSegments;

            double selectedSegmentStart = GetCurve(segments[0].StartNode.Value).GetArcLengthAtPoint(segments[0].StartNode.Value.CurvePoint.Point3D) * 1000;
            double selectedSegmentEnd = GetCurve(segments.Last().EndNode.Value).GetArcLengthAtPoint(segments.Last().EndNode.Value.CurvePoint.Point3D) * 1000;

            // Longitudinal
            foreach (var lonStiff in panel.LongitudinalStiffeners)
            {
                // Longitudinal stiffeners without a PathPositions path are ignored.
                if (!(lonStiff.Path is PathPositions path)) continue;

                if (path.StartPosition.DistanceFromPanelStartInMillimeter >= selectedSegmentStart && path.StartPosition.DistanceFromPanelStartInMillimeter <= selectedSegmentEnd)
                {
                    stiffenersInsideSelectedSegments.Add(lonStiff);
                }
            }

            return stiffenersInsideSelectedSegments;
        }

        /// <summary>
        /// True only when the segment is the same object as the last segment of its parent panel; a
        /// segment with no parent panel gives false.
        /// </summary>
        private static bool IsLastSegmentOnPanel(UVSegment segment)
        {
            if(segment.ParentPanel?.UVSegments.LastOrDefault() is { } lastSegment && lastSegment == segment) return true;
            return false;
        }

        /// <summary>
        /// Gets all plates crossing segment.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="segment">The segment.</param>
        /// <returns>A list of all plates crossing the segment.</returns>
        private static List<ScantlingsItemOnSegment> GetAllPlatesCrossingSegment(Panel panel, UVSegment segment)
        {
            var onSegment = new List<ScantlingsItemOnSegment>();
            // Returns empty when there are no plate groups; the segment itself is not
            // null-checked.
            if (panel?.PlateGroups == null) return onSegment;

            var stStart = GetCurve(segment.StartNode.Value).GetArcLengthAtPoint(segment.StartNode.Value.CurvePoint.Point3D) * 1000;
            var stEnd = GetCurve(segment.EndNode.Value).GetArcLengthAtPoint(segment.EndNode.Value.CurvePoint.Point3D) * 1000;
            // If this is the panel's last segment, the panel-end plate is attached to it whatever
            // its computed extent.
            var isLastSegment = IsLastSegmentOnPanel(segment);


            // Same ordered plate walk as in GetAllPlatesInsideSegments: each plate starts where
            // the previous positioned one ended.
            double plateStart = 0;

            foreach (var plateStrake in panel.PlateGroups.OfType<PlateStrake>())
            {
                if (!(plateStrake.SeamEnd is PathPositions plate)) continue;

                double distanceToStart = plateStart;
                double distanceToEnd = plate.StartPosition.DistanceFromPanelStartInMillimeter;

                if (distanceToEnd < 0) distanceToEnd = distanceToStart + plateStrake.WidthStart.ValueInMillimeter;

                // The panel-end plate goes to the last segment with no offset recorded.
                if (plateStrake.IsAtPanelEnd && isLastSegment)
                {
                    onSegment.Add(new ScantlingsItemOnSegment
                    {
                        Item = plateStrake,
                    });
                }
                else if (ItemIsOnSegment(distanceToStart, distanceToEnd, stStart, stEnd))
                {
                    // Any overlap counts here. The offset is the plate's end seam minus the
                    // segment start, so a seam at 5200 on a segment from 4000 gives 1200.
                    onSegment.Add(new ScantlingsItemOnSegment
                    {
                        Item = plateStrake,
                        DistanceFromSegmentStart = plate.StartPosition.DistanceFromPanelStartInMillimeter - stStart
                    });
                }
                
                plateStart = distanceToEnd;
            }

            return onSegment;
        }

        /// <summary>
        /// True when the item begins on the segment, from startGroup minus Snap1D up to but not
        /// including endGroup, and runs past its end. Example: a plate from 2000 to 5000 on a
        /// segment from 1000 to 3000.
        /// </summary>
        private static bool ItemStartsButDoesntEndOnSegment(double startPlate, double endPlate, double startGroup, double endGroup)
        {
            return startPlate > startGroup - Tolerance.Snap1D && startPlate < endGroup && endPlate > endGroup;
        }

        /// <summary>
        /// True when the item begins before the segment and ends on it, at most endGroup plus
        /// Snap1D. Example: a plate from 0 to 2000 on a segment from 1000 to 3000.
        /// </summary>
        private static bool ItemEndsButDoesntStartOnSegment(double startPlate, double endPlate, double startGroup, double endGroup)
        {
            return startPlate < startGroup && endPlate > startGroup && endPlate < endGroup + Tolerance.Snap1D;
        }

        /// <summary>
        /// Strict test with no tolerance: the item starts before and ends after the segment, as
        /// with a plate from 0 to 5000 on a segment from 1000 to 3000.
        /// </summary>
        private static bool ItemGoesThroughSegment(double startPlate, double endPlate, double startGroup, double endGroup)
        {
            return startPlate < startGroup && endPlate > endGroup;
        }

        /// <summary>
        /// Tolerant form of the through test: start up to startGroup plus Snap1D and end from
        /// endGroup minus Snap1D, so an item whose bounds equal the segment's also counts.
        /// </summary>
        private static bool ItemGoesThroughOrCoversSegment(double startPlate, double endPlate, double startGroup, double endGroup)
        {
            return startPlate < startGroup + Tolerance.Snap1D && endPlate > endGroup - Tolerance.Snap1D;
        }

        /// <summary>
        /// The item sits inside the segment, each side widened by Snap1D. Example: 1200 to 2800, or
        /// exactly 1000 to 3000, on a segment from 1000 to 3000.
        /// </summary>
        private static bool ItemLiesInsideOrCoversSegment(double startPlate, double endPlate, double startGroup, double endGroup)
        {
            return startPlate > startGroup - Tolerance.Snap1D && endPlate < endGroup + Tolerance.Snap1D;
        }

        /// <summary>
        /// True for overlap in any of the four shapes. Example on a segment from 1000 to 3000: an
        /// item from 500 to 1200 is not inside, but it ends on the segment, so the result is true.
        /// An item from 0 to 800, or one merely touching at 0 to 1000, matches none of the tests.
        /// </summary>
        private static bool ItemIsOnSegment(double startPlate, double endPlate, double startGroup, double endGroup)
        {
            return ItemLiesInsideOrCoversSegment(startPlate, endPlate, startGroup, endGroup) ||
                ItemStartsButDoesntEndOnSegment(startPlate, endPlate, startGroup, endGroup) ||
                ItemEndsButDoesntStartOnSegment(startPlate, endPlate, startGroup, endGroup) ||
                ItemGoesThroughOrCoversSegment(startPlate, endPlate, startGroup, endGroup);
        }

        /// <summary>
        /// Gets all plates crossing segment.
        /// </summary>
        /// <param name="genPanel">The general panel needed to get distance.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="selectedSegmentGroups">The selected segments.</param>
        /// <returns>A list of all plates crossing the segment.</returns>
        public static List<AdjustItem> GetAllPlatesCrossingSegments(GeneralPanel genPanel, Panel panel, List<List<int>> selectedSegmentGroups)
        {
            // Returns empty when either panel is null, there are no plate groups, or no segment
            // groups are given.
            if (genPanel == null || panel?.PlateGroups == null || !selectedSegmentGroups.Any()) return new List<AdjustItem>();

            var onSegment = new List<AdjustItem>();

            // Each inner list holds segment indices into genPanel.UVSegments. It is sorted in
            // place, so the caller's list changes, and the lowest and highest indices give the
            // range; gaps between indices are not checked.
            foreach (var list in selectedSegmentGroups)
            {
                list.Sort();
                var startSegment = genPanel.UVSegments[list.First()];
                var endSegment = genPanel.UVSegments[list.Last()];

                double stStart = GetCurve(startSegment.StartNode.Value).GetArcLengthAtPoint(startSegment.StartNode.Value.CurvePoint.Point3D) * 1000;
                double stEnd = GetCurve(endSegment.EndNode.Value).GetArcLengthAtPoint(endSegment.EndNode.Value.CurvePoint.Point3D) * 1000;

                // The plate walk restarts for every group, so a plate crossing two groups yields
                // one AdjustItem per group.
                double plateStart = 0;

                foreach (var plateStrake in panel.PlateGroups.OfType<PlateStrake>())
                {
                    if (!(plateStrake.SeamEnd is PathPositions plate)) continue;

                    double distanceToStart = plateStart;
                    // A start closer to zero than MinPlateWidth is treated as exactly 0.
                    if (Math.Abs(distanceToStart) < Tolerance.MinPlateWidth) distanceToStart = 0;

                    double distanceToEnd = plate.StartPosition.DistanceFromPanelStartInMillimeter;

                    if (distanceToEnd < 0)
                        distanceToEnd = distanceToStart + plateStrake.WidthStart.ValueInMillimeter;

                    // The three cases are exclusive through else-if, and a plate lying wholly
                    // inside the range matches none of them, so it gets no AdjustItem. Example for
                    // a range from 1000 to 3000: a plate from 2000 to 5000 starts on it, with cut
                    // width 3000 − 2000 = 1000.
                    if (ItemStartsButDoesntEndOnSegment(distanceToStart, distanceToEnd, stStart, stEnd))
                    {
                        var cutWidth = stEnd - distanceToStart;

                        onSegment.Add(new AdjustItem
                        {
                            Item = plateStrake,
                            AdjustPos = AdjustItemEnum.StartsOnDelSeg,
                            CutStartWidth = cutWidth,
                            StartDistance = distanceToStart,
                            EndDistance = distanceToEnd
                        });
                    }
                    else if (ItemEndsButDoesntStartOnSegment(distanceToStart, distanceToEnd, stStart, stEnd))
                    {
                        // Example: a plate from 0 to 2000 ends on a range from 1000 to 3000,
                        // giving 1000 − 0 = 1000, stored as CutStartWidthOnSelectedSegment.
                        var cutWidth = stStart - distanceToStart;

                        onSegment.Add(new AdjustItem
                        {
                            Item = plateStrake,
                            AdjustPos = AdjustItemEnum.EndsOnDelSeg,
                            CutStartWidthOnSelectedSegment = cutWidth,
                            StartDistance = distanceToStart,
                            EndDistance = distanceToEnd
                        });
                    }
                    else if (ItemGoesThroughSegment(distanceToStart, distanceToEnd, stStart, stEnd))
                    {
                        // Example: a plate from 0 to 5000 through a range from 1000 to 3000 gives
                        // 3000 up to the range end and 1000 up to its start. AdjustExistingPlates
                        // and AdjustPlates later subtract one of these from the full width.
                        var cutWidthFirstSegment = stEnd - distanceToStart;
                        var cutWidthSecondSegment = stStart - distanceToStart;

                        onSegment.Add(new AdjustItem
                        {
                            Item = plateStrake,
                            AdjustPos = AdjustItemEnum.GoesThroughDelSeg,
                            CutStartWidth = cutWidthFirstSegment,
                            CutStartWidthOnSelectedSegment = cutWidthSecondSegment,
                            StartDistance = distanceToStart,
                            EndDistance = distanceToEnd
                        });
                    }

                    // The end becomes the next plate's start within this group's walk.
                    plateStart = distanceToEnd;
                }
            }

            return onSegment;
        }

        /// <summary>
        /// Gets all cut outs on segment.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="segment">The segment.</param>
        /// <returns>A list of all cut outs on segment.</returns>
        private static List<CutOut> GetAllCutOutsOnSegment(Panel panel, UVSegment segment)
        {
            // Wraps the single segment in a list and reuses the list overload.
            return GetAllCutOutsOnSegment(panel, new List<UVSegment>{ segment });
        }

        /// <summary>
        /// Gets all cut outs on the selected segments.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="segments">The segments.</param>
        /// <returns>A list of all cut outs on the selected segments.</returns>
        public static List<CutOut> GetAllCutOutsOnSegment(Panel panel, List<UVSegment> segments )
        {
            // Returns empty for a null panel; segments must not be null.
            var onSegment = new List<CutOut>();
            if(panel == null) return onSegment;

            // Only SimplifiedCutout entries are considered. Each is kept when its reference
            // segment has the same Id as any given segment, so matching is by Id, not by position.
            foreach (var cutout in panel.CutOuts.OfType<SimplifiedCutout>())
            {
                if (segments.Any(s => cutout.ReferenceSegment.Id == s.Id))
                {
                    onSegment.Add(cutout);
                }
            }

            return onSegment;
        }

        /// <summary>
        /// Gets all girders on segment.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <param name="segment">The segment.</param>
        /// <returns>A list of all girders on segment.</returns>
        private static List<GirderItem> GetAllGirdersOnSegment(CrossSectionPart part, UVSegment segment)
        {
            var girdersOnSegments = new List<GirderItem>();

            // For each girder on the segment, the record also notes whether the first node of the
            // girder's web panel has a U or V snap panel defined. AdjustGirders reads these flags
            // to decide which snap name to rewrite.
            foreach (var girder in GetAllGirdersOnSegments(part, new List<UVSegment>{segment}))
            {
                girdersOnSegments.Add(new GirderItem
                {
                    girder = girder,
                    SnapPanelUDefined = girder.WebPanel.GeneralPanels[0].UVNodes[0].SnapPanelUDefined(),
                    SnapPanelVDefined = girder.WebPanel.GeneralPanels[0].UVNodes[0].SnapPanelVDefined()
                });
            }

            return girdersOnSegments;
        }

        /// <summary>
        /// Gets all girders on segments.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <param name="segments">The segments.</param>
        /// <returns>The list of girders on segments.</returns>
        public static List<GirderStringer3D> GetAllGirdersOnSegments(CrossSectionPart part, List<UVSegment> segments)
        {
            // Keeps the girders whose web panel snaps to one of the given segments; part must not
            // be null.
            return part.CombinedPanels.OfType<GirderStringer3D>().Where(gs => segments.Any(s => gs.WebPanel.SnapSegmentReference.Value == s)).ToList();
        }

        /// <summary>
        /// Transfer the original scantlgins to the new panel
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="scantPanel"></param>
        /// <param name="platesToBeAdjusted"></param>
        /// <param name="deletedStiffenersList"></param>
        public static void AdjustExistingScantlingsToPanel(GeneralPanel panel, Panel scantPanel, List<AdjustItem> platesToBeAdjusted,
            List<Stiffener> deletedStiffenersList, bool firstSegments, double deletedDistance, double deletedDistanceY, double deletedDistanceZ)
        {
            // Plates are rewritten only when firstSegments is true; both stiffener steps run in
            // either case and use the flag to choose between the first and last node.
            if (firstSegments) 
                AdjustExistingPlates(platesToBeAdjusted);
            AdjustExistingStiffeners(panel, scantPanel, firstSegments, deletedDistance, deletedDistanceY, deletedDistanceZ);
            AdjustExistingTrvStiffeners(panel, scantPanel, firstSegments , deletedStiffenersList);
        }

        public static void AdjustExistingScantlingsToNewPanels(List<GeneralPanel3DBase> newPanels, Panel oldPanel, List<SegmentWithScantlings> segmentsWithScantlings, 
            List<AdjustItem> platesToBeAdjusted, ICopyMappings mapping)
        {
            // Each new panel is filled independently; panels without a scantlings panel are
            // skipped.
            foreach (var newPanel in newPanels)
            {
                var newScantlingsPanel = newPanel.GetScantlingsPanel();
                if (newScantlingsPanel == null) continue;

                // These sets are per new panel, so a plate or stiffener listed on several old
                // segments is copied once per new panel but can still be copied onto more than one
                // new panel.
                var addedPlateStrakes = new HashSet<PlateStrake>();
                var addedStiffeners = new HashSet<Stiffener>();

                // Rebuilt from the old panel for every new panel; it holds the ordered distances
                // and direction of each transverse stiffener.
                var trvStiffList = CreateTrvStiffenerItemList(oldPanel);

                foreach (var segment in newPanel.GeneralPanels[0].UVSegments)
                {
                    // Old and new segments are paired by node coordinates, not identity; new
                    // segments with no counterpart receive no scantlings.
                    var originalSegment = FindOldSegmentFromNewSegment(segment, segmentsWithScantlings);
                    if (originalSegment == null) continue;

                    AdjustPlates(originalSegment, newScantlingsPanel, platesToBeAdjusted, addedPlateStrakes);
                    AdjustStiffeners(segment, originalSegment, newScantlingsPanel, mapping, addedStiffeners);
                    AdjustCutOuts(segment, originalSegment, newScantlingsPanel);
                }

                // Runs after the segment loop, so the stiffener copies that AdjustStiffeners
                // registered in the mapping are present when transverse references to stiffeners
                // are remapped.
                AdjustTrvStiffeners(newScantlingsPanel, newPanel.GeneralPanels.FirstOrDefault(), trvStiffList, segmentsWithScantlings, mapping);
            }
        }

        /// <summary>
        /// Groups the old panel's transverse stiffeners by their grouping key. For each stiffener
        /// it records the extent from the panel start in ascending order and whether the path runs
        /// in panel direction, meaning its start is the nearer end. AdjustTrvStiffeners uses that
        /// flag to know which path end faces the panel start.
        /// </summary>
        private static List<TrvStiffenerItemGroup> CreateTrvStiffenerItemList(Panel oldPanel)
        {
            var trvList = new List<TrvStiffenerItemGroup>();
            foreach (var stGr in oldPanel.TransverseStiffenersGrouped)
            {
                var item = new TrvStiffenerItemGroup
                {
                    Item = stGr.Key,
                };

                trvList.Add(item);

                foreach (var trvStiff in stGr)
                {
                    // Stiffeners without PathPositions are left out of the group's list, but the
                    // group entry itself has already been added.
                    if (!(trvStiff.Path is PathPositions path)) continue;

                    var dist1 = DeleteStiffenerHelper.GetPositionDistInMm(oldPanel, path.StartPosition);
                    var dist2 = DeleteStiffenerHelper.GetPositionDistInMm(oldPanel, path.EndPosition);
                    var inPanelDirOldStiff = true;

                    // Example: a start at 3000 and an end at 1000 become 1000 to 3000, with
                    // InPanelDirection false.
                    if (dist1 > dist2)
                    {
                        var temp = dist2;
                        dist2 = dist1;
                        dist1 = temp;

                        inPanelDirOldStiff = false;
                    }
                    
                    var tItem = new TrvStiffenerItem
                    {
                        Item = trvStiff,
                        StartDist = dist1,
                        EndDist = dist2,
                        InPanelDirection = inPanelDirOldStiff
                    };

                    item.Stiffeners.Add(tItem);
                }
            }

            return trvList;
        }

        /// <summary>
        /// Rewrites, on the original panel, the plates that start on or run through the removed
        /// range so that they keep only the width past the range end. Example: a plate from 2000 to
        /// 5000 with cut 1000 gets width 5000 − 2000 − 1000 = 2000.
        /// </summary>
        private static void AdjustExistingPlates(List<AdjustItem> platesToBeAdjusted)
        {
            foreach (var adjustItem in platesToBeAdjusted)
            {
                if (!(adjustItem.Item is PlateStrake plate)) continue;

                var startdist = adjustItem.StartDistance;
                var enddist = adjustItem.EndDistance;
                
                // EndsOnDelSeg items are left unchanged here.
                if (adjustItem.AdjustPos == AdjustItemEnum.StartsOnDelSeg || adjustItem.AdjustPos == AdjustItemEnum.GoesThroughDelSeg)
                {
                    var newWidth = enddist -startdist - adjustItem.CutStartWidth;
                    // WidthEnd gets the new width; both seam positions switch to a baseline
                    // distance equal to that width, and their cached panel distance is cleared
                    // with -1.
                    plate.WidthEnd.ValueInMillimeter = newWidth;

                    if (plate.SeamEnd is PathPositions seam)
                    {
                        seam.StartPosition.DistanceFromPanelStartInMillimeter = -1;
                        seam.StartPosition.DistanceReference.Value = EnumDistRef.DistanceAlongBaseline;
                        seam.StartPosition.DistanceValue.ValueInMillimeter = newWidth;
                        seam.EndPosition.DistanceFromPanelStartInMillimeter = -1;
                        seam.EndPosition.DistanceReference.Value = EnumDistRef.DistanceAlongBaseline;
                        seam.EndPosition.DistanceValue.ValueInMillimeter = newWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Shifts the position values of every longitudinal stiffener that are measured from the
        /// removed side. The amount subtracted depends on the reference: deletedDistance along the
        /// baseline, deletedDistanceY for global Y and deletedDistanceZ for global Z. With
        /// firstSegment true, only positions with direction NormalToPanel change, and orphaned
        /// point references move to the first node.
        /// </summary>
        private static void AdjustExistingStiffeners(GeneralPanel panel, Panel scantlingsPanel, bool firstSegment, double deletedDistance, double deletedDistanceY, double deletedDistanceZ)
        {
            foreach (var st in scantlingsPanel.LongitudinalStiffeners)
            {
                if (!(st.Path is PathPositions path)) continue;

                if (firstSegment)
                {
                    // Example: a start of 5000 along the baseline from the panel, with
                    // deletedDistance 2000, becomes 3000.
                    if (path.StartPosition.DistanceReferenceDirection.Value == EnumDistRefDirection.NormalToPanel)
                    {
                        // Cleared for every position with this direction, including ones whose
                        // reference kind is not handled below.
                        path.StartPosition.DistanceFromPanelStartInMillimeter = -1;

                        if (path.StartPosition.DistanceReference.Value == EnumDistRef.DistanceAlongBaseline)
                        {
                            // Panel references are shifted directly. Point references are shifted
                            // only when their node is no longer on this panel, and they are
                            // rebound to its first node at the same time; a point still on the
                            // panel keeps its value.
                            if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistance;
                            }
                            else if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.StartPosition.StructureReference.ReferenceNode))
                            {
                                path.StartPosition.StructureReference.ReferenceNode = panel.UVNodes.FirstOrDefault();
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistance;
                            }
                        }
                        else if (path.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALY)
                        {
                            // Same rule using the global Y shift.
                            if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistanceY;
                            }
                            else if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.StartPosition.StructureReference.ReferenceNode))
                            {
                                path.StartPosition.StructureReference.ReferenceNode = panel.UVNodes.FirstOrDefault();
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistanceY;
                            }
                        }
                        else if (path.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALZ)
                        {
                            // Same rule using the global Z shift.
                            if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistanceZ;
                            }
                            else if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.StartPosition.StructureReference.ReferenceNode))
                            {
                                path.StartPosition.StructureReference.ReferenceNode = panel.UVNodes.FirstOrDefault();
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistanceZ;
                            }
                        }
                    }

                    // The end position follows the same rules as the start.
                    if (path.EndPosition.DistanceReferenceDirection.Value == EnumDistRefDirection.NormalToPanel)
                    {
                        path.EndPosition.DistanceFromPanelStartInMillimeter = -1;

                        if (path.EndPosition.DistanceReference.Value == EnumDistRef.DistanceAlongBaseline)
                        {
                            if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistance;
                            }
                            else if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.EndPosition.StructureReference.ReferenceNode))
                            {
                                path.EndPosition.StructureReference.ReferenceNode = panel.UVNodes.FirstOrDefault();
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistance;
                            }
                        }
                        else if (path.EndPosition.DistanceReference.Value == EnumDistRef.GLOBALY)
                        {
                            if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistanceY;
                            }
                            else if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.EndPosition.StructureReference.ReferenceNode))
                            {
                                path.EndPosition.StructureReference.ReferenceNode = panel.UVNodes.FirstOrDefault();
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistanceY;
                            }
                        }
                        else if (path.EndPosition.DistanceReference.Value == EnumDistRef.GLOBALZ)
                        {
                            if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistanceZ;
                            }
                            else if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.EndPosition.StructureReference.ReferenceNode))
                            {
                                path.EndPosition.StructureReference.ReferenceNode = panel.UVNodes.FirstOrDefault();
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistanceZ;
                            }
                        }
                    }
                }
                else
                {
                    // When firstSegment is false, only positions with direction
                    // NormalToPanelInvert change, and orphaned point references are rebound to the
                    // last node instead of the first.
                    if (path.StartPosition.DistanceReferenceDirection.Value == EnumDistRefDirection.NormalToPanelInvert)
                    {
                        path.StartPosition.DistanceFromPanelStartInMillimeter = -1;

                        if (path.StartPosition.DistanceReference.Value == EnumDistRef.DistanceAlongBaseline)
                        {
                            if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistance;
                            }
                            else if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.StartPosition.StructureReference.ReferenceNode))
                            {
                                path.StartPosition.StructureReference.ReferenceNode = panel.UVNodes.LastOrDefault();
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistance;
                            }
                        }
                        else if (path.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALY)
                        {
                            if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistanceY;
                            }
                            else if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.StartPosition.StructureReference.ReferenceNode))
                            {
                                path.StartPosition.StructureReference.ReferenceNode = panel.UVNodes.LastOrDefault();
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistanceY;
                            }
                        }
                        else if (path.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALZ)
                        {
                            if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistanceZ;
                            }
                            else if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.StartPosition.StructureReference.ReferenceNode))
                            {
                                path.StartPosition.StructureReference.ReferenceNode = panel.UVNodes.LastOrDefault();
                                path.StartPosition.DistanceValue.ValueInMillimeter -= deletedDistanceZ;
                            }
                        }
                    }

                    // The end position mirrors the start handling above.
                    if (path.EndPosition.DistanceReferenceDirection.Value == EnumDistRefDirection.NormalToPanelInvert)
                    {
                        path.EndPosition.DistanceFromPanelStartInMillimeter = -1;

                        if (path.EndPosition.DistanceReference.Value == EnumDistRef.DistanceAlongBaseline)
                        {
                            if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistance;
                            }
                            else if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.EndPosition.StructureReference.ReferenceNode))
                            {
                                path.EndPosition.StructureReference.ReferenceNode = panel.UVNodes.LastOrDefault();
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistance;
                            }
                        }
                        else if (path.EndPosition.DistanceReference.Value == EnumDistRef.GLOBALY)
                        {
                            if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistanceY;
                            }
                            else if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.EndPosition.StructureReference.ReferenceNode))
                            {
                                path.EndPosition.StructureReference.ReferenceNode = panel.UVNodes.LastOrDefault();
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistanceY;
                            }
                        }
                        else if (path.EndPosition.DistanceReference.Value == EnumDistRef.GLOBALZ)
                        {
                            if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Panel)
                            {
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistanceZ;
                            }
                            else if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Point &&
                                     !panel.UVNodes.Contains(path.EndPosition.StructureReference.ReferenceNode))
                            {
                                path.EndPosition.StructureReference.ReferenceNode = panel.UVNodes.LastOrDefault();
                                path.EndPosition.DistanceValue.ValueInMillimeter -= deletedDistanceZ;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates transverse stiffeners on the original panel. It clears cached distances and
        /// re-anchors any end that refers to a node no longer on the panel, or to a stiffener named
        /// in deletedStiffenersList. deleteFirst picks the first node, otherwise the last node is
        /// used.
        /// </summary>
        private static void AdjustExistingTrvStiffeners(GeneralPanel genPanel, Panel panel, bool deleteFirst, List<Stiffener> deletedStiffenersList)
        {

            foreach (var st in panel.TransverseStiffeners)
            {
                if (!(st.Path is PathPositions path)) continue;
                // Cleared on both ends of every transverse stiffener that has a PathPositions
                // path, whether or not anything else changes.
                path.StartPosition.DistanceFromPanelStartInMillimeter = -1;
                path.EndPosition.DistanceFromPanelStartInMillimeter = -1;


                // Only the reference node is replaced; the distance value is kept.
                if (path.StartPosition.StructureReference.ReferenceType == StructureReferenceType.Point &&
                    !genPanel.UVNodes.Contains(path.StartPosition.StructureReference.ReferenceNode))
                {
                    if (deleteFirst)
                        path.StartPosition.StructureReference.ReferenceNode = genPanel.UVNodes.FirstOrDefault();
                    else
                        path.StartPosition.StructureReference.ReferenceNode = genPanel.UVNodes.LastOrDefault();
                }

                if (path.EndPosition.StructureReference.ReferenceType == StructureReferenceType.Point &&
                    !genPanel.UVNodes.Contains(path.EndPosition.StructureReference.ReferenceNode))
                {
                    if (deleteFirst)
                        path.EndPosition.StructureReference.ReferenceNode = genPanel.UVNodes.FirstOrDefault();
                    else
                        path.EndPosition.StructureReference.ReferenceNode = genPanel.UVNodes.LastOrDefault();
                }

                // A reference to a deleted stiffener is found by name and turned into a point
                // reference at the chosen end node.
                if (path.StartPosition.StructureReference.ReferenceType == StructureReferenceType.Stiffener && deletedStiffenersList.Where(s => s.Name == path.StartPosition.StructureReference.PanelObjectName).ToList().Any())
                {
                    if (deleteFirst)
                    {
                        path.StartPosition.StructureReference.ReferenceType = StructureReferenceType.Point;
                        path.StartPosition.StructureReference.ReferenceNode = genPanel.UVNodes.FirstOrDefault();
                    }
                    else
                    {
                        path.StartPosition.StructureReference.ReferenceType = StructureReferenceType.Point;
                        path.StartPosition.StructureReference.ReferenceNode = genPanel.UVNodes.LastOrDefault();
                    }
                }
                
                if (path.EndPosition.StructureReference.ReferenceType == StructureReferenceType.Stiffener && deletedStiffenersList.Where(s => s.Name == path.EndPosition.StructureReference.PanelObjectName).ToList().Any())
                {
                    if (deleteFirst)
                    {
                        path.EndPosition.StructureReference.ReferenceType = StructureReferenceType.Point;
                        path.EndPosition.StructureReference.ReferenceNode = genPanel.UVNodes.FirstOrDefault();
                    }
                    else
                    {
                        path.EndPosition.StructureReference.ReferenceType = StructureReferenceType.Point;
                        path.EndPosition.StructureReference.ReferenceNode = genPanel.UVNodes.LastOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// Copies each plate strake listed on the old segment into the new scantlings panel, once
        /// and under the same name. The copy is then narrowed if platesToBeAdjusted has an entry
        /// for it that ShouldAdjustItem accepts.
        /// </summary>
        private static void AdjustPlates(SegmentWithScantlings originalSegment, Panel newScantlingsPanel, List<AdjustItem> platesToBeAdjusted, HashSet<PlateStrake> addedPlateStrakes)
        {
            foreach (var item in originalSegment.Plates)
            {
                // Plates already copied from an earlier segment of the same new panel are skipped.
                if (!(item.Item is PlateStrake plate) || addedPlateStrakes.Contains(plate)) continue;

                addedPlateStrakes.Add(plate);

                var newPlate = newScantlingsPanel.CreatePlateStrake(plate.Name);
                newPlate.CopyFrom(plate, new TransformationInfo(), null);

                foreach (var adjustplate in platesToBeAdjusted)
                {
                    // Only the first AdjustItem for this plate is looked at: every branch after a
                    // match ends in break, even when the entry is rejected.
                    if (!(adjustplate.Item is PlateStrake adjustedPlate) || adjustedPlate != plate) continue;

                    if (!ShouldAdjustItem(adjustplate, originalSegment))
                    {
                        break;
                    }

                    if (!(newPlate.SeamEnd is PathPositions seam))
                    {
                        break;
                    }

                    // A selected segment subtracts CutStartWidthOnSelectedSegment, any other
                    // segment subtracts CutStartWidth. Example: a plate from 0 to 5000 through a
                    // range from 1000 to 3000 gives 5000 − 0 − 1000 = 4000 on a selected segment
                    // and 5000 − 0 − 3000 = 2000 elsewhere.
                    var startWidth = originalSegment.IsSelectedForSplit ? adjustplate.CutStartWidthOnSelectedSegment : adjustplate.CutStartWidth;
                    double newWidth = adjustplate.EndDistance - adjustplate.StartDistance - startWidth;
                    
                    newPlate.WidthEnd.ValueInMillimeter = newWidth;
                    
                    // The seam positions are rewritten the same way as in AdjustExistingPlates.
                    seam.StartPosition.DistanceFromPanelStartInMillimeter = -1;
                    seam.StartPosition.DistanceReference.Value = EnumDistRef.DistanceAlongBaseline;
                    seam.StartPosition.DistanceValue.ValueInMillimeter = newWidth;
                    seam.EndPosition.DistanceFromPanelStartInMillimeter = -1;
                    seam.EndPosition.DistanceReference.Value = EnumDistRef.DistanceAlongBaseline;
                    seam.EndPosition.DistanceValue.ValueInMillimeter = newWidth;

                    break;
                }
            }

            // Seam names are refreshed once, after all plates of this segment are in.
            newScantlingsPanel.UpdatePlateStrakeSeamNames();
        }

        /// <summary>
        /// Decides whether a copied plate gets a new width. Plates whose seam references are
        /// missing, or global on both ends, are never adjusted. On unselected segments
        /// StartsOnDelSeg plates are adjusted, and GoesThroughDelSeg plates only when they straddle
        /// the segment start; on selected segments only EndsOnDelSeg plates are. Example: a through
        /// plate from 0 to 5000 on a segment starting at 3000 is adjusted.
        /// </summary>
        private static bool ShouldAdjustItem(AdjustItem adjustItem, SegmentWithScantlings segment)
        {
            if (adjustItem.Item is PlateStrake strake && !ShouldAdjustPlateStrake(strake)) return false;
            if (!segment.IsSelectedForSplit && adjustItem.AdjustPos == AdjustItemEnum.StartsOnDelSeg) return true;
            if (!segment.IsSelectedForSplit && adjustItem.AdjustPos == AdjustItemEnum.GoesThroughDelSeg &&
                adjustItem.EndDistance > segment.StartSegment && adjustItem.StartDistance < segment.StartSegment) return true;
            if (segment.IsSelectedForSplit && adjustItem.AdjustPos == AdjustItemEnum.EndsOnDelSeg) return true;

            return false;
        }

        /// <summary>
        /// True only when both seam references are set and at least one of them is not global; a
        /// strake whose end seam is not PathPositions gives false.
        /// </summary>
        private static bool ShouldAdjustPlateStrake(PlateStrake strake)
        {
            var seamPos = strake?.SeamEnd as PathPositions;
            return seamPos?.StartPosition.DistanceReference.Value is { } && seamPos?.EndPosition.DistanceReference.Value is { } &&
                   !(seamPos.StartPosition.DistanceReference.Value.IsGlobalDistRef() && seamPos.EndPosition.DistanceReference.Value.IsGlobalDistRef());
        }

        

        /// <summary>
        /// Copies each longitudinal stiffener listed on the old segment into the new panel, at most
        /// once per new panel through the shared set, and records old to new in the mapping.
        /// Transverse stiffeners are skipped here and handled by AdjustTrvStiffeners.
        /// </summary>
        private static void AdjustStiffeners(UVSegment newSeg, SegmentWithScantlings seg, Panel scant, ICopyMappings mapping, HashSet<Stiffener> alreadyAddedStiffeners)
        {
            // Arc length of the new segment's start in millimetres, measured on its own curve.
            double newSegStart = GetCurve(newSeg.StartNode.Value).GetArcLengthAtPoint(newSeg.StartNode.Value.CurvePoint.Point3D) * 1000;

            foreach (var item in seg.Stiffeners)
            {
                // A stiffener is marked as added before its path is checked, so one with a
                // non-PathPositions path is still copied only once.
                if (!(item.Item is Stiffener stiff) || alreadyAddedStiffeners.Contains(stiff) || stiff.Type != StiffenerType.Longitudinal) continue;

                alreadyAddedStiffeners.Add(stiff);

                // A group named after the old parent group is requested for each copied stiffener.
                var newStiff = scant
                    .CreateStiffenerGroup(stiff.ParentGroup.Name)
                    .CreateStiffener(stiff.Name);

                newStiff.CopyFrom(stiff, null, mapping);
                mapping.AddNewMapping(stiff, newStiff);

                if (!(stiff.Path is PathPositions pathOrig) || !(newStiff.Path is PathPositions pathNew)) continue;

                var stOldStart = pathOrig.StartPosition;
                var stOldEnd = pathOrig.EndPosition;
                var stNewStart = pathNew.StartPosition;
                var stNewEnd = pathNew.EndPosition;

                //set old stiffener start position as new stiffener distance from segment start
                stNewStart.DistanceFromPanelStartInMillimeter = -1;

                // Rewritten only for baseline, global Y or global Z references: the position
                // becomes a panel reference normal to the panel at the offset plus the new segment
                // start. Example: offset 600 on a new segment starting at 0 gives 600. Other
                // reference kinds keep their copied values.
                if (stOldStart.DistanceReference.Value == EnumDistRef.DistanceAlongBaseline ||
                    stOldStart.DistanceReference.Value == EnumDistRef.GLOBALY ||
                    stOldStart.DistanceReference.Value == EnumDistRef.GLOBALZ)
                {
                    stNewStart.ReferenceObject.Value = DistanceReferenceObject.Panel;
                    stNewStart.DistanceReferenceDirection.Value = EnumDistRefDirection.NormalToPanel;
                    stNewStart.DistanceValue.ValueInMillimeter = (item.DistanceFromSegmentStart + newSegStart);
                }

                stNewEnd.DistanceFromPanelStartInMillimeter = -1;

                // The end gets the same distance as the start, since the collected offset comes
                // from the old start position.
                if (stOldEnd.DistanceReference.Value == EnumDistRef.DistanceAlongBaseline ||
                    stOldEnd.DistanceReference.Value == EnumDistRef.GLOBALY ||
                    stOldEnd.DistanceReference.Value == EnumDistRef.GLOBALZ)
                {
                    stNewEnd.ReferenceObject.Value = DistanceReferenceObject.Panel;
                    stNewEnd.DistanceReferenceDirection.Value = EnumDistRefDirection.NormalToPanel;
                    stNewEnd.DistanceValue.ValueInMillimeter = (item.DistanceFromSegmentStart + newSegStart);
                }
            }
        }

        /// <summary>
        /// Copies the old panel's transverse stiffeners that overlap the range covered by the old
        /// segments matched to this new panel, then re-anchors their ends. Ends crossing the range
        /// start are bound to the new panel's first node, and ends crossing its end to its last
        /// node. Other ends have their point or stiffener references translated through the
        /// mapping.
        /// </summary>
        private static void AdjustTrvStiffeners(Panel newPanel, GeneralPanel newGenPan, 
            List<TrvStiffenerItemGroup> oldTrvStiffeners, 
            List<SegmentWithScantlings> segmentsWithScantlings, ICopyMappings mapping)
        {

            // The start is seeded high and the end at 0, so the minimum and maximum over matched
            // segments take over. Example: matched segments 2000 to 4000 and 4000 to 7000 give a
            // range from 2000 to 7000. With no match, endDist stays 0 and any stiffener starting
            // at 0 or beyond is skipped.
            var startDist = 1000000.0;
            var endDist = 0.0;

            foreach (var newSeg in newGenPan.UVSegments)
            {
                var oldSeg = FindOldSegmentFromNewSegment(newSeg, segmentsWithScantlings);
                if(oldSeg == null) continue;

                if (oldSeg.StartSegment < startDist)
                    startDist = oldSeg.StartSegment;

                if (oldSeg.EndSegment > endDist)
                    endDist = oldSeg.EndSegment;
            }
            

            foreach (var trvGroup in oldTrvStiffeners)
            {
                StiffenerGroup newStGrp = null;

                foreach (var stiff in trvGroup.Stiffeners)
                {
                    var st1 = stiff.StartDist;
                    var st2 = stiff.EndDist;
                    // Stiffeners ending at or before the range start, or starting at or after its
                    // end, are not copied; touching a bound does not count as overlap.
                    if (st2 <= startDist) continue;
                    if (st1 >= endDist) continue;


                    // The group is created lazily, so a group with no stiffener in range does not
                    // appear on the new panel.
                    if (newStGrp == null)
                        newStGrp = newPanel.CreateStiffenerGroup(trvGroup.Item.Name);

                    var st = stiff.Item;
                    var newStiff = newStGrp.CreateStiffener(st.Name);

                    // Copied without a mapping; the references are fixed below.
                    newStiff.CopyFrom(st);

                    // If either path is not PathPositions, the copy keeps its copied positions.
                    if (!(st.Path is PathPositions pathOrig) || !(newStiff.Path is PathPositions pathNew)) continue;

                    var stOldStart = pathOrig.StartPosition;
                    var stOldEnd = pathOrig.EndPosition;
                    var stNewStart = pathNew.StartPosition;
                    var stNewEnd = pathNew.EndPosition;

                    stNewStart.DistanceFromPanelStartInMillimeter = -1;
                    stNewEnd.DistanceFromPanelStartInMillimeter = -1;

                    var inPanelDirection = stiff.InPanelDirection;
                    var startChanged = false;
                    var endChanged = false;

                    //segment on both sides of stiffener - start or end is place on the end and start node
                    //or point references to stiff at end or start of stiff

                    if (st1 < startDist && st2 > startDist)
                    {
                        // Reached when the stiffener crosses the range start, such as 1000 to 3000
                        // on a range from 2000 to 7000. With InPanelDirection the path start faces
                        // the panel start, so it moves to the first node; otherwise the path end
                        // does.
                        if (inPanelDirection)
                        {
                            stNewStart.StructureReference.ReferenceType = StructureReferenceType.Point;
                            stNewStart.StructureReference.ReferenceNode = newGenPan.UVNodes.FirstOrDefault();
                            startChanged = true;
                        }
                        else
                        {
                            stNewEnd.StructureReference.ReferenceType = StructureReferenceType.Point;
                            stNewEnd.StructureReference.ReferenceNode = newGenPan.UVNodes.FirstOrDefault();
                            endChanged = true;
                        }
                    }

                    // Crossing the range end rebinds the end facing the panel end to the last
                    // node. A stiffener spanning the whole range, like 1000 to 8000 on 2000 to
                    // 7000, has both ends rebound.
                    if (st2 > endDist && st1 < endDist)
                    {
                        if (inPanelDirection)
                        {
                            stNewEnd.StructureReference.ReferenceType = StructureReferenceType.Point;
                            stNewEnd.StructureReference.ReferenceNode = newGenPan.UVNodes.LastOrDefault();
                            endChanged = true;
                        }
                        else
                        {
                            stNewStart.StructureReference.ReferenceType = StructureReferenceType.Point;
                            stNewStart.StructureReference.ReferenceNode = newGenPan.UVNodes.LastOrDefault();
                            startChanged = true;
                        }
                    }


                    // Ends that were not rebound keep their old reference kind. A point reference
                    // becomes the first mapped copy of its node, and a stiffener reference takes
                    // the mapped copy's name; when no copy is found, the copied value stays.
                    if (!startChanged)
                    {
                        if (stOldStart.StructureReference.ReferenceType == StructureReferenceType.Point)
                        {
                            var newNodes = mapping.GetCopies<UVNode>(stOldStart.StructureReference.ReferenceNode.Value);
                            var newNode = newNodes?.FirstOrDefault();
                            if (newNode != null)
                                stNewStart.StructureReference.ReferenceNode = newNode;
                        }
                        else if (stOldStart.StructureReference.ReferenceType == StructureReferenceType.Stiffener)
                        {
                            // The copy is looked up by name with the help of the scripting
                            // service.
                            var newStih = mapping.GetCopy<Stiffener>(stOldStart.StructureReference.PanelObjectName, ScriptingService);
                            if (newStih != null)
                                stNewStart.StructureReference.PanelObjectName = newStih.Name;
                        }
                    }

                    // The end is translated by the same rules as the start.
                    if (!endChanged)
                    {
                        if (stOldEnd.StructureReference.ReferenceType == StructureReferenceType.Point)
                        {
                            var newNodes = mapping.GetCopies<UVNode>(stOldEnd.StructureReference.ReferenceNode.Value);
                            var newNode = newNodes?.FirstOrDefault();
                            if (newNode != null)
                                stNewEnd.StructureReference.ReferenceNode = newNode;
                        }
                        else if (stOldEnd.StructureReference.ReferenceType == StructureReferenceType.Stiffener)
                        {
                            var newStih = mapping.GetCopy<Stiffener>(stOldEnd.StructureReference.PanelObjectName, ScriptingService);
                            if (newStih != null)
                                stNewEnd.StructureReference.PanelObjectName = newStih.Name;
                        }
                    }
                }
            }
        }

        private static void AdjustCutOuts(UVSegment newSeg, SegmentWithScantlings seg, Panel scant)
        {
            // Each cut-out on the old segment is copied under its name and attached to the
            // matching new segment; null entries are skipped.
            foreach (var cut in seg.CutOuts)
            {
                if (cut == null) continue;

                var newCut = scant.CreateSimplifiedCutout(cut.Name);
                newCut.CopyFrom(cut, new TransformationInfo(), null);
                newCut.ReferenceSegment = newSeg;
            }
        }

        /// <summary>
        /// Adjusts the girders to new panels
        /// </summary>
        /// <param name="newPanels">The new panels.</param>
        /// <param name="segmentsWithScantlings">The segments with scantlings.</param>
        public static void AdjustGirders(List<GeneralPanel3DBase> newPanels, List<SegmentWithScantlings> segmentsWithScantlings)
        {
            // Girders are not copied. Each girder found on an old segment is re-snapped to the
            // matching new segment. Its U or V snap panel name, as flagged when collected, is set
            // to the new segment's 3D panel name on the web panel's first node and on that node's
            // other nodes.
            foreach (var newPanel in newPanels)
            {
                var newScantlingsPanel = newPanel.GetScantlingsPanel();
                if (newScantlingsPanel == null) continue;

                foreach (var segment in newPanel.GeneralPanels[0].UVSegments)
                {
                    var originalSegment = FindOldSegmentFromNewSegment(segment, segmentsWithScantlings);

                    if (originalSegment == null) continue;

                    foreach (var girderItem in originalSegment.Girders)
                    {
                        // Entries whose girder is not a GirderStringer3D are skipped.
                        if (!(girderItem.girder is GirderStringer3D girder)) continue;

                        // We need to suppress the data flow service so the connected Panel2D won't be loaded. And here we set all the connections manually.
                        using (new SuspendDataFlowServiceScope(false))
                        {
                            girder.WebPanel.SnapSegmentReference = segment;

                            // U takes precedence: when both flags are set, only the U name is
                            // rewritten, because the loop continues to the next girder.
                            if (girderItem.SnapPanelUDefined)
                            {
                                girder.WebPanel.GeneralPanels[0].UVNodes[0].SnapPanelU = segment.ParentPanel3D.ScriptableName;
                                foreach (var node in girder.WebPanel.GeneralPanels[0].UVNodes[0].OtherNodes)
                                {
                                    node.SnapPanelU = segment.ParentPanel3D.ScriptableName;
                                }

                                continue;
                            }

                            if (girderItem.SnapPanelVDefined)
                            {
                                girder.WebPanel.GeneralPanels[0].UVNodes[0].SnapPanelV = segment.ParentPanel3D.ScriptableName;
                                foreach (var node in girder.WebPanel.GeneralPanels[0].UVNodes[0].OtherNodes)
                                {
                                    node.SnapPanelV = segment.ParentPanel3D.ScriptableName;
                                }
                            }
                        }
                    }

                    
                }
            }
        }

        /// <summary>
        /// Finds the old segment from panel segment.
        /// </summary>
        /// <param name="panelSegment">The panel segment (new).</param>
        /// <param name="segmentsWithScantlings">The segments with scantlings (old).</param>
        /// <returns>Returns original segment.</returns>
        private static SegmentWithScantlings FindOldSegmentFromNewSegment(UVSegment panelSegment, List<SegmentWithScantlings> segmentsWithScantlings)
        {
            // we need snap to tolerance
            return panelSegment != null ? 
                segmentsWithScantlings.FirstOrDefault(s => 
                    AreSameWithinTolerance(s.Segment.StartNode.Value.X, panelSegment.StartNode.Value.X) && 
                    AreSameWithinTolerance(s.Segment.StartNode.Value.Y, panelSegment.StartNode.Value.Y) && 
                    AreSameWithinTolerance(s.Segment.EndNode.Value.X, panelSegment.EndNode.Value.X) && 
                    AreSameWithinTolerance(s.Segment.EndNode.Value.Y, panelSegment.EndNode.Value.Y)) : null;
        }

        /// <summary>
        /// Values count as equal when their absolute difference is strictly below Tolerance.Snap.
        /// FindOldSegmentFromNewSegment applies this to X and Y of both end nodes and takes the
        /// first old segment that matches, so a segment with reversed ends does not match.
        /// </summary>
        private static bool AreSameWithinTolerance(double val1, double val2)
        {
            return Math.Abs(val1 - val2) < Tolerance.Snap;
        }
    }
}
