/*
 * Describes a table of results that exposes its data set, column metadata and whether any columns
 * are hidden. It turns chosen columns into messages for the color, profile and status plots. It
 * also maps selected workspace objects to rows, and row items to Guid-keyed referencable objects.
 * A default color plot column is available when the caller has not picked one.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
  public interface IResultsTable
  {
    IDataSet DataSet { get; }

    GALDALOR.Nauticus.RuleInprocService.MetaData.ITableMetaData MetaData { get; }

    bool HasHiddenColumns { get; }

    IList<object> GetSelectedRows(IEnumerable<WorkspaceObject> selectedScantlings);

    ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult);

    ProfilePlotDataChanged GetProfilePlotDataFor(IColumnMetaData column, bool usePercentColors);

    IColumnMetaData GetDefaultColorPlotColumn();

    IEnumerable<IReferencable<Guid>> GetReferencables(IEnumerable<object> items);

    StatusPlotChanged GetStatusPlotData();

    string GetResultTypeString();
  }
}
