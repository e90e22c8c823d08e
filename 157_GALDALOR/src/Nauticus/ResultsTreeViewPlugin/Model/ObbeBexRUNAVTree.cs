/*
 * Builds the tree node definitions that lay out results for one or more hull cross sections,
 * grouped by result category rather than by section. GetNodeDefinitions passes over the
 * calculation results several times, and each pass appends one kind of top-level node per section:
 * hull girder strength, plates, stiffeners, shear flow, then global ULS. As a result, every node
 * of one kind comes before the next kind begins. Whether more than one section is given decides
 * the label suffix, a flag passed into every node, and whether the ULS nodes are nested under one
 * aggregate node. Every EPP detail node carries ModifyMetaDataForEPPtable as its metadata
 * modifier, which rewrites column settings of a metadata data set through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Holds no state. Its public method is static and builds a fresh set of definitions on every
    /// call, so nothing is cached between calls.
    /// </summary>
    public class ObbeBexRUNAVTree
    {

        /// <summary>
        /// crossSectionResults must not be null, because Count is read at once. An empty list sets
        /// no flag, adds no nodes in any loop and returns an empty array. Example with sections at
        /// XPositionInmm 5000 and 1000, given in that order: HG(1000), HG(5000), Plates(1000),
        /// Plates(5000), Stiffeners(1000), Stiffeners(5000), Shear flow(5000), Shear flow(1000),
        /// then one Global ULS (All positions) node.
        /// </summary>
        public static ITreeNodeDefinition[] GetNodeDefinitions(List<CalculationResult> crossSectionResults)
        {

            // Top-level nodes collect here in the order the passes below run, and the caller gets
            // exactly this order. Moving or reordering a loop changes the order of categories in
            // the tree.
            List<TreeNodeDefinition> crossSectionResultNodes = new List<TreeNodeDefinition>();
            // True only when more than one section is given. When true, the per-section labels get
            // no frame position suffix, the flag is passed into every node definition, and the ULS
            // nodes are later nested under a single aggregate node. With exactly one section, the
            // labels carry " (FramePos)" instead.
            bool addFramePositionTextToCrossSection = false;
            if (crossSectionResults.Count > 1)
            {
                addFramePositionTextToCrossSection = true;
            }
            
            // OrderBy sorts ascending by XPositionInmm and is stable, so sections with equal
            // positions keep their input order.
            foreach (var result in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                // The same suffix rule is repeated in all five loops, so changing the label format
                // means changing each of them. Example: for a single section with FramePos 52 the
                // label becomes "Hull Girder Strength (52)"; with two sections it is just "Hull
                // Girder Strength".
                string framePosText = " (" + result.FramePos + ")";
                
                if (addFramePositionTextToCrossSection)
                {
                    framePosText = String.Empty;
                }

                // Each section gets a Hull Girder Strength node with four children: cross section
                // properties, hull girder loads, and the longitudinal and shear stress split
                // nodes. The {CrossSectionName} tokens in the path strings are passed on
                // unresolved, because this method does no substitution. The parent's metadata
                // reference is an absolute path, while the children's are bare names.
                crossSectionResultNodes.Add(
                   new CrossSectionResultNodeDefinition("Hull Girder Strength" + framePosText,
                                       "HullGirderStrength/{CrossSectionName}",
                                       "HullGirderStrengthSummary",
                                       "/Summary/MetaDataTables/metaHGStrengthSummary",
                                       result.XPositionInmm,
                                       addFramePositionTextToCrossSection,
                                       new ITreeNodeDefinition[]
                                       {
                                           new CrossSectionResultNodeDefinition("Cross section properties",
                                                                "GlobalData/{CrossSectionName}",
                                                                "CrossSectionProperties",
                                                                "metaCrossSectProp",
                                                                result.XPositionInmm,
                                                                addFramePositionTextToCrossSection,
                                                                new ITreeNodeDefinition[] {}),

                                           new CrossSectionResultNodeDefinition("Hull girder loads",
                                                                "HullGirderStrength/{CrossSectionName}",
                                                                "HullGirderLoads",
                                                                "metaHullGirderLoad",
                                                                result.XPositionInmm,
                                                                addFramePositionTextToCrossSection,
                                                                new ITreeNodeDefinition[] {}),


                                           new ScantlingResultSplitNodeDefinition(
                                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                                                            NodeRole.ResultsNode),
                                                "Hull girder longitudinal stress",
                                                "HullGirderStrength/{CrossSectionName}",
                                                "Sigma_hg",
                                                "metaSigmaHg",
                                                "PanelScriptID",
                                                "PlateScriptID",
                                                "EPPId",
                                                result.XPositionInmm,
                                                addFramePositionTextToCrossSection,
                                                new ITreeNodeDefinition[] {})
                                           {
                                                // Set through the object initializer after the
                                                // parent is constructed. It reads the same path and
                                                // metadata table (metaSigmaHg) as its parent but the
                                                // table Sigma_hgEPP, so the EPP rows share the
                                                // parent's column definitions.
                                                DetailsNode = new ScantlingResultSplitNodeDefinition(
                                                    new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                                    NodeRole.ResultsNode),
                                                    "EPP Hull girder longitudinal stress",
                                                    "HullGirderStrength/{CrossSectionName}",
                                                    "Sigma_hgEPP",
                                                    "metaSigmaHg",
                                                    "PanelScriptID",
                                                    "PlateScriptID",
                                                    "EPPId",
                                                    result.XPositionInmm,
                                                    addFramePositionTextToCrossSection,
                                                    new ITreeNodeDefinition[] { })
                                                {
                                                    // Assigns the method group. In every path the
                                                    // modifier returns true, including when it stops
                                                    // part-way because of an exception.
                                                    MetadataModifier = ModifyMetaDataForEPPtable
                                                }
                                           },


                                           new ScantlingResultSplitNodeDefinition(
                                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                                                            NodeRole.ResultsNode),
                                                "Hull girder shear stress",
                                                "HullGirderStrength/{CrossSectionName}",
                                                "Tau_hg",
                                                "metaTauHg",
                                                "PanelScriptID",
                                                "PlateScriptID",
                                                "EPPId",
                                                result.XPositionInmm,
                                                addFramePositionTextToCrossSection,
                                                new ITreeNodeDefinition[] {})
                                           {
                                                // Mirrors the longitudinal stress details: the table
                                                // Tau_hgEPP is read with the parent's metaTauHg
                                                // metadata.
                                                DetailsNode = new ScantlingResultSplitNodeDefinition(
                                                    new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                                    NodeRole.ResultsNode),
                                                    "EPP Hull girder shear stress",
                                                    "HullGirderStrength/{CrossSectionName}",
                                                    "Tau_hgEPP",
                                                    "metaTauHg",
                                                    "PanelScriptID",
                                                    "PlateScriptID",
                                                    "EPPId",
                                                    result.XPositionInmm,
                                                    addFramePositionTextToCrossSection,
                                                    new ITreeNodeDefinition[] { })
                                                {
                                                    // Gives the same column adjustments as every other
                                                    // EPP detail node.
                                                    MetadataModifier = ModifyMetaDataForEPPtable
                                                }
                                           }
                                       }));
            }


            // The second pass adds one Plates node per section, placed after all the Hull Girder
            // Strength nodes. With sections at 1000 and 5000 the list becomes HG(1000), HG(5000),
            // Plates(1000), Plates(5000).
            foreach (var res in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                string framePosText = " (" + res.FramePos + ")";

                if (addFramePositionTextToCrossSection)
                {
                    framePosText = String.Empty;
                }

                // This is the only top-level node that combines DefaultResultNode with
                // DefaultScantlingTypeNode; the Stiffeners node has only DefaultScantlingTypeNode.
                // The summary and minimum thickness nodes pass an empty EPP id column name. Only
                // the three children that have EPP detail nodes pass "EPPId".
                crossSectionResultNodes.Add(
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                                    NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                        "Plates" + framePosText,
                        "Summary/{CrossSectionName}/{PanelScriptId}",
                        "PlateSummary",
                        "metaPlateSummary",
                        "PanelScriptID",
                        "PlateScriptID",
                        "",
                        res.XPositionInmm,
                        addFramePositionTextToCrossSection,
                        new ITreeNodeDefinition[]
                        {
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                                            NodeRole.ResultsNode),
                                "Minimum thickness",
                                "MinThickness/{CrossSectionName}/{PanelScriptId}",
                                "Plates",
                                "metaMinThickPlates",
                                "PanelScriptID",
                                "PlateScriptID",
                                "",
                                res.XPositionInmm,
                                addFramePositionTextToCrossSection,
                                new ITreeNodeDefinition[] {}),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                                            NodeRole.ResultsNode),
                                "Yielding",
                                "Yielding/{CrossSectionName}/{PanelScriptId}",
                                "Highest_tmin_req_plates",
                                "metaHighest_tmin_req_plates",
                                "PanelScriptID",
                                "PlateScriptID",
                                "EPPId",
                                res.XPositionInmm,
                                addFramePositionTextToCrossSection,
                                new ITreeNodeDefinition[] {})
                            {
                                // The EPP yield details read Highest_tmin_req_EPPs but reuse the
                                // plates' metaHighest_tmin_req_plates metadata, which the modifier
                                // then adjusts for the EPP list.
                                DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                                    new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                    NodeRole.ResultsNode),
                                    "EPPs yield",
                                    "Yielding/{CrossSectionName}/{PanelScriptId}",
                                    "Highest_tmin_req_EPPs",
                                    "metaHighest_tmin_req_plates",
                                    "PanelScriptID",
                                    "PlateScriptID",
                                    "EPPId",
                                    res.XPositionInmm,
                                    addFramePositionTextToCrossSection,
                                    new ITreeNodeDefinition[] { })
                                {
                                    MetadataModifier = ModifyMetaDataForEPPtable
                                }
                            },
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                                            NodeRole.ResultsNode),
                                "Buckling",
                                "Buckling/{CrossSectionName}/{PanelScriptId}",
                                "PlateBucklingAggregated",
                                "metaPlateBucklingAggregated",
                                "PanelScriptID",
                                "PlateScriptID",
                                "EPPId",
                                res.XPositionInmm,
                                addFramePositionTextToCrossSection,
                                new ITreeNodeDefinition[] {})
                            {
                                // The EPP buckling details read EPPsBucklingAggregated and reuse
                                // metaPlateBucklingAggregated from the parent.
                                DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                                    new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                    NodeRole.ResultsNode),
                                    "EPPs buckling",
                                    "Buckling/{CrossSectionName}/{PanelScriptId}",
                                    "EPPsBucklingAggregated",
                                    "metaPlateBucklingAggregated",
                                    "PanelScriptID",
                                    "PlateScriptID",
                                    "EPPId",
                                    res.XPositionInmm,
                                    addFramePositionTextToCrossSection,
                                    new ITreeNodeDefinition[] { })
                                {
                                    MetadataModifier = ModifyMetaDataForEPPtable
                                }
                            },
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                                            NodeRole.ResultsNode),
                                "Slenderness",
                                "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}",
                                "Plates",
                                "metaSlenderPlates",
                                "PanelScriptID",
                                "PlateScriptID",
                                "EPPId",
                                res.XPositionInmm,
                                addFramePositionTextToCrossSection,
                                new ITreeNodeDefinition[] {})
                            {
                                // The EPP slenderness details read PlatesEPP and reuse
                                // metaSlenderPlates from the parent.
                                DetailsNode = new ScantlingResultSplitAmongPanelsNodeDefinition(
                                    new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Panel,
                                    NodeRole.ResultsNode),
                                    "EPP Slenderness",
                                    "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}",
                                    "PlatesEPP",
                                    "metaSlenderPlates",
                                    "PanelScriptID",
                                    "PlateScriptID",
                                    "EPPId",
                                    res.XPositionInmm,
                                    addFramePositionTextToCrossSection,
                                    new ITreeNodeDefinition[] { })
                                {
                                    MetadataModifier = ModifyMetaDataForEPPtable
                                }
                            }
                        }));
            }


            // The stiffener pass has the same four child categories as plates, with a Z
            // requirement table for yielding. It sets no DetailsNode and gives an empty EPP id
            // column on every node, so ModifyMetaDataForEPPtable is never attached here.
            foreach (var res in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                string framePosText = " (" + res.FramePos + ")";
                
                if (addFramePositionTextToCrossSection)
                {
                    framePosText = String.Empty;
                }

                // Uses StiffenerScriptID where the plate nodes use PlateScriptID, while still
                // splitting by PanelScriptID through the {PanelScriptId} path token.
                crossSectionResultNodes.Add(
                    new ScantlingResultSplitAmongPanelsNodeDefinition(
                        new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener,
                                                    NodeRole.DefaultScantlingTypeNode),
                        "Stiffeners" + framePosText,
                        "Summary/{CrossSectionName}/{PanelScriptId}",
                        "StiffenerSummary",
                        "metaStiffenerSummary",
                        "PanelScriptID",
                        "StiffenerScriptID",
                        "",
                        res.XPositionInmm,
                        addFramePositionTextToCrossSection,
                        new ITreeNodeDefinition[]
                        {
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener,
                                                            NodeRole.ResultsNode),
                                "Minimum thickness",
                                "MinThickness/{CrossSectionName}/{PanelScriptId}",
                                "Stiffener",
                                "metaMinThickStiffeners",
                                "PanelScriptID",
                                "StiffenerScriptID",
                                "",
                                res.XPositionInmm,
                                addFramePositionTextToCrossSection,
                                new ITreeNodeDefinition[] {}),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener,
                                                            NodeRole.ResultsNode),
                                "Yielding Z req",
                                "Yielding/{CrossSectionName}/{PanelScriptId}",
                                "Highest_Z_req_stiffeners",
                                "metaHighest_Z_req_stiffeners",
                                "PanelScriptID",
                                "StiffenerScriptID",
                                "",
                                res.XPositionInmm,
                                addFramePositionTextToCrossSection,
                                new ITreeNodeDefinition[] {}),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener,
                                                            NodeRole.ResultsNode),
                                "Buckling",
                                "Buckling/{CrossSectionName}/{PanelScriptId}",
                                "StiffenerBucklingAggregated",
                                "metaStiffenerBucklingAggregated",
                                "PanelScriptID",
                                "StiffenerScriptID",
                                "",
                                res.XPositionInmm,
                                addFramePositionTextToCrossSection,
                                new ITreeNodeDefinition[] {}),
                            new ScantlingResultSplitAmongPanelsNodeDefinition(
                                new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.Stiffener,
                                                            NodeRole.ResultsNode),
                                "Slenderness",
                                "SlendernessRequirements/{CrossSectionName}/{PanelScriptId}",
                                "Stiffeners",
                                "metaSlenderStiffeners",
                                "PanelScriptID",
                                "StiffenerScriptID",
                                "",
                                res.XPositionInmm,
                                addFramePositionTextToCrossSection,
                                new ITreeNodeDefinition[] {})
                        }));
            }


            // Unlike the other passes, this loop does not sort, so shear flow nodes follow the
            // input order of crossSectionResults. For input order 5000, 1000 they come out as 5000
            // then 1000, while every other category comes out as 1000 then 5000.
            foreach (var res in crossSectionResults)
            {
                string framePosText = " (" + res.FramePos + ")";
                
                if (addFramePositionTextToCrossSection)
                {
                    framePosText = String.Empty;
                }

                // A plain ScantlingResultNodeDefinition rather than a split variant, with no child
                // nodes. Both the table name and the metadata name are ShearFlowData.
                crossSectionResultNodes.Add(
                    new ScantlingResultNodeDefinition(new ScantlingNodeDescriptor(GALDALOR.Commons.StructuralModel.Model.ScantlingType.ShearFlow,
                                                                                  NodeRole.ResultsNode),
                                                      "Shear flow" + framePosText,
                                                      "GlobalData/{CrossSectionName}",
                                                      "ShearFlowData",
                                                      "ShearFlowData",
                                                      "PanelScriptID",
                                                      "PlateScriptID",
                                                      "",
                                                      res.XPositionInmm,
                                                      addFramePositionTextToCrossSection,
                                                      new ITreeNodeDefinition[] { }));
            }



            // The ULS summaries are built in their own list because where they end up depends on
            // the flag, which is decided after the loop.
            List<TreeNodeDefinition> crossSectionResultSummaryNodes = new List<TreeNodeDefinition>();

            // Each section gets a Global ULS node with a single Intact child.
            foreach (var result in crossSectionResults.OrderBy(x => x.XPositionInmm))
            {
                string framePosText = " (" + result.FramePos + ")";

                if (addFramePositionTextToCrossSection)
                {
                    framePosText = String.Empty;
                }

                // The Intact child uses an absolute metadata path under /HGUltimateStrength and a
                // path with a fixed /Intact segment after the section name.
                crossSectionResultSummaryNodes.Add(
                   new CrossSectionResultNodeDefinition("Global ULS" + framePosText,
                                       "Summary/{CrossSectionName}",
                                       "ULSSummary",
                                       "metaULSSummary",
                                       result.XPositionInmm,
                                       addFramePositionTextToCrossSection,
                                       new ITreeNodeDefinition[]
                                       {
                                           new CrossSectionResultNodeDefinition("Intact",
                                                                "HGUltimateStrength/{CrossSectionName}/Intact",
                                                                "FinalResultsIntact",
                                                                "/HGUltimateStrength/MetaDataTables/metaDataFinalResultsIntact",
                                                                result.XPositionInmm,
                                                                addFramePositionTextToCrossSection,
                                                                new ITreeNodeDefinition[] {})
                                       }));
            }
            
            // Holds only the final array that is returned.
            TreeNodeDefinition[] result2;
            // With several sections, the per-section ULS nodes become children of one "Global ULS
            // (All positions)" node that uses metaAggrULSSummary. Two sections therefore give one
            // top-level ULS node with two children.
            if (addFramePositionTextToCrossSection)
            {
                // The aggregate node's position (0) and flag (false) are fixed values, not taken
                // from any section.
                crossSectionResultNodes.Add(new CrossSectionResultNodeDefinition("Global ULS (All positions)",
                                           "Summary/{CrossSectionName}",
                                           "ULSSummary",
                                           "metaAggrULSSummary",
                                           0,
                                           false,
                                           crossSectionResultSummaryNodes.ToArray()));
            }
            else
            {
                // With one section, its ULS node is appended directly at the end. With no sections
                // the summary list is empty and nothing is added.
                foreach (var node in crossSectionResultSummaryNodes)
                {
                    crossSectionResultNodes.Add(node);
                }
            }
            // ToArray copies the list, so the caller gets an array independent of the local list.
            result2 = crossSectionResultNodes.ToArray();
            return result2;
        }

        // slow since it modifies existing metadata table! 
        private static bool ModifyMetaDataForEPPtable(GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IDataSet metaDataSet)
        {
            // The data set's entries are handled as dynamic, and ColumnVisible and CustomFormat
            // are set by reflection, so property names are checked only at run time. Any
            // exception, for example GetProperty returning null for a missing property, ends the
            // loop at that entry. Entries changed earlier keep their new values. The error is
            // logged, and the method still returns true.
            try
            {
                // dynamic lets Name be read without a compile-time type; each entry must expose
                // Name, or the binder throws into the catch below.
                foreach (dynamic cReg in metaDataSet)
                {
                    // The names are compared as exact strings. Entries with any other name keep
                    // their ColumnVisible value and only get the CustomFormat change.
                    if (cReg.Name == "Panel")
                    {
                        // hide following columns for EPP list
                        cReg.GetType().GetProperty("ColumnVisible").SetValue(cReg, 2, null);
                    }
                    else if (cReg.Name == "Plate")
                    {
                        // hide following columns for EPP list
                        cReg.GetType().GetProperty("ColumnVisible").SetValue(cReg, 1, null);
                    }
                    else if (cReg.Name == "EPP id")
                    {
                        // "EPP id" gets 0, "Plate" gets 1 and "Panel" gets 2. These three names
                        // are the only ones whose ColumnVisible is changed.
                        cReg.GetType().GetProperty("ColumnVisible").SetValue(cReg, 0, null);
                    }
                    // Runs for every entry, matched or not, so CustomFormat on all columns is
                    // overwritten with "BindParentColWidth", replacing any earlier value.
                    cReg.GetType().GetProperty("CustomFormat").SetValue(cReg, "BindParentColWidth", null);
                }
            }
            catch (Exception exc)
            {
                // exc.ToString() puts the exception type, message and stack trace into the debug
                // log. The exception is not rethrown, so the tree build continues.
                GALDALOR.Commons.Plugin.Service.LogService.Debug("Fail to modify metadata for EPP table. " + exc.ToString());
            }
            
            // Reached after both success and a caught failure, so the return value does not report
            // whether the metadata was changed.
            return true;
        }
    }

}
