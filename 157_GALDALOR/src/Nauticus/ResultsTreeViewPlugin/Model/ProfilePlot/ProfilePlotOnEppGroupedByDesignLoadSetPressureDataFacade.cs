/*
 * Reads EppPressureData for the current cross-section and exposes it as profile plot data. Each
 * pressure row is keyed by load condition, design load set and load case, in that order, and those
 * triples drive the tree's levels. GetResultsTable builds the data for each requested column key,
 * keeps the strongest value per EPP, and joins the columns into one row per EPP. It then builds
 * column metadata for each column. The pressure data is read again from the results every time it
 * is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Results;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade : IProfilePlotOnEppResultsFacade
    {
        private readonly IResults _results;
        private readonly string _resultsPath;
        private readonly string _dataSetName;
        private readonly ConceptMap _conceptMap;

        public ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade(IResults results, ConceptMap conceptMap, string resultsPath, string dataSetName)
        {
            _results = results;
            _conceptMap = conceptMap;
            _resultsPath = resultsPath;
            _dataSetName = dataSetName;
        }

        /// <summary>
        /// Returns a factory with the path and dataset name already bound, so a node definition can
        /// later build a facade from just the results and concept map.
        /// </summary>
        public static Func<IResults, ConceptMap, IProfilePlotOnEppResultsFacade> GetConstructor(
            string resultsPath, string dataSetName)
        {
            return (results, map) =>
                new ProfilePlotOnEppGroupedByDesignLoadSetPressureDataFacade(results, map, resultsPath, dataSetName);
        }

        public IEnumerable<CompoundKey> GetCompoundKeys()
        {
            // There is one key per pressure row, and Distinct then collapses repeated triples
            // using CompoundKey's equality.
            return GetPressureData()
                .Select(pressureData => new CompoundKey(GetKeys(pressureData))).Distinct();
        }

        /// <summary>
        /// The order here sets the key order everywhere, and lookups compare against it element by
        /// element.
        /// </summary>
        public IEnumerable<string> GetKeys(EppPressureData pressureData)
        {
            yield return pressureData.LoadCondition;
            yield return pressureData.DesignLoadSet;
            yield return pressureData.LoadCase;
        }

        private IEnumerable<EppPressureData> GetPressureData()
        {
            // The "{CrossSectionName}" placeholder in the path is replaced with the concept map's
            // cross-section name. OfType skips any dataset entries that are not EppPressureData.
            var path = _resultsPath.Replace("{CrossSectionName}", _conceptMap.CrossSectionName);
            return _results[path][_dataSetName].OfType<EppPressureData>();
        }

        private EppProfilePlotData GetEppProfilePlotData(IEnumerable<string> keyValues)
        {
            // A row matches only when the given values equal its three keys in the same order, so
            // a prefix plus a column key must together form the full triple.
            return new EppProfilePlotData(GetPressureData()
                .Where(pressureData => keyValues.SequenceEqual(GetKeys(pressureData)))
                .Select(c => new {PressureData = c, AbsoluteValue = Math.Max(Math.Abs(c.StartValue), Math.Abs(c.EndValue))})
                .GroupBy(c => c.PressureData.EppScriptId)
                .Select(c =>
                {
                    // Per EPP script id, the row with the largest absolute start or end value
                    // wins. For example, (-5, 2) scores 5 and beats (3, 4), which scores 4. On a
                    // tie, the later row wins.
                    return c.Aggregate((highest, current) => highest.AbsoluteValue > current.AbsoluteValue ? highest : current);
                })
                .Select(c => c.PressureData)
                .Select(c => new ProfilePlotValueWithCoordinatesInMeters
                {
                    PanelScriptID = c.PanelScriptID,
                    PanelName = c.PanelName,
                    Id = c.EppScriptId,
                    PlateScriptID = c.PlateScriptID,
                    PlateName = c.PlateName,
                    StartValue = c.StartValue,
                    EndValue = c.EndValue,
                    StartY = c.StartY/1000d,
                    StartZ = c.StartZ/1000d,
                    EndY = c.EndY / 1000d,
                    EndZ = c.EndZ / 1000d
                }));
        }

        /// <summary>
        /// All column values for one EPP go into a single row, keyed by each column's property
        /// name.
        /// </summary>
        private ProfilePlotOnEppWithTwoValuesRow ToRow(IGrouping<EppReference, EppPlotDataWithKey> grouping)
        {
            return new ProfilePlotOnEppWithTwoValuesRow(grouping.Key.PanelScriptID, grouping.Key.PanelName,
                                            grouping.Key.PlateScriptID, grouping.Key.PlateName,
                                            grouping.Key.EppId,
                                            _conceptMap.GetConcept(new ResultLink(grouping.Key.EppId, string.Empty)),
                                            grouping.ToDictionary(c => c.ColumnKey.GetPropertyName(), c => c.PlotData));
        }

        public IResultsTable GetResultsTable(CompoundKey keyPrefix, IEnumerable<CompoundKey> columnsCompoundKeys)
        {
            // The columns are evaluated in parallel, so their order is not defined here and the
            // rows and columns are sorted explicitly below.
            var table = columnsCompoundKeys.AsParallel().SelectMany(columnKeyValue =>
            {
                return GetEppProfilePlotData(keyPrefix.Keys.Concat(columnKeyValue.Keys)).Values
                    .Select(plotData => new EppPlotDataWithKey(columnKeyValue, plotData));
            });


            // Values from different columns for the same EPP are grouped into one row, and the
            // rows are ordered by EPP id using the script id comparer.
            var dataTable = table.GroupBy(c => c.EppReference)
                .Select(ToRow).OrderBy(c=>c, new ScriptIdComparer<ProfilePlotOnEppWithTwoValuesRow>(c=>c.EppId));

            // Each distinct column key gets one TwoValues column named "[propertyName]". It shows
            // one decimal, can be profile plotted, and is ordered by the load case comparer.
            var metaData = table.Select(plotData => plotData.ColumnKey).Distinct().OrderBy(c=>c, new LoadCaseComparer(-1)).Select(compoundKey => new CustomColumnMetaData("[" + compoundKey.GetPropertyName() + "]",
                typeof(TwoValues))
            {
                DisplayName = compoundKey.ToString(), 
                NumberOfDecimals = 1, 
                IsProfilePlottable = true
            });

            // The fixed row metadata comes first, followed by the generated load-case columns.
            var metaDataTable = new CustomTableMetaData(ProfilePlotOnEppGroupedByDesignLoadSetRow.MetaData_TwoValuesRow.Concat(metaData));
            
            return new ProfilePlotOnEppTable(new ProfilePlotDataSet(_dataSetName, dataTable), metaDataTable);
        }
    }
}
