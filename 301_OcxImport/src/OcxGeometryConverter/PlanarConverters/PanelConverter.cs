/*
 * Converts one OCX concept panel into a structural model panel over three calls made in order.
 * PreConvert validates the panel, makes referenced or excluded panels virtual, converts the
 * surface (bounded panels through a LimitedByConverter), and builds ModelPanel with its contour
 * and function type. Convert applies the limits and converts brackets and pillars.
 * ConvertPlatesCutoutsAndStiffeners drops out-of-region panels, sets watertightness, and converts
 * plates, cutouts and stiffeners. SurfaceConcept, LimitedByConverter, ModelPanel and
 * BracketConverters carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using OcxReader.OcxConceptModel;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;
using OcxImport.ExtensionMethods;
using OcxImport.Interfaces;
using OcxImport.OcxGeometryConverter.Tools;
using EnumImportWarningCategory = GALDALOR.Commons.Plugin.Interfaces.EnumImportWarningCategory;
using Panel = OcxReader.OcxConceptModel.Panel;
using Plate = OcxReader.OcxConceptModel.Plate;
using TightnessType = OCX_Schema.ocx.tightnessType.EnumValues;
using Tolerance = GALDALOR.Commons.SurfaceGeometry.Tolerance;

namespace OcxImport.OcxGeometryConverter.PlanarConverters
{
    public class PanelConverter : PanelConverterBase
    {
        /// <summary>
        /// Optional model passed to the unbounded-geometry converter, the LimitedByConverter and
        /// GetOuterContour; it is null unless a constructor supplies it.
        /// </summary>
        public GeometryPartConceptModel OverrideModel { get; private set; }

        public Panel ConceptPanel { get; private set; }

        public GALDALOR.Commons.StructuralModel.Model.Panel ModelPanel { get; private set; }

        public LimitedByConverter LimitedByConverter { get; private set; }

        /// <summary>
        /// Either a surface given to the constructor or the one ConvertPanelSurface creates; once
        /// set, ConvertPanelSurface reuses it.
        /// </summary>
        public SurfaceConceptBase SurfaceConcept { get; private set; }

        /// <summary>
        /// Filled during Convert and read later for bracket stiffeners, so it stays empty if
        /// Convert returned early.
        /// </summary>
        private List<BracketConverter> BracketConverters { get; set; }

        private ExternalReference ExternalReference { get; set; }

        protected override string ErrorMessageObjectInfo()
        {
            return $"Panel {ConceptPanel.EntityObjectInfo()}";
        }

        public void Convert()
        {
            ConvertBase((ConvertPanel));
        }

        public void PreConvert()
        {
            ConvertBase(() => PreConvertPanel());
        }

        /// <summary>
        /// Allowed for transverse bulkheads only. The x position comes in metres from a fresh
        /// UnboundedGeometryConverter and is scaled to millimetres, so 12.5 m gives 12500.
        /// </summary>
        public double GetBulkheadXPositionInMm()
        {
            if (!ConceptPanel.IsTransverseBulkhead())
                throw new InvalidOperationException("Method can be used for panels that are bulkheads only.");

            var geometryConverter = DexConverterFactory.Create<UnboundedGeometryConverter>(ConceptPanel.UnboundedGeometry);
            return geometryConverter.GetXPositionInMeters() * 1000;
        }

        /// <summary>
        /// Validate runs first, so missing data throws before anything is built. A referenced or
        /// excluded panel is made virtual but still gets a ModelPanel. Any other panel outside the
        /// included list returns with ModelPanel null, which ConvertPlatesCutoutsAndStiffeners
        /// checks.
        /// </summary>
        public void PreConvertPanel(bool update = false)
        {
            Validate();

            if (IsReferenced() || IsExcluded(ConceptPanel))
            {
                MakePanelVirtual();
            }
            else if (!IsIncluded())
            {
                return;
            }

            // This runs after MakePanelVirtual, so a virtual panel has no LimitedBy and its
            // surface comes back unbounded and marked as reference.
            ModelPanel = CreatePanel(ConvertPanelSurface(update));
            SetExternalReference(ConceptPanel, ModelPanel);
            // The limited surface's outer contour is preferred. Unbounded panels, or a null
            // contour, fall back to GetOuterContour with the override model.
            ModelPanel.OuterContour = LimitedByConverter?.SurfaceObjectConcept?.OuterContour ?? GetOuterContour(ConceptPanel, OverrideModel);

            var functionTypeMapper = new Tools.FunctionTypeMapper(OcxLogger);
            functionTypeMapper.Map(ConceptPanel, ModelPanel);

            if (IsReferenced() && SurfaceConcept != null)
            {
                SurfaceConcept.IsReferenceSurface = true;
            }
        }

        /// <summary>
        /// Skips excluded panels and those outside the included list. For a panel without plates,
        /// this sets the reference flag on SurfaceConcept, which PreConvert is expected to have
        /// set.
        /// </summary>
        private void ConvertPanel()
        {
            if (!IsIncluded() || IsExcluded(ConceptPanel))
                return;

            if (IsVirtualPanel())
            {
                LogInfo($"Virtual panel defined: {ConceptPanel.EntityObjectInfo()}");
                SurfaceConcept.IsReferenceSurface = true;
            }

            Validate();

            // This is the same test that made ConvertPanelSurface create LimitedByConverter, so
            // the converter exists here when PreConvert ran first.
            if (IsBoundedPanel())
            {
                LimitedByConverter.Convert(false, ModelPanel);
            }

            ConvertBrackets();
            ConvertPillars();
        }

        /// <summary>
        /// Clears limits, seams, plates, brackets, cutouts and stiffeners, so later steps see an
        /// unbounded panel without plates. Pillars are left in place.
        /// </summary>
        private void MakePanelVirtual()
        {
            ConceptPanel.LimitedBy = null;
            ConceptPanel.Seams = new List<Seam>();
            ConceptPanel.Plates = new List<Plate>();
            ConceptPanel.Brackets = new List<Bracket>();
            ConceptPanel.CutBy = null;
            ConceptPanel.StiffenedBy = null;

            if (SurfaceConcept != null)
            {
                SurfaceConcept.IsReferenceSurface = true;
            }
        }

        private void ConvertBrackets()
        {
            BracketConverter bracketConverter = DexConverterFactory.Create<BracketConverter>(ConceptPanel.Brackets);
            bracketConverter.Convert(false);
            BracketConverters.Add(bracketConverter);
        }

        private void ConvertPillars()
        {
            var pillarConverter = DexConverterFactory.Create<PillarsConverter>(ConceptPanel.Pillars);
            pillarConverter.Convert();
        }

        private bool IsVirtualPanel()
        {
            return ConceptPanel.Plates == null || !ConceptPanel.Plates.Any();
        }

        private bool IsBoundedPanel()
        {
            return ConceptPanel.LimitedBy?.LimitingObjects != null;
        }

        /// <summary>
        /// Keeps the panel when region filtering is off or there is no bounding box. With region 10
        /// to 50 m, a panel spanning 12 to 48 m passes, since 10 - 12 and 48 - 50 are below
        /// Tolerance.Snap; one starting at 8 m fails.
        /// </summary>
        private bool IsWithinXRange()
        {
            if (!ImportOptions.IncludeRegionOnly)
                return true;

            var panelBoundsMinX = ModelPanel?.BoundingBox?.MinPoint;
            var panelBoundsMaxX = ModelPanel?.BoundingBox?.MaxPoint;

            if (panelBoundsMaxX == null || panelBoundsMinX == null)
                return true;

            return ImportOptions.RegionStartInM - panelBoundsMinX.Value.X < Tolerance.Snap
                   && panelBoundsMaxX.Value.X - ImportOptions.RegionEndInM < Tolerance.Snap;
        }

        /// <summary>
        /// Converts the unbounded geometry only when no surface exists yet. Virtual, unbounded or
        /// excluded panels get a reference surface. Unbounded panels return that surface as is,
        /// while bounded ones return the LimitedByConverter's preconverted surface.
        /// </summary>
        public SurfaceConceptBase ConvertPanelSurface(bool update)
        {
            var convertedSurfaceConcept = SurfaceConcept ?? DexConverterFactory.Create<UnboundedGeometryConverter>(ConceptPanel.UnboundedGeometry, OverrideModel).Convert(update, ConceptPanel.GetName());
            SurfaceConcept = convertedSurfaceConcept;

            if (IsVirtualPanel() || !IsBoundedPanel() || IsExcluded(ConceptPanel))
            {
                convertedSurfaceConcept.IsReferenceSurface = true;
            }

            if (!IsBoundedPanel())
                return convertedSurfaceConcept;

            if (OverrideModel != null)
            {
                LimitedByConverter = DexConverterFactory.Create<LimitedByConverter>(ConceptPanel, convertedSurfaceConcept, OverrideModel);
                return LimitedByConverter.PreConvert(ConceptPanel.GetName());
            }

            LimitedByConverter = DexConverterFactory.Create<LimitedByConverter>(ConceptPanel, convertedSurfaceConcept);
            return LimitedByConverter.PreConvert(ConceptPanel.GetName());
        }

        /// <summary>
        /// Needs ModelPanel from PreConvert, and BracketConverters from Convert for bracket
        /// stiffeners. A panel outside the region is removed from the first structural object's
        /// panels and nothing else is converted.
        /// </summary>
        public void ConvertPlatesCutoutsAndStiffeners()
        {
            if (ModelPanel == null)
                return;

            if (!IsIncluded())
                return;

            if (!IsWithinXRange())
            {
                Model.StructuralObjects.First().Panels.Remove(ModelPanel);
                return;
            }

            SetWatertight();

            var isReferencing = Vessel.FailingPanels.Any(x => ConceptPanel.IsReferencedBy(x));

            // && binds tighter than ||. Plates and cutouts are therefore converted for bounded
            // panels with plates, or for any panel that a failing panel of the vessel references.
            if (!IsVirtualPanel() && IsBoundedPanel() || isReferencing)
            {
                // Errors here are logged, reported to import diagnostics and then swallowed, so
                // the stiffener pass below still runs.
                try
                {
                    var visualizationHelper = new VisualizationHelper(ConceptPanel, ModelPanel, DexConverterFactory, Vessel, Model);
                    visualizationHelper.Run();

                    var platesConverter = DexConverterFactory.Create<PlatesConverter>(ConceptPanel, ModelPanel, LimitedByConverter?.LimitsMap, LimitedByConverter?.LimitsMapWithGuids);
                    platesConverter.Convert();

                    var cutByConverter = DexConverterFactory.Create<CutByConverter>(ConceptPanel.CutBy, ModelPanel);
                    cutByConverter.Convert();
                }
                catch (Exception ex)
                {
                    OcxLogger.LogError($"Error during conversion of plates of panel {ConceptPanel.EntityObjectInfo()}. Exception: {ex}");
                    ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.PlatesConversion, Model, ConceptPanel, "Error during conversion of plates");
                }
            }

            try
            {
                var stiffenedByConverter = DexConverterFactory.Create<StiffenedByConverter>(ConceptPanel, ModelPanel);
                stiffenedByConverter.Convert();

                BracketConverters.ForEach(x => x.ConvertStiffeners());
            }
            catch (Exception ex)
            {
                OcxLogger.LogError($"Error during conversion of stiffeners of panel {ConceptPanel.EntityObjectInfo()}. Exception: {ex}");
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.StiffenersConversion, Model, ConceptPanel, "Error during conversion of stiffeners of panel");
            }
        }

        /// <summary>
        /// An empty included list includes every panel; otherwise the external reference must match
        /// one entry.
        /// </summary>
        private bool IsIncluded()
        {
            return !ImportOptions.IncludedPanels.Any() || ImportOptions.IncludedPanels.Any(x => ExternalReference.IsEqualTo(x));
        }

        /// <summary>
        /// A null referenced list means no panel is referenced.
        /// </summary>
        private bool IsReferenced()
        {
            return ImportOptions.ReferencedPanels != null &&
                   ImportOptions.ReferencedPanels.Any(x => ExternalReference.IsEqualTo(x));
        }

        /// <summary>
        /// Each surface concept on the panel becomes watertight only when the tightness is
        /// eWaterTight, and null tightness gives false. The value is copied to the underlying
        /// surface.
        /// </summary>
        private void SetWatertight()
        {
            ModelPanel.GetSurfaceConceptsOnPanel()?.ForEach(x =>
            {
                x.IsWaterTight.Value = ConceptPanel?.Tightness != null && ConceptPanel.Tightness.EnumValue == TightnessType.eWaterTight;
                x.Surface.IsWaterTight = x.IsWaterTight.Value;
            });
        }

        /// <summary>
        /// Shared by every constructor; the external reference computed here drives the include and
        /// reference checks.
        /// </summary>
        private void Init(Panel conceptPanel)
        {
            ConceptPanel = conceptPanel;
            BracketConverters = new List<BracketConverter>();
            ExternalReference = ConceptPanel.ToExternalReference();
        }

        public PanelConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, Panel conceptPanel, SurfaceConceptBase referencedSurface)
            : base(model, geometryService, vessel, factory)
        {
            Init(conceptPanel);
            SurfaceConcept = referencedSurface;
        }

        public PanelConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, Panel conceptPanel, SurfaceConceptBase referencedSurface, GeometryPartConceptModel overrideModel)
        : base(model, geometryService, vessel, factory)
        {
            Init(conceptPanel);
            SurfaceConcept = referencedSurface;
            OverrideModel = overrideModel;
        }

        public PanelConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, Panel conceptPanel, GeometryPartConceptModel overrideModel)
            : base(model, geometryService, vessel, factory)
        {
            Init(conceptPanel);
            OverrideModel = overrideModel;
        }

        public PanelConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, Panel conceptPanel)
            : base(model, geometryService, vessel, factory)
        {
            Init(conceptPanel);
        }

        protected override void Validate()
        {
            if (ConceptPanel == null)
                throw new ArgumentException($"{nameof(PanelConverter)} set with Invalid data: {nameof(ConceptPanel)} cannot be null.");

            if (ConceptPanel.UnboundedGeometry == null)
                throw new ArgumentException($"{nameof(PanelConverter)} set with Invalid data: UnboundedPanelGeometry cannot be null.");
        }
    }
}
