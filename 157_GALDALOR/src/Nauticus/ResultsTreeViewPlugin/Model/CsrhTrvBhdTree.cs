/*
 * Turns a list of CalculationResult objects into an array of tree node definitions for a results
 * tree. The nodes fall into four groups: weight summary, plates, stiffeners and connections. Each
 * group is built by its own pass over the results, sorted by XPositionInmm, which produces one
 * node set per position. With more than one result, each group's per-position nodes are nested
 * under a single parent node; with one result they go straight to the top level. Plate and
 * stiffener detail nodes carry a metadata callback that reorders the identifier columns and sets a
 * custom format on every column of the table metadata through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Stateless holder whose members are all static, so GetNodeDefinitions is called without an
    /// instance and builds new definition objects on each call.
    /// </summary>
    public class CsrhTrvBhdTree
    {
        /// <summary>
        /// Worked count: two results give four top-level entries. The first is "Global data"
        /// holding two weight nodes. The other three are the plates, stiffeners and connection "All
        /// positions" nodes, each holding two per-position nodes with five, five and three
        /// children. One result also gives four entries, which are the per-position nodes
        /// themselves. An empty list gives an empty array, and a null list throws at the Count
        /// check.
        /// </summary>
        public static ITreeNodeDefinition[] GetNodeDefinitions(List<CalculationResult> trvBhdResults)
        {
            // Collects the entries returned to the caller, in group order, whichever layout is
            // chosen.
            var topLevelNodes = new List<TreeNodeDefinition>();
            // This flag decides the layout of every group below and is also passed into each
            // per-position node definition, so all nodes built in one call share the same value.
            var moreThanOnePos = false;

            // Only the count matters here, not whether positions differ; two results at the same
            // XPositionInmm still produce the nested layout.
            if (trvBhdResults.Count > 1)
                moreThanOnePos = true;

            var crossSectionNodes = new List<TreeNodeDefinition>();
            // Sorting by XPositionInmm is repeated in each group's loop. Because OrderBy is stable
            // and the list is not changed in between, position i refers to the same result in
            // every group, and ties keep their input order.
            foreach (var trvBhdResult in trvBhdResults.OrderBy(x => x.XPositionInmm))
            {
                // The FramePos in the label keeps the weight nodes of different positions apart
                // when they sit side by side under "Global data".
                crossSectionNodes.AddRange(new [] {
                    new CrossSectionResultNodeDefinition("Weight summary (" + trvBhdResult.FramePos + ")", "GlobalData/{CrossSectionName}",
                        "WeightSummaryPc", "metaWeightSummaryPc",
                        trvBhdResult.XPositionInmm, moreThanOnePos, true, false)
                    { },
                });
            }

            // With several positions the weight nodes are wrapped in a "Global data" parent; with
            // one, the single weight node is added directly.
            if (moreThanOnePos){
                topLevelNodes.Add(
                    new TreeNodeDefinition("Global data", false, false,
                        crossSectionNodes.ToArray()));
            } else {
                foreach (var nodeDef in crossSectionNodes)
                    topLevelNodes.Add(nodeDef);
            }

            // platesLevelNodes is reused for each position and holds that position's five plate
            // result nodes. platesLevelNodesAll collects one "Plates (FramePos)" node per
            // position.
            var platesLevelNodes = new List<TreeNodeDefinition>();
            var platesLevelNodesAll = new List<TreeNodeDefinition>();
            foreach (var trvBhdResult in trvBhdResults.OrderBy(x => x.XPositionInmm))
            {
                // Clearing does not affect nodes already built, because ToArray below copies the
                // current entries into a new array that becomes the parent node's children.
                platesLevelNodes.Clear();
                // Each of the five entries pairs a per-plate table with a DetailsNode that reads
                // an EPP-level variable from the same path, and ModifyMetaDataForEPPtable
                // rearranges the columns of that details table. "Grab" reads from the Yielding
                // path with its own plate and EPP variables.
                platesLevelNodes.AddRange(new []{
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                        "Corrosion additions", "CorrosionAddition/{CrossSectionName}/{PanelScriptId}",
                        "PlateCorrosions", "metaCorrosionAdditionPcPlateEx",
                        "PanelScriptID", "PlateScriptID", "EPPId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                            "EPP corrosion additions", "CorrosionAddition/{CrossSectionName}/{PanelScriptId}",
                            "PlateEPPCorrosions", "metaCorrosionAdditionPcPlateEx",
                            "PanelScriptID", "PlateScriptID", "EPPId",
                            trvBhdResult.XPositionInmm, moreThanOnePos)
                        {MetadataModifier = ModifyMetaDataForEPPtable},
                    },

                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                        "Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}",
                        "Plates", "metaMinThickPlates",
                        "PanelScriptID", "PlateScriptID", "EPPId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                            "EPP Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}",
                            "PlatesEPP" , "metaMinThickPlates",
                            "PanelScriptID", "PlateScriptID", "EPPId",
                            trvBhdResult.XPositionInmm, moreThanOnePos) 
                        { MetadataModifier = ModifyMetaDataForEPPtable },
                    },

                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                        "Yielding", "Yielding/{CrossSectionName}/{PanelScriptId}",
                        "Highest_tmin_req_plates", "metaHighest_tmin_req_plates",
                        "PanelScriptID", "PlateScriptID", "EPPId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                            "EPPs yield", "Yielding/{CrossSectionName}/{PanelScriptId}",
                            "Highest_tmin_req_EPPs", "metaHighest_tmin_req_plates",
                            "PanelScriptID", "PlateScriptID", "EPPId",
                            trvBhdResult.XPositionInmm, moreThanOnePos ) 
                        { MetadataModifier = ModifyMetaDataForEPPtable},
                    },

                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                        "Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}",
                        "Plates" , "metaSlenderPlates",
                        "PanelScriptID", "PlateScriptID", "EPPId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                            "EPP Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}",
                            "PlatesEPP", "metaSlenderPlates",
                            "PanelScriptID", "PlateScriptID", "EPPId",
                            trvBhdResult.XPositionInmm, moreThanOnePos) 
                        { MetadataModifier = ModifyMetaDataForEPPtable}
                    },

                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                        "Grab", "Yielding/{CrossSectionName}/{PanelScriptId}",
                        "PlatesGrab", "metaGrabPlates",
                        "PanelScriptID", "PlateScriptID", "EPPId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                            "EPP Grab", "Yielding/{CrossSectionName}/{PanelScriptId}",
                            "PlateEppsGrab", "metaGrabPlates",
                            "PanelScriptID", "PlateScriptID", "EPPId",
                            trvBhdResult.XPositionInmm, moreThanOnePos)
                        { MetadataModifier = ModifyMetaDataForEPPtable},
                    }

                });

                
                // Both branches build the same per-position plates node with the same label, path
                // and children; only the roles differ. With several positions the default roles go
                // to the aggregate node added after the loop, so this node is a plain results
                // node.
                if (moreThanOnePos) {
                    platesLevelNodesAll.Add(
                        new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                            "Plates (" + trvBhdResult.FramePos + ")", "Summary/{CrossSectionName}/{PanelScriptId}",
                            "PlateSummary", "metaPlateSummary",
                            "PanelScriptID", "PlateScriptID", "",
                            trvBhdResult.XPositionInmm, moreThanOnePos,
                            platesLevelNodes.ToArray()));
                }
                else{
                    // With a single position this node is both the default result node and the
                    // default node for the plate scantling type.
                    platesLevelNodesAll.Add(
                        new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                            "Plates (" + trvBhdResult.FramePos + ")", "Summary/{CrossSectionName}/{PanelScriptId}",
                            "PlateSummary", "metaPlateSummary",
                            "PanelScriptID", "PlateScriptID", "",
                            trvBhdResult.XPositionInmm, moreThanOnePos,
                            platesLevelNodes.ToArray()));
                }
            }
            // The aggregate uses ScantlingResultNodeDefinition, not the split-among-panels
            // variant. It gets position 0 and false instead of a real position and flag, and reads
            // the aggregated summary variable from a path without the panel segment.
            if (moreThanOnePos){
                topLevelNodes.Add(
                    new ScantlingResultNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                        "Plates (All positions)", "Summary/{CrossSectionName}",
                        "AggregatedPlateSummary", "metaAggrPlateSummary",
                        "PanelScriptID", "PlateScriptID", "",
                        0, false,
                        platesLevelNodesAll.ToArray()));
            }
            else{
                // Single-position case: the one "Plates (FramePos)" node becomes a top-level
                // entry.
                foreach (var nodeDef in platesLevelNodesAll)
                    topLevelNodes.Add(nodeDef);
            }

            // Same structure as the plate pass: a per-position list that is reused and cleared,
            // plus one collected "Stiffeners (FramePos)" node per position.
            var stiffenersLevelNodes = new List<TreeNodeDefinition>();
            var stiffenerLevelNodesAll = new List<TreeNodeDefinition>();
            // These two script variable names feed the span details of the "Yielding Z req" and
            // "Yielding tw req" nodes. Both details share the label "Span Yielding" and differ
            // only in variable and metadata name.
            var stiffenerLevelZreqScriptVariable = "Highest_Z_req_TRVstiffenerSpans";
            var stiffenerLevelTwreqScriptVariable = "Highest_tw_req_TRVstiffenerSpans";
            foreach (var trvBhdResult in trvBhdResults.OrderBy(x => x.XPositionInmm)){
                stiffenersLevelNodes.Clear();

                // Five stiffener result nodes, each keyed by panel, stiffener and span id columns.
                // Their span-level details are reformatted by ModifyMetaDataForStiffenerSpantable.
                stiffenersLevelNodes.AddRange(new[] {
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                        "Corrosion additions", "CorrosionAddition/{CrossSectionName}/{PanelScriptId}",
                        "Stiffener", "metaCorrosionAdditionPcStiffenerEx",
                        "PanelScriptID", "StiffenerScriptID", "SpanId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                            "Span corrosion additions", "CorrosionAddition/{CrossSectionName}/{PanelScriptId}",
                            "StiffenerSpan", "metaCorrosionAdditionPcStiffenerEx",
                            "PanelScriptID", "StiffenerScriptID", "SpanId",
                            trvBhdResult.XPositionInmm, moreThanOnePos)
                        { MetadataModifier = ModifyMetaDataForStiffenerSpantable}, },
                    
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                        "Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}",
                        "TransverseStiffeners" , "metaMinThickTRVStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "SpanId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                            "Span Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}",
                            "StiffenerSpan", "metaMinThickTRVStiffeners",
                            "PanelScriptID", "StiffenerScriptID", "SpanId",
                            trvBhdResult.XPositionInmm, moreThanOnePos) 
                        { MetadataModifier = ModifyMetaDataForStiffenerSpantable}
                    },

                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                        "Yielding Z req", "Yielding/{CrossSectionName}/{PanelScriptId}",
                        "Highest_Z_req_TRVstiffeners" , "metaHighest_Z_req_TRVstiffeners",
                        "PanelScriptID", "StiffenerScriptID", "SpanId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                            "Span Yielding", "Yielding/{CrossSectionName}/{PanelScriptId}",
                            stiffenerLevelZreqScriptVariable, "metaHighest_Z_req_TRVstiffeners",
                            "PanelScriptID", "StiffenerScriptID", "SpanId",
                            trvBhdResult.XPositionInmm, moreThanOnePos) 
                        { MetadataModifier = ModifyMetaDataForStiffenerSpantable}
                    },
                        
                        new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                        "Yielding tw req", "Yielding/{CrossSectionName}/{PanelScriptId}",
                        "Highest_tw_req_TRVstiffeners" , "metaHighest_tw_req_TRVstiffeners",
                        "PanelScriptID", "StiffenerScriptID", "SpanId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                            "Span Yielding", "Yielding/{CrossSectionName}/{PanelScriptId}",
                            stiffenerLevelTwreqScriptVariable, "metaHighest_tw_req_TRVstiffeners",
                            "PanelScriptID", "StiffenerScriptID", "SpanId",
                            trvBhdResult.XPositionInmm, moreThanOnePos) 
                        { MetadataModifier = ModifyMetaDataForStiffenerSpantable}
                    },

                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                        "Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}",
                        "TransverseStiffeners" , "metaSlenderTRVStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "SpanId",
                        trvBhdResult.XPositionInmm, moreThanOnePos)
                    { DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                            "Span Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}",
                            "StiffenerSpan", "metaSlenderTRVStiffeners",
                            "PanelScriptID", "StiffenerScriptID", "SpanId",
                            trvBhdResult.XPositionInmm, moreThanOnePos) 
                        { MetadataModifier = ModifyMetaDataForStiffenerSpantable}
                    },
                });
                // Unlike the plate nodes, the stiffener nodes never carry DefaultResultNode, only
                // DefaultScantlingTypeNode; in the multi-position case that role goes to the
                // aggregate node after the loop.
                if (moreThanOnePos){
                     stiffenerLevelNodesAll.Add(
                        new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                        "Stiffeners (" + trvBhdResult.FramePos + ")", "Summary/{CrossSectionName}/{PanelScriptId}",
                        "TRVStiffenerSummary", "metaTRVStiffenerSummary",
                        "PanelScriptID", "StiffenerScriptID", "",
                        trvBhdResult.XPositionInmm,moreThanOnePos,
                        stiffenersLevelNodes.ToArray()));
                }
                else {
                    stiffenerLevelNodesAll.Add(
                        new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode),
                            "Stiffeners (" + trvBhdResult.FramePos + ")", "Summary/{CrossSectionName}/{PanelScriptId}",
                            "TRVStiffenerSummary", "metaTRVStiffenerSummary",
                            "PanelScriptID", "StiffenerScriptID", "",
                            trvBhdResult.XPositionInmm, moreThanOnePos,
                            stiffenersLevelNodes.ToArray()));
                }
            }
            // Aggregate stiffener parent, built like the plate aggregate with position 0 and
            // false, holding one node per position.
            if (moreThanOnePos){
                topLevelNodes.Add(
                    new ScantlingResultNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode),
                        "Stiffeners (All positions)", "Summary/{CrossSectionName}",
                        "AggregatedStiffenerSummary", "metaAggrStiffenerSummary",
                        "PanelScriptID", "StiffenerScriptID", "",
                        0,false,
                        stiffenerLevelNodesAll.ToArray()));
            }
            else {
               // Single-position case: the one stiffener node is added at top level, after the
               // plates node.
               foreach (var nodeDef in stiffenerLevelNodesAll)
                    topLevelNodes.Add(nodeDef);
            }

            // Connections need no reused child list, because the three children are created inline
            // for each position. The third identifier argument is empty throughout, since no
            // details table is attached here.
            var connectionLevelNodesAll = new List<TreeNodeDefinition>();
            foreach (var trvBhdResult in trvBhdResults.OrderBy(x => x.XPositionInmm))
            {
                // Precomputed label suffix, so the parent label reads like the other groups' "Name
                // (FramePos)".
                var framePos = " (" + trvBhdResult.FramePos + ")";
                // This per-position connection node carries DefaultResultNode and
                // DefaultScantlingTypeNode in both layouts. Its children "Yielding", "Welding" and
                // "Weld size" all read the "Connections" variable, but from different paths or
                // with different metadata names.
                connectionLevelNodesAll.Add(
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                        "Connection of stiffeners to PSM"  + framePos, "Summary/{CrossSectionName}/{PanelScriptId}",
                        "ConnectionStrengthSummary", "metaTrvBhdConnectionStrengthSummary",
                        "PanelScriptID", "ConnectionId", "",
                        trvBhdResult.XPositionInmm, moreThanOnePos, new [] {
                        new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.ResultsNode),
                            "Yielding", "ConnectionStrengthRequirements/{CrossSectionName}/{PanelScriptId}",
                            "Connections",
                            "metaConnectionStrengthStiffeners",
                            "PanelScriptID", "ConnectionId", "",
                            trvBhdResult.XPositionInmm, moreThanOnePos),
                        new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.ResultsNode),
                            "Welding", "WeldingRequirements/{CrossSectionName}/{PanelScriptId}",
                            "Connections",
                            "metaWeldingStiffeners",
                            "PanelScriptID", "ConnectionId", "",
                            trvBhdResult.XPositionInmm, moreThanOnePos),
                        new ScantlingResultSplitAmongPanelsNodeDefinition(
                            new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.ResultsNode),
                            "Weld size", "WeldingRequirements/{CrossSectionName}/{PanelScriptId}",
                            "Connections",
                            "metaWeldSizeStiffeners",
                            "PanelScriptID", "ConnectionId", "",
                            trvBhdResult.XPositionInmm, moreThanOnePos),
                    }));
            }
            // With several positions the connection nodes are nested under one aggregate node,
            // which again gets position 0 and false.
            if (moreThanOnePos){
                topLevelNodes.Add(
                        new ScantlingResultNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.ConnectionOfStiffenerToPSM, NodeRole.ResultsNode),
                        "Connection of stiffeners to PSM (All positions)", "Summary/{CrossSectionName}",
                        "AggregatedConnectionStrengthSummary", "metaAggrConnectionStrengthSummary",
                        "PanelScriptID", "ConnectionId", "", 
                        0, false, 
                        connectionLevelNodesAll.ToArray()));
            }
            else{
                // Single-position case: the connection node goes last in the top-level list.
                foreach (var nodeDef in connectionLevelNodesAll)
                    topLevelNodes.Add(nodeDef);
            }

            // The order of the result is fixed: weight summary, plates, stiffeners, connections.
            return topLevelNodes.ToArray();
        }

        /// <summary>
        /// Callback assigned as MetadataModifier on the EPP detail nodes. It receives the column
        /// metadata of the details table and changes it in place, and it returns true in every
        /// case, including after a caught failure.
        /// </summary>
        private static bool ModifyMetaDataForEPPtable(IDataSet metaDataSet)
        {
            try
            {
                // Columns are reached through dynamic and reflection, so a column lacking a Name,
                // ColumnVisible or CustomFormat property throws. The catch below logs the error
                // and ends the loop, leaving any columns handled before that point already
                // changed.
                foreach (var tableColumn in metaDataSet)
                {
                    dynamic x = tableColumn;
                    // Only the "Panel", "Plate" and "EPP id" columns get ColumnVisible set, to 2,
                    // 1 and 0 respectively; other columns keep their value. The CustomFormat of
                    // every column, including these three, is overwritten afterwards, discarding
                    // any earlier format.
                    if(x.Name == "Panel")
                    {
                        ((dynamic)tableColumn).GetType().GetProperty("ColumnVisible").SetValue(tableColumn, 2, null);//visibility to last:2, to first:0
                    }
                    else
                    {
                        if(x.Name == "Plate")
                        {
                            ((dynamic)tableColumn).GetType().GetProperty("ColumnVisible").SetValue(tableColumn, 1, null);//visibility to last:2, to first:0
                        }
                        else
                        {
                            if(x.Name == "EPP id")
                            {
                                ((dynamic)tableColumn).GetType().GetProperty("ColumnVisible").SetValue(tableColumn, 0, null);//visibility to last:2, to first:0
                            }
                        }
                    }
                    // columns which are rendered not generic: bind to parent column width
                     ((dynamic)tableColumn).GetType().GetProperty("CustomFormat").SetValue(tableColumn, "BindParentColWidth");
                }
            }
            catch (System.Exception ex) { LogService.Debug("Fail to modify metadata for EPP table. " + ex.ToString()); }
            // The return value does not report whether the changes were applied; failures appear
            // only in the debug log.
            return true;
        }

        /// <summary>
        /// Span-table counterpart of ModifyMetaDataForEPPtable, set on every stiffener details
        /// node. It matches "Stiffener" and "Span id" in place of "Plate" and "EPP id", and it also
        /// returns true whether or not the changes succeeded.
        /// </summary>
        private static bool ModifyMetaDataForStiffenerSpantable(IDataSet metaDataSet)
        {
            try
            {
                foreach (var tableColumn in metaDataSet)
                {
                    dynamic x = tableColumn;
                    // The same ordering values apply: "Panel" gets 2, "Stiffener" 1 and "Span id"
                    // 0, and unmatched columns are left as they were.
                    if (x.Name == "Panel")
                    {
                        ((dynamic)tableColumn).GetType().GetProperty("ColumnVisible").SetValue(tableColumn, 2, null);//visibility to last:2, to first:0
                    }
                    else
                    {
                        if (x.Name == "Stiffener")
                        {
                            ((dynamic)tableColumn).GetType().GetProperty("ColumnVisible").SetValue(tableColumn, 1, null);//visibility to last:2, to first:0
                        }
                        else
                        {
                            if (x.Name == "Span id")
                            {
                                ((dynamic)tableColumn).GetType().GetProperty("ColumnVisible").SetValue(tableColumn, 0, null);//visibility to last:2, to first:0
                            }
                        }
                    }

                    // Unlike the EPP version, an existing "Max" format is kept and extended. "Max"
                    // becomes "Max;BindParentColWidth", while any other value, including null, is
                    // replaced by "BindParentColWidth".
                    var customFormat = ((dynamic)tableColumn).GetType().GetProperty("CustomFormat").GetValue(tableColumn, null);
                    // customFormat is dynamic, so the comparison with "Max" is resolved at run
                    // time; the null check runs first.
                    if(customFormat != null && customFormat == "Max")
                    {
                        ((dynamic)tableColumn).GetType().GetProperty("CustomFormat").SetValue(tableColumn, "Max;BindParentColWidth");
                    }
                    else
                    {
                        ((dynamic)tableColumn).GetType().GetProperty("CustomFormat").SetValue(tableColumn, "BindParentColWidth");
                    }
                }
            }
            catch (System.Exception ex) { LogService.Debug("Fail to modify metadata for stiffener span table. " + ex.ToString()); }
            // As in the EPP callback, true is returned even when the try block failed partway
            // through the columns.
            return true;
        }

        private static bool ModifyMetaDataForStiffenerConnectionTable(IDataSet metaDataSet)
        {
            try
            {
                foreach (var tableColumn in metaDataSet)
                {
                    dynamic x = tableColumn;
                    if (x.Name == "Panel")
                    {
                        ((dynamic)tableColumn).GetType().GetProperty("ColumnVisible").SetValue(tableColumn, 2, null);//visibility to last:2, to first:0
                    }
                    else
                    {
                        if (x.Name == "Stiffener")
                        {
                            ((dynamic)tableColumn).GetType().GetProperty("ColumnVisible").SetValue(tableColumn, 1, null);//visibility to last:2, to first:0
                        }
                        else
                        {
                            if (x.Name == "Connection id")
                            {
                                ((dynamic)tableColumn).GetType().GetProperty("ColumnVisible").SetValue(tableColumn, 0, null);//visibility to last:2, to first:0
                            }
                        }
                    }
                    ((dynamic)tableColumn).GetType().GetProperty("CustomFormat").SetValue(tableColumn, "BindParentColWidth");
                }
            }
            catch (System.Exception ex) { LogService.Debug("Fail to modify metadata for stiffener connection table. " + ex.ToString()); }
            return true;
        }
    }
}
