using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Algorithms;

/// <summary>
/// Maps one imported result table to per-concept values for colour-coding the 3D model; results
/// without a concept reference are always dropped.
/// </summary>
public class ImportResultToColorCodeMapper
{
    private readonly IEnumerable<object> _resultDataSet;
    private readonly Type _resultType;
    private readonly ITableMetaData _tableMetaData;
    private readonly ConceptProvider _conceptProvider;

    public ImportResultToColorCodeMapper(IEnumerable<object> resultDataSet, Type resultType, ITableMetaData tableMetaData, ConceptProvider conceptMapper)
    {
        _resultDataSet = resultDataSet;
        _tableMetaData = tableMetaData;
        _resultType = resultType;
        _conceptProvider = conceptMapper;
    }

    /// <summary>
    /// Convert import results to maps that can be used to color code the 3d model, utilizing the MetaDataColumn as a guide.
    /// If the columnheader is a comparison of results, it will try to detect this, and provide the correct result color code.
    /// </summary>
    /// <param name="metaDataColumn">The column that should be used to determine result value to color.</param>
    /// <param name="isResult"></param>
    /// <param name="elementColorCase"></param>
    /// <param name="allowedObjects">Allowed objects to present the data for.</param>
    /// <returns> Color code data (resultid, value), along with the type of plot that was made (ElementColorCase).</returns>
    public Dictionary<Guid, double> GetDoubleResultToColorCodeMap(IColumnMetaData metaDataColumn,
        bool isResult, List<dynamic> allowedObjects, out ElementColorCase elementColorCase)
    {
        elementColorCase = ElementColorCase.ElementColor;  //Default for when it is not string color coding.

        if (metaDataColumn == null)
            throw new ArgumentNullException(nameof(metaDataColumn));

        if (!metaDataColumn.IsColorPlottable)
            return null;  // Column is not color plottable

        if (metaDataColumn.PropertyType != typeof(double))
            return null;  // Column is not of the correct data type

        // A target column is used only for relative columns shown as results with a non-negative
        // TargetColumn index; otherwise the value itself is plotted as a relative percentage.
        var targetPropertyName = (metaDataColumn.ColumnType == ColumnTypeEnum.RelativeValue) && (metaDataColumn.TargetColumn >= 0) && isResult ?
            _tableMetaData.ColumnsMetaData.ElementAt(metaDataColumn.TargetColumn).PropertyName : null;

        // Set after the early returns, so a null map is always paired with ByValue.
        elementColorCase = (metaDataColumn.ColumnType == ColumnTypeEnum.RelativeValue) && isResult ? ElementColorCase.Utilization : ElementColorCase.SpecialResultColumn;

        return targetPropertyName == null ?
            GetRelativePlotData(metaDataColumn.PropertyName, allowedObjects) :
            GetTargetPlotData(metaDataColumn.PropertyName, targetPropertyName, metaDataColumn.CustomPlotFlags, allowedObjects);
    }

    /// <summary>
    /// Convert import results to maps that can be used to color code the 3d model, utilizing the MetaDataColumn as a guide.
    /// It also uses available logic to convert relative/target values to results.
    /// </summary>
    /// <param name="metaDataColumn">The column that should be used to determine result value to color.</param>
    /// <param name="allowedObjects"></param>
    /// <param name="elementColorCase"></param>
    /// <param name="legendEntries"></param>
    /// <returns> Color code data (resultid, value), along with the type of plot that was made (ElementColorCase).</returns>
    public Dictionary<Guid, double> GetStringResultToColorCodeMap(IColumnMetaData metaDataColumn,
        List<dynamic> allowedObjects, out ElementColorCase elementColorCase, out List<string> legendEntries)
    {
        elementColorCase = ElementColorCase.ElementColor;  //Default for when it is not string color coding.
        legendEntries = new List<string>();

        if (metaDataColumn == null)
            throw new ArgumentNullException(nameof(metaDataColumn));

        if (!metaDataColumn.IsColorPlottable)
            return null;  // Column is not color plottable

        if (metaDataColumn.PropertyType != typeof(string))
            return null;  // Column is not of the correct data type

        elementColorCase = ElementColorCase.SpecialResultColumn;
        // Relative string columns become a yes/no map (1 = starts with "Yes", 0 otherwise), with
        // legend order matching those values.
        if (metaDataColumn.ColumnType == ColumnTypeEnum.RelativeValue)
        {
            // Treat strings as if they represented the values Yes and No
            elementColorCase = ElementColorCase.SpecialResultColumnYesNo;
            legendEntries.Add("No");
            legendEntries.Add("Yes");
            return GetRootNoRootPlotData(metaDataColumn.PropertyName, allowedObjects);
        }

        // Materialised once because the list is read twice, first for the legend and then for the
        // map.
        var conceptResults = _resultDataSet.Select(c => new {Id = GetConceptReference(c), Result = c}).Where(c => c.Id != Guid.Empty).Where(c=> allowedObjects == null || allowedObjects.Contains(c.Result)).ToList();
        var valueGetter = PropertyGettersCache<string>.GetDelegate(_resultType, metaDataColumn.PropertyName);

        // Sorting fixes legend order, so the same set of strings always gets the same indices
        // regardless of row order.
        var uniqueValues = new SortedSet<string>();  // Uses a container that sorts the entries

        foreach (var entry in conceptResults)
        {
            var currentValue = valueGetter(entry.Result);
            if (currentValue != null)
                uniqueValues.Add(currentValue);
        }

        legendEntries = uniqueValues.ToList();

        try
        {
            var legendIndexById = new Dictionary<Guid, double>();
            foreach (var entry in conceptResults)
            {
                // A null value is never in the legend, so it maps to -1.
                var index = legendEntries.FindIndex(s => s == valueGetter(entry.Result));
                // Add throws on a second result with the same concept id; the catch then logs and
                // returns null for the whole column.
                legendIndexById.Add(entry.Id, index); // Uses the index of the list as a value
            }

            return legendIndexById;
        }
        catch (Exception e)
        {
            LogService.WarningMessage(Constants.LogServiceImportDiagnosticsCategory, e.Message);
            return null;
        }
    }

    /// <summary>
    /// Convert import results to maps that can be used to color code the 3d model, utilizing the MetaDataColumn as a guide.
    /// </summary>
    /// <param name="metaDataColumn">The column that should be used to determine result value to color.</param>
    /// <param name="allowedObjects">Allowed objects to present the data for.</param>
    /// <param name="elementColorCase"></param>
    /// <returns>Color code data (resultid, value).</returns>
    public Dictionary<Guid, double> GetIntResultToColorCodeMap(IColumnMetaData metaDataColumn, List<dynamic> allowedObjects, out ElementColorCase elementColorCase)
    {
        elementColorCase = ElementColorCase.ElementColor;  //default

        if (metaDataColumn == null)
            throw new ArgumentNullException(nameof(metaDataColumn));

        if (!metaDataColumn.IsColorPlottable)
            return null;  // Column is not color plottable

        if (metaDataColumn.PropertyType != typeof(int))
            return null;  // Column is not of the correct data type

        elementColorCase = ElementColorCase.SpecialResultColumn;

        var valueGetter = PropertyGettersCache<int>.GetDelegate(_resultType, metaDataColumn.PropertyName);

        try
        {
            // Transform the result list to a dictionary of conceptid with value
            return _resultDataSet.Select(result => new { Id = GetConceptReference(result), Result = result }) // Extracts the references from the results
                .Where(c => c.Id != Guid.Empty) // Removes items with no connection to the picturable (scene graph node)
                .Where(c => allowedObjects == null || allowedObjects.Contains(c.Result)) // Filters a values not in the tree structure.
                .Select(c=> new {c.Id, RelativeValue = valueGetter(c.Result)}) // Get the result value for these results
                .SelectMany(c => GetMaybePlotValue(c.Id, c.RelativeValue)) // Extract only the results that are to be plotted
                .ToDictionary(c => c.Key, c=>c.Value); // Make a dictionary used for plotting
        }
        catch (Exception e)
        {
            LogService.WarningMessage(Constants.LogServiceImportDiagnosticsCategory , e.Message);
            return null;
        }
    }


    /// <summary>
    /// Convert import results to maps that can be used to color code the 3d model, utilizing the MetaDataColumn as a guide.
    /// It also uses available logic to convert relative/target values to results.
    /// </summary>
    /// <param name="metaDataColumn">The column that should be used to determine result value to color.</param>
    /// <param name="allowedObjects"></param>
    /// <returns>Color code data (resultid, value).</returns>
    public Dictionary<Guid, double> GetResultToValueMap(IColumnMetaData metaDataColumn, List<dynamic> allowedObjects)
    {
        if (metaDataColumn == null)
            throw new ArgumentNullException(nameof(metaDataColumn));

        if (!metaDataColumn.IsColorPlottable)
            return null;  // Column is not color plottable

        // String columns count as value data only when relative; the yes/no reading is reused
        // here.
        if (metaDataColumn.PropertyType == typeof(string))
        {
            if (metaDataColumn.ColumnType != ColumnTypeEnum.RelativeValue)
                return null;  // Column is of the correct data type, but is plotted in another way

            // We have a string in which we will interpret as an "ok" value
            return GetRootNoRootPlotData(metaDataColumn.PropertyName, allowedObjects);
        }

        if (metaDataColumn.PropertyType != typeof(double))
            return null;  // Column is not of the correct data type

        // Unlike the double colour map, no isResult check applies here, so any relative column
        // with a target gets raw values.
        var targetPropertyName = (metaDataColumn.ColumnType == ColumnTypeEnum.RelativeValue) &&
                                 (metaDataColumn.TargetColumn >= 0)
            ? _tableMetaData.ColumnsMetaData.ElementAt(metaDataColumn.TargetColumn).PropertyName
            : null;

        return targetPropertyName == null
            ? GetRelativePlotData(metaDataColumn.PropertyName, allowedObjects)
            : GetValuePlotData(metaDataColumn.PropertyName, targetPropertyName, metaDataColumn.CustomPlotFlags, allowedObjects);
    }

    /// <summary>
    /// Plots each value as a percentage of its target, e.g. value 50 and target 200 give 400 by
    /// default, or 25 with Inverted.
    /// </summary>
    private Dictionary<Guid, double> GetTargetPlotData(string propertyName, string targetPropertyName, PlotFlags customPlotFlags, List<dynamic> allowedObjects)
    {
        var valueGetter = PropertyGettersCache<double>.GetDelegate(_resultType, propertyName);
        var targetGetter = PropertyGettersCache<double>.GetDelegate(_resultType, targetPropertyName);

        var listToPlot = _resultDataSet.Select(result => new { Id = GetConceptReference(result), Result = result })// Extracts the references from the results
            .Where(c => c.Id != Guid.Empty) // Removes items with no connection to the picturable (scene graph node)
            .Where(c => allowedObjects == null || allowedObjects.Contains(c.Result)) // Filters a values not in the tree structure.
            .Select(c => new TargetData(c.Id, valueGetter(c.Result), targetGetter(c.Result)));// Get the result value for these results

        // Abs is applied only to the target, never to the value.
        if (customPlotFlags.HasFlag(PlotFlags.Abs))
            listToPlot = listToPlot.Select(c => new TargetData(c.Id, c.Value, Math.Abs(c.TargetValue)));

        // Only the dictionary build is guarded; a getter failing here surfaces inside it because
        // the query is lazy.
        try
        {
            return listToPlot.SelectMany(c => GetMaybePlotValue(c, customPlotFlags)) // Extract only the results that are to be plotted
                        .ToDictionary(c => c.Key, c => c.Value); // Make a dictionary used for plotting
        }
        catch (Exception e)
        {
            LogService.WarningMessage(Constants.LogServiceImportDiagnosticsCategory, e.Message);
            return null;
        }
    }

    /// <summary>
    /// Same filtering as GetTargetPlotData, but returns the raw value and ignores the target apart
    /// from computing it.
    /// </summary>
    private Dictionary<Guid, double> GetValuePlotData(string propertyName, string targetPropertyName, PlotFlags customPlotFlags, List<dynamic> allowedObjects)
    {
        var valueGetter = PropertyGettersCache<double>.GetDelegate(_resultType, propertyName);
        var targetGetter = PropertyGettersCache<double>.GetDelegate(_resultType, targetPropertyName);

        var listToPlot = _resultDataSet.Select(result => new { Id = GetConceptReference(result), Result = result })// Extracts the references from the results
            .Where(c => c.Id != Guid.Empty) // Removes items with no connection to the picturable (scene graph node)
            .Where(c => allowedObjects == null || allowedObjects.Contains(c.Result)) // Filters a values not in the tree structure.
            .Select(c => new TargetData(c.Id, valueGetter(c.Result), targetGetter(c.Result)));// Get the result value for these results

        if (customPlotFlags.HasFlag(PlotFlags.Abs))
            listToPlot = listToPlot.Select(c => new TargetData(c.Id, c.Value, Math.Abs(c.TargetValue)));
        
        try
        {
            return listToPlot.SelectMany(GetTooltipValue) // Extract only the results that are to be plotted
                .ToDictionary(c => c.Key, c => c.Value); // Make a dictionary used for plotting
        }
        catch (Exception e)
        {
            LogService.WarningMessage(Constants.LogServiceImportDiagnosticsCategory, e.Message);
            return null;
        }
    }

    private Dictionary<Guid, double> GetRelativePlotData(string propertyName, List<dynamic> allowedObjects)
    {
        var relativeValueGetter = PropertyGettersCache<double>.GetDelegate(_resultType, propertyName);

        try
        {
            // Transform the result list to a dictionary of conceptid with value
            return _resultDataSet.Select(result => new { Id = GetConceptReference(result), Result = result }) // Extracts the references from the results
                .Where(c => c.Id != Guid.Empty) // Removes items with no connection to the picturable (scene graph node)
                .Where(c => allowedObjects == null || allowedObjects.Contains(c.Result)) // Filters a values not in the tree structure.
                .Select(c => new { c.Id, RelativeValue = relativeValueGetter(c.Result) }) // Get the result value for these results
                .SelectMany(c => GetMaybePlotValue(c.Id, c.RelativeValue)) // Extract only the results that are to be plotted
                .ToDictionary(c => c.Key, c => c.Value); // Make a dictionary used for plotting
        }
        catch (Exception e)
        {
            LogService.WarningMessage(Constants.LogServiceImportDiagnosticsCategory, e.Message);
            return null;
        }
    }

    private struct TargetData(Guid id, double value, double targetValue)
    {
        public Guid Id { get; } = id;
        public double Value { get; } = value;
        public double TargetValue { get; } = targetValue;
    }

    /// <summary>
    /// Division by zero gives infinity or NaN, which GetMaybePlotValue clamps or drops; e.g. 0/0
    /// drops the element.
    /// </summary>
    private static KeyValuePair<Guid, double>[] GetMaybePlotValue(TargetData data, PlotFlags customPlotFlags)
    {
        var relativeValue = (customPlotFlags.HasFlag(PlotFlags.Inverted) ? data.Value / data.TargetValue : data.TargetValue / data.Value) * 100.0d;
        return GetMaybePlotValue(data.Id, relativeValue);
    }

    private static KeyValuePair<Guid, double>[] GetMaybePlotValue(Guid id, double relativeValue)
    {
        // Infinities are clamped to the double range so they still colour at the extreme.
        if (double.IsPositiveInfinity(relativeValue))
            return [new KeyValuePair<Guid, double>(id, double.MaxValue)];
        if (double.IsNegativeInfinity(relativeValue))
            return [new KeyValuePair<Guid, double>(id, double.MinValue)];
        if (double.IsNaN(relativeValue))
            return []; // No color information, so it will be left out

        return [new KeyValuePair<Guid, double>(id, Convert.ToDouble(relativeValue))];
    }

    private static KeyValuePair<Guid, double>[] GetTooltipValue(TargetData data)
    {
        return [new KeyValuePair<Guid, double>(data.Id, data.Value)];
    }

    private Dictionary<Guid, double> GetRootNoRootPlotData(string propertyName, List<dynamic> allowedObjects)
    {
        return GetRootNoRootPlotData(propertyName, allowedObjects, _conceptProvider, _resultType, _resultDataSet);
    }

    /// <summary>
    /// Several results can share one concept; taking the minimum makes any "No" win over "Yes" for
    /// that element.
    /// </summary>
    public static Dictionary<Guid, double> GetRootNoRootPlotData(string propertyName, List<dynamic> allowedObjects, ConceptProvider conceptProvider, Type resultType, IEnumerable<object> resultDataSet)
    {
        var valueGetter = PropertyGettersCache<string>.GetDelegate(resultType, propertyName);

        try
        {
            return resultDataSet.Select(c => new { Id = GetConceptReference(c, conceptProvider), Result = c })
            .Where(c => c.Id != Guid.Empty && valueGetter(c.Result) != null)
            .Where(c => allowedObjects == null || allowedObjects.Contains(c.Result))
            .Select(c => new KeyValuePair<Guid, double>(c.Id, valueGetter(c.Result).StartsWith("Yes") ? 1 : 0)) // Convert to double values
            .GroupBy(c => c.Key, c=> c.Value) //Make sure that no conceptid exists more than once, uses "minimum" to evaluate data (0= it is an issue 1 = it is ok)
            .ToDictionary(c => c.Key, c=> c.Min());
        }
        catch (Exception e)
        {
            LogService.WarningMessage(Constants.LogServiceImportDiagnosticsCategory, e.Message);
            return null;
        }
    }

    private Guid GetConceptReference(object result)
    {
       return GetConceptReference(result, _conceptProvider);
    }

    private static Guid GetConceptReference(object result, ConceptProvider conceptProvider)
    {
        // Results with no referencable concept yield Guid.Empty, which callers use as the skip
        // marker.
        return conceptProvider.GetConcept<IReferencable<Guid>>(result)?.GetReference() ?? Guid.Empty;
    }
}
