/*
 * Wraps a geometry data set and its table metadata as a result table for the import grid. Apart
 * from exposing the two and reporting hidden columns, it offers no row selection, referencable
 * mapping or color plotting. Those members return empty collections or null, and callers must
 * handle the nulls.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using GALDALOR.Commons.ModelCore;

using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public class GeometryImportResultTable : IImportResultsTable
    {
        private readonly IDataSet _dataSet;
        private readonly ITableMetaData _tableMetaData;

        public GeometryImportResultTable(IDataSet dataSet, ITableMetaData tableMetaData)
        {
            _dataSet = dataSet;
            _tableMetaData = tableMetaData;
        }
        public IDataSet DataSet => _dataSet;
        public ITableMetaData MetaData => _tableMetaData;
        /// <summary>
        /// Always true, so the grid treats geometry tables as having columns it may hide.
        /// </summary>
        public bool HasHiddenColumns => true;
        public IList<object> GetSelectedRows(IEnumerable<ScantlingsObjectBase> selectedScantlings)
        {
            // Selected scantlings never map to rows here, so selection in the model does not
            // highlight anything in this table.
            return new List<object>();
        }
        public IColumnMetaData GetDefaultColorPlotColumn()
        {
            // Returning null means there is no default column to color plot.
            return null;
        }

        public ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult,
            List<object> allowedObjects = null)
        {
            // Null here and in the next method means no color plot data can be produced from a
            // geometry table.
            return null;
        }
        public ColorPlotDataChanged GetColorPlotToHideDataFor(IColumnMetaData column, bool isResult,
            List<object> allowedObjects = null)
        {
            return null;
        }
        public IEnumerable<IReferencable<Guid>> GetReferencables(IEnumerable<object> items)
        {
            // An empty array means grid rows never map back to model objects.
            return new IReferencable<Guid>[0];
        }

        public IList<object> GetSelectedRows(IEnumerable<IReferencable<Guid>> selectedObjects)
        {
            return new List<object>();
        }
        public string GetResultTypeString()
        {
            // A fixed label, since no result type is derived for geometry data.
            return "not available";
        }
    }
}
