/*
 * Builds the node definitions for a results tree from the calculation results of one or more hull
 * cross sections. GetNodeDefinitions walks the results four times in ascending X position: once
 * each for hull girder strength, plates, longitudinal stiffeners and transverse stiffeners. On
 * each pass it makes one node per section, with that section's check nodes as children. When there
 * is more than one section, each group's per-section nodes are put under one "(All positions)"
 * node; with a single section they go straight to the top level. One shear flow node is added
 * last.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Has no fields, and GetNodeDefinitions is static, so no instance is needed to build a tree.
    /// </summary>
    public class ObbeBexHSLCTree
    {
        /// <summary>
        /// Returns the top-level definitions in this order: hull girder strength, plates,
        /// stiffeners, transverse stiffeners, shear flow. Take two sections with FramePos "F10" and
        /// "F60": that gives five top nodes, each group being an "(All positions)" node with two
        /// children, plus "Shear flow". One section "F10" also gives five top nodes, such as
        /// "Plates (F10)" and "Shear flow (F10)". An empty list gives an empty array.
        /// </summary>
        public static ITreeNodeDefinition[] GetNodeDefinitions(List<GALDALOR.Nauticus.RuleInprocService.Model.CalculationResult> crossSectionResults)
        {
            // Collects the top-level definitions; the order of the Add calls below is the order of
            // the returned array.
            List<TreeNodeDefinition> topNodes = new List<TreeNodeDefinition>();

            // True only for two or more sections, so both zero and one section build the flat
            // layout; every per-section definition also receives this flag.
            bool doAggregatedResults = false;
            if (crossSectionResults.Count > 1)
                doAggregatedResults = true;

            {
                // Gathers one hull girder strength node per section, each holding its seven check
                // nodes as children.
                List<TreeNodeDefinition> sectionNodes = new List<TreeNodeDefinition>();
                // OrderBy leaves crossSectionResults unchanged and sorts stably, so sections with
                // equal X keep their input order; children therefore appear by ascending X.
                foreach (var xCroSect in crossSectionResults.OrderBy(x => x.XPositionInmm))
                {
                    // Label suffix, e.g. FramePos "F10" gives " (F10)" and so the label "Hull
                    // Girder Strength (F10)".
                    string PosStr = " (" + xCroSect.FramePos + ")";
                    // Results that have a single XPos
                    sectionNodes.Add(new CrossSectionResultNodeDefinition("Hull Girder Strength" + PosStr, "HullGirderStrength/{CrossSectionName}", "HullGirderStrengthSummary", "/Summary/MetaDataTables/metaHGStrengthSummary", xCroSect.XPositionInmm, doAggregatedResults,
                        new CrossSectionResultNodeDefinition("Cross section properties", "GlobalData/{CrossSectionName}", "CrossSectionProperties", "metaCrossSectProp", xCroSect.XPositionInmm, doAggregatedResults),
                        new CrossSectionResultNodeDefinition("Minimum requirements at midship part", "HullGirderStrength/{CrossSectionName}", "MinimumHullGirderSectionRequirement", "metaMinHullGirderSectionReq", xCroSect.XPositionInmm, doAggregatedResults),
                        new CrossSectionResultNodeDefinition("Vertical hull girder bending strength", "HullGirderStrength/{CrossSectionName}", "SectionModulusRequirements", "metaSectionModulusReq", xCroSect.XPositionInmm, doAggregatedResults),
                        new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.ResultsNode), "Hull girder shear capacity", "HullGirderStrength/{CrossSectionName}", "ShearStress", "metaShearStress", "Panel_ScriptID", "Plate_ScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                        new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.ResultsNode), "Vertical hull girder shear strength", "HullGirderStrength/{CrossSectionName}", "shearStressRequirement", "metaShearStressReq", "Panel_ScriptID", "Plate_ScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                        new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.ResultsNode), "Hull girder longitudinal stress", "HullGirderStrength/{CrossSectionName}", "Sigma_hg", "metaSigmaHg", "Panel_ScriptID", "Plate_ScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                        new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.ResultsNode), "Hull girder shear stress", "HullGirderStrength/{CrossSectionName}", "Tau_hg", "metaTauHg", "Panel_ScriptID", "Plate_ScriptID", "", xCroSect.XPositionInmm, doAggregatedResults)
                    ));
                }
                // cross - if this is a single result => add to the top node
                if (doAggregatedResults)
                {
                    // This parent covers every section, so it gets X 0.0 and a false aggregation
                    // flag rather than one section's values, and it reads the aggregated summary
                    // table under "Summary".
                    topNodes.Add(new CrossSectionResultNodeDefinition("Hull Girder Strength (All positions)", "Summary/{CrossSectionName}", "AggregatedHGStrengthSummary", "/Summary/MetaDataTables/metaAggrHGStrengthSummary", 0.0, false, sectionNodes.ToArray()));
                }
                else
                    foreach (var node in sectionNodes)
                        topNodes.Add(node);
            }
            // panels
            {
                // One "Plates" node per section, built in ascending X order.
                List<TreeNodeDefinition> plateNodes = new List<TreeNodeDefinition>();
                // Scratch list refilled for each section; it is turned into an array before the
                // next Clear.
                List<TreeNodeDefinition> aggregatedPlateNodes = new List<TreeNodeDefinition>();
                // Same stable ascending-X order as the hull girder pass, so the plate children
                // line up with the hull girder children.
                foreach (var xCroSect in crossSectionResults.OrderBy(x => x.XPositionInmm))
                {
                    // Suffix for the per-section label, e.g. "Plates (F10)".
                    string PosStr = " (" + xCroSect.FramePos + ")";

                    {
                        // Without this Clear, the second section's node would also receive the
                        // first section's four checks, giving eight children. Earlier sections are
                        // unaffected because they already hold their own arrays from ToArray.
                        aggregatedPlateNodes.Clear();
                        // The four plate checks for this section all use the PanelScriptID and
                        // PlateScriptID key columns, and their paths carry a {PanelScriptId} token
                        // after {CrossSectionName}.
                        aggregatedPlateNodes.AddRange(new TreeNodeDefinition[] {
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.ResultsNode),"Minimum thickness","MinThickness/{CrossSectionName}/{PanelScriptId}","Plates","metaMinThickPlates", "PanelScriptID", "PlateScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.ResultsNode),"Yielding","Yielding/{CrossSectionName}/{PanelScriptId}","Highest_tmin_req_plates","metaHighest_tmin_req_plates", "PanelScriptID", "PlateScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.ResultsNode),"Buckling","Buckling/{CrossSectionName}/{PanelScriptId}","PlateBucklingAggregated","metaPlateBucklingAggregated", "PanelScriptID", "PlateScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.ResultsNode),"Sea impact","Yielding/{CrossSectionName}/{PanelScriptId}","PlatesSeaImpact","metaPlatesSeaImpact", "PanelScriptID", "PlateScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                        });
                        // In aggregated mode the per-section node is a plain ResultsNode, and the
                        // default-role flags go to the "(All positions)" parent instead. In single
                        // mode this node carries DefaultResultNode and DefaultScantlingTypeNode
                        // itself. Either way exactly one plate node carries those flags.
                        if (doAggregatedResults)
                        {
                            // ToArray takes a snapshot of the four checks, so the Clear in the
                            // next pass cannot change this node's children.
                            plateNodes.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.ResultsNode), "Plates" + PosStr, "Summary/{CrossSectionName}/{PanelScriptId}", "PlateSummary", "metaPlateSummary", "PanelScriptID", "PlateScriptID", "", xCroSect.XPositionInmm, doAggregatedResults, aggregatedPlateNodes.ToArray()));
                        }
                        else
                            plateNodes.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode), "Plates" + PosStr, "Summary/{CrossSectionName}/{PanelScriptId}", "PlateSummary", "metaPlateSummary", "PanelScriptID", "PlateScriptID", "", xCroSect.XPositionInmm, doAggregatedResults, aggregatedPlateNodes.ToArray()));
                    }
                }
                // cross - if this is a single result => add to the top node
                if (doAggregatedResults)
                {
                    // The group parent is a ScantlingResultNodeDefinition whose path has no
                    // {PanelScriptId} token, unlike its per-section children. It takes the
                    // default-role flags that the children give up in this mode.
                    topNodes.Add(new
                        ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                        "Plates (All positions)", "Summary/{CrossSectionName}",
                        "AggregatedPlateSummary",
                        "metaAggrPlateSummary",
                        "PanelScriptID", "PlateScriptID", "", 0.0, false, plateNodes.ToArray()));
                }
                else
                    foreach (var node in plateNodes)
                        topNodes.Add(node);
            }
            // Stiffeners
            {
                // One "Stiffeners" node per section, in ascending X order.
                List<TreeNodeDefinition> stiffenerNodes = new List<TreeNodeDefinition>();
                // Scratch list reused for each section, as in the plate pass.
                List<TreeNodeDefinition> aggregatedStiffenerNodes = new List<TreeNodeDefinition>();
                // Same stable ascending-X order as the passes above.
                foreach (var xCroSect in crossSectionResults.OrderBy(x => x.XPositionInmm))
                {
                    // Computed as in the other passes; the labels below build the same " (frame)"
                    // text inline from FramePos.
                    string PosStr = " (" + xCroSect.FramePos + ")";

                    {
                        // Clearing keeps each section's node at exactly seven children; earlier
                        // nodes hold their own arrays.
                        aggregatedStiffenerNodes.Clear();
                        // The seven stiffener checks use the PanelScriptID and StiffenerScriptID
                        // key columns. Each check sets its own scantling type: "Yielding Ash req"
                        // uses TransverseStiffener and the others use Stiffener.
                        aggregatedStiffenerNodes.AddRange(new TreeNodeDefinition[] {
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener, NodeRole.ResultsNode),"Minimum thickness","MinThickness/{CrossSectionName}/{PanelScriptId}","Stiffener","metaMinThickStiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener, NodeRole.ResultsNode),"Yielding Z req","Yielding/{CrossSectionName}/{PanelScriptId}","Highest_Z_req_stiffeners","metaHighest_Z_req_stiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.ResultsNode),"Yielding Ash req","Yielding/{CrossSectionName}/{PanelScriptId}","Highest_A_req_stiffeners","metaHighest_A_req_stiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener, NodeRole.ResultsNode),"Yielding tw req","Yielding/{CrossSectionName}/{PanelScriptId}","Highest_tw_req_stiffeners","metaHighest_tw_req_stiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener, NodeRole.ResultsNode),"Buckling","Buckling/{CrossSectionName}/{PanelScriptId}","StiffenerBucklingAggregated","metaStiffenerBucklingAggregated", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener, NodeRole.ResultsNode),"Slenderness","SlendernessRequirements/{CrossSectionName}/{PanelScriptId}","Stiffeners","metaSlenderStiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener, NodeRole.ResultsNode),"Sea impact","Yielding/{CrossSectionName}/{PanelScriptId}","StiffenersSeaImpact","metaStiffenersSeaImpact", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                        });
                        // The flag chooses which node gets the default role: in aggregated mode it
                        // is the parent, in single mode this node. Unlike the plate pass,
                        // stiffeners set only DefaultScantlingTypeNode, never DefaultResultNode.
                        if (doAggregatedResults)
                        {
                            // ToArray copies the current checks, so the Clear in the next pass
                            // leaves this node's children as they are.
                            stiffenerNodes.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener, NodeRole.ResultsNode), "Stiffeners (" + xCroSect.FramePos + ")", "Summary/{CrossSectionName}/{PanelScriptId}", "StiffenerSummary", "metaStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults, aggregatedStiffenerNodes.ToArray()));
                        }
                        else
                            stiffenerNodes.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode), "Stiffeners (" + xCroSect.FramePos + ")", "Summary/{CrossSectionName}/{PanelScriptId}", "StiffenerSummary", "metaStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults, aggregatedStiffenerNodes.ToArray()));
                    }
                }
                // cross - if this is a single result => add to the top node
                if (doAggregatedResults)
                {
                    // Parent for all sections, with X 0.0 and a false flag; it carries
                    // DefaultScantlingTypeNode and reads the aggregated stiffener summary table.
                    topNodes.Add(new
                    ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode),
                    "Stiffeners (All positions)", "Summary/{CrossSectionName}",
                    "AggregatedStiffenerSummary",
                    "metaAggrStiffenerSummary",
                    "PanelScriptID", "StiffenerScriptID", "", 0.0, false, stiffenerNodes.ToArray()));
                }
                else
                    foreach (var node in stiffenerNodes)
                        topNodes.Add(node);
            }
            // TRV Stiffeners
            {
                // One "Transverse stiffeners" node per section, in ascending X order.
                List<TreeNodeDefinition> TRVstiffenerNodes = new List<TreeNodeDefinition>();
                // Scratch list refilled for each section and copied out by ToArray.
                List<TreeNodeDefinition> aggregatedTRVstiffenerNodes = new List<TreeNodeDefinition>();
                // Same stable ascending-X order, so all four groups list sections in the same
                // sequence.
                foreach (var xCroSect in crossSectionResults.OrderBy(x => x.XPositionInmm))
                {
                    // Computed as in the other passes; the labels below build their suffix inline
                    // from FramePos.
                    string PosStr = " (" + xCroSect.FramePos + ")";

                    {
                        // Without this Clear, each later section would collect the checks of every
                        // earlier one.
                        aggregatedTRVstiffenerNodes.Clear();
                        // The seven transverse stiffener checks are all typed TransverseStiffener
                        // and keyed by PanelScriptID and StiffenerScriptID. Their order differs
                        // from the longitudinal pass: Z, tw, then Ash.
                        aggregatedTRVstiffenerNodes.AddRange(new TreeNodeDefinition[] {
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.ResultsNode),"Minimum thickness","MinThickness/{CrossSectionName}/{PanelScriptId}","TransverseStiffeners","metaMinThickTRVStiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.ResultsNode),"Yielding Z req","Yielding/{CrossSectionName}/{PanelScriptId}","Highest_Z_req_TRVstiffeners","metaHighest_Z_req_TRVstiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.ResultsNode),"Yielding tw req","Yielding/{CrossSectionName}/{PanelScriptId}","Highest_tw_req_TRVstiffeners","metaHighest_tw_req_TRVstiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.ResultsNode),"Yielding Ash req","Yielding/{CrossSectionName}/{PanelScriptId}","Highest_A_req_TRVstiffeners","metaHighest_A_req_TRVstiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.ResultsNode),"Buckling","Buckling/{CrossSectionName}/{PanelScriptId}","TRVStiffenerBucklingAggregated","metaTRVStiffenerBucklingAggregated", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.ResultsNode),"Slenderness","SlendernessRequirements/{CrossSectionName}/{PanelScriptId}","TransverseStiffeners","metaSlenderTRVStiffeners", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.ResultsNode),"Sea impact","Yielding/{CrossSectionName}/{PanelScriptId}","TRVStiffenersSeaImpact","metaTRVStiffenersSeaImpact", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults),
                        });
                        // As for longitudinal stiffeners, only DefaultScantlingTypeNode is set, on
                        // the parent when aggregated and on this node otherwise.
                        if (doAggregatedResults)
                        {
                            // The children come from a snapshot of the scratch list, taken before
                            // the next pass clears it.
                            TRVstiffenerNodes.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.ResultsNode), "Transverse stiffeners (" + xCroSect.FramePos + ")", "Summary/{CrossSectionName}/{PanelScriptId}", "TRVStiffenerSummary", "metaTrvStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults, aggregatedTRVstiffenerNodes.ToArray()));
                        }
                        else
                            TRVstiffenerNodes.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.DefaultScantlingTypeNode), "Transverse stiffeners (" + xCroSect.FramePos + ")", "Summary/{CrossSectionName}/{PanelScriptId}", "TRVStiffenerSummary", "metaTrvStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "", xCroSect.XPositionInmm, doAggregatedResults, aggregatedTRVstiffenerNodes.ToArray()));
                    }
                }
                // cross - if this is a single result => add to the top node
                if (doAggregatedResults)
                {
                    // The last group parent, with X 0.0 and a false flag; the shear flow node
                    // still follows it.
                    topNodes.Add(new
                       ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.TransverseStiffener, NodeRole.DefaultScantlingTypeNode),
                       "Transverse stiffeners (All positions)", "Summary/{CrossSectionName}",
                       "AggregatedTRVStiffenerSummary",
                       "metaAggrTRVStiffenerSummary",
                       "PanelScriptID", "StiffenerScriptID", "", 0.0, false, TRVstiffenerNodes.ToArray()));
                }
                else
                    foreach (var node in TRVstiffenerNodes)
                        topNodes.Add(node);
            }

            // Guards the [0] index below; an empty list therefore gets no shear flow node.
            if (crossSectionResults.Count > 0)
            {
                // With one section, the label becomes e.g. "Shear flow (F10)".
                string PosStr = " (" + crossSectionResults[0].FramePos + ")";
                // With several sections there is still only one shear flow node, so it carries no
                // frame suffix.
                if (doAggregatedResults)
                    PosStr = "";
                // Takes the list's first entry as passed in, not the lowest X used by the sorted
                // passes above, so the two differ when the input is unsorted.
                var xCroSect = crossSectionResults[0];
                    // Unlike the "(All positions)" parents, this node passes the real aggregation
                    // flag and a section's X rather than false and 0.0.
                    topNodes.Add(new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.ShearFlow, NodeRole.ResultsNode), "Shear flow" + PosStr, "GlobalData/{CrossSectionName}", "ShearFlowData", "ShearFlowData", "PanelScriptID", "PlateScriptID", "", xCroSect.XPositionInmm, doAggregatedResults));
            }

            // Returns a new array, so later changes to topNodes cannot reach the caller.
            return topNodes.ToArray();
        }
    }
}
