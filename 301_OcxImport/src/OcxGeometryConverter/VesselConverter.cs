/*
 * Converts a parsed OCX vessel into the structural model held by the base converter, driving ship
 * data, coordinate systems, compartments, panels, brackets, pillars and general ship data. Convert
 * first records the schema version and works out which panels take part and how many progress
 * steps to expect. It then runs a filtered, ordered list of actions, each isolated so one failure
 * does not stop the rest. Panel converters are created in one action and reused by a later one to
 * add plates, cutouts and stiffeners after topology exists. Compartments, when included, are
 * turned into concepts once all actions have run.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxConceptModel.Compartments;
using FunctionTypeEnum = OCX_Schema.ocx.functionTypeType.EnumValues;
using TightnessType = OCX_Schema.ocx.tightnessType.EnumValues;
using OcxReader.ExtensionMethods;
using OcxReader.Tools;
using OcxImport.ExtensionMethods;
using OcxImport.Interfaces;
using OcxImport.OcxGeometryConverter.PlanarConverters;
using OcxImport.OcxGeometryConverter.Tools;
using OcxImport.OcxGeometryConverter.ShipDataConverters;
using Panel = OcxReader.OcxConceptModel.Panel;
using Plate = OcxReader.OcxConceptModel.Plate;
using EnumLimitingObjectType = OcxReader.EnumLimitingObjectType;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OcxImport.OcxGeometryConverter
{
    public partial class VesselConverter : DexConverterBase
    {
        /// <summary>
        /// Filled by ConvertVesselGeometry and read later by ConvertPlatesCutoutsAndStiffeners, so
        /// the second stage works on the same converters the first stage preconverted.
        /// </summary>
        private List<PanelConverter> PanelConverters { get; }
        /// <summary>
        /// Set only when vessel-level brackets are converted, that is when no included-panel filter
        /// is active; otherwise it stays null, which is why its later use is null-conditional.
        /// </summary>
        private BracketConverter BracketsConverter { get; set; }
        private ShipDataConverter ShipDataConverter { get; }
        private CoordinateSystemConverter CoordinateSystemConverter { get; }

        public VesselConverter(StructuralPart model, IGeometryAsyncService geometryService,
            Vessel vessel, IOcxConverterFactory factory, IFiltering filtering = null) : base(model, geometryService, vessel, factory)
        {
            PanelConverters = new List<PanelConverter>();
            ShipDataConverter = DexConverterFactory.Create<ShipDataConverter>();
            CoordinateSystemConverter = DexConverterFactory.Create<CoordinateSystemConverter>();
            // A caller-supplied filter takes precedence; otherwise a default one is built from the
            // factory and the logger.
            FilteringHelper = filtering ?? new OcxImport.Tools.Filtering(factory, OcxLogger);
        }

        public void Convert()
        {
            // Order matters: the schema version and panel selection must be set before the actions
            // run, because the actions read ImportOptions.IncludedPanels and
            // Vessel.SchemaVersionAsNumber.
            LogStartingConversionMessage();
            SetSchemaVersion();
            SetReferencedAndIncludedPanels();
            
            // Each action runs through RunAndHandleExceptions, so an exception in one stage is
            // logged and the following stages still run.
            GetConvertActions().ForEach(RunAndHandleExceptions);
            if (FilteringHelper.IncludeCompartments)
            {
                // Runs after every action, so compartments converted by ConvertCompartments
                // already exist in the model.
                Model.CreateCsisCompartments();
            }

            LogEndOfConversionMessage();
            WriteImportResultsTables();
        }

        private void SetSchemaVersion()
        {
            // Dots are stripped so the version parses as an integer; a null vessel or version
            // yields an empty string, which fails parsing and takes the warning path.
            if (!int.TryParse(Vessel?.SchemaVersion?.Replace(".", "") ?? string.Empty, out var version))
            {
                OcxLogger.LogWarning("Cannot parse schema version.");
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.SchemaVersionIncorrect, Model, "Cannot parse schema version");
                Vessel.SchemaVersionAsNumber = -1;
                return;
            }
            // The number of dots gives the divisor that restores the decimal point: "2.8" becomes
            // 28 with one dot, so 28 / 10 = 2.8; "3.0.1" becomes 301 with two dots, so 301 / 100 =
            // 3.01.
            var dotCount = Vessel.SchemaVersion.Count(x => x == '.');
            Vessel.SchemaVersionAsNumber = version / (Math.Pow(10, dotCount));
            ImportDiagnosticsHandler.SendVersionToImportDiagnostics(Model, Vessel.SchemaVersionAsNumber);
        }

        protected override string ErrorMessageObjectInfo()
        {
            return "Vessel";
        }
        
        /// <summary>
        /// Narrows ImportOptions.IncludedPanels to panels that exist in the vessel, collects the
        /// panels they are limited by as ReferencedPanels, and pre-computes progress totals.
        /// </summary>
        private void SetReferencedAndIncludedPanels()
        {
            if (Vessel?.Panels == null)
            {
                ImportOptions.ProgressTotalCount = 0;
                return;
            }

            // Keyed by external reference so option entries can be matched against vessel panels
            // with IsEqualTo.
            var panelsExtRefsToPanels = Vessel.Panels.ToDictionary(x => x.ToExternalReference(), y => y);

            // Included entries that match no vessel panel are dropped; an empty list afterwards
            // means "all panels".
            ImportOptions.IncludedPanels = ImportOptions.IncludedPanels.Where(
                x => panelsExtRefsToPanels.Keys.Any(y => y.IsEqualTo(x))).ToList();
            // For each included panel, each panel-type limiting object is resolved by
            // GetReferencedPanel into an external reference; unresolved ones and those already
            // included are removed. Referenced panels are thus converted too, even though they
            // were not selected.
            ImportOptions.ReferencedPanels = ImportOptions.IncludedPanels.SelectMany(
                    x => panelsExtRefsToPanels.Where(y => y.Key.IsEqualTo(x)))
                .SelectMany(x => GetOcxItemPtrLimits(x.Value))
                .Select(GetReferencedPanel)
                .Where(x => x != null && IsNotIncluded(x))
                .Cast<IExternalReference>().ToList();

            var referencedPanels = ImportOptions.ReferencedPanels.SelectMany(
                    x => panelsExtRefsToPanels.Where(y => y.Key.IsEqualTo(x))
                        .Select(a => a.Value))
                .ToList();

            // With no selection every vessel panel is counted; otherwise only the selected panels
            // are counted, and the referenced ones are appended.
            var panels = !ImportOptions.IncludedPanels.Any()
                ? Vessel.Panels : ImportOptions.IncludedPanels.SelectMany(x => panelsExtRefsToPanels.Where(y =>
                        y.Key.IsEqualTo(x))
                    .Select(a => a.Value))
                    .ToList();

            panels.AddRange(referencedPanels);

            // Two steps per panel; for example 5 panels start the count at 10 before geometry,
            // plates and brackets are added.
            var count = panels.Count * 2;
            // this is because of ConvertPanels, at the begining and at the end
            ImportOptions.PreCountPanel = count;
            // Shared across every counting call so a reference plane or referenced surface used by
            // several panels is counted only once.
            var countedRefPlanes = new List<RefPlane>();
            var countRefSurfaces = new List<OcxItemPtr>();
            // Vessel-level brackets and unparented plates are converted only when there is no
            // panel selection, so they are counted only in that case.
            if (!ImportOptions.IncludedPanels.Any())
            {
                if (Vessel?.Brackets != null)
                {
                    var brackets = Vessel.Brackets;
                    foreach (var bracket in brackets)
                    {
                        if (bracket.UnboundedGeometry != null)
                        {
                            ProgressCountUnBoundedGeometryAndStiffenedBy(bracket, countedRefPlanes, countRefSurfaces, ref count);
                            count += 3; // create surface, convert surface, convert bracket from 3d geometry
                            ImportOptions.PreCountPanel += 2; // create panel, convert panel
                            ImportOptions.PreCountBracket += 2; // create bracket, convert bracket
                        }
                    }
                }

                if (Vessel?.Plates != null)
                {
                    foreach (var plate in Vessel.Plates)
                    {
                        if (plate.UnboundedGeometry != null)
                        {
                            ProgressCountUnBoundedGeometry(plate, countedRefPlanes, countRefSurfaces, ref count);
                            // Unparented plates are later wrapped in their own panels, hence the
                            // panel steps in addition to the plate steps.
                            count += 4; // create panel, create plate, convert panel, convert plate from 3d geometry
                            ImportOptions.PreCountSurface += 1; // plate geometry
                            ImportOptions.PreCountPanel += 2; // create panel, convert panel
                            ImportOptions.PreCountPlate += 1; // plate
                        }
                    }
                }
            }
            foreach (var panel in panels)
            {
                if (panel.Brackets != null)
                {
                    var brackets = panel.Brackets;
                    foreach (var bracket in brackets)
                    {
                        if (bracket.UnboundedGeometry != null)
                        {
                            ProgressCountUnBoundedGeometryAndStiffenedBy(bracket, countedRefPlanes, countRefSurfaces, ref count);
                            count += 3; // create surface, convert surface, convert bracket from 3d geometry
                            ImportOptions.PreCountPanel += 2; // create panel, convert panel
                            ImportOptions.PreCountBracket += 2; // create bracket, convert bracket
                        }
                    }
                }
                // create and convert plates
                if (panel.Plates != null)
                {
                    // One step per plate, for creating and converting it.
                    count += panel.Plates.Count;
                    ImportOptions.PreCountPlate += panel.Plates.Count;
                }
                if (panel.UnboundedGeometry != null)
                {
                    ProgressCountUnBoundedGeometryAndStiffenedBy(panel, countedRefPlanes, countRefSurfaces, ref count);
                    count++; // convert surface from UnboundedGeometry
                    ImportOptions.PreCountSurface += 1; // panel geometry
                }
            }
            // Resets the panel pre-count to two per panel once all other counts are done.
            ImportOptions.PreCountPanel = panels.Count * 2;
            ImportOptions.ProgressTotalCount = count;
        }

        /// <summary>
        /// Adds progress steps for a panel or bracket's unbounded geometry: one per new reference
        /// plane, one per new referenced surface, one per explicit surface primitive, plus
        /// stiffeners and edge reinforcements. For example, two cylinders, one plane already
        /// counted and three stiffeners add 5.
        /// </summary>
        private static void ProgressCountUnBoundedGeometryAndStiffenedBy(PanelBase panel, List<RefPlane> countedRefPlanes,
            List<OcxItemPtr> countedRefSurfaces, ref int counter)
        {
            foreach (var refPlane in panel.UnboundedGeometry.RefPlane)
            {
                // Planes are matched by GuidRef, so a plane already seen through another panel
                // adds nothing.
                if (!countedRefPlanes.Exists(x => x.GuidRef.AreValidAndEqual(refPlane.GuidRef)))
                {
                    counter++;
                    countedRefPlanes.Add(refPlane);
                    ImportOptions.PreCountSurface += 1; // referred plane geometry
                }
            }
            if (panel.UnboundedGeometry.SurfaceRef != null && !countedRefSurfaces.Exists(x => x.IsEqual(panel.UnboundedGeometry.SurfaceRef)))
            {
                counter++;
                countedRefSurfaces.Add(panel.UnboundedGeometry.SurfaceRef);
                ImportOptions.PreCountSurface += 1; // referred surface geometry
            }
            counter += panel.UnboundedGeometry.Cone3D.Count;
            counter += panel.UnboundedGeometry.Cylinder3D.Count;
            counter += panel.UnboundedGeometry.ExtrudedSurface.Count;
            counter += panel.UnboundedGeometry.NurbsSurface.Count;
            counter += panel.UnboundedGeometry.Plane3D.Count;
            counter += panel.UnboundedGeometry.Sphere3D.Count;
            ImportOptions.PreCountSurface += panel.UnboundedGeometry.Cone3D.Count;
            ImportOptions.PreCountSurface += panel.UnboundedGeometry.Cylinder3D.Count;
            ImportOptions.PreCountSurface += panel.UnboundedGeometry.ExtrudedSurface.Count;
            ImportOptions.PreCountSurface += panel.UnboundedGeometry.NurbsSurface.Count;
            ImportOptions.PreCountSurface += panel.UnboundedGeometry.Plane3D.Count;
            ImportOptions.PreCountSurface += panel.UnboundedGeometry.Sphere3D.Count;
            if (panel.StiffenedBy != null)
            {
                counter += panel.StiffenedBy.Stiffeners.Count;
                ImportOptions.PreCountStiffener += panel.StiffenedBy.Stiffeners.Count;
                counter += panel.StiffenedBy.EdgeReinforcements.Count;
                ImportOptions.PreCountFlange += panel.StiffenedBy.EdgeReinforcements.Count;
            }
        }

        /// <summary>
        /// Same counting as for panels, but plates carry no stiffener collection, so only geometry
        /// is counted.
        /// </summary>
        private static void ProgressCountUnBoundedGeometry(Plate plate, List<RefPlane> countedRefPlanes,
            List<OcxItemPtr> countedRefSurfaces, ref int counter)
        {
            foreach (var refPlane in plate.UnboundedGeometry.RefPlane)
            {
                if (!countedRefPlanes.Exists(x => x.GuidRef.AreValidAndEqual(refPlane.GuidRef)))
                {
                    counter++;
                    countedRefPlanes.Add(refPlane);
                    ImportOptions.PreCountSurface += 1; // referred plane geometry
                }
            }
            if (plate.UnboundedGeometry.SurfaceRef != null && !countedRefSurfaces.Exists(x => x.IsEqual(plate.UnboundedGeometry.SurfaceRef)))
            {
                counter++;
                countedRefSurfaces.Add(plate.UnboundedGeometry.SurfaceRef);
                ImportOptions.PreCountSurface += 1; // referred surface geometry
            }
            counter += plate.UnboundedGeometry.Cone3D.Count;
            counter += plate.UnboundedGeometry.Cylinder3D.Count;
            counter += plate.UnboundedGeometry.ExtrudedSurface.Count;
            counter += plate.UnboundedGeometry.NurbsSurface.Count;
            counter += plate.UnboundedGeometry.Plane3D.Count;
            counter += plate.UnboundedGeometry.Sphere3D.Count;
            ImportOptions.PreCountSurface += plate.UnboundedGeometry.Cone3D.Count;
            ImportOptions.PreCountSurface += plate.UnboundedGeometry.Cylinder3D.Count;
            ImportOptions.PreCountSurface += plate.UnboundedGeometry.ExtrudedSurface.Count;
            ImportOptions.PreCountSurface += plate.UnboundedGeometry.NurbsSurface.Count;
            ImportOptions.PreCountSurface += plate.UnboundedGeometry.Plane3D.Count;
            ImportOptions.PreCountSurface += plate.UnboundedGeometry.Sphere3D.Count;
        }

        private static bool IsNotIncluded(ExternalReference reference)
        {
            // True when the reference equals none of the included panels; with an empty inclusion
            // list it is always true.
            return ImportOptions.IncludedPanels.All(y => !reference.IsEqualTo(y));
        }

        /// <summary>
        /// Returns only limiting objects that point at panels; a panel without limits yields an
        /// empty sequence rather than null.
        /// </summary>
        private static IEnumerable<OcxItemPtr> GetOcxItemPtrLimits(PanelBase panel)
        {
            return panel?.LimitedBy?.LimitingObjects?
                       .Where(y => y.IsPanelRef())
                       .Select(y => y.OcxItemPtr)
                   ?? new List<OcxItemPtr>();
        }

        /// <summary>
        /// Wraps a conversion stage so its exception is logged under the delegate's method name
        /// instead of ending the whole conversion.
        /// </summary>
        private void RunAndHandleExceptions(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                OcxLogger.LogError($"Critical error: method {action.Method.Name} failed with exception ", ex);
            }
        }

        /// <summary>
        /// Ship data and the global coordinate system always run first; compartments, structural
        /// conversion and general data follow, depending on the filters. Compartments come before
        /// ConvertVessel, which is why ConvertCompartments leaves geometry building to
        /// ConvertVessel when the structural model is included.
        /// </summary>
        private List<Action> GetConvertActions()
        {
            var actions = new List<Action>
            {
                () => ShipDataConverter.Convert(),
                () => this.CoordinateSystemConverter.ConvertGlobalCoordinateSystem()
            };

            if (FilteringHelper.IncludeCompartments)
            {
                actions.Add(ConvertCompartments);
            }

            if (ImportOptions.IncludeStructuralModel)
            {
                actions.Add(ConvertVessel);
                // Must follow ConvertVessel, which fills PanelConverters and builds geometry.
                actions.Add(ConvertPlatesCutoutsAndStiffeners);
            }

            // Connection configurations, penetrations, girders/bulkheads and general ship data are
            // added only for a full import, not when a panel subset is selected.
            if (FilteringHelper.IncludeEndConsSlotsAndGenData && !ImportOptions.IncludedPanels.Any())
            {
                actions.AddRange(new List<Action>
                {
                    () => ShipDataConverter.ConvertConnectionConfigurations(),
                    () => ShipDataConverter.ConvertPenetrations(),
                    () => ShipDataConverter.ConvertGirdersAndBulkheads(),
                    () => ShipDataConverter.ConvertGeneralShipData()
                });
            }

            return actions;
        }
        
        private void ConvertVessel()
        {
            // ConvertVesselGeometry is handed to the base conversion helper together with the
            // vessel; geometry is built afterwards so the new concepts get their surfaces.
            ConvertBase<Vessel>(ConvertVesselGeometry, Vessel);
            try
            {
                // A failure here is logged and reported to import diagnostics, and the next action
                // still runs.
                BuildModelGeometry();
            }
            catch (Exception ex)
            {
                LogError("Error during building of imported geometry. Original exception: ", ex);
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.UnhandledOcxError, ex, Model);
            }
        }

        private void ConvertPlatesCutoutsAndStiffeners()
        {
            // first we need to create plates otherwise cutout and stiffener conversion will fail
            Model.BuildTopology(new BuildTopologyOptions { DeleteFailingObjects = false });
            foreach (var panelConverter in PanelConverters)
            {
                panelConverter.ConvertPlatesCutoutsAndStiffeners();
            }

            // not necessary but good to convert vessel level stiffeners to same place as panel stiffeners
            BracketsConverter?.ConvertStiffeners();

            // then after stiffener we need to create proper topology
            Model.BuildTopology(new BuildTopologyOptions
            {
                DeleteFailingObjects = false,
                RemoveReferencesToLooseSeams = true,
                UseGeometricalFaceToPlateMapping = true
            });

            // Watertightness is updated last, once the final topology is in place.
            Model.UpdateWatertight();
        }

        private void BuildModelGeometry()
        {
            // Geometry is built through the concrete GeometryAsyncService type, and the change
            // notification is raised afterwards.
            var options = new BuildGeometryOptions(true, true);
            Model.BuildAllGeometry(GeometryService as GALDALOR.Commons.SurfaceGeometry.Services.GeometryAsyncService, options);
            Model.OnGeometryChanged();
        }

        /// <summary>
        /// Order matters: the hierarchy is imposed and unparented plates are wrapped as panels
        /// before panels are converted, so those plates go through the normal panel path. Reference
        /// surfaces are flagged only after all surfaces exist.
        /// </summary>
        private void ConvertVesselGeometry(Vessel vessel)
        {
            var designViewHelper = new DesignViewHelper(vessel, OcxLogger);
            designViewHelper.ImposeHierarchy();
            ConvertUnparentedPlatesToPanelConcepts(vessel);
            // Lug plates are removed before conversion, so they never get panel converters.
            LugPlatesHandler.FilterOutLugPlates(Vessel);
            
            if (vessel.Panels != null)
            {
                Model.CreateStructuralObject(vessel.Name);
                var preconvertedPanels = ConvertPanels(vessel);
                PanelConverters.AddRange(preconvertedPanels);
            }

            // Vessel-level stiffeners are only reported, not converted.
            ValidateNoStiffenersAtVesselLevelExist(vessel);

            // Vessel-level brackets and pillars are skipped when a panel subset is selected,
            // matching the progress counting.
            if (ImportOptions.IncludedPanels == null || !ImportOptions.IncludedPanels.Any())
            {
                ConvertBracketsAtVesselLevel(vessel);
                ConvertPillarsAtVesselLevel(vessel);
            }
            
            SetReferenceSurfaces();
        }

        /// <summary>
        /// Works in two passes: panels with explicit geometry are preconverted first, then panels
        /// that reference a surface, which may resolve it through the converters already created.
        /// Only after all preconversions does each converter run Convert. A panel whose
        /// preconversion throws is logged and left out; panels with no unbounded geometry are in
        /// neither group and are skipped.
        /// </summary>
        private IEnumerable<PanelConverter> ConvertPanels(Vessel vessel)
        {
            var panelConverters = new List<PanelConverter>();

            var panelsWithExplicitUnboundedGeometry = GetPanelsWithExplicitUnboundedGeometry(vessel);
            foreach (var panel in panelsWithExplicitUnboundedGeometry)
            {
                try
                {
                    panelConverters.Add(PreconvertPanelWithExplicitUnboundedGeometry(panel));
                }
                catch (Exception e)
                {
                    PanelConversionErrorMessage(panel, e);
                }
            }

            var panelsWithReferencedUnboundedGeometry = GetPanelsWithReferencedUnboundedGeometry(vessel);
            foreach (var panel in panelsWithReferencedUnboundedGeometry)
            {
                try
                {
                    // A new provider is created for each referenced panel, built from the vessel's
                    // reference surfaces.
                    var referencedSurfaceProvider = new ReferencedSurfaceProvider(Vessel.ReferenceSurfaces, DexConverterFactory, Model);
                    panelConverters.Add(PreconvertPanelWithReferencedUnboundedGeometry(panel, referencedSurfaceProvider, panelConverters));
                }
                catch (Exception e)
                {
                    PanelConversionErrorMessage(panel, e);
                }
            }

            // Full conversion runs only after every panel is preconverted, so cross-panel
            // references can resolve.
            foreach (var panelConverter in panelConverters)
            {
                panelConverter.Convert();
            }

            return panelConverters;
        }

        /// <summary>
        /// Panels whose unbounded geometry points at a shared reference surface.
        /// </summary>
        private static IEnumerable<Panel> GetPanelsWithReferencedUnboundedGeometry(Vessel vessel) 
            => vessel.Panels.Where(x => x?.UnboundedGeometry?.SurfaceRef != null);

        /// <summary>
        /// Panels that carry their geometry inline; this set and the referenced set do not overlap.
        /// </summary>
        private static IEnumerable<Panel> GetPanelsWithExplicitUnboundedGeometry(Vessel vessel) 
            => vessel.Panels.Where(x => x?.UnboundedGeometry != null && x.UnboundedGeometry.SurfaceRef == null);

        private PanelConverter PreconvertPanelWithReferencedUnboundedGeometry(PanelBase panel,
            ReferencedSurfaceProvider referencedSurfaceProvider, IEnumerable<PanelConverter> panelConverters)
        {
            SurfaceConceptBase surface;
            try
            {
                surface = referencedSurfaceProvider.GetSurface(panel, panelConverters);
            }
            catch (Exception ex)
            {
                LogError($"Error during retrieving referencedSurface of panel: {panel.EntityObjectInfo()}", ex);
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.UnhandledOcxError, ex, Model);
                // Rethrown after logging so ConvertPanels drops this panel instead of creating a
                // converter without a surface.
                throw;
            }
            var panelConverter = DexConverterFactory.Create<PanelConverter>(panel, surface);
            panelConverter.PreConvert();
            return panelConverter;
        }

        private PanelConverter PreconvertPanelWithExplicitUnboundedGeometry(Panel panel)
        {
            var panelConverter = DexConverterFactory.Create<PanelConverter>(panel);
            panelConverter.PreConvert();
            return panelConverter;
        }

        private void PanelConversionErrorMessage(EntityBase panel, Exception e)
        {
            LogError($@"Error during conversion of panel {panel.EntityObjectInfo()}:", e);
        }

        /// <summary>
        /// Wraps each plate that has no parent panel in a new parent panel and appends it to the
        /// vessel's panels, creating the list if needed; an absent or empty plate list leaves the
        /// vessel unchanged.
        /// </summary>
        private static void ConvertUnparentedPlatesToPanelConcepts(Vessel vessel)
        {
            var plates = vessel.Plates;
            if (plates == null || !plates.Any())
            {
                return;
            }

            vessel.Panels ??= new List<Panel>();
            vessel.Panels.AddRange(plates.Select(x => x.CreateParentPanel()));
        }

        /// <summary>
        /// Builds a compartment concept for each OCX compartment and copies volume, centre of
        /// gravity, name and a type derived from purpose and cargo kinds. Each compartment face
        /// becomes a temporary panel whose surface is added as a room limit. All faces' surfaces
        /// are created before any of that compartment's converters run Convert.
        /// </summary>
        private void ConvertCompartments()
        {
            var compartments = Vessel?.Arrangement?.Compartment.ToArray();
            if (compartments == null || !compartments.Any())
                return;

            Model.CreateImportedCompartmentsPart();

            foreach (var compartment in compartments)
            {
                var compartmentConcept = Model.ImportedCompartmentsPart.CreateCompartmentConcept(compartment.Name);
                GeometryPart compartmentGeometryPart = Model.GetCompartmentGeometryPart();
                compartmentConcept.Compartment = new GALDALOR.Commons.SurfaceGeometry.Compartment(compartmentGeometryPart);
                compartmentConcept.Compartment.Simplified = false;
                compartmentConcept.Compartment.Volume = compartment.CompartmentProperties.Volume.NumericValue;
                compartmentConcept.Compartment.CgX = compartment.CompartmentProperties.CenterOfGravityInMeters.X;
                compartmentConcept.Compartment.CgY = compartment.CompartmentProperties.CenterOfGravityInMeters.Y;
                compartmentConcept.Compartment.CgZ = compartment.CompartmentProperties.CenterOfGravityInMeters.Z;
                compartmentConcept.Compartment.ImportedName = compartment.Name;
                compartmentConcept.Compartment.ImportedType = CSRCompartmentTypeHelper.ConvertFromPurpose(
                                                                    compartment.CompartmentPurpose, 
                                                                    compartment.BulkCargo, 
                                                                    compartment.LiquidCargo, 
                                                                    compartment.UnitCargo);
                // -1 is stored as the hold number for every imported compartment.
                compartmentConcept.Compartment.ImportedHoldNo = -1;

                var panelsCount = 0;
                var panelConverters = new List<PanelConverter>();

                // One provider per compartment, shared by all of its faces.
                var referencedSurfaceProvider = new ReferencedSurfaceProvider(this.Vessel.ReferenceSurfaces, DexConverterFactory, Model);
                SetExternalReference(compartment, compartmentConcept);
                
                foreach (var compartmentFace in compartment.CompartmentFace)
                {
                    var panel = ConvertCompartmentFaceToPanelConcept(compartmentFace);
                    PanelConverter panelConverter = null;
                    
                    // Faces pointing at a reference surface get it resolved first; all others use
                    // their own geometry. Both kinds are placed in the imported compartments part
                    // instead of the structural part.
                    if (panel?.UnboundedGeometry?.HasReferenceSurface() == true)
                    {
                        var surface = referencedSurfaceProvider.GetSurface(panel, panelConverters);
                        panelConverter = DexConverterFactory.Create<PanelConverter>(panel, surface, Model.ImportedCompartmentsPart);
                    }
                    else
                    {
                        panelConverter = DexConverterFactory.Create<PanelConverter>(panel, Model.ImportedCompartmentsPart);
                    }

                    panelConverters.Add(panelConverter);
                    // False keeps the surface from being added to a compartment at this point; it
                    // is linked through the room limit below instead.
                    var addPanelToCompartment = false;
                    var compartmentSurface = panelConverter.ConvertPanelSurface(addPanelToCompartment);

                    compartmentConcept.RoomLimits.Add(new SurfaceLimitConcept()
                    { 
                        Surface = compartmentSurface 
                    });

                    panelsCount++;
                }

                foreach (var panelConverter in panelConverters)
                {
                    panelConverter.Convert();
                }
            }
            
            // When the structural model is also imported, geometry is built later by
            // ConvertVessel, so it is not built twice.
            if (ImportOptions.IncludeStructuralModel)
            {
                return;
            }

            try
            {
                BuildModelGeometry();
            }
            catch (Exception ex)
            {
                LogError("Error during building of imported geometry. Original exception: ", ex);
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.UnhandledOcxError, ex, Model);
            }
        }

        /// <summary>
        /// Builds a panel from a compartment face so it can use the panel converter: the boundary
        /// curves become both free-edge limits and the outer contour. The function type is fixed to
        /// flatOther and the tightness to gas-tight.
        /// </summary>
        private static Panel ConvertCompartmentFaceToPanelConcept(CompartmentFace compartmentFace)
        {
            string id = "Compartment face: ";
            // A new GUID is the default; GetCompositeSurfaceIdAndGuid receives it by reference and
            // may replace it, and also supplies the id text.
            var guid = Guid.NewGuid().ToString();
            id += compartmentFace.GetCompositeSurfaceIdAndGuid(ref guid);
            var faceAsPanelObject = new Panel
            {
                Id = id,
                GuidRef = guid,
                Name = $"Panel As {id}",
                UnboundedGeometry = compartmentFace.Surface,
                LimitedBy = new LimitedBy 
                { 
                    LimitingObjects = compartmentFace.FaceBoundaryCurve.Select(x => 
                        new LimitingObject
                        { 
                            FreeEdgeCurve3D = x,
                            ItemType = EnumLimitingObjectType.FreeEdgeCurve3D 
                        }).ToList()
                },
                FunctionType = new FunctionType
                {
                    EnumValue = FunctionTypeEnum.flatOther
                },
                OuterContour = compartmentFace.FaceBoundaryCurve,
                Tightness = new Tightness 
                {
                    EnumValue = TightnessType.eGasTight
                }
            };

            return faceAsPanelObject;
        }

        /// <summary>
        /// Raises a log warning and a diagnostics entry for each vessel-level stiffener; nothing
        /// stops the import.
        /// </summary>
        private void ValidateNoStiffenersAtVesselLevelExist(Vessel vessel)
        {
            var stiffeners = vessel.Stiffeners;
            if (stiffeners == null || !stiffeners.Any())
            {
                return;            
            }

            foreach (var stiffener in stiffeners)
            {
                LogWarning($"Stiffener defined at vessel level that has not been assigned to any panel is detected ({stiffener.EntityObjectInfo()}).");
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.StiffenerOutOfPanel, Model, stiffener, "Stiffener defined at vessel level that has not been assigned to any panel");
            }
        }

        /// <summary>
        /// Converts vessel-level brackets and keeps the converter so its stiffeners can be
        /// converted later with panel stiffeners in ConvertPlatesCutoutsAndStiffeners.
        /// </summary>
        private void ConvertBracketsAtVesselLevel(Vessel vessel)
        {
            var bracketsConverter = DexConverterFactory.Create<BracketConverter>(vessel.Brackets);
            bracketsConverter.Convert(false);
            BracketsConverter = bracketsConverter;
        }

        /// <summary>
        /// A pillar failure is logged and reported without affecting the surrounding vessel
        /// conversion.
        /// </summary>
        private void ConvertPillarsAtVesselLevel(Vessel vessel)
        {
            try
            {
                var pillarsConverter = DexConverterFactory.Create<PillarsConverter>(vessel.Pillars);
                pillarsConverter.Convert();
            }
            catch (Exception ex)
            {
                OcxLogger.LogError(string.Format("Error during conversion of pillars. Exception: {0}", ex));
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.PillarConversionError, Model, "Error during conversion of pillars");
            }
        }

        /// <summary>
        /// Flags surfaces that serve only as limits so they are treated as reference surfaces
        /// instead of structural ones.
        /// </summary>
        private void SetReferenceSurfaces()
        {
            var allSurfaces = Model.GetDescendantsOfTypeSurface();
            foreach (var surface in allSurfaces)
            {
                if (CanSurfaceBeReferenceSurface(surface))
                {
                    surface.IsReferenceSurface = true;
                }
            }
        }

        /// <summary>
        /// A surface qualifies when every referrer is a limit concept, it has no scantlings panel
        /// and it is not a surface object concept; a surface with no referrers passes the first
        /// test, because All is true for an empty sequence.
        /// </summary>
        private static bool CanSurfaceBeReferenceSurface(SurfaceConceptBase surface)
        {
            return surface.GetReferrers().All(r => r is SurfaceLimitConcept) &&
                   surface.ScantlingsPanel == null &&
                   !(surface is SurfaceObjectConcept);
        }

        private void LogEndOfConversionMessage()
        {
            OcxLogger.LogInfo("End of " + GetConversionLogMessage(), true, true);
        }

        private void LogStartingConversionMessage()
        {
            OcxLogger.LogInfo("Starting " + GetConversionLogMessage(), true, true);
        }

        /// <summary>
        /// Shared by the start and end log messages so both name the same vessel.
        /// </summary>
        private string GetConversionLogMessage()
        {
            return "conversion of OCX concepts to Nauticus Hull concepts for " +
                   $"Vessel: {Vessel.EntityObjectInfo()}";
        }
    }
}
