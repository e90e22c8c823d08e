/*
 * Reads result objects for every panel in a concept map and shapes them into a profile-plot table
 * with one row per EPP and one numeric column per compound key. The type of the first result found
 * sets which properties are read, and the getters for them are built once by name. If there is no
 * result, the getters stay null and the public methods return empty data. GetResultsTable asks for
 * plot data once per column key. Each call keeps the value with the largest magnitude per EPP and
 * scales its coordinates by 1/1000; the results are then grouped by EPP into rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade : IProfilePlotOnEppResultsFacade
    {
        private readonly IResults _results;
        private readonly string _resultsPath;
        private readonly string _dataSetName;
        private readonly ConceptMap _conceptMap;
        private readonly string[] _keys;
        private readonly Type _resultType;
        private readonly PropertyGettersCache<string> _keyGetter;
        private readonly Func<object, string> _idGetter;
        private readonly Func<object, string> _panelScriptIdGetter;
        private readonly Func<object, string> _panelNameGetter;
        private readonly Func<object, string> _plateScriptIdGetter;
        private readonly Func<object, string> _plateNameGetter;
        private readonly PropertyGettersCache<double> _coordinatesGetter;
        private readonly Func<object, double> _valueGetter;
        private readonly PropertyGettersCache<int> _plotSideGetter;

        public ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade(
            IResults results,
            ConceptMap conceptMap,
            string resultsPath,
            string dataSetName,
            string panelScriptIdPropertyName,
            string panelNamePropertyName,
            string plateScriptIdPropertyName,
            string plateNamePropertyName,
            string eppScriptIdPropertyName,
            string valuePropertyName,
            string[] keys)
        {
            this._results = results;
            this._conceptMap = conceptMap;
            this._resultsPath = resultsPath;
            this._dataSetName = dataSetName;
            this._keys = keys;
            // GetAllResults only needs the concept map, path and data-set name, so those fields
            // must be assigned before this line. No results at all gives a null type.
            this._resultType = this.GetAllResults()?.FirstOrDefault()?.GetType();

            // Returning here leaves every getter null. HasResulst guards every later use of them.
            if(this._resultType == null)
                return;

            this._keyGetter = new PropertyGettersCache<string>(this._resultType, this._keys);
            this._idGetter = PropertyGettersCache<string>.GetDelegate(this._resultType, eppScriptIdPropertyName);
            this._panelScriptIdGetter = PropertyGettersCache<string>.GetDelegate(this._resultType, panelScriptIdPropertyName);
            this._panelNameGetter = PropertyGettersCache<string>.GetDelegate(this._resultType, panelNamePropertyName);
            this._plateScriptIdGetter = PropertyGettersCache<string>.GetDelegate(this._resultType, plateScriptIdPropertyName);
            this._plateNameGetter = PropertyGettersCache<string>.GetDelegate(this._resultType, plateNamePropertyName);
            // These coordinate and plot-side property names are fixed, so every result type used
            // with this facade must expose them.
            this._coordinatesGetter = new PropertyGettersCache<double>(this._resultType, "StartY", "StartZ", "EndY", "EndZ");
            this._valueGetter = PropertyGettersCache<double>.GetDelegate(this._resultType, valuePropertyName);
            this._plotSideGetter = new PropertyGettersCache<int>(this._resultType, "PressurePlotSide");
        }

        /// <summary>
        /// Captures the configuration now and returns a factory that builds the facade once results
        /// and a concept map are supplied.
        /// </summary>
        public static Func<IResults, ConceptMap, IProfilePlotOnEppResultsFacade> GetConstructor(
            string resultsPath,
            string dataSetName,
            string panelScriptIdPropertyName,
            string panelNamePropertyName,
            string plateScriptIdPropertyName,
            string plateNamePropertyName,
            string eppScriptIdPropertyName,
            string valuePropertyName,
            string[] keys)
        {
            return (results, map) => new ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade(
                results,
                map,
                resultsPath,
                dataSetName,
                panelScriptIdPropertyName,
                panelNamePropertyName,
                plateScriptIdPropertyName,
                plateNamePropertyName,
                eppScriptIdPropertyName,
                valuePropertyName,
                keys);
        }

        private bool HasResulst => this._resultType != null;
        public IEnumerable<CompoundKey> GetCompoundKeys()
        {
            if(!HasResulst)
                return new CompoundKey[] { };

            // Builds one key from each result's values of _keys, in the same order, and drops
            // repeats. The query is lazy and reads the store again each time it is enumerated.
            return this.GetAllResults()
                .Select(result => new CompoundKey(this._keys.Select(key => this._keyGetter.GetValue(key, result))))
                .Distinct();
        }

        private IEnumerable<object> GetAllResults()
        {
            // Fills the path template once per concept id. Distinct means ids that share a panel
            // read that group only once, so their rows are not duplicated.
            return this._conceptMap
                .Select(id => this._resultsPath
                    .Replace("{CrossSectionName}", this._conceptMap.CrossSectionName)
                    .Replace("{PanelScriptId}", this._conceptMap[id].PanelScriptId))
                .Distinct()
                .SelectMany((groupPath) =>
                    this._results[groupPath][this._dataSetName].AsEnumerable());
        }

        private EppProfilePlotData GetEppProfilePlotData(IEnumerable<string> keyValues)
        {
            if(!this.HasResulst)
                return new EppProfilePlotData(new ProfilePlotValueWithCoordinatesInMeters[] { });

            // The row filter uses SequenceEqual, so keyValues must have the same count and order
            // as _keys. The Aggregate keeps the signed value with the larger magnitude, and on a
            // tie it keeps the later row. For example, 3, then -5, then 5 ends at 5, because 5 > 5
            // is false.
            return new EppProfilePlotData(this
                    .GetAllResults()
                    .Where(row => keyValues.SequenceEqual(this._keys.Select(key => this._keyGetter.GetValue(key, row))))
                    .Select(row => new { Row = row, Value = this._valueGetter(row) })
                    .Select(c => new { c.Row, c.Value, AbsoluteValue = Math.Abs(c.Value), Id = this._idGetter(c.Row) })
                    .GroupBy(c => c.Id)
                    .Select(c => c.Aggregate((highest, current) => highest.AbsoluteValue > current.AbsoluteValue ? highest : current))
                    .Select(c => new ProfilePlotValueWithCoordinatesInMeters()
                    {
                        Id = c.Id,
                        PanelScriptID = this._panelScriptIdGetter(c.Row),
                        PanelName = this._panelNameGetter(c.Row),
                        PlateName = this._plateNameGetter(c.Row),
                        PlateScriptID = this._plateScriptIdGetter(c.Row),
                        StartValue = c.Value,
                        EndValue = c.Value,
                        StartY = this.GetSartY(c.Row),
                        StartZ = this.GetSartZ(c.Row),
                        EndY = this.GetEndY(c.Row),
                        EndZ = this.GetEndZ(c.Row),
                    }));
        }

        /// <summary>
        /// When PressurePlotSide is 1, start and end are swapped, which reverses the drawing
        /// direction. Each coordinate is divided by 1000, so 2500 becomes 2.5.
        /// </summary>
        private double GetSartY(object row)
        {
            if (this._plotSideGetter.GetValue("PressurePlotSide", row) == 1)
                return this._coordinatesGetter.GetValue("EndY", row) / 1000;
            return this._coordinatesGetter.GetValue("StartY", row) / 1000;
        }

        /// <summary>
        /// This is the mirror of GetSartY: it gives StartY when the side flag is 1.
        /// </summary>
        private double GetEndY(object row)
        {
            if (this._plotSideGetter.GetValue("PressurePlotSide", row) == 1)
                return this._coordinatesGetter.GetValue("StartY", row) / 1000;
            return this._coordinatesGetter.GetValue("EndY", row) / 1000;
        }

        /// <summary>
        /// Z follows the same swap rule as Y, so a flipped EPP stays consistent in both axes.
        /// </summary>
        private double GetSartZ(object row)
        {
            if (this._plotSideGetter.GetValue("PressurePlotSide", row) == 1)
                return this._coordinatesGetter.GetValue("EndZ", row) / 1000;
            return this._coordinatesGetter.GetValue("StartZ", row) / 1000;
        }

        /// <summary>
        /// This is the mirror of GetSartZ.
        /// </summary>
        private double GetEndZ(object row)
        {
            if (this._plotSideGetter.GetValue("PressurePlotSide", row) == 1)
                return this._coordinatesGetter.GetValue("StartZ", row) / 1000;
            return this._coordinatesGetter.GetValue("EndZ", row) / 1000;
        }

        /// <summary>
        /// The values are keyed by the column key's property name. ToDictionary throws if two
        /// entries in one EPP group produce the same name.
        /// </summary>
        private static ProfilePlotOnEppGroupedByDesignLoadSetRow ToRow(IGrouping<EppReference, EppPlotDataWithKey> grouping)
        {
            return new ProfilePlotOnEppGroupedByDesignLoadSetRow(
                grouping.Key.PanelScriptID,
                grouping.Key.PanelName,
                grouping.Key.PlateScriptID,
                grouping.Key.PlateName,
                grouping.Key.EppId,
                grouping.ToDictionary(c => c.ColumnKey.GetPropertyName(), c => c.PlotData));
        }

        public IResultsTable GetResultsTable(CompoundKey keyPrefix, IEnumerable<CompoundKey> columnsCompoundKeys)
        {
            // Each column key is combined with the prefix, in that order, to match _keys.
            // AsParallel does not keep the order, and the sort below restores it. This query is
            // lazy and is enumerated by both tableData and the column list, so the data is read
            // more than once.
            var allResults = columnsCompoundKeys
                .AsParallel()
                .SelectMany(columnKeyValue =>
                    this.GetEppProfilePlotData(keyPrefix.Keys.Concat(columnKeyValue.Keys)).Values
                        .Select(plotData => new EppPlotDataWithKey(columnKeyValue, plotData)));

            // Rows are ordered by EPP id with the script-id comparer. The sort runs lazily,
            // whenever the data set is enumerated.
            var tableData = allResults
                .GroupBy(c => c.EppReference)
                .Select(ToRow)
                .OrderBy(c => c, new ScriptIdComparer<ProfilePlotOnEppGroupedByDesignLoadSetRow>(c => c.EppId));

            // One value column is created for each column key that actually produced data. Keys
            // with no matching rows get no column. The property name is wrapped in brackets, which
            // ProfilePlotOnEppTable strips before it looks up PlotData.
            var isDefaultColorPlotColumnVisible = allResults
                .Select(plotData => plotData.ColumnKey)
                .Distinct()
                .OrderBy(c => c, new LoadCaseComparer(-1))
                .Select(compoundKey => new CustomColumnMetaData("[" + compoundKey.GetPropertyName() + "]", typeof(double))
                {
                    DisplayName = compoundKey.ToString(), 
                    NumberOfDecimals = 1,
                    IsProfilePlottable = true,
                });

            // The fixed identity columns come first, followed by the value columns in load-case
            // order.
            var tableMetaData = new CustomTableMetaData(
                ProfilePlotOnEppGroupedByDesignLoadSetRow.MetaData_DesignLoadSetRow
                    .Concat(isDefaultColorPlotColumnVisible));

            return new ProfilePlotOnEppTable(new ProfilePlotDataSet(this._dataSetName, tableData), tableMetaData);
        }
    }
}
