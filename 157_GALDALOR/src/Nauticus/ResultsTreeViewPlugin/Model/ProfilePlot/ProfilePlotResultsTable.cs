/*
 * Base for profile-plot result tables: it holds the data set and table metadata and links rows to
 * model objects through their Referencable, so a selection can be carried from the workspace to
 * table rows and back. Subclasses supply colour and profile plot data, while the status plot and
 * result type text have fixed defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public abstract class ProfilePlotResultsTable : IResultsTable
    {
        private readonly IDataSet _dataSet;
        private readonly ITableMetaData _tableMetaData;
        /// <summary>
        /// Built once from rows that carry a non-null Referencable; two rows with the same
        /// Referencable make ToDictionary throw in the constructor.
        /// </summary>
        private readonly Dictionary<IReferencable<Guid>, IRowWithReference> _rowsMap;

        protected ProfilePlotResultsTable(IDataSet dataSet, ITableMetaData tableMetaData)
        {
            _dataSet = dataSet;
            _tableMetaData = tableMetaData;
            _rowsMap = _dataSet.OfType<IRowWithReference>().Where(c => c.Referencable != null).ToDictionary(c => c.Referencable, c => c);
        }

        public IDataSet DataSet => _dataSet;

        public ITableMetaData MetaData => _tableMetaData;

        public virtual bool HasHiddenColumns => false;

        public IList<object> GetSelectedRows(IEnumerable<WorkspaceObject> selectedScantlings)
        {
            // Each selected object is looked up as a key; objects without a row add nothing, so
            // the list can be shorter than the selection.
            return selectedScantlings.SelectMany(c => _rowsMap.GetSomeValueOrNone(c)).OfType<object>().ToList();
        }

        public IEnumerable<IReferencable<Guid>> GetReferencables(IEnumerable<object> items)
        {
            // Items that are not IRowWithReference are skipped.
            return items.OfType<IRowWithReference>().Select(c => c.Referencable);
        }

        public abstract ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult);

        public abstract ProfilePlotDataChanged GetProfilePlotDataFor(IColumnMetaData column, bool usePercentColors);

        public virtual StatusPlotChanged GetStatusPlotData()
        {
            // Default status plot carrying no data; subclasses may override it.
            return new StatusPlotChanged(null);
        }

        public abstract IColumnMetaData GetDefaultColorPlotColumn();

        public string GetResultTypeString()
        {
            // Fixed text for every subclass, since the method is not virtual.
            return "not available";
        }
    }
}
