using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    /// <summary>
    /// One imported result table with its metadata, selection lookup and colour-plot data.
    /// </summary>
    public interface IImportResultsTable
    {
        IDataSet DataSet { get; }
        ITableMetaData MetaData { get; }
        bool HasHiddenColumns { get; }

        /// <summary>
        /// Get the results selected.
        /// </summary>
        /// <param name="selectedScantlings">The scantlings selected.</param>
        /// <returns>Results associated with the scantlings, if any.</returns>
        IList<dynamic> GetSelectedRows(IEnumerable<ScantlingsObjectBase> selectedScantlings);

        /// <summary>
        /// Get the results selected.
        /// </summary>
        /// <param name="selectedObjects">The objects selected.</param>
        /// <returns>Results associated with the objects, if any.</returns>
        IList<dynamic> GetSelectedRows(IEnumerable<IReferencable<Guid>> selectedObjects);

        /// <summary>
        /// A null allowedObjects means every row is included, following the mapper's filtering
        /// rule.
        /// </summary>
        ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult, List<dynamic> allowedObjects = null);
        ColorPlotDataChanged GetColorPlotToHideDataFor(IColumnMetaData column, bool isResult, List<dynamic> allowedObjects = null);

        /// <summary>
        /// Column plotted when the table is first shown.
        /// </summary>
        IColumnMetaData GetDefaultColorPlotColumn();
        IEnumerable<IReferencable<Guid>> GetReferencables(IEnumerable<dynamic> items);
        string GetResultTypeString();
    }
}
