/*
 * Builds the layout of a results tree for a set of transverse bulkhead cross-section results. It
 * returns tree node definitions and no result data. GetNodeDefinitions walks the results in
 * ascending XPositionInmm order four times: for the weight summary, plates, stiffeners and
 * connections. It appends these groups to one first-level list in that order. With more than one
 * cross section, each group's per-section nodes are wrapped under an aggregating parent; with one
 * or none, they are added directly at the top. The two private callbacks are attached to plate EPP
 * and stiffener span detail nodes to rework the columns of those grids.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Holds no state and every member is static, so node definitions are rebuilt from the passed
    /// results on each call.
    /// </summary>
    public class ObbeBexTrvBhdTree
    {
        /// <summary>
        /// Returns a new array on each call. An empty list gives an empty array, because every loop
        /// is skipped and the single-section branches then have nothing to add. A null list throws
        /// at the Count check.
        /// </summary>
        public static ITreeNodeDefinition[] GetNodeDefinitions(List<CalculationResult> trvBhdResults)
        {
            // Collects the top-level nodes in display order: weight summary, plates, stiffeners,
            // then connections.
            var firstLevelNodes = new List<TreeNodeDefinition>();
            var multipleCrossSections = false;

            // The flag decides both the roles given to per-section nodes and whether each group
            // gets an aggregating parent. For example, two results give true, while one result or
            // none gives false.
            if (trvBhdResults.Count > 1)
                multipleCrossSections = true;

            // Holds the weight summary nodes, which end up under a "Global data" parent or
            // directly at the top level.
            var summaryNodes = new List<TreeNodeDefinition>();
            //Weight summary
            foreach (var crossSection in trvBhdResults.OrderBy(x => x.XPositionInmm).ToArray())
            {
                summaryNodes.Clear();
                // The "{CrossSectionName}" part of the path is passed as literal text. The label
                // carries the section's FramePos, and XPositionInmm plus the multiple-section flag
                // tie the node to this cross section.
                summaryNodes.AddRange(new[] { new CrossSectionResultNodeDefinition(string.Format("Weight summary ({0})", crossSection.FramePos), "GlobalData/{CrossSectionName}", "WeightSummaryPc", "metaWeightSummaryPc", crossSection.XPositionInmm, multipleCrossSections, true, false) });
            }

            // With several sections the summary nodes are nested under a "Global data" parent that
            // takes the two false flags. Otherwise they are added straight to the top level.
            if(multipleCrossSections)
                firstLevelNodes.Add(new TreeNodeDefinition("Global data", false, false, summaryNodes.ToArray()));
            else
            {
                foreach (var item in summaryNodes)
                {
                    firstLevelNodes.Add(item);
                }
            }
            // Scantlings
            var panelNodesTopLevel = new List<TreeNodeDefinition>();
            // Reused for every cross section. ToArray below copies its current contents into a new
            // array, so clearing the list on the next pass leaves the children already given to
            // the earlier summary node intact.
            var panelNodes = new List<TreeNodeDefinition>();
            // Same ascending XPositionInmm order as the other three loops, so the per-section
            // nodes of every group appear in matching order.
            foreach (var crossSection in trvBhdResults.OrderBy(x => x.XPositionInmm).ToArray())
            {
                // Cleared first so one section's check nodes are not carried into the next
                // section's summary.
                panelNodes.Clear();
                // Each plate check shows a per-plate table and has a DetailsNode over an EPP-level
                // table at the same path. Only the details node gets ModifyMetaDataForEPPtable to
                // rework its columns.
                panelNodes.AddRange(new[] { new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Corrosion additions", "CorrosionAddition/{CrossSectionName}/{PanelScriptId}", "PlateCorrosions", "metaCorrosionAdditionPcPlateEx", "PanelScriptID", "PlateScriptID", "EPPId", crossSection.XPositionInmm, multipleCrossSections) { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "EPP corrosion additions", "CorrosionAddition/{CrossSectionName}/{PanelScriptId}", "PlateEPPCorrosions", "metaCorrosionAdditionPcPlateEx", "PanelScriptID", "PlateScriptID", "EPPId", crossSection.XPositionInmm, multipleCrossSections) { MetadataModifier = ModifyMetaDataForEPPtable} } });
                // Minimum thickness and Yielding are added in one call. Each reads different table
                // names for plates and EPPs, while parent and details share one metadata name.
                panelNodes.AddRange(new[] { new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}", "Plates", "metaMinThickPlates", "PanelScriptID", "PlateScriptID", "EPPId", crossSection.XPositionInmm, multipleCrossSections) { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "EPP Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}", "PlatesEPP", "metaMinThickPlates", "PanelScriptID", "PlateScriptID", "EPPId", crossSection.XPositionInmm, multipleCrossSections) { MetadataModifier = ModifyMetaDataForEPPtable} }, new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Yielding", "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_tmin_req_plates", "metaHighest_tmin_req_plates", "PanelScriptID", "PlateScriptID", "EPPId", crossSection.XPositionInmm, multipleCrossSections) { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "EPPs yield", "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_tmin_req_EPPs", "metaHighest_tmin_req_plates", "PanelScriptID", "PlateScriptID", "EPPId", crossSection.XPositionInmm, multipleCrossSections) { MetadataModifier = ModifyMetaDataForEPPtable} } });
                // Slenderness follows the same pattern, with PlatesEPP as the details table under
                // the SlendernessRequirements path.
                panelNodes.AddRange(new[] { new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}", "Plates", "metaSlenderPlates", "PanelScriptID", "PlateScriptID", "EPPId", crossSection.XPositionInmm, multipleCrossSections) { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "EPP Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}", "PlatesEPP", "metaSlenderPlates", "PanelScriptID", "PlateScriptID", "EPPId", crossSection.XPositionInmm, multipleCrossSections) { MetadataModifier = ModifyMetaDataForEPPtable} } });
                // Grab differs from the other plate checks: it passes an empty string where the
                // others pass "EPPId", and it has no DetailsNode. Each section's plate summary
                // therefore holds five check nodes.
                panelNodes.AddRange(new[] { new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Grab", "Yielding/{CrossSectionName}/{PanelScriptId}", "PlatesGrab", "metaGrabPlates", "PanelScriptID", "PlateScriptID", "", crossSection.XPositionInmm, multipleCrossSections) });

                // Summary Table
                if (multipleCrossSections)
                    panelNodesTopLevel.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                            string.Format("Plates ({0})", crossSection.FramePos),
                            "Summary/{CrossSectionName}/{PanelScriptId}",
                            "PlateSummary",
                            "metaPlateSummary",
                            "PanelScriptID",
                            "PlateScriptID",
                            "",
                            crossSection.XPositionInmm,
                            multipleCrossSections,
                            panelNodes.ToArray()
                            ));
                else
                    panelNodesTopLevel.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                        string.Format("Plates ({0})", crossSection.FramePos),
                        "Summary/{CrossSectionName}/{PanelScriptId}",
                        "PlateSummary",
                        "metaPlateSummary",
                        "PanelScriptID",
                        "PlateScriptID",
                        "",
                        crossSection.XPositionInmm,
                        multipleCrossSections,
                        panelNodes.ToArray()
                        ));
            }
            // With several sections, the per-section "Plates (FramePos)" nodes go under one
            // "Plates (All positions)" node, which takes 0 and false for position and flag and
            // carries the default result and scantling type roles. With one section, that
            // section's plate node is added directly and already has those roles.
            if (multipleCrossSections)
                firstLevelNodes.Add(
                    new ScantlingResultNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                        "Plates (All positions)",
                        "Summary/{CrossSectionName}",
                        "AggregatedPlateSummary",
                        "metaAggrPlateSummary",
                        "PanelScriptID",
                        "PlateScriptID",
                        "",
                        0,
                        false,
                        panelNodesTopLevel.ToArray()
                    ));
            else
            {
                // For a single section the loop ran once, so this adds one plate node; for an
                // empty list it adds none.
                foreach (var item in panelNodesTopLevel)
                {
                    firstLevelNodes.Add(item);
                }
            }

            // Stiffeners
            var stiffenerNodesTopLevel = new List<TreeNodeDefinition>();
            // Same reuse-then-copy pattern as panelNodes: each ToArray below hands a fresh array
            // to its summary node.
            var stiffenerNodes = new List<TreeNodeDefinition>();
            foreach (var crossSection in trvBhdResults.OrderBy(x => x.XPositionInmm).ToArray())
            {
                // Cleared before each section so checks from the previous section do not leak into
                // this one.
                stiffenerNodes.Clear();

                // These span-level table names feed the details nodes of the Z and tw yielding
                // checks. Their parent nodes read the non-span tables.
                string highestZReqString = "Highest_Z_req_TRVstiffenerSpans";
                string highestTwReqString = "Highest_tw_req_TRVstiffenerSpans";

                // Stiffener checks mirror the plate ones, keyed by StiffenerScriptID and SpanId
                // instead of PlateScriptID and EPPId. Each details node reads a span table and
                // uses ModifyMetaDataForStiffenerSpantable.
                stiffenerNodes.AddRange(new[] { new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Corrosion additions", "CorrosionAddition/{CrossSectionName}/{PanelScriptId}", "Stiffener", "metaCorrosionAdditionPcStiffenerEx", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Span corrosion additions", "CorrosionAddition/{CrossSectionName}/{PanelScriptId}", "StiffenerSpan", "metaCorrosionAdditionPcStiffenerEx", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { MetadataModifier = ModifyMetaDataForStiffenerSpantable} } });
                // Minimum thickness reads TransverseStiffeners for the parent and StiffenerSpan
                // for the details. Both use the same metadata name.
                stiffenerNodes.AddRange(new[] { new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}", "TransverseStiffeners", "metaMinThickTRVStiffeners", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Span Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}", "StiffenerSpan", "metaMinThickTRVStiffeners", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { MetadataModifier = ModifyMetaDataForStiffenerSpantable} } });
                // Yielding is split into two checks, Z req and tw req, that share the Yielding
                // path. Both details nodes are titled "Span Yielding" and differ only in table and
                // metadata names.
                stiffenerNodes.AddRange(new[] { new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Yielding Z req", "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_Z_req_TRVstiffeners", "metaHighest_Z_req_TRVstiffeners", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Span Yielding", "Yielding/{CrossSectionName}/{PanelScriptId}", highestZReqString, "metaHighest_Z_req_TRVstiffeners", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { MetadataModifier = ModifyMetaDataForStiffenerSpantable} }, new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Yielding tw req", "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_tw_req_TRVstiffeners", "metaHighest_tw_req_TRVstiffeners", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Span Yielding", "Yielding/{CrossSectionName}/{PanelScriptId}", highestTwReqString, "metaHighest_tw_req_TRVstiffeners", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { MetadataModifier = ModifyMetaDataForStiffenerSpantable} } });
                // There is no Grab check for stiffeners. Each section's stiffener summary holds
                // five checks: corrosion, minimum thickness, two yielding, and slenderness.
                stiffenerNodes.AddRange(new[] { new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}", "TransverseStiffeners", "metaSlenderTRVStiffeners", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Span Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}", "StiffenerSpan", "metaSlenderTRVStiffeners", "PanelScriptID", "StiffenerScriptID", "SpanId", crossSection.XPositionInmm, multipleCrossSections) { MetadataModifier = ModifyMetaDataForStiffenerSpantable}
                } });

                // Summary Table
                if (multipleCrossSections)
                    stiffenerNodesTopLevel.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                            string.Format("Stiffeners ({0})", crossSection.FramePos),
                            "Summary/{CrossSectionName}/{PanelScriptId}",
                            "TRVStiffenerSummary",
                            "metaTrvStiffenerSummary",
                            "PanelScriptID",
                            "StiffenerScriptID",
                            "",
                            crossSection.XPositionInmm,
                            multipleCrossSections,
                            stiffenerNodes.ToArray()
                        ));
                else
                    stiffenerNodesTopLevel.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode),
                            string.Format("Stiffeners ({0})", crossSection.FramePos),
                            "Summary/{CrossSectionName}/{PanelScriptId}",
                            "TRVStiffenerSummary",
                            "metaTrvStiffenerSummary",
                            "PanelScriptID",
                            "StiffenerScriptID",
                            "",
                            crossSection.XPositionInmm,
                            multipleCrossSections,
                            stiffenerNodes.ToArray()
                        ));
            }
            // Mirrors the plates wrap. In both modes the stiffener summary nodes carry
            // DefaultScantlingTypeNode but not DefaultResultNode. The aggregate again takes 0 and
            // false for position and flag.
            if(multipleCrossSections)
                firstLevelNodes.Add(
                    new ScantlingResultNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode),
                        "Stiffeners (All positions)",
                        "Summary/{CrossSectionName}",
                        "AggregatedStiffenerSummary",
                        "metaAggrStiffenerSummary",
                        "PanelScriptID",
                        "StiffenerScriptID",
                        "",
                        0,
                        false,
                        stiffenerNodesTopLevel.ToArray()
                    ));
            else
            {
                // Single section: adds the one per-section stiffener node directly, or none for an
                // empty list.
                foreach (var item in stiffenerNodesTopLevel)
                {
                    firstLevelNodes.Add(item);
                }
            }

            // Connections
            var connectionNodesTopLevel = new List<TreeNodeDefinition>();
            // Connections need no reusable child list. The three check nodes are built inline as
            // trailing constructor arguments for each section.
            foreach (var crossSection in trvBhdResults.OrderBy(x => x.XPositionInmm).ToArray())
            {
                // For example, a FramePos that prints as 45 gives " (45)", so the label becomes
                // "Connection of stiffeners to PSM (45)".
                var all = " (" + crossSection.FramePos + ")";
                // Unlike plates and stiffeners, this node has the default result and scantling
                // type roles whether or not there are several sections. Yielding reads
                // ConnectionStrengthRequirements, while Welding and Weld size share
                // WeldingRequirements and the Connections table and differ only in metadata name.
                connectionNodesTopLevel.Add(
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                        "Connection of stiffeners to PSM" + all,
                        "Summary/{CrossSectionName}/{PanelScriptId}",
                        "ConnectionStrengthSummary",
                        "metaTrvBhdConnectionStrengthSummary",
                        "PanelScriptID",
                        "ConnectionId",
                        "",
                        crossSection.XPositionInmm,
                        multipleCrossSections,
                        new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.ResultsNode), "Yielding", "ConnectionStrengthRequirements/{CrossSectionName}/{PanelScriptId}", "Connections", "metaConnectionStrengthStiffeners", "PanelScriptID", "ConnectionId", "", crossSection.XPositionInmm, multipleCrossSections),
                        new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.ResultsNode), "Welding", "WeldingRequirements/{CrossSectionName}/{PanelScriptId}", "Connections", "metaWeldingStiffeners", "PanelScriptID", "ConnectionId", "", crossSection.XPositionInmm, multipleCrossSections),
                        new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.ResultsNode), "Weld size", "WeldingRequirements/{CrossSectionName}/{PanelScriptId}", "Connections", "metaWeldSizeStiffeners", "PanelScriptID", "ConnectionId", "", crossSection.XPositionInmm, multipleCrossSections))
                );
            }
            
            // The aggregating connection node takes the plain ResultsNode role, while its
            // per-section children keep the default roles set above.
            if (multipleCrossSections)
                firstLevelNodes.Add(
                    new ScantlingResultNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.ResultsNode),
                        "Connection of stiffeners to PSM (All positions)",
                        "Summary/{CrossSectionName}",
                        "AggregatedConnectionStrengthSummary",
                        "metaAggrConnectionStrengthSummary",
                        "PanelScriptID",
                        "ConnectionId",
                        "",
                        0,
                        false,
                        connectionNodesTopLevel.ToArray()
                    ));
            else
            {
                // Single section: adds the one connection node directly, or none for an empty
                // list.
                foreach (var item in connectionNodesTopLevel)
                {
                    firstLevelNodes.Add(item);
                }
            }



            // Copies the concrete definitions into a new array returned as the interface type, so
            // later changes to the list cannot reach the caller.
            return firstLevelNodes.ToArray();

        }

        /// <summary>
        /// Callback function to modify columnvisility
        /// </summary>
        /// <param name="metaDataSet">Metadataset for the data grid</param>
        private static bool ModifyMetaDataForEPPtable(IDataSet metaDataSet)
        {
            // The whole loop sits in one try, so a failure on any column stops the remaining
            // columns from being updated. The error is only logged at debug level.
            try
            {           // Iterate metadata columns to match with EPP
                // Columns are handled as dynamic, so Name is bound at runtime. A column without a
                // readable Name throws, and that lands in the catch below.
                foreach (dynamic col in metaDataSet)
                {
                    // Panel gets 2, Plate gets 1 and EPP id gets 0. Any other column keeps its
                    // ColumnVisible value.
                    if (col.Name == "Panel")
                    {
                        // Sets the value by reflection on the column's runtime type. GetProperty
                        // returns null when no public ColumnVisible property exists, and the
                        // resulting exception is caught below.
                        col.GetType().GetProperty("ColumnVisible").SetValue(col, 2, null);
                    }
                    else
                    {
                        // Plate and EPP id are checked only for columns that are not Panel, so
                        // each column receives at most one ColumnVisible change.
                        if (col.Name == "Plate")
                            col.GetType().GetProperty("ColumnVisible").SetValue(col, 1, null);
                        else if (col.Name == "EPP id")
                            col.GetType().GetProperty("ColumnVisible").SetValue(col, 0, null);
                    }
                    // Runs for every column, matched or not, so every column reached before any
                    // failure gets the "BindParentColWidth" format.
                    col.GetType().GetProperty("CustomFormat").SetValue(col, "BindParentColWidth", null);
                }
            }
            catch (Exception e)
            {
                // The full exception text, including the stack, goes to the debug log, and the
                // method still continues to return.
                LogService.Debug("Fail to modify metadata for EPP table. "+ e.ToString());
            }
            // Returns true even after the catch ran, so the result does not show whether the
            // columns were changed.
            return true;
        }

        /// <summary>
        /// Callback function to modify columnvisility
        /// </summary>
        /// <param name="metaDataSet">Metadataset for the data grid</param>
        private static bool ModifyMetaDataForStiffenerSpantable(IDataSet metaDataSet)
        {
            // Same single try around the loop as the EPP callback. A failing column leaves the
            // later columns unchanged.
            try
            {           // Iterate metadata columns to match with stiffener spans
                // Columns are dynamic here too, so a missing Name or property surfaces only at
                // runtime and is caught below.
                foreach (dynamic col in metaDataSet)
                {
                    // Same scheme as the EPP callback, with Stiffener and Span id in place of
                    // Plate and EPP id. Panel still gets 2.
                    if (col.Name == "Panel")
                    {
                        col.GetType().GetProperty("ColumnVisible").SetValue(col, 2, null);
                    }
                    else
                    {
                        // Stiffener gets 1 and Span id gets 0. Other columns keep their
                        // ColumnVisible value.
                        if (col.Name == "Stiffener")
                            col.GetType().GetProperty("ColumnVisible").SetValue(col, 1, null);
                        else if (col.Name == "Span id")
                            col.GetType().GetProperty("ColumnVisible").SetValue(col, 0, null);
                    }
                    // Applied to every column, matched or not, just as in the EPP callback.
                    col.GetType().GetProperty("CustomFormat").SetValue(col, "BindParentColWidth", null);
                }
            }
            catch (Exception e)
            {
                // Logged at debug level only, so a failed column update shows no message in the
                // grid itself.
                LogService.Debug("Fail to modify metadata for stiffener span table. " + e.ToString());
            }
            // Always true, whether or not the columns were updated.
            return true;
        }


    }
}
