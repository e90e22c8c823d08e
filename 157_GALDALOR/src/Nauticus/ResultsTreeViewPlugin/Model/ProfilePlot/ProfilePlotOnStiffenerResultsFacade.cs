/*
 * Builds stiffener profile-plot tables from a stored result data set. Results are fetched from a
 * path whose {CrossSectionName} placeholder is filled from the concept map, then read through
 * property getters by the configured key, filter, id and value property names. GetCompoundKeys
 * lists the key combinations present in the data. GetResultsTable takes a key prefix plus column
 * key combinations, keeps for each stiffener the value of largest magnitude per column, and joins
 * these cells into one row per stiffener. The result type is taken from the first stored result at
 * construction, so an empty data set leaves _resultType and _keyGetter null, and GetCompoundKeys
 * then returns no keys.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnStiffenerResultsFacade : IProfilePlotOnStiffenerResultsFacade
    {
        private readonly IResults _results;
        private readonly string _resultsPath;
        private readonly string _dataSetName;
        private readonly string _panelScriptIdPropertyName;
        private readonly string _stiffenerScriptIdPropertyName;
        private readonly string _profilePlotPropertyName;
        private readonly ConceptMap _conceptMap;
        /// <summary>
        /// Names of the result properties that make up a compound key, in order; the last one names
        /// the table column, and the ones before it are matched against the key prefix.
        /// </summary>
        private readonly string[] _keys;
        /// <summary>
        /// Property/value pairs that a result must all match to appear in a table.
        /// </summary>
        private readonly FilterEntry[] _filters;
        private readonly Type _resultType;
        private readonly PropertyGettersCache<string> _keyGetter;

        public ProfilePlotOnStiffenerResultsFacade(IResults results, ConceptMap conceptMap, string resultsPath, string dataSetName, string panelScriptIdPropertyName, string stiffenerScriptIdPropertyName, string profilePlotPropertyName, string[] keys, FilterEntry[] filters)
        {
            _results = results;
            _conceptMap = conceptMap;
            _resultsPath = resultsPath;
            _dataSetName = dataSetName;
            _panelScriptIdPropertyName = panelScriptIdPropertyName;
            _stiffenerScriptIdPropertyName = stiffenerScriptIdPropertyName;
            _profilePlotPropertyName = profilePlotPropertyName;
            _keys = keys;
            _filters = filters;
            // GetAllResults reads _conceptMap, _resultsPath and _dataSetName, so these must be
            // assigned before this line; the runtime type of the first result is then used for
            // every getter built on the whole data set.
            _resultType = GetAllResults().FirstOrDefault()?.GetType();
            // With no results the key getter is never created; HasResulst reports this case.
            if (_resultType == null) return;
            _keyGetter = new PropertyGettersCache<string>(_resultType, _keys);
        }

        public static Func<IResults, ConceptMap, IProfilePlotOnStiffenerResultsFacade> GetConstructor(string resultsPath, string dataSetName, string profilePlotValuePropertyName, string[] keys, FilterEntry[] filters, string scriptIdPropertyName, string panelScriptIdPropertyName)
        {
            // The facade is created only once results and a concept map are supplied;
            // scriptIdPropertyName is passed on as the stiffener script id property, in a
            // different argument position than in the constructor.
            return (results, map) => new ProfilePlotOnStiffenerResultsFacade(results, map, resultsPath, dataSetName, panelScriptIdPropertyName, scriptIdPropertyName, profilePlotValuePropertyName, keys, filters);
        }

        private bool HasResulst => _resultType != null;

        public IEnumerable<CompoundKey> GetCompoundKeys()
        {
            // Reads each key property of every result into a CompoundKey and drops repeats; with
            // no results an empty array is returned instead of using the null key getter.
            return HasResulst
                ? GetAllResults().Select(result => new CompoundKey(_keys.Select(key => _keyGetter.GetValue(key, result)))).Distinct()
                : new CompoundKey[0];
        }

        private IEnumerable<object> GetAllResults()
        {
            // The path is rebuilt and the data set re-read on every call, so each caller sees
            // whatever the results store holds at that moment.
            var resultsPath = _resultsPath.Replace("{CrossSectionName}", _conceptMap.CrossSectionName);
            return ((IEnumerable<object>)_results[resultsPath][_dataSetName]);
        }

        private IEnumerable<object> GetFilteredResults(FilterEntry[] filters)
        {
            // No filters means no filter getter is built and every result passes.
            if (!filters.Any()) return GetAllResults();

            var filterValueGetter = new PropertyGettersCache(_resultType, filters.Select(c => c.Key).ToArray());
            // A result is kept only when every filter's property value Equals the filter value, so
            // the boxed types must match: an int 3 does not equal a long 3.
            return GetAllResults().Where(result => filters.All(filter => filterValueGetter.GetValue(filter.Key, result).Equals(filter.Value)));
        }

        public IResultsTable GetResultsTable(CompoundKey keyPrefix, IEnumerable<CompoundKey> columnKeyValues)
        {
            // Each column key combination is appended to the prefix to give a full key sequence,
            // and cells are gathered in parallel, so their order is not fixed; rows and columns
            // are sorted below.
            var profilePlotData = columnKeyValues.AsParallel().SelectMany(columnKeyValue =>
                GetStiffenerProfilePlotCells(keyPrefix.Keys.Concat(columnKeyValue.Keys), _profilePlotPropertyName));

            // Cells sharing a stiffener and panel link become one row holding all its column
            // values, sorted by panel name and then by stiffener number.
            var rows = profilePlotData.GroupBy(c => c.RowLink).Select(ToRow)
                .OrderBy(c => c.PanelName).ThenBy(c => c.StiffenerNumber);

            // Each distinct column key becomes a double column whose property name is wrapped in
            // brackets; ProfilePlotOnStiffenerTable strips the brackets again to find the row
            // value.
            var columnsMetaData = profilePlotData.Select(plotData => plotData.ColumnKey)
                .Distinct().OrderBy(c => c, new Comparers.LoadCaseComparer()).Select(key =>
                    new CustomColumnMetaData(@"[" + key.GetPropertyName() + @"]", typeof(double))
                    {
                        DisplayName = key.ToString(),
                        NumberOfDecimals = 1,
                        IsProfilePlottable = true
                    });

            // The fixed panel, stiffener and profile columns come first, followed by the sorted
            // load case columns.
            var table = new CustomTableMetaData(ProfilePlotOnStiffenerRow.MetaData.Concat(columnsMetaData));

            return new ProfilePlotOnStiffenerTable(
                new ProfilePlotDataSet(_dataSetName,
                    rows),
                table);
        }

        private ProfilePlotOnStiffenerRow ToRow(IGrouping<ResultLink, ProfilePlotCell> row)
        {
            // The link is resolved through the concept map and cast to Stiffener, so a link
            // resolving to another concept type throws InvalidCastException; values are keyed by
            // the unbracketed column property name, and ToDictionary throws if two cells of one
            // row share it, as when two column key values end in the same value.
            return new ProfilePlotOnStiffenerRow((GALDALOR.Commons.StructuralModel.Model.Stiffener)_conceptMap.GetConcept(row.Key),
                row.ToDictionary(c => c.ColumnKey.GetPropertyName(), c => c.Value));
        }

        private IEnumerable<ProfilePlotCell> GetStiffenerProfilePlotCells(IEnumerable<string> keyValues, string profilePlotPropertyName)
        {
            var keyValuesArrray = keyValues.ToArray();
            // Only the last key value names the column; keys ("A", "B") give the column key ("B").
            var columnKey = new CompoundKey(new[] { keyValuesArrray.Last() });

            // A row must match the full key sequence in order and in length, so keyValues needs
            // exactly one value per entry of _keys.
            var results = GetFilteredResults(_filters)
                .Where(row => keyValuesArrray.SequenceEqual(_keys.Select(key => _keyGetter.GetValue(key, row))));
            var valueGetter = PropertyGettersCache<double>.GetDelegate(_resultType, profilePlotPropertyName);
            var stiffenerIdGetter = PropertyGettersCache<string>.GetDelegate(_resultType, _stiffenerScriptIdPropertyName);
            var panelIdGetter = PropertyGettersCache<string>.GetDelegate(_resultType, _panelScriptIdPropertyName);

            // Per stiffener the value of largest absolute size is kept with its sign: 3, -5 and 4
            // give -5; on equal magnitude the later value wins, so 5 then -5 gives -5.
            return results
                .Select(row => new { RowLink = new ResultLink(stiffenerIdGetter(row), panelIdGetter(row)), Value = valueGetter(row) })
                .Select(c => new { c.RowLink, c.Value, AbsoluteValue = Math.Abs(c.Value) })
                .GroupBy(c => c.RowLink)
                .Select(c => c.Aggregate((highest, current) => highest.AbsoluteValue > current.AbsoluteValue ? highest : current))
                .Select(c => new ProfilePlotCell {ColumnKey = columnKey, RowLink = c.RowLink, Value = c.Value});
        }
    }
}
