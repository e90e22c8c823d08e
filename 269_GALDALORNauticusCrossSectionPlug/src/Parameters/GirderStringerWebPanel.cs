/*
 * Builds the web surface of a girder or stringer as a 3D panel, using the general panels it holds
 * and the web height, web orientation and panel side of its parent GirderStringer3D. Geometry
 * building and actions both lead to CreateWebSurface, which clears the previous surfaces, sorts
 * the general panels and hands their segments to the geometry builder. The panel also tracks a
 * reference to a segment of the panel it snaps to. That reference is recomputed when the snap
 * panel changes, restored after deserialization and remapped through the copy mappings when the
 * panel is copied.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    public class GirderStringerWebPanel : GeneralParameterPanel3D
    {
        /// <summary>
        /// Filled as out values by the geometry builder in CreateWebSurface and left out of XML
        /// serialization, so they are rebuilt rather than loaded.
        /// </summary>
        [XmlIgnore]
        public Curve WebRootCurve;

        [XmlIgnore]
        public Curve WebHeightCurve;

        [XmlIgnore]
        private GirderStringer3D ParentPanel
        {
            get
            {
                // Throws instead of returning null when the parent is not a GirderStringer3D, so
                // every member that uses this property needs that parent.
                var parent = this.GetParent() as GirderStringer3D;
                if (parent == null)
                    throw new NullReferenceException("ParentPanel not found");

                return parent;
            }
        }

        private Reference<UVSegment> _snapSegmentReference;
        public Reference<UVSegment> SnapSegmentReference
        {
            get => _snapSegmentReference;
            set => SetReference(ref _snapSegmentReference, value, () => SnapSegmentReference);
        }

        public GirderStringerWebPanel()
        {
        }

        public GirderStringerWebPanel(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        public override bool AllowSnappingNodesToMaster() => false;

        public override bool RequireSnappingNodesToObject() => true;

        protected override void BuildGeometrySubTypeSpecific()
        {
            try
            {
                // With fewer than two general panels there is nothing to build, and the existing
                // surfaces are left as they are.
                if (GeneralPanels.Count <= 1)
                    return;
                if (GeneralPanels.Count < 2)
                {
                    return;
                }
                else
                {
                    CreateWebSurface();
                    SetGeneralPanelCollectionChangedMethods();
                }
            }
            catch (Exception e)
            {
                // Errors are logged, with the inner exception's message added when there is one,
                // and are not rethrown, so a failed build leaves whatever CreateWebSurface had
                // reached.
                var innerException = e.InnerException;
                if (innerException != null)
                {
                    LogService.Error(MethodBase.GetCurrentMethod()?.ToString() + " => " + e.Message + " - Inner Exception: " + innerException.Message);
                }
                else
                {
                    LogService.Error(MethodBase.GetCurrentMethod()?.ToString() + " => " + e.Message);
                }
            }
        }

        private void CreateWebSurface(GirderStringer parameters = null)
        {
            if (GeneralPanels.Count < 2)
                return;

            // The bottom panel is taken before sorting, so its location plane comes from the first
            // panel in collection order.
            var bottomUvPanel = GeneralPanels[0];

            // Both callers shown pass no parameters, so the parent's GirderStringer parameters are
            // used.
            parameters ??= ParentPanel.GirderStringerParameters;

            // Clearing happens before the early return below, so a general panel with fewer than
            // two nodes leaves no web surface rather than a stale one.
            SplitSurfaces.Clear();
            Surface.Clear();

            if (!UseReferenceGeneralPanel())
                SetGeometryProperties();

            foreach (var generalPanel in GeneralPanels)
            {
                if (generalPanel.UVNodes.Count > 0)
                {
                    generalPanel.UVNodes[0].VerifySnappingBeforeUpdate = true;
                }
            }

            var sortedGeneralPanels = new List<GALDALOR.Commons.SurfaceConcepts.GeneralPanel>();
            sortedGeneralPanels.AddRange(GeneralPanels);
            ListSortHelper.StableSortList(ref sortedGeneralPanels, GeneralPanel.CompareGeneralPanels);

            if (sortedGeneralPanels.Any(gp => gp.UVNodes.Count < 2))
                return;

            var generalPanelSegments = sortedGeneralPanels.Select(gp =>
            gp.GetGeometrySegmentsFromConcepts()).ToList();

            // The builder gets one segment list per sorted panel and the web height in meters; it
            // returns the split surfaces and sets the web root and height curves.
            SplitSurfaces.AddRange(GirderStringerGeometryBuilder.GenerateWebSurfaceCurves
                (NodeSurface, generalPanelSegments, bottomUvPanel.LocationPlane,
                parameters.WebHeight.ValueInMeter, parameters.WebOrientation.Value, parameters.PanelSide.Value,
                out WebRootCurve, out WebHeightCurve));

            base.ValidateSnapPanelsAndLogErrors();

            var allsurfaces = new List<Surface>() { NodeSurface };
            allsurfaces.AddRange(SplitSurfaces);
            CrossSectionSurfaceBuilder.Prepare(allsurfaces);
            SetGeneralPanelCurves();
        }

        public override void UpdateDataFlowRelations()
        {
            // The base relations are set first; the three parameters added below are exactly those
            // that CreateWebSurface reads from the parent.
            base.UpdateDataFlowRelations();
            // Add reference to the web height parameter (WebHeightExpression)
            AddReference(ParentPanel.GirderStringerParameters.WebHeight);
            // Add reference to the web orientation parameter (WebOrientation)
            AddReference(ParentPanel.GirderStringerParameters.WebOrientation);
            // Add reference to the panel side parameter (PanelSide)
            AddReference(ParentPanel.GirderStringerParameters.PanelSide);
        }

        protected override void OnDeserializedTypeSpecific_GeneralPanel()
        {
            // Clearing and then reassigning sends the deserialized reference through the
            // SnapSegmentReference setter, instead of leaving it as deserialization wrote it.
            var parentRef = SnapSegmentReference;
            SnapSegmentReference = null;
            SnapSegmentReference = parentRef;
        }

        public override void CopyFrom(GeneralPanel3DBase origPanel, int indexStartIncluding, int indexEndExcluding, ICopyMappings mapping = null)
        {
            base.CopyFrom(origPanel, indexStartIncluding, indexEndExcluding, mapping);
            CopySnapSegmentReferenceFrom(origPanel, mapping);
        }

        public override void CopyFrom(GeneralPanel3DBase origPanel, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            base.CopyFrom(origPanel, transInfo, mapping);
            CopySnapSegmentReferenceFrom(origPanel, mapping);
        }

        /// <summary>
        /// The copy does not take the original's segment. It maps the start node of that segment to
        /// its copy and picks the segment starting at that copy in the copied panel's first general
        /// panel. If no start node is mapped, or mapping is null, the reference becomes null.
        /// </summary>
        private void CopySnapSegmentReferenceFrom(GeneralPanel3DBase origPanel, ICopyMappings mapping)
        {
            // When the original is not a web panel, or its reference or start node is empty, this
            // panel's reference is left untouched.
            if (origPanel is not GirderStringerWebPanel gsWeb || !gsWeb.SnapSegmentReference.HasValue || !gsWeb.SnapSegmentReference.Value.StartNode.HasValue)
                return;

            var nodeAtSegStart = mapping?.GetCopies(gsWeb.SnapSegmentReference.Value.StartNode.Value)?.FirstOrDefault();
            // Any null along the chain, or the absence of a segment in the first general panel
            // that starts at the copied node, gives a null reference.
            SnapSegmentReference = nodeAtSegStart?.ParentPanel3D?.GeneralPanels[0]?.UVSegments.FirstOrDefault(s => s.StartNode.Value == nodeAtSegStart);
        }

        /// <summary>
        /// Updates the SnapSegment reference according to the snap node position
        /// </summary>
        public override void OnSnapPanelChanged(UVNode node)
        {
            UpdateSnapSegmentReference();
            ParentPanel.UpdateFunctionTypes();
        }

        /// <summary>
        /// Updates the snapping segment to the one corresponding to the current snapping node
        /// </summary>
        public void UpdateSnapSegmentReference()
        {
            var snapPanel = GetSnapPanel();
            if (snapPanel == null)
                return;

            // An existing reference into the same snap panel is kept, so the segment is searched
            // for only when the snap panel has changed or no reference is set.
            if ((SnapSegmentReference.HasValue) && (SnapSegmentReference.Value.ParentPanel3D == snapPanel))
                return;

            var snapNode = GetRootNode();

            // Only the first general panel of the snap panel is searched; without one the
            // reference is cleared.
            var snapGP = (snapNode.GetSnapPanel() as GeneralPanel3DBase)?.GeneralPanels?.FirstOrDefault();

            if (snapGP == null)
            {
                SnapSegmentReference = null;
                return;
            }

            CurvePoint mirroroint = null;
            // A node with U defined is placed by intersecting the curve with the V axis at the
            // node's V position, and a V-defined node the other way round; with neither, the old
            // reference stays.
            if (snapNode.SnapPanelUDefined())
            {
                mirroroint = snapGP.Curve.IntersectAxis(snapGP.VAxis().ToEnumIntersectPlane(), snapNode.VPos.ValueInMeter);
            }
            else if (snapNode.SnapPanelVDefined())
            {
                mirroroint = snapGP.Curve.IntersectAxis(snapGP.UAxis().ToEnumIntersectPlane(), snapNode.UPos.ValueInMeter);
            }

            // If the point lies on no segment of the curve, the old reference stays.
            if ((mirroroint != null) && (snapGP.IsPointOnGeneralPanelCurve(mirroroint, out var foundSegment)))
            {
                SnapSegmentReference = foundSegment;
            }
        }

        internal UVNode GetRootNode()
        {
            var gp = GeneralPanels.FirstOrDefault();
            if (gp == null)
                return null;

            return gp.UVNodes.FirstOrDefault();
        }

        internal SurfaceConceptBase GetSnapPanel()
        {
            return GetRootNode()?.GetSnapPanel();
        }

        protected override void PerformActionSubTypeSpecific()
        {
            // Unlike BuildGeometrySubTypeSpecific, this call is not wrapped in a try-catch, so
            // exceptions from the build reach the caller.
            CreateWebSurface();
        }

        public override bool CanBeReflected(double? tolerance = null)
        {
            var bb = GetBoundingBox();
            // A bounding box touching the centre line within tolerance blocks reflection, e.g.
            // tolerance 0.001 and MinPoint.Y 0.0005. With a null tolerance both comparisons are
            // false, so this check never rejects.
            if (Math.Abs(bb.MaxPoint.Y) < tolerance || Math.Abs(bb.MinPoint.Y) < tolerance)
                return false;

            // A flange panel on the centre line, or partly or completely on the starboard side,
            // also blocks reflection; otherwise the base class decides.
            if (ParentPanel?.FlangePanel != null && ParentPanel.FlangePanel.IsInCentreLineOrPartlyOrCompletelyOnStarboardSide(tolerance))
                return false;

            return base.CanBeReflected(tolerance);
        }

    }
}
