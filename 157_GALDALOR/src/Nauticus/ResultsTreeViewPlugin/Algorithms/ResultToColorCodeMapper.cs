using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Algorithms
{
    /// <summary>
    /// A class used to map calculation result data into a dictionary mapping the result
    /// to a color code such that the result may be plotted
    /// </summary>
    public class ResultToColorCodeMapper
    {
        private readonly IEnumerable<object> _resultDataSet;
        private readonly Type _resultType;
        private readonly ITableMetaData _tableMetaData;
        private readonly ConceptProvider _conceptProvider;


        /// <summary>
        /// Creates a new ResultToColorCodeMapper that maps from the <paramref name="resultDataSet"/> using
        /// the metadata provided in <paramref name="tableMetaData"/>.
        /// </summary>
        /// <param name="resultDataSet">The result items to use for mapping.</param>
        /// <param name="resultType">The result type of the result items.</param>
        /// <param name="tableMetaData">Metadata describing the result items.</param>
        /// <param name="conceptMapper">Concept provider.</param>
        public ResultToColorCodeMapper(IEnumerable<object> resultDataSet, Type resultType, ITableMetaData tableMetaData,
            ConceptProvider conceptMapper)
        {
            _resultDataSet = resultDataSet;
            _tableMetaData = tableMetaData;
            _resultType = resultType;
            _conceptProvider = conceptMapper;
        }

        /// <summary>
        /// Gets a dictionary with result (mapped by concept) to double color code by using the provided metadata
        /// The results displayed this way are either target and utilization ratio, or relative results based on
        /// <see cref="IColumnMetaData.PropertyName"/>
        /// </summary>
        /// <param name="metaDataColumn">The metadata column used.</param>
        /// <param name="isResult">The result item.</param>
        /// <param name="elementColorCase">Color case.</param>
        /// <returns>A dictionary with mapping and a bool signifying if it is target or based on result</returns>
        public Dictionary<Guid, double> GetDoubleResultToColorCodeMap(IColumnMetaData metaDataColumn, bool isResult, out ElementColorCase elementColorCase)
        {
            elementColorCase = ElementColorCase.None;
            if (metaDataColumn == null)
            {
                throw new ArgumentNullException("metaDataColumn");
            }

            if (!metaDataColumn.IsColorPlottable)
            {
                return null;
            }

            if (metaDataColumn.PropertyType != typeof(double))
            {
                return null;
            }

            // A negative TargetColumn means the column has no target. ElementAt assumes a
            // non-negative index lies within ColumnsMetaData.
            var targetPropertyName = ((metaDataColumn.ColumnType == ColumnTypeEnum.RelativeValue) &&
                (metaDataColumn.TargetColumn >= 0) && isResult)
                ? _tableMetaData.ColumnsMetaData.ElementAt(metaDataColumn.TargetColumn).PropertyName
                : null;

            // The Target case is used only when a rule-check column is plotted as a result;
            // otherwise values are shown on an ordinal scale, even when no target column exists.
            elementColorCase = ((metaDataColumn.ColumnType == ColumnTypeEnum.RelativeValue) && isResult) ?
                                    ElementColorCase.Utilization : ElementColorCase.SpecialResultColumn;
            // Without a target column the raw property value is plotted; with one, the ratio to
            // the target is plotted.
            return targetPropertyName == null ? 
                GetRelativePlotData(metaDataColumn.PropertyName) : 
                GetTargetPlotData(metaDataColumn.PropertyName, targetPropertyName, metaDataColumn.CustomPlotFlags);
        }

        /// <summary>
        /// Gets a dictionary with result (mapped by concept) to string color code by using the provided metadata
        /// The results displayed this way are Yes or No, OR an ordinal scale. For Yes or No, ForceRuleCheck needs
        /// to be used, the collection displayed contains max/min to  determine the rule check and max/min for each
        /// result group. ie max/min for ElementResult of type X and max/min for BeamResult of type Y, 
        /// where X|Y - StringProperty value
        /// </summary>
        /// <param name="metaDataColumn">The metadata column used.</param>
        /// <param name="elementColorCase">Color case.</param>
        /// <param name="legendEntries">Legend entries.</param>
        /// <returns>A dictionary with mapping and a List with rule check ( Yes/No Or regular scale)</returns>
        public Dictionary<Guid, double> GetStringResultToColorCodeMap(IColumnMetaData metaDataColumn, out ElementColorCase elementColorCase, out List<string> legendEntries)
        {
            elementColorCase = ElementColorCase.None;
            legendEntries = new List<string>();
            if (metaDataColumn == null)
            {
                throw new ArgumentNullException("metaDataColumn");
            }

            if (!metaDataColumn.IsColorPlottable)
            {
                return null;
            }

            if (metaDataColumn.PropertyType != typeof(string))
            {
                return null;
            }
            elementColorCase = ElementColorCase.SpecialResultColumn;
            if (metaDataColumn.ColumnType == ColumnTypeEnum.RelativeValue)
            {
                // Rule-check strings are reduced to two colours: 0 is "not OK" and 1 is "OK",
                // matching the legend order below.
                elementColorCase = ElementColorCase.SpecialResultColumnYesNo;
                legendEntries.Add("not OK");
                legendEntries.Add("OK");
                return GetYesNoPlotData(metaDataColumn.PropertyName);

            }

            // Results with no referencable concept get Guid.Empty and are dropped, since they
            // cannot be located on the model.
            var resultList = _resultDataSet.Select(
                result => new { Id = _conceptProvider.GetConcept<IReferencable<Guid>>(result)?.GetReference() ?? Guid.Empty, Result = result })
                .Where(c => c.Id != Guid.Empty).ToList();
            Func<object, string> valueGetter = PropertyGettersCache<string>.GetDelegate(_resultType, metaDataColumn.PropertyName);
            // A SortedSet gives unique, alphabetically ordered legend entries, so the colour index
            // is stable between runs.
            var propertyValue = new SortedSet<string>();
            foreach (var entry in resultList)
            {
                var value = valueGetter(entry.Result);
                if (!String.IsNullOrWhiteSpace(value))
                {
                    propertyValue.Add(value);
                }
            }

            legendEntries = propertyValue.ToList();
            try
            {
                var retVal = new Dictionary<Guid, double>();
                foreach (var entry in resultList)
                {
                    // The colour code is the value's index in the legend. Blank values are not in
                    // the legend and get -1.
                    var stringValue = legendEntries.FindIndex(s => s == valueGetter(entry.Result));
                    // Add throws on a duplicate concept id; the catch below then logs a warning
                    // and the whole map is null.
                    retVal.Add(entry.Id, stringValue);
                }
                return retVal;
            }
            catch (Exception ex)
            {
                LogService.WarningMessage("Result colour plot", ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Gets a dictionary with result (mapped by concept) to int color code by using the provided metadata
        /// The results displayed this way are relative results based on <see cref="IColumnMetaData.PropertyName"/>
        /// </summary>
        /// <param name="metaDataColumn">The metadata column used.</param>
        /// <param name="elementColorCase">Color case.</param>
        /// <returns>A dictionary with mapping.</returns>
        public Dictionary<Guid, double> GetIntResultToColorCodeMap(IColumnMetaData metaDataColumn, out ElementColorCase elementColorCase)
        {
            elementColorCase = ElementColorCase.None;
            if (metaDataColumn == null)
            {
                throw new ArgumentNullException("metaDataColumn");
            }

            if (!metaDataColumn.IsColorPlottable)
            {
                return null;
            }

            if (metaDataColumn.PropertyType != typeof(int))
            {
                return null;
            }

            elementColorCase = ElementColorCase.SpecialResultColumn;
            Func<object, int> valueGetter = PropertyGettersCache<int>.GetDelegate(_resultType, metaDataColumn.PropertyName);
            try
            {
                return _resultDataSet.Select(
                    result => new { Id = GetConceptReference(result), Result = result })
                    .Where(c => c.Id != Guid.Empty)
                    .Select(c => new { Id = c.Id, RelativeValue = valueGetter(c.Result) })
                    .SelectMany(c => GetMaybePlotValue(c.Id, c.RelativeValue))
                    .ToDictionary(c => c.Key, c => c.Value);
            }
            catch (Exception ex)
            {
                LogService.WarningMessage("Result colour plot", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Get the result (mapped by concept) based on the property specified in <paramref name="metaDataColumn"/>
        /// The results displayed this way are relative results based on <see cref="IColumnMetaData.PropertyName"/>
        /// </summary>
        /// <param name="metaDataColumn">The metadata column used.</param>
        /// <returns>A dictionary result</returns>
        public Dictionary<Guid, double> GetResultToValueMap(IColumnMetaData metaDataColumn)
        {

            if (metaDataColumn == null)
            {
                throw new ArgumentNullException("metaDataColumn");
            }

            if (!metaDataColumn.IsColorPlottable)
            {
                return null;
            }

            if (metaDataColumn.PropertyType == typeof(string))
            {
                if (metaDataColumn.ColumnType != ColumnTypeEnum.RelativeValue)
                {
                    return null;
                }

                // A string column only yields values when it is a rule check, using the same 0/1
                // mapping as the colour plot.
                return GetYesNoPlotData(metaDataColumn.PropertyName);
            }
            if (metaDataColumn.PropertyType != typeof(double))
            {
                return null;
            }

            var targetPropertyName = ((metaDataColumn.ColumnType == ColumnTypeEnum.RelativeValue) &&
                                      (metaDataColumn.TargetColumn >= 0))
                ? _tableMetaData.ColumnsMetaData.ElementAt(metaDataColumn.TargetColumn).PropertyName
                : null;

            // Unlike the colour map, a target column here gives the raw value for tooltips, not
            // the ratio.
            return targetPropertyName == null ?
                GetRelativePlotData(metaDataColumn.PropertyName) :
                GetValuePlotData(metaDataColumn.PropertyName, targetPropertyName, metaDataColumn.CustomPlotFlags);
        }

        private struct TargetData
        {
            public Guid Id { get; }
            public double Value { get; }
            public double TargetValue { get; }
            public TargetData(Guid id, double value, double targetValue)
            {
                Id = id;
                Value = value;
                TargetValue = targetValue;
            }
        }

        private Dictionary<Guid, double> GetTargetPlotData(string propertyName, string targetPropertyName, PlotFlags customPlotFlags)
        {
            var valueGetter = PropertyGettersCache<double>.GetDelegate(_resultType, propertyName);
            var targetGetter = PropertyGettersCache<double>.GetDelegate(_resultType, targetPropertyName);

            var values = _resultDataSet.Select(
                result => new { Id = GetConceptReference(result), Result = result })
                .Where(c => c.Id != Guid.Empty)
                .Select(c => new TargetData(c.Id, valueGetter(c.Result), targetGetter(c.Result)));

            // Abs removes the sign of the target before the ratio is formed, so a
            // negative limit still gives a positive percentage.
            if (customPlotFlags.HasFlag(PlotFlags.Abs))
            {
                values = values.Select(c => new TargetData(c.Id, c.Value, Math.Abs(c.TargetValue)));
            }
            try
            {
                return values
                    .SelectMany(c => GetMaybePlotValue(c, customPlotFlags))
                    .ToDictionary(c => c.Key, c => c.Value);
            }
            catch (Exception ex)
            {
                LogService.WarningMessage("Result colour plot", ex.Message);
                return null;
            }
        }

        private Dictionary<Guid, double> GetValuePlotData(string propertyName, string targetPropertyName, PlotFlags customPlotFlags)
        {
            var valueGetter = PropertyGettersCache<double>.GetDelegate(_resultType, propertyName);
            var targetGetter = PropertyGettersCache<double>.GetDelegate(_resultType, targetPropertyName);

            var values = _resultDataSet.Select(
                result => new { Id = GetConceptReference(result), Result = result })
                .Where(c => c.Id != Guid.Empty)
                .Select(c => new TargetData(c.Id, valueGetter(c.Result), targetGetter(c.Result)));

            if (customPlotFlags.HasFlag(PlotFlags.Abs))
            {
                values = values.Select(c => new TargetData(c.Id, c.Value, Math.Abs(c.TargetValue)));
            }
            try
            {
                return values
                    .SelectMany(GetTooltipValue)
                    .ToDictionary(c => c.Key, c => c.Value);
            }
            catch (Exception ex)
            {
                LogService.WarningMessage("Result colour plot", ex.Message);
                return null;
            }
        }

        private Dictionary<Guid, double> GetRelativePlotData(string propertyName)
        {
            var relativeValueGetter = PropertyGettersCache<double>.GetDelegate(_resultType, propertyName);
            try
            {
                return _resultDataSet.Select(
                    result => new { Id = GetConceptReference(result), Result = result })
                    .Where(c => c.Id != Guid.Empty)
                    .Select(c => new { Id = c.Id, RelativeValue = relativeValueGetter(c.Result) })
                    .SelectMany(c => GetMaybePlotValue(c.Id, c.RelativeValue))
                    .ToDictionary(c => c.Key, c => c.Value);
            }
            catch (Exception ex)
            {
                LogService.WarningMessage("Result colour plot", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Plots the ratio between target and result in percent; AbsoluteRatio plots result over target instead.
        /// </summary>
        /// <param name="data">Result data</param>
        /// <param name="customPlotFlags">The custom flags where auto target and in both is implied can be overridden by AbsoluteTarget, AbsoluteRatio</param>
        /// <returns>Relevant KeyValuePair</returns>
        private static KeyValuePair<Guid, double>[] GetMaybePlotValue(TargetData data, PlotFlags customPlotFlags)
        {
            

            // By default this is target over value in percent. Example: target 200, value 160
            // gives 125; with AbsoluteRatio it gives 80. A zero denominator yields infinity or
            // NaN, which is handled next.
            var value = (customPlotFlags.HasFlag(PlotFlags.AbsoluteRatio) ? 
                (data.Value / data.TargetValue) : (data.TargetValue / data.Value)) * 100;

            return GetMaybePlotValue(data.Id, value);
        }

        private static KeyValuePair<Guid, double>[] GetMaybePlotValue(Guid id, double relativeValue)
        {
            // Infinities are clamped to the largest finite doubles so the colour scale still gets
            // finite numbers.
            if (double.IsPositiveInfinity(relativeValue))
            {
                return new[] { new KeyValuePair<Guid, double>(id, double.MaxValue) };
            }
            if (double.IsNegativeInfinity(relativeValue))
            {
                return new[] { new KeyValuePair<Guid, double>(id, double.MinValue) };
            }
            if (double.IsNaN(relativeValue))
            {
                // NaN, for example 0/0, produces no entry, so that element is left uncoloured.
                return new KeyValuePair<Guid, double>[0];
            }
            return new[] { new KeyValuePair<Guid, double>(id, Convert.ToDouble(relativeValue)) };
        }

        /// <summary>
        /// Yields the raw value with no ratio and no check for infinity or NaN.
        /// </summary>
        private static KeyValuePair<Guid, double>[] GetTooltipValue(TargetData data)
        {
            return new[] { new KeyValuePair<Guid, double>(data.Id, data.Value) };
        }
       
        private Dictionary<Guid, double> GetYesNoPlotData(string propertyName)
        {
            return GetYesNoPlotData(propertyName, _conceptProvider, _resultType, _resultDataSet);
        }


        public static Dictionary<Guid, double> GetYesNoPlotData(string propertyName, ConceptProvider conceptProvider, Type resultType, IEnumerable<object> resultDataSet)
        {
            var valueGetter = PropertyGettersCache<string>.GetDelegate(resultType, propertyName);
            try
            {
                // Null strings are skipped. Any value starting with "Yes" counts as 1, anything
                // else as 0.
                return resultDataSet.Select(c => new { Id = GetConceptReference(c, conceptProvider), Result = c })
                    .Where(c => c.Id != Guid.Empty && valueGetter(c.Result) != null)
                    .Select(c => new KeyValuePair<Guid, double>(c.Id, valueGetter(c.Result).StartsWith("Yes") ? 1 : 0))
                    .GroupBy(c => c.Key, c => c.Value)
                    .ToDictionary(c => c.Key, c => c.Min());
            }
            catch (Exception ex)
            {
                LogService.WarningMessage("Result colour plot", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Merges one yes/no map into another so that a 0 (not OK) always overrides an existing 1,
        /// and a 1 never overrides an existing 0.
        /// </summary>
        public static void AddToYesNoDictionary(Dictionary<Guid, double> all, Dictionary<Guid, double> add)
        {
            foreach (var entry in add)
            {
                if (all.ContainsKey(entry.Key))
                {
                    // The tolerance is a floating-point test for 0. Only the values 0 and 1 are
                    // expected here.
                    if (Math.Abs(entry.Value) < 0.00001)
                    {
                        all[entry.Key] = entry.Value;
                    }
                }
                else
                {
                    all[entry.Key] = entry.Value;
                }
            }
        }

        private Guid GetConceptReference(object result)
        {
            return GetConceptReference(result, _conceptProvider);
        }

        private static Guid GetConceptReference(object result, ConceptProvider conceptProvider)
        {
            return conceptProvider.GetConcept<IReferencable<Guid>>(result)?.GetReference() ?? Guid.Empty;
        }
    }
}
