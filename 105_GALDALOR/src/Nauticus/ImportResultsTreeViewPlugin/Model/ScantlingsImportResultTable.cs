/*
 * Wraps one imported result data set and its column metadata, and links its rows to structural
 * model objects for selection and 3D colour plots. The constructor decides once whether results
 * are mapped, which needs a non-empty data set, a concept map and both script-id column names.
 * When mapped, the row type comes from the first row and a ConceptProvider is built on first use.
 * When not mapped, the selection, plot and referencable methods return empty lists or null. The
 * colour plot methods pass the column and rows to ImportResultToColorCodeMapper and wrap its map
 * with headers, legend entries and a unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Algorithms;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public class ScantlingsImportResultTable : IImportResultsTable
    {
        private readonly IDataSet _dataSet;
        private readonly ITableMetaData _tableMetaData;
        /// <summary>
        /// Created only when results are mapped and left null otherwise, so each use of
        /// ConceptProvider sits behind an AreResultsMapped check.
        /// </summary>
        private readonly Lazy<ConceptProvider> _conceptProvider;
        private readonly ScantlingType _scantlingType;
        private readonly ConceptMap _conceptMap;
        /// <summary>
        /// The type of the first row, or null for an unmapped table.
        /// </summary>
        private readonly Type _resultType;

        private ConceptProvider ConceptProvider { get { return _conceptProvider.Value; } }

        public ScantlingsImportResultTable(IDataSet dataSet, ITableMetaData tableMetaData,
            ScantlingType scantlingType = default(ScantlingType), 
            ConceptMap conceptMap = null,
            string panelScriptIdColumnName = null, string memberScriptIdColumnName = null)
        {
            _dataSet = dataSet;
            _tableMetaData = tableMetaData;
            _scantlingType = scantlingType;
            _conceptMap = conceptMap;

            // The emptiness check comes first, so an empty data set never reaches First().
            AreResultsMapped = _dataSet.Any()
                && _conceptMap != null && panelScriptIdColumnName != null && memberScriptIdColumnName != null;
            if (!AreResultsMapped) return;

            _resultType = dataSet.First().GetType();

            // Construction waits until ConceptProvider is first read. The lambda captures both
            // script-id column names.
            _conceptProvider = new Lazy<ConceptProvider>(() => new ConceptProvider(_conceptMap, panelScriptIdColumnName, memberScriptIdColumnName, _resultType));
        }

        public IDataSet DataSet
        {
            get { return _dataSet; }
        }

        public ITableMetaData MetaData
        {
            get { return _tableMetaData; }
        }

        public bool HasHiddenColumns
        {
            // Reported as true for every table, whatever its metadata says.
            get { return true; }
        }

        private bool AreResultsMapped
        {
            get;
        }

        public IList<object> GetSelectedRows(IEnumerable<ScantlingsObjectBase> selectedScantlings)
        {
            // A scantling may carry several references. Only those the concept map resolves to a
            // ResultLink are kept, and a row is kept when its own link equals any of them. Each
            // row appears at most once, in data set order.
            if (!AreResultsMapped) return new List<object>();

            var resultLinks = selectedScantlings
                .SelectMany(s => s.GetReferences())
                .Select(guid => _conceptMap[guid])
                .OfType<ResultLink>()
                .ToList();
            
            return _dataSet
                .Select(row => new{row, rowLink = ConceptProvider.GetLink(row)})
                .Where(c => resultLinks.Any(link => link.Equals(c.rowLink)))
                .Select(c => c.row)
                .ToList();
        }

        /// <summary>
        /// Unlike the overload above, this one matches rows by ScriptId only; an unmapped table
        /// gives an empty list.
        /// </summary>
        public IList<object> GetSelectedRows(IEnumerable<IReferencable<Guid>> selectedObjects)
        {
            var selectedRows = new List<object>();
            if (!AreResultsMapped) return selectedRows;
            foreach (var selectedObject in selectedObjects)
            {
                var conceptLink = _conceptMap[selectedObject.GetReference()];
                // A row is added once per matching selected object, so two objects sharing a
                // ScriptId add the same rows twice.
                if (conceptLink != null && conceptLink is ResultLink)
                {
                    var resultLink = (ResultLink)conceptLink;
                    var result = _dataSet.Where(c => ConceptProvider.GetLink(c).ScriptId == resultLink.ScriptId);
                    selectedRows.AddRange(result);
                }
            }
            return selectedRows;
        }

        public IColumnMetaData GetDefaultColorPlotColumn()
        {
            // Null when no column is both the default plot column and colour-plottable.
            return _tableMetaData.ColumnsMetaData.FirstOrDefault(c => c.IsDefaultPlotColumn && c.IsColorPlottable);
        }

        static string GetUnit(IColumnMetaData column)
        {
            // The unit is taken from the Description only when the DisplayName does not already
            // end with "]". For example, Description "Yield stress [MPa]" gives "MPa", read from
            // after the last '[' up to the final ']'. In every other case the unit is empty.
            if (!column.DisplayName.EndsWith("]") &&
                column.Description != null && column.Description.EndsWith("]"))
            {
                var pos = column.Description.LastIndexOf('[');
                if (pos >= 0)
                    return column.Description.Substring(pos + 1, column.Description.Length - pos - 2);
            }
            return "";
        }

        static string GetDisplayName(IColumnMetaData column)
        {
            // Rejoins a name split before "OK" onto one line, so "Criterion\n OK" becomes
            // "Criterion OK". A name that starts with "\n OK" is returned unchanged.
            return column.DisplayName.IndexOf("\n OK") > 0
                ? column.DisplayName.Replace("\n OK", " OK")
                : column.DisplayName;
        }

        public ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult, List<object> allowedObjects = null)
        {
            if (!AreResultsMapped) return null;
            if (column == null) return null;
            var mapper = new ImportResultToColorCodeMapper(_dataSet, _resultType, _tableMetaData, ConceptProvider);
            ElementColorCase colorCase;
            // Double values are tried first. If the mapper reports ElementColor, that attempt did
            // not apply, so int and then string mapping are tried in turn. Only the string mapping
            // fills the legend entries.
            var result = mapper.GetDoubleResultToColorCodeMap(column, isResult, allowedObjects, out colorCase);
            if (colorCase == ElementColorCase.ElementColor)
                result = mapper.GetIntResultToColorCodeMap(column, allowedObjects, out colorCase);

            List<string> legendEntries = null;
            if (colorCase == ElementColorCase.ElementColor)
                result = mapper.GetStringResultToColorCodeMap(column, allowedObjects, out colorCase, out legendEntries);


            if (result == null) return null;
            var resultToValueMap = mapper.GetResultToValueMap(column, allowedObjects);
            // The table header is the plural scantling type name, so Plate gives "Plates" and
            // TransverseStiffener gives "Transverse stiffeners".
            string tableHeader = _scantlingType.ToString();
            if (tableHeader == "TransverseStiffener")
                tableHeader = "Transverse stiffeners";
            else
                tableHeader += "s";
            string resultHeader;
            // A data set name that already mentions plates or stiffeners (in any case) is used on
            // its own. Otherwise it is prefixed, for example "Plates - Buckling".
            if ( _dataSet.DisplayName.ToLower().Contains("plates") || _dataSet.DisplayName.ToLower().Contains("stiffeners") || _dataSet.DisplayName.ToLower().Contains("transverse stiffeners") )
                resultHeader = _dataSet.DisplayName;
            else
                resultHeader = tableHeader + " - " + _dataSet.DisplayName;
            return new ColorPlotDataChanged(result)
            {
                ElementColorCase = colorCase,
                TableHeader = resultHeader,
                PlottedPropertyName = GetDisplayName(column),
                LegendEntries = legendEntries,
                LegendNumberOfDecimals = column.NumberOfDecimals,
                ActualResultValueMap = resultToValueMap,
                Unit = GetUnit(column),
                Description = column.Description,
                Is3d = true
            };
        }

        /// <summary>
        /// Builds the same payload as GetColorPlotDataFor, with the same fallbacks and headers, but
        /// without its null-column guard.
        /// </summary>
        public ColorPlotDataChanged GetColorPlotToHideDataFor(IColumnMetaData column, bool isResult, List<object> allowedObjects = null)
        {
            if (!AreResultsMapped) return null;
            var mapper = new ImportResultToColorCodeMapper(_dataSet, _resultType, _tableMetaData, ConceptProvider);
            ElementColorCase colorCase;
            var result = mapper.GetDoubleResultToColorCodeMap(column, isResult, allowedObjects, out colorCase);
            if (colorCase == ElementColorCase.ElementColor)
                result = mapper.GetIntResultToColorCodeMap(column, allowedObjects, out colorCase);

            List<string> legendEntries = null;
            if (colorCase == ElementColorCase.ElementColor)
                result = mapper.GetStringResultToColorCodeMap(column, allowedObjects, out colorCase, out legendEntries);


            if (result == null) return null;
            var resultToValueMap = mapper.GetResultToValueMap(column, allowedObjects);
            string tableHeader = _scantlingType.ToString();
            if (tableHeader == "TransverseStiffener")
                tableHeader = "Transverse stiffeners";
            else
                tableHeader += "s";
            string resultHeader;
            if (_dataSet.DisplayName.ToLower().Contains("plates") || _dataSet.DisplayName.ToLower().Contains("stiffeners") || _dataSet.DisplayName.ToLower().Contains("transverse stiffeners") )
                resultHeader = _dataSet.DisplayName;
            else
                resultHeader = tableHeader + " - " + _dataSet.DisplayName;
            return new ColorPlotDataChanged(result)
            {
                ElementColorCase = colorCase,
                TableHeader = resultHeader,
                PlottedPropertyName = GetDisplayName(column),
                LegendEntries = legendEntries,
                LegendNumberOfDecimals = column.NumberOfDecimals,
                ActualResultValueMap = resultToValueMap,
                Unit = GetUnit(column),
                Description = column.Description,
                Is3d = true
            };
        }

     
        // Not supported, no colorplot of profiles in rule report excel sheets
        public object GetProfilePlotDataFor(IColumnMetaData column, bool usePercentColors)
        {
            return null;
        }

        //Force conceptprovider initialization
        public IEnumerable<IReferencable<Guid>> GetReferencables(IEnumerable<object> items)
        {
            // Each item is resolved once up front and the results are discarded.
            if (AreResultsMapped)
                foreach (var item in items)
                    ConceptProvider.GetConcept<IReferencable<Guid>>(item);
            // The returned sequence is lazy and calls GetConcept again each time it is enumerated.
            // Items without a concept are dropped.
            return !AreResultsMapped
                ? new IReferencable<Guid>[0]
                : items.Select(ConceptProvider.GetConcept<IReferencable<Guid>>)
                .Where(c => c != null);
        }

        /// <summary>
        /// An unmapped table has no result type and reads "not available".
        /// </summary>
        public String GetResultTypeString()
        {
            return _resultType?.Name ?? "not available";
        }
    }
}
