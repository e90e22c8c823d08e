/*
 * Adapts a cross-section data set and its table metadata to the results grid's table interface.
 * Only the data set, the metadata and the status plot carry real content. The status plot is
 * computed by StatusPlotBuilder from the same pair. Selection, references, color and profile plots
 * return empty lists or null, so this table offers no interaction with workspace objects.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.StatusPlot;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    public class CrossSectionResultTable : IResultsTable
    {
        private readonly IDataSet _dataSet;
        private readonly ITableMetaData _tableMetaData;

        public CrossSectionResultTable(IDataSet dataSet, ITableMetaData tableMetaData)
        {
            _dataSet = dataSet;
            _tableMetaData = tableMetaData;
        }

        public IDataSet DataSet => _dataSet;

        public ITableMetaData MetaData => _tableMetaData;

        /// <summary>
        /// This returns true regardless of the metadata.
        /// </summary>
        public bool HasHiddenColumns => true;

        /// <summary>
        /// A new empty list is returned whatever is selected, so no rows are ever highlighted from
        /// a workspace selection.
        /// </summary>
        public IList<object> GetSelectedRows(IEnumerable<WorkspaceObject> selectedScantlings)
        {
            return new List<object>();
        }

        /// <summary>
        /// Null here and in the two plot methods below means no default column and no color or
        /// profile plot data.
        /// </summary>
        public IColumnMetaData GetDefaultColorPlotColumn()
        {
            return null;
        }

        public ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult)
        {
            return null;
        }

        public ProfilePlotDataChanged GetProfilePlotDataFor(IColumnMetaData column, bool usePercentColors)
        {
            return null;
        }

        public IEnumerable<IReferencable<Guid>> GetReferencables(IEnumerable<object> items)
        {
            return new List<IReferencable<Guid>>();
        }

        /// <summary>
        /// The status plot is rebuilt from the data set and metadata on every call.
        /// </summary>
        public StatusPlotChanged GetStatusPlotData()
        {
            return StatusPlotBuilder.GetStatusPlot(_dataSet, _tableMetaData);
        }

        public string GetResultTypeString()
        {
            // A fixed text is returned instead of a result type.
            return "not available";
        }
    }
}
