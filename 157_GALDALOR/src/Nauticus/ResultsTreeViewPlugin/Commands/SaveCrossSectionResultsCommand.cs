/*
 * Saves the results of a cross-section calculation from the results tree in one of three formats
 * the user picks in a save dialog. Execute routes by file extension. An .xml or .csv name goes
 * through SaveSummaryResultsAsXml, which finds the cross-section result in the workspace and
 * builds plate, stiffener and transverse-stiffener summary tables into an XML tree; that tree is
 * then either serialized or handed to ToCSV. Any other name is written as HDF5 by SaveResultsAsH5
 * from the command's own calculation results. ToCSV runs on a background task and writes many
 * semicolon-separated files beside the chosen one: one per summary table, one per pressure profile
 * table via ToCSVPressure, ToCSVPressureOneBlock and ExportCSVData, and a hull girder load table
 * from ToCSVHullGirderLoads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ResultXml;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Commands
{
    /// <summary>
    /// WPF command bound to a results-tree entry. It holds the calculation results used for the
    /// HDF5 export and the cross-section part used for the XML and CSV exports, and chooses between
    /// them from the file name picked in Execute.
    /// </summary>
    public class SaveCrossSectionResultsCommand : ICommand
    {
        /// <summary>
        /// Used only by CanExecute and by the HDF5 branch of Execute; the XML and CSV branches read
        /// results through the cross-section part instead.
        /// </summary>
        private readonly List<CalculationResult> _calculationResults;
        /// <summary>
        /// Must be a CrossSectionPart at run time, because Execute casts it to that class to get
        /// the structural object.
        /// </summary>
        private readonly ICrossSectionPart _csPart;

        /// <summary>
        /// Shared across all calls because the members are static; the strength provider labels
        /// every yielding pressure profile node and the fatigue provider labels the stiffener
        /// pressure node built in SaveSummaryResultsAsXml.
        /// </summary>
        private static readonly ITreeNodeDescriptionProvider StrengthAssessmentDescriptions = new StrengthAssessmentTreeNodeDescriptionProvider();
        private static readonly ITreeNodeDescriptionProvider FatigueAssessmentDescriptions = new FatigueAssessmentTreeNodeDescriptionProvider();

        /// <summary>
        /// Stores the list reference as passed, so results added to that list later are seen by
        /// CanExecute and the HDF5 export.
        /// </summary>
        public SaveCrossSectionResultsCommand(List<CalculationResult> calculationResults, ICrossSectionPart csPart)
        {
            _calculationResults = calculationResults;
            _csPart = csPart;
        }

        /// <summary>
        /// Starts with an empty handler so the event is never null when raised.
        /// </summary>
        public event EventHandler CanExecuteChanged = (c, d) => { };

        /// <summary>
        /// The command is enabled as soon as one calculation has a non-null Results. An empty list
        /// gives false, and so does a list whose every entry has null Results.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            bool canExecute = false;
            // Returns on the first match, so the local flag is only reached, still false, when no
            // entry has results.
            foreach (CalculationResult calculationResult in _calculationResults)
            {
                if (calculationResult.Results != null)
                    return true;
            }

            return canExecute;
        }

        /// <summary>
        /// Asks for a target file, shows a wait cursor, and dispatches on the file name's ending. A
        /// cancelled dialog returns before any cursor change or file removal.
        /// </summary>
        public void Execute(object parameter)
        {
            // The filter order matters only for the dialog: HDF5 is first and is also the default
            // extension, so a name typed without an extension becomes .h5.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                OverwritePrompt = true,
                DefaultExt = ".h5",
                Filter =
                    "HDF5 file -> binary format (.h5)|*.h5|XML results -> CAD (.xml)|*.xml|CSV results -> Excel (.csv)|*.csv",
                Title = "Results"
            };
            // ShowDialog returns a nullable bool; both null and false count as cancel.
            bool? result = saveFileDialog.ShowDialog(Application.Current.MainWindow);
            if (result == null || !result.Value)
            {
                return;
            }
            // Set before any I/O so the user sees the export as busy; the finally block below
            // restores the normal cursor even when an export throws.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // The chosen file is removed first, so no earlier content of it remains for the
                // writers below. OverwritePrompt has already had the user confirm this.
                if (File.Exists(saveFileDialog.FileName))
                {
                    File.Delete(saveFileDialog.FileName);
                }

                // The match is a case-sensitive test on the end of the full path. For example,
                // "run.xml" takes this branch, while "run.XML" falls through to the HDF5 export.
                if (saveFileDialog.FileName.EndsWith("xml"))
                {
                    SaveSummaryResultsAsXml(((CrossSectionPart)_csPart).GetCrossSectionStructuralObject(), saveFileDialog.FileName, "XML");
                    return;
                }
                else if (saveFileDialog.FileName.EndsWith("csv"))
                {
                    SaveSummaryResultsAsXml(((CrossSectionPart)_csPart).GetCrossSectionStructuralObject(), saveFileDialog.FileName, "CSV");

                    return;
                }

                // Reached only for names that end in neither "xml" nor "csv".
                SaveResultsAsH5(saveFileDialog.FileName, _calculationResults);
            }
            finally
            {
                // For the CSV path this runs as soon as ToCSV reaches its first await, which can
                // be before the background export has finished.
                Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// Copies every dataset of every result group into one HDF5 file, using the group path as
        /// its location. A calculation whose Results is null is skipped.
        /// </summary>
        public static void SaveResultsAsH5(string fileName, List<CalculationResult> calculationResults)
        {
            // One storage object serves the whole export, so all groups from all calculations land
            // in the same file.
            ResultDBStorage resultDataExportService = new ResultDBStorage(fileName);
            foreach (CalculationResult calculationResult in calculationResults)
            {
                if (calculationResult.Results == null)
                    continue;
                // Each group path is reused for every dataset inside it, so datasets from
                // different calculations that share a path and name go to the same location.
                foreach (IGroup group in calculationResult.Results)
                {
                    foreach (IDataSet res in group)
                    {
                        resultDataExportService.WriteRows(group.Path, res.Name, res, -1, null);
                    }

                }
            }
        }

        /// <summary>
        /// Builds the summary tree for the first cross-section result of the structural object,
        /// then either serializes it to fileNamePath or exports it as CSV. The type is "XML" or
        /// "CSV", optionally followed by "_TEST". Returns without writing anything when no
        /// cross-section result exists. In CSV mode it also builds the pressure profile node trees
        /// that ToCSV turns into extra files.
        /// </summary>
        public static void SaveSummaryResultsAsXml(IStructuralObject structuralObject, string fileNamePath, string type)
        {
            bool useLogScale = false;

            List<TreeNodeDefinition> pressureResultNodesPdyn = new List<TreeNodeDefinition>();
            List<TreeNodeDefinition> pressureResultNodesPstat = new List<TreeNodeDefinition>();
            List<TreeNodeDefinition> pressureResultNodesPtot = new List<TreeNodeDefinition>();
            List<TreeNodeDefinition> pressureResultNodesPdynIn = new List<TreeNodeDefinition>();

            // A type such as "CSV_TEST" turns on test mode and is reduced to "CSV", so the
            // comparisons with "CSV" below still match.
            bool testMode = false;
            if (type.Contains("_TEST"))
            {
                testMode = true;
                type = type.Replace("_TEST", "");
            }

            // The workspace may not be a PluginWorkspace or may hold no ship data; the
            // null-conditional chain then leaves shipData null, and the rules tag keeps its
            // default value.
            PluginWorkspace ws = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            ShipData.Plugin.Model.ShipData shipData = ws?.Children.OfType<ShipData.Plugin.Model.ShipData>()
                .FirstOrDefault();
            // The rules tag goes into every CSV file name and also selects the rule base. It
            // starts as "MELVENIX", becomes "CSR" for CSR-H ships, and gets an "IACS_" prefix for
            // the IACS variants, for example "IACS_CSR" or "IACS_MELVENIX".
            string rulesName = "MELVENIX";
            if (shipData?.ApplicableRules != null)
            {
                if (shipData.ApplicableRules.IsCsrH)
                    rulesName = "CSR";
                if (shipData.ApplicableRules.IsCsrHIACS2050 || shipData.ApplicableRules.IsMelvenixRv5IACS2050)
                    rulesName = "IACS_" + rulesName;
            }

            // Only the first result returned for this structural object is exported; any further
            // ones are ignored.
            CrossSectionResult crossSectionResult = CrossSectionResultsProvider
                .GetCrossSectionResultsFor((StructuralObject)structuralObject).FirstOrDefault();

            // With nothing to export, no file is written, not even an empty XML document.
            if (crossSectionResult == null)
                return;

            // The frame position is put into the root name and into each section name, so an
            // export can be traced to its frame.
            TreeNodeXml rootNode = new TreeNodeXml
            {
                Name = "Crossection analyses results (" + crossSectionResult.FramePos + ")"
            };

            CrossSectionResultsXml resultXmlData = new CrossSectionResultsXml
            {
                RootNode = rootNode
            };

            // These stay null for an XML export. ToCSVPressureOneBlock returns at once on null, so
            // in that case the pressure blocks produce no files.
            IEnumerable<ITreeNode> extPressureResultNodesPdyn = null;
            IEnumerable<ITreeNode> extPressureResultNodesPstat = null;
            IEnumerable<ITreeNode> extPressureResultNodesPtot = null;
            IEnumerable<ITreeNode> extPressureResultNodesPdynIn = null;
            IEnumerable<ITreeNode> extPressureResultNodesPstatIn = null;
            IEnumerable<ITreeNode> extPressureResultNodesPdynEx = null;
            IEnumerable<ITreeNode> extPressureResultNodesPstatEx = null;
            IEnumerable<ITreeNode> extPressureResultNodesPtotFatigue = null;

            // Only concepts that carry an external reference get an entry. Each entry pairs the
            // panel and script ids with the external id, name and guid, so the XML can link
            // results back to the external model.
            foreach (Guid guid in crossSectionResult.ConceptMap)
            {
                IResultLink link = crossSectionResult.ConceptMap[guid];
                Concept concept = crossSectionResult.ConceptMap.GetConcept(guid) as Concept;

                // The "as Concept" cast yields null for other concept types, so those entries are
                // skipped as well.
                if (concept?.ExternalReference != null)
                {
                    ConceptMapEntryXml entry = new ConceptMapEntryXml
                    {
                        PanelScriptId = link.PanelScriptId,
                        ScriptId = link.ScriptId,
                        ExternalGuid = concept.ExternalReference.GuidID,
                        ExternalId = concept.ExternalReference.ID,
                        ExternalName = concept.ExternalReference.Name
                    };

                    resultXmlData.ConceptMap.Add(entry);
                }
            }
            // The same string names the tree node here and the XML node added later, so both carry
            // the same label.
            string panelsNodeName = "Plates (" + crossSectionResult.FramePos + ")";


            // Builds the plate summary nodes from the "PlateSummary" table under
            // Summary/{CrossSectionName}/{PanelScriptId}. The empty string is passed where the EPP
            // export below passes "EPPId". The four pressure lists above are always empty, so each
            // node definition gets an empty array.
            IEnumerable<ITreeNode> panels = new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                panelsNodeName,
                "Summary/{CrossSectionName}/{PanelScriptId}",
                "PlateSummary",
                "metaPlateSummary",
                "PanelScriptID",
                "PlateScriptID",
                "", crossSectionResult.XPositionInmm,
                useLogScale,
                pressureResultNodesPdyn.ToArray()

            ).GetTreeNodes(crossSectionResult.Results,
                crossSectionResult.ConceptMap);

            // Only the first node's table is exported. If the sequence is empty the whole
            // expression is null and the plate section is left out. A first node that is not a
            // ScantlingResultNode makes the cast throw.
            IResultsTable panelResultsTable = ((ScantlingResultNode)panels.FirstOrDefault())?.GetTable();

            string stiffenerNodeName = "Stiffeners (" + crossSectionResult.FramePos + ")";


            // Same shape as the plate export, but reads the "StiffenerSummary" table and keys rows
            // by StiffenerScriptID. The descriptor lacks DefaultResultNode, which the plate
            // descriptor includes.
            IEnumerable<ITreeNode> stiffeners = new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode),
                stiffenerNodeName,
                "Summary/{CrossSectionName}/{PanelScriptId}",
                "StiffenerSummary",
                "metaStiffenerSummary",
                "PanelScriptID",
                "StiffenerScriptID",
                "", crossSectionResult.XPositionInmm,
                useLogScale,
                pressureResultNodesPstat.ToArray()
            ).GetTreeNodes(crossSectionResult.Results,
                crossSectionResult.ConceptMap);

            IResultsTable stiffenerResultsTable = ((ScantlingResultNode)stiffeners.FirstOrDefault())?.GetTable();

            string trvStiffenerNodeName = "Transverse stiffeners (" + crossSectionResult.FramePos + ")";

            // Transverse stiffeners share the stiffener key column but read their own
            // "TRVStiffenerSummary" table.
            IEnumerable<ITreeNode> trvStiffeners = new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.DefaultScantlingTypeNode),
                trvStiffenerNodeName,
                "Summary/{CrossSectionName}/{PanelScriptId}",
                "TRVStiffenerSummary",
                "metaTrvStiffenerSummary",
                "PanelScriptID",
                "StiffenerScriptID",
                "", crossSectionResult.XPositionInmm,
                useLogScale,
                pressureResultNodesPtot.ToArray()

            ).GetTreeNodes(crossSectionResult.Results,
                crossSectionResult.ConceptMap);

            IResultsTable trvStiffenerResultsTable = ((ScantlingResultNode)trvStiffeners.FirstOrDefault())?.GetTable();

            // Root children are added in a fixed order: plates, stiffeners, transverse stiffeners,
            // then EPP in CSV mode. ToCSV writes one file per child in that order. CSVExtension
            // becomes the file name suffix, for example "Plate_CSR" gives "run_Plate_CSR.csv" for
            // a chosen "run.csv".
            if (panelResultsTable != null)
            {
                ResultTableXml xmlPanelData = new ResultTableXml
                {
                    DataSet = panelResultsTable.DataSet,
                    HasHiddenColumns = panelResultsTable.HasHiddenColumns,
                    MetaData = panelResultsTable.MetaData,
                    CSVExtension = "Plate_" + rulesName
                };

                TreeNodeXml nodeXml = new TreeNodeXml
                {
                    Name = panelsNodeName,
                    ResultTable = xmlPanelData
                };


                rootNode.Children.Add(nodeXml);
            }

            if (stiffenerResultsTable != null)
            {
                ResultTableXml xmlStiffenerData = new ResultTableXml
                {
                    DataSet = stiffenerResultsTable.DataSet,
                    HasHiddenColumns = stiffenerResultsTable.HasHiddenColumns,
                    MetaData = stiffenerResultsTable.MetaData,
                    CSVExtension = "Stiff_" + rulesName
                };

                TreeNodeXml nodeXml = new TreeNodeXml
                {
                    Name = stiffenerNodeName,
                    ResultTable = xmlStiffenerData
                };


                rootNode.Children.Add(nodeXml);
            }

            if (trvStiffenerResultsTable != null)
            {
                ResultTableXml xmlTrvStiffenerData = new ResultTableXml
                {
                    DataSet = trvStiffenerResultsTable.DataSet,
                    HasHiddenColumns = trvStiffenerResultsTable.HasHiddenColumns,
                    MetaData = trvStiffenerResultsTable.MetaData,
                    CSVExtension = "TranStiff_" + rulesName
                };

                TreeNodeXml nodeXml = new TreeNodeXml
                {
                    Name = trvStiffenerNodeName,
                    ResultTable = xmlTrvStiffenerData
                };


                rootNode.Children.Add(nodeXml);
            }

            // EPP minimum thickness and the pressure profiles are built only for CSV. The XML file
            // holds just the three summary sections and the concept map.
            if (type == "CSV")
            {
                // Reads "PlatesEPP" under MinThickness/{CrossSectionName}/{PanelScriptId}. With
                // "EPPId" as the extra key, the rows are split per EPP rather than per plate.
                IEnumerable<ITreeNode> eppMinThicknessPlates = new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                    "EPP Minimum thickness",
                    "MinThickness/{CrossSectionName}/{PanelScriptId}",
                    "PlatesEPP",
                    "metaMinThickPlates",
                    "PanelScriptID",
                    "PlateScriptID",
                    "EPPId", crossSectionResult.XPositionInmm,
                    useLogScale,
                    pressureResultNodesPdynIn.ToArray()
                ).GetTreeNodes(crossSectionResult.Results,
                    crossSectionResult.ConceptMap);

                IResultsTable eppResultsTable = ((ScantlingResultNode)eppMinThicknessPlates.FirstOrDefault())?.GetTable();

                if (eppResultsTable != null)
                {
                    ResultTableXml rtXml = new ResultTableXml
                    {
                        DataSet = eppResultsTable.DataSet,
                        HasHiddenColumns = eppResultsTable.HasHiddenColumns,
                        MetaData = eppResultsTable.MetaData,
                        CSVExtension = "EPP_" + rulesName
                    };

                    TreeNodeXml nodeXml = new TreeNodeXml
                    {
                        Name = "EPP Minimum thickness",
                        ResultTable = rtXml
                    };


                    rootNode.Children.Add(nodeXml);
                }

                // Pressure data is read from two different layouts. CSR-H ships read one column
                // per pressure kind from the "Plates" table under each panel's Yielding group.
                // Other ships read a separate "EppPressureData*" table per kind directly under
                // Yielding/{CrossSectionName}. Both group rows by loadCondition, DesignLoadSet and
                // loadCase.
                if (shipData?.ApplicableRules?.IsCsrH == true)
                {
                    // Each call differs from its neighbours only in the node label and the source
                    // column name ("P", "P_s", "P_d", "P_s_in" and so on). The variable it fills
                    // decides which file prefix ToCSVPressure gives the result, for example Ptot
                    // for this one.
                    extPressureResultNodesPtot = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "P",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor(
                            "Yielding/{CrossSectionName}/{PanelScriptId}",
                            "Plates",
                            "PanelScriptID",
                            "Panel",
                            "PlateScriptID",
                            "Name",
                            "EPPId",
                            "P", new [] { "loadCondition", "DesignLoadSet", "loadCase"})
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPstat = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Ps (internal + external)",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor(
                            "Yielding/{CrossSectionName}/{PanelScriptId}",
                            "Plates",
                            "PanelScriptID",
                            "Panel",
                            "PlateScriptID",
                            "Name",
                            "EPPId",
                            "P_s",
                            new [] { "loadCondition", "DesignLoadSet", "loadCase"})
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPdyn = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Pd (internal + external)",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor(
                            "Yielding/{CrossSectionName}/{PanelScriptId}",
                            "Plates",
                            "PanelScriptID",
                            "Panel",
                            "PlateScriptID",
                            "Name",
                            "EPPId",
                            "P_d",
                            new [] { "loadCondition", "DesignLoadSet", "loadCase"})
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPstatIn = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Ps internal",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor(
                            "Yielding/{CrossSectionName}/{PanelScriptId}",
                            "Plates",
                            "PanelScriptID",
                            "Panel",
                            "PlateScriptID",
                            "Name",
                            "EPPId",
                            "P_s_in",
                            new [] { "loadCondition", "DesignLoadSet", "loadCase"})
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPdynIn = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Pd internal",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor(
                            "Yielding/{CrossSectionName}/{PanelScriptId}",
                            "Plates",
                            "PanelScriptID",
                            "Panel",
                            "PlateScriptID",
                            "Name",
                            "EPPId",
                            "P_d_in",
                            new [] { "loadCondition", "DesignLoadSet", "loadCase"})
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPstatEx = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Ps external",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor(
                            "Yielding/{CrossSectionName}/{PanelScriptId}",
                            "Plates",
                            "PanelScriptID",
                            "Panel",
                            "PlateScriptID",
                            "Name",
                            "EPPId",
                            "P_s_ex",
                            new [] { "loadCondition", "DesignLoadSet", "loadCase"})
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPdynEx = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Pd external",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor(
                            "Yielding/{CrossSectionName}/{PanelScriptId}",
                            "Plates",
                            "PanelScriptID",
                            "Panel",
                            "PlateScriptID",
                            "Name",
                            "EPPId",
                            "P_d_ex",
                            new [] { "loadCondition", "DesignLoadSet", "loadCase"})
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    // The fatigue pressure node is built the same way in both branches. It reads
                    // the "P_tot" column of "FatigueIntermediateResults" per stiffener with no
                    // filter entries, so its export does not depend on the rule set.
                    extPressureResultNodesPtotFatigue = new ProfilePlotOnStiffenerNodeDefinition(
                        "P tot",
                        FatigueAssessmentDescriptions,
                        ProfilePlotOnStiffenerResultsFacade.GetConstructor(
                            "Fatigue/{CrossSectionName}",
                            "FatigueIntermediateResults",
                            "P_tot",
                            new [] { "LoadCondition", "LoadCase" },
                            new FilterEntry[] {},"StiffenerScriptId", "PanelScriptId"
                            )
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);
                }
                else
                {
                    // Table names follow one pattern: "EppPressureData" for the total, then an
                    // "_Pd" or "_Ps" suffix, then an optional "_in" or "_ex" suffix.
                    extPressureResultNodesPtot = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "P",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade.GetConstructor(
                            "Yielding/{CrossSectionName}",
                            "EppPressureData")
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPdyn = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Pd (internal + external)",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade.GetConstructor(
                            "Yielding/{CrossSectionName}",
                            "EppPressureData_Pd")
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPstat = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Ps (internal + external)",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade.GetConstructor(
                            "Yielding/{CrossSectionName}",
                            "EppPressureData_Ps")
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPdynIn = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Pd internal",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade.GetConstructor(
                            "Yielding/{CrossSectionName}",
                            "EppPressureData_Pd_in")
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPstatIn = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Ps internal",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade.GetConstructor(
                            "Yielding/{CrossSectionName}",
                            "EppPressureData_Ps_in")
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPdynEx = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Pd external",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade.GetConstructor(
                            "Yielding/{CrossSectionName}",
                            "EppPressureData_Pd_ex")
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    extPressureResultNodesPstatEx = new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(
                        "Ps external",
                        StrengthAssessmentDescriptions,
                        ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade.GetConstructor(
                            "Yielding/{CrossSectionName}",
                            "EppPressureData_Ps_ex")
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);

                    // Same definition as the fatigue node in the CSR-H branch, so fatigue files
                    // come out identical whichever branch runs.
                    extPressureResultNodesPtotFatigue = new ProfilePlotOnStiffenerNodeDefinition(
                        "P tot",
                        FatigueAssessmentDescriptions,
                        ProfilePlotOnStiffenerResultsFacade.GetConstructor(
                            "Fatigue/{CrossSectionName}",
                            "FatigueIntermediateResults",
                            "P_tot",
                            new [] { "LoadCondition", "LoadCase" },
                            new FilterEntry[] { }, "StiffenerScriptId", "PanelScriptId"
                        )
                    ).GetTreeNodes(
                        crossSectionResult.Results,
                        crossSectionResult.ConceptMap);
                }

            }

            // The node trees built above exist only for CSV, so only this branch uses them. The
            // XML branch writes the tree alone.
            if (type == "CSV")
            {
                ToCSV(testMode, fileNamePath, resultXmlData, rulesName, extPressureResultNodesPdyn, extPressureResultNodesPstat, extPressureResultNodesPtot, extPressureResultNodesPdynIn,
                    extPressureResultNodesPstatIn, extPressureResultNodesPdynEx, extPressureResultNodesPstatEx, extPressureResultNodesPtotFatigue);
            }
            else
            {
                // FileMode.Create truncates any existing file, so a rerun leaves no trailing bytes
                // from a longer earlier export.
                using (FileStream fileStream = new FileStream(fileNamePath, FileMode.Create, FileAccess.Write))
                {
                    ResultTreeXmlSerializer.Serialize(fileStream, resultXmlData);
                }
            }

        }

        /// <summary>
        /// Writes one pressure profile table to its own semicolon-separated file. The header is
        /// built from column metadata and each row is then written cell by cell. When mainCSVStream
        /// is null (test mode), doubles in plot data use a fixed-width scientific format and no log
        /// line is written. isYielding is false for stiffener tables, which adds Y and Z header
        /// cells after a Profile column.
        /// </summary>
        private static void ExportCSVData(string rulesName, string fileNamePath, StreamWriter mainCSVStream, bool isYielding, IResultsTable resultsTable)
        {
            // "{0:G}" gives the shortest general form. The test format gives width 12 with four
            // decimals in exponent form, for example 1234.5 becomes " 1.2345E+03", so outputs line
            // up and compare stably.
            string doubleFmt = "{0:G}";
            if (mainCSVStream == null)
            {
                doubleFmt = "{0,12:0.0000E+00}";
            }

            Console.WriteLine($"Export CSV: {fileNamePath}");

            if (mainCSVStream != null)
                mainCSVStream.WriteLine($"Export CSV: {fileNamePath}");

            // The StreamWriter overwrites an existing file of the same path, so a rerun replaces
            // each pressure file.
            using (System.IO.StreamWriter file =
                new System.IO.StreamWriter(fileNamePath))
            {
                // col counts only kept columns, so kept names are packed at the front of the
                // arrays and the unused tail stays null. Example: columns PanelScriptID,
                // PlateScriptID, [P_d] give propertyNames PlateScriptID, P_d, null.
                int col = 0;
                string[] propertyNames = new string[resultsTable.MetaData.ColumnsMetaData.Count()];
                string[] displayNames = new string[resultsTable.MetaData.ColumnsMetaData.Count()];
                foreach (IColumnMetaData columnMetaData in resultsTable.MetaData.ColumnsMetaData)
                {
                    // Panel identity columns are dropped, and so is any plate column except
                    // PlateScriptID. The "Panel" test also matches PanelName, so that column is
                    // dropped too.
                    if (columnMetaData.PropertyName.Contains("PanelScriptID"))
                        continue;
                    if (columnMetaData.PropertyName.Contains("Panel"))
                        continue;
                    if (columnMetaData.PropertyName.Contains("Plate") && !columnMetaData.PropertyName.Contains("PlateScriptID"))
                        continue;

                    // Bracketed names are plot-data keys: the brackets are stripped to form the
                    // PlotData lookup key. Their display name is written here and again below,
                    // giving two header cells that match the start and end values written for each
                    // data cell.
                    if (columnMetaData.PropertyName.Contains("["))
                    {
                        propertyNames[col] =
                            columnMetaData.PropertyName.Replace(@"]", @"").Replace(@"[", @"");
                        file.Write(columnMetaData.DisplayName);
                        file.Write(";");

                    }
                    else
                    {
                        propertyNames[col] = columnMetaData.PropertyName;
                    }

                    // PlateScriptID is relabelled PlateId in the header; every other kept column
                    // uses its display name.
                    displayNames[col] = columnMetaData.DisplayName;
                    if (columnMetaData.PropertyName == "PlateScriptID")
                        file.Write("PlateId");
                    else
                        file.Write(columnMetaData.DisplayName);
                    file.Write(";");

                    // A profile cell in stiffener data writes the profile name, Y and Z, so two
                    // extra header cells keep header and data aligned.
                    if (!isYielding && columnMetaData.DisplayName.Contains("Profile"))
                    {
                        file.Write("Y;Z;");
                    }

                    col++;
                }

                file.WriteLine();
                // Rows are matched to columns by name, not by position; the loop runs over every
                // metadata slot and skips the null tail left by the header pass.
                foreach (var r in resultsTable.DataSet)
                {
                    for (int coli = 0; coli <
                                       resultsTable.MetaData.ColumnsMetaData.Count(); coli++)
                    {
                        // A null name marks an unused slot, so no cell and no separator is written
                        // for it.
                        if (propertyNames[coli] == null)
                            continue;

                        // The rules tag decides the EPP row type. With "CSR" in it, non-stiffener
                        // rows are read as design-load-set grouped rows; otherwise they are read
                        // as two-value EPP rows. A row of another type makes the cast throw.
                        if (rulesName.Contains("CSR"))
                        {
                            // Stiffener rows are handled the same way under both rule sets; the
                            // check is repeated in each branch.
                            if (r is ProfilePlotOnStiffenerRow dataStiff)
                            {
                                if (dataStiff.PlotData.TryGetValue(propertyNames[coli], out double value))
                                {
                                    // Stiffener plot data holds a single value, so it is written
                                    // twice to fill the two cells the header gave this column.
                                    file.Write(value);
                                    file.Write(";");
                                    file.Write(value);
                                }
                                else if (propertyNames[coli] == "PanelName")
                                {
                                    file.Write(dataStiff.PanelName);
                                }
                                else if (propertyNames[coli] == "StiffenerNumber")
                                {
                                    file.Write(dataStiff.StiffenerNumber);
                                }
                                else if (propertyNames[coli] == "ProfileName")
                                {
                                    // Writes three cells: profile name, then the Y and Z of the
                                    // stiffener path's start point, matching the "Y;Z;" header
                                    // cells.
                                    file.Write($"{dataStiff.ProfileName};");
                                    file.Write($"{dataStiff.Stiffener.Path.StartPoint.Y};");
                                    file.Write($"{dataStiff.Stiffener.Path.StartPoint.Z}");
                                }
                                else
                                {
                                    // A column with no matching data still gets two zero cells, so
                                    // later columns stay in line with the header.
                                    file.Write("0.0;0.0");
                                }
                            }
                            else
                            {
                               // A failed cast throws InvalidCastException, which ends this file
                               // and then ToCSV's task, and is logged by its catch.
                               var data = (ProfilePlotOnEppGroupedByDesignLoadSetRow)r;

                               if (data.PlotData.TryGetValue(
                                       propertyNames[coli], out ProfilePlotValueWithCoordinatesInMeters valueLimits))
                               {
                                   file.Write((string.Format(doubleFmt, valueLimits.StartValue)));
                                   file.Write(";");
                                   file.Write((string.Format(doubleFmt, valueLimits.EndValue)));
                               }
                               else if (propertyNames[coli] == "PlateScriptID")
                               {
                                   file.Write(data.PlateScriptID);
                               }
                               else if (propertyNames[coli] == "EppId")
                               {
                                   file.Write(data.EppId);
                               }
                               else
                               {
                                   file.Write("0.0;0.0");
                               }
                            }
                        }
                        else if (r is ProfilePlotOnStiffenerRow data)
                        {
                            // Same handling as the CSR stiffener branch above: a single value is
                            // duplicated into two cells, and unknown columns get zero
                            // placeholders.
                            if (data.PlotData.TryGetValue(propertyNames[coli], out double value))
                            {
                                file.Write(value);
                                file.Write(";");
                                file.Write(value);
                            }
                            else if (propertyNames[coli] == "PanelName")
                            {
                                file.Write(data.PanelName);
                            }
                            else if (propertyNames[coli] == "StiffenerNumber")
                            {
                                file.Write(data.StiffenerNumber);
                            }
                            else if (propertyNames[coli] == "ProfileName")
                            {
                                file.Write($"{data.ProfileName};");
                                file.Write($"{data.Stiffener.Path.StartPoint.Y};");
                                file.Write($"{data.Stiffener.Path.StartPoint.Z}");
                            }
                            else
                            {
                                file.Write("0.0;0.0");
                            }
                        }
                        else
                        {
                            // In this branch every non-stiffener row must be a two-value EPP row;
                            // any other row type throws here.
                            var eppData = (ProfilePlotOnEppWithTwoValuesRow)r;

                            if (eppData.PlotData.TryGetValue(
                                    propertyNames[coli], out ProfilePlotValueWithCoordinatesInMeters valueLimits))
                            {
                                file.Write((string.Format(doubleFmt, valueLimits.StartValue)));
                                file.Write(";");
                                file.Write((string.Format(doubleFmt, valueLimits.EndValue)));
                            }
                            else if (propertyNames[coli] == "PlateScriptID")
                            {
                                file.Write(eppData.PlateScriptID);
                            }
                            else if (propertyNames[coli] == "EppId")
                            {
                                file.Write(eppData.EppId);
                            }
                            else
                            {
                                file.Write("0.0;0.0");
                            }
                        }

                        // Each kept column ends with a separator, so every row ends with a
                        // trailing semicolon like the header.
                        file.Write(";");
                    }
                    file.WriteLine();
                }

                file.Close();
            }
        }
        /// <summary>
        /// Exports every table under one pressure kind. File names are built as &lt;chosen
        /// name&gt;_&lt;pressureType&gt;_&lt;rules&gt;_&lt;node&gt;[_&lt;child&gt;].&lt;ext&gt;.
        /// For example, "C:\out\run.csv" with Pdyn, CSR and node "LC1" gives
        /// "C:\out\run_Pdyn_CSR_LC1.csv". Returns at once for a null set, which is the case for XML
        /// exports.
        /// </summary>
        private static void ToCSVPressureOneBlock(string fileNamePath, StreamWriter mainCSVStream, string rulesName, string pressureType, IEnumerable<ITreeNode> pressureResultNodes)
        {
            if (pressureResultNodes == null)
                return;
            // The directory, bare name and extension are split once, so each output file lands
            // beside the chosen file with the same extension.
            string extension = System.IO.Path.GetExtension(fileNamePath);
            string path = System.IO.Path.GetDirectoryName(fileNamePath);
            string prunedName = System.IO.Path.GetFileNameWithoutExtension(fileNamePath);

            // The trees are two or three levels deep. A child that is a stiffener profile node is
            // itself a table. Any other child is a grouping node whose children are EPP tables.
            foreach (ITreeNode pressureResultNode in pressureResultNodes)
            {
                foreach (ITreeNode pressureTypeResultNode in pressureResultNode.Children)
                {
                    // Stiffener tables are exported as non-yielding, which adds Y and Z cells
                    // after profile columns. EPP tables below are exported as yielding.
                    if (pressureTypeResultNode is ProfilePlotOnStiffenerNode)
                    {
                        string addedName = pressureType + "_" + rulesName + "_" + pressureResultNode.Name;
                        string filePath = path + @"\" + prunedName + "_" + addedName + extension;

                        IResultsTable table = ((ProfilePlotOnStiffenerNode)pressureTypeResultNode).GetResultsTable();
                        ExportCSVData(rulesName, filePath, mainCSVStream, false, table);
                    }
                    else
                    {
                        // The file name uses the top node and this grouping child but not the grid
                        // node's own name, so each grid node under the same child writes to the
                        // same path.
                        foreach (ITreeNode gridNode in pressureTypeResultNode.Children)
                        {
                            string addedName = pressureType + "_" + rulesName + "_" + pressureResultNode.Name + "_" +
                                               pressureTypeResultNode.Name;
                            string filePath = path + @"\" + prunedName + "_" + addedName + extension;

                            // Every grandchild is cast to ProfilePlotOnEppNode; a different node
                            // type throws.
                            IResultsTable table = ((ProfilePlotOnEppNode) gridNode).GetResultsTable();
                            ExportCSVData(rulesName, filePath, mainCSVStream, true, table);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Exports each pressure kind in a fixed order, and the prefix given here becomes part of
        /// every file name for that kind. Null sets are skipped inside ToCSVPressureOneBlock.
        /// </summary>
        private static void ToCSVPressure(string fileNamePath, StreamWriter mainCSVStream, string rulesName,
            IEnumerable<ITreeNode> pressureResultNodesPdyn, IEnumerable<ITreeNode> pressureResultNodesPstat,
            IEnumerable<ITreeNode> pressureResultNodesPtot, IEnumerable<ITreeNode> pressureResultNodesPdynIn,
            IEnumerable<ITreeNode> pressureResultNodesPstatIn, IEnumerable<ITreeNode> pressureResultNodesPdynEx,
            IEnumerable<ITreeNode> pressureResultNodesPstatEx, IEnumerable<ITreeNode> pressureResultNodesPtotFatigue)
        {
            
            ToCSVPressureOneBlock(fileNamePath, mainCSVStream, rulesName, "Pdyn", pressureResultNodesPdyn);
            ToCSVPressureOneBlock(fileNamePath, mainCSVStream, rulesName, "Pstat", pressureResultNodesPstat);
            ToCSVPressureOneBlock(fileNamePath, mainCSVStream, rulesName, "Ptot", pressureResultNodesPtot);
            ToCSVPressureOneBlock(fileNamePath, mainCSVStream, rulesName, "Pdyn_in", pressureResultNodesPdynIn);
            ToCSVPressureOneBlock(fileNamePath, mainCSVStream, rulesName, "Pstat_in", pressureResultNodesPstatIn);
            ToCSVPressureOneBlock(fileNamePath, mainCSVStream, rulesName, "Pdyn_ex", pressureResultNodesPdynEx);
            ToCSVPressureOneBlock(fileNamePath, mainCSVStream, rulesName, "Pstat_ex", pressureResultNodesPstatEx);
            ToCSVPressureOneBlock(fileNamePath, mainCSVStream, rulesName, "Ptot_fatigue", pressureResultNodesPtotFatigue);
        }
        /// <summary>
        /// Writes a table of hull girder loads at 21 positions along the length, from x/L 0 to 1 in
        /// steps of 0.05, using the ship from the current workspace. The rules tag picks which rule
        /// base converts x/L to a position and computes the wave loads.
        /// </summary>
        private static void ToCSVHullGirderLoads(string fileNamePath, StreamWriter mainCSVStream, string rulesName)
        {
            PluginWorkspace ws = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            ShipData.Plugin.Model.ShipData shipData = ws?.Children.OfType<ShipData.Plugin.Model.ShipData>()
                .FirstOrDefault();

            // Needs ship data in the workspace; when there is none, shipData is null, the
            // dereference throws, and ToCSV's catch logs the error.
            CsisShip m_CsisShip = new CsisShip(shipData.CsisShipData.VesselId);
            m_CsisShip.SetShipData(shipData.CsisShipData);

            // The ship model is rebuilt from the stored ship data on each export and initialized
            // before any rule-base call reads its dimensions.
            Ship ship = new Ship();
            ship.CsisShip = m_CsisShip;
            ship.Init();

            // x is the fraction of length; it is advanced by addition, and only the two-decimal
            // text of it reaches the file.
            double x = 0;

            Console.WriteLine($"Export CSV: {fileNamePath}");
            double MWVhog = 0;
            double MWVsag = 0;
            double QWVpos = 0;
            double QWVneg = 0;
            using (System.IO.StreamWriter file =
                new System.IO.StreamWriter(fileNamePath))
            {
                // Both branches write the same header, so the column layout is the same whichever
                // rule set is used.
                if (rulesName.Contains("CSR"))
                {
                    file.Write("x/L;X;MSWhog-IACS;MSWsag-IACS;MWVhog-IACS;MWVsag-IACS;MWH-IACS;Mtor-IACS;QSWmax-IACS;QSWmin-IACS;QWVpos-IACS;QWVneg-IACS;");
                }
                else
                {
                    file.Write("x/L;X;MSWhog-IACS;MSWsag-IACS;MWVhog-IACS;MWVsag-IACS;MWH-IACS;Mtor-IACS;QSWmax-IACS;QSWmin-IACS;QWVpos-IACS;QWVneg-IACS;");
                }

                file.WriteLine();
                // i runs 0 to 20 inclusive, which gives 21 rows: x is 0.00, 0.05, up to 1.00.
                for (int i = 0; i <= 20; ++i)
                {
                    double xp;
                    double MSWhog;
                    double MSWsag;
                    double MWH;
                    double Mtor;
                    double QSWmax;
                    double QSWmin;

                    // The rule base that maps x/L to a position is chosen by rulesName. Everything
                    // else in the two branches is parallel. The still-water values come from the
                    // same scenario (ExtremeSea_SD) in both branches.
                    if (rulesName.Contains("CSR"))
                    {
                        // The converted position is written as the X column and is passed as the
                        // position argument of every load call in this branch.
                        xp = CSRHPrescriptiveRuleBase.XdLToXp(ship, x);

                        MSWhog = UtilityMethods.GetStillWaterBendingMomentSA(ship.CsisShip,
                            CSRHLoadScenarioEnum.ExtremeSea_SD, CSRHSagHogEnum.Hogging,
                            CSRHPrescriptiveRuleBase.XdLToXp(ship, x));
                        MSWsag = UtilityMethods.GetStillWaterBendingMomentSA(ship.CsisShip,
                            CSRHLoadScenarioEnum.ExtremeSea_SD, CSRHSagHogEnum.Sagging,
                            CSRHPrescriptiveRuleBase.XdLToXp(ship, x));

                        // The still-water shear is computed for both values of the boolean flag.
                        // The larger is taken as QSWmax and the smaller as QSWmin, so QSWmax is
                        // never below QSWmin.
                        QSWmax = Math.Max(UtilityMethods.GetStillWaterShearForceSA(ship.CsisShip,
                                          CSRHLoadScenarioEnum.ExtremeSea_SD, true,
                                          CSRHPrescriptiveRuleBase.XdLToXp(ship, x)),
                                      UtilityMethods.GetStillWaterShearForceSA(ship.CsisShip,
                                          CSRHLoadScenarioEnum.ExtremeSea_SD, false,
                                          CSRHPrescriptiveRuleBase.XdLToXp(ship, x)));
                        QSWmin = Math.Min(UtilityMethods.GetStillWaterShearForceSA(ship.CsisShip,
                                               CSRHLoadScenarioEnum.ExtremeSea_SD, true,
                                               CSRHPrescriptiveRuleBase.XdLToXp(ship, x)),
                                           UtilityMethods.GetStillWaterShearForceSA(ship.CsisShip,
                                               CSRHLoadScenarioEnum.ExtremeSea_SD, false,
                                               CSRHPrescriptiveRuleBase.XdLToXp(ship, x)));


                        // Vertical wave moments and shear come back through out parameters
                        // declared outside the loop, so each iteration overwrites the previous
                        // values. The final true argument is passed to every wave-load call in
                        // both branches.
                        CSRHPrescriptiveRuleBase.Mwv_OK(ship,
                            CSRHPrescriptiveRuleBase.XdLToXp(ship, x),
                            ship.MainDimensions.T, ship.MainDimensions.Displacement,
                            ship.FlareArea.AreaOfWaterplaneAtTSC_Aw, true, out MWVhog, out MWVsag);

                        MWH = CSRHPrescriptiveRuleBase.Mwh_OK(ship,
                            CSRHPrescriptiveRuleBase.XdLToXp(ship, x),
                            ship.MainDimensions.T, ship.MainDimensions.Displacement,
                            ship.FlareArea.AreaOfWaterplaneAtTSC_Aw, true);
                        Mtor = CSRHPrescriptiveRuleBase.Mwt_OK(ship,
                            CSRHPrescriptiveRuleBase.XdLToXp(ship, x),
                            ship.MainDimensions.T, ship.MainDimensions.Displacement,
                            ship.FlareArea.AreaOfWaterplaneAtTSC_Aw, true);

                        CSRHPrescriptiveRuleBase.Qwv_OK(ship, CSRHPrescriptiveRuleBase.XdLToXp(ship, x),
                            ship.MainDimensions.T, ship.MainDimensions.Displacement,
                            ship.FlareArea.AreaOfWaterplaneAtTSC_Aw, true, out QWVpos, out QWVneg);
                    }
                    else
                    {
                        xp = OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x);

                        MSWhog = UtilityMethods.GetStillWaterBendingMomentSA(ship.CsisShip,
                            CSRHLoadScenarioEnum.ExtremeSea_SD, CSRHSagHogEnum.Hogging,
                            OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x));
                        MSWsag = UtilityMethods.GetStillWaterBendingMomentSA(ship.CsisShip,
                            CSRHLoadScenarioEnum.ExtremeSea_SD, CSRHSagHogEnum.Sagging,
                            OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x));

                        QSWmax = Math.Max(UtilityMethods.GetStillWaterShearForceSA(ship.CsisShip,
                                CSRHLoadScenarioEnum.ExtremeSea_SD, true,
                                OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x)),
                            UtilityMethods.GetStillWaterShearForceSA(ship.CsisShip,
                                CSRHLoadScenarioEnum.ExtremeSea_SD, false,
                                OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x)));
                        QSWmin = Math.Min(UtilityMethods.GetStillWaterShearForceSA(ship.CsisShip,
                                    CSRHLoadScenarioEnum.ExtremeSea_SD, true,
                                    OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x)),
                                UtilityMethods.GetStillWaterShearForceSA(ship.CsisShip,
                                    CSRHLoadScenarioEnum.ExtremeSea_SD, false,
                                    OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x)));


                        OBBEBEXPrescriptiveRuleBase.Mwv_OK(ship,
                            OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x),
                            ship.MainDimensions.T, ship.MainDimensions.Displacement,
                            ship.FlareArea.AreaOfWaterplaneAtTSC_Aw, true, out MWVhog, out MWVsag);

                        MWH = OBBEBEXPrescriptiveRuleBase.Mwh_OK(ship,
                            OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x),
                            ship.MainDimensions.T, ship.MainDimensions.Displacement,
                            ship.FlareArea.AreaOfWaterplaneAtTSC_Aw, true);
                        Mtor = OBBEBEXPrescriptiveRuleBase.Mwt_OK(ship,
                            OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x),
                            ship.MainDimensions.T, ship.MainDimensions.Displacement,
                            ship.FlareArea.AreaOfWaterplaneAtTSC_Aw, true);

                        OBBEBEXPrescriptiveRuleBase.Qwv_OK(ship, OBBEBEXPrescriptiveRuleBase.XdLToXp(ship, x),
                            ship.MainDimensions.T, ship.MainDimensions.Displacement,
                            ship.FlareArea.AreaOfWaterplaneAtTSC_Aw, true, out QWVpos, out QWVneg);
                    }

                    // Values are written in header order. MSWhog uses one decimal and every other
                    // value two, each followed by a separator, so rows end with a trailing
                    // semicolon.
                    file.Write($"{x:F2};");
                    file.Write($"{xp:F2};");
                    file.Write($"{MSWhog:F1};");
                    file.Write($"{MSWsag:F2};");
                    file.Write($"{MWVhog:F2};");
                    file.Write($"{MWVsag:F2};");
                    file.Write($"{MWH:F2};");
                    file.Write($"{Mtor:F2};");
                    file.Write($"{QSWmax:F2};");
                    file.Write($"{QSWmin:F2};");
                    file.Write($"{QWVpos:F2};");
                    file.Write($"{QWVneg:F2};");
                    
                    file.WriteLine();

                    // After the last row x reaches about 1.05, but the loop has ended by then.
                    x += 0.05;
                }
                file.Close();
            }
        }
        /// <summary>
        /// Writes every CSV output on a background task. The chosen file gets one marker line. A
        /// log file named &lt;chosen name&gt;_&lt;rules&gt; lists the exported paths. Each summary
        /// table goes to its own file, then all pressure blocks, then the hull girder loads. As an
        /// async void method it returns to the caller at the await, and errors are only logged. In
        /// test mode it blocks until the files are written, changes no cursor, and passes a null
        /// log stream so no paths are logged to it.
        /// </summary>
        private static async void ToCSV(bool testMode, string fileNamePath, CrossSectionResultsXml csResult, string rulesName,
            IEnumerable<ITreeNode> pressureResultNodesPdyn, IEnumerable<ITreeNode> pressureResultNodesPstat,
            IEnumerable<ITreeNode> pressureResultNodesPtot, IEnumerable<ITreeNode> pressureResultNodesPdynIn,
            IEnumerable<ITreeNode> pressureResultNodesPstatIn, IEnumerable<ITreeNode> pressureResultNodesPdynEx,
            IEnumerable<ITreeNode> pressureResultNodesPstatEx, IEnumerable<ITreeNode> pressureResultNodesPtotFatigue)
        {
            // Brings the output tool window forward, where the Console progress lines are
            // presumably shown; a missing dialog service is skipped by the null-conditional call.
            ServiceContainer.Current.Resolve<IDockDialogService>()?.ActivateWindowByName(
                "OutputToolWindow", false);
            // Same choice as in ExportCSVData: general format normally, fixed-width scientific in
            // test mode. Here it applies to double properties of the summary rows.
            string doubleFmt = "{0:G}";
            if (testMode)
            {
                doubleFmt = "{0,12:0.0000E+00}";
            }

            // Test runs leave the cursor alone, which avoids touching WPF state outside a UI
            // session.
            if (!testMode)
            {
                Mouse.OverrideCursor = Cursors.Wait;
            }

            try
            {
                // All file work runs off the UI thread. The lambda captures fileNamePath, which is
                // reassigned inside it before the hull girder export.
                Task saveTask = Task.Run(() =>
                {
                    Console.WriteLine("Export CSV: Start");


                    string extension = System.IO.Path.GetExtension(fileNamePath);
                    string path = System.IO.Path.GetDirectoryName(fileNamePath);
                    string prunedName = System.IO.Path.GetFileNameWithoutExtension(fileNamePath);

                    // The file the user chose receives only the line "Export CSV"; the data goes
                    // into the companion files written next to it.
                    using (System.IO.StreamWriter file =
                        new System.IO.StreamWriter(fileNamePath))
                    {
                        file.WriteLine("Export CSV");
                        file.Close();
                    }

                    // The log file stays open for the whole export so each step can append its
                    // path. For "C:\out\run.csv" with rules "CSR" it is "C:\out\run_CSR.csv".
                    using (System.IO.StreamWriter mainCSVStream =
                        new System.IO.StreamWriter(path + @"\" + prunedName + "_" + rulesName + extension))
                    {
                        // Each root child is assumed to carry a ResultTable; every node added by
                        // SaveSummaryResultsAsXml does. CSVExtension turns into the file suffix,
                        // for example "run_Stiff_CSR.csv".
                        foreach (TreeNodeXml xmlTreeNode in csResult.RootNode.Children)
                        {
                            string addedName = xmlTreeNode.ResultTable.CSVExtension;
                            string fileName = path + @"\" + prunedName + "_" + addedName + extension;

                            Console.WriteLine($"Export CSV: {fileName}");

                            if (!testMode)
                                mainCSVStream.WriteLine($"Export CSV: {fileName}");

                            // The header comes from the XML column metadata, while the values
                            // below come from each row's public properties. The two lists are
                            // produced independently, so their order and count are not tied
                            // together by this code.
                            using (System.IO.StreamWriter file =
                                new System.IO.StreamWriter(fileName))
                            {
                                // Summary headers use raw property names, unlike the display names
                                // used in the pressure files.
                                foreach (ColumnMetaData columrMetaData in xmlTreeNode.ResultTable.MetaDataXml.ColumnsMetaDataXml)
                                {
                                    file.Write(columrMetaData.PropertyName);
                                    file.Write(";");
                                }

                                file.WriteLine();
                                // ToList takes a snapshot of the dataset before writing, so the
                                // loop works over a fixed list of rows.
                                foreach (var r in xmlTreeNode.ResultTable.DataSet.ToList())
                                {
                                    Type type = r.GetType();
                                    BindingFlags bindingFlags = (BindingFlags.Instance | BindingFlags.Public);
                                    // Every public instance property is written, in the order
                                    // reflection returns them. Doubles go through doubleFmt; other
                                    // values are written through Write(object), which writes
                                    // nothing for a null value.
                                    foreach (PropertyInfo propertyInfo in type.GetProperties(bindingFlags))
                                    {
                                        if (propertyInfo.PropertyType == typeof(double))
                                            file.Write(string.Format(doubleFmt, (double)propertyInfo.GetValue(r, null)));
                                        else
                                            file.Write(propertyInfo.GetValue(r, null));
                                        file.Write(";");
                                    }

                                    file.WriteLine();
                                }

                                file.Close();
                            }
                        }

                        // In test mode the log stream is replaced by null. That both stops the
                        // per-file log lines and switches the pressure files to the scientific
                        // format.
                        ToCSVPressure(fileNamePath, testMode ? null : mainCSVStream, rulesName, pressureResultNodesPdyn, pressureResultNodesPstat,
                            pressureResultNodesPtot, pressureResultNodesPdynIn, pressureResultNodesPstatIn, pressureResultNodesPdynEx,
                            pressureResultNodesPstatEx, pressureResultNodesPtotFatigue);

                        // Reassigning the captured path only changes what this lambda passes on;
                        // the hull girder file is named like "C:\out\run_HullGirderLoads_CSR.csv".
                        fileNamePath = path + @"\" + prunedName + "_HullGirderLoads_" + rulesName + extension;
                        ToCSVHullGirderLoads(fileNamePath, testMode ? null : mainCSVStream, rulesName);
                    }

                    Console.WriteLine("Export CSV: End");
                });
                // Waiting blocks the caller until all files exist, so a test can read them right
                // away; Wait wraps a task error in an AggregateException, which the catch also
                // logs. The UI path awaits instead, so the window stays responsive.
                if (testMode)
                {
                    saveTask.Wait(); 
                }
                else
                {
                    await saveTask; 
                }
            }
            catch (Exception e)
            {
                // Any failure, whether in the task or in starting it, is logged rather than
                // rethrown. Because this method is async void, an exception escaping it would not
                // reach Execute.
                LogService.ErrorMessage("Export CSV", "unexpected error", e);
            }

            // Runs after the export finishes or fails, so the wait cursor set above is cleared at
            // the end in either case.
            if (!testMode)
            {
                Mouse.OverrideCursor = null;
            }

        }
    }
}
