/*
 * Builds the fixed layout of a results tree for a set of calculated cross sections and returns it
 * as an array of node definitions. GetNodeDefinitions walks the cross sections, sorted by
 * longitudinal position, once for each result group: hull girder strength, plates, stiffeners,
 * connections, transverse stiffeners, main frames, corrugated bulkheads and global ULS. For each
 * section it creates one parent definition holding that group's child checks. A single shear flow
 * node is added separately, from the first section. When there is more than one cross section,
 * each group's parents go under one "(All positions)" aggregate node; with a single section they
 * are placed at the top level directly. Three private callbacks, attached as MetadataModifier on
 * detail nodes, rewrite column metadata for EPP, stiffener span and fatigue load condition tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Has no fields, and every member is static. Each call to GetNodeDefinitions creates a new set
    /// of definition objects, so two calls never share node instances.
    /// </summary>
    public class CsrhTree
    {
        #region Construction

        /// <summary>
        /// The order of the returned array follows the order of the top-level Add calls below,
        /// group by group. The list must not be null, because Count is read before anything else.
        /// An empty list gives an empty array: every loop does nothing, the shear flow block is
        /// skipped, and the empty per-section lists are copied as they are.
        /// </summary>
        public static ITreeNodeDefinition[] GetNodeDefinitions(List<CalculationResult> crossSectionResults)
        {
            // Holds only the top-level entries. Deeper nesting is carried by the child definitions
            // passed into each parent's constructor.
            List<TreeNodeDefinition> treeNodeDefinitions = new List<TreeNodeDefinition>();

            // This one flag sets the layout of the whole tree and is also passed to every
            // per-section definition. Example: with one section, all stays false and "Plates (…)"
            // becomes a top-level node. With three sections, all is true and the three "Plates
            // (…)" parents go under "Plates (All positions)". The aggregate nodes themselves
            // always receive false.
            bool all = false;
            // Zero and one both leave all false. Only two or more sections switch on the
            // aggregated layout.
            if (crossSectionResults.Count > 1)
                all = true;

            // Per-section hull girder parents are collected first and placed after the loop.
            // Whether they are wrapped in an aggregate depends on all, which is known only once
            // the whole set is considered.
            var individualHullGirderStrengths = new List<TreeNodeDefinition>();
            // OrderBy sorts ascending by XPositionInmm into a new sequence and is stable, so
            // sections at the same position keep their input order. The caller's list is not
            // reordered. Each group loop below repeats the same sort, so the children of every
            // aggregate appear in the same section order.
            foreach (var crossSectionResult in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                // The frame position goes into the label as " (FramePos)", which tells apart
                // parents that would otherwise have the same text.
                var postFix = $" ({crossSectionResult.FramePos})";
                // Each parent reads the hull girder summary table and carries eleven checks. The
                // four shear checks are ScantlingResultNodeDefinition entries keyed by
                // PanelScriptID and PlateScriptID; the other seven are
                // CrossSectionResultNodeDefinition entries. Path strings such as
                // "HullGirderStrength/{CrossSectionName}" have no $ prefix, so their braces reach
                // the definitions as literal text. Adding $ would make the compiler try to resolve
                // CrossSectionName as a C# expression.
                individualHullGirderStrengths.Add(
                new CrossSectionResultNodeDefinition("Hull Girder Strength" + postFix, "HullGirderStrength/{CrossSectionName}", "HullGirderStrengthSummary",
                    $"/Summary/MetaDataTables/metaHGStrengthSummary", crossSectionResult.XPositionInmm, all,
                    new CrossSectionResultNodeDefinition("Torsional characteristics", "GlobalData/{CrossSectionName}", "TorsionalCharacteristics", "metaTorsionalCharacteristics", crossSectionResult.XPositionInmm, all),
                    new CrossSectionResultNodeDefinition("Steel weight summary", "GlobalData/{CrossSectionName}", "WeightSummaryLong", "metaWeightSummaryLong", crossSectionResult.XPositionInmm, all),
                    new CrossSectionResultNodeDefinition("Cross section properties", "GlobalData/{CrossSectionName}", "CrossSectionProperties", "metaCrossSectProp", crossSectionResult.XPositionInmm, all),
                    new CrossSectionResultNodeDefinition("HT steel extent", "HullGirderStrength/{CrossSectionName}", "HighTensionSteel", "metaHTextent", crossSectionResult.XPositionInmm, all),
                    new CrossSectionResultNodeDefinition("Minimum requirements at midship part", "HullGirderStrength/{CrossSectionName}", "MinimumHullGirderSectionRequirement", "metaMinHullGirderSectionReq", crossSectionResult.XPositionInmm, all),
                    new CrossSectionResultNodeDefinition("Vertical hull girder bending strength", "HullGirderStrength/{CrossSectionName}", "SectionModulusRequirements", "metaSectionModulusReq", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Hull girder shear capacity", "HullGirderStrength/{CrossSectionName}", "ShearStress", "metaShearStress", "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Vertical hull girder shear strength", "HullGirderStrength/{CrossSectionName}", "shearStressRequirement", "metaShearStressReq", "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Plate vertical hull girder shear strength", "HullGirderStrength/{CrossSectionName}", "shearStressPlateRequirement", "metaShearStressReqPlateLevel", "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Plate vertical hull girder all shear strength", "HullGirderStrength/{CrossSectionName}", "shearStressPlateAllRequirement", "metaShearStressReq", "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all),
                    new CrossSectionResultNodeDefinition("Hull girder longitudinal stress", "HullGirderStrength/{CrossSectionName}", "Sigma_hg", "metaSigmaHg", crossSectionResult.XPositionInmm, all)));
            }

            // The aggregate reads the same summary table name but uses the
            // metaAggrHGStrengthSummary metadata. It passes position 0 and false and takes all
            // per-section parents as children. In single mode the one parent, if any, is copied
            // straight to the top level.
            if (all)
                treeNodeDefinitions.Add(new CrossSectionResultNodeDefinition("Hull Girder Strength (All positions)", "HullGirderStrength/{CrossSectionName}", "HullGirderStrengthSummary",
                    "/Summary/MetaDataTables/metaAggrHGStrengthSummary", 0, false,
                    individualHullGirderStrengths.ToArray()));
            else
                foreach (var treeNodeDefinition in individualHullGirderStrengths)
                    treeNodeDefinitions.Add(treeNodeDefinition);


            // Plates and stiffeners
            var individualPlateNodeDefinitions = new List<TreeNodeDefinition>();
            // Lists ending in 2 are scratch buffers shared across loop passes. Each pass clears
            // one, refills it with that section's checks, and hands a ToArray snapshot to the
            // section parent. The lists without the suffix collect one parent per section across
            // all passes.
            var individualPlateNodeDefinitions2 = new List<TreeNodeDefinition>();
            var individualStiffenerNodeDefinitions = new List<TreeNodeDefinition>();
            var individualStiffenerNodeDefinitions2 = new List<TreeNodeDefinition>();
            // Connection parents build their children inline inside the Add call, so they need no
            // scratch buffer.
            var individualConnectionNodeDefinitions = new List<TreeNodeDefinition>();
            var individualTransverseStiffenerNodeDefinitions = new List<TreeNodeDefinition>();
            var individualTransverseStiffenerNodeDefinitions2 = new List<TreeNodeDefinition>();
            var individualMainFrameNodeDefinitions = new List<TreeNodeDefinition>();
            var individualMainFrameNodeDefinitions2 = new List<TreeNodeDefinition>();
            // Corrugated parents also build their children inline, so this group has only the
            // collecting list.
            var individualCorrugatedNodeDefinitions = new List<TreeNodeDefinition>();

            // One loop produces the plate, stiffener and connection parents for every section. The
            // three collections are added to the tree only after the loop, in the order plates,
            // then stiffeners, then connections.
            foreach (var crossSectionResult in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                // Plates
                individualPlateNodeDefinitions2.Clear();
                // There are eight plate checks. The first six pass "EPPId" as the third key and
                // carry an EPP DetailsNode. Ice and Polar pass an empty third key and have no
                // details node.
                individualPlateNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}", "Plates", "metaMinThickPlates", "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                {
                    // The details node keeps its parent's path pattern and metadata name but reads
                    // a different table, for example "PlatesEPP" instead of "Plates". Its
                    // MetadataModifier is the method group ModifyMetaDataForEPPtable, converted to
                    // the property's delegate type. The next five checks repeat this pattern with
                    // their own EPP tables.
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                        "EPP Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}", "PlatesEPP",
                        "metaMinThickPlates", "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForEPPtable }
                },
                new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Yielding", "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_tmin_req_plates", "metaHighest_tmin_req_plates", "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                {
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                        "EPPs yield", "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_tmin_req_EPPs",
                        "metaHighest_tmin_req_plates", "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForEPPtable }
                },
                new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Buckling", "Buckling/{CrossSectionName}/{PanelScriptId}", "PlateBucklingAggregated", "metaPlateBucklingAggregated", "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                {
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "EPPs buckling",
                        "Buckling/{CrossSectionName}/{PanelScriptId}", "EPPsBucklingAggregated", "metaPlateBucklingAggregated",
                        "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForEPPtable }
                },
                new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}", "Plates", "metaSlenderPlates", "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                {
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "EPP Slenderness",
                        "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}", "PlatesEPP", "metaSlenderPlates",
                        "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForEPPtable }
                },
                new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Grab", "Yielding/{CrossSectionName}/{PanelScriptId}", "PlatesGrab", "metaGrabPlates", "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                {
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "EPP Grab",
                        "Yielding/{CrossSectionName}/{PanelScriptId}", "PlateEppsGrab", "metaGrabPlates", "PanelScriptID",
                        "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForEPPtable }
                },
                new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Sea impact", "Yielding/{CrossSectionName}/{PanelScriptId}", "PlatesSeaImpact", "metaPlatesSeaImpact", "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                {
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "EPP Sea impact",
                        "Yielding/{CrossSectionName}/{PanelScriptId}", "PlatesEppSeaImpact", "metaPlatesSeaImpact",
                        "PanelScriptID", "PlateScriptID", "EPPId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForEPPtable }
                },
                new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Ice", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}", "Plates", "metaIceClassPlates", "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Polar", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}", "PolarClassPlateResults", "metaPolarClassPlates", "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all)});

                // In aggregated mode the section parent has role ResultsNode, and "Plates (All
                // positions)" carries DefaultResultNode | DefaultScantlingTypeNode. In single mode
                // those two flags, combined bitwise, move to the section parent because there is
                // no aggregate. ToArray takes a snapshot of the children, so the Clear at the
                // start of the next pass does not touch children already given to this parent.
                if (all)
                    individualPlateNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                    $"Plates ({crossSectionResult.FramePos})", "Summary/{CrossSectionName}/{PanelScriptId}", "PlateSummary",
                   "metaPlateSummary", "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all,
                   individualPlateNodeDefinitions2.ToArray()));
                else
                    individualPlateNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                     $"Plates ({crossSectionResult.FramePos})", "Summary/{CrossSectionName}/{PanelScriptId}", "PlateSummary",
                    "metaPlateSummary", "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all,
                    individualPlateNodeDefinitions2.ToArray()));

                // Stiffeners
                individualStiffenerNodeDefinitions2.Clear();
                // There are eleven stiffener checks. Only "Fatigue – damage (with LC)" has a third
                // key, "LoadCond", and a DetailsNode, which uses the fatigue per load condition
                // modifier. The plain "Fatigue" check reads "StiffenerSummary", the same table as
                // the section parent. The labels contain an en dash, so any code matching them
                // must use that exact character.
                individualStiffenerNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Minimum thickness",
                "MinThickness/{CrossSectionName}/{PanelScriptId}", "Stiffener", "metaMinThickStiffeners", "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Yielding Z req", "Yielding/{CrossSectionName}/{PanelScriptId}",
                "Highest_Z_req_stiffeners", "metaHighest_Z_req_stiffeners", "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm,all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Yielding tw req", "Yielding/{CrossSectionName}/{PanelScriptId}",
                "Highest_tw_req_stiffeners", "metaHighest_tw_req_stiffeners", "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Buckling", "Buckling/{CrossSectionName}/{PanelScriptId}",
                "StiffenerBucklingAggregated", "metaStiffenerBucklingAggregated", "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}", "Stiffeners",
                    "metaSlenderStiffeners", "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Fatigue", "Fatigue/{CrossSectionName}/{PanelScriptId}",
                    "StiffenerSummary", "metaStiffenerSummary", "PanelScriptID",
                    "StiffenerScriptID", "", crossSectionResult.XPositionInmm,
                    all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                 new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Fatigue – damage (with LC)", "Fatigue/{CrossSectionName}/{PanelScriptId}",
                 "FatigueDamage", "metaFatigueDamagePerLC", "PanelScriptID",
                 "StiffenerScriptID", "LoadCond",
                 crossSectionResult.XPositionInmm,
                 all)
                 {
                     DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Fatigue – damage per LC", "Fatigue/{CrossSectionName}/{PanelScriptId}",
                "FatigueDamagePerLC", "metaFatigueDamagePerLC", "PanelScriptID",
                "StiffenerScriptID", "LoadCond",
                crossSectionResult.XPositionInmm,
                all)
                     { MetadataModifier = ModifyMetaDataForFatigueDamagePerLCtable }
                 },
               new ScantlingResultSplitAmongPanelsNodeDefinition(
               new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Sea impact", "Yielding/{CrossSectionName}/{PanelScriptId}",
               "StiffenersSeaImpact", "metaStiffenersSeaImpact", "PanelScriptID",
               "StiffenerScriptID", "", crossSectionResult.XPositionInmm,
               all),
               new ScantlingResultSplitAmongPanelsNodeDefinition(
               new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Ice", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}",
               "IceClassStiffenerResults", "metaIceClassStiffeners", "PanelScriptID",
               "StiffenerScriptID", "", crossSectionResult.XPositionInmm,
               all),
               new ScantlingResultSplitAmongPanelsNodeDefinition(
               new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Polar excl. bottom", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}",
               "PolarClassStiffenerResults", "metaPolarClassStiffeners", "PanelScriptID",
               "StiffenerScriptID", "", crossSectionResult.XPositionInmm,
               all),
               new ScantlingResultSplitAmongPanelsNodeDefinition(
               new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Polar bottom", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}",
               "PolarClassBottomStiffenerResults", "metaPolarClassBottomStiffeners", "PanelScriptID",
               "StiffenerScriptID", "", crossSectionResult.XPositionInmm,
               all)
                });

                // In single mode the stiffener parent gets only DefaultScantlingTypeNode, without
                // DefaultResultNode. The plate group is therefore the only one whose nodes carry
                // DefaultResultNode. In aggregated mode the section parent is a plain ResultsNode.
                if (all)
                    individualStiffenerNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                    $"Stiffeners ({crossSectionResult.FramePos})", "Summary/{CrossSectionName}/{PanelScriptId}", "StiffenerSummary", "metaStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "",
                    crossSectionResult.XPositionInmm, all, individualStiffenerNodeDefinitions2.ToArray()));
                else
                    individualStiffenerNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode),
                   $"Stiffeners ({crossSectionResult.FramePos})", "Summary/{CrossSectionName}/{PanelScriptId}", "StiffenerSummary", "metaStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "",
                   crossSectionResult.XPositionInmm, all, individualStiffenerNodeDefinitions2.ToArray()));

                //Connections
                individualConnectionNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                    $"Connection of stiffeners to PSM ({crossSectionResult.FramePos})", "Summary/{CrossSectionName}/{PanelScriptId}",
                    "ConnectionStrengthSummary", "metaConnectionStrengthSummary", "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all,
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Yielding aft frame", "ConnectionStrengthRequirements/{CrossSectionName}/{PanelScriptId}",
                        "HighestAftStiffeners", "metaConnectionStrengthStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Yielding fwd frame", "ConnectionStrengthRequirements/{CrossSectionName}/{PanelScriptId}",
                        "HighestFwdStiffeners", "metaConnectionStrengthStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Yielding sig_w utilization aft frame", "ConnectionStrengthRequirements/{CrossSectionName}/{PanelScriptId}",
                        "UtilSigWAftStiffeners", "metaSigmaWUtilizationData",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Yielding sig_w utilization fwd frame", "ConnectionStrengthRequirements/{CrossSectionName}/{PanelScriptId}",
                        "UtilSigWFwdStiffeners", "metaSigmaWUtilizationData",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Sea impact aft frame", "ConnectionStrengthRequirements/{CrossSectionName}/{PanelScriptId}",
                        "HighestAftStiffenersImpact", "metaConnectionStrengthImpactStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Sea impact fwd frame", "ConnectionStrengthRequirements/{CrossSectionName}/{PanelScriptId}",
                        "HighestFwdStiffenersImpact", "metaConnectionStrengthImpactStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Welding aft frame", "WeldingRequirements/{CrossSectionName}/{PanelScriptId}",
                        "HighestAftStiffeners", "metaWeldingStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Welding fwd frame", "WeldingRequirements/{CrossSectionName}/{PanelScriptId}",
                        "HighestFwdStiffeners", "metaWeldingStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Weld size aft frame", "WeldingRequirements/{CrossSectionName}/{PanelScriptId}",
                        "HighestAftStiffeners", "metaWeldSizeStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), "Weld size fwd frame", "WeldingRequirements/{CrossSectionName}/{PanelScriptId}",
                        "HighestFwdStiffeners", "metaWeldSizeStiffeners",
                        "PanelScriptID", "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all)
                    ));
            }

            // Aggregates are ScantlingResultNodeDefinition entries, not split among panels. Their
            // path is "Summary/{CrossSectionName}", without the "/{PanelScriptId}" part, and they
            // pass position 0 and false. The plate aggregate holds both default roles, matching
            // what the single-mode section parent carries.
            if (all)
                treeNodeDefinitions.Add(new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                    $"Plates (All positions)", "Summary/{CrossSectionName}", "AggregatedPlateSummary", "metaAggrPlateSummary", "PanelScriptID", "PlateScriptID", "",
                    0, false, individualPlateNodeDefinitions.ToArray()));
            else
                foreach (var treeNodeDefinition in individualPlateNodeDefinitions)
                    treeNodeDefinitions.Add(treeNodeDefinition);

            // Built the same way as the plate aggregate, but with role DefaultScantlingTypeNode
            // only, the same role a stiffener section parent gets in single mode.
            if (all)
                treeNodeDefinitions.Add(new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.DefaultScantlingTypeNode),
                    $"Stiffeners (All positions)", "Summary/{CrossSectionName}", "AggregatedStiffenerSummary", "metaAggrStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "",
                    0, false, individualStiffenerNodeDefinitions.ToArray()));
            else
               foreach (var treeNodeDefinition in individualStiffenerNodeDefinitions)
                treeNodeDefinitions.Add(treeNodeDefinition);

            // The connection aggregate and the per-section connection parents have role
            // ResultsNode in both modes. Each section parent has ten aft/fwd pairs of checks. The
            // welding and weld size pairs reuse the HighestAftStiffeners and HighestFwdStiffeners
            // tables under the WeldingRequirements path, with their own metadata names.
            if (all)
                treeNodeDefinitions.Add(new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode),
                    $"Connection of stiffeners to PSM (All positions)", "Summary/{CrossSectionName}", "AggregatedConnectionStrengthSummary", "metaAggrConnectionStrengthSummary",
                    "PanelScriptID", "StiffenerScriptID", "",
                    0, false, individualConnectionNodeDefinitions.ToArray()));
            else
                foreach (var treeNodeDefinition in individualConnectionNodeDefinitions)
                    treeNodeDefinitions.Add(treeNodeDefinition);

            // TRV-stiffeners
            foreach (var crossSectionResult in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                // Transverse stiffener checks go in through eight separate single-element AddRange
                // calls. The order of those calls sets the order of the children. Every check
                // passes "SpanId" as third key and carries a span DetailsNode that uses
                // ModifyMetaDataForStiffenerSpantable.
                individualTransverseStiffenerNodeDefinitions2.Clear();
                // Minimum thickness reads "TransverseStiffeners" at stiffener level.
                individualTransverseStiffenerNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode), "Minimum thickness",
                    "MinThickness/{CrossSectionName}/{PanelScriptId}", "TransverseStiffeners", "metaMinThickTRVStiffeners", "PanelScriptID",
                    "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                {
                    // The span details for minimum thickness read "StiffenerSpans". The
                    // slenderness details below read that same table name under the
                    // SlendernessRequirements path.
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode),
                        "Span Minimum thickness", "MinThickness/{CrossSectionName}/{PanelScriptId}", "StiffenerSpans",
                        "metaMinThickTRVStiffeners", "PanelScriptID",
                        "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForStiffenerSpantable }
                }}
                );
                // The Yielding Z requirement reads the transverse table
                // "Highest_Z_req_TRVstiffeners".
                individualTransverseStiffenerNodeDefinitions2.AddRange(new TreeNodeDefinition[]{new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode), "Yielding Z req",
                    "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_Z_req_TRVstiffeners", "metaHighest_Z_req_TRVstiffeners",
                    "PanelScriptID",
                    "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                {
                    // Its span details read "Highest_Z_req_StiffenerSpans" and keep the parent's
                    // metadata name.
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode),
                        "Span yielding Z req", "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_Z_req_StiffenerSpans", "metaHighest_Z_req_TRVstiffeners",
                        "PanelScriptID",
                        "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForStiffenerSpantable }
                }});
                // The Yielding web thickness requirement follows the same pairing, with separate
                // transverse stiffener and span tables.
                individualTransverseStiffenerNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                 new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode), "Yielding tw req",
                    "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_tw_req_TRVstiffeners", "metaHighest_tw_req_TRVstiffeners",
                    "PanelScriptID",
                    "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                {
                    // Span-level tw results, reshaped by the span modifier.
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode),
                        "Span yielding tw req", "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_tw_req_StiffenerSpans", "metaHighest_tw_req_TRVstiffeners",
                        "PanelScriptID",
                        "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForStiffenerSpantable }
                }});
                // Buckling reads the aggregated transverse stiffener buckling table.
                individualTransverseStiffenerNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode), "Buckling",
                    "Buckling/{CrossSectionName}/{PanelScriptId}", "TRVStiffenerBucklingAggregated", "metaTRVStiffenerBucklingAggregated",
                    "PanelScriptID",
                    "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                {
                    // The span buckling details read "StiffenerSpanBucklingAggregated" with the
                    // parent's metadata.
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                         new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode),
                         "Span buckling", "Buckling/{CrossSectionName}/{PanelScriptId}", "StiffenerSpanBucklingAggregated", "metaTRVStiffenerBucklingAggregated",
                           "PanelScriptID",
                         "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForStiffenerSpantable }
                }});
                // Slenderness reuses the "TransverseStiffeners" table name under the
                // SlendernessRequirements path.
                individualTransverseStiffenerNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode), "Slenderness",
                    "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}", "TransverseStiffeners", "metaSlenderTRVStiffeners",
                    "PanelScriptID",
                    "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                {
                    // The span slenderness details read "StiffenerSpans" under the slenderness
                    // path.
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                         new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode),
                        "Span Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}", "StiffenerSpans", "metaSlenderTRVStiffeners",
                          "PanelScriptID",
                        "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm, all)
                    { MetadataModifier = ModifyMetaDataForStiffenerSpantable }
                }});
                // Sea impact for transverse stiffeners sits under the Yielding path, as it does
                // for plates and longitudinal stiffeners.
                individualTransverseStiffenerNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode), "Sea impact", "Yielding/{CrossSectionName}/{PanelScriptId}",
                "TrvStiffenersSeaImpact", "metaTrvStiffenersSeaImpact", "PanelScriptID",
                "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm,
                all)
                {
                    // Span-level sea impact results.
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                         new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode),
                        "Span sea impact", "Yielding/{CrossSectionName}/{PanelScriptId}",
                "StiffenerSpansSeaImpact", "metaTrvStiffenersSeaImpact", "PanelScriptID",
                "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm,
                all)
                    { MetadataModifier = ModifyMetaDataForStiffenerSpantable }
                }});
                // Ice class results for transverse stiffeners, with span details below.
                individualTransverseStiffenerNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode), "Ice", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}",
                "IceClassTransverseStiffenerResults", "metaIceClassTrvStiffeners", "PanelScriptID",
                "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm,
                all)
                {
                    // The span ice details share the metadata name metaIceClassTrvStiffeners with
                    // their parent.
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                         new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode),
                        "Span ice", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}",
                "IceClassStiffenerSpanResults", "metaIceClassTrvStiffeners", "PanelScriptID",
                "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm,
               all)
                    { MetadataModifier = ModifyMetaDataForStiffenerSpantable }
                }});
                // Polar class is the last transverse stiffener check added.
                individualTransverseStiffenerNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode), "Polar", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}",
                "PolarClassTransverseStiffenerResults", "metaPolarClassTrvStiffeners", "PanelScriptID",
                "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm,
                all)
                {
                    // Span polar details, using the span modifier like the other seven.
                    DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                         new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode),
                        "Span polar", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}",
                "PolarClassStiffenerSpanResults", "metaPolarClassTrvStiffeners", "PanelScriptID",
                "StiffenerScriptID", "SpanId", crossSectionResult.XPositionInmm,
                all)
                    { MetadataModifier = ModifyMetaDataForStiffenerSpantable }
                }});
                // Uses the same role split as longitudinal stiffeners: ResultsNode in aggregated
                // mode and DefaultScantlingTypeNode in single mode.
                if (all)
                    individualTransverseStiffenerNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.ResultsNode),
                     $"Transverse stiffeners ({crossSectionResult.FramePos})", "Summary/{CrossSectionName}/{PanelScriptId}", "TRVStiffenerSummary",
                    "metaTRVStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "",
                    crossSectionResult.XPositionInmm, all, individualTransverseStiffenerNodeDefinitions2.ToArray()));
                else
                    individualTransverseStiffenerNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.DefaultScantlingTypeNode),
                   $"Transverse stiffeners ({crossSectionResult.FramePos})",
                   "Summary/{CrossSectionName}/{PanelScriptId}", "TRVStiffenerSummary",
                  "metaTRVStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "",
                  crossSectionResult.XPositionInmm, all, individualTransverseStiffenerNodeDefinitions2.ToArray()));
            }

            // The aggregate takes DefaultScantlingTypeNode, so in aggregated mode the default role
            // is held by the aggregate, not by the per-section parents.
            if (all)
                treeNodeDefinitions.Add(new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.TransverseStiffener, NodeRole.DefaultScantlingTypeNode),
                    $"Transverse stiffeners (All positions)", "Summary/{CrossSectionName}", "AggregatedTRVStiffenerSummary", "metaAggrTRVStiffenerSummary", "PanelScriptID", "StiffenerScriptID", "",
                    0, false, individualTransverseStiffenerNodeDefinitions.ToArray()));
            else
                foreach (var treeNodeDefinition in individualTransverseStiffenerNodeDefinitions)
                    treeNodeDefinitions.Add(treeNodeDefinition);

            // Main frames
            foreach (var crossSectionResult in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                // Main frames use the same scratch buffer and snapshot pattern as the other
                // scantling groups.
                individualMainFrameNodeDefinitions2.Clear();
                // There are ten main frame checks, none with a DetailsNode or a third key. Ice and
                // Polar point at the metadata names metaIceClassTrvStiffeners and
                // metaPolarClassTrvStiffeners.
                individualMainFrameNodeDefinitions2.AddRange(new TreeNodeDefinition[]{
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Minimum thickness",
                "MinThickness/{CrossSectionName}/{PanelScriptId}", "MainFrames", "metaMinThickMainFrames", "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Yielding Z req", "Yielding/{CrossSectionName}/{PanelScriptId}",
                "Highest_Z_req_MainFrames", "metaHighest_Z_req_MainFrames",
                "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Yielding Ash req", "Yielding/{CrossSectionName}/{PanelScriptId}",
                "Highest_Ash_req_MainFrames", "metaHighest_Ash_req_MainFrames",
                "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Yielding tw req",
                "Yielding/{CrossSectionName}/{PanelScriptId}", "Highest_tw_req_MainFrames", "metaHighest_tw_req_MainFrames",
                "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Yielding I req", "Yielding/{CrossSectionName}/{PanelScriptId}",
                "Highest_I_req_MainFrames", "metaHighest_I_req_MainFrames",
                "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Yielding brackets", "Yielding/{CrossSectionName}/{PanelScriptId}",
                "MainFrameBrackets", "metaMainFrameBrackets",
                "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Buckling", "Buckling/{CrossSectionName}/{PanelScriptId}",
                "MainFrameBucklingAggregated", "metaMainFrameBucklingAggregated",
                "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),

                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Slenderness", "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}",
                "MainFrames", "metaSlenderMainFrames",
                "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),

                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Ice", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}",
                "IceClassMainFrameResults", "metaIceClassTrvStiffeners",
                "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all),
                new ScantlingResultSplitAmongPanelsNodeDefinition(
                new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode), "Polar", "IceClassRequirements/{CrossSectionName}/{PanelScriptId}",
                "PolarClassMainFrameResults", "metaPolarClassTrvStiffeners", "PanelScriptID",
                "StiffenerScriptID", "", crossSectionResult.XPositionInmm, all)});

                // Uses the same role split as the stiffener groups: ResultsNode in aggregated mode
                // and DefaultScantlingTypeNode in single mode.
                if (all)
                    individualMainFrameNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.ResultsNode),
                    $"Main frames ({crossSectionResult.FramePos})", "Summary/{CrossSectionName}/{PanelScriptId}", "MainFrameSummary", "metaMainFrameSummary", "PanelScriptID",
                    "StiffenerScriptID", "",
                    crossSectionResult.XPositionInmm, all, individualMainFrameNodeDefinitions2.ToArray()));
                else
                    individualMainFrameNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.DefaultScantlingTypeNode),
                    $"Main frames ({crossSectionResult.FramePos})", "Summary/{CrossSectionName}/{PanelScriptId}", "MainFrameSummary", "metaMainFrameSummary", "PanelScriptID",
                    "StiffenerScriptID", "",
                    crossSectionResult.XPositionInmm, all, individualMainFrameNodeDefinitions2.ToArray()));
            }

            // The aggregate carries DefaultScantlingTypeNode and wraps every main frame section
            // parent.
            if (all)
                treeNodeDefinitions.Add(new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.MainFrame, NodeRole.DefaultScantlingTypeNode),
                    $"Main frames (All positions)", "Summary/{CrossSectionName}", "AggregatedMainFrameSummary", "metaAggrMainFrameSummary", "PanelScriptID", "StiffenerScriptID", "",
                    0, false, individualMainFrameNodeDefinitions.ToArray()));
            else
               foreach (var treeNodeDefinition in individualMainFrameNodeDefinitions)
                treeNodeDefinitions.Add(treeNodeDefinition);

            // Corrugated
            foreach (var crossSectionResult in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                // Same frame position suffix as in the hull girder loop.
                var postFix = $" ({crossSectionResult.FramePos})";

                // Corrugated bulkheads use ScantlingType.Plate and role ResultsNode in both modes.
                // Their four children all read from the CorrugatedBulkheadYielding path, one
                // general check and three tanker-specific ones, each with its own table.
                individualCorrugatedNodeDefinitions.Add(new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Corrugated bulkheads" + postFix,
                    "Summary/{CrossSectionName}/{PanelScriptId}", "CorrugatedSummary", "metaCorrugatedSummary", "PanelScriptID",
                    "PlateScriptID", "", crossSectionResult.XPositionInmm, all,
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Yielding plates general",
                        "CorrugatedBulkheadYielding/{CrossSectionName}/{PanelScriptId}",
                        "Highest_tmin_req_plates_corr_bhd", "metaCorrugated",
                        "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Yielding web plates (Tanker)", "CorrugatedBulkheadYielding/{CrossSectionName}/{PanelScriptId}",
                        "Highest_tmin_req_corr_bhd_plates_web", "metaCorrugatedTankerWeb",
                        "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all),
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Yielding flange plates (Tanker)", "CorrugatedBulkheadYielding/{CrossSectionName}/{PanelScriptId}",
                        "Highest_tmin_req_corr_bhd_plates_flange", "metaCorrugatedTankerFlange",
                        "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all),
                   new ScantlingResultSplitAmongPanelsNodeDefinition(
                       new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Yielding section modulus (Tanker)", "CorrugatedBulkheadYielding/{CrossSectionName}/{PanelScriptId}",
                       "Highest_tmin_req_corr_bhd_plates_sect_mod", "metaCorrugatedTankerSectionModulus",
                       "PanelScriptID", "PlateScriptID", "", crossSectionResult.XPositionInmm, all)
                    ));
            }

            // The aggregate also uses ScantlingType.Plate with ResultsNode, so this group never
            // carries a default role.
            if (all)
                treeNodeDefinitions.Add(new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode),
                    $"Corrugated bulkheads (All positions)", "Summary/{CrossSectionName}", "AggregatedCorrugatedSummary", "metaAggrCorrugatedSummary", "PanelScriptID", "PlateScriptID", "",
                    0, false, individualCorrugatedNodeDefinitions.ToArray()));
            else
                foreach (var treeNodeDefinition in individualCorrugatedNodeDefinitions)
                    treeNodeDefinitions.Add(treeNodeDefinition);

            // Shear flow plate
            if (crossSectionResults.Count > 0)
            {
                // Only crossSectionResults[0] in list order is used, not the first section after
                // sorting. Example: sections listed at 50000 and then 20000 give a shear flow node
                // at 50000. No per-section loop and no aggregate wrapper exist for this node.
                var postFix = $" ({crossSectionResults[0].FramePos})";
                // With several sections the frame suffix is dropped and the label is just "Shear
                // flow", but the node still takes the first element's position and all = true.
                if (all)
                    postFix = "";
                // This node has no children and no DetailsNode.
                treeNodeDefinitions.Add(new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.ShearFlow, NodeRole.ResultsNode), "Shear flow" + postFix, "ShearFlow/{CrossSectionName}", "ShearFlowData", "metaShearFlow",
                    "PanelScriptID", "PlateScriptID", "", crossSectionResults[0].XPositionInmm, all));
            }

            // Global ULS
            var individualGlobalULSDefinitions = new List<TreeNodeDefinition>();
            // Each section gets a Global ULS parent with three children: Intact, Grounding and
            // Collision.
            foreach (var crossSectionResult in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                // The same suffix is used here, so each Global ULS parent is labelled with its
                // frame.
                var postFix = $" ({crossSectionResult.FramePos})";

                // The children's metadata names are absolute paths under
                // "/HGUltimateStrength/MetaDataTables/". Grounding and Collision both read the
                // table "FinalResultsDamage" from different HGUltimateStrength subpaths.
                individualGlobalULSDefinitions.Add(
                    new CrossSectionResultNodeDefinition("Global ULS" + postFix, "Summary/{CrossSectionName}", "ULSSummary", "metaULSSummary",
                        crossSectionResult.XPositionInmm, all,
                        new CrossSectionResultNodeDefinition("Intact", "HGUltimateStrength/{CrossSectionName}/Intact", "FinalResultsIntact",
                        "/HGUltimateStrength/MetaDataTables/metaDataFinalResultsIntact",  crossSectionResult.XPositionInmm, all),
                    new CrossSectionResultNodeDefinition("Grounding", "HGUltimateStrength/{CrossSectionName}/Grounding", "FinalResultsDamage",
                        "/HGUltimateStrength/MetaDataTables/metaDataFinalResultsGroundingDamage",  crossSectionResult.XPositionInmm, all),
                    new CrossSectionResultNodeDefinition("Collision", "HGUltimateStrength/{CrossSectionName}/Collision", "FinalResultsDamage",
                        "/HGUltimateStrength/MetaDataTables/metaDataFinalResultsCollisionDamage",  crossSectionResult.XPositionInmm, all)));
            }

            // Inside this branch all is true, so the conditional yields " (All positions)" and the
            // label becomes "Global ULS (All positions)".
            if (all)
                treeNodeDefinitions.Add(new CrossSectionResultNodeDefinition("Global ULS" + (all ? " (All positions)" : ""), "Summary/{CrossSectionName}", "ULSSummary", $"metaAggrULSSummary",
                    0, false,
                    individualGlobalULSDefinitions.ToArray()));
            else
                foreach (var treeNodeDefinition in individualGlobalULSDefinitions)
                    treeNodeDefinitions.Add(treeNodeDefinition);

            // List<TreeNodeDefinition>.ToArray returns a TreeNodeDefinition[], which converts to
            // ITreeNodeDefinition[] through array covariance. Storing a different
            // ITreeNodeDefinition implementation into the returned array would throw
            // ArrayTypeMismatchException.
            return treeNodeDefinitions.ToArray();

        }

        /// <summary>
        /// Called through MetadataModifier on the EPP detail nodes. It walks every metadata entry
        /// and sets ColumnVisible for three named columns: Panel to 2, Plate to 1 and "EPP id" to
        /// 0. Columns with other names keep their ColumnVisible. It returns true whether or not the
        /// loop completes.
        /// </summary>
        private static bool ModifyMetaDataForEPPtable(IDataSet metaDataSet)
        {
            // One try block covers the whole loop. A failure on one entry stops processing of all
            // later entries, while entries already changed keep their new values.
            try
            {
                // Each entry is dynamic, so Name and the later property access are resolved at run
                // time. An entry with no Name member raises a binder exception, which the catch
                // below logs.
                foreach (dynamic metaData in metaDataSet)
                {
                    // Names are compared exactly and case-sensitively, so "panel" or "Panel "
                    // would not match.
                    if (metaData.Name == "Panel")
                    {
                        // Reflection is used here rather than a direct dynamic assignment.
                        // GetProperty returns null when there is no public ColumnVisible property,
                        // and the SetValue call then fails inside the try. The boxed int must also
                        // suit the property's type, or SetValue throws.
                        metaData.GetType().GetProperty("ColumnVisible").SetValue(metaData, 2, null);
                    }
                    else if (metaData.Name == "Plate")
                    {
                        // Plate column gets 1.
                        metaData.GetType().GetProperty("ColumnVisible").SetValue(metaData, 1, null);
                    }
                    else if (metaData.Name == "EPP id")
                    {
                        // The "EPP id" column gets 0.
                        metaData.GetType().GetProperty("ColumnVisible").SetValue(metaData, 0, null);
                    }

                    // Every entry, matched or not, has its CustomFormat replaced by
                    // "BindParentColWidth", and any earlier value is lost. The span modifier
                    // instead keeps a "Max" format.
                    metaData.GetType().GetProperty("CustomFormat").SetValue(metaData, "BindParentColWidth", null);
                }
            }
            catch (Exception exc)
            {
                // The exception text is appended through string concatenation, which uses its
                // ToString, and is logged at debug level only. Nothing is rethrown to the tree
                // code.
                LogService.Debug("Fail to modify metadata for EPP table. " + exc);
            }

            // Always returns true, even after a caught failure, so the return value does not
            // signal success.
            return true;
        }

        /// <summary>
        /// Attached to every transverse stiffener span detail node. It sets ColumnVisible for Panel
        /// to 2, Stiffener to 1 and "Span id" to 0. It then adds "BindParentColWidth" to
        /// CustomFormat, while keeping a plain "Max" format.
        /// </summary>
        private static bool ModifyMetaDataForStiffenerSpantable(IDataSet metaDataSet)
        {
            // Errors are handled the same way as in the EPP modifier: the loop stops at the first
            // failing entry and the result is still true.
            try
            {
                // Entries are again read as dynamic, with member lookups bound at run time.
                foreach (dynamic metaData in metaDataSet)
                {
                    // The Panel column gets 2, the same as in the other two modifiers.
                    if (metaData.Name == "Panel")
                    {
                        metaData.GetType().GetProperty("ColumnVisible").SetValue(metaData, 2, null);
                    }
                    else if (metaData.Name == "Stiffener")
                    {
                        // The Stiffener column takes the value 1 that the EPP modifier gives to
                        // Plate.
                        metaData.GetType().GetProperty("ColumnVisible").SetValue(metaData, 1, null);
                    }
                    else if (metaData.Name == "Span id")
                    {
                        // "Span id" gets 0, as "EPP id" does in the EPP table.
                        metaData.GetType().GetProperty("ColumnVisible").SetValue(metaData, 0, null);
                    }

                    // Three outcomes are possible. Exactly "Max" becomes "Max;BindParentColWidth".
                    // Null becomes "BindParentColWidth". Any other value, such as "Max;X", also
                    // becomes "BindParentColWidth", because only an exact match keeps "Max".
                    if (metaData.GetType().GetProperty("CustomFormat").GetValue(metaData, null) != null)
                    {
                        // The expression is dynamic, so == is bound at run time. When the stored
                        // value is a string it uses string equality, which compares content rather
                        // than reference.
                        if (metaData.GetType().GetProperty("CustomFormat").GetValue(metaData, null) == "Max")
                            metaData.GetType().GetProperty("CustomFormat").SetValue(metaData, "Max;BindParentColWidth", null);
                        else
                            metaData.GetType().GetProperty("CustomFormat").SetValue(metaData, "BindParentColWidth", null);
                    }
                    else
                        metaData.GetType().GetProperty("CustomFormat").SetValue(metaData, "BindParentColWidth", null);
                }
            }
            catch (Exception exc)
            {
                // Logged at debug level with the exception text, and not rethrown.
                LogService.Debug("Fail to modify metadata for stiffener span table. " + exc);
            }

            // Returns true in every case, including after a caught failure.
            return true;
        }

        /// <summary>
        /// Attached only to the "Fatigue – damage per LC" detail node. Panel and "Fatigue OK" both
        /// get ColumnVisible 2 and FatigueRepl gets 0; no column here is set to 1. Errors are
        /// handled as in the other two modifiers.
        /// </summary>
        private static bool ModifyMetaDataForFatigueDamagePerLCtable(IDataSet metaDataSet)
        {
            try
            {
                // Each metadata entry is handled as dynamic, as in the other modifiers.
                foreach (dynamic metaData in metaDataSet)
                {
                    if (metaData.Name == "Panel")
                    {
                        metaData.GetType().GetProperty("ColumnVisible").SetValue(metaData, 2, null);
                    }
                    else if (metaData.Name == "Fatigue OK")
                    {
                        // "Fatigue OK" gets the same value, 2, as the Panel column.
                        metaData.GetType().GetProperty("ColumnVisible").SetValue(metaData, 2, null);
                    }
                    else if (metaData.Name == "FatigueRepl")
                    {
                        // FatigueRepl is the only column set to 0 in this table.
                        metaData.GetType().GetProperty("ColumnVisible").SetValue(metaData, 0, null);
                    }
                    // As in the EPP modifier, CustomFormat is overwritten for every entry, and an
                    // existing "Max" format is not kept.
                    metaData.GetType().GetProperty("CustomFormat").SetValue(metaData, "BindParentColWidth", null);
                }
            }
            catch (Exception exc)
            {
                // A failure is logged at debug level and processing of the remaining entries
                // stops.
                LogService.Debug("Fail to modify metadata for fatigue damage per LC table. " + exc);
            }

            // Returns true in every case, like the other two modifiers.
            return true;
        }

        #endregion
    }
}
