/*
 * Trims open-ended outer shell panels in a 2D cross-section back to the point where the matching
 * 3D outer shell plating meets the section plane. The same helpers also collect 3D panel
 * intersections and test panels, surfaces and plate seams for transverse function codes at a
 * longitudinal position, and build stiffener spans from the 2D part's global-model references.
 * Every 3D-to-2D lookup goes through surface3DToPanel2DMap, keyed by surface ScriptableName, in
 * Is3DPanelIncludedInCrossSection. The 3D intersection for a panel is the one whose projection
 * plane equals the parent 2D projection. Trimming must build the panel curve geometry before the
 * split check, and insert the new node before removing the nodes beyond it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public static partial class CreateCrossSectionFrom3DModelCommand
    {

        /// <summary>
        /// For each outer shell scantlings panel mapped into this cross-section, only the first 2D
        /// general panel is trimmed. The panel's last node becomes the far end of the 3D plate
        /// intersection, and every node past it is dropped. Panels are left untouched if that end
        /// is connected to another panel, already lies within the seam snap tolerance, or the point
        /// falls off the panel curve.
        /// </summary>
        private static void TryTrimOuterShellOnUpperBoundary(IIntersection2D parentInt2D, GeometryPartConceptModel structuralPart, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap)
        {
            // Surfaces without a scantlings panel are filtered out. Pairs can still carry a null
            // intersection, which the next check skips.
            foreach (var (generalPanel3D, panelInt3D) in GetCrossSectionOuterShellPanels(structuralPart.Surfaces.Where(s => s.IsOuterShell()).Select(s => s.GetScantlingsPanel()).Where(p => p != null), surface3DToPanel2DMap, parentInt2D))
            {
                if (panelInt3D != null && generalPanel3D.GeneralPanels.Count > 0 && panelInt3D.Plates.Count > 0)
                {
                    var generalPanel = generalPanel3D.GeneralPanels.FirstOrDefault();
                    // With a null panel the null-conditional comparisons give false, so the block
                    // is skipped. At least two nodes and one segment are needed for distinct first
                    // and last nodes.
                    if (generalPanel?.UVNodes.Count >= 2 && generalPanel?.UVSegments.Count >= 1)
                    {
                        var lastNode = generalPanel.UVNodes.Last();

                        // Only trim panels with an open end (no neighbouring panel connected).
                        if (HasNodeConnectingPanel(lastNode))
                            continue;

                        var firstNode = generalPanel.UVNodes[0];
                        // The two candidate ends are the start of the first plate's first segment
                        // and the end of the last plate's last segment.
                        var intersectPoint1 = panelInt3D.Plates.First().Segments.First().GetStartPoint();
                        var intersectPoint2 = panelInt3D.Plates.Last().Segments.Last().GetEndPoint();
                        // The candidate farther from the panel's first node is taken as the upper
                        // end. For example, candidates at squared distances 4 and 25 from the
                        // first node give the one at 25. On a tie the second candidate is chosen.
                        var intersectPoint = intersectPoint1.DistanceToSquared(firstNode) > intersectPoint2.DistanceToSquared(firstNode)
                                             ? intersectPoint1
                                             : intersectPoint2;

                        // Skip if the panel already ends at the seam point; nothing to trim.
                        if (intersectPoint.DistanceToSquared(lastNode) <= Tolerance.SnapPlateSeam * Tolerance.SnapPlateSeam)
                            continue;

                        // The 2D X and Y of the intersection are combined with the panel's
                        // location plane value in meters. This gives the curve point that is
                        // tested against the panel curve and inserted.
                        var intersectCurvePoint = new CurvePoint(generalPanel.LocationPlaneValue.ValueInMeter, intersectPoint.X, intersectPoint.Y);

                        // This runs before the split check, which tests the point against the
                        // panel curve and returns the segment it lies on.
                        CrossSectionCommandBase.BuildGeneralPanelCurveGeometry(generalPanel3D);
                        if (CanOuterShellBeSplitAtUpperSeamPoint(generalPanel, intersectCurvePoint, out var indexNewNode))
                        {
                            UVSegment newSegment1 = null, newSegment2 = null;
                            // InsertNode places the seam point at indexNewNode. The loop below
                            // reads the segment count S once and then removes nodes S down to
                            // indexNewNode+1. For example, with 4 segments after insertion and
                            // indexNewNode 2, nodes 4 and 3 are removed, leaving the new node
                            // last.
                            generalPanel.InsertNode(indexNewNode, intersectCurvePoint.Point3D, out newSegment1, out newSegment2);

                            // Remove nodes after the split point, working from the end to avoid shifting indices
                            for (int i = generalPanel.UVSegments.Count - 1; i >= indexNewNode; i--)
                                generalPanel.UVNodes.RemoveAt(i + 1); // +1 because the new node is at indexNewNode, so the node after it is at indexNewNode+1
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and leaves indexNewNode at -1 when the point is not on the panel curve.
        /// Otherwise indexNewNode is the index just after the containing segment's start node. The
        /// split is refused if any node from that segment's end node to the panel's last node is
        /// connected to another panel.
        /// </summary>
        private static bool CanOuterShellBeSplitAtUpperSeamPoint(GeneralPanel generalPanel, CurvePoint upperPlatePoint, out int indexNewNode)
        {
            indexNewNode = -1;
            if (!generalPanel.IsPointOnGeneralPanelCurve(upperPlatePoint, out var splitUVSegment))
                return false;

            // For example, a point on segment 1 of a three-segment panel gives indexNewNode 2. The
            // loop then checks the end nodes of segments 1 and 2.
            indexNewNode = generalPanel.UVSegments.IndexOf(splitUVSegment) + 1;

            for (int i = generalPanel.UVSegments.IndexOf(splitUVSegment); i < generalPanel.UVSegments.Count; i++)
            {
                // If this node already has a neighbouring panel connected, the end-curve point would sever that connection.
                if (HasNodeConnectingPanel(generalPanel.UVSegments[i].EndNode))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true if the node is shared with another panel (as master or slave),
        /// meaning a neighbouring panel is connected at that end of the outer shell.
        /// </summary>
        private static bool HasNodeConnectingPanel(UVNode node)
        {
            return node.GetMaster() != null || node.GetSlaves().Any();
        }

        /// <summary>
        /// Pairs every 2D general panel mapped from each included 3D panel with that 3D panel's
        /// intersection. The intersection is found once per 3D panel and shared by all its 2D
        /// panels. It may be null, and such pairs are kept.
        /// </summary>
        private static List<Tuple<GeneralPanel3DBase, PanelIntersection>> GetCrossSectionOuterShellPanels(IEnumerable<Panel> outerShellPanels, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap, IIntersection2D parentInt2D)
        {
            var generalPanels = new List<Tuple<GeneralPanel3DBase, PanelIntersection>>();
            foreach (var panel3D in outerShellPanels)
            {

                // A 3D panel with no mapped 2D panels is left out entirely, so its intersection is
                // never searched for.
                if (Is3DPanelIncludedInCrossSection(panel3D, surface3DToPanel2DMap, out var generalPanelsCrossSection))
                {
                    var panelInt3D = GetPanelIntersection3D(panel3D, parentInt2D);

                    foreach (var generalPanel in generalPanelsCrossSection)
                    {
                        generalPanels.Add(new(generalPanel, panelInt3D));
                    }
                }
            }
            return generalPanels;
        }
        /// <summary>
        /// Only the first surface concept on the panel is considered. It is found by a direct map
        /// lookup, or else through the union of the map entries of its combined constituent
        /// surfaces. On a false result the out list may be null or empty.
        /// </summary>
        private static bool Is3DPanelIncludedInCrossSection(Panel panel3D, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap, out List<GeneralPanel3DBase> generalPanelsCrossSection)
        {
            generalPanelsCrossSection = null;
            var surface = panel3D.GetSurfaceConceptsOnPanel().FirstOrDefault();
            if (surface == null)
                return false;

            // A direct match returns the mapped list itself, not a copy, so callers that change it
            // change the map entry.
            if (surface3DToPanel2DMap.TryGetValue(surface.ScriptableName, out generalPanelsCrossSection))
                return true;

            if (surface.IsCombined(out List<SurfaceConceptBase> combinedSurfaces))
            {
                generalPanelsCrossSection = new();
                foreach (var combinedSurface in combinedSurfaces)
                {
                    if (surface3DToPanel2DMap.TryGetValue(combinedSurface.ScriptableName, out var value))
                        generalPanelsCrossSection.AddRange(value);
                }

                // Constituents can map to the same 2D panel. Distinct removes such repeats so each
                // panel appears once.
                generalPanelsCrossSection = generalPanelsCrossSection.Distinct().ToList();

                return generalPanelsCrossSection.Count > 0;
            }

            return false;
        }
        /// <summary>
        /// Returns null when the parent projection is not a Projection2D, or when no intersection
        /// of the panel lies on an equal plane. If several match, the first in list order wins.
        /// </summary>
        private static PanelIntersection GetPanelIntersection3D(Panel panel3D, IIntersection2D parentInt2D)
        {
            if (parentInt2D.Projection is not Projection2D proj2D)
                return null;

            return panel3D.PanelIntersectionList.FirstOrDefault(p => p.Projection2D.PlaneEquals(proj2D));

        }

        /// <summary>
        /// Gathers the intersections of all the structural object's panels that are mapped into the
        /// cross-section. Panels without an intersection on the parent projection plane are
        /// skipped.
        /// </summary>
        private static List<PanelIntersection> GetPanelIntersections(IIntersection2D parentInt2D, StructuralObject structuralObject, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap)
        {
            var panelInts = new List<PanelIntersection>();
            foreach (var panel in structuralObject.Panels)
            {
                if (Is3DPanelIncludedInCrossSection(panel, surface3DToPanel2DMap, out _))
                {
                    var panelInt = GetPanelIntersection3D(panel, parentInt2D);
                    if (panelInt != null)
                        panelInts.Add(panelInt);
                }
            }
            return panelInts;
        }


        /// <summary>
        /// A surface's defined level-2 code takes precedence over its level-1 code. For example, a
        /// surface with a non-transverse level-2 code and a transverse level-1 code does not count,
        /// and the next surface is tried. Codes outside the switch lists throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static bool HasTrvPositionCode(Panel panel, double x)
        {

            var surfaceConcepts = GetSurfacesOnPanel(panel, x);
            foreach (var surfaceConcept in surfaceConcepts)
            {
                if (surfaceConcept.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
                {
                    if (!IsTrvCode(surfaceConcept.FunctionTypeLevel2))
                    {
                        continue;
                    }

                    return true;
                }

                // Reached only when level 2 is UNDEFINED, so the level-1 function type decides.
                if (IsTrvCode(surfaceConcept.FunctionType))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects the seams lying in the plane at x, meaning both the minimum and maximum X of
        /// the bounding box are within Tolerance.Snap of x. Seams that only cross x are excluded.
        /// The out list is always non-null, and the result is true when it has any entries.
        /// </summary>
        private static bool HasTrvSeam(Panel panel, double x, out List<PlateSeam> seamsOnX)
        {
            var allSeams = panel.GetAllPlateSeams();
            seamsOnX = new List<PlateSeam>();
            foreach (var seam in allSeams)
            {
                var boundingBox = seam.GetBoundingBox();
                if (Math.Abs(boundingBox.MaxPoint.X - x) < Tolerance.Snap)
                {
                    if (Math.Abs(boundingBox.MinPoint.X - x) < Tolerance.Snap)
                    {
                        seamsOnX.Add(seam);
                        continue;
                    }
                }
            }
            return seamsOnX.Any();
        }
        /// <summary>
        /// True if either the level-1 or level-2 code is transverse. Unlike HasTrvPositionCode, a
        /// defined level-2 code does not mask level 1.
        /// </summary>
        private static bool IsTrvCode(SurfaceConceptBase surface)
        {
            return IsTrvCode(surface.FunctionType) || IsTrvCode(surface.FunctionTypeLevel2);
        }

        /// <summary>
        /// The first ten codes count as transverse. Every other listed code returns false, and an
        /// unlisted value throws instead of defaulting to false.
        /// </summary>
        private static bool IsTrvCode(EnumSurfaceFunctionType positionCode)
        {
            switch (positionCode)
            {
                case EnumSurfaceFunctionType.LBT:
                case EnumSurfaceFunctionType.LBP:
                case EnumSurfaceFunctionType.LTK:
                case EnumSurfaceFunctionType.LTP:
                case EnumSurfaceFunctionType.TBT:
                case EnumSurfaceFunctionType.TBP:
                case EnumSurfaceFunctionType.TLK:
                case EnumSurfaceFunctionType.TLP:
                case EnumSurfaceFunctionType.TTP:
                case EnumSurfaceFunctionType.TTK:
                    return true;
                case EnumSurfaceFunctionType.UNDEFINED:
                case EnumSurfaceFunctionType.CofferdamForward:
                case EnumSurfaceFunctionType.CofferdamBetween:
                case EnumSurfaceFunctionType.CofferdamAfter:
                case EnumSurfaceFunctionType.CargoTanks:
                case EnumSurfaceFunctionType.BallastTanks:
                case EnumSurfaceFunctionType.ExoticTanks:
                case EnumSurfaceFunctionType.ExoticTanksFloating:
                case EnumSurfaceFunctionType.FreshWaterTanks:
                case EnumSurfaceFunctionType.FuelOilTanks:
                case EnumSurfaceFunctionType.LubricatingOilTanks:
                case EnumSurfaceFunctionType.Chainlocker:
                case EnumSurfaceFunctionType.DoubleBottom:
                case EnumSurfaceFunctionType.ExhaustTrunk:
                case EnumSurfaceFunctionType.SlopTriangle:
                case EnumSurfaceFunctionType.VoidSpaces:
                case EnumSurfaceFunctionType.GeneralDryTankHD:
                case EnumSurfaceFunctionType.GeneralDryTankOther:
                case EnumSurfaceFunctionType.StoresContainers:
                case EnumSurfaceFunctionType.HeavyDutyContainerSpaces:
                case EnumSurfaceFunctionType.Seachests:
                case EnumSurfaceFunctionType.FanRooms:
                case EnumSurfaceFunctionType.ReferWetProvisions:
                case EnumSurfaceFunctionType.AccommodationSpaces:
                case EnumSurfaceFunctionType.NonAccommodationSpaces:
                case EnumSurfaceFunctionType.WasteOilTanks:
                case EnumSurfaceFunctionType.TanksForDirtyLubricatingOil:
                case EnumSurfaceFunctionType.HypoCides:
                case EnumSurfaceFunctionType.NonOilyDrainTanks:
                case EnumSurfaceFunctionType.ExoticGasTanks:
                case EnumSurfaceFunctionType.WIP:
                case EnumSurfaceFunctionType.LightOils:
                case EnumSurfaceFunctionType.HeavyOils:
                case EnumSurfaceFunctionType.TTK_EPX:
                case EnumSurfaceFunctionType.TTK_PU:
                case EnumSurfaceFunctionType.TTK_ZI:
                case EnumSurfaceFunctionType.ExoticLiquids___CO2:
                case EnumSurfaceFunctionType.ApWDB:
                case EnumSurfaceFunctionType.TB_OBS:
                case EnumSurfaceFunctionType.Capesize:
                case EnumSurfaceFunctionType.IonAccoustic:
                case EnumSurfaceFunctionType.TB_NOBS:
                case EnumSurfaceFunctionType.VoidContinuous:
                case EnumSurfaceFunctionType.Aframe:
                case EnumSurfaceFunctionType.LONGBHD:
                case EnumSurfaceFunctionType.VerticalBracket:
                case EnumSurfaceFunctionType.HatchCoamingEnds:
                case EnumSurfaceFunctionType.VerticalBracketNearCrossTieLocation:
                case EnumSurfaceFunctionType.ExcludedFromCrossSection:
                case EnumSurfaceFunctionType.ExcludeSurfaceFromCrossSection:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(positionCode), positionCode, null);
            }
        }

        /// <summary>
        /// Only the four Wing_ codes count as transverse. UNDEFINED returns false, and unlisted
        /// values throw.
        /// </summary>
        private static bool IsTrvCode(EnumSurfaceFunctionTypeLevel2 code)
        {
            switch (code)
            {
                case EnumSurfaceFunctionTypeLevel2.UNDEFINED:
                case EnumSurfaceFunctionTypeLevel2.Portable_WingTank:
                case EnumSurfaceFunctionTypeLevel2.Portable_CenterLowerWingTank:
                case EnumSurfaceFunctionTypeLevel2.Portable_CenterUpperWingTank:
                case EnumSurfaceFunctionTypeLevel2.Portable_PeakTank:
                case EnumSurfaceFunctionTypeLevel2.Portable_GlobalStrength:
                case EnumSurfaceFunctionTypeLevel2.Stiffeners_Spanning_Plating:
                case EnumSurfaceFunctionTypeLevel2.NeteralizedElement:
                case EnumSurfaceFunctionTypeLevel2.NeteralizedAndLocal:
                    return false;
                case EnumSurfaceFunctionTypeLevel2.Wing_Ballast:
                case EnumSurfaceFunctionTypeLevel2.Wing_Cargo_OBO:
                case EnumSurfaceFunctionTypeLevel2.Wing_Cargo_Bulker:
                case EnumSurfaceFunctionTypeLevel2.Wing_Cargo_OBO_Bulker:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException(nameof(code), code, null);
            }
        }

        /// <summary>
        /// Combined surfaces are replaced by their constituents, and each constituent is tested on
        /// its own. A surface is kept when it crosses or touches x. Whether it is exactly on the
        /// boundary is ignored.
        /// </summary>
        private static List<SurfaceConceptBase> GetSurfacesOnPanel(Panel panel, double x)
        {
            var surfaceConcepts = new List<SurfaceConceptBase>();
            foreach (var surface in panel.GetSurfaceConceptsOnPanel())
            {
                if (surface.IsCombined(out List<SurfaceConceptBase> combinedSurfaces))
                {
                    foreach (var combinedSurface in combinedSurfaces)
                    {
                        if (IsSurfaceCrossingOrTouchingXPosition(combinedSurface, new LengthParameter(x), out var onBoundary))
                        {
                            surfaceConcepts.Add(combinedSurface);
                        }
                    }
                }
                else
                {
                    if (IsSurfaceCrossingOrTouchingXPosition(surface, new LengthParameter(x), out var onBoundary))
                    {
                        surfaceConcepts.Add(surface);
                    }
                }
            }

            return surfaceConcepts;
        }

        /// <summary>
        /// Builds spans for the global-model stiffeners behind the 2D part. Local stiffeners are
        /// spanned at the part's position. Stiffener groups are represented by their first
        /// transverse stiffener and spanned with no position.
        /// </summary>
        public static void CreateSpansAndConnectionsGlobalModel(CrossSectionPart csPart)
        {
            // LINQ queries are deferred, so the panels and references are read only when the span
            // creator enumerates them. Stiffeners without a global-model reference are dropped.
            var stiffeners = csPart.GetPanels()
                .SelectMany(p => p.GetAllValidStiffeners())
                .Where(s => s.Type == StiffenerType.Local)
                .Select(ls => ls.GlobalModelReference.Value)
                .Where(gs => gs != null);

            // Groups with no transverse stiffener, or whose first one has no global-model
            // reference, contribute nothing.
            var stiffenerGroups = csPart.GetPanels()
                .SelectMany(p => p.StiffenerGroups)
                .Select(sg => sg.TransverseStiffeners.FirstOrDefault())
                .Where(s => s != null)
                .Select(ls => ls.GlobalModelReference.Value)
                .Where(gs => gs != null);

            StiffenerSpansCreator.CreateSpansWithInitializationScopeAtXPosition(stiffeners, true, false, csPart.Position);
            StiffenerSpansCreator.CreateSpansWithInitializationScope(stiffenerGroups, true, true, null);
        }
    }
}
