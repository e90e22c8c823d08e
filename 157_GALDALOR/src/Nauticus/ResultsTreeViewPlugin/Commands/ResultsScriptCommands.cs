/*
 * Writes analysis results to files after an analysis finishes, instead of at the moment a script
 * asks for them. The Initialize methods only store a target path on the cross-section's structural
 * object and raise a write flag. The handlers subscribed in the constructor read and clear those
 * flags when a CrossSectionAnalysisCompleted or TrvBulkheadAnalysisCompleted message arrives. A
 * cross-section completion writes the summary XML and saves the capacity model. A bulkhead
 * completion builds a tree of plate, stiffener and transverse stiffener result tables and
 * serializes it to the result path. The flags must therefore be set before the analysis runs, and
 * an instance must exist so that the handlers are subscribed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ResultXml;
using GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.Commands;
using Microsoft.Win32;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.RuleInprocService.Services;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Commands
{

    /// <summary>
    /// Instances do their work through event subscriptions, so an instance has to be created before
    /// the analyses whose results it should write are run.
    /// </summary>
    public class ResultsScriptCommands
    {
        public ResultsScriptCommands()
        {
            // Each instance subscribes its own handlers, and the subscriptions stay for as long as
            // the aggregator holds them.
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            eventAggregator.Subscribe<CrossSectionAnalysisCompleted>(CrossSectionAnalysisCompletedHandler);
            eventAggregator.Subscribe<TrvBulkheadAnalysisCompleted>(TrvBulkheadAnalysisCompletedHandler);
        }

        private void CrossSectionAnalysisCompletedHandler(CrossSectionAnalysisCompleted message)
        {
            var runAnalysesCommandProvider = ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>();

            // A message without a structural object has nothing to write and is ignored.
            if (message.StructuralObject == null) return;
            try
            {
                // The flag is set by InitializeResultXmlFile and cleared before writing. A later
                // completion then writes nothing unless the flag is requested again, even if this
                // write throws.
                if (message.StructuralObject.WriteResultFile)
                {
                    message.StructuralObject.WriteResultFile = false;
                    // Writes the summary in "XML" format to the path that was stored when the flag
                    // was set.
                    SaveCrossSectionResultsCommand.SaveSummaryResultsAsXml(message.StructuralObject,
                        message.StructuralObject.ResultFileNamePath, "XML");
                }

                // The flag is set by InitializeCapacityModelFile and, as with the result file,
                // cleared before the save is attempted.
                if (message.StructuralObject.WriteCapacityModel)
                {
                    // The save needs the object to be a StructuralObject whose first analysis
                    // holds a CrossSectionWrapper capacity model. If not, the cast gives null and
                    // the exception that follows is caught below.
                    message.StructuralObject.WriteCapacityModel = false;
                    ((message.StructuralObject as StructuralObject).Analyses[0].CapacityModel as CrossSectionWrapper).CrossSection.SaveAsPWX(message.StructuralObject.CapacityModelFileNamePath);
                }

            }
            catch (Exception e)
            {
                // Exceptions are printed to the console and not rethrown, so a failed write never
                // reaches the publisher of the message. Any steps after the failing one are
                // skipped.
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Turns the first transverse bulkhead result of the structural object into a result tree
        /// of three tables and serializes it to ResultFileNamePath.
        /// </summary>
        private void TrvBulkheadAnalysisCompletedHandler(TrvBulkheadAnalysisCompleted obj)
        {
            // The message is ignored when it carries no structural object, just as in the
            // cross-section handler.
            if (obj.StructuralObject == null) { return; }
            try
            {
                if (obj.StructuralObject.WriteResultFile)
                {
                    // The flag is cleared before any work, so each request produces at most one
                    // write attempt.
                    obj.StructuralObject.WriteResultFile = false;
                    // Each of the three node definitions below gets the same no-grid-label setting
                    // and an empty set of extra columns.
                    var labelGrid = false;
                    var plateColumns = new List<TreeNodeDefinition>();
                    var stiffenerColumns = new List<TreeNodeDefinition>();
                    var transverseStiffenerColumns = new List<TreeNodeDefinition>();

                    // Fetch the transverse bulkhead result.
                    TransverseBulkheadResult transverseBulkheadResult = new TransverseBulkheadResultsProvider().GetTransverseBulkheadResultsFor((StructuralObject)obj.StructuralObject).FirstOrDefault();

                    // Only the first bulkhead result is used. Its frame position labels the root
                    // and each child node.
                    var transverseBulkheadRoot = new TreeNodeXml { Name = $"Transverse bulkhead analyses results ({transverseBulkheadResult.FramePos})" };
                    // The root node object is linked here and filled with children later. Those
                    // children are in place when the document is serialized at the end.
                    var crossSectionResultsXml = new CrossSectionResultsXml { RootNode = transverseBulkheadRoot };

                    // build mapping between concept map entries and their external references
                    foreach (var conceptMapKey in transverseBulkheadResult.ConceptMap)
                    {
                        // Enumerating the concept map yields keys. The indexer gives the result
                        // link with its script ids, and GetConcept gives the concept that owns the
                        // external reference.
                        IResultLink resultLink = transverseBulkheadResult.ConceptMap[conceptMapKey];
                        var realKey = transverseBulkheadResult.ConceptMap.GetConcept(conceptMapKey) as Concept;
                        // Only concepts that have an external reference get an entry, so the
                        // written map can hold fewer entries than the concept map.
                        if (realKey.ExternalReference != null)
                        {
                            var conceptMapEntryXml = new ConceptMapEntryXml
                            {
                                PanelScriptId = resultLink.PanelScriptId,
                                ScriptId = resultLink.ScriptId,
                                ExternalGuid = realKey.ExternalReference.GuidID,
                                ExternalId = realKey.ExternalReference.ID,
                                ExternalName = realKey.ExternalReference.Name
                            };
                            crossSectionResultsXml.ConceptMap.Add(conceptMapEntryXml);
                        }
                    }

                    // Main panel rule check results
                    var platesNodeName = $"Plates ({transverseBulkheadResult.FramePos})";
                    // Plates use both the default result role and the default scantling type role.
                    // The two stiffener filters below use only the scantling type role.
                    var platesScantlingTypeFilter = new ScantlingNodeDescriptor(ScantlingType.Panel, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode);
                    // The arguments are the node name, the result path template, the result and
                    // metadata names, the panel and item id columns, the bulkhead's x position in
                    // mm, the grid label flag and the columns.
                    var platesNodeDefinition = new ScantlingResultSplitAmongPanelsNodeDefinition(platesScantlingTypeFilter, platesNodeName,
                        "Summary/{CrossSectionName}/{PanelScriptId}", "PlateSummary", "metaPlateSummary", "PanelScriptID", "PlateScriptID", "",
                        transverseBulkheadResult.XPositionInmm, labelGrid, plateColumns.ToArray());

                    // Only the first tree node produced is used. The "as" cast gives null if that
                    // node is not a ScantlingResultNode.
                    var platesNode = platesNodeDefinition.GetTreeNodes(transverseBulkheadResult.Results, transverseBulkheadResult.ConceptMap).FirstOrDefault() as ScantlingResultNode;
                    var platesResultTable = platesNode.GetTable();

                    // Stiffener rule check results
                    var stiffenersNodeName = $"Stiffeners ({transverseBulkheadResult.FramePos})";
                    var stiffenersScantlingTypeFilter = new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode);
                    // Stiffeners are keyed by the StiffenerScriptID column under the
                    // StiffenerSummary result.
                    var stiffenersNodeDefinition = new ScantlingResultSplitAmongPanelsNodeDefinition(stiffenersScantlingTypeFilter, stiffenersNodeName,
                        "Summary/{CrossSectionName}/{PanelScriptId}", "StiffenerSummary", "metaStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "",
                        transverseBulkheadResult.XPositionInmm, labelGrid, stiffenerColumns.ToArray());

                    var stiffenersNode = stiffenersNodeDefinition.GetTreeNodes(transverseBulkheadResult.Results, transverseBulkheadResult.ConceptMap).FirstOrDefault() as ScantlingResultNode;
                    var stiffenersResultTable = stiffenersNode.GetTable();

                    // TransverseStiffener rule check results
                    var transverseStiffenersNodeName = $"Transverse stiffeners ({transverseBulkheadResult.FramePos})";
                    var transverseStiffenersScantlingTypeFilter = new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener,
                        NodeRole.DefaultScantlingTypeNode);
                    // Transverse stiffeners also use the StiffenerScriptID column, but read the
                    // TRVStiffenerSummary result and its metadata.
                    var transverseStiffenersNodeDefinition = new ScantlingResultSplitAmongPanelsNodeDefinition(transverseStiffenersScantlingTypeFilter,
                        transverseStiffenersNodeName, "Summary/{CrossSectionName}/{PanelScriptId}", "TRVStiffenerSummary",
                        "metaTrvStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "",
                        transverseBulkheadResult.XPositionInmm, labelGrid, transverseStiffenerColumns.ToArray());

                    var transverseStiffenersNode = transverseStiffenersNodeDefinition.GetTreeNodes(transverseBulkheadResult.Results, transverseBulkheadResult.ConceptMap).FirstOrDefault() as ScantlingResultNode;
                    var transverseStiffenersResultTable = transverseStiffenersNode.GetTable();

                    // Write Xml file
                    using (var fs = new FileStream(obj.StructuralObject.ResultFileNamePath, FileMode.Create, FileAccess.Write))
                    {
                        // Each table's data set, hidden-column flag and metadata are copied into a
                        // ResultTableXml so the serializer can write them.
                        var platesResult = new ResultTableXml
                        {
                            DataSet = platesResultTable.DataSet,
                            HasHiddenColumns = platesResultTable.HasHiddenColumns,
                            MetaData = platesResultTable.MetaData
                        };

                        var platesTreeNode = new TreeNodeXml { Name = platesNodeName, ResultTable = platesResult };

                        // The order of Children.Add sets the order in the file: plates, then
                        // stiffeners, then transverse stiffeners.
                        transverseBulkheadRoot.Children.Add(platesTreeNode);

                        var stiffenersResult = new ResultTableXml
                        {
                            DataSet = stiffenersResultTable.DataSet,
                            HasHiddenColumns = stiffenersResultTable.HasHiddenColumns,
                            MetaData = stiffenersResultTable.MetaData
                        };

                        var stiffenersTreeNode = new TreeNodeXml { Name = stiffenersNodeName, ResultTable = stiffenersResult };

                        transverseBulkheadRoot.Children.Add(stiffenersTreeNode);

                        var transverseStiffenersResult = new ResultTableXml
                        {
                            DataSet = transverseStiffenersResultTable.DataSet,
                            HasHiddenColumns = transverseStiffenersResultTable.HasHiddenColumns,
                            MetaData = transverseStiffenersResultTable.MetaData
                        };

                        var transverseStiffenersTreeNode = new TreeNodeXml { Name = transverseStiffenersNodeName, ResultTable = transverseStiffenersResult };
                        transverseBulkheadRoot.Children.Add(transverseStiffenersTreeNode);

                        // FileMode.Create truncates an existing file. The whole document, with the
                        // concept map and all three children, is written in one call.
                        ResultTreeXmlSerializer.Serialize(fs, crossSectionResultsXml);
                        fs.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        [Obsolete]
        public void WriteAnalysesResultsToXML(ICrossSectionPart crossSectionPart, string fileNamePath)
        {
            // The part has to be a CrossSectionPart, or the cast throws InvalidCastException.
            var structuralObject = ((CrossSectionPart)crossSectionPart).CrossSectionStructuralObject;
            // Nothing is written here. The file appears only when the next
            // CrossSectionAnalysisCompleted message is handled.
            structuralObject.ResultFileNamePath = fileNamePath;
            structuralObject.WriteResultFile = true;
        }

        /// <summary>
        /// Requests a summary XML write for the next cross-section analysis, building a default
        /// path when none is given.
        /// </summary>
        public void InitializeResultXmlFile(ICrossSectionPart crossSectionPart, string fileNamePath)
        {
            var structuralObject = ((CrossSectionPart)crossSectionPart).CrossSectionStructuralObject;

            // A null or empty path selects the default, built from the workspace root, the
            // workspace relative path and the part's own relative path. For example, root W,
            // relative path R, part path P and file Mid.cs give W\R\P\Mid_Result.xml.
            if (string.IsNullOrEmpty(fileNamePath))
            {
                var wsrPath = Path.Combine(PluginWorkspace.CurrentInstance().WorkspaceRoot,
                    PluginWorkspace.CurrentInstance().RelativePath);
                var relPath = ((CrossSectionPart)crossSectionPart).RelativePath;
                var persistentFilePath = Path.Combine(wsrPath, relPath);
                var baseFilename = Path.GetFileNameWithoutExtension(((CrossSectionPart)crossSectionPart).FileName);
                fileNamePath = Path.Combine(persistentFilePath, baseFilename + "_Result.xml");
            }

            // Setting the path and then the flag together is what tells the completion handler to
            // write.
            structuralObject.ResultFileNamePath = fileNamePath;
            structuralObject.WriteResultFile = true;
        }

        /// <summary>
        /// Works like InitializeResultXmlFile, but the default name ends in "_CapacityModel.xml"
        /// and the handler saves the model with SaveAsPWX.
        /// </summary>
        public void InitializeCapacityModelFile(ICrossSectionPart crossSectionPart, string fileNamePath)
        {
            var structuralObject = ((CrossSectionPart)crossSectionPart).CrossSectionStructuralObject;

            if (string.IsNullOrEmpty(fileNamePath))
            {
                var wsrPath = Path.Combine(PluginWorkspace.CurrentInstance().WorkspaceRoot,
                    PluginWorkspace.CurrentInstance().RelativePath);
                var relPath = ((CrossSectionPart)crossSectionPart).RelativePath;
                var persistentFilePath = Path.Combine(wsrPath, relPath);
                var baseFilename = Path.GetFileNameWithoutExtension(((CrossSectionPart)crossSectionPart).FileName);
                fileNamePath = Path.Combine(persistentFilePath, baseFilename + "_CapacityModel.xml");
            }

            structuralObject.CapacityModelFileNamePath = fileNamePath;
            structuralObject.WriteCapacityModel = true;
        }

        /// <summary>
        /// Gets a full path to a file in the user's temporary folder.
        /// </summary>
        /// <param name="fileName"> The file name and extension of the temporary file.</param>
        /// <returns> A full path, including drive and directory names, to a temporary file.</returns>
        public string GetTempFileName(string fileName)
        {
            // If fileName is an absolute path, Path.Combine returns it unchanged and the temp
            // folder is ignored. The result is also echoed to the console.
            var fqfn = Path.Combine(Path.GetTempPath(), fileName);
            Console.WriteLine($"GetTempFileName: {fqfn}");
            return fqfn;
        }

        /// <summary>
        /// Gets a full path to a file in the folder given by the %TestData% environment variable.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <returns> A full path, including drive and directory names.</returns>
        public string GetTestFileName(string fileName)
        {
            // If the TestData variable is not set, GetEnvironmentVariable returns null and
            // Path.Combine throws ArgumentNullException.
            var fqfn = Path.Combine(System.Environment.GetEnvironmentVariable("TestData"),
                fileName);
            Console.WriteLine($"GetTestFileName: {fqfn}");
            return fqfn;
        }


        /// <summary>
        /// Exposes the scantling update to scripts. It passes each increase and reduce flag
        /// straight through and adds false as the last argument.
        /// </summary>
        [ScriptingVisible]
        public void UpdateScantlings(ICrossSectionPart part, bool increasePlateThickness, bool reducePlateThickness,
                bool increaseStiffenerScantlings, bool reduceStiffenerScantlings, bool increaseTransverseStiffenerScantlings,
                bool reduceTransverseStiffenerScantlings)
        {
            UpdateScantlingsCommand.UpdateScantlings(part, increasePlateThickness, reducePlateThickness, increaseStiffenerScantlings,
                reduceStiffenerScantlings, increaseTransverseStiffenerScantlings, reduceTransverseStiffenerScantlings, false);
        }
    }
}
