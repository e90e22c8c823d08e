/*
 * Defines a tree node whose data table opens together with a details table, built from a stored
 * import table when GetTreeNodes runs. It locates the table by path template plus cross-section
 * name, pairs it with the metadata set, resolves its child, details and objects-to-hide
 * definitions into nodes for the same results, and hands them all to one
 * ScantlingsImportResultNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public class ScantlingImportResultSplitNodeDefinition : ImportTreeNodeDefinition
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
        /// The column names pass unchanged to the node: panel and scantling columns key its rows,
        /// and the detail column keys the DetailsNode table when it is opened.
        /// </summary>
        public ScantlingImportResultSplitNodeDefinition(ScantlingNodeDescriptor descriptor, string name, string pathTemplate, string dataSetName, string metaDataSetName, string panelScriptIdColumnName, string scantlingScriptIdColumnName, string detailScriptIdColumnName, string objectToHideScriptIdColumnName, bool filterResults, params IImportTreeNodeDefinition[] childrenDefinitions)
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
        /// Post set modification of meta data to be used in representation. 
        /// </summary>
        public Predicate<IDataSet> MetadataModifier { get; set; }
        /// <summary>
        /// Yields exactly one node when the data set is present and has rows, otherwise an empty
        /// sequence, so a parent's SelectMany simply drops it.
        /// </summary>
        public override IEnumerable<IImportTreeNode> GetTreeNodes( IResults results, ConceptMap conceptMap )
        {
            // The path is plain concatenation, e.g. template "/Import/" and cross-section "Mid"
            // give "/Import/Mid"; the metadata is looked up with the template alone.
            var cs = _pathTemplate + conceptMap.CrossSectionName;
            var importResults = results[cs][_dataSetName];
            var metaData = GetMetaDataSet( results, _pathTemplate, _metaDataSetName );
            if ( MetadataModifier != null )
            {
                // MetadataModifier runs on a clone, not on the set GetMetaDataSet returned; its
                // bool result is ignored.
                metaData = ( metaData as ICloneable ).Clone() as IDataSet;
                MetadataModifier( metaData );
            }
            // Shallow-copy saved data-table. No recalculations whatsoever
            if ( importResults != null && importResults.Any() )
            {
                var n = new ScantlingsImportResultNode(_descriptor, importResults, metaData, _name, conceptMap, _panelScriptIdColumnName, _scantlingScriptIdColumnName, _detailScriptIdColumnName, _objectToHideScriptIdColumnName, ChildrenDefinitions.SelectMany(c => c.GetTreeNodes(results, conceptMap)).ToArray());
                if (ObjectsToHideNode is IImportTreeNodeDefinition )
                {
                    // Objects-to-hide and details definitions are resolved to the first node they
                    // yield, or null when they yield none.
                    n.ObjectsToHideNode = (ObjectsToHideNode as IImportTreeNodeDefinition).GetTreeNodes(results, conceptMap).FirstOrDefault();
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
