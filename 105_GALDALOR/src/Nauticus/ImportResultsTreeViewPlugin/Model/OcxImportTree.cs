/*
 * Builds a fixed tree of node definitions for an OCX import results view from the warning tables
 * of an import diagnosis, and supplies a metadata callback for one kind of details table.
 * GetNodeDefinitions reads only the first diagnosis and looks up tables by category. It makes one
 * top-level node for each summary table it finds, with that group's error and warning leaves below
 * it. Each node carries the HDF5 path template, table name and metadata set name of its table, so
 * the tree says where results are stored rather than holding them. Some leaves are split nodes
 * that pair a table with level-2 tables, and the limit fallback details nodes get
 * ModifyMetaDataForLimitTable as a callback.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Has no fields and only static members, so calls share no state and the class is never
    /// instantiated by the shown code.
    /// </summary>
    public class OcxImportTree
    {
        /// <summary>
        /// Builds the tree top-down. Each summary category found in ListOfWarningTables becomes a
        /// top-level node whose children are the matching error and warning tables that are also
        /// present. A missing summary drops its whole group, even if that group's error or warning
        /// tables exist. A missing error or warning table drops only that leaf, so a group can end
        /// up with zero children. Groups appear in the fixed order of the if blocks below. For
        /// example, a diagnosis holding only PlateWarningsSummary and PlateWarning yields one node,
        /// "Plate warnings and errors", with a single child "Plate Warnings".
        /// </summary>
        public static IImportTreeNodeDefinition[] GetNodeDefinitions(List<ImportDiagnosis> importResults)
        {
            var nodeDefinitions=new List<ImportTreeNodeDefinition>();

            // Null and empty input both return an empty array rather than null, so callers can
            // enumerate the result without a null check.
            if (importResults == null || importResults.Count == 0)
            {
                    return nodeDefinitions.ToArray();    
            }

            // Collects top-level nodes in display order; it is copied into nodeDefinitions only at
            // the end.
            var children = new List<ImportTreeNodeDefinition>();

            // Only the first diagnosis is read; any further entries in importResults are ignored,
            // so with several diagnoses the tree reflects the first alone. Every lookup below goes
            // through this element's ListOfWarningTables and ListOfLevel2WarningTables.
            var first = importResults[0];

            // The statistics table becomes a plain leaf named "Summary". When present it is always
            // the first top-level node, because it is added before any group.
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.ImportOcxStatistics, out var firstImportTable))
            {
                children.Add(new GeometryImportResultNodeDefinition("Summary",
                    firstImportTable.HDF5ResultsPathTemplate,
                    firstImportTable.HD5FTableName, firstImportTable.MetaDataSetName, false));
            }

            // The converter summary table is the parent node's own table; its error and warning
            // tables become its children, errors first.
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.OcxConverterSummary ,
                    out var importTableForOcxImportWarnings))
            {
                // Each group builds its own fresh list, so children never leak from one group into
                // another.
                var subchildren = new List<ImportTreeNodeDefinition>();

                if (first.ListOfWarningTables.TryGetValue(
                        EnumImportWarningCategory.OcxConverterError,
                        out var conversionErrorsTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("OCX Converter Errors",
                        conversionErrorsTable.HDF5ResultsPathTemplate,
                        conversionErrorsTable.HD5FTableName,
                        conversionErrorsTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(
                        EnumImportWarningCategory.OcxConverterWarning,
                        out var conversionWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("OCX Converter Warnings",
                        conversionWarningTable.HDF5ResultsPathTemplate, 
                        conversionWarningTable.HD5FTableName,
                        conversionWarningTable.MetaDataSetName, false));
                }

                // The parent is created only after its children are collected, because its
                // constructor takes the finished array; ToArray copies the list, so anything added
                // to subchildren afterwards would not reach the node.
                children.Add(new GeometryImportResultNodeDefinition("OCX Item conversion warnings and errors",
                    importTableForOcxImportWarnings.HDF5ResultsPathTemplate,
                    importTableForOcxImportWarnings.HD5FTableName,
                    importTableForOcxImportWarnings.MetaDataSetName, false, subchildren.ToArray()));
            }

            // Vessel data follows the same pattern under the label "Ship data errors and
            // warnings": the summary table for the parent, then an error leaf and a warning leaf,
            // each optional.
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.VesselDataWarningsSummary,
                    out var shipDataMessagesTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.VesselDataError,
                        out var shipDataErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Ship data errors",
                        shipDataErrorTable.HDF5ResultsPathTemplate, 
                        shipDataErrorTable.HD5FTableName,
                        shipDataErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.VesselDataWarning,
                        out var shipDataWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Ship data warnings",
                        shipDataWarningTable.HDF5ResultsPathTemplate,
                        shipDataWarningTable.HD5FTableName, shipDataWarningTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Ship data errors and warnings",
                    shipDataMessagesTable.HDF5ResultsPathTemplate, 
                    shipDataMessagesTable.HD5FTableName,
                    shipDataMessagesTable.MetaDataSetName, false, subchildren.ToArray()));
            }

            // This group has the most children. They are added in this order when present: edge
            // loop errors, surface errors, two-level surface errors, curve errors, surface
            // warnings, edge loop warnings and curve warnings. Errors and warnings are interleaved
            // here rather than grouped.
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.GeometryWarningsSummary,
                    out var geometrySummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();

                // The split node is added only when the level-1 table and its level-2 partner both
                // exist. If either lookup fails, the edge loop errors entry is left out entirely,
                // with no single-table fallback. Because && short-circuits, the level-2 dictionary
                // is not consulted when the first lookup fails.
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.EdgeLoopError,out var edgeLoopTable)
                    && first.ListOfLevel2WarningTables.TryGetValue(EnumImportWarningCategoryLevel2.EdgeLoopErrorLevel2, out var edgeTable))
                {
                    // A split node takes three identifier names plus a fourth name argument. Here
                    // the parent and its "Edges" details node get identical names: PanelScriptID,
                    // FaceID and EdgeID, with an empty fourth.
                    subchildren.Add(new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure,NodeRole.ResultsNode),
                        "Edge loop errors",
                        edgeLoopTable.HDF5ResultsPathTemplate, edgeLoopTable.HD5FTableName,
                        edgeLoopTable.MetaDataSetName,"PanelScriptID", "FaceID", "EdgeID", "", false)
                    {
                        DetailsNode=new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode),
                            "Edges",
                            edgeTable.HDF5ResultsPathTemplate, edgeTable.HD5FTableName,
                            edgeTable.MetaDataSetName, "PanelScriptID", "FaceID", "EdgeID", "", false)
                    });
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.SurfaceError,
                        out var impSurfaceTable))
                {
                    // This single-table leaf and the two-level node below both carry the label
                    // "Surface errors". When both categories are present, the group shows two
                    // children with the same text, told apart only by the tables behind them.
                    subchildren.Add(new GeometryImportResultNodeDefinition("Surface errors",
                        impSurfaceTable.HDF5ResultsPathTemplate, impSurfaceTable.HD5FTableName,
                        impSurfaceTable.MetaDataSetName, false));
                }

                // Uses the same both-tables-required rule as the edge loop node, but with
                // SurfaceID and ChildID as the second and third names and a details node labelled
                // "Children".
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.SurfaceErrorTwoLevels,out var olEIdTable)
                    && first.ListOfLevel2WarningTables.TryGetValue(EnumImportWarningCategoryLevel2.SurfaceErrorLevel2, out var childTable))
                {
                    subchildren.Add(
                        new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode), 
                            "Surface errors",
                            olEIdTable.HDF5ResultsPathTemplate, olEIdTable.HD5FTableName,
                            olEIdTable.MetaDataSetName, "PanelScriptID", "SurfaceID", "ChildID", "", false)
                        {
                            DetailsNode=
                                new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode), 
                                    "Children",
                                    childTable.HDF5ResultsPathTemplate,
                                    childTable.HD5FTableName, childTable.MetaDataSetName,
                                    "PanelScriptID", "SurfaceID", "ChildID", "", false
                                )
                        });
                }


                // Curve errors, and the curve warnings further down, are plain single-table leaves
                // with no level-2 details.
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CurveError,
                        out var cimCurveTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Curve errors",
                        cimCurveTable.HDF5ResultsPathTemplate, cimCurveTable.HD5FTableName,
                        cimCurveTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.SurfaceWarning,
                        out var surfaceMessageTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Surface warnings",
                        surfaceMessageTable.HDF5ResultsPathTemplate,
                        surfaceMessageTable.HD5FTableName, surfaceMessageTable.MetaDataSetName, false));
                }

                // The details table is the level-2 edge loop warning entry, the warning counterpart
                // of the "Edges" table that "Edge loop errors" shows.
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.EdgeLoopWarning,out var edgeLoopMessageTable)
                    && first.ListOfLevel2WarningTables.TryGetValue(EnumImportWarningCategoryLevel2.EdgeLoopWarningLevel2, out var edgeMessageTable))
                {
                    // Mirrors the edge loop errors node using the warning tables and the same
                    // three identifier names. Both details nodes are labelled "Edges".
                    subchildren.Add(new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure,NodeRole.ResultsNode),
                        "Edge loop warnings",
                        edgeLoopMessageTable.HDF5ResultsPathTemplate,
                        edgeLoopMessageTable.HD5FTableName, edgeLoopMessageTable.MetaDataSetName,
                        "PanelScriptID", "FaceID", "EdgeID", "", false)
                    {
                        DetailsNode=
                            new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode), 
                                "Edges",
                                edgeMessageTable.HDF5ResultsPathTemplate,
                                edgeMessageTable.HD5FTableName,
                                edgeMessageTable.MetaDataSetName, "PanelScriptID", "FaceID", "EdgeID", "", false)
                    });
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CurveWarning,out var cimMessageTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Curve warnings",
                        cimMessageTable.HDF5ResultsPathTemplate, cimMessageTable.HD5FTableName,
                        cimMessageTable.MetaDataSetName, false));
                }

                // The group node is added even when subchildren is empty, as long as the geometry
                // summary table itself exists.
                children.Add(new GeometryImportResultNodeDefinition("Geometry model warnings and errors",
                        geometrySummaryTable.HDF5ResultsPathTemplate, geometrySummaryTable.HD5FTableName,
                        geometrySummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }

            // The limits group holds up to two split nodes, each with a hide part and a details
            // part, followed by up to four plain leaves.
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.LimitWarningsSummary,
                    out var limitSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                // All three lookups must succeed: the panel warning table from
                // ListOfWarningTables, plus the plate-to-hide and limit warning tables from
                // ListOfLevel2WarningTables. If any one is missing, none of the three nodes for
                // this variant is built.
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.LimitFallBackPanelWarning,out var limitTable)
                    && first.ListOfLevel2WarningTables.TryGetValue(EnumImportWarningCategoryLevel2.LimitFallBackPlateToHide, out var hideTable)
                    && first.ListOfLevel2WarningTables.TryGetValue(EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning, out var detailsTable))
                {
                    // The parent split node passes PlateScriptID as its fourth name, matching the
                    // last name argument of the "Plates to Hide" node. The "Panel limits" details
                    // node passes an empty fourth name instead.
                    subchildren.Add(new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode),
                        "LimitedBy replaced with Outer Contour",
                        limitTable.HDF5ResultsPathTemplate, limitTable.HD5FTableName,
                        limitTable.MetaDataSetName,"PanelScriptID", "PlateScriptID", "LimitID", "PlateScriptID", false)
                    {
                        ObjectsToHideNode=new ScantlingsImportResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode),
                            "Plates to Hide",
                            hideTable.HDF5ResultsPathTemplate, hideTable.HD5FTableName,
                            hideTable.MetaDataSetName, "PanelScriptID", "PlateScriptID", "", "PlateScriptID", false),
                        DetailsNode=new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode),
                            "Panel limits",
                            detailsTable.HDF5ResultsPathTemplate, detailsTable.HD5FTableName,
                            detailsTable.MetaDataSetName, "PanelScriptID", "PlateScriptID", "LimitID", "", false)
                        {
                            MetadataModifier = ModifyMetaDataForLimitTable
                        }
                    });
                }

                // A second variant built from the categories ending in 30, using the same labels,
                // identifier names and callback as the block above. If both variants are present,
                // the group shows two children labelled "LimitedBy replaced with Outer Contour".
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.LimitFallBackPanelWarning30,out var panelLimitTable)
                    && first.ListOfLevel2WarningTables.TryGetValue(EnumImportWarningCategoryLevel2.LimitFallBackPlateToHide30, out var panelHideTable)
                    && first.ListOfLevel2WarningTables.TryGetValue(EnumImportWarningCategoryLevel2.LimitFallBackLimitWarning30, out var panelDetailsTable))
                {
                    subchildren.Add(new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode),
                        "LimitedBy replaced with Outer Contour",
                        panelLimitTable.HDF5ResultsPathTemplate, panelLimitTable.HD5FTableName,
                        panelLimitTable.MetaDataSetName, "PanelScriptID", "PlateScriptID", "LimitID", "PlateScriptID", false)
                    {
                        ObjectsToHideNode=new ScantlingsImportResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode),
                        "Plates to Hide",
                        panelHideTable.HDF5ResultsPathTemplate, panelHideTable.HD5FTableName,
                        panelHideTable.MetaDataSetName, "PanelScriptID", "PlateScriptID", "", "PlateScriptID", false),

                        DetailsNode=new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.HullStructure, NodeRole.ResultsNode),
                            "Panel limits",
                            panelDetailsTable.HDF5ResultsPathTemplate,
                            panelDetailsTable.HD5FTableName, panelDetailsTable.MetaDataSetName,
                            "PanelScriptID", "PlateScriptID", "LimitID", "", false)
                        {
                            MetadataModifier = ModifyMetaDataForLimitTable
                        }
                    });
                }

                // The four remaining limit leaves are independent of the split nodes and of each
                // other. Any subset may appear, in the order limit errors, limit warnings, plate
                // limit errors, plate limit warnings.
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.LimitError,out var limitErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Limit errors",
                        limitErrorTable.HDF5ResultsPathTemplate, limitErrorTable.HD5FTableName,
                        limitErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.LimitWarning,out var limitWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Limit warnings",
                        limitWarningTable.HDF5ResultsPathTemplate, limitWarningTable.HD5FTableName,
                        limitWarningTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PlateLimitError,out var plateLimitErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Plate limit errors",
                        plateLimitErrorTable.HDF5ResultsPathTemplate, plateLimitErrorTable.HD5FTableName,
                        plateLimitErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PlateLimitWarning,out var plateLimitWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Plate limit warnings",
                        plateLimitWarningTable.HDF5ResultsPathTemplate, plateLimitWarningTable.HD5FTableName,
                        plateLimitWarningTable.MetaDataSetName, false));
                }

                // This parent is built from the limit summary table and exists whenever that table
                // does, whatever its children.
                children.Add(new GeometryImportResultNodeDefinition("Limits warnings and errors",
                        limitSummaryTable.HDF5ResultsPathTemplate, limitSummaryTable.HD5FTableName,
                        limitSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }

            // From here on every group has one shape: a summary table gives the parent, followed
            // by an optional error leaf and an optional warning leaf, in that order. Panels come
            // first, then plates, stiffeners, edge reinforcements, brackets, cut outs, pillars,
            // end connections, graphics meshes and compartments.
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PanelWarningsSummary,
                    out var panelSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PanelError,out var panelErrorsTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Panel Errors",
                        panelErrorsTable.HDF5ResultsPathTemplate, panelErrorsTable.HD5FTableName,
                        panelErrorsTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PanelWarning,out var panelWarningsTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Panel Warnings",
                        panelWarningsTable.HDF5ResultsPathTemplate, panelWarningsTable.HD5FTableName,
                        panelWarningsTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Panel warnings and errors",
                        panelSummaryTable.HDF5ResultsPathTemplate, panelSummaryTable.HD5FTableName,
                        panelSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }

            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PlateWarningsSummary,
                    out var plateSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                // The error and warning lookups are separate ifs, not an else chain, so a group
                // may list warnings without errors or errors without warnings.
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PlateError,out var plateError))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Plate Errors",
                        plateError.HDF5ResultsPathTemplate, plateError.HD5FTableName,
                        plateError.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PlateWarning,out var plateWarning))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Plate Warnings",
                        plateWarning.HDF5ResultsPathTemplate, plateWarning.HD5FTableName,
                        plateWarning.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Plate warnings and errors",
                        plateSummaryTable.HDF5ResultsPathTemplate, plateSummaryTable.HD5FTableName,
                        plateSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }

            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.StiffenerWarningsSummary,
                    out var stiffenerSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.StiffenerError,out var stiffenerErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Stiffener Errors",
                        stiffenerErrorTable.HDF5ResultsPathTemplate, stiffenerErrorTable.HD5FTableName,
                        stiffenerErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.StiffenerWarning,
                        out var stiffenerWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Stiffener Warnings",
                        stiffenerWarningTable.HDF5ResultsPathTemplate, stiffenerWarningTable.HD5FTableName,
                        stiffenerWarningTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Stiffener warnings and errors",
                        stiffenerSummaryTable.HDF5ResultsPathTemplate, stiffenerSummaryTable.HD5FTableName,
                        stiffenerSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }
            
            
            // Edge reinforcement tables are looked up by their own three categories; the parent
            // label is "Edge Reinforcement warnings and errors".
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.EdgeReinforcementsSummary,
                    out var edgeReinforcementSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.EdgeReinforcementError,out var edgeReinforcementsErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Edge Reinforcement Errors",
                        edgeReinforcementsErrorTable.HDF5ResultsPathTemplate, edgeReinforcementsErrorTable.HD5FTableName,
                        edgeReinforcementsErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.EdgeReinforcementWarning,out var edgeReinforcementWarningsTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Edge Reinforcement Warnings",
                        edgeReinforcementWarningsTable.HDF5ResultsPathTemplate, edgeReinforcementWarningsTable.HD5FTableName,
                        edgeReinforcementWarningsTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Edge Reinforcement warnings and errors",
                        edgeReinforcementSummaryTable.HDF5ResultsPathTemplate, edgeReinforcementSummaryTable.HD5FTableName,
                        edgeReinforcementSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }
            
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.BracketWarningsSummary,
                    out var bracketSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.BracketError,out var bracketErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Bracket Errors",
                        bracketErrorTable.HDF5ResultsPathTemplate, bracketErrorTable.HD5FTableName,
                        bracketErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.BracketWarning,
                        out var bracketWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Bracket Warnings",
                        bracketWarningTable.HDF5ResultsPathTemplate, bracketWarningTable.HD5FTableName,
                        bracketWarningTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Bracket warnings and errors",
                        bracketSummaryTable.HDF5ResultsPathTemplate, bracketSummaryTable.HD5FTableName,
                        bracketSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }
            
            
            
            
            // Cut out leaves use the labels "Cut Out Errors" and "Cut Out Warnings" under the "Cut
            // Out warnings and errors" parent.
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CutOutWarningsSummary,
                    out var cutOutSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CutOutError,out var cutOutErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Cut Out Errors",
                        cutOutErrorTable.HDF5ResultsPathTemplate, cutOutErrorTable.HD5FTableName,
                        cutOutErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CutOutWarning,out var cutOutWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Cut Out Warnings",
                        cutOutWarningTable.HDF5ResultsPathTemplate, cutOutWarningTable.HD5FTableName,
                        cutOutWarningTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Cut Out warnings and errors",
                        cutOutSummaryTable.HDF5ResultsPathTemplate, cutOutSummaryTable.HD5FTableName,
                        cutOutSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }
            
            
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PillarWarningsSummary,
                    out var pillarSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PillarError,out var pillarErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Pillar Errors",
                        pillarErrorTable.HDF5ResultsPathTemplate, pillarErrorTable.HD5FTableName,
                        pillarErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.PillarWarning,out var pillarWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Pillar Warnings",
                        pillarWarningTable.HDF5ResultsPathTemplate, pillarWarningTable.HD5FTableName,
                        pillarWarningTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Pillar warnings and errors",
                        pillarSummaryTable.HDF5ResultsPathTemplate, pillarSummaryTable.HD5FTableName,
                        pillarSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }
            
            
            // The summary table read here is the EndConnectionsSummary entry, and it feeds the
            // "End Connection warnings and errors" parent whatever its local variable is named.
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.EndConnectionsSummary,
                    out var edgeConnectionSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.EndConnectionError,
                        out var endConnectionErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("End Connection Errors",
                        endConnectionErrorTable.HDF5ResultsPathTemplate, endConnectionErrorTable.HD5FTableName,
                        endConnectionErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.EndConnectionWarning,
                        out var endConnectionWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("End Connection Warnings",
                        endConnectionWarningTable.HDF5ResultsPathTemplate, endConnectionWarningTable.HD5FTableName,
                        endConnectionWarningTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("End Connection warnings and errors",
                        edgeConnectionSummaryTable.HDF5ResultsPathTemplate, edgeConnectionSummaryTable.HD5FTableName,
                        edgeConnectionSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }
            
            
            
            // The categories are the graphics mesh ones, while the node labels use only the word
            // "Graphics".
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.GraphicsMeshWarningsSummary,
                    out var graphicsSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.GraphicsMeshError,out var graphicsErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Graphics Errors",
                        graphicsErrorTable.HDF5ResultsPathTemplate, graphicsErrorTable.HD5FTableName,
                        graphicsErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.GraphicsMeshWarning,out var graphicsWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Graphics Warnings",
                        graphicsWarningTable.HDF5ResultsPathTemplate, graphicsWarningTable.HD5FTableName,
                        graphicsWarningTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Graphics warnings and errors",
                        graphicsSummaryTable.HDF5ResultsPathTemplate, graphicsSummaryTable.HD5FTableName,
                        graphicsSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }
            
            
            
            
            // Compartments are the last group, so when present they form the last top-level node.
            if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CompartmentWarningsSummary,
                    out var compartmentSummaryTable))
            {
                var subchildren = new List<ImportTreeNodeDefinition>();
                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CompartmentError,out var compartmentErrorTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Compartment Errors",
                        compartmentErrorTable.HDF5ResultsPathTemplate, compartmentErrorTable.HD5FTableName,
                        compartmentErrorTable.MetaDataSetName, false));
                }

                if (first.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CompartmentWarning,out var compartmentWarningTable))
                {
                    subchildren.Add(new GeometryImportResultNodeDefinition("Compartment Warnings",
                        compartmentWarningTable.HDF5ResultsPathTemplate, compartmentWarningTable.HD5FTableName,
                        compartmentWarningTable.MetaDataSetName, false));
                }

                children.Add(new GeometryImportResultNodeDefinition("Compartment warnings and errors",
                        compartmentSummaryTable.HDF5ResultsPathTemplate, compartmentSummaryTable.HD5FTableName,
                        compartmentSummaryTable.MetaDataSetName, false, subchildren.ToArray()));

            }
            
            // nodeDefinitions is still empty when this loop runs, so the result holds exactly the
            // top-level children in insertion order; the loop has the same effect as AddRange.
            foreach (var child in children)
            {
                nodeDefinitions.Add(child);   
            }

            // ToArray gives the caller its own array, so later changes to the local lists cannot
            // alter what was returned.
            return nodeDefinitions.ToArray();
        }


        /// <summary>
        /// Adjusts the metadata fields of a "Panel limits" table through dynamic dispatch and
        /// reflection. Fields named "Panel", "Plate" and "EPP id" get ColumnVisible set to 2, 1 and
        /// 0, and all other fields keep their existing value. Every field gets CustomFormat set to
        /// "BindParentColWidth". The bool result carries no information, because every path returns
        /// true.
        /// </summary>
        private static bool ModifyMetaDataForLimitTable(IDataSet metaDataSet)
        {
            try
            {
                // The cast throws InvalidCastException if the data set is not an
                // IEnumerable<object>; that exception, like any below, is handled by the catch. An
                // exception thrown mid-loop leaves earlier fields modified and later ones
                // untouched. Each element is dynamic, so Name is resolved at run time, and a
                // missing Name raises a binder exception.
                foreach (dynamic field in (IEnumerable<object>)metaDataSet)
                {
                    // Names are compared exactly and case-sensitively, so "panel" would not match.
                    // The else chain gives a field at most one visibility value.
                    if (field.Name=="Panel"){
                        // GetProperty returns null when there is no public ColumnVisible property,
                        // and the following SetValue call then throws, which ends the loop for all
                        // later fields. The value is passed as a boxed int, so the property must
                        // accept an int.
                        field.GetType().GetProperty("ColumnVisible").SetValue(field, 2, null);
                    }
                    else
                    {
                        if(field.Name=="Plate")
                        {
                            field.GetType().GetProperty("ColumnVisible").SetValue(field, 1, null);
                        }
                        else
                        {
                            if (field.Name=="EPP id")
                            {
                                field.GetType().GetProperty("ColumnVisible").SetValue(field, 0, null); 
                            }
                        }
                    }

                    // Runs for every field, named or not, after the visibility step. A field whose
                    // ColumnVisible update throws never receives this format.
                    field.GetType().GetProperty("CustomFormat").SetValue(field, "BindParentColWidth", null);

                }
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level with the full exception text and are not
                // rethrown, so a caller cannot tell from the return value whether the metadata
                // changed.
                LogService.Debug("Fail to modify metadata for EPP table. "+ex.ToString());
            }

            return true;
        }
    }
}
