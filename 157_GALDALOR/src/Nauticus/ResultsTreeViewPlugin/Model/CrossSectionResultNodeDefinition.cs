/*
 * Describes how to build a cross-section result node from stored results. For each concept map, it
 * resolves a results path, picks out a named data set, and finds its metadata set. It can narrow
 * the data to the rows for one x position. It returns a single CrossSectionResultNode, with child
 * nodes built from the child definitions, or nothing when no rows remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    public class CrossSectionResultNodeDefinition : TreeNodeDefinition
    {
        private readonly string _name;
        private readonly string _pathTemplate;
        private readonly string _dataSetName;
        private readonly string _metaDataSetName;
        private readonly double _xPositionInmm;

        private readonly bool _filterResults;
        /// <summary>
        /// Both flags default to true and change only through the second constructor.
        /// </summary>
        private readonly bool _hasResultTable = true;
        private readonly bool _hasResultPlot = true;

        public CrossSectionResultNodeDefinition(string name, string pathTemplate, string dataSetName, string metaDataSetName, double xPositionInmm, bool filterResults,
            params ITreeNodeDefinition[] children)
            : base(name, children)
        {
            _name = name;
            _pathTemplate = pathTemplate;
            _dataSetName = dataSetName;
            _metaDataSetName = metaDataSetName;
            _xPositionInmm = xPositionInmm;
            _filterResults = filterResults;
        }

        public CrossSectionResultNodeDefinition(string name, string pathTemplate, string dataSetName, string metaDataSetName, double xPositionInmm, bool filterResults, 
            bool hasResultTable, bool hasResultPlot, params ITreeNodeDefinition[] children)
            : base(name, hasResultTable, hasResultPlot, children)
        {
            _name = name;
            _pathTemplate = pathTemplate;
            _dataSetName = dataSetName;
            _metaDataSetName = metaDataSetName;
            _xPositionInmm = xPositionInmm;
            _filterResults = filterResults;
            _hasResultTable = hasResultTable;
            _hasResultPlot = hasResultPlot;
        }

        public override IEnumerable<ITreeNode> GetTreeNodes(IResults results, ConceptMap conceptMap)
        {
            // Each "{CrossSectionName}" placeholder in the template is replaced with the
            // cross-section name from the concept map before the data set is looked up by name.
            var path = _pathTemplate.Replace("{CrossSectionName}", conceptMap.CrossSectionName);
            IDataSet dataSetToDisplay = results[path][_dataSetName];
            
            // The metadata lookup receives the unsubstituted template, not the resolved path.
            IDataSet metaDataSet = GetMetaDataSet(results, _pathTemplate, _metaDataSetName);

            IDataSet resultDataSetToUse = dataSetToDisplay;

            // Filtering happens only when both sets implement IDataSetFilter and the metadata
            // supplies a column number. Otherwise the full data set is kept, for example when the
            // metadata set is not a filter and the column stays null.
            if (_filterResults)
            {
                int? columnNumberForXpos = null;
                if (metaDataSet is IDataSetFilter metadataFilter)
                {
                    columnNumberForXpos = metadataFilter.GetColumnNumberForXPosFromMetaData();
                }

                if (dataSetToDisplay is IDataSetFilter filter && columnNumberForXpos.HasValue)
                {
                    // The filter selects the rows that match _xPositionInmm, read from the column
                    // the metadata identified.
                    resultDataSetToUse = filter.GetDataSetForXPosition(_xPositionInmm, columnNumberForXpos.Value);
                }
            }

            // The filter may yield null; then no node is produced.
            if (resultDataSetToUse == null)
            {
                return Enumerable.Empty<ITreeNode>();
            }

            // An empty result also yields no node, and the child definitions are never evaluated
            // in that case.
            if (!resultDataSetToUse.Any())
            {
                return Enumerable.Empty<ITreeNode>();
            }

            // Child nodes are built with the same results and concept map, and their node lists
            // are flattened into one array.
            ITreeNode[] resultNode = {new CrossSectionResultNode(
                resultDataSetToUse, metaDataSet, _name, _hasResultTable, _hasResultPlot,
                ChildrenDefinitions.SelectMany(c => c.GetTreeNodes(results, conceptMap)).ToArray())
            };

            return resultNode;
        }
    }
}
