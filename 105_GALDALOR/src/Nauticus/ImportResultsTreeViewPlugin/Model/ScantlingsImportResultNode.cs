/*
 * Tree node that holds one imported data set with its metadata and opens it, with optional details
 * and objects-to-hide tables, in the plugin's results grid. The definitions create it only for a
 * non-empty set, which the constructors need because they read the first row's type. OpenCommand
 * runs OpenAction, which builds a ScantlingsImportResultTable for this node and asks DetailsNode
 * and ObjectsToHideNode, when they are nodes of this type, for their tables keyed by the right
 * column. GetTable builds the same kind of table for callers elsewhere.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Represents results of scantling import results
    /// </summary>
    public partial class ScantlingsImportResultNode : ImportTreeNode
    {
        private readonly ScantlingNodeDescriptor _descriptor;
        private readonly IDataSet _dataSet;
        private readonly IDataSet _metaDataSet;
        private readonly ConceptMap _conceptMap;
        private readonly string _panelScriptIdColumnName;
        // in case of node repesents grandchild with unique id PanelScriptID.ChildId we want to utilize same imported geometry meta data 
        // therefore in this case we need to keep track with both Id in order to get right MetaData 
        private readonly string _memberScriptIdColumnName;
        private readonly string _detailScriptIdColumnName;
        private readonly string _objectToHideScriptIdColumnName;
        /// <summary>
        /// Runtime type of the first row, taken once in the constructor; GetResultTypeName reports
        /// its name.
        /// </summary>
        private readonly Type _resultType;
        /// <summary>
        /// Created on first read of the ConceptProvider property, not in the constructor.
        /// </summary>
        private readonly Lazy<ConceptProvider> _conceptProvider;
        /// <summary>
        /// dataSet must hold at least one row, since First() is called on it and throws on an empty
        /// sequence.
        /// </summary>
        public ScantlingsImportResultNode(ScantlingNodeDescriptor descriptor, IDataSet dataSet, IDataSet metaDataSet, string name, ConceptMap conceptMap, string panelScriptIdColumnName, string memberScriptIdColumnName, string detailScriptIdColumnName, string objectToHideScriptIdColumnName, params IImportTreeNode[] children )
            : base(name, children)
        {
            _descriptor = descriptor;
            _dataSet = dataSet;
            _metaDataSet = metaDataSet;
            _conceptMap = conceptMap;
            _panelScriptIdColumnName = panelScriptIdColumnName;
            _memberScriptIdColumnName = memberScriptIdColumnName;
            _detailScriptIdColumnName = detailScriptIdColumnName;
            _objectToHideScriptIdColumnName = objectToHideScriptIdColumnName;
            OpenCommand = new DelegateCommand( OpenAction );
            
            _resultType = _dataSet.First().GetType();
            _conceptProvider = new Lazy<ConceptProvider>( () => new ConceptProvider( _conceptMap, _panelScriptIdColumnName, _memberScriptIdColumnName, _resultType ) );
        }
        /// <summary>
        /// Same as the first constructor, but passes hasResultTable and hasResultPlot on to the
        /// base node.
        /// </summary>
        public ScantlingsImportResultNode(ScantlingNodeDescriptor descriptor, IDataSet dataSet, IDataSet metaDataSet, string name, ConceptMap conceptMap, string panelScriptIdColumnName, string memberScriptIdColumnName, string detailScriptIdColumnName, string objectToHideScriptIdColumnName, bool hasResultTable, bool hasResultPlot, params IImportTreeNode[] children) 
            : base(name, hasResultTable, hasResultPlot, children)
        {
            _descriptor = descriptor;
            _dataSet = dataSet;
            _metaDataSet = metaDataSet;
            _conceptMap = conceptMap;
            _panelScriptIdColumnName = panelScriptIdColumnName;
            _memberScriptIdColumnName = memberScriptIdColumnName;
            _detailScriptIdColumnName = detailScriptIdColumnName;
            _objectToHideScriptIdColumnName = objectToHideScriptIdColumnName;
            OpenCommand = new DelegateCommand(OpenAction);

            _resultType = _dataSet.First().GetType();
            _conceptProvider = new Lazy<ConceptProvider>(() => new ConceptProvider(_conceptMap, _panelScriptIdColumnName, _memberScriptIdColumnName, _resultType));
        }

        /// <summary>
        /// Does nothing while the static GridViewModel is null; otherwise all tables are built
        /// fresh on each open.
        /// </summary>
        private void OpenAction()
        {
            if ( ImportResultsTreeViewPlugin.GridViewModel != null )
            {
                ScantlingsImportResultTable detailTable = null;
                if ( DetailsNode is ScantlingsImportResultNode )
                {
                    // The details table is keyed by this node's detail column, not the details
                    // node's own member column: for edge loop errors the Edges rows are matched on
                    // EdgeID.
                    detailTable = ( DetailsNode as ScantlingsImportResultNode ).GetTable( _detailScriptIdColumnName );
                }
                ScantlingsImportResultTable objectToHideTable = null;
                if ( ObjectsToHideNode is ScantlingsImportResultNode )
                {
                    // The objects-to-hide table, in contrast, is keyed by the column stored in
                    // that other node.
                    objectToHideTable = ( ObjectsToHideNode as ScantlingsImportResultNode )
                        .GetObjectsToHideTable((ObjectsToHideNode as ScantlingsImportResultNode)._objectToHideScriptIdColumnName);
                }
                // The main table uses this node's member column, so its rows follow the panel and
                // member ids.
                ImportResultsTreeViewPlugin.GridViewModel.OpenResultsTable(new ScantlingsImportResultTable(_dataSet, new TableMetaDataImport(_dataSet, _metaDataSet), _descriptor.ScantlingType, _conceptMap, _panelScriptIdColumnName, _memberScriptIdColumnName), objectToHideTable, detailTable);
            }
        }

        /// <summary>
        /// Default table, keyed by the member column given at construction.
        /// </summary>
        internal ScantlingsImportResultTable GetTable()
        {
            return GetTable(_memberScriptIdColumnName);
        }

        internal ScantlingsImportResultTable GetTable( string memberScriptIdColumnName )
        {
            return new ScantlingsImportResultTable(_dataSet, new TableMetaDataImport(_dataSet, _metaDataSet), _descriptor.ScantlingType, _conceptMap, _panelScriptIdColumnName, memberScriptIdColumnName);
        }

        /// <summary>
        /// The table of the objects to hide, keyed by the given column of the objects to hide.
        /// </summary>
        internal ScantlingsImportResultTable GetObjectsToHideTable( string objectToHideScriptIdColumnName )
        {
            // Builds the same table as GetTable with that column.
            return GetTable( objectToHideScriptIdColumnName );
        }

        public override ICommand OpenCommand { get; }

        public override ScantlingNodeDescriptor Descriptor
        {
            get { return _descriptor; }
        }

        private ConceptProvider ConceptProvider
        {
            get { return _conceptProvider.Value; }
        }

        /// <summary>
        /// The category is derived from the data set and its metadata on each call, not cached.
        /// </summary>
        public override TreeNodeCategory GetNodeCategory() => GenerateColumnsFromImportMetaData.GetNodeCategoryFromDataSet(_dataSet, _metaDataSet);
        public string GetResultTypeName() => _resultType.Name;
    }
}
