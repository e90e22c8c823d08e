/*
 * Reads the plate results of one data set from the results store and turns them into profile-plot
 * tables. The constructor takes the type of the first stored result and builds getters for the
 * key, plate id, panel id and value properties. If the data set is empty, no getters are built and
 * GetCompoundKeys returns nothing. GetCompoundKeys gives each distinct combination of key values.
 * GetResultsTable takes the value of largest magnitude per plate for each requested key and pivots
 * these into one row per plate and one column per last key value.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using GALDALOR.Commons.StructuralModel.Model;
  using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
  using GALDALOR.Nauticus.RuleInprocService.MetaData;
  using GALDALOR.Nauticus.RuleInprocService.Model;
  using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
  using GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers;

  public class ProfilePlotOnPlateResultsFacade
  {
    private readonly IResults _results;
    private readonly string _resultsPath;
    private readonly string _dataSetName;
    private readonly ConceptMap _conceptMap;
    private readonly string[] _keys;
    private Type _resultType;
    private PropertyGettersCache<string> _keyGetter;
    private Func<object, string> _plateIdGetter;
    private Func<object, string> _panelIdGetter;
    private Func<object, double> _valueGetter;

    public ProfilePlotOnPlateResultsFacade(IResults results, ConceptMap conceptMap, string resultsPath,
      string dataSetName, string panelScriptIdPropertyName, string plateScriptIdPropertyName,
      string valuePropertyName, string[] keys)
    {
      _results = results;
      _conceptMap = conceptMap;
      _resultsPath = resultsPath;
      _dataSetName = dataSetName;
      _keys = keys;

      // The getters are built for the type of the first result only, so every result in the data
      // set must have the properties that type has.
      _resultType = GetAllResults().FirstOrDefault()?.GetType();

      if (_resultType == null)
      {
        return;
      }

      _keyGetter = new PropertyGettersCache<string>(_resultType, _keys);
      _plateIdGetter = PropertyGettersCache<string>.GetDelegate(_resultType, plateScriptIdPropertyName);
      _panelIdGetter = PropertyGettersCache<string>.GetDelegate(_resultType, panelScriptIdPropertyName);
      _valueGetter = PropertyGettersCache<double>.GetDelegate(_resultType, valuePropertyName);
    }

    private bool HasResulst => _resultType != null;

    public IEnumerable<CompoundKey> GetCompoundKeys()
    {
      if (HasResulst == false)
      {
        return new CompoundKey[] { };
      }

      // Gives one key per result, with values in the order of _keys; Distinct then removes
      // repeated combinations.
      return GetAllResults().Select(
          result =>
            new CompoundKey(_keys.Select(key => _keyGetter.GetValue(key, result))))
        .Distinct();
    }

    private IEnumerable<object> GetAllResults()
    {
      // The path may hold a {CrossSectionName} placeholder, which is filled from the concept map.
      // The store is queried again on each call.
      var resultsPath = _resultsPath.Replace("{CrossSectionName}", _conceptMap.CrossSectionName);
      return _results[resultsPath][_dataSetName].AsEnumerable();
    }

    public IResultsTable GetResultsTable(CompoundKey keyPrefix, IEnumerable<CompoundKey> columnKeyValues)
    {
      // Each requested key is appended to keyPrefix to give the full key values. Cells for all
      // keys are gathered in parallel, so their order is not fixed, and the sorting below sets the
      // order of rows and columns.
      var plateProfilePlotData = columnKeyValues.AsParallel().SelectMany(
        columnKeyValue => GetPlateProfilePlotCells(keyPrefix.Keys.Concat(columnKeyValue.Keys)));

      // Cells of one plate from all columns are merged into one row. Rows are sorted by panel
      // name, then by strake name.
      var profilePlotData = plateProfilePlotData
        .GroupBy(c => c.RowLink).Select(ToRow)
        .OrderBy(c => c.PanelName)
        .ThenBy(c => c.StrakeName);

      // Each distinct last key value becomes one column, ordered by LoadCaseComparer.
      var columnKeys = plateProfilePlotData.Select(plotData => plotData.ColumnKey)
        .Distinct()
        .OrderBy(c => c, new LoadCaseComparer(-1));

      // Three text columns come first, then one numeric column per key. Each numeric column's
      // property name is the key's property name in square brackets. ToRow stores values under the
      // unbracketed name, and ProfilePlotOnPlateTable strips the brackets again to find them.
      var columModels = new CustomColumnMetaData[] { new("PanelName", typeof(string)) { CustomComparer = new ScriptIdComparer<ProfilePlotOnPlateRow>(c => c.PanelName) }, new("StrakeName", typeof(string)), new("PlateName", typeof(string)) { CustomComparer = new ScriptIdComparer<ProfilePlotOnPlateRow>(c => c.PlateName) } }
        .Concat(columnKeys.Select(key => new CustomColumnMetaData("[" + key.GetPropertyName() + "]", typeof(double))
        {
          DisplayName = key.ToString(),
          NumberOfDecimals = 1,
          IsProfilePlottable = true
        }));

      var tableMetaData = new CustomTableMetaData(columModels);
      
      return new ProfilePlotOnPlateTable(new ProfilePlotDataSet(_dataSetName, profilePlotData), tableMetaData);
    }

    private ProfilePlotOnPlateRow ToRow(IGrouping<ResultLink, ProfilePlotCell> row)
    {
      // A link that resolves to a concept other than a Plate throws InvalidCastException here.
      var plate = (Plate)_conceptMap.GetConcept(row.Key);

      return new ProfilePlotOnPlateRow(plate, row.ToDictionary(c => c.ColumnKey.GetPropertyName(), c => c.Value ));
    }

    private IEnumerable<ProfilePlotCell> GetPlateProfilePlotCells(IEnumerable<string> keyValues)
    {
      var keyValuesArrray = keyValues.ToArray();
      // The last key value names the column. For example, key values (A, B) give the column key
      // (B).
      var columnKey = new CompoundKey(new[] { keyValuesArrray.Last() });

      // A result matches only if its values for all configured keys equal keyValues in the same
      // order, so keyValues must hold one value per key. Each matching result is linked to its
      // plate and panel ids.
      var plateValuesForColumn = GetAllResults().Where(
          row => keyValuesArrray.SequenceEqual(_keys.Select(key => _keyGetter.GetValue(key, row))))
        .Select(row => new
        {
          RowLink = new ResultLink(_plateIdGetter.Invoke(row), _panelIdGetter.Invoke(row)),
          Value = _valueGetter.Invoke(row)
        });

      var groupByPlate = plateValuesForColumn.Select(c => new
      {
        c.RowLink,
        c.Value,
        AbsoluteValue = Math.Abs(c.Value)
      }).GroupBy(c => c.RowLink);

      // For each plate, the value with the largest absolute value wins and keeps its sign. Because
      // the comparison is strict, a tie keeps the later value: 3, -5, 5 go 3 to -5, then to 5.
      var maxValues = groupByPlate.Select(c => c.Aggregate((highest, current) =>
        highest.AbsoluteValue > current.AbsoluteValue ? highest : current));

      return maxValues.Select(c => new ProfilePlotCell
      {
        ColumnKey = columnKey,
        RowLink = c.RowLink,
        Value = c.Value,
      });
    }
  }
}
