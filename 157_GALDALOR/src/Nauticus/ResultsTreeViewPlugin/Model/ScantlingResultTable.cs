/*
 * Wraps one scantling results data set and its column metadata so the results tree can select rows
 * from the model and build colour, profile and status plots from them. The constructor decides
 * once whether the results are mapped to model concepts, and only then does it record the row type
 * and set up a lazily built ConceptProvider. The selection, colour-plot, profile-plot and
 * referencable methods check that flag first and return an empty or null result when it is false,
 * so the provider is only created for mapped tables. Row-to-link lookups through ConceptProvider
 * drive both row selection and the grouping of profile points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Algorithms;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.StatusPlot;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    public class ScantlingResultTable : IResultsTable
    {
        private readonly IDataSet _dataSet;
        private readonly ITableMetaData _tableMetaData;
        private readonly ScantlingType _scantlingType;
        private readonly ConceptMap _conceptMap;
        /// <summary>
        /// Stays null for unmapped tables; Lazy defers building the ConceptProvider until a guarded
        /// method first reads it.
        /// </summary>
        private readonly Lazy<ConceptProvider> _conceptProvider;
        /// <summary>
        /// Runtime type of the first row, used to look up property getters by name; null when the
        /// table is unmapped.
        /// </summary>
        private readonly Type _resultType;

        private ConceptProvider ConceptProvider => _conceptProvider.Value;

        public ScantlingResultTable(IDataSet dataSet, ITableMetaData tableMetaData,
            ScantlingType scantlingType = ScantlingType.Undefined, ConceptMap conceptMap = null,
            string panelScriptIdColumnName = null, string memberScriptIdColumnName = null)
        {
            _dataSet = dataSet;
            _tableMetaData = tableMetaData;
            _scantlingType = scantlingType;
            _conceptMap = conceptMap;
            // Mapping needs all four inputs. An empty data set, for example, leaves the table
            // unmapped even when a concept map and both column names are given.
            AreResultsMapped = _dataSet.Any() && _conceptMap != null && panelScriptIdColumnName != null &&
                               memberScriptIdColumnName != null;
            if (!AreResultsMapped) return;
            // First() cannot throw here because the mapping condition already required Any().
            _resultType = dataSet.First().GetType();
            _conceptProvider = new Lazy<ConceptProvider>(() =>
                new ConceptProvider(_conceptMap, panelScriptIdColumnName, memberScriptIdColumnName, _resultType));
        }

        public IDataSet DataSet => _dataSet;

        public ITableMetaData MetaData => _tableMetaData;

        public bool HasHiddenColumns => true;

        private bool AreResultsMapped { get; }

        /// <summary>
        /// Collects the references of the selected objects, resolves each through the concept map
        /// and keeps only ResultLink entries. It then returns the rows whose link equals one of
        /// them, in data set order.
        /// </summary>
        public IList<object> GetSelectedRows(IEnumerable<WorkspaceObject> selectedScantlings)
        {
            if (!AreResultsMapped) return new List<object>();

            var references = selectedScantlings
                .SelectMany(s => s.GetReferences())
                .Select(guid => _conceptMap[guid])
                .OfType<ResultLink>()
                .ToList();
            // Each row's link is computed once and kept beside the row, so it is not looked up
            // again for every reference compared.
            return _dataSet.Select(row => new {row, rowLink = ConceptProvider.GetLink(row)})
                .Where(c => references.Any(link => link.Equals(c.rowLink)))
                .Select(c => c.row)
                .ToList();
        }

        public IColumnMetaData GetDefaultColorPlotColumn()
        {
            return _tableMetaData.ColumnsMetaData.FirstOrDefault(c => c.IsDefaultPlotColumn && c.IsColorPlottable);
        }

        /// <summary>
        /// Returns the text between the last '[' and the closing ']' of the description. For
        /// "Stress [MPa]" (length 12, '[' at 7) this gives Substring(8, 3) = "MPa". It returns ""
        /// when the display name already ends with ']' or the description has no trailing bracket.
        /// </summary>
        private static string GetUnit(IColumnMetaData column)
        {
            if (column.DisplayName.EndsWith("]") || !column.Description.EndsWith("]")) return "";
            var indexOfOpenBrace = column.Description.LastIndexOf('[');
            return indexOfOpenBrace >= 0
                ? column.Description.Substring(indexOfOpenBrace + 1, column.Description.Length - indexOfOpenBrace - 2)
                : "";
        }

        private static string GetDisplayName(IColumnMetaData column)
        {
            var displayName = column.DisplayName;
            // IndexOf > 0 leaves a name that starts with "\n OK" unchanged; "Buckling\n OK"
            // becomes "Buckling OK".
            if (displayName.IndexOf("\n OK") > 0) displayName = displayName.Replace("\n OK", " OK");
            return displayName;
        }

        public ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult)
        {
            if (!AreResultsMapped) return null;

            // A new mapper is built on each call, from the current data set and the provider.
            var mapper = new ResultToColorCodeMapper(_dataSet, _resultType, _tableMetaData, ConceptProvider);
            ElementColorCase elementColorCase;
            // Column types are tried in order: double, then int, then string. A None case means the
            // previous mapper could not handle the column, so the next one is tried.
            var resultToColorCodeMap = mapper.GetDoubleResultToColorCodeMap(column, isResult, out elementColorCase);
            if (elementColorCase == ElementColorCase.None)
                resultToColorCodeMap = mapper.GetIntResultToColorCodeMap(column, out elementColorCase);
            List<string> legendEntries = null;
            if (elementColorCase == ElementColorCase.None)
                resultToColorCodeMap = mapper.GetStringResultToColorCodeMap(column, out elementColorCase, out legendEntries);
            // Null when none of the three mappers could build a map for the column.
            if (resultToColorCodeMap == null) return null;

            var resultToValueMap = mapper.GetResultToValueMap(column);

            // Pluralises the enum name for the header: Plate gives "Plates" and
            // TransverseStiffener gives "Transverse stiffeners".
            var scantlingType = _scantlingType.ToString();
            scantlingType = scantlingType != "TransverseStiffener" ? scantlingType + "s" : "Transverse stiffeners";
            string tableHeader;
            // A data set name that already says which scantlings it holds is used as the header
            // unchanged. Any other name gets the pluralised type as a prefix, e.g. "Plates - "
            // plus the name.
            var lowerDataset = _dataSet.DisplayName.ToLower();
            if (lowerDataset.Contains("plates") || lowerDataset.Contains("stiffeners") ||
                lowerDataset.Contains("transverse stiffeners")) tableHeader = _dataSet.DisplayName;
            else tableHeader = scantlingType + " - " + _dataSet.DisplayName;

            return new ColorPlotDataChanged(resultToColorCodeMap)
            {
                ElementColorCase = elementColorCase, TableHeader = tableHeader,
                PlottedPropertyName = GetDisplayName(column), LegendEntries = legendEntries,
                LegendNumberOfDecimals = column.NumberOfDecimals, ActualResultValueMap = resultToValueMap,
                Unit = GetUnit(column), Description = column.Description
            };
        }

        public ProfilePlotDataChanged GetProfilePlotDataFor(IColumnMetaData column, bool usePercentColors)
        {
            if (!AreResultsMapped) return null;

            // Reads the plotted column's value from each row as a double, by property name on the
            // result type.
            var valueGetter = PropertyGettersCache<double>.GetDelegate(_resultType, column.PropertyName);

            switch (_scantlingType)
            {
                // Rows are grouped by panel script id, and each group becomes segments between
                // consecutive rows in data set order. A group of three rows gives two segments,
                // and a single-row group gives none. Zip with Skip(1) pairs each point with the
                // next one.
                case ScantlingType.Longitudinal:
                case ScantlingType.UnsupportedStructures:
                {
                    var yPosGetter = PropertyGettersCache<double>.GetDelegate(_resultType, "YPos");
                    var zPosGetter = PropertyGettersCache<double>.GetDelegate(_resultType, "ZPos");

                    return new ProfilePlotDataChanged(new EppProfilePlotData(DataSet
                        .GroupBy(row => ConceptProvider.GetLink(row).PanelScriptId,
                            (_, grouping) => grouping.Select(row => new
                            {
                                Value = valueGetter.Invoke(row),
                                YPos = yPosGetter.Invoke(row) / 1000,
                                ZPos = zPosGetter.Invoke(row) / 1000
                            }).ToList())
                        .SelectMany(plotPoints => plotPoints
                            .Zip(plotPoints.Skip(1), (start, end) => new {Start = start, End = end})
                            .Select(plotPointsPair => new ProfilePlotValueWithCoordinatesInMeters
                            {
                                StartValue = plotPointsPair.Start.Value,
                                StartY = plotPointsPair.Start.YPos,
                                StartZ = plotPointsPair.Start.ZPos,
                                EndValue = plotPointsPair.End.Value,
                                EndY = plotPointsPair.End.YPos,
                                EndZ = plotPointsPair.End.ZPos
                            }))), column.DisplayName, column.DisplayFormat,
                        column.Description, usePercentColors);
                }
                // Each plate row is one segment from its start to its end point, with the same
                // value at both ends.
                case ScantlingType.Plate:
                {
                    var startYGetter = PropertyGettersCache<double>.GetDelegate(_resultType, "StartY");
                    var startZGetter = PropertyGettersCache<double>.GetDelegate(_resultType, "StartZ");
                    var endYGetter = PropertyGettersCache<double>.GetDelegate(_resultType, "EndY");
                    var endZGetter = PropertyGettersCache<double>.GetDelegate(_resultType, "EndZ");

                    return new ProfilePlotDataChanged(new EppProfilePlotData(DataSet
                        .Select(row => new {Row = row, Value = valueGetter.Invoke(row)})
                        .Select(c => new ProfilePlotValueWithCoordinatesInMeters
                        {
                            StartValue = c.Value,
                            StartY = startYGetter.Invoke(c.Row) / 1000,
                            StartZ = startZGetter.Invoke(c.Row) / 1000,
                            EndValue = c.Value,
                            EndY = endYGetter.Invoke(c.Row) / 1000,
                            EndZ = endZGetter.Invoke(c.Row) / 1000
                        })), column.DisplayName, column.DisplayFormat, column.Description, usePercentColors);
                }
                // Other scantling types have no profile plot.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps each item to its concept and drops items without one. The result is a deferred LINQ
        /// query, so the lookups run only when the caller enumerates it.
        /// </summary>
        public IEnumerable<IReferencable<Guid>> GetReferencables(IEnumerable<object> items) =>
            !AreResultsMapped
                ? Array.Empty<IReferencable<Guid>>()
                : items.Select(ConceptProvider.GetConcept<IReferencable<Guid>>).Where(c => c != null);

        /// <summary>
        /// Not guarded by the mapping flag; the status plot is built from the data set and metadata
        /// alone.
        /// </summary>
        public StatusPlotChanged GetStatusPlotData() =>
            StatusPlotBuilder.GetStatusPlot(_dataSet, _tableMetaData);

        public string GetResultTypeString()
        {
            // An unmapped table has no result type and reads "not available".
            return _resultType?.Name ?? "not available";
        }
    }
}
