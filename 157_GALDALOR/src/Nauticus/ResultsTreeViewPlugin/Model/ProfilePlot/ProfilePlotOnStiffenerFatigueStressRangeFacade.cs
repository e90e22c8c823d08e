/*
 * Builds a profile-plot table of stiffener fatigue stress ranges from a stored results data set.
 * The facade first finds the (loading condition, load case) keys in the data. For a chosen key
 * prefix and set of column keys, it then turns each matching result for one hot spot into three
 * value cells. Those cells are grouped into one row per stiffener, and column metadata is built
 * from the distinct column keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Results;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnStiffenerFatigueStressRangeFacade : IProfilePlotOnStiffenerResultsFacade
    {
        private readonly IResults _results;
        private readonly ConceptMap _conceptMap;
        private readonly string _resultsPath;
        private readonly string _dataSetName;
        /// <summary>
        /// Only results whose HotSpot equals this value reach the table cells.
        /// </summary>
        private readonly int _hotSpot;

        /// <summary>
        /// These labels form the first part of every column key, and GetDescription, the decimal
        /// rule and the visibility rule match on them exactly, leading space included.
        /// </summary>
        private const string DeltaSigmaFs = " Δσ FS";
        private const string DeltaSigmaHs = " Δσ HS";
        private const string FMean = "f mean";

        public ProfilePlotOnStiffenerFatigueStressRangeFacade(IResults results, ConceptMap conceptMap, string resultsPath, string dataSetName, int hotSpot)
        {
            _results = results;
            _conceptMap = conceptMap;
            _resultsPath = resultsPath;
            _dataSetName = dataSetName;
            _hotSpot = hotSpot;
        }

        /// <summary>
        /// Fixes the path, data set and hot spot now, so a tree node definition can create the
        /// facade later, once it holds the results and the concept map.
        /// </summary>
        public static Func<IResults, ConceptMap, IProfilePlotOnStiffenerResultsFacade> GetConstructor(string resultsPath, string dataSetName, int hotSpot)
        {
            return (results, map) => new ProfilePlotOnStiffenerFatigueStressRangeFacade(results, map, resultsPath, dataSetName, hotSpot);
        }

        public IEnumerable<CompoundKey> GetCompoundKeys()
        {
            // Keys come from all results, not only the chosen hot spot, so a key listed here can
            // still produce no cells in GetResultsTable. Distinct relies on CompoundKey's
            // equality.
            return GetAllResults().Select(GetKey).Distinct();
        }

        private static CompoundKey GetKey(StiffenerFatigueStressRange result)
        {
            return new CompoundKey(result.LoadingCondition, result.LoadCase);
        }

        private IEnumerable<StiffenerFatigueStressRange> GetAllResults()
        {
            // The {CrossSectionName} placeholder in the path template is filled from the concept
            // map. Items of other types in the data set are dropped by OfType.
            var path = _resultsPath.Replace("{CrossSectionName}", _conceptMap.CrossSectionName);
            return _results[path][_dataSetName].AsEnumerable().OfType<StiffenerFatigueStressRange>();
        }

        private IEnumerable<StiffenerFatigueStressRange> GetFilteredResults()
        {
            return GetAllResults().Where(result => result.HotSpot == _hotSpot);
        }

        public IResultsTable GetResultsTable(CompoundKey keyPrefix, IEnumerable<CompoundKey> columnKeyValues)
        {
            // Each column key is appended to the prefix to rebuild a full key. For example, prefix
            // (A) with column key (x) becomes (A, x), and every matching result then yields three
            // cells.
            var plotCells = columnKeyValues.AsParallel().SelectMany(columnKeyValue => GetStiffenerProfilePlotCells(keyPrefix.Concat(columnKeyValue)));

            // Cells are gathered into one row per stiffener and panel link, and the rows are
            // sorted by panel name, then stiffener number.
            var plotRowData = from plotData in plotCells
                              group plotData by plotData.RowLink into row
                              select ToRow(row)
                                  into row
                                  orderby row.PanelName, row.StiffenerNumber
                                  select row;

            // Column keys have the form (label, load case) and are ordered with LoadCaseComparer.
            // The f mean columns get two decimals and the others one, and only the Δσ FS columns
            // start visible.
            var columnMetaData = from key in plotCells.Select(plotData => plotData.ColumnKey).Distinct().OrderBy(c => c, new LoadCaseComparer(-1))
                                 select new CustomColumnMetaData("[" + key.GetPropertyName() + "]", typeof(double))
                                 {
                                     DisplayName = key.ToString(),
                                     NumberOfDecimals = key.Keys.First() == FMean ? 2 : 1,
                                     IsProfilePlottable = true,
                                     Description = GetDescription(key),
                                     ColumnVisibility = key.Keys.First() == DeltaSigmaFs ? ColumnVisibilityEnum.Visible : ColumnVisibilityEnum.Hidden
                                 };
            // The fixed stiffener row columns come first, followed by the generated value columns.
            var tableMetaData = new CustomTableMetaData(ProfilePlotOnStiffenerRow.MetaData.Concat(columnMetaData));
            return new ProfilePlotOnStiffenerTable(new ProfilePlotDataSet(_dataSetName, plotRowData), tableMetaData);
        }

        private ProfilePlotOnStiffenerRow ToRow(IGrouping<ResultLink, ProfilePlotCell> row)
        {
            // The row key is resolved to its Stiffener concept. ToDictionary throws if one row has
            // two cells with the same property name, so a stiffener may have only one result per
            // load case under a given prefix.
            return new ProfilePlotOnStiffenerRow((Stiffener)_conceptMap.GetConcept(row.Key),
                                                 row.ToDictionary(c => c.ColumnKey.GetPropertyName(), c => c.Value));
        }

        /// <summary>
        /// Keys.Last() is the load-case part of the column key. Labels other than the three
        /// constants get a null description.
        /// </summary>
        private static string GetDescription(CompoundKey compoundKey)
        {
            switch (compoundKey.Keys.First())
            {
                case DeltaSigmaFs:
                    return "Fatigue stress range, " + compoundKey.Keys.Last();
                case DeltaSigmaHs:
                    return "Hot spot stress range, " + compoundKey.Keys.Last();
                case FMean:
                    return "Correction factor for mean stress effect, " + compoundKey.Keys.Last();
                default:
                    return null;
            }
        }

        private IEnumerable<ProfilePlotCell> GetStiffenerProfilePlotCells(CompoundKey compoundKey)
        {
            // The last key part is the load case. It goes into each column key so that columns
            // from different load cases stay separate.
            var loadCase = compoundKey.Keys.Last();
            // A result contributes only if it belongs to the facade's hot spot and its (loading
            // condition, load case) key equals the requested key.
            return from result in GetFilteredResults()
                   where compoundKey == GetKey(result)
                   select new { Result = result, ResultLink = new ResultLink(result.StiffenerScriptId, result.PanelScriptId) }
                       into c
                       from cell in new[]
                       {
                           new ProfilePlotCell() {ColumnKey = new CompoundKey(DeltaSigmaFs, loadCase), RowLink = c.ResultLink, Value = c.Result.FatigueStressRange },
                           new ProfilePlotCell() {ColumnKey = new CompoundKey(DeltaSigmaHs, loadCase), RowLink = c.ResultLink, Value = c.Result.HotSpotStressRange },
                           new ProfilePlotCell() {ColumnKey = new CompoundKey(FMean, loadCase), RowLink = c.ResultLink, Value = c.Result.CorrectionFactorForMeanStress }
                       }
                       select cell;
        }
    }
}
