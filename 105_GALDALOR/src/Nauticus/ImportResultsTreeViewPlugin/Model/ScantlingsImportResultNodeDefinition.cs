/*
 * Defines a plain tree node for one stored import table, with optional children, details and
 * objects-to-hide definitions, turned into a ScantlingsImportResultNode by GetTreeNodes. Unlike
 * the split definition it always requests a result table and a result plot, and it sets the
 * fetched data set's DisplayName to the node's name before building the node.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public class ScantlingsImportResultNodeDefinition : ImportTreeNodeDefinition
    {
        private readonly ScantlingNodeDescriptor _descriptor;
        private readonly string _name;
        private readonly string _pathTemplate;
        private readonly string _dataSetName;
        private readonly string _metaDataSetName;
        private readonly string _panelScriptIdColumnName;
        private readonly string _scantlingScriptIdColumnName;
        private readonly string _detailScriptIdColumnName;
        private readonly string _objectToHideScriptIdColumnName;
        private readonly bool _filterResults;
        /// <summary>
        /// Both flags are set only by these initializers, so every node built here gets a result
        /// table and a result plot.
        /// </summary>
        private readonly bool _hasResultTable = true;
        private readonly bool _hasResultPlot = true;


        public ScantlingsImportResultNodeDefinition(ScantlingNodeDescriptor descriptor, string name, string pathTemplate, string dataSetName, string metaDataSetName, string panelScriptIdColumnName, string scantlingScriptIdColumnName, string detailScriptIdColumnName, string objectToHideScriptIdColumnName, bool filterResults, params IImportTreeNodeDefinition[] childrenDefinitions)
            : base(name, childrenDefinitions)
        {
            _descriptor = descriptor;
            _name = name;
            _pathTemplate = pathTemplate;
            _dataSetName = dataSetName;
            _metaDataSetName = metaDataSetName;
            _panelScriptIdColumnName = panelScriptIdColumnName;
            _scantlingScriptIdColumnName = scantlingScriptIdColumnName;
            _detailScriptIdColumnName = detailScriptIdColumnName;
            _objectToHideScriptIdColumnName = objectToHideScriptIdColumnName;
            _filterResults = filterResults;
        }

        /// <summary>
        /// Overload without an objects-to-hide column: that field stays null and filterResults is
        /// not stored.
        /// </summary>
        public ScantlingsImportResultNodeDefinition(ScantlingNodeDescriptor descriptor, string name, string pathTemplate, string dataSetName, string metaDataSetName, string panelScriptIdColumnName, string scantlingScriptIdColumnName, string detailScriptIdColumnName, bool filterResults, params IImportTreeNodeDefinition[] childrenDefinitions)
            : base(name, childrenDefinitions)
        {
            _descriptor = descriptor;
            _name = name;
            _pathTemplate = pathTemplate;
            _dataSetName = dataSetName;
            _metaDataSetName = metaDataSetName;
            _panelScriptIdColumnName = panelScriptIdColumnName;
            _scantlingScriptIdColumnName = scantlingScriptIdColumnName;
            _detailScriptIdColumnName = detailScriptIdColumnName;
        }

        /// <summary>
        /// Yields one node for a data set with rows; a missing or empty set gives an empty
        /// sequence.
        /// </summary>
        public override IEnumerable<IImportTreeNode> GetTreeNodes( IResults results, ConceptMap conceptMap )
        {
            // The path is template plus cross-section name, while the metadata lookup uses only
            // the template.
            var cs = _pathTemplate+conceptMap.CrossSectionName;
            var importResults = results[cs][_dataSetName];
            var metaData = GetMetaDataSet( results, _pathTemplate, _metaDataSetName );
            // metaDataSet refers to the import results set itself, not to the metadata in
            // metaData.
            var metaDataSet = importResults;
            if (metaDataSet == null)
            {
                return new IImportTreeNode[0];
            }
            // Override to match node name (CylBar)
            metaDataSet.DisplayName = _name;
            // Shallow-copy saved data-table. No recalculations whatsoever
            if ( metaDataSet != null && metaDataSet.Any() )
            {
                // Children are resolved first and passed in; a child definition that finds no rows
                // contributes nothing.
                var n = new ScantlingsImportResultNode(_descriptor, importResults, metaData, _name, conceptMap, _panelScriptIdColumnName, _scantlingScriptIdColumnName, _detailScriptIdColumnName, _objectToHideScriptIdColumnName, _hasResultTable, _hasResultPlot, ChildrenDefinitions.SelectMany(c => c.GetTreeNodes(results, conceptMap)).ToArray());
                if ( ObjectsToHideNode is IImportTreeNodeDefinition )
                {
                    // Resolved to the first node the definition yields, or null when it yields
                    // none.
                    n.ObjectsToHideNode = ( ObjectsToHideNode as IImportTreeNodeDefinition ).GetTreeNodes( results, conceptMap ).FirstOrDefault();
                }
                if ( DetailsNode is IImportTreeNodeDefinition )
                {
                    n.DetailsNode = ( DetailsNode as IImportTreeNodeDefinition ).GetTreeNodes( results, conceptMap ).FirstOrDefault();
                }
                return new[] { n };
            }
            return new IImportTreeNode[0];
        }
    }
}
