/*
 * Collects the warnings and errors raised during an import, turns each into a diagnosis item held
 * in a concurrent bag, and at the end writes them as per-category HDF5 tables, each with a
 * metadata table describing its columns. AddImportWarning and AddImportWarningsFromMeshing only
 * fill the bag. CreateImportDiagnosticsDataSets adds count summaries, builds one
 * ImportWarningTable for every value of both category enums, routes each item's records into
 * tables with duplicates dropped, and empties the bag. It then writes the data and metadata
 * tables, level 1 before level 2. SetVersion, ConceptMap and the results path must be set before
 * the code that reads them runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Diagnostics;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Model.MetaData;


namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    /// <summary>
    /// Diagnostics result for one import. Warnings enter through the two Add methods and wait in
    /// _importDiagnosisItems until CreateImportDiagnosticsDataSets moves them into
    /// ListOfWarningTables and ListOfLevel2WarningTables and writes those out. Both dictionaries
    /// are public but are cleared and rebuilt on every create call, so entries placed in them
    /// beforehand are discarded. HasImportDiagnostics and HasAnyWarningsOrErrors read this same
    /// state, so their answers change once the create call has run.
    /// </summary>
    public class ImportDiagnosis : ImportDiagnosticsResult
    {
        /// <summary>
        /// Selects which import summaries CalculateDiagnosticsSummary adds. OcxImportDiagnosis
        /// reads the pre- and post-import counters from ImportOptions. ResourceImportDiagnosis
        /// counts the faces of each surface of the part concept. Any other value adds no statistics
        /// rows, only the error-count summaries that every run computes from the bag.
        /// </summary>
        public EnumImportDiganosisCategory Category { get; set; }

        /// <summary>
        /// Holds the Version that was loaded.
        /// </summary>
        public static double Version { get; set; }
        /// <summary>
        /// Sets a static property, so the value is shared by every ImportDiagnosis instance in the
        /// process and the most recent call wins. DiagnosisItemFromWarning passes the current
        /// Version into each OuterContourFallbackDiagnosisItem when a LimitFallBackWarning is
        /// added. SetVersion must therefore run before those warnings arrive for them to carry the
        /// intended value.
        /// </summary>
        public override void SetVersion(double version)
        {
            // Only the static value changes. Items already in the bag keep the version they were
            // built with, because the double is passed by value when the item is created.
            Version = version;
        }

        /// <summary>
        /// The Bag that holds the DiagnosisItems.
        /// </summary>
        private readonly ConcurrentBag<IImportDiagnosisItem> _importDiagnosisItems = new ConcurrentBag<IImportDiagnosisItem>();

        /// <summary>
        /// Dictionary that holds ImportWarningTables per category sorted be category
        /// </summary>
        public readonly Dictionary<EnumImportWarningCategory, ImportWarningTable> ListOfWarningTables = new Dictionary<EnumImportWarningCategory, ImportWarningTable>();

        /// <summary>
        /// Dictionary that holds ImportWarningTables per Level 2 category sorted be category
        /// </summary>
        public readonly Dictionary<EnumImportWarningCategoryLevel2, ImportWarningTable> ListOfLevel2WarningTables = new Dictionary<EnumImportWarningCategoryLevel2, ImportWarningTable>();

        /// <summary>
        /// Contains info about ConceptMap
        /// </summary>
        public ConceptMap ConceptMap { get; set; }

        /// <summary>
        /// Contains the ResultsStorage informatiom.
        /// </summary>
        public IResultsStorage Results { get; set; }


        #region Help Classes
        /// <summary>
        /// Contains Info about the ImportWarningTable that will be stored in ImportResults.H5F.
        /// </summary>
        public class ImportWarningTable
        {
            //string "KEYS" defining datasets
            internal string HDF5ResultsPathContext { get; }
            /// <summary>
            /// Folder prefix inside the results file. For the data table,
            /// CreateImportDiagnosticsDataSets appends ConceptMap.CrossSectionName to it; the
            /// metadata writers append MetaDataTables instead. Several categories share a prefix.
            /// PlateWarningsSummary, PlateWarning and PlateError all use PlateWarnings/, so with a
            /// cross-section name CS1 their three data tables sit side by side under
            /// PlateWarnings/CS1.
            /// </summary>
            public string HDF5ResultsPathTemplate { get; }
            /// <summary>
            /// Context key under which the record array is stored before a write. The writer is
            /// given this key, not the array. HDF5ResultsPathContext plays the same role for the
            /// group path. Each table is written with a fresh context, so these keys only need to
            /// agree between this class and the writer call that reads them.
            /// </summary>
            internal string HDF5ResultsArrayContext { get; }
            /// <summary>
            /// Dataset name of the data table within its group, for example PlateErrorsTable under
            /// PlateWarnings/ plus the cross-section name.
            /// </summary>
            public string HD5FTableName { get; }
            /// <summary>
            /// Name of the metadata dataset that AddMetaDataTables or AddMetaDataTablesLevel2
            /// writes under the prefix plus MetaDataTables, for example metaPlateErrors under
            /// PlateWarnings/MetaDataTables.
            /// </summary>
            public string MetaDataSetName { get; }

            /// <summary>
            /// Rows to be written for this category. It is filled only by
            /// DoDiagnosisConceptMappingAddToTables, after CanAddToTable has rejected nulls and
            /// duplicates. It is a plain List, filled by a sequential loop, and it is passed to the
            /// writer as an array copied with ToArray.
            /// </summary>
            internal List<IImportWarningRecord> TableForHDF5 { get; } = new List<IImportWarningRecord>();

            /// <summary>
            /// Constructor for the importWarningTables
            /// Sets the Path, single path, context path, array context and tablename
            /// </summary>
            /// <param name="category"></param>
            internal ImportWarningTable(EnumImportWarningCategory category)
            {
                // Assigns the five names for a category. CreateImportDiagnosticsDataSets builds a
                // table for every member of EnumImportWarningCategory, so each member needs a case
                // here. A member added to the enum without a case reaches the default throw, and
                // the whole dataset run fails before anything is written.
                switch (category)
                {
                    // Statistics tables hold CountSummary rows. HasAnyWarningsOrErrors excludes
                    // these two categories because their rows are object counts rather than
                    // problems.
                    case EnumImportWarningCategory.ImportOcxStatistics:
                        HDF5ResultsPathContext = "ImportOcxStatisticsPath";
                        HDF5ResultsPathTemplate = "ImportOcxStatistics/";
                        HDF5ResultsArrayContext = "ImportOcxStatisticsArray";
                        HD5FTableName = "ImportOcxStatisticsTable";
                        MetaDataSetName = "metaImportOcxStatistics";
                        break;
                    case EnumImportWarningCategory.ImportResourceStatistics:
                        HDF5ResultsPathContext = "ImportResourceStatisticsPath";
                        HDF5ResultsPathTemplate = "ImportResourceStatistics/";
                        HDF5ResultsArrayContext = "ImportResourceStatisticsArray";
                        HD5FTableName = "ImportResourceStatisticsTable";
                        MetaDataSetName = "metaImportResourceStatistics";
                        break;
                    // The converter summary shares the OcxConverterErrors/ prefix with every
                    // converter error and warning table below, so the count row and the detail
                    // rows end up in the same group.
                    case EnumImportWarningCategory.OcxConverterSummary:
                        HDF5ResultsPathContext = "OcxConverterSummaryPath";
                        HDF5ResultsPathTemplate = "OcxConverterErrors/";
                        HDF5ResultsArrayContext = "OcxConverterSummaryArray";
                        HD5FTableName = "OcxConverterSummaryTable";
                        MetaDataSetName = "metaOcxConverterSummary";
                        break;
                    // The converters' own categories: each its own table beside the converter errors, with their layout.
                    case EnumImportWarningCategory.SchemaVersionIncorrect:
                    case EnumImportWarningCategory.UnhandledOcxError:
                    case EnumImportWarningCategory.StiffenerOutOfPanel:
                    case EnumImportWarningCategory.PillarConversionError:
                    case EnumImportWarningCategory.Geo_InvalidLimitedByForPanel:
                    case EnumImportWarningCategory.PlatesConversion:
                    case EnumImportWarningCategory.StiffenersConversion:
                    case EnumImportWarningCategory.Geo_BoundingBoxForPanelCannotBeFound:
                    case EnumImportWarningCategory.Geo_LimitingByCurvedStiffenersIsNotSupportedForPanelsWithMultiplePlates:
                    case EnumImportWarningCategory.ModelInconsistency:
                    case EnumImportWarningCategory.PanelRegionConversion:
                        // These names are built by concatenating the enum member, which calls its
                        // ToString. For ModelInconsistency this gives
                        // ImportOcxModelInconsistencyPath, OcxModelInconsistencyArray,
                        // OcxModelInconsistencyTable and metaOcxModelInconsistency. Renaming one
                        // of these eleven enum members therefore renames its datasets in the file,
                        // and readers that look them up by name would have to change with it.
                        HDF5ResultsPathContext = "ImportOcx" + category + "Path";
                        HDF5ResultsPathTemplate = "OcxConverterErrors/";
                        HDF5ResultsArrayContext = "Ocx" + category + "Array";
                        HD5FTableName = "Ocx" + category + "Table";
                        MetaDataSetName = "metaOcx" + category;
                        break;
                    // The generic converter error and warning categories keep fixed names instead
                    // of the concatenated pattern. The resulting OcxConverterErrorsTable and
                    // OcxConverterWarningsTable sit in the same OcxConverterErrors/ folder as the
                    // eleven specific converter tables.
                    case EnumImportWarningCategory.OcxConverterError:
                        HDF5ResultsPathContext = "ImportOcxConverterErrorsPath";
                        HDF5ResultsPathTemplate = "OcxConverterErrors/";
                        HDF5ResultsArrayContext = "OcxConverterErrorsArray";
                        HD5FTableName = "OcxConverterErrorsTable";
                        MetaDataSetName = "metaOcxConverterErrors";
                        break;
                    case EnumImportWarningCategory.OcxConverterWarning:
                        HDF5ResultsPathContext = "ImportOcxConverterWarningsPath";
                        HDF5ResultsPathTemplate = "OcxConverterErrors/";
                        HDF5ResultsArrayContext = "OcxConverterWarningsArray";
                        HD5FTableName = "OcxConverterWarningsTable";
                        MetaDataSetName = "metaOcxConverterWarnings";
                        break;
                    // Vessel data summary, warnings and errors share VesselWarnings/. From here
                    // on, each group has a summary table plus its detail tables under one shared
                    // prefix: geometry, limits, panels, plates, stiffeners, edge reinforcements,
                    // brackets, cut-outs, pillars, end connections, graphics and compartments.
                    case EnumImportWarningCategory.VesselDataWarningsSummary:
                        HDF5ResultsPathContext = "VesselWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "VesselWarnings/";
                        HDF5ResultsArrayContext = "VesselWarningsSummaryArray";
                        HD5FTableName = "VesselWarningsSummaryTable";
                        MetaDataSetName = "metaVesselWarningsSummary";
                        break;
                    case EnumImportWarningCategory.VesselDataWarning:
                        HDF5ResultsPathContext = "VesselWarningsPath";
                        HDF5ResultsPathTemplate = "VesselWarnings/";
                        HDF5ResultsArrayContext = "VesselWarningsArray";
                        HD5FTableName = "VesselWarningsTable";
                        MetaDataSetName = "metaVesselWarnings";
                        break;
                    case EnumImportWarningCategory.VesselDataError:
                        HDF5ResultsPathContext = "VesselErrorsPath";
                        HDF5ResultsPathTemplate = "VesselWarnings/";
                        HDF5ResultsArrayContext = "VesselErrorsArray";
                        HD5FTableName = "VesselErrorsTable";
                        MetaDataSetName = "metaVesselErrors";
                        break;
                    // The geometry prefix collects the surface, edge loop and curve tables. These
                    // are the categories CalculateDiagnosticsSummary adds to countGeometryWarning,
                    // so the GeometryWarningsSummary count describes exactly the tables beside it.
                    case EnumImportWarningCategory.GeometryWarningsSummary:
                        HDF5ResultsPathContext = "GeometryWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "GeometryWarnings/";
                        HDF5ResultsArrayContext = "GeometryWarningsSummaryArray";
                        HD5FTableName = "GeometryWarningsSummaryTable";
                        MetaDataSetName = "metaGeometryWarningsSummary";
                        break;
                    case EnumImportWarningCategory.SurfaceWarning:
                        HDF5ResultsPathContext = "SurfaceWarningsPath";
                        HDF5ResultsPathTemplate = "GeometryWarnings/";
                        HDF5ResultsArrayContext = "SurfaceWarningsArray";
                        HD5FTableName = "SurfaceWarningsTable";
                        MetaDataSetName = "metaSurfaceWarnings";
                        break;
                    case EnumImportWarningCategory.EdgeLoopWarning:
                        HDF5ResultsPathContext = "EdgeLoopWarningsPath";
                        HDF5ResultsPathTemplate = "GeometryWarnings/";
                        HDF5ResultsArrayContext = "EdgeLoopWarningsArray";
                        HD5FTableName = "EdgeLoopWarningsTable";
                        MetaDataSetName = "metaEdgeLoopWarnings";
                        break;
                    case EnumImportWarningCategory.CurveWarning:
                        HDF5ResultsPathContext = "CurveWarningsPath";
                        HDF5ResultsPathTemplate = "GeometryWarnings/";
                        HDF5ResultsArrayContext = "CurveWarningsArray";
                        HD5FTableName = "CurveWarningsTable";
                        MetaDataSetName = "metaCurveWarnings";
                        break;
                    case EnumImportWarningCategory.SurfaceError:
                        HDF5ResultsPathContext = "SurfaceErrorsPath";
                        HDF5ResultsPathTemplate = "GeometryWarnings/";
                        HDF5ResultsArrayContext = "SurfaceErrorsArray";
                        HD5FTableName = "SurfaceErrorsTable";
                        MetaDataSetName = "metaSurfaceErrors";
                        break;
                    // SurfaceErrorTwoLevels has its own level-1 table here. The separate level-2
                    // surface error table is created by the other constructor under
                    // GeometryLevel2Warnings/.
                    case EnumImportWarningCategory.SurfaceErrorTwoLevels:
                        HDF5ResultsPathContext = "SurfaceErrorTwoLevelsPath";
                        HDF5ResultsPathTemplate = "GeometryWarnings/";
                        HDF5ResultsArrayContext = "SurfaceErrorTwoLevelsArray";
                        HD5FTableName = "SurfaceErrorTwoLevelsTable";
                        MetaDataSetName = "metaSurfaceErrorTwoLevels";
                        break;
                    case EnumImportWarningCategory.CurveError:
                        HDF5ResultsPathContext = "CurveErrorsPath";
                        HDF5ResultsPathTemplate = "GeometryWarnings/";
                        HDF5ResultsArrayContext = "CurveErrorsArray";
                        HD5FTableName = "CurveErrorsTable";
                        MetaDataSetName = "metaCurveErrors";
                        break;
                    case EnumImportWarningCategory.EdgeLoopError:
                        HDF5ResultsPathContext = "EdgeLoopErrorsPath";
                        HDF5ResultsPathTemplate = "GeometryWarnings/";
                        HDF5ResultsArrayContext = "EdgeLoopErrorsArray";
                        HD5FTableName = "EdgeLoopErrorsTable";
                        MetaDataSetName = "metaEdgeLoopErrors";
                        break;
                    // GeometryLimitResults/ collects the limit summary, the fallback panel tables,
                    // the limit warnings and errors, and the plate limit tables further down.
                    // These are the categories that CalculateDiagnosticsSummary adds to
                    // countLimitWarning.
                    case EnumImportWarningCategory.LimitWarningsSummary:
                        HDF5ResultsPathContext = "LimitWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "GeometryLimitResults/";
                        HDF5ResultsArrayContext = "LimitWarningsSummaryArray";
                        HD5FTableName = "LimitWarningsSummaryTable";
                        MetaDataSetName = "metaLimitWarningsSummary";
                        break;
                    // The fallback panel table uses context names based on ImportGeometryResults
                    // and a table named GeometryLimitWarningsTable rather than the pattern of its
                    // neighbours. Only the values assigned here matter, because the writer reads
                    // every name back from these properties.
                    case EnumImportWarningCategory.LimitFallBackPanelWarning:
                        HDF5ResultsPathContext = "ImportGeometryResultsPath";
                        HDF5ResultsPathTemplate = "GeometryLimitResults/";
                        HDF5ResultsArrayContext = "ImportGeometryLimitResultsArray";
                        HD5FTableName = "GeometryLimitWarningsTable";
                        MetaDataSetName = "metaGeometryLimitWarnings";
                        break;
                    // The 30 variant has its own context keys, table name and metadata name, so
                    // both fallback tables can be written in the same run without one replacing
                    // the other.
                    case EnumImportWarningCategory.LimitFallBackPanelWarning30:
                        HDF5ResultsPathContext = "ImportGeometryResults30Path";
                        HDF5ResultsPathTemplate = "GeometryLimitResults/";
                        HDF5ResultsArrayContext = "ImportGeometryLimitResults30Array";
                        HD5FTableName = "GeometryLimitWarningsTable30";
                        MetaDataSetName = "metaGeometryLimitWarningsTable30";
                        break;
                    case EnumImportWarningCategory.LimitWarning:
                        HDF5ResultsPathContext = "LimitWarningsPath";
                        HDF5ResultsPathTemplate = "GeometryLimitResults/";
                        HDF5ResultsArrayContext = "LimitWarningsArray";
                        HD5FTableName = "LimitWarningsTable";
                        MetaDataSetName = "metaLimitWarnings";
                        break;
                    case EnumImportWarningCategory.LimitError:
                        HDF5ResultsPathContext = "LimitErrorsPath";
                        HDF5ResultsPathTemplate = "GeometryLimitResults/";
                        HDF5ResultsArrayContext = "LimitErrorsArray";
                        HD5FTableName = "LimitErrorsTable";
                        MetaDataSetName = "metaLimitErrors";
                        break;
                    // Panel summary, warnings and errors share PanelWarnings/.
                    case EnumImportWarningCategory.PanelWarningsSummary:
                        HDF5ResultsPathContext = "PanelWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "PanelWarnings/";
                        HDF5ResultsArrayContext = "PanelWarningsSummaryArray";
                        HD5FTableName = "PanelWarningsSummaryTable";
                        MetaDataSetName = "metaPanelWarningsSummary";
                        break;
                    case EnumImportWarningCategory.PanelWarning:
                        HDF5ResultsPathContext = "PanelWarningsPath";
                        HDF5ResultsPathTemplate = "PanelWarnings/";
                        HDF5ResultsArrayContext = "PanelWarningsArray";
                        HD5FTableName = "PanelWarningsTable";
                        MetaDataSetName = "metaPanelWarnings";
                        break;
                    case EnumImportWarningCategory.PanelError:
                        HDF5ResultsPathContext = "PanelErrorsPath";
                        HDF5ResultsPathTemplate = "PanelWarnings/";
                        HDF5ResultsArrayContext = "PanelErrorsArray";
                        HD5FTableName = "PanelErrorsTable";
                        MetaDataSetName = "metaPanelErrors";
                        break;
                    // Plate summary, warnings and errors share PlateWarnings/. Plate limit rows
                    // are not stored here; they go to GeometryLimitResults/.
                    case EnumImportWarningCategory.PlateWarningsSummary:
                        HDF5ResultsPathContext = "PlateWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "PlateWarnings/";
                        HDF5ResultsArrayContext = "PlateWarningsSummaryArray";
                        HD5FTableName = "PlateWarningsSummaryTable";
                        MetaDataSetName = "metaPlateWarningsSummary";
                        break;
                    case EnumImportWarningCategory.PlateWarning:
                        HDF5ResultsPathContext = "PlateWarningsPath";
                        HDF5ResultsPathTemplate = "PlateWarnings/";
                        HDF5ResultsArrayContext = "PlateWarningsArray";
                        HD5FTableName = "PlateWarningsTable";
                        MetaDataSetName = "metaPlateWarnings";
                        break;
                    case EnumImportWarningCategory.PlateError:
                        HDF5ResultsPathContext = "PlateErrorsPath";
                        HDF5ResultsPathTemplate = "PlateWarnings/";
                        HDF5ResultsArrayContext = "PlateErrorsArray";
                        HD5FTableName = "PlateErrorsTable";
                        MetaDataSetName = "metaPlateErrors";
                        break;
                    // Stiffener tables share StiffenerWarnings/. The converter-specific
                    // StiffenersConversion and StiffenerOutOfPanel categories are written to
                    // OcxConverterErrors/ instead.
                    case EnumImportWarningCategory.StiffenerWarningsSummary:
                        HDF5ResultsPathContext = "StiffenerWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "StiffenerWarnings/";
                        HDF5ResultsArrayContext = "StiffenerWarningsSummaryArray";
                        HD5FTableName = "StiffenerWarningsSummaryTable";
                        MetaDataSetName = "metaStiffenerWarningsSummary";
                        break;
                    case EnumImportWarningCategory.StiffenerWarning:
                        HDF5ResultsPathContext = "StiffenerWarningsPath";
                        HDF5ResultsPathTemplate = "StiffenerWarnings/";
                        HDF5ResultsArrayContext = "StiffenerWarningsArray";
                        HD5FTableName = "StiffenerWarningsTable";
                        MetaDataSetName = "metaStiffenerWarnings";
                        break;
                    case EnumImportWarningCategory.StiffenerError:
                        HDF5ResultsPathContext = "StiffenerErrorsPath";
                        HDF5ResultsPathTemplate = "StiffenerWarnings/";
                        HDF5ResultsArrayContext = "StiffenerErrorsArray";
                        HD5FTableName = "StiffenerErrorsTable";
                        MetaDataSetName = "metaStiffenerErrors";
                        break;
                    // Edge reinforcement summary, warnings and errors share
                    // EdgeReinforcementsWarnings/.
                    case EnumImportWarningCategory.EdgeReinforcementsSummary:
                        HDF5ResultsPathContext = "EdgeReinforcementsSummaryPath";
                        HDF5ResultsPathTemplate = "EdgeReinforcementsWarnings/";
                        HDF5ResultsArrayContext = "EdgeReinforcementsSummaryArray";
                        HD5FTableName = "EdgeReinforcementsSummaryTable";
                        MetaDataSetName = "metaEdgeReinforcementsSummary";
                        break;
                    case EnumImportWarningCategory.EdgeReinforcementWarning:
                        HDF5ResultsPathContext = "EdgeReinforcementsWarningsPath";
                        HDF5ResultsPathTemplate = "EdgeReinforcementsWarnings/";
                        HDF5ResultsArrayContext = "EdgeReinforcementsWarningsArray";
                        HD5FTableName = "EdgeReinforcementsWarningsTable";
                        MetaDataSetName = "metaEdgeReinforcementsWarnings";
                        break;
                    case EnumImportWarningCategory.EdgeReinforcementError:
                        HDF5ResultsPathContext = "EdgeReinforcementsErrorsPath";
                        HDF5ResultsPathTemplate = "EdgeReinforcementsWarnings/";
                        HDF5ResultsArrayContext = "EdgeReinforcementsErrorsArray";
                        HD5FTableName = "EdgeReinforcementsErrorsTable";
                        MetaDataSetName = "metaEdgeReinforcementsErrors";
                        break;
                    // Bracket tables go to BracketsWarnings/, with an s after Bracket. The dataset
                    // names themselves use the singular Bracket.
                    case EnumImportWarningCategory.BracketWarningsSummary:
                        HDF5ResultsPathContext = "BracketWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "BracketsWarnings/";
                        HDF5ResultsArrayContext = "BracketWarningsSummaryArray";
                        HD5FTableName = "BracketWarningsSummaryTable";
                        MetaDataSetName = "metaBracketWarningsSummary";
                        break;
                    case EnumImportWarningCategory.BracketWarning:
                        HDF5ResultsPathContext = "BracketWarningsPath";
                        HDF5ResultsPathTemplate = "BracketsWarnings/";
                        HDF5ResultsArrayContext = "BracketWarningsArray";
                        HD5FTableName = "BracketWarningsTable";
                        MetaDataSetName = "metaBracketWarnings";
                        break;
                    case EnumImportWarningCategory.BracketError:
                        HDF5ResultsPathContext = "BracketErrorsPath";
                        HDF5ResultsPathTemplate = "BracketsWarnings/";
                        HDF5ResultsArrayContext = "BracketErrorsArray";
                        HD5FTableName = "BracketErrorsTable";
                        MetaDataSetName = "metaBracketErrors";
                        break;
                    // Cut-out summary, warnings and errors share CutOutWarnings/.
                    case EnumImportWarningCategory.CutOutWarningsSummary:
                        HDF5ResultsPathContext = "CutOutWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "CutOutWarnings/";
                        HDF5ResultsArrayContext = "CutOutWarningsSummaryArray";
                        HD5FTableName = "CutOutWarningsSummaryTable";
                        MetaDataSetName = "metaCutOutWarningsSummary";
                        break;
                    case EnumImportWarningCategory.CutOutWarning:
                        HDF5ResultsPathContext = "CutOutWarningsPath";
                        HDF5ResultsPathTemplate = "CutOutWarnings/";
                        HDF5ResultsArrayContext = "CutOutWarningsArray";
                        HD5FTableName = "CutOutWarningsTable";
                        MetaDataSetName = "metaCutOutWarnings";
                        break;
                    case EnumImportWarningCategory.CutOutError:
                        HDF5ResultsPathContext = "CutOutErrorsPath";
                        HDF5ResultsPathTemplate = "CutOutWarnings/";
                        HDF5ResultsArrayContext = "CutOutErrorsArray";
                        HD5FTableName = "CutOutErrorsTable";
                        MetaDataSetName = "metaCutOutErrors";
                        break;
                    // Pillar tables share PillarWarnings/. PillarConversionError is a converter
                    // category and goes to OcxConverterErrors/ instead.
                    case EnumImportWarningCategory.PillarWarningsSummary:
                        HDF5ResultsPathContext = "PillarWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "PillarWarnings/";
                        HDF5ResultsArrayContext = "PillarWarningsSummaryArray";
                        HD5FTableName = "PillarWarningsSummaryTable";
                        MetaDataSetName = "metaPillarWarningsSummary";
                        break;
                    case EnumImportWarningCategory.PillarWarning:
                        HDF5ResultsPathContext = "PillarWarningsPath";
                        HDF5ResultsPathTemplate = "PillarWarnings/";
                        HDF5ResultsArrayContext = "PillarWarningsArray";
                        HD5FTableName = "PillarWarningsTable";
                        MetaDataSetName = "metaPillarWarnings";
                        break;
                    case EnumImportWarningCategory.PillarError:
                        HDF5ResultsPathContext = "PillarErrorsPath";
                        HDF5ResultsPathTemplate = "PillarWarnings/";
                        HDF5ResultsArrayContext = "PillarErrorsArray";
                        HD5FTableName = "PillarErrorsTable";
                        MetaDataSetName = "metaPillarErrors";
                        break;
                    // End connection summary, warnings and errors share EndConnectionWarnings/.
                    // The category names use EndConnections or EndConnection, while the dataset
                    // names use EndConnectionWarnings.
                    case EnumImportWarningCategory.EndConnectionsSummary:
                        HDF5ResultsPathContext = "EndConnectionWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "EndConnectionWarnings/";
                        HDF5ResultsArrayContext = "EndConnectionWarningsSummaryArray";
                        HD5FTableName = "EndConnectionWarningsSummaryTable";
                        MetaDataSetName = "metaEndConnectionWarningsSummary";
                        break;
                    case EnumImportWarningCategory.EndConnectionWarning:
                        HDF5ResultsPathContext = "EndConnectionWarningsPath";
                        HDF5ResultsPathTemplate = "EndConnectionWarnings/";
                        HDF5ResultsArrayContext = "EndConnectionWarningsArray";
                        HD5FTableName = "EndConnectionWarningsTable";
                        MetaDataSetName = "metaEndConnectionWarnings";
                        break;
                    case EnumImportWarningCategory.EndConnectionError:
                        HDF5ResultsPathContext = "EndConnectionErrorsPath";
                        HDF5ResultsPathTemplate = "EndConnectionWarnings/";
                        HDF5ResultsArrayContext = "EndConnectionErrorsArray";
                        HD5FTableName = "EndConnectionErrorsTable";
                        MetaDataSetName = "metaEndConnectionErrors";
                        break;
                    // Graphics mesh tables share GraphicsWarnings/. The meshing errors added by
                    // AddImportWarningsFromMeshing are filed under SurfaceError and are written to
                    // GeometryWarnings/, not here.
                    case EnumImportWarningCategory.GraphicsMeshWarningsSummary:
                        HDF5ResultsPathContext = "GraphicsWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "GraphicsWarnings/";
                        HDF5ResultsArrayContext = "GraphicsWarningsSummaryArray";
                        HD5FTableName = "GraphicsWarningsSummaryTable";
                        MetaDataSetName = "metaGraphicsWarningsSummary";
                        break;
                    case EnumImportWarningCategory.GraphicsMeshWarning:
                        // The graphics warning table uses context names ending in TablePath and
                        // TableArray, unlike its siblings. This is harmless as long as this
                        // constructor and the writer call keep reading the same properties.
                        HDF5ResultsPathContext = "GraphicsWarningsTablePath";
                        HDF5ResultsPathTemplate = "GraphicsWarnings/";
                        HDF5ResultsArrayContext = "GraphicsWarningsTableArray";
                        HD5FTableName = "GraphicsWarningsTable";
                        MetaDataSetName = "metaGraphicsWarningsTable";
                        break;
                    case EnumImportWarningCategory.GraphicsMeshError:
                        HDF5ResultsPathContext = "GraphicsErrorsPath";
                        HDF5ResultsPathTemplate = "GraphicsWarnings/";
                        HDF5ResultsArrayContext = "GraphicsErrorsArray";
                        HD5FTableName = "GraphicsErrorsTable";
                        MetaDataSetName = "metaGraphicsErrors";
                        break;
                    // Compartment summary, warnings and errors share CompartmentWarnings/.
                    case EnumImportWarningCategory.CompartmentWarningsSummary:
                        HDF5ResultsPathContext = "CompartmentWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "CompartmentWarnings/";
                        HDF5ResultsArrayContext = "CompartmentWarningsSummaryArray";
                        HD5FTableName = "CompartmentWarningsSummaryTable";
                        MetaDataSetName = "metaCompartmentWarningsSummary";
                        break;
                    case EnumImportWarningCategory.CompartmentWarning:
                        HDF5ResultsPathContext = "CompartmentWarningsPath";
                        HDF5ResultsPathTemplate = "CompartmentWarnings/";
                        HDF5ResultsArrayContext = "CompartmentWarningsArray";
                        HD5FTableName = "CompartmentWarningsTable";
                        MetaDataSetName = "metaCompartmentWarnings";
                        break;
                    case EnumImportWarningCategory.CompartmentError:
                        HDF5ResultsPathContext = "CompartmentErrorsPath";
                        HDF5ResultsPathTemplate = "CompartmentWarnings/";
                        HDF5ResultsArrayContext = "CompartmentErrorsArray";
                        HD5FTableName = "CompartmentErrorsTable";
                        MetaDataSetName = "metaCompartmentErrors";
                        break;
                    // Plate limit warnings and errors sit in GeometryLimitResults/ next to the
                    // other limit tables, not in PlateWarnings/.
                    case EnumImportWarningCategory.PlateLimitWarning:
                        HDF5ResultsPathContext = "PlateLimitWarningsPath";
                        HDF5ResultsPathTemplate = "GeometryLimitResults/";
                        HDF5ResultsArrayContext = "PlateLimitWarningsArray";
                        HD5FTableName = "PlateLimitWarningsTable";
                        MetaDataSetName = "metaPlateLimitWarnings";
                        break;
                    case EnumImportWarningCategory.PlateLimitError:
                        HDF5ResultsPathContext = "PlateLimitErrorsPath";
                        HDF5ResultsPathTemplate = "GeometryLimitResults/";
                        HDF5ResultsArrayContext = "PlateLimitErrorsArray";
                        HD5FTableName = "PlateLimitErrorsTable";
                        MetaDataSetName = "metaPlateLimitErrors";
                        break;
                    // The import resource summary, unsupported type warnings and general warnings
                    // share GeneralWarnings/. The two detail categories feed
                    // countResourceWarnings, whose total becomes the row of the resource summary
                    // table.
                    case EnumImportWarningCategory.ImportResourceWarningsSummary:
                        HDF5ResultsPathContext = "ImportResourceWarningsSummaryPath";
                        HDF5ResultsPathTemplate = "GeneralWarnings/";
                        HDF5ResultsArrayContext = "ImportResourceWarningsSummaryArray";
                        HD5FTableName = "ImportResourceWarningsSummaryTable";
                        MetaDataSetName = "metaImportResourceWarningsSummary";
                        break;
                    case EnumImportWarningCategory.UnsupportedTypeWarning:
                        HDF5ResultsPathContext = "UnsupportedTypeWarningsPath";
                        HDF5ResultsPathTemplate = "GeneralWarnings/";
                        HDF5ResultsArrayContext = "UnsupportedTypeWarningsArray";
                        HD5FTableName = "UnsupportedTypeWarningsTable";
                        MetaDataSetName = "metaUnsupportedTypeWarnings";
                        break;
                    case EnumImportWarningCategory.GeneralWarning:
                        HDF5ResultsPathContext = "GeneralWarningsPath";
                        HDF5ResultsPathTemplate = "GeneralWarnings/";
                        HDF5ResultsArrayContext = "GeneralWarningsArray";
                        HD5FTableName = "GeneralWarningsTable";
                        MetaDataSetName = "metaGeneralWarnings";
                        break;
                    default:
                        // Throws for any member not listed above. The tables are built for every
                        // enum member inside the try block of CreateImportDiagnosticsDataSets, so
                        // this shows up as a logged and rethrown error before any dataset is
                        // written.
                        throw new Exception("Failed to create warning tables.");
                }
            }
             
            /// <summary>
            /// Level-2 counterpart of the constructor above. CreateImportDiagnosticsDataSets never
            /// builds a table for EnumImportWarningCategoryLevel2.None, so every other member of
            /// that enum needs a case here or the run fails at the default.
            /// </summary>
            internal ImportWarningTable(EnumImportWarningCategoryLevel2 category)
            {
                switch (category)
                {
                    // Level-2 fallback limit rows go to SurfaceLimits/. The 30 variant again has
                    // its own keys and names, so both tables can coexist.
                    case EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning:
                        HDF5ResultsPathContext = "ImportSurfaceLimitsResultsPath";
                        HDF5ResultsPathTemplate = "SurfaceLimits/";
                        HDF5ResultsArrayContext = "ImportSurfaceLimitsResultsArray";
                        HD5FTableName = "SurfaceLimitsTable";
                        MetaDataSetName = "metaSurfaceLimitsTable";
                        break;
                    case EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning30:
                        HDF5ResultsPathContext = "ImportSurfaceLimitsResults30Path";
                        HDF5ResultsPathTemplate = "SurfaceLimits/";
                        HDF5ResultsArrayContext = "ImportSurfaceLimitsResults30Array";
                        HD5FTableName = "SurfaceLimitsTable30";
                        MetaDataSetName = "metaSurfaceLimitsTable30";
                        break;
                    // The plates-to-hide tables have their own PlatesToHide/ prefix.
                    // CreateMetaDataRowsLevel2 has no case for these two categories, so their
                    // metadata datasets are written from an empty row array.
                    case EnumImportWarningCategoryLevel2.LimitFallBackPlateToHide:
                        HDF5ResultsPathContext = "ImportGeometryHideResultsPath";
                        HDF5ResultsPathTemplate = "PlatesToHide/";
                        HDF5ResultsArrayContext = "ImportGeometryHideResultsArray";
                        HD5FTableName = "PlatesToHideTable";
                        MetaDataSetName = "metaPlatesToHideTable";
                        break;
                    case EnumImportWarningCategoryLevel2.LimitFallBackPlateToHide30:
                        HDF5ResultsPathContext = "ImportGeometryHideResults30Path";
                        HDF5ResultsPathTemplate = "PlatesToHide/";
                        HDF5ResultsArrayContext = "ImportGeometryHideResults30Array";
                        HD5FTableName = "PlatesToHideTable30";
                        MetaDataSetName = "metaPlatesToHideTable30";
                        break;
                    // The level-2 edge loop and surface error tables share
                    // GeometryLevel2Warnings/, kept apart from the level-1 GeometryWarnings/
                    // folder.
                    case EnumImportWarningCategoryLevel2.EdgeLoopWarningLevel2:
                        HDF5ResultsPathContext = "EdgeLoopLevel2WarningsPath";
                        HDF5ResultsPathTemplate = "GeometryLevel2Warnings/";
                        HDF5ResultsArrayContext = "EdgeLoopLevel2WarningsArray";
                        HD5FTableName = "EdgeLoopLevel2WarningsTable";
                        MetaDataSetName = "metaEdgeLoopLevel2Warnings";
                        break;
                    case EnumImportWarningCategoryLevel2.EdgeLoopErrorLevel2:
                        HDF5ResultsPathContext = "EdgeLoopLevel2ErrorsPath";
                        HDF5ResultsPathTemplate = "GeometryLevel2Warnings/";
                        HDF5ResultsArrayContext = "EdgeLoopLevel2ErrorsArray";
                        HD5FTableName = "EdgeLoopLevel2ErrorsTable";
                        MetaDataSetName = "metaEdgeLoopLevel2Errors";
                        break;
                    case EnumImportWarningCategoryLevel2.SurfaceErrorLevel2:
                        HDF5ResultsPathContext = "SurfaceErrorLevel2Path";
                        HDF5ResultsPathTemplate = "GeometryLevel2Warnings/";
                        HDF5ResultsArrayContext = "SurfaceErrorLevel2Array";
                        HD5FTableName = "SurfaceErrorLevel2Table";
                        MetaDataSetName = "metaSurfaceErrorLevel2";
                        break;
                    default:
                        // Same failure path as the level-1 constructor: one unlisted non-None
                        // member stops the whole dataset run.
                        throw new Exception("Failed to create warning tables.");
                }
            }
            /// <summary>
            /// True if warning not already in the table.
            /// </summary>
            /// <param name="recordToCheck"></param>
            /// <returns></returns>
            internal bool CanAddToTable(IImportWarningRecord recordToCheck)
            {
                // A null record is never stored, so every row handed to the HDF5 writer is
                // non-null.
                if (recordToCheck == null)
                {
                    return false;
                }
                // Duplicates are found with each stored record's own IsEqualTo, so what counts as
                // equal depends on the record type. Each check walks the whole list. Filling a
                // table with n distinct rows therefore costs about n squared over two comparisons;
                // 1,000 rows take 499,500 calls.
                if (TableForHDF5.Any(r => r.IsEqualTo(recordToCheck)))
                {
                    return false;
                }
                return true;
            }
        }
        #endregion
        #region Convert to hdf5 Tables
        /// <summary>
        /// Drains the bag by taking items until TryTake returns false, discarding each one. If
        /// another thread adds items while this runs, those items may also be taken and lost.
        /// </summary>
        internal static void ClearDiagnosisItems(ConcurrentBag<IImportDiagnosisItem> bag)
        {
            IImportDiagnosisItem itemToBeRemove;
            while (bag.TryTake(out itemToBeRemove))
            {
                // Do nothing.
            }
        }

        public override void AddImportWarning(IImportWarning importWarning)
        {
            // Conversion happens at add time. The diagnosis item type, and for fallback warnings
            // the Version it carries, are fixed here rather than when the datasets are written.
            // Within this class, AddImportWarningsFromMeshing and CalculateDiagnosticsSummary also
            // add through this method, and the concurrent bag lets several threads add at once.
            _importDiagnosisItems.Add(DiagnosisItemFromWarning(importWarning));
        }

        /// <summary>
        /// Adding the meshing warnings from a GeometryPartConcept.
        /// </summary>
        /// <param name="partConcept"></param>
        public override void AddImportWarningsFromMeshing(IGeometryPartConcept partConcept)
        {

            // Only GeometryPartConceptModel instances are inspected. Any other
            // IGeometryPartConcept implementation, or null, adds nothing and raises no error.
            var gpc = partConcept as GeometryPartConceptModel;
            if (gpc != null)
            {
                // Walks every surface descendant of the part and every face of that descendant's
                // Surface.
                var surfaces = gpc.GetDescendantsOfTypeSurface();
                foreach (var surfaceConceptBase in surfaces)
                {
                    foreach (var face in surfaceConceptBase.Surface.Faces)
                    {
                        // A face with a null ErrorInfoList is skipped; an empty list simply yields
                        // nothing.
                        if (face.ErrorInfoList != null)
                        {
                            foreach (var errorinfo in face.ErrorInfoList)
                            {
                                // Only errors tagged GraphicMesh become warnings. Other error
                                // types on the same face are left for other code to report.
                                if (errorinfo.ErrorType == ErrorInfoType.GraphicMesh)
                                {
                                    // Each graphics-mesh error becomes one SurfaceWarning tagged
                                    // with category SurfaceError, carrying the error's detailed
                                    // description and name. A face with three mesh errors
                                    // therefore adds three warnings. Whether they survive as
                                    // separate rows is decided later by IsEqualTo in
                                    // CanAddToTable.
                                    AddImportWarning(new SurfaceWarning(surfaceConceptBase, new List<object>(), null, errorinfo.DetailedDescription, true, errorinfo.Name, EnumImportWarningCategory.SurfaceError));
                                }
                            }
                        }
                    }
                }
            }
        }

        public override bool HasImportDiagnostics()
        {
            // True when the bag still holds items or the level-1 dictionary has any entry.
            // CreateImportDiagnosticsDataSets fills that dictionary with one entry per enum member
            // and then drains the bag. After that call, the answer comes from the dictionary
            // alone, whether or not any table holds rows.
            return ListOfWarningTables.Any() || _importDiagnosisItems.Any();
        }

        public override bool HasAnyWarningsOrErrors()
        {
            // Only the tables are inspected. Before CreateImportDiagnosticsDataSets has built
            // them, this returns false even if warnings are waiting in the bag.
            if (ListOfWarningTables.Any())
            {
                // True when at least one level-1 table, other than the two statistics tables,
                // holds rows. Summary tables count as well, and they are only filled when their
                // detail categories have items. Level-2 tables are not consulted, so rows routed
                // only to level 2 do not make this true.
                return ListOfWarningTables.Where(t => t.Value.TableForHDF5.Any())
                    .Where(w =>
                        w.Key != EnumImportWarningCategory.ImportOcxStatistics &&
                        w.Key != EnumImportWarningCategory.ImportResourceStatistics).Any();
            }
            // Reached when the dictionary is empty, which is the case before the first create
            // call.
            return false;
        }

        /// <summary>
        /// Create all HDF5 tables in the metadata format needed by WriteRuleObjectsToHDF5.
        /// </summary>
        private void AddMetaDataTables(Dictionary<EnumImportWarningCategory, ImportWarningTable> ListOfWarningTables)
        {
            // Writes one metadata dataset per table, including tables whose data is empty, so
            // every data table written in the same run has a column description next to it.
            foreach (KeyValuePair<EnumImportWarningCategory, ImportWarningTable> val in ListOfWarningTables)
            {
                //writing  meta data table for warning tables
                DualRuleTaskExecutionContext context = new DualRuleTaskExecutionContext();

                // Column layout for this category, or an empty array when CreateMetaDataRows has
                // no case for it.
                var metaData = CreateMetaDataRows(val.Key);
                
                // Each table gets a fresh context. HDF5Path carries the results file location; the
                // other two keys are the ones named by HDF5Group and ItemArrayName below, which
                // hold context key names rather than the values themselves.
                context["HDF5Path"] = Diagnostics.ResultStoragePath;
                
                // Metadata goes to a MetaDataTables subgroup of the category prefix, without the
                // cross-section name; for example PlateWarnings/MetaDataTables. The data table for
                // the same category goes to the prefix plus the cross-section name, so one
                // metadata set serves every cross-section.
                context["metaPath"] = val.Value.HDF5ResultsPathTemplate + "MetaDataTables";
                context["metaData"] = metaData;
                // No Mode is set for the metadata write, unlike the data writes in
                // CreateImportDiagnosticsDataSets, so the writer's default mode applies here.
                var writeMetaToHDF5Activity = new WriteRuleObjectsToHDF5 {
                    HDF5Group = "metaPath",
                    HDF5Table = val.Value.MetaDataSetName,
                    ItemArrayName = "metaData"
                };
                // The first argument is null; the writer takes everything it needs from the
                // context built above.
                writeMetaToHDF5Activity.Execute(null, context);
            }
        }
        /// <summary>
        /// Create all HDF5 tables in the metadata format needed by WriteRuleObjectsToHDF5.
        /// </summary>
        private void AddMetaDataTablesLevel2(Dictionary<EnumImportWarningCategoryLevel2, ImportWarningTable> ListOfLevel2WarningTables)
        {
            // Same procedure as AddMetaDataTables, applied to the level-2 dictionary.
            foreach (KeyValuePair<EnumImportWarningCategoryLevel2, ImportWarningTable> val in ListOfLevel2WarningTables)
            {
                //writing  meta data table for warning tables
                DualRuleTaskExecutionContext context = new DualRuleTaskExecutionContext();
                // For the two PlatesToHide categories this returns the empty array, so their
                // metadata datasets have no rows.
                var metaData = CreateMetaDataRowsLevel2(val.Key);
                context["HDF5Path"] = Diagnostics.ResultStoragePath;
                context["metaPath"] = val.Value.HDF5ResultsPathTemplate + "MetaDataTables";
                context["metaData"] = metaData;
                var writeMetaToHDF5Activity = new WriteRuleObjectsToHDF5 {
                    HDF5Group = "metaPath",
                    HDF5Table = val.Value.MetaDataSetName,
                    ItemArrayName = "metaData"
                };
                // The metadata write for each level-2 table also leaves Mode at its default.
                writeMetaToHDF5Activity.Execute(null, context);
            }
        }

        /// <summary>
        /// Create metadata table per category with the correct variables and columns
        /// Name of variable must be exactly the names of the parameters in BaseRule for that warning category.
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        private RowMetaData[] CreateMetaDataRows(EnumImportWarningCategory category)
        {
            // Starts empty so that a category without a case returns zero rows rather than null.
            // Every category the ImportWarningTable constructor accepts has a case below. Within
            // this class, the empty result therefore only arises for categories that table
            // construction would already have rejected.
            RowMetaData[] metaData = new RowMetaData[0];
            // Each row names one column. Per the summary above, the name must match the parameter
            // name the record exposes for that warning category, so renaming a row here without
            // renaming the parameter breaks that match.
            switch (category)
            {
                // Fallback panel layout with 13 columns. PanelScriptID, PlateScriptID, LimitID,
                // WarningStatus and IsRootCause are visible. IsRootCause is the only column of
                // type Data, and the first row carries the Limit format.
                case EnumImportWarningCategory.LimitFallBackPanelWarning:
                    metaData = new[]
                    {
                      new RowMetaData{Name = "WarningMessage" , Description = "Message" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "Limit" },
                      new RowMetaData{Name = "NumberOfLimits" , Description = "Number of Limits" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "SurfaceName" , Description = "Name" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "UseBoundingBox" , Description = "Is bounding box used" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "NumberOfIntPoints" , Description = "Number of intersection points" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "PanelScriptID" , Description = "PanelScriptID" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "PlateScriptID" , Description = "PlateScriptID" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible= EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "LimitID" , Description = "LimitID" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "LimitType" , Description = "Type" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "WarningStatus" , Description = "WarningStatus" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible= EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible= EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "OcxID" , Description = "OCX ID" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "" },
                    };
                    break;
                // Identical to the previous layout except that UseContourBounds replaces
                // UseBoundingBox as the fourth column, matching the 30 variant of the fallback
                // record.
                case EnumImportWarningCategory.LimitFallBackPanelWarning30:
                    metaData = new[]
                    {
                      new RowMetaData{Name = "WarningMessage" , Description = "Message" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Limit" },
                      new RowMetaData{Name = "NumberOfLimits" , Description = "Number of Limits" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "SurfaceName" , Description = "Name" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "UseContourBounds" , Description = "Is contour bounds used" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "NumberOfIntPoints" , Description = "Number of intersection points" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "PanelScriptID" , Description = "PanelScriptID" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "PlateScriptID" , Description = "PlateScriptID" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "LimitID" , Description = "LimitID" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "LimitType" , Description = "Type" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "WarningStatus" , Description = "WarningStatus" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                      new RowMetaData{Name = "OcxID" , Description = "OCX ID" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                      new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                    };
                    break;
                // Three columns for the OCX statistics rows: a label and two counts, described as
                // the number in the file and the number imported. CalculateDiagnosticsSummary
                // passes the pre-import count before the post-import count.
                case EnumImportWarningCategory.ImportOcxStatistics:
                    metaData = new[]
                    {
                    new RowMetaData{Name = "ObjectSummary" , Description = "Objects Counted" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Information" },
                    new RowMetaData{Name = "Count1" , Description = "Number in OCX file" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                    new RowMetaData{Name = "Count2" , Description = "Number imported Nauticus" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "" }
                  };
                    break;
                // Resource statistics have only a label and one count. This matches the
                // three-argument CountSummary that CalculateDiagnosticsSummary creates for each
                // surface with its face count.
                case EnumImportWarningCategory.ImportResourceStatistics:
                    metaData = new[]
                    {
                    new RowMetaData{Name = "ObjectSummary" , Description = "Surface Name" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Information" },
                    new RowMetaData{Name = "ObjectCount" , Description = "Number Of Surface Patches (Faces)" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible= EnumColumnVisible.Hidden, CustomFormat = "" }
                  };
                    break;
                // Every summary layout has the same two columns, CountSummary and Counter. Only
                // the CustomFormat of the first row differs by group; here it is Limit.
                case EnumImportWarningCategory.LimitWarningsSummary:
                    metaData = new[]
                   {
                      new RowMetaData{Name = "CountSummary" , Description = "Summary of errors and warnings" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Limit" },
                      new RowMetaData{Name = "Counter" , Description = "Number counted" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" }
                    };
                    break;
                // Plate, bracket and panel summaries share the Plate format.
                case EnumImportWarningCategory.PlateWarningsSummary:
                case EnumImportWarningCategory.BracketWarningsSummary:
                case EnumImportWarningCategory.PanelWarningsSummary:
                    metaData = new[]
                    {
                      new RowMetaData{Name = "CountSummary" , Description = "Summary of errors and warnings" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Plate" },
                      new RowMetaData{Name = "Counter" , Description = "Number counted" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" }
                    };
                    break;
                // The cut-out summary uses its own Cutout format.
                case EnumImportWarningCategory.CutOutWarningsSummary:
                    metaData = new[]
                    {
                      new RowMetaData{Name = "CountSummary" , Description = "Summary of errors and warnings" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Cutout" },
                      new RowMetaData{Name = "Counter" , Description = "Number counted" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" }
                    };
                    break;
                // Geometry, graphics mesh and import resource summaries share the Geometry format.
                case EnumImportWarningCategory.GeometryWarningsSummary:
                case EnumImportWarningCategory.GraphicsMeshWarningsSummary:
                case EnumImportWarningCategory.ImportResourceWarningsSummary:
                    metaData = new[]
                    {
                      new RowMetaData{Name = "CountSummary" , Description = "Summary of errors and warnings" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Geometry" },
                      new RowMetaData{Name = "Counter" , Description = "Number counted" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" }
                    };
                    break;
                // The compartment summary uses the Compartment format.
                case EnumImportWarningCategory.CompartmentWarningsSummary:
                    metaData = new[]
                    {
                      new RowMetaData{Name = "CountSummary" , Description = "Summary of errors and warnings" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Compartment" },
                      new RowMetaData{Name = "Counter" , Description = "Number counted" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" }
                    };
                    break;
                // End connection, edge reinforcement, pillar and stiffener summaries share the
                // Stiffener format.
                case EnumImportWarningCategory.EndConnectionsSummary:
                case EnumImportWarningCategory.EdgeReinforcementsSummary:
                case EnumImportWarningCategory.PillarWarningsSummary:
                case EnumImportWarningCategory.StiffenerWarningsSummary:
                    metaData = new[]
                    {
                      new RowMetaData{Name = "CountSummary" , Description = "Summary of errors and warnings" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Stiffener" },
                      new RowMetaData{Name = "Counter" , Description = "Number counted" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" }
                    };
                    break;
                // The vessel data and converter summaries use the Information format, the same
                // format as the statistics tables.
                case EnumImportWarningCategory.VesselDataWarningsSummary:
                case EnumImportWarningCategory.OcxConverterSummary:
                    metaData = new[]
                    {
                      new RowMetaData{Name = "CountSummary" , Description = "Summary of errors and warnings" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Information" },
                      new RowMetaData{Name = "Counter" , Description = "Number counted" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" }
                    };
                    break;
                // General warnings carry a single message column, formatted as Error.
                case EnumImportWarningCategory.GeneralWarning:
                     metaData = new[]
                    {
                      new RowMetaData{Name = "WarningMessage" , Description = "Message" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnConstant, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "Error" }
                    };
                    break;
                // Eight columns for surface errors: message, name, three integer identifiers, the
                // root-cause flag, and two OCX identifiers. Only IsRootCause is visible, and it is
                // the only Data column. PanelScriptID is typed Int32 here, while the plate limit
                // layouts below type it as String.
                case EnumImportWarningCategory.SurfaceErrorTwoLevels:
                case EnumImportWarningCategory.SurfaceError:
                    metaData = new[]
                    {
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Error"},
                        new RowMetaData {Name = "Name", Description = "Name", ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PanelScriptID", Description = "OCX ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "SurfaceID", Description = "Surface ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "ChildID", Description = "Child ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                        new RowMetaData {Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                        };
                    break;
                // Same eight columns as the surface error layout; only the first row's format
                // changes from Error to Warning.
                case EnumImportWarningCategory.SurfaceWarning:
                    metaData = new[]
                    {
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Warning"},
                        new RowMetaData {Name = "Name", Description = "Name", ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PanelScriptID", Description = "OCX ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "SurfaceID", Description = "Surface ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "ChildID", Description = "Child ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                        new RowMetaData {Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                        };
                    break;
                // Edge loop rows use FaceID and EdgeID in place of SurfaceID and ChildID. The
                // other six columns match the surface layouts in name and order.
                case EnumImportWarningCategory.EdgeLoopWarning:
                    metaData = new[]{
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Warning"},
                        new RowMetaData {Name = "Name", Description = "Name", ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PanelScriptID", Description = "OCX ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "FaceID", Description = "Face ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "EdgeID", Description = "Face ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                        new RowMetaData {Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                    };
                    break;
                // Same columns as the edge loop warning layout, with Error as the message format.
                case EnumImportWarningCategory.EdgeLoopError:
                    metaData = new[]{
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Error"},
                        new RowMetaData {Name = "Name", Description = "Name", ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PanelScriptID", Description = "OCX ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "FaceID", Description = "Face ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "EdgeID", Description = "Face ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                        new RowMetaData {Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                    };
                    break;
               // Plate limit rows have seven columns, keyed by panel and plate names and by string
               // limit identifiers. PanelScriptID and IsRootCause are the visible ones. There are
               // no OcxID or OcxGuidID columns; LimitGuidID takes that role.
               case EnumImportWarningCategory.PlateLimitWarning:
                    metaData = new[]{
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Warning"},
                        new RowMetaData {Name = "Panel_Name", Description = "Panel Name",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PanelScriptID", Description = "Panel Scriptable Name",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PlateName", Description = "Plate Name",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                        new RowMetaData {Name = "LimitID", Description = "Limit ID",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "LimitGuidID" , Description = "Limit OCX Guid Reference" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                    };
                    break;
               // The plate limit error layout repeats the warning layout column for column,
               // including the Warning format on the message row.
               case EnumImportWarningCategory.PlateLimitError:
                    metaData = new[]{
                        new RowMetaData {Name = "WarningMessage", Description = "Message", 
                            ParameterType = "String", 
                            ColumnType = EnumColumnType.ColumnConstant, 
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Warning"},
                        new RowMetaData {Name = "Panel_Name", Description = "Panel Name", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PanelScriptID", Description = "Panel Scriptable Name", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PlateName", Description = "Plate Name",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                        new RowMetaData {Name = "LimitID", Description = "Limit ID",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "LimitGuidID" , Description = "Limit OCX Guid Reference" , ParameterType = "String" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },

                    };
                    break;
                // Unsupported type rows have two constant string columns, the message and the type
                // name, both formatted as Error.
                case EnumImportWarningCategory.UnsupportedTypeWarning:
                    metaData = new[]{
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Error"},
                        new RowMetaData {Name = "Type_Name", Description = "Type Name",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Error"}
                    };
                    break;
                // Fourteen warning categories share one eight-column layout, the same as the
                // SurfaceWarning layout. A new warning category can join this group only if its
                // records expose the same parameter names.
                case EnumImportWarningCategory.OcxConverterWarning:
                case EnumImportWarningCategory.CurveWarning:
                case EnumImportWarningCategory.LimitWarning:
                case EnumImportWarningCategory.PanelWarning:
                case EnumImportWarningCategory.GraphicsMeshWarning:
                case EnumImportWarningCategory.EndConnectionWarning:
                case EnumImportWarningCategory.CompartmentWarning:
                case EnumImportWarningCategory.PillarWarning:
                case EnumImportWarningCategory.BracketWarning:
                case EnumImportWarningCategory.EdgeReinforcementWarning:
                case EnumImportWarningCategory.CutOutWarning:
                case EnumImportWarningCategory.StiffenerWarning:
                case EnumImportWarningCategory.PlateWarning:
                case EnumImportWarningCategory.VesselDataWarning:
                    metaData = new[]{
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Warning"},
                        new RowMetaData {Name = "Name", Description = "Name", ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PanelScriptID", Description = "OCX ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "SurfaceID", Description = "Surface ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "ChildID", Description = "Child ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                        new RowMetaData {Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                        };
                    break;
                // Twenty-five error categories share the eight-column error layout, which is
                // identical to the surface error layout. They are the eleven converter-specific
                // categories, the generic converter error and thirteen domain error categories.
                case EnumImportWarningCategory.SchemaVersionIncorrect:
                case EnumImportWarningCategory.UnhandledOcxError:
                case EnumImportWarningCategory.StiffenerOutOfPanel:
                case EnumImportWarningCategory.PillarConversionError:
                case EnumImportWarningCategory.Geo_InvalidLimitedByForPanel:
                case EnumImportWarningCategory.PlatesConversion:
                case EnumImportWarningCategory.StiffenersConversion:
                case EnumImportWarningCategory.Geo_BoundingBoxForPanelCannotBeFound:
                case EnumImportWarningCategory.Geo_LimitingByCurvedStiffenersIsNotSupportedForPanelsWithMultiplePlates:
                case EnumImportWarningCategory.ModelInconsistency:
                case EnumImportWarningCategory.PanelRegionConversion:
                case EnumImportWarningCategory.OcxConverterError:
                case EnumImportWarningCategory.CurveError:
                case EnumImportWarningCategory.LimitError:
                case EnumImportWarningCategory.PanelError:
                case EnumImportWarningCategory.GraphicsMeshError:
                case EnumImportWarningCategory.EndConnectionError:
                case EnumImportWarningCategory.CompartmentError:
                case EnumImportWarningCategory.PillarError:
                case EnumImportWarningCategory.BracketError:
                case EnumImportWarningCategory.EdgeReinforcementError:
                case EnumImportWarningCategory.CutOutError:
                case EnumImportWarningCategory.StiffenerError:
                case EnumImportWarningCategory.PlateError:
                case EnumImportWarningCategory.VesselDataError:
                    metaData = new[]{
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "Error"},
                        new RowMetaData {Name = "Name", Description = "Name", ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "PanelScriptID", Description = "OCX ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "SurfaceID", Description = "Surface ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData {Name = "ChildID", Description = "Child ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "" },
                        new RowMetaData {Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = ""},
                        new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "" },
                        };
                    break;
                // Unlisted categories fall through with the empty array set at the top.
                default:
                    break;
            }
            return metaData;
        }
        private RowMetaData[] CreateMetaDataRowsLevel2(EnumImportWarningCategoryLevel2 category)
        {
            // Level-2 layouts differ from level 1 in two ways: WarningMessage is visible with no
            // custom format, and most other rows carry BindParentColWidth. The two PlatesToHide
            // categories have no case here and return this empty array.
            RowMetaData[] metaData = new RowMetaData[0];
            switch (category)
            {
                // Same 13 columns, in the same order, as the level-1 fallback panel layout, with
                // the level-2 formatting applied.
                case EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning:
                    metaData = new[]
                        {
                        new RowMetaData {
                            Name = "WarningMessage", Description = "Message", 
                            ParameterType = "String", 
                            ColumnType = EnumColumnType.ColumnConstant, 
                            ColumnVisible = EnumColumnVisible.Visible, 
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "NumberOfLimits", Description = "Number of Limits",
                            ParameterType = "Int32", 
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth" },
                        new RowMetaData {
                            Name = "SurfaceName", Description = "Name", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth"}, 
                        new RowMetaData {
                            Name = "UseBoundingBox", Description = "Is bounding box used", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth" },
                        new RowMetaData {
                            Name = "NumberOfIntPoints", Description = "Number of intersection points",
                            ParameterType = "Int32", 
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth" },
                        new RowMetaData {
                            Name = "PanelScriptID", Description = "PanelScriptID", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "PlateScriptID", Description = "PlateScriptID", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "LimitID", Description = "LimitID", 
                            ParameterType = "String", 
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible, 
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "LimitType", Description = "Type", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {
                            Name = "WarningStatus", Description = "WarningStatus", 
                            ParameterType = "Int32", 
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "IsRootCause", Description = "Root Cause", 
                            ParameterType = "String", 
                            ColumnType = EnumColumnType.Data,
                            ColumnVisible = EnumColumnVisible.Visible, 
                            CustomFormat = "BindParentColWidth" },
                        new RowMetaData {
                            Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {
                            Name = "OcxGuidID", Description = "OCX Guid Reference", 
                            ParameterType = "Int32", 
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth"},
                    };
                    break;
                // Differs from the previous case only in UseContourBounds replacing
                // UseBoundingBox.
                case EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning30:
                    metaData = new[]
                        {
                        new RowMetaData {
                            Name = "WarningMessage", Description = "Message", 
                            ParameterType = "String", 
                            ColumnType = EnumColumnType.ColumnConstant, 
                            ColumnVisible = EnumColumnVisible.Visible, 
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "NumberOfLimits", Description = "Number of Limits",
                            ParameterType = "Int32", 
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth" },
                        new RowMetaData {
                            Name = "SurfaceName", Description = "Name", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth"}, 
                        new RowMetaData {
                            Name = "UseContourBounds", Description = "Is contour bounds used", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth" },
                        new RowMetaData {
                            Name = "NumberOfIntPoints", Description = "Number of intersection points",
                            ParameterType = "Int32", 
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth" },
                        new RowMetaData {
                            Name = "PanelScriptID", Description = "PanelScriptID", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "PlateScriptID", Description = "PlateScriptID", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "LimitID", Description = "LimitID", 
                            ParameterType = "String", 
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible, 
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "LimitType", Description = "Type", 
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {
                            Name = "WarningStatus", Description = "WarningStatus", 
                            ParameterType = "Int32", 
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {
                            Name = "IsRootCause", Description = "Root Cause", 
                            ParameterType = "String", 
                            ColumnType = EnumColumnType.Data,
                            ColumnVisible = EnumColumnVisible.Visible, 
                            CustomFormat = "BindParentColWidth" },
                        new RowMetaData {
                            Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {
                            Name = "OcxGuidID", Description = "OCX Guid Reference", 
                            ParameterType = "Int32", 
                            ColumnType = EnumColumnType.ColumnDynamic, 
                            ColumnVisible = EnumColumnVisible.Hidden, 
                            CustomFormat = "BindParentColWidth"},
                    };
                    break;
                // Both level-2 edge loop categories share one layout using FaceID and EdgeID. At
                // level 1 the warning and error versions differ in their message format.
                case EnumImportWarningCategoryLevel2.EdgeLoopWarningLevel2:
                case EnumImportWarningCategoryLevel2.EdgeLoopErrorLevel2:
                    metaData = new[]{
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {Name = "Name", Description = "Name", ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {Name = "PanelScriptID", Description = "OCX ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {Name = "FaceID", Description = "Face ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {Name = "EdgeID", Description = "Face ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "BindParentColWidth" },
                        new RowMetaData {Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "BindParentColWidth" },
                    };
                    break;
                // Level-2 surface errors use the surface column set with SurfaceID and ChildID.
                case EnumImportWarningCategoryLevel2.SurfaceErrorLevel2:
                    metaData = new[]{
                        new RowMetaData {Name = "WarningMessage", Description = "Message",
                            ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnConstant,
                            ColumnVisible = EnumColumnVisible.Visible,
                            CustomFormat = ""},
                        new RowMetaData {Name = "Name", Description = "Name", ParameterType = "String",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {Name = "PanelScriptID", Description = "OCX ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {Name = "SurfaceID", Description = "Surface ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData {Name = "ChildID", Description = "Child ID",
                            ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData{Name = "IsRootCause" , Description = "Root Cause" , ParameterType = "String" , ColumnType = EnumColumnType.Data, ColumnVisible = EnumColumnVisible.Visible, CustomFormat = "BindParentColWidth" },
                        new RowMetaData {Name = "OcxID", Description = "OCX ID", ParameterType = "Int32",
                            ColumnType = EnumColumnType.ColumnDynamic,
                            ColumnVisible = EnumColumnVisible.Hidden,
                            CustomFormat = "BindParentColWidth"},
                        new RowMetaData{Name = "OcxGuidID" , Description = "OCX Guid Reference" , ParameterType = "Int32" , ColumnType = EnumColumnType.ColumnDynamic, ColumnVisible = EnumColumnVisible.Hidden, CustomFormat = "BindParentColWidth" },
                        };
                    break;
                // The PlatesToHide categories end here with zero rows.
                default:
                    break;
            }
            return metaData;
        }

        /// <summary>
        /// Convert the warning to diagnosisitems.
        /// </summary>
        /// <param name="importWarning"></param>
        /// <returns></returns>
        private IImportDiagnosisItem DiagnosisItemFromWarning(IImportWarning importWarning)
        {
            // The type tests run in this order and the first match wins. A warning whose type
            // derives from more than one tested class is converted by the earliest test that
            // matches. Only the fallback item receives the static Version.
            var limitfallback = importWarning as LimitFallBackWarning;
            if (limitfallback != null)
            {
                return new OuterContourFallbackDiagnosisItem(limitfallback, Version);
            }

            var converterWarning = importWarning as OcxConverterWarning;
            if (converterWarning != null)
            {
                // Converter warnings of every converter category, generic or specific, become one
                // item type. The category each item carries then decides the table it lands in.
                return new OcxConverterDiagnosisItem(converterWarning);
            }

            var surfaceWarning = importWarning as SurfaceWarning;
            if (surfaceWarning != null)
            {
                // Surface warnings, including the meshing errors added by
                // AddImportWarningsFromMeshing, become surface items.
                return new SurfaceDiagnosisItem(surfaceWarning);
            }

            var plateLimit = importWarning as PlateLimitWarning;
            if (plateLimit != null)
            {
                // Plate limit warnings get their own item type, whose records match the
                // seven-column plate limit layout.
                return new PlateLimitDiagnosisItem(plateLimit);
            }

            var countSummary = importWarning as CountSummary;
            if (countSummary != null)
            {
                // A CountSummary is converted only for the two statistics categories. With any
                // other category it falls through to the later tests.
                if (countSummary.Category == EnumImportWarningCategory.ImportOcxStatistics)
                    return new CountOcxSummaryDiagnosisItem(countSummary);
                if (countSummary.Category == EnumImportWarningCategory.ImportResourceStatistics)
                    return new CountResourceSummaryDiagnosisItem(countSummary);
            }

            var errorCount = importWarning as ErrorCounter;
            if (errorCount != null)
            {
                // The ErrorCounter instances created in CalculateDiagnosticsSummary are converted
                // here and become the rows of the summary tables.
                return new ErrorCounterDiagnosisItem(errorCount);
            }

            var edgeLoopWarning = importWarning as EdgeLoopWarning;
            if (edgeLoopWarning != null)
            {
                // Edge loop warnings become edge loop items, whose records use the FaceID and
                // EdgeID columns.
                return new EdgeLoopDiagnosisItem(edgeLoopWarning);
            }

            var unsupportedType = importWarning as GeneralWarningTwoStrings;
            // A GeneralWarningTwoStrings is treated as an unsupported type only when its category
            // says so. Otherwise it continues to the GeneralWarning test.
            if (unsupportedType != null && unsupportedType.Category == EnumImportWarningCategory.UnsupportedTypeWarning)
            {
                return new UnsupportedTypeDiagnosisItem(unsupportedType);
            }

            var generalWarning = importWarning as GeneralWarning;
            if (generalWarning != null)
            {
                // GeneralWarning is tested last, after every more specific type.
                return new GeneralDiagnosisItem(generalWarning);
            }
            // Any other warning type yields null.
            return null;
        }

        /// <summary>
        /// Create the Diagnosis observation and add to the corresponding tables.
        /// </summary>
        /// <param name="importDiagnosisItem"></param>
        private void DoDiagnosisConceptMappingAddToTables(IImportDiagnosisItem importDiagnosisItem)
        {
            #region Getting corresponding observations and removing incorrect items
            // Each item may yield several records, each paired with concept info. Item1 is the
            // record. Item2 is a tuple whose first three members are passed to ConceptMap.Map and
            // whose fourth is the level-2 category. Null pairs are skipped.
            foreach (var warningRecordConceptInfo in importDiagnosisItem.CreateWarningRecordsWithConceptInfo())
            {
                if (warningRecordConceptInfo != null)
                {

                    //if null skip (object not in map)
                    //if concept is not null then map concept to hdf5 path and array name


                    if (warningRecordConceptInfo.Item2.Item1 != null) //warningRecordConceptInfo.Item2 == conceptinfo, .Item1 = id
                    {
                        // The concept is registered whenever an identifier is present, whether or
                        // not the record is later stored, so a duplicate record still gets mapped.
                        // ConceptMap must be assigned before CreateImportDiagnosticsDataSets runs,
                        // or this call throws a NullReferenceException.
                        ConceptMap.Map(warningRecordConceptInfo.Item2.Item1, warningRecordConceptInfo.Item2.Item2,
                            warningRecordConceptInfo.Item2.Item3);
                    }


                    // A record with a level-2 category goes to that level-2 table. With None, it
                    // goes to the level-1 table chosen by the item's Category. All records of one
                    // item therefore share one level-1 table but may be spread over several
                    // level-2 tables.
                    if (warningRecordConceptInfo.Item2.Item4 != EnumImportWarningCategoryLevel2.None)
                    {
                        if (ListOfLevel2WarningTables.TryGetValue(warningRecordConceptInfo.Item2.Item4,
                            out ImportWarningTable table) && table.CanAddToTable(warningRecordConceptInfo.Item1))
                        {
                            // At level 2, a missing table or a rejected record is skipped without
                            // any error.
                            table.TableForHDF5.Add(warningRecordConceptInfo.Item1);
                        }
                    }
                    else
                    {
                        // The table is looked up by the item's Category, not by anything stored on
                        // the record itself.
                        if (ListOfWarningTables.TryGetValue(importDiagnosisItem.Category, out ImportWarningTable table))
                        {
                            if (table.CanAddToTable(warningRecordConceptInfo.Item1))
                            {
                                // A duplicate is dropped silently, so a table never holds two rows
                                // that IsEqualTo considers equal.
                                table.TableForHDF5.Add(warningRecordConceptInfo.Item1);
                            }
                        }
                        else
                        {
                            // At level 1, a missing table throws. By the time this runs, a table
                            // exists for every declared enum member, so only a Category value
                            // outside those members can reach this line.
                            throw new Exception("Failed to create warning tables.");
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Count the number of warnings and errors and add to the lists that will be sent to to hdf5.
        /// </summary>
        private void CalculateDiagnosticsSummary(IGeometryPartConcept partConcept)
        {
            #region Import Summaries
            // Add import summaries if needed
            if (Category == EnumImportDiganosisCategory.OcxImportDiagnosis)
            {
                // Each statistic is added only if either count is positive, so an object kind
                // absent both from the file and from the result produces no row.
                if (ImportOptions.PostCountPanel > 0 || ImportOptions.PreCountPanel > 0)
                {
                    // Panel counts are halved by integer division before reporting, and bracket
                    // counts below are halved the same way. Pre 7 and post 6 panels report 3 and
                    // 3.
                    AddImportWarning(new CountSummary("Number of Panels", EnumImportWarningCategory.ImportOcxStatistics, ImportOptions.PreCountPanel / 2, ImportOptions.PostCountPanel / 2));
                }
                if (ImportOptions.PostCountPlate > 0 || ImportOptions.PreCountPlate > 0)
                {
                    // Plate counts are reported unchanged.
                    AddImportWarning(new CountSummary("Number of Plates", EnumImportWarningCategory.ImportOcxStatistics, ImportOptions.PreCountPlate, ImportOptions.PostCountPlate));
                }
                if (ImportOptions.PostCountBracket > 0 || ImportOptions.PreCountBracket > 0)
                {
                    AddImportWarning(new CountSummary("Number of Brackets", EnumImportWarningCategory.ImportOcxStatistics, ImportOptions.PreCountBracket / 2, ImportOptions.PostCountBracket / 2));
                }
                // The pre-import figure sums stiffeners and flanges, while the post-import figure
                // is stiffeners alone. For 40 stiffeners and 10 flanges before against 48
                // stiffeners after, the row reads 50 and 48.
                if (ImportOptions.PostCountStiffener > 0 || (ImportOptions.PreCountStiffener + ImportOptions.PreCountFlange) > 0)
                {
                    AddImportWarning(new CountSummary("Number of Stiffeners and flanges", EnumImportWarningCategory.ImportOcxStatistics, ImportOptions.PreCountStiffener + ImportOptions.PreCountFlange, ImportOptions.PostCountStiffener));
                }
                if (ImportOptions.PostCountCutOut > 0 || ImportOptions.PreCountCutOut > 0)
                {
                    // Cut-out and compartment counts below are reported unchanged, like plates.
                    AddImportWarning(new CountSummary("Number of Cut Outs", EnumImportWarningCategory.ImportOcxStatistics, ImportOptions.PreCountCutOut, ImportOptions.PostCountCutOut));
                }
                if (ImportOptions.PostCountCompartment > 0 || ImportOptions.PreCountCompartment > 0)
                {
                    AddImportWarning(new CountSummary("Number of Compartments", EnumImportWarningCategory.ImportOcxStatistics, ImportOptions.PreCountCompartment, ImportOptions.PostCountCompartment));
                }
            }
            else if (Category == EnumImportDiganosisCategory.ResourceImportDiagnosis)
            {
                partConcept?.GetGeometryPart();

                // A null partConcept or a null surface list adds no resource statistics and raises
                // no error.
                var surfaces = partConcept?.GetAllSurfaces();
                if (surfaces != null)
                {
                    foreach (var surface in surfaces)
                    {
                        if (surface != null)
                        {
                            // Only entries of the concrete Surface class are counted; null entries
                            // and entries of any other type are skipped.
                            if (surface is Surface surfacecs)
                            {
                                // One statistics row per surface, labelled with its DisplayName
                                // and counting its Faces. Two surfaces with equal names give two
                                // rows unless the record's IsEqualTo treats them as equal.
                                AddImportWarning(new CountSummary(surfacecs.DisplayName, EnumImportWarningCategory.ImportResourceStatistics, surfacecs.Faces.Count));
                            }
                        }
                    }
                }
            }
            #endregion 
            #region Error Summaries
            // One counter per summary group, filled in a single pass over the bag. The bag also
            // holds the statistics items just added, but their categories match no case and are
            // not counted.
            int countIsWarningOcxConverter = 0, countLimitWarning = 0, countGeometryWarning = 0, countPlateWarning = 0, countCutOutWarning = 0, countPillarWarning = 0, countStiffenerWarning = 0, countEdgeReinforcementWarning = 0, countPanelWarning = 0, countGraphicsWarning = 0, countBracketWarning = 0, countEndConnectWarning = 0, countVesselPropertiesWarning = 0, countResourceWarnings = 0, countCompartmentWarning = 0;

            // Enumerating a ConcurrentBag walks a snapshot. The ErrorCounter items are added only
            // after this loop, so they are never counted into their own totals.
            foreach (var warning in _importDiagnosisItems)
            {
                // A group's warnings and errors feed the same counter. Only the item's level-1
                // Category is examined, so the level-2 routing of records plays no part in these
                // counts.
                switch (warning.Category)
                {
                    case EnumImportWarningCategory.CompartmentWarning:
                    case EnumImportWarningCategory.CompartmentError:
                        countCompartmentWarning++;
                        break;
                    case EnumImportWarningCategory.VesselDataError:
                    case EnumImportWarningCategory.VesselDataWarning:
                        countVesselPropertiesWarning++;
                        break;
                    case EnumImportWarningCategory.SchemaVersionIncorrect:
                    case EnumImportWarningCategory.UnhandledOcxError:
                    case EnumImportWarningCategory.StiffenerOutOfPanel:
                    case EnumImportWarningCategory.PillarConversionError:
                    case EnumImportWarningCategory.Geo_InvalidLimitedByForPanel:
                    case EnumImportWarningCategory.PlatesConversion:
                    case EnumImportWarningCategory.StiffenersConversion:
                    case EnumImportWarningCategory.Geo_BoundingBoxForPanelCannotBeFound:
                    case EnumImportWarningCategory.Geo_LimitingByCurvedStiffenersIsNotSupportedForPanelsWithMultiplePlates:
                    case EnumImportWarningCategory.ModelInconsistency:
                    case EnumImportWarningCategory.PanelRegionConversion:
                    case EnumImportWarningCategory.OcxConverterWarning:
                    case EnumImportWarningCategory.OcxConverterError:
                        // The eleven converter-specific categories and the two generic converter
                        // categories all feed the converter summary.
                        countIsWarningOcxConverter++; //count is summary for OCX import errors warnings
                        break;
                    case EnumImportWarningCategory.PlateLimitWarning:
                    case EnumImportWarningCategory.PlateLimitError:
                        // Three sets of categories feed countLimitWarning: plate limits, fallback
                        // panels and plain limits. Two PlateLimitError items and one LimitWarning
                        // give a LimitedBy count of 3.
                        countLimitWarning++;
                        break;
                    case EnumImportWarningCategory.LimitFallBackPanelWarning:
                    case EnumImportWarningCategory.LimitFallBackPanelWarning30:
                        countLimitWarning++;
                        break;
                    case EnumImportWarningCategory.GraphicsMeshWarning:
                    case EnumImportWarningCategory.GraphicsMeshError:
                        countGraphicsWarning++;
                        break;
                    case EnumImportWarningCategory.EdgeReinforcementWarning:
                    case EnumImportWarningCategory.EdgeReinforcementError:
                        countEdgeReinforcementWarning++;
                        break;
                    case EnumImportWarningCategory.SurfaceWarning:
                    case EnumImportWarningCategory.SurfaceError:
                    case EnumImportWarningCategory.SurfaceErrorTwoLevels:
                    case EnumImportWarningCategory.CurveWarning:
                    case EnumImportWarningCategory.CurveError:
                        // Surface, curve and edge loop categories together make up the geometry
                        // count. Meshing errors filed as SurfaceError are included here.
                        countGeometryWarning++;   //getting count for all general geometry errors warnings
                        break;
                    case EnumImportWarningCategory.EdgeLoopWarning:
                    case EnumImportWarningCategory.EdgeLoopError:
                        countGeometryWarning++;
                        break;
                    case EnumImportWarningCategory.LimitWarning:
                    case EnumImportWarningCategory.LimitError:
                        countLimitWarning++;
                        break;
                    case EnumImportWarningCategory.PlateWarning:
                    case EnumImportWarningCategory.PlateError:
                        countPlateWarning++;
                        break;
                    case EnumImportWarningCategory.StiffenerWarning:
                    case EnumImportWarningCategory.StiffenerError:
                        countStiffenerWarning++;
                        break;
                    case EnumImportWarningCategory.CutOutWarning:
                    case EnumImportWarningCategory.CutOutError:
                        countCutOutWarning++;
                        break;
                    case EnumImportWarningCategory.PillarWarning:
                    case EnumImportWarningCategory.PillarError:
                        countPillarWarning++;
                        break;
                    case EnumImportWarningCategory.PanelWarning:
                    case EnumImportWarningCategory.PanelError:
                        countPanelWarning++;
                        break;
                    case EnumImportWarningCategory.BracketWarning:
                    case EnumImportWarningCategory.BracketError:
                        countBracketWarning++;
                        break;
                    case EnumImportWarningCategory.EndConnectionWarning:
                    case EnumImportWarningCategory.EndConnectionError:
                        countEndConnectWarning++;
                        break;
                    case EnumImportWarningCategory.UnsupportedTypeWarning:
                    case EnumImportWarningCategory.GeneralWarning:
                        // Unsupported type and general warnings are reported together as import
                        // resource errors.
                        countResourceWarnings++;
                        break;
                }
            }

            //boolean summary test, to see is there is any of the error of warning type for each group
            if (countIsWarningOcxConverter > 0)
            {
                // A summary row is added only for a group with a non-zero count. A run with no
                // problems adds no ErrorCounter rows, and the summary tables are then written
                // empty.
                AddImportWarning(new ErrorCounter("Number of OCX converter errors and warnings", EnumImportWarningCategory.OcxConverterSummary, countIsWarningOcxConverter));
            }
            if (countLimitWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of LimitedBy errors and warnings", EnumImportWarningCategory.LimitWarningsSummary, countLimitWarning));
            }
            if (countGeometryWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Geometry errors and warnings", EnumImportWarningCategory.GeometryWarningsSummary, countGeometryWarning));
            }
            if (countPlateWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Plate errors and warnings", EnumImportWarningCategory.PlateWarningsSummary, countPlateWarning));
            }
            if (countStiffenerWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Stiffener errors and warnings", EnumImportWarningCategory.StiffenerWarningsSummary, countStiffenerWarning));
            }
            if (countCutOutWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Cut Out errors and warnings", EnumImportWarningCategory.CutOutWarningsSummary, countCutOutWarning));
            }
            if (countCompartmentWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Compartment errors and warnings", EnumImportWarningCategory.CompartmentWarningsSummary, countCompartmentWarning));
            }
            if (countPillarWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Pillar errors and warnings", EnumImportWarningCategory.PillarWarningsSummary, countPillarWarning));
            }
            if (countEdgeReinforcementWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Edge Reinforcement errors and warnings", EnumImportWarningCategory.EdgeReinforcementsSummary, countEdgeReinforcementWarning));
            }
            if (countPanelWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Panel errors and warnings", EnumImportWarningCategory.PanelWarningsSummary, countPanelWarning));
            }
            if (countGraphicsWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Graphics mesh errors and warnings", EnumImportWarningCategory.GraphicsMeshWarningsSummary, countGraphicsWarning));
            }
            if (countBracketWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Bracket errors and warnings", EnumImportWarningCategory.BracketWarningsSummary, countBracketWarning));
            }
            if (countEndConnectWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of End Connection errors and warnings", EnumImportWarningCategory.EndConnectionsSummary, countEndConnectWarning));
            }
            if (countVesselPropertiesWarning > 0)
            {
                AddImportWarning(new ErrorCounter("Number of Ship data errors and warnings", EnumImportWarningCategory.VesselDataWarningsSummary, countVesselPropertiesWarning));
            }
            if (countResourceWarnings > 0)
            {
                // Every ErrorCounter added here is still in the bag when
                // CreateImportDiagnosticsDataSets distributes it, so the summaries reach their
                // tables in the same run.
                AddImportWarning(new ErrorCounter("Number of Import resource errors", EnumImportWarningCategory.ImportResourceWarningsSummary, countResourceWarnings));
            }
            #endregion
        }
        /// <summary>
        /// This is the top function that add summaries, write warnings to hdf5 file(with the support functions fr writing metadata).
        /// This should "dump" importDiagnosisItems and create datasets for all hdf5 reports in importresults.h5f
        /// </summary>
        /// <param name="partConcept"></param>
        public override void CreateImportDiagnosticsDataSets(IGeometryPartConcept partConcept)
        {
            try
            {
                // This must run before the tables are filled, because the statistics and
                // ErrorCounter items it adds to the bag have to be distributed with everything
                // else.
                CalculateDiagnosticsSummary(partConcept);

                // Tables from a previous run are dropped, so each run writes only its own rows.
                ListOfWarningTables.Clear();
                ListOfLevel2WarningTables.Clear();
                //Creating all the tables per category
                foreach (EnumImportWarningCategory category in Enum.GetValues(typeof(EnumImportWarningCategory)))
                {
                    // A table is created for every enum member, including those with no rows.
                    // Every category dataset is therefore written on each run, possibly empty,
                    // which replaces any earlier content for that cross-section.
                    ImportWarningTable warningTable = new ImportWarningTable(category);
                    ListOfWarningTables.Add(category, warningTable);
                }
                foreach (EnumImportWarningCategoryLevel2 category in Enum.GetValues(typeof(EnumImportWarningCategoryLevel2)))
                {
                    // None marks records that belong in the level-1 tables, so it gets no table of
                    // its own.
                    if (category != EnumImportWarningCategoryLevel2.None)
                    {
                        ImportWarningTable warningTable = new ImportWarningTable(category);
                        ListOfLevel2WarningTables.Add(category, warningTable);
                    }
                }
                // Distribution runs sequentially over a snapshot of the bag, which is why the
                // tables can be plain lists.
                foreach (var diagnosisitem in _importDiagnosisItems)
                {
                    DoDiagnosisConceptMappingAddToTables(diagnosisitem); //Imports diagnosis from OCx
                }
                // The bag is emptied once its items are in tables. A later call starts only from
                // warnings added after this point, and HasImportDiagnostics then depends on the
                // dictionaries alone.
                ClearDiagnosisItems(_importDiagnosisItems);

                //Creating all the datasets for hdf5 and write datasets

                foreach (KeyValuePair<EnumImportWarningCategory, ImportWarningTable> val in ListOfWarningTables)
                {
                    //writing the data table
                    DualRuleTaskExecutionContext context = new DualRuleTaskExecutionContext();
                    // The results file location is read from Diagnostics.ResultStoragePath for
                    // every table, so it must be set before this call.
                    context["HDF5Path"] =  Diagnostics.ResultStoragePath;
                    // The group path is the category prefix plus the cross-section name;
                    // PlateWarnings/ with CS1 gives PlateWarnings/CS1. It is stored under the
                    // category's own context key.
                    context[val.Value.HDF5ResultsPathContext] = val.Value.HDF5ResultsPathTemplate + ConceptMap.CrossSectionName;
                    // The writer receives an array copy of the rows. The array is empty when no
                    // records were routed to this category.
                    context[val.Value.HDF5ResultsArrayContext] = val.Value.TableForHDF5.ToArray();
                    new WriteRuleObjectsToHDF5
                    {
                        // HDF5Group and ItemArrayName name the context keys filled above.
                        // ReplaceAll is set for the data tables, while the metadata writes leave
                        // the mode at its default.
                        HDF5Group = val.Value.HDF5ResultsPathContext,
                        HDF5Table = val.Value.HD5FTableName,
                        ItemArrayName = val.Value.HDF5ResultsArrayContext,
                        Mode = HDF5Mode.ReplaceAll
                    }.Execute(null, context);
                }
                //Writes all metadata for the warnings and errors
                AddMetaDataTables(ListOfWarningTables);
                // Creating all the datasets for hdf5 and write datasets
                foreach (KeyValuePair<EnumImportWarningCategoryLevel2, ImportWarningTable> val in ListOfLevel2WarningTables)
                {
                    // Level-2 tables are written the same way, after all level-1 data and
                    // metadata.
                    DualRuleTaskExecutionContext context = new DualRuleTaskExecutionContext();
                    context["HDF5Path"] =  Diagnostics.ResultStoragePath;
                    context[val.Value.HDF5ResultsPathContext] = val.Value.HDF5ResultsPathTemplate + ConceptMap.CrossSectionName;
                    context[val.Value.HDF5ResultsArrayContext] = val.Value.TableForHDF5.ToArray();
                    new WriteRuleObjectsToHDF5
                    {
                        HDF5Group = val.Value.HDF5ResultsPathContext,
                        HDF5Table = val.Value.HD5FTableName,
                        ItemArrayName = val.Value.HDF5ResultsArrayContext,
                        Mode = HDF5Mode.ReplaceAll
                    }.Execute(null, context);
                }
                //Writes all metadata for the warnings and errors
                AddMetaDataTablesLevel2(ListOfLevel2WarningTables);

            }
            catch (Exception e)
            {
                // Logs the exception message under the import log category before it propagates.
                LogService.ErrorMessage(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceImportCategory, e.Message, true);
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers see the real failure point.
                throw;
            }
        }
    }
}
