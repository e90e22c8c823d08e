/*
 * Turns the LimitedBy limits of an OCX panel into surface limits of a surface object concept whose
 * definition is owned by a given surface. PreConvert must run first. It validates the panel,
 * aligns plate limit GuidRefs, closes free-edge gaps for older schemas, and creates the concept
 * and the OwnerLimitsSurfaceObjectDefinition that Convert later fills. Convert either builds
 * free-edge limits from the panel's outer contour, when UseOuterContourAsLimit picks that
 * fallback, or converts each limiting object through LimitingObjectConverter and records the
 * results in LimitsMap and LimitsMapWithGuids. When an override model is given, concepts and
 * sub-converters are created against it instead of the base model.
 */
namespace OcxImport.OcxGeometryConverter.PlanarConverters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OBBEBEX.One.Geometry;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.StructuralModelConcept;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Model;
    using GALDALOR.Commons.SurfaceGeometry.Services;
    using OcxReader.OcxConceptModel;
    using OcxReader.OcxConceptModel.Attributes;
    using FunctionTypeEnum = OCX_Schema.ocx.functionTypeType.EnumValues;
    using TightnessType = OCX_Schema.ocx.tightnessType.EnumValues;
    using OcxReader.ExtensionMethods;
    using OcxReader.Tools;
    using OcxImport.ExtensionMethods;
    using OcxImport.Interfaces;
    using OcxImport.OcxGeometryConverter.Tools;
    using OcxImport.Tools;
    using BoundingBox = GALDALOR.Commons.SurfaceGeometry.BoundingBox;
    using ContourBounds = OcxConceptModel.OcxConceptModel.ContourBounds;
    using RefType = OCX_Schema.ocx.refTypeType.EnumValues;


    public class LimitedByConverter : DexConverterBase
    {
        /// <summary>
        /// Panel being converted; UseOuterContourAsLimit may trim its Plates to the first plate and
        /// clear its Seams.
        /// </summary>
        private Panel ConceptPanel { get; }
        /// <summary>
        /// Surface set as the owner of the created definition in PreConvert.
        /// </summary>
        private SurfaceConceptBase Owner { get; }

        /// <summary>
        /// When not null, replaces Model as the place where the surface object concept, the curves
        /// converter and the limiting object converter are created.
        /// </summary>
        public GeometryPartConceptModel OverrideModel { get; private set; }

        /// <summary>
        /// Set by PreConvert; Convert calls CreateSurfaceLimit on it, so Convert needs PreConvert
        /// to have run first whenever there is any limit to create.
        /// </summary>
        private OwnerLimitsSurfaceObjectDefinition Definition { get; set; }
        public SurfaceObjectConcept SurfaceObjectConcept { get; private set; }

        /// <summary>
        /// Maps each limiting object's UniqueId to the name and bounds of the limit created for it;
        /// Dictionary.Add throws on a repeated or null UniqueId.
        /// </summary>
        public Dictionary<string, LimitData> LimitsMap { get; } = new Dictionary<string, LimitData>();
        /// <summary>
        /// Same data as LimitsMap, keyed by the limiting object's GuidRef instead.
        /// </summary>
        public Dictionary<string, LimitData> LimitsMapWithGuids { get; } = new Dictionary<string, LimitData>();

        /// <summary>
        /// Constructor without an override model, so concepts are created against Model.
        /// </summary>
        public LimitedByConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, Panel conceptPanel, SurfaceConceptBase ownerSurface)
            : base(model, geometryService, vessel, factory)
        {
            this.ConceptPanel = conceptPanel;
            this.Owner = ownerSurface;
        }

        public LimitedByConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, Panel conceptPanel, SurfaceConceptBase ownerSurface, GeometryPartConceptModel overrideModel)
            : base(model, geometryService, vessel, factory)
        {
            this.ConceptPanel = conceptPanel;
            this.Owner = ownerSurface;
            this.OverrideModel = overrideModel;
        }

        /// <summary>
        /// A null panel or null unbounded geometry stops the conversion with an exception. A
        /// missing LimitedBy is only reported to diagnostics, and the later steps treat it as
        /// having no limits.
        /// </summary>
        protected override void Validate()
        {
            if (this.ConceptPanel == null)
            {
                throw new ArgumentException("SurfaceObjectConverter set with Invalid data: ConceptPanel cannot be null.");
            }

            if (this.ConceptPanel.LimitedBy == null)
            {
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.Geo_InvalidLimitedByForPanel, Model, ConceptPanel, "Panel has no limits");
            }

            if (this.ConceptPanel.UnboundedGeometry == null)
            {
                throw new ArgumentException("SurfaceObjectConverter set with Invalid data: UnboundedPanelGeometry cannot be null.");
            }
        }

        /// <summary>
        /// Creates the concept in OverrideModel when one is set, otherwise in Model.
        /// </summary>
        private SurfaceObjectConcept CreateSurfaceObjectConcept(string surfaceName)
        {
            return this.OverrideModel != null ? this.OverrideModel.CreateSurfaceObjectConcept(surfaceName) : this.Model.CreateSurfaceObjectConcept(surfaceName);
        }

        /// <summary>
        /// Builds and returns the surface object concept for the panel. GuidRefs are aligned and
        /// gaps closed before any geometry is taken from the panel.
        /// </summary>
        public SurfaceConceptBase PreConvert(string surfaceName)
        {
            this.Validate();
            this.UpdateGuidRefsOnPlateLimits();

            // Gap closing runs only for schema versions below 2.99999; higher versions skip it.
            if (this.Vessel.SchemaVersionAsNumber < 2.99999)
            {
                this.CloseGaps();
            }

            this.SurfaceObjectConcept = this.CreateSurfaceObjectConcept(surfaceName);
            this.SurfaceObjectConcept.OuterContour = this.GetOuterContour(this.ConceptPanel, this.OverrideModel);

            this.Definition = new OwnerLimitsSurfaceObjectDefinition();
            this.SurfaceObjectConcept.Definition = this.Definition;
            this.Definition.Owner = this.Owner;

            // The expected bounding box is set only when the panel has an outer contour to derive
            // it from.
            if (this.ConceptPanel.HasOuterContour())
            {
                this.SurfaceObjectConcept.ExpectedBoundingBox = this.ConceptPanel.GetBoundingBoxFromOuterContour(this.DexConverterFactory);
            }

            this.SurfaceObjectConcept.SetProperties();
            // Links the surface back to its concept by the concept's scriptable and display names.
            this.SurfaceObjectConcept.Surface.ParentConceptScriptableName = this.SurfaceObjectConcept.ScriptableName;
            this.SurfaceObjectConcept.Surface.ParentConceptName = this.SurfaceObjectConcept.Name;
            return this.SurfaceObjectConcept;
        }

        /// <summary>
        /// Fills the definition created by PreConvert with limits. The update flag requests
        /// BuildGeometry after the limits are added, and modelPanel, when given, receives the names
        /// of the limiting surfaces.
        /// </summary>
        public void Convert(bool update = false, GALDALOR.Commons.StructuralModel.Model.Panel modelPanel = null)
        {
            this.Validate();
            this.UpdateGuidRefsOnPlateLimits();
            // Seam pointers on plate limits get their missing ids before any limit is converted.
            this.UpdateMissingIdsOnPlateLimits();
            bool hasFreeEdgeLimit = false;

            // The outer-contour path returns before the update step, so BuildGeometry is not
            // called for it even when update is true.
            if (this.UseOuterContourAsLimit())
            {
                var limitSegments = this.CreateFreeEdgeLimitsFromOuterContour();
                foreach (var limit in limitSegments)
                {
                    // Each contour curve becomes a free-edge limit with undefined restriction and
                    // plane, since the contour carries neither.
                    this.Definition.CreateSurfaceLimit(limit.Curve, GeometryRestrictions.Undefined, EnumIntersectPlane.Undefined);
                }

                return;
            }
            else
            {
                // Materialized once because the tuples are walked again below for the limit
                // surface names.
                var limitsTuple = this.GetLimits().ToArray();
                
                foreach (var keyValuePair in limitsTuple)
                {
                    var limit = keyValuePair.Item1;
                    // The free-edge flag is passed through each call and becomes true once any
                    // curve limit is seen.
                    hasFreeEdgeLimit = this.ConvertLimit(limit, hasFreeEdgeLimit, keyValuePair);
                }

                if (modelPanel != null)
                {
                    // Only surface limits have a Surface, so curve and coordinate limits add no
                    // name. A limit skipped in ConvertLimit still contributes its surface name
                    // here.
                    modelPanel.OcxGeometryContainer.LimitSurfaceNames = limitsTuple.Select(x => x.Item1).Where(x => x.Surface != null).Select(x => x.Surface.Name).ToList();
                }
            }

            if (update)
            {
                this.SurfaceObjectConcept.BuildGeometry(this.GeometryService as GeometryAsyncService, null);
            }
        }

        /// <summary>
        /// Creates one surface limit from a converted limit plus its UniqueId and GuidRef (Item2
        /// and Item3), and returns the updated free-edge flag. Surface, curve and coordinate are
        /// checked in that order, so the first one set decides the kind of limit. When none is set,
        /// an ArgumentException ends the whole Convert.
        /// </summary>
        private bool ConvertLimit(SurfaceObjectLimitData limit, bool hasFreeEdgeLimit, Tuple<SurfaceObjectLimitData, string, string> limitWithIdAndGuids)
        {
            SurfaceLimitConcept surfaceLimit;
            if (limit.Surface != null)
            {
                var limitSurface = GetLimitSurface(limit);
                var limitAsConcept = limitSurface as SurfaceObjectConcept;
                // The surface is used directly when it is not a surface object concept or when the
                // concept may reference it; otherwise the limit falls back to that surface
                // object's owner.
                if (limitAsConcept == null || SurfaceObjectConcept.CanReference(limitSurface))
                {
                    // Contour bounds take precedence over a bounding box when both are present;
                    // with neither, the limit is created without bounds.
                    if (limit.ContourBounds != null)
                    {
                        surfaceLimit = this.Definition.CreateSurfaceLimit(
                            limitSurface,
                            limit.Restriction,
                            limit.Plane,
                            new BoundingPoints(limit.ContourBounds.ContourStart, limit.ContourBounds.ContourEnd));
                    }
                    else if (limit.BoundingBox != null)
                    {
                        surfaceLimit = this.Definition.CreateSurfaceLimit(
                            limitSurface,
                            limit.Restriction,
                            limit.Plane,
                            new BoundingBox(new List<Point3D> { limit.BoundingBox.Min, limit.BoundingBox.Max }));
                    }
                    else
                    {
                        surfaceLimit = this.Definition.CreateSurfaceLimit(limitSurface, limit.Restriction, limit.Plane);
                    }
                }
                else if (limitAsConcept != null && SurfaceObjectConcept.CanReference(limitAsConcept.GetOwner()))
                {
                    if (limit.ContourBounds != null)
                    {
                        surfaceLimit = this.Definition.CreateSurfaceLimit(
                            limitAsConcept.GetOwner(),
                            limit.Restriction,
                            limit.Plane,
                            new BoundingPoints(limit.ContourBounds.ContourStart, limit.ContourBounds.ContourEnd));
                    }
                    else if (limit.BoundingBox != null)
                    {
                        surfaceLimit = this.Definition.CreateSurfaceLimit(
                            limitAsConcept.GetOwner(),
                            limit.Restriction,
                            limit.Plane,
                            new BoundingBox(new List<Point3D> { limit.BoundingBox.Min, limit.BoundingBox.Max }));
                    }
                    else
                    {
                        surfaceLimit = this.Definition.CreateSurfaceLimit(limitAsConcept.GetOwner(), limit.Restriction, limit.Plane);
                    }
                }
                else
                {
                    // Neither the surface nor its owner may be referenced, so this limit is
                    // reported and skipped below.
                    surfaceLimit = null;
                }
            }
            else if (limit.Curve != null)
            {
                surfaceLimit = this.Definition.CreateSurfaceLimit(limit.Curve, limit.Restriction, limit.Plane);
                // A curve limit is a free edge, which the returned flag records.
                hasFreeEdgeLimit = true;
            }
            else if (limit.Coordinate != null)
            {
                // A coordinate is wrapped as a LengthParameter, with the same bounds precedence as
                // surface limits.
                if (limit.ContourBounds != null)
                {
                    surfaceLimit = this.Definition.CreateSurfaceLimit(
                        new LengthParameter(limit.Coordinate),
                        limit.Restriction,
                        limit.Plane,
                        new BoundingPoints(limit.ContourBounds.ContourStart, limit.ContourBounds.ContourEnd));
                }
                else if (limit.BoundingBox != null)
                {
                    surfaceLimit = this.Definition.CreateSurfaceLimit(
                        new LengthParameter(limit.Coordinate),
                        limit.Restriction,
                        limit.Plane,
                        new BoundingBox(new List<Point3D> { limit.BoundingBox.Min, limit.BoundingBox.Max }));
                }
                else
                {
                    surfaceLimit = this.Definition.CreateSurfaceLimit(
                        new LengthParameter(limit.Coordinate),
                        limit.Restriction,
                        limit.Plane);
                }
            }
            else
            {
                throw new ArgumentException("Error: SurfaceObject does not have valid Surface, Curve or Coordinate.");
            }

            // A skipped limit is left out of both maps and does not change the free-edge flag.
            if (surfaceLimit is null)
            {
                OcxLogger.LogError($"Error while importing limit (id = {limitWithIdAndGuids.Item2}) of panel {ItemInfoFormatter.EntityObjectInfo(this.ConceptPanel)} The limit is skipped.", exception: null);
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.Geo_InvalidLimitedByForPanel, Model, ConceptPanel, "Error while importing limit, the limit is skipped");
                return hasFreeEdgeLimit;
            }

            // boundingBox and contourBounds for limitConcept
            SetLimitBoundingBox(limit.BoundingBox, surfaceLimit);
            // Both kinds of bounds are copied onto the limit even when only contour bounds were
            // passed to CreateSurfaceLimit; each setter ignores a null value.
            SetLimitContourBounds(limit.ContourBounds, surfaceLimit);

            // external references
            Guid? externalRefGuidID = Guid.TryParse(limitWithIdAndGuids.Item3, out Guid guidID) ? guidID : null;
            string externalRefID = limitWithIdAndGuids.Item2;
            // A GuidRef that does not parse as a Guid leaves GuidID null, while ID always carries
            // the UniqueId.
            surfaceLimit.ExternalReference = new ExternalReference { GuidID = externalRefGuidID, ID = externalRefID };

            // A second limiting object with the same UniqueId makes Add throw, which aborts the
            // rest of Convert.
            this.LimitsMap.Add(limitWithIdAndGuids.Item2, new LimitData(surfaceLimit.GetLimitName(), limit.BoundingBox, limit.ContourBounds));
            // Keyed by GuidRef, so the same duplicate rule applies; a limit without a GuidRef of its
            // own gets a new random guid from LimitingObject.GuidRef, so the key is never null.
            LimitsMapWithGuids.Add(limitWithIdAndGuids.Item3, new LimitData(surfaceLimit.GetLimitName(), limit.BoundingBox, limit.ContourBounds));

            return hasFreeEdgeLimit;
        }

        /// <summary>
        /// Copies the OCX box corners into a geometry bounding box on the limit; a null box leaves
        /// the limit's box as it was.
        /// </summary>
        private static void SetLimitBoundingBox(OcxReader.OcxConceptModel.BoundingBox boundingBox, SurfaceLimitConcept limitConcept)
        {
            if (boundingBox == null)
            {
                return;
            }

            limitConcept.BoundingBox = new BoundingBox
            {
                MaxPoint = boundingBox.Max,
                MinPoint = boundingBox.Min
            };
        }

        /// <summary>
        /// Null contour bounds leave the limit's bounding points unchanged; otherwise the contour's
        /// start and end become the start and end points.
        /// </summary>
        private static void SetLimitContourBounds(ContourBounds contourBounds, SurfaceLimitConcept limitConcept)
        {
            if (contourBounds == null)
            {
                return;
            }

            limitConcept.BoundingPoints = new BoundingPoints
            {
                StartPoint = contourBounds.ContourStart,
                EndPoint = contourBounds.ContourEnd,
            };
        }

        /// <summary>
        /// Returns the bounding box of the first limiting object with the given UniqueId. When none
        /// matches, or the panel has no limits, it logs a warning, reports a diagnostic and returns
        /// null.
        /// </summary>
        private OcxReader.OcxConceptModel.BoundingBox GetBoundingBox(string id)
        {
            var limitingObject = this.ConceptPanel.LimitedBy?.LimitingObjects?.FirstOrDefault(x => x.UniqueId == id);
            OcxReader.OcxConceptModel.BoundingBox boundingBox = null;
            if (limitingObject != null)
            {
                boundingBox = limitingObject.GetBoundingBox();
            }
            else
            {
                OcxLogger.LogWarning($"Cannot find limitingObject of id {id}. BoundingBox may not be set correctly for the limit.", exception: null);
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.Geo_BoundingBoxForPanelCannotBeFound, Model, ConceptPanel, "Cannot find limiting object for panel. Limit BoundingBox may not be correct");
            }

            return boundingBox;
        }

        /// <summary>
        /// Decides whether the panel's outer contour replaces its limits. It checks, in order, for
        /// a failing panel that references this one, a small plating function type, a small area
        /// and then stiffener limits. Every true result needs an outer contour and is logged. It
        /// can also change the panel itself by trimming a multi-plate panel to its first plate.
        /// </summary>
        private bool UseOuterContourAsLimit()
        {
            if (!this.ConceptPanel.HasOuterContour())
            {
                return false;
            }

            // Any failing panel that references this one forces the outer contour as the last
            // fallback.
            if (this.Vessel.FailingPanels.Any(x => this.ConceptPanel.IsReferencedBy(x)))
            {
                OcxLogger.LogInfo($"Creating geometry of {ItemInfoFormatter.DescriptionInfo(this.ConceptPanel)} failed. Outer contour is used as limit to create the geometry (final fallback method).", true, true);
                return true;
            }

            if (this.IsSinglePlatePanel() && UseOuterContourForSmallPlating(this.ConceptPanel))
            {
                OcxLogger.LogInfo($"Outer contour is used for creating geometry of panel {ItemInfoFormatter.DescriptionInfo(this.ConceptPanel)} because the panel has function type of lug, gusset or shedder", true, true);
                return true;
            }

            double panelArea;
            // The conditions short-circuit, so the area is computed only for single-plate panels
            // with the option on, and an area that cannot be found fails the check. Example: with
            // a threshold of 0.5, an area of 0.3 selects the outer contour.
            if (this.IsSinglePlatePanel() && ImportOptions.UseOuterContourForSmallPanels && PanelAreaProvider.TryToGetArea(this.ConceptPanel, this.Vessel, out panelArea) && panelArea < ImportOptions.PanelAreaThreshold)
            {
                OcxLogger.LogInfo($"Outer contour is used for creating geometry of panel {ItemInfoFormatter.DescriptionInfo(this.ConceptPanel)} " + $"because the panel has area below the threshold of {ImportOptions.PanelAreaThreshold}", true, true);
                return true;
            }

            // A panel with an outer contour but no LimitedBy has no limiting objects to check
            // here.
            foreach (var limit in this.ConceptPanel.LimitedBy?.LimitingObjects ?? new List<LimitingObject>())
            {
                // Only stiffener references matter here; other limits are passed over.
                if (!limit.IsStiffenerRef())
                {
                    continue;
                }

                if (!ImportOptions.UseStiffenerLimit && this.IsSinglePlatePanel())
                {
                    OcxLogger.LogInfo($"Outer contour is used as the limit for panel {ItemInfoFormatter.DescriptionInfo(this.ConceptPanel)} because the import option 'Replace stiffener limit by outer contour' is active.", true, true);
                    return true;
                }

                // A stiffener the vessel does not list is ignored, and the loop moves on.
                var stiffener = this.Vessel.GetStiffeners().FirstOrDefault(s => limit.OcxItemPtr.IsPointerTo(s));
                // A stiffener for which IsWebPlane is false, which the log calls a curved
                // stiffener, forces the outer contour.
                if (stiffener != null && !stiffener.IsWebPlane(DexConverterFactory, out _))
                {
                    if (!this.IsSinglePlatePanel())
                    {
                        OcxLogger.LogWarning(
                            string.Concat(
                                "Limiting by curved stiffeners is not supported for panels with multiple plates: ",
                                $"panel {ItemInfoFormatter.DescriptionInfo(ConceptPanel)} is limited by stiffener {ItemInfoFormatter.DescriptionInfo(stiffener)}. ",
                                "The panel is imported as a single-plate panel using outer contour as the limit."),
                            exception: null);
                        ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.Geo_LimitingByCurvedStiffenersIsNotSupportedForPanelsWithMultiplePlates, Model, ConceptPanel, "Limiting by curved stiffeners is not supported for panels with multiple plates");
                        // The panel keeps only its first plate and loses all seams, so the rest of
                        // the import sees a single-plate panel.
                        this.ConceptPanel.Plates = this.ConceptPanel.Plates.Take(1).ToList();
                        this.ConceptPanel.Seams.Clear();
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the option is on and a gusset, lug or shedder function type is
        /// found. The panel's type is checked first and then its first plate's, so either can
        /// match. Example: a panel with no function type whose first plate is a lug returns true.
        /// </summary>
        private static bool UseOuterContourForSmallPlating(Panel panel)
        {
            if (!ImportOptions.UseOuterContourForSmallPlating || panel == null)
            {
                return false;
            }

            var panelFunctionType = panel.FunctionType?.EnumValue;
            if (panelFunctionType != null && IsSmallPlating(panelFunctionType.Value))
            {
                return true;
            }

            var plateFunctionType = panel.Plates?.FirstOrDefault()?.FunctionType?.EnumValue;
            return plateFunctionType != null && IsSmallPlating(plateFunctionType.Value);
        }

        private static bool IsSmallPlating(FunctionTypeEnum plateFunctionType)
        {
            return plateFunctionType == FunctionTypeEnum.gusset || plateFunctionType == FunctionTypeEnum.lug || plateFunctionType == FunctionTypeEnum.shedder;
        }

        /// <summary>
        /// False for a null plate list and for zero or several plates.
        /// </summary>
        private bool IsSinglePlatePanel()
        {
            return this.ConceptPanel.Plates != null && this.ConceptPanel.Plates.Count == 1;
        }

        /// <summary>
        /// Returns null without an outer contour, but Convert calls it only after
        /// UseOuterContourAsLimit has confirmed one exists. Each contour curve, converted to global
        /// coordinates, is wrapped in its own SurfaceObjectLimitData.
        /// </summary>
        private IEnumerable<SurfaceObjectLimitData> CreateFreeEdgeLimitsFromOuterContour()
        {
            if (!this.ConceptPanel.HasOuterContour())
            {
                return null;
            }

            var curvesConverter = this.OverrideModel == null ? this.DexConverterFactory.Create<OcxCurvesConverter>() : this.DexConverterFactory.Create<OcxCurvesConverter>(this.OverrideModel);

            return curvesConverter.ConvertToGlobalCoords(this.ConceptPanel.OuterContour).Select(c => new SurfaceObjectLimitData(c));
        }

        private static SurfaceConceptBase GetLimitSurface(SurfaceObjectLimitData limit)
        {
            return limit.Surface;
        }

        /// <summary>
        /// Pairs each converted limit with the UniqueId and GuidRef of the limiting object at the
        /// same position, so the converter must return its results in LimitingObjects order. Zip
        /// stops at the shorter sequence, so unmatched entries at the end of either list are
        /// dropped.
        /// </summary>
        private IEnumerable<Tuple<SurfaceObjectLimitData, string, string>> GetLimits()
        {
            if (this.ConceptPanel.LimitedBy is null) 
            {
                return new List<Tuple<SurfaceObjectLimitData, string, string>>();
            }

            var limitSurface = this.OverrideModel == null ? this.DexConverterFactory.Create<LimitingObjectConverter>(this.ConceptPanel.LimitedBy) : this.DexConverterFactory.Create<LimitingObjectConverter>(this.ConceptPanel.LimitedBy, this.OverrideModel);
            var limitsSubSet = limitSurface.Convert();
            return limitsSubSet.Zip(this.ConceptPanel.LimitedBy.LimitingObjects, (x, y) => new Tuple<SurfaceObjectLimitData, string, string>(x, y.UniqueId, y.GuidRef)).ToList();
        }

        /// <summary>
        /// For multi-plate panels, copies GuidRefs from the panel's free-edge curves onto plate
        /// limit pointers that name the same curve id. Single-plate panels and panels without
        /// plates or limiting objects are left alone. Any exception is logged and reported rather
        /// than thrown, so conversion goes on.
        /// </summary>
        private void UpdateGuidRefsOnPlateLimits()
        {
            try
            {
                if (this.ConceptPanel? .Plates == null || 
                    this.ConceptPanel.Plates.Count == 1 ||
                    this.ConceptPanel.LimitedBy?.LimitingObjects == null)
                {
                    return;
                }

                var panelSegments = GetPlateLimits(this.ConceptPanel.Plates).Where(x => x != null).ToArray();

                var panelFreeEdgeCurves = this.ConceptPanel.LimitedBy.LimitingObjects.Select(x => x.FreeEdgeCurve3D).Where(x => x != null).ToArray();

                foreach (var plateOcxItemPtr in panelSegments)
                {
                    UpdatePlateOcxItemPtrLimitGuidRef(panelFreeEdgeCurves, plateOcxItemPtr);
                }
            }
            catch (Exception ex)
            {
                OcxLogger.LogWarning($"Error when updating guids on plates of panel {ItemInfoFormatter.DescriptionInfo(ConceptPanel)}. Exception: {ex}", exception: null);
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.Geo_LimitingByCurvedStiffenersIsNotSupportedForPanelsWithMultiplePlates, Model, ConceptPanel, "Error when updating guids on plates of panel");
            }
        }

        /// <summary>
        /// Gives each plate limit that points to a seam but has no valid Id the Id of the panel
        /// seam it points to. Pointers whose seam is not in the panel's Seams stay as they are.
        /// </summary>
        private void UpdateMissingIdsOnPlateLimits()
        {
            if (this.ConceptPanel?.Plates == null || this.ConceptPanel?.Seams == null)
            {
                return;
            }

            var panelSegments = GetPlateLimits(this.ConceptPanel.Plates)
                .Where(x => x != null && x.RefType == RefType.eocx_Seam && !StringHelper.IsValid(x.Id)).ToArray();

            for (int i = 0; i < panelSegments.Length; i++)
            {
                var limit = panelSegments[i];
                // The first seam the pointer points to is used.
                var seam = ConceptPanel.Seams.FirstOrDefault(x => limit.IsPointerTo(x));

                if (seam != null)
                {
                    limit.LocalRef = seam.Id;
                }
            }
        }

        /// <summary>
        /// Flattens the limit pointers of all plates, skipping null plates, plates without limits
        /// and null limiting objects; a pointer itself may still be null, which callers filter out.
        /// </summary>
        private static IEnumerable<OcxItemPtr> GetPlateLimits(IEnumerable<Plate> plates)
        {
            return plates.SelectMany(x => x?.LimitedBy?.LimitingObjects ?? new List<LimitingObject>()).Where(x => x != null).Select(x => x.OcxItemPtr).ToList();
        }

        /// <summary>
        /// Example: a pointer with LocalRef c1 and GuidRef a, and a curve with Id c1 and GuidRef b,
        /// gives the pointer GuidRef b. If the GuidRefs differ only by case, or an id or GuidRef is
        /// invalid, nothing changes. Only the first matching curve is used.
        /// </summary>
        private static void UpdatePlateOcxItemPtrLimitGuidRef(IEnumerable<OcxCurve> panelFreeEdgeCurves, EntityRefBase plateOcxItemPtr)
        {
            var curveWithSameId = panelFreeEdgeCurves.FirstOrDefault(x => StringHelper.AreValidAndEqual(plateOcxItemPtr.LocalRef, x.Id) && StringHelper.AreValidAndNotEqualCaseInsensitive(plateOcxItemPtr.GuidRef, x.GuidRef));
            if (curveWithSameId != null)
            {
                plateOcxItemPtr.GuidRef = curveWithSameId.GuidRef;
            }
        }

        /// <summary>
        /// Acts only when the vessel tolerance exceeds
        /// CompositeCurveSegmentSorter.NauticusHullMaxTolerance. It then gathers the panel's
        /// free-edge curves into one composite curve and sorts its segments using the vessel
        /// tolerance.
        /// </summary>
        private void CloseGaps()
        {
            if (this.Vessel.DistanceToleranceInMeter <= CompositeCurveSegmentSorter.NauticusHullMaxTolerance)
            {
                return;
            }

            var limitings = this.ConceptPanel.LimitedBy?.LimitingObjects;
            // Gaps are closed only when every limiting object is a free-edge curve; any other kind
            // of limit, or no limits at all, leaves the panel untouched.
            if (limitings == null || limitings.Any(x => !x.IsFreeEdgeCurve3DRef()))
                {
                    return;
                }

            // Null free-edge curves are dropped; the composite wraps the panel's own segment
            // objects rather than copies.
            var segments = limitings.Select(x => x.FreeEdgeCurve3D).Where(x => x != null).ToList();
            var panelFreeEdgeCurve3D = new OcxCurve() { Segments = segments };

            var sorter = new CompositeCurveSegmentSorter(
                this.DexConverterFactory,
                panelFreeEdgeCurve3D,
                this.Vessel.DistanceToleranceInMeter,
                OcxLogger,
                true);

            sorter.Sort();
        }
    }
}
