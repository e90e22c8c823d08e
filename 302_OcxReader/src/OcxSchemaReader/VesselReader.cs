/*
 * Reads the schema vessel and document container into one OcxConceptModel.Vessel. The constructor
 * creates every child reader from the factory and gives one shared UniqueNameProvider to the
 * panel, plate, bracket, stiffener, pillar and edge reinforcement readers, so names stay unique
 * across all six kinds rather than within each. Read must receive the logger and filtering helper
 * first, because the logging helpers and filtered read methods use them. It then builds the
 * vessel, applies attributes, enforces a minimum distance tolerance and logs the end.
 * SupportedVersion, ReadPanels and ReadPlates are virtual so a subclass can replace them.
 */
using System.Collections.Generic;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader.ShipDataReaders;
using OcxReader.OcxSchemaReader.Tools;
using OcxReader.Tools;

namespace OcxReader.OcxSchemaReader
{
    public class VesselReader : OcxSchemaReaderBase
    {
        private readonly CoordinateSystemReader _coordinateSystemReader;
        private readonly BarSectionsReader _barSectionsReader;
        private readonly DesignViewReader _designViewReader;
        private readonly PanelReader _panelReader;
        private readonly BracketReader _bracketReader;
        private readonly StiffenerReader _stiffenerReader;
        private readonly PlatesReader _platesReader;
        private readonly MaterialReader _materialReader;
        private readonly QuantityReader _quantityReader;
        private readonly ArrangementReader _arrangementReader;
        private readonly ReferenceSurfacesReader _referenceSurfacesReader;
        private readonly ClassificationDataReader _classificationDataReader;
        private readonly BuilderInformationReader _builderInformationReader;
        private readonly TonnageDataReader _tonnageDataReader;
        private readonly StatutoryDataReader _statutoryDataReader;
        private readonly ShipDesignationReader _shipDesignationReader;
        private readonly PillarReader _pillarReader;
        private readonly EdgeReinforcementReader _facePlateReader;
        private readonly DocumentHeaderReader _headerReader;

        /// <summary>
        /// This is compared as an exact string with the version in the document. Any difference,
        /// even in formatting, only produces a warning, and reading continues.
        /// </summary>
        public const string SupportedOcxSchemaVersion = "2.8.6";

        /// <summary>
        /// The schema version this reader reads; a reader of another version gives its own.
        /// </summary>
        protected virtual string SupportedVersion => SupportedOcxSchemaVersion;

        /// <summary>
        /// This is the floor for the vessel distance tolerance, in meters.
        /// ValidateDistanceTolerance raises any lower value to it.
        /// </summary>
        private readonly double _minimalDistanceToleranceInMeter = 0.0001;

        public VesselReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _coordinateSystemReader = ReaderFactory.Create<CoordinateSystemReader>();
            _barSectionsReader = ReaderFactory.Create<BarSectionsReader>();
            _designViewReader = ReaderFactory.Create<DesignViewReader>();

            _panelReader = ReaderFactory.Create<PanelReader>();
            _bracketReader = ReaderFactory.Create<BracketReader>();
            _stiffenerReader = ReaderFactory.Create<StiffenerReader>();
            _platesReader = ReaderFactory.Create<PlatesReader>();

            _materialReader = ReaderFactory.Create<MaterialReader>();

            _quantityReader = ReaderFactory.Create<QuantityReader>();

            _arrangementReader = ReaderFactory.Create<ArrangementReader>();

            _referenceSurfacesReader = ReaderFactory.Create<ReferenceSurfacesReader>();

            _classificationDataReader = ReaderFactory.Create<ClassificationDataReader>();
            _builderInformationReader = ReaderFactory.Create<BuilderInformationReader>();
            _tonnageDataReader = ReaderFactory.Create<TonnageDataReader>();
            _statutoryDataReader = ReaderFactory.Create<StatutoryDataReader>();
            _shipDesignationReader = ReaderFactory.Create<ShipDesignationReader>();

            _pillarReader = ReaderFactory.Create<PillarReader>();

            _headerReader = ReaderFactory.Create<DocumentHeaderReader>();

            _facePlateReader = ReaderFactory.Create<EdgeReinforcementReader>();

            var uniqueNameProvider = new UniqueNameProvider();

            // inject uniqueNameProvider to panelReader, platesReader, bracketReader, pillarReader, stiffenerReader, and facePlateReader
            new List<OcxSchemaReaderBase>
            {
                    _panelReader,
                    _platesReader,
                    _bracketReader,
                    _stiffenerReader,
                    _pillarReader,
                    _facePlateReader
            }.ForEach(x => x.InjectUniqueNameProvider(uniqueNameProvider));
        }

        /// <summary>
        /// The logger and filtering helper are assigned before PrintInitInfo and the read helpers
        /// run, since both use them, and calling Read again replaces them. The object initializer
        /// evaluates its members in order, so the child readers run in the listed sequence.
        /// </summary>
        public OcxConceptModel.Vessel Read(IOcxLogger ocxLogger, IFiltering filteringHelper)
        {
            OcxLogger = ocxLogger;
            Filtering = filteringHelper;
            PrintInitInfo();

            var ocxVessel = DexDocumentContainer.Vessel;
            PrintInitReadingInfo(ocxVessel);

            // GlobalCoordinateSystem gets a unitary system from CoordinateSystemProvider as
            // ReadFirstItem's third argument, while both tolerances get 0d. Arrangement is left
            // null, not read, when Filtering excludes compartments, whereas excluded panels,
            // plates, stiffeners and brackets become empty lists. Pillars and the material
            // catalogue are read regardless of filtering. SchemaVersion becomes an empty string
            // when the container or its OcxSchemaVersion is null.
            var vessel = new OcxConceptModel.Vessel
            {
                GlobalCoordinateSystem = this.ReadFirstItem(ocxVessel.CoordinateSystem, _coordinateSystemReader.ReadAction,
                    CoordinateSystemProvider.GetUnitary()),

                BarSections = _barSectionsReader.Read(),

                DesignView = _designViewReader.Read(DexDocumentContainer.DesignView),

                Panels = ReadPanels(ocxVessel),

                Brackets = ReadBrackets(ocxVessel),

                Pillars = this.ReadCollection(ocxVessel.Pillar, _pillarReader.ReadAction),

                Stiffeners = ReadStiffeners(ocxVessel),

                Plates = ReadPlates(ocxVessel),

                MaterialCatalogue = this.ReadCollection(DexDocumentContainer.MaterialCatalogue, _materialReader.ReadAction),

                DistanceToleranceInMeter = this.ReadFirstItem(ocxVessel.DistanceTolerance,
                    _quantityReader.ReadLengthInMetersAction, 0d),

                AngleToleranceInRad = this.ReadFirstItem(ocxVessel.AngleTolerance, _quantityReader.ReadAngleInRadAction,
                    0d),

                Arrangement = Filtering.IncludeCompartments
                    ? this.ReadFirstItem(ocxVessel.Arrangement, _arrangementReader.ReadAction, null)
                    : null,

                ReferenceSurfaces = this.ReadFirstItem(ocxVessel.ReferenceSurfaces, _referenceSurfacesReader.ReadAction,
                    null),

                ClassificationData = this.ReadFirstItem(ocxVessel.ClassificationData, _classificationDataReader.ReadAction, null),

                BuilderInformation = this.ReadFirstItem(ocxVessel.BuilderInformation, _builderInformationReader.ReadAction, null),

                TonnageData = this.ReadFirstItem(ocxVessel.TonnageData, _tonnageDataReader.ReadAction, null),

                StatutoryData = this.ReadFirstItem(ocxVessel.StatutoryData, _statutoryDataReader.ReadAction, null),

                ShipDesignation = this.ReadFirstItem(ocxVessel.ShipDesignation, _shipDesignationReader.ReadAction, null),

                Header = this.InvokeAndHandleExceptions(_headerReader.Read, DexDocumentContainer.Header),

                SchemaVersion = this.InvokeAndHandleExceptions(x => x?.OcxSchemaVersion ?? string.Empty, DexDocumentContainer)
            };

            // This runs after the initializer because it needs the built vessel as its target.
            ReadAttributes(DexDocumentContainer.Vessel, vessel);

            // This must follow the initializer so it sees the value read above. A tolerance of 0 m
            // or 0.00005 m is raised to 0.0001 m with a warning, while 0.001 m is kept.
            ValidateDistanceTolerance(vessel);

            PrintEndReadingInfo(ocxVessel);

            return vessel;
        }

        /// <summary>
        /// Returns an empty list, not null, when the structural model is excluded, so Panels can be
        /// enumerated without a null check.
        /// </summary>
        protected virtual List<OcxConceptModel.Panel> ReadPanels(Vessel_T ocxVessel)
        {
            return Filtering.IncludeStructuralModel ? this.ReadCollection(ocxVessel.Panel, _panelReader.ReadAction) : new List<OcxConceptModel.Panel>();
        }

        /// <summary>
        /// Plates pass through FilterPlatesByFunctionType before reading and use ReadPlateAction
        /// rather than ReadAction. Excluded plates give an empty list.
        /// </summary>
        protected virtual List<OcxConceptModel.Plate> ReadPlates(Vessel_T ocxVessel)
        {
            return Filtering.IncludePlates ? this.ReadCollection(FilterPlatesByFunctionType(ocxVessel.Plate), _platesReader.ReadPlateAction) : new List<OcxConceptModel.Plate>();
        }

        /// <summary>
        /// Follows the same pattern as ReadPlates: stiffeners are filtered by function type first,
        /// and the result is an empty list when stiffeners are excluded.
        /// </summary>
        private List<OcxConceptModel.Stiffener> ReadStiffeners(Vessel_T ocxVessel)
        {
            return Filtering.IncludeStiffeners ? this.ReadCollection(FilterStiffenersByFunctionType(ocxVessel.Stiffener), _stiffenerReader.ReadAction) : new List<OcxConceptModel.Stiffener>();
        }

        /// <summary>
        /// Brackets have no function-type filter, so only the IncludeBrackets flag decides whether
        /// they are read.
        /// </summary>
        private List<OcxConceptModel.Bracket> ReadBrackets(Vessel_T ocxVessel)
        {
            return Filtering.IncludeBrackets ? this.ReadCollection(ocxVessel.Bracket, _bracketReader.ReadAction) : new List<OcxConceptModel.Bracket>();
        }

        /// <summary>
        /// The comparison is a strict less-than, so exactly 0.0001 m is kept without a warning. The
        /// raised value is written back to the vessel in place.
        /// </summary>
        private void ValidateDistanceTolerance(OcxConceptModel.Vessel vessel)
        {
            if (vessel.DistanceToleranceInMeter < _minimalDistanceToleranceInMeter)
            {
                OcxLogger.LogWarning($"DistanceTolerance defined ({vessel.DistanceToleranceInMeter} m) " +
                                       $"is too low. Setting DistanceTolerance to {_minimalDistanceToleranceInMeter} m.");
                vessel.DistanceToleranceInMeter = _minimalDistanceToleranceInMeter;
            }
        }

        private void PrintInitInfo()
        {
            OcxLogger.LogInfo($"Starting import of OCX model. Supported OCX schema version is {SupportedVersion}");
            var schemaVersion = DexDocumentContainer.OcxSchemaVersion;
            if (schemaVersion != SupportedVersion)
            {
                OcxLogger.LogWarning($"OCX schema version defined in the model ({schemaVersion}) differs from " +
                                       $"the version the import supports ({SupportedVersion}).");
            }
        }

        private void PrintInitReadingInfo(IdBase_T vessel)
        {
            OcxLogger.LogInfo("Starting " + ReadingLogMessageSuffix(vessel));
        }

        private void PrintEndReadingInfo(IdBase_T vessel)
        {
            OcxLogger.LogInfo("End of " + ReadingLogMessageSuffix(vessel));
        }

        /// <summary>
        /// The start and end messages share this text so both name the same id. A vessel without an
        /// id attribute shows an empty id.
        /// </summary>
        private static string ReadingLogMessageSuffix(IdBase_T vessel)
        {
            return $"reading OCX xml data to OCX concept model for vessel id = {(vessel.id.Exists() ? vessel.id.Value : string.Empty)}.";
        }
    }
}
