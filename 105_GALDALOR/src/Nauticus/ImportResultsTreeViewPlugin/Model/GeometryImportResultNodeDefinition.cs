/*
 * Turns a definition into at most one GeometryImportResultNode for a given results store and
 * concept map. It finds the data set under a path that depends on the cross section, and returns
 * an empty sequence when that set is missing or has no entries. Otherwise it builds the node and
 * recurses into the child definitions with the same inputs.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public class GeometryImportResultNodeDefinition : ImportTreeNodeDefinition
    {
        private readonly string _name;
        private readonly string _pathTemplate;
        private readonly string _dataSetName;
        private readonly string _metaDataSetName;
        private readonly bool _filterResults;
        /// <summary>
        /// The first constructor never assigns these two flags, so nodes built from such a
        /// definition always get true for both.
        /// </summary>
        private readonly bool _hasResultTable = true;
        private readonly bool _hasResultPlot = true;
                
        public GeometryImportResultNodeDefinition(string name, string pathTemplate, string dataSetName, string metaDataSetName, bool filterResults,
            params IImportTreeNodeDefinition[] children)
            : base(name, children)
        {
            _name = name;
            _pathTemplate = pathTemplate;
            _dataSetName = dataSetName;
            _metaDataSetName = metaDataSetName;
            _filterResults = filterResults;
        }

        public GeometryImportResultNodeDefinition(string name, string pathTemplate, string dataSetName, string metaDataSetName,
            bool filterResults, bool hasResultTable, bool hasResultPlot,
            params IImportTreeNodeDefinition[] children)
            : base(name,  hasResultTable, hasResultPlot, children)
        {
            _name = name;
            _pathTemplate = pathTemplate;
            _dataSetName = dataSetName;
            _metaDataSetName = metaDataSetName;
            _hasResultTable = hasResultTable;
            _hasResultPlot = hasResultPlot;
        }

        public override IEnumerable<IImportTreeNode> GetTreeNodes(IResults results, ConceptMap conceptMap)
        {
            // The cross section name is appended straight to the template with no separator, so
            // the template must end with whatever separator the path needs. For example, template
            // "Geometry/" with cross section "CS1" gives "Geometry/CS1".
            var path = _pathTemplate + conceptMap.CrossSectionName;
            var dataSet = results[path][_dataSetName];
            // Metadata is looked up with the bare template, so every cross section shares one
            // metadata set.
            var metaDataSet = GetMetaDataSet(results, _pathTemplate, _metaDataSetName);

            var set = dataSet;

            // Both empty cases return an empty array. The child definitions are never visited
            // then, so the whole subtree disappears with the parent.
            if(set == null) return new IImportTreeNode[0];

            if(!set.Any()) return new IImportTreeNode[0];

            // Children are built eagerly with ToArray, so every descendant node exists before the
            // parent is returned.
            return new[]
            {
                new GeometryImportResultNode(set, metaDataSet, _name, _hasResultTable, _hasResultPlot, 
                ChildrenDefinitions.SelectMany(c => c.GetTreeNodes(results,conceptMap)).ToArray())
            };
        }
    }
}
