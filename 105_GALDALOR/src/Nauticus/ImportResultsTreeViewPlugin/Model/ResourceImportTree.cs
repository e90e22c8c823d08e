/*
 * Builds the fixed layout of the import results tree as node definitions, taking table locations
 * from the first import diagnosis. A group node appears only when its summary table is registered
 * in ListOfWarningTables, and each child appears only when its own table is registered too.
 * Two-level children also need a matching entry in ListOfLevel2WarningTables, and that table
 * becomes their DetailsNode. Definitions hold only paths, table names and column names; the rows
 * are read later, when GetTreeNodes is called on each definition with the stored results and a
 * concept map.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public class ResourceImportTree
    {
        /// <summary>
        /// Returns the top-level definitions in a fixed order: Summary, geometry group, limits
        /// group, import group, skipping any whose table is absent. A null or empty list gives an
        /// empty array, and entries after the first are never read.
        /// </summary>
        public static IImportTreeNodeDefinition[] GetNodeDefinitions(List<ImportDiagnosis> importResults)
        {
            var nodes = new List<ImportTreeNodeDefinition>();
            if ( importResults == null || importResults.Count == 0 )
                return nodes.ToArray();

            // Top-level nodes collect here and are copied into nodes at the end, so the order of
            // the four blocks below is the order shown in the tree.
            var geometryErrors = new List<ImportTreeNodeDefinition>();
            var diagnosis = importResults[0];
            // allErrorTable is reused as the out variable of every summary lookup; each group node
            // is built inside its own block, so it reads the table from the lookup just above it.
            if ( diagnosis.ListOfWarningTables.TryGetValue( EnumImportWarningCategory.ImportResourceStatistics, out var allErrorTable ) )
            {
                geometryErrors.Add(new GeometryImportResultNodeDefinition("Summary", allErrorTable.HDF5ResultsPathTemplate, allErrorTable.HD5FTableName, allErrorTable.MetaDataSetName, false));
            }
            // The geometry group is added whenever its summary table exists, even if none of its
            // child tables do; it then gets an empty child array.
            if ( diagnosis.ListOfWarningTables.TryGetValue( EnumImportWarningCategory.GeometryWarningsSummary, out allErrorTable ) )
            {
                var surfaceGeometryRelatedChildren = new List<ImportTreeNodeDefinition>();
                // A split child needs both its level-one and its level-two table; if either lookup
                // fails the child is left out entirely rather than added without details.
                if ( diagnosis.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.EdgeLoopError, out var edgeLoopTopologyError ) 
                     && diagnosis.ListOfLevel2WarningTables.TryGetValue( EnumImportWarningCategoryLevel2.EdgeLoopErrorLevel2, out var edgeErrorTable ) )
                {
                    // Rows key on PanelScriptID and FaceID, with EdgeID as the detail column; when
                    // opened, the Edges table is keyed by this parent's EdgeID column while the
                    // main table follows FaceID.
                    surfaceGeometryRelatedChildren.Add(new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Edge loop errors", edgeLoopTopologyError.HDF5ResultsPathTemplate, edgeLoopTopologyError.HD5FTableName, edgeLoopTopologyError.MetaDataSetName, "PanelScriptID", "FaceID", "EdgeID", "" , false)
                    {
                        DetailsNode = new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Edges", edgeErrorTable.HDF5ResultsPathTemplate, edgeErrorTable.HD5FTableName, edgeErrorTable.MetaDataSetName, "PanelScriptID", "FaceID", "EdgeID", "", false)
                    });
                }
                if ( diagnosis.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.SurfaceError, out var limitToTargetEdgeDependError ) )
                {
                    // Uses the overload without an objects-to-hide column, with PanelScriptID as
                    // both panel and member column and no detail column.
                    surfaceGeometryRelatedChildren.Add(new ScantlingsImportResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Surface errors", limitToTargetEdgeDependError.HDF5ResultsPathTemplate, limitToTargetEdgeDependError.HD5FTableName, limitToTargetEdgeDependError.MetaDataSetName, "PanelScriptID", "PanelScriptID", "", false));
                }
                if (diagnosis.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.SurfaceErrorTwoLevels, out var sharedLoopSurfacesError) 
                    && diagnosis.ListOfLevel2WarningTables.TryGetValue( EnumImportWarningCategoryLevel2.SurfaceErrorLevel2, out var geometrySurfaceErrorTable ) )
                {
                    // Also labelled Surface errors, but this node keys on SurfaceID with ChildID
                    // as the detail column, and its Children node reads the level-two surface
                    // table.
                    surfaceGeometryRelatedChildren.Add( new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Surface errors", sharedLoopSurfacesError.HDF5ResultsPathTemplate, sharedLoopSurfacesError.HD5FTableName, sharedLoopSurfacesError.MetaDataSetName, "PanelScriptID", "SurfaceID", "ChildID", "", false)
                    {
                        DetailsNode = new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Children", geometrySurfaceErrorTable.HDF5ResultsPathTemplate, geometrySurfaceErrorTable.HD5FTableName, geometrySurfaceErrorTable.MetaDataSetName, "PanelScriptID", "SurfaceID", "ChildID", "", false)
                    });
                }
                if ( diagnosis.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CurveError, out var nurbsCurveDependError ))
                {
                    // Curve nodes are plain geometry nodes with no scantling descriptor or column
                    // names; they carry only the table location.
                    surfaceGeometryRelatedChildren.Add(new GeometryImportResultNodeDefinition("Curve errors", nurbsCurveDependError.HDF5ResultsPathTemplate, nurbsCurveDependError.HD5FTableName, nurbsCurveDependError.MetaDataSetName, false));
                }
                if ( diagnosis.ListOfWarningTables.TryGetValue( EnumImportWarningCategory.SurfaceWarning, out var surfaceGeometryRelatedWarning ))
                {
                    surfaceGeometryRelatedChildren.Add( new ScantlingsImportResultNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Surface warnings", surfaceGeometryRelatedWarning.HDF5ResultsPathTemplate, surfaceGeometryRelatedWarning.HD5FTableName, surfaceGeometryRelatedWarning.MetaDataSetName, "PanelScriptID", "SurfaceID", "", false));
                }
                // Edge loop warnings read the level-two edge loop warning table, the warning
                // counterpart of the edge table that edge loop errors open.
                if ( diagnosis.ListOfWarningTables.TryGetValue( EnumImportWarningCategory.EdgeLoopWarning, out var edgeLoopTopologyWarning ) 
                     && diagnosis.ListOfLevel2WarningTables.TryGetValue( EnumImportWarningCategoryLevel2.EdgeLoopWarningLevel2, out var edgeLoopTopologyTargetEdgeTable ))
                {
                    surfaceGeometryRelatedChildren.Add(new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Edge loop warnings", edgeLoopTopologyWarning.HDF5ResultsPathTemplate, 
                        edgeLoopTopologyWarning.HD5FTableName, edgeLoopTopologyWarning.MetaDataSetName, "PanelScriptID", "FaceID", "EdgeID", "", false)
                    {
                        DetailsNode = new ScantlingImportResultSplitNodeDefinition(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), "Edges", edgeLoopTopologyTargetEdgeTable.HDF5ResultsPathTemplate, 
                            edgeLoopTopologyTargetEdgeTable.HD5FTableName, edgeLoopTopologyTargetEdgeTable.MetaDataSetName, "PanelScriptID", "FaceID", "EdgeID", "", false) 
                    } );
                }
                if (diagnosis.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.CurveWarning, out var nurbsCurveDependWarning))
                {
                    surfaceGeometryRelatedChildren.Add(new GeometryImportResultNodeDefinition("Curve warnings", nurbsCurveDependWarning.HDF5ResultsPathTemplate, nurbsCurveDependWarning.HD5FTableName, nurbsCurveDependWarning.MetaDataSetName, false));
                }

                // The parent is created after all children are collected, because the child
                // definitions go into its constructor as a finished array; it points at the
                // geometry summary table itself.
                geometryErrors.Add(new GeometryImportResultNodeDefinition("Geometry model warnings and errors", allErrorTable.HDF5ResultsPathTemplate, allErrorTable.HD5FTableName, allErrorTable.MetaDataSetName, false, surfaceGeometryRelatedChildren.ToArray()));
            }
            if ( diagnosis.ListOfWarningTables.TryGetValue( EnumImportWarningCategory.LimitWarningsSummary, out  allErrorTable ) )
            {
                // Same pattern as the geometry group, with up to two plain children, limit errors
                // before limit warnings.
                var limitErrors = new List<ImportTreeNodeDefinition>();
                if ( diagnosis.ListOfWarningTables.TryGetValue( EnumImportWarningCategory.LimitError, out var limitErrorTable  ) )
                {
                    limitErrors.Add( new GeometryImportResultNodeDefinition("Limit errors", limitErrorTable.HDF5ResultsPathTemplate, limitErrorTable.HD5FTableName, limitErrorTable.MetaDataSetName, false));
                }
                if (diagnosis.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.LimitWarning, out var limitWarningTable))
                {
                    limitErrors.Add( new GeometryImportResultNodeDefinition( "Limit warnings", limitWarningTable.HDF5ResultsPathTemplate, limitWarningTable.HD5FTableName, limitWarningTable.MetaDataSetName, false ) );
                }
                geometryErrors.Add(new GeometryImportResultNodeDefinition("Limits warnings and errors", allErrorTable.HDF5ResultsPathTemplate, allErrorTable.HD5FTableName, allErrorTable.MetaDataSetName, false, limitErrors.ToArray()));
            }
            if ( diagnosis.ListOfWarningTables.TryGetValue( EnumImportWarningCategory.ImportResourceWarningsSummary, out  allErrorTable ) )
            {
                // Unsupported types come first, then general warnings shown as Import error; the
                // group is added even if both are missing.
                var unsupportedChildren = new List<ImportTreeNodeDefinition>();
                if (diagnosis.ListOfWarningTables.TryGetValue(EnumImportWarningCategory.UnsupportedTypeWarning, out var unsupportedErrorTable ))
                {
                    unsupportedChildren.Add(new GeometryImportResultNodeDefinition("Unsupported type error", unsupportedErrorTable.HDF5ResultsPathTemplate, unsupportedErrorTable.HD5FTableName, unsupportedErrorTable.MetaDataSetName, false));

                }
                if ( diagnosis.ListOfWarningTables.TryGetValue( EnumImportWarningCategory.GeneralWarning, out var importErrorTable ))
                {
                    unsupportedChildren.Add(new GeometryImportResultNodeDefinition("Import error", importErrorTable.HDF5ResultsPathTemplate, importErrorTable.HD5FTableName, importErrorTable.MetaDataSetName, false));
                }
                geometryErrors.Add(new GeometryImportResultNodeDefinition("Import warnings and errors", allErrorTable.HDF5ResultsPathTemplate, allErrorTable.HD5FTableName, allErrorTable.MetaDataSetName, false, unsupportedChildren.ToArray()));
            }
            // The array returned is built anew on each call.
            foreach ( var geometryError in geometryErrors )
            {
                nodes.Add(geometryError);
            }
            return nodes.ToArray();
        }
    }
}
