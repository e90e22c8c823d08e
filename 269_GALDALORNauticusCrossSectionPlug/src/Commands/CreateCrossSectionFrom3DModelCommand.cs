/*
 * Builds a 2D cross-section part at a longitudinal position by intersecting a 3D global or
 * hull-form part and creating panels from port and starboard intersection curves. It then adds
 * scantlings. When an update request is given, a projection exists and the global part is
 * structural, it first compares the existing cross-section with the current 3D panel
 * intersections. If nothing structural changed, it only refreshes surface properties and replaces
 * scantlings; otherwise it clears the part, rebuilds it and runs the full regeneration. The
 * comparison helpers check back-references from cross-section panels, plates and stiffeners,
 * outer-shell and transverse-code flags, and whether a combined surface's property changes line up
 * with the general panel's UV nodes. Sub-surfaces of a combined surface count only where their
 * bounding box spans the section's X position within snap tolerance.
 */
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Model;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public static partial class CreateCrossSectionFrom3DModelCommand
    {
        #region Create intersecting panels
        /// <summary>
        /// Overload for callers that need neither the surface-to-panel map nor the copy mapping;
        /// uses the defaults of the full overload.
        /// </summary>
        public static void CreateIntersectingPanels(CrossSectionPart csPart, GeometryPartConceptModel globalPart, LengthParameter xPos)
        {
            CreateIntersectingPanels(csPart, globalPart, xPos, out _, out _);
        }

        /// <summary>
        /// On a null global part both outputs are null. If a calculation part has errors, or the
        /// update path finds nothing to rebuild, both outputs come back non-null but empty.
        /// </summary>
        public static void CreateIntersectingPanels(CrossSectionPart csPart, GeometryPartConceptModel globalPart, LengthParameter xPos, out Dictionary<String, List<GeneralPanel3DBase>> surface3DToPanel2DMap, out ICopyMappings copyMap, bool setPanelContinuity = false, IntersectMode mode = IntersectMode.Normal, TryUpdateCrossSection update = null)
        {
            if (globalPart == null)
            {
                LogService.Error("New Cross section: No global model found, please import or continue modelling from scratch!");
                copyMap = null;
                surface3DToPanel2DMap = null;
                return;
            }

            // The data-flow suspension and the initialization scope stay open for the whole method
            // and are disposed in reverse order on every return, including the early ones.
            using var supressDataFlow = new SuspendDataFlowServiceScope();

            using var initializationScope = new InitializationScope();

            SetOrigin(csPart, globalPart);

            // Any of the three results may come back null; they are checked before scantlings are
            // added further down.
            IntersectScantlings(csPart, globalPart, xPos, out Projection2D projection, out IIntersection2D projection2, out StructuralObject intersectionOfSingle, mode);

            // Curves are split into port and starboard lists, each with its own bounding box, and
            // the transverse bulkhead flag is passed to this step.
            CreateIntersectionCurves(globalPart.Name, xPos, globalPart.Surfaces, csPart is ITransverseBulkheadPart, out List<PanelIntersectionCurve> curvesPort, out List<PanelIntersectionCurve> curvesStb, out BoundingBox bboxPort, out BoundingBox bboxStb, csPart);

            // The outputs are assigned here, before the remaining early returns, so callers get
            // non-null containers from this point on.
            surface3DToPanel2DMap = new Dictionary<string, List<GeneralPanel3DBase>>();
            copyMap = new CopyMapping();

            // A calculation part that reports errors after curve creation gets no panels or
            // scantlings.
            if (csPart is CrossSectionCalculationPart calculationPart && calculationPart.HasErrors(out _))
            {
                return;
            }

            if(update != null && projection2 != null)
            {
                if(globalPart is StructuralPart spart)
                {
                    List<PanelIntersection> data = spart.GetPanelIntersections(projection2.Projection).ToList();
                    if(ShouldReCreateCalculationPart(csPart, data, curvesPort, curvesStb, projection2.Projection as Projection2D))
                    {
                        // After clearing and rebuilding, execution falls through to the full panel
                        // creation below; PartWasRecreated tells the caller this happened.
                        csPart.Clear();
                        CrossSectionStructuralObjectBuilder.BuildAndAddTo(csPart);
                        update.PartWasRecreated = true;
                    }
                    else
                    {
                        // The existing panels are kept: properties are refreshed from the 3D model
                        // and the scantlings are replaced. Returning here leaves
                        // surface3DToPanel2DMap and copyMap empty.
                        UpdateSurfaceProperties(csPart);
                        DeleteScantlings(csPart);
                        UpdateScantlingsProperties(data);
                        return;
                    }
                }
            }

            SortCurvesBySnapPanels(ref curvesPort, ref curvesStb);

            // One set is shared by the port and starboard passes, so an intersection handled on
            // one side is not handled again on the other.
            HashSet<string> handledPanelsIntersection = new();
            CreatePanelsFromCurves(curvesPort, csPart, bboxPort, surface3DToPanel2DMap, handledPanelsIntersection, setPanelContinuity: setPanelContinuity);
            CreatePanelsFromCurves(curvesStb, csPart, bboxStb, surface3DToPanel2DMap, handledPanelsIntersection, setPanelContinuity: setPanelContinuity);
            FindGeneralPanelIntersectionPoints(csPart);    //must be done before deleting and create scantlings
            if(csPart is CrossSectionCalculationPart)
            {
                // The outer shell is trimmed at the upper boundary only for calculation parts.
                TryTrimOuterShellOnUpperBoundary(projection2, globalPart, surface3DToPanel2DMap);
            }
            RemoveNearbyNodes(csPart);

            // Geometry is built only after nodes are merged and removed. The bending and shear
            // efficiency defaults are then set from the finished panels through the
            // surface-to-panel map.
            csPart.BuildAllGeometry(GeometryAsyncService.Service);
            csPart.OnGeometryChanged();
            SetDefaultBendingAndShearEfficiency(csPart, globalPart, surface3DToPanel2DMap);

            // Scantlings are added only when all three intersection results exist; otherwise the
            // part keeps panels without scantlings.
            if (projection != null && projection2 != null && intersectionOfSingle != null)
            {
                AddScantlingsToCSFrom3DPanelsIntersections(
                    projection2,
                    csPart,
                    intersectionOfSingle,
                    projection,
                    surface3DToPanel2DMap,
                    copyMap);
            }
            // Warnings are printed only when running as an update of a calculation part.
            if(update != null && csPart is CrossSectionCalculationPart calc)
            {
                calc.PrintWarnings();
            }
        }
        #endregion

        /// <summary>
        /// A StructuralPartModel marks the section as coming from the global model; any other part
        /// type, including null, marks it as hull form.
        /// </summary>
        public static void SetOrigin(CrossSectionPart csPart, GeometryPartConceptModel globalPart)
        {
            if (globalPart is StructuralPartModel)
            {
                csPart.CsOrigin = CSOrigin.GlobalModel;
            }
            else
            {
                csPart.CsOrigin = CSOrigin.HullForm;
            }
        }

        /// <summary>
        /// Returns true at the first intersection that the existing cross-section does not reflect,
        /// and false if none does or the sequence is empty.
        /// </summary>
        private static bool ShouldReCreateCalculationPart(CrossSectionPart cs, IEnumerable<PanelIntersection> panelIntersections, IReadOnlyCollection<PanelIntersectionCurve> curvesPort, IReadOnlyCollection<PanelIntersectionCurve> curvesSB, Projection2D projection)
        {
            foreach(var panelIntersection in panelIntersections)
            {
                if(panelIntersection.Panel is Panel p3d)
                {
                    double posX = cs.Position.ValueInMeter;
                    BoundingBox bbox = p3d.BoundingBox;
                    Point3D globalMin = bbox.MinPoint;
                    // A panel whose box reaches past posX by more than Snap1D on both sides skips
                    // every check for this intersection. For example, at posX 10 a panel spanning
                    // X 8..12 is skipped, but one spanning 10..14 ends at the section and is
                    // checked.
                    if (globalMin.X <= posX - Tolerance.Snap1D)
                    {
                        Point3D globalMax = bbox.MaxPoint;
                        if (globalMax.X >= posX + Tolerance.Snap1D)
                        {
                            continue;
                        }
                    }
                }

                // A 3D panel that no cross-section panel of this part refers to is new, so the
                // part must be rebuilt.
                if (panelIntersection.Panel is Panel p &&
                    p.GetReferrers().OfType<Panel>().All(p => p.StructuralPart != cs))
                {
                    return true;
                }
                
                Panel panel3D = panelIntersection.Panel as Panel;
                SurfaceConceptBase surface3D = panel3D?.GetSurfaceConceptsOnPanel()?.FirstOrDefault();
                GeneralPanel3DBase surfaceCS = surface3D?.GetReferrers().OfType<GeneralPanel3DBase>().FirstOrDefault();
                if(surface3D != null && surfaceCS != null)
                { 
                    // The curve is searched in the port list first and in the starboard list only
                    // if none is found there.
                    PanelIntersectionCurve curve = curvesPort?.FirstOrDefault(C => C.SurfaceConcept == surface3D) ?? curvesSB?.FirstOrDefault(c => c.SurfaceConcept == surface3D);
                    if (ShouldRecreateGeometry(cs, surface3D, surfaceCS, curve))
                    {
                        return true;
                    }
                }

                // A plate that no Plate of this part refers to means the part must be rebuilt.
                foreach (var plate in panelIntersection.Plates.OfType<Plate2DIntersect>().Select(p => p.Plate))
                {
                    if (plate.GetReferrers().OfType<Plate>().All(p => p.ParentPart != cs))
                    {
                        return true;
                    }
                }
                // A stiffener is skipped only when it has corresponding cross-section stiffeners
                // and none belongs to this part. If it has none, or one belongs here, the method
                // returns true.
                foreach (var stf in panelIntersection.Stiffeners.OfType<Stiffener2DIntersect>().Select(s => s.Stiffener).ToList())
                {
                    List<Stiffener> crossSectionStiffeners = stf.GetCorrespondingCrossSectionStiffenersIfExisting();
                    if(crossSectionStiffeners.Count > 0)
                    {
                        if (crossSectionStiffeners.All(p => p.ParentPart != cs))
                        {
                            continue;
                        }
                    }
                    return true;
                }
                // Transverse stiffeners use the same skip rule. Otherwise they force a rebuild
                // only when IsTrvStiffNearEnough accepts them against this part's panel.
                foreach (var stf in panelIntersection.TrvStiffeners.OfType<TrvStiffener2DIntersect>())
                {
                    List<Stiffener> crossSectionStiffeners = stf.Stiffener.GetCorrespondingCrossSectionStiffenersIfExisting();
                    if(crossSectionStiffeners.Count > 0)
                    {
                        if (crossSectionStiffeners.All(p => p.ParentPart != cs))
                        {
                            continue;
                        }
                    }
                    if(IsTrvStiffNearEnough(panelIntersection.Panel.GetReferrers().OfType<Panel>().FirstOrDefault(p => p.StructuralPart == cs), panelIntersection, projection, stf))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool ShouldRecreateGeometry(CrossSectionPart cs, SurfaceConceptBase surface3D, GeneralPanel3DBase surfaceCS, PanelIntersectionCurve curve)
        {
            // A change in outer-shell status between the 3D surface and the cross-section surface
            // always forces recreation.
            if (surface3D.IsOuterShell() != surfaceCS.IsOuterShell())
            {
                return true;
            }
            double posX = cs.Position.ValueInMeter;
            if (IsCombined(surface3D, posX, out List<SurfaceConceptBase> subSurface3Ds))
            {    // surface3D is a group surface
                // Only sub-surfaces found at this X position are compared.
                if (subSurface3Ds.Any(s3D => s3D.IsOuterShell() != surfaceCS.IsOuterShell()))
                {
                    return true;
                }
                // A cross-section surface that is not split is kept when all sub-surfaces at X
                // agree on function types and watertightness and its transverse code matches. If
                // there are no sub-surfaces at X, or they disagree, the decision goes to
                // ShouldReCreate.
                if (surfaceCS.SplitSurfaces.Count <= 0)
                {    // surfaceCS is NOT a combined surface
                    if (subSurface3Ds.Count > 0 &&
                        subSurface3Ds.All(s => s.FunctionType == subSurface3Ds[0].FunctionType) &&
                        subSurface3Ds.All(s => s.FunctionTypeLevel2 == subSurface3Ds[0].FunctionTypeLevel2) &&
                        subSurface3Ds.All(s => s.IsWaterTight.Value == subSurface3Ds[0].IsWaterTight.Value))
                    {    // surface3D has same functionTypes
                        if (IsTrvCode(surfaceCS) != IsTrvCode(subSurface3Ds[0]))
                        { // When missing a transverse withness/delta surface, we recreate as normal shell polnode
                          // This will again configure scantling to be a trv web/delta10
                            return true;
                        }
                        return false;
                    }
                }
                return ShouldReCreate(curve, surfaceCS);
            }
            else
            {   // surface3D is NOT a group/combined surface
                // For a plain surface only the transverse code is compared; other property changes
                // are handled by UpdateSurfaceProperties without rebuilding.
                if (IsTrvCode(surfaceCS) != IsTrvCode(surface3D))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Walks the UV nodes of the first general panel and matches them in order against the
        /// curve's property-change points. Each run of segments between matches must carry the
        /// properties the curve gives at that change point.
        /// </summary>
        private static bool ShouldReCreate(PanelIntersectionCurve curve, GeneralPanel3DBase gp3D)
        {
            GeneralPanel gp = gp3D?.GeneralPanels.FirstOrDefault();
            if (gp is null || gp.UVNodes.Count < 2 || curve is null)
            {
                return true;
            }

            if (curve.FunctionType == EnumSurfaceFunctionType.EdgeControl)
            {   // Edge curves are not splitted
                return false;
            }

            List<CurvePoint> propertyChangePoints = curve.GetCurvePointsAtPropertyChanges();
            if (propertyChangePoints.Count <= 0)
            {    // Num subsurfaces in GP does not match num property changes because surface (with hole in middle) has been split by
                // UserDefinedIntersection -> recreate.
                return gp3D.SplitSurfaces.Count > 1;
            }

            if (gp3D.SplitSurfaces.Count <= 0)
            {	// Has property change but not combined
                return true;
            }

            // Appending the curve's last point gives the final sub-surface an end point, so the
            // list holds one end point per expected sub-surface.
            propertyChangePoints.Add(curve.Curve.CurvePoints.Last());
            //GP does contain group surface -> now check properties and intervals
            int iPropIndex = 0;
            CurvePoint currentSubSurfaceEndPoint = propertyChangePoints[iPropIndex];

            List<UVSegment> segments = new List<UVSegment>();
            // Segment i-1 ends at node i. Segments are collected until a node reaches the current
            // end point.
            for (int i = 1; i < gp.UVNodes.Count; i++)
            {
                UVNode node = gp.UVNodes[i];
                segments.Add(gp.UVSegments[i - 1]);
                CurvePoint nodePoint = node.CurvePoint;
                // The test point takes X from the end point and Y, Z from the node, so only the
                // in-section Y/Z distance decides a match.
                Point3D pos = new Point3D(currentSubSurfaceEndPoint.X, nodePoint.Y, nodePoint.Z);

                // Because && binds tighter than ||, a group closes either at the last node while
                // on the last interval, or at any node within snap distance. Example: two change
                // points plus the appended end give three entries. With nodes N0..N4, N2 closes
                // segments 0..1, N3 closes segment 2, and N4 closes segment 3; iPropIndex ends at
                // 3, which equals the count, so the method returns false.
                if (i == gp.UVNodes.Count - 1 && iPropIndex == propertyChangePoints.Count - 1 || currentSubSurfaceEndPoint.DistanceToSquared(pos) < Tolerance.SnapSquared)
                {
                    if (ArePropertiesDifferent(curve, currentSubSurfaceEndPoint, segments))
                    {
                        return true;
                    }
                    segments = new List<UVSegment>(); //create new list for next subsurface
                    iPropIndex++;
                    if (iPropIndex < propertyChangePoints.Count)
                    {
                        currentSubSurfaceEndPoint = propertyChangePoints[iPropIndex];
                    }
                }
            }

            // True when not every interval was closed, meaning the panel's nodes and the curve's
            // property changes do not line up.
            return iPropIndex != propertyChangePoints.Count;
        }

        private static bool ArePropertiesDifferent(PanelIntersectionCurve curve, CurvePoint nextPointOfChange, IEnumerable<UVSegment> segments)
        {
            // Properties are read on the incoming side of the change point; a missing property set
            // counts as different.
            var infoIn = curve.GetProperties(nextPointOfChange)?.InfoIn;

            if (infoIn is null)
            {
                return true;
            }

            // Any collected segment that differs in function type, level-2 type or watertightness
            // from those properties makes the result true.
            if (segments.Any(s => s.FunctionType.Value != infoIn.FunctionType ||
                                  s.FunctionTypeLevel2.Value != infoIn.FunctionTypeLevel2 ||
                                  s.IsWaterTight.Value != infoIn.IsWaterTight))
            {
                return true;
            }
            return false;
        }

        private static void UpdateSurfaceProperties(CrossSectionPart cs)
        {
            foreach(var surfaceCS in cs.GeneralPanel3Ds)
            {
                // Cross-section surfaces without a global model reference are left untouched.
                var surface3D = surfaceCS.GlobalModelReference.Value;
                if (surface3D != null)
                {
                    UpdateSurfaceProperties(surface3D, surfaceCS, cs.Position);
                }
            }
        }

        private static void UpdateSurfaceProperties(SurfaceConceptBase surface3D, GeneralPanel3DBase surfaceCS, LengthParameter x)
        {
            // Properties are copied only when all sub-surfaces at X agree; mixed or missing
            // sub-surfaces leave the cross-section surface unchanged.
            if (AreSubSurfacePropertiesEqual(surface3D, x, out EnumSurfaceFunctionType ft, out EnumSurfaceFunctionTypeLevel2 ft2, out bool wt))
            {
                if(ft != EnumSurfaceFunctionType.EdgeControl)
                {   // OBS: Do not set this here, it will not revert back when calling this method again
                    surfaceCS.FunctionType = ft;
                }
                surfaceCS.FunctionTypeLevel2 = ft2;
                surfaceCS.IsWaterTight.Value = wt;
                // Segment-level values are updated too, because ShouldReCreate compares against
                // the segments rather than the surface.
                surfaceCS.GeneralPanels.SelectMany(gp => gp.UVSegments).ToList().ForEach(s =>
                {
                    if (ft != EnumSurfaceFunctionType.EdgeControl)
                    {
                        s.FunctionType.Value = ft;
                    }
                    s.FunctionTypeLevel2.Value = ft2;
                    s.IsWaterTight.Value = wt;
                });
            }
        }

        private static bool AreSubSurfacePropertiesEqual(SurfaceConceptBase surface, LengthParameter x, out EnumSurfaceFunctionType functionType, out EnumSurfaceFunctionTypeLevel2 functionTypeLevel2, out bool isWatertight)
        {
            // Defaults are set first so the out values are defined on the false path.
            functionType = default;
            functionTypeLevel2 = default;
            isWatertight = false;
            // A non-combined surface always reports equal, returning its own properties.
            if (!IsCombined(surface, x.ValueInMeter, out List<SurfaceConceptBase> subSurface3Ds))
            {
                functionType = surface.FunctionType;
                functionTypeLevel2 = surface.FunctionTypeLevel2;
                isWatertight = surface.IsWaterTight.Value;
                return true;
            }
            // A combined surface with no sub-surface at X returns false with default values.
            if (subSurface3Ds.Count < 1)
            {
                return false;
            }
            var ft = subSurface3Ds[0].FunctionType;
            var ft2 = subSurface3Ds[0].FunctionTypeLevel2;
            var wt = subSurface3Ds[0].IsWaterTight.Value;
            functionType = ft;
            functionTypeLevel2 = ft2;
            isWatertight = wt;
            // The first sub-surface's values are returned even when the result is false.
            return subSurface3Ds.All(s => s.FunctionType == ft && s.FunctionTypeLevel2 == ft2 && s.IsWaterTight.Value == wt);
        }

        /// <summary>
        /// Non-combined surfaces return false with an empty list, never null.
        /// </summary>
        private static bool IsCombined(SurfaceConceptBase surface, double x, out List<SurfaceConceptBase> subSurfacesAtX)
        {
            if (surface.IsCombined(out List<SurfaceConceptBase> subSurfaces))
            {
                // Strict comparisons widened by Snap1D keep sub-surfaces that only touch X. For
                // example, a sub-surface spanning 5..10 is kept at x = 10, since 5 < 10 + tol and
                // 10 > 10 - tol.
                subSurfacesAtX = subSurfaces.Where(s => s.BoundingBox.MinPoint.X < x + Tolerance.Snap1D && s.BoundingBox.MaxPoint.X > x - Tolerance.Snap1D).ToList();
                return true;
            }
            subSurfacesAtX = new List<SurfaceConceptBase>();
            return false;
        }
    }
}
