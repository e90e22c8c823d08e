/*
 * Presents several data sets as one: enumeration yields every item of each inner set, set after
 * set. Filtering by an x position is passed to each inner set that supports it, and the results
 * are wrapped in a new merged set with the same name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;

public class MergedImportDataSet : IDataSet
{
  /// <summary>
  /// Stored as given, so enumerating this set re-reads the source sequence each time.
  /// </summary>
  private readonly IEnumerable<IDataSet> _dataSets;

  public MergedImportDataSet(string name, IEnumerable<IDataSet> dataSets)
  {
    _dataSets = dataSets;
    Name = name;
    DisplayName = name;
  }

  public IEnumerator<object> GetEnumerator()
  {
    return _dataSets.SelectMany(c => c).GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

  public string Name { get; }
  public string DisplayName { get; set; }

  public MergedImportDataSet GetDataSetForXPosition(double xPosInmm, int xPosColumnIndex)
  {
    var mergedDataSets = new List<IDataSet>();
    foreach (var dataSet in _dataSets)
    {
      // Inner sets without IDataSetFilter are left out of the result rather than kept unfiltered;
      // if none support it, the returned set enumerates nothing.
      if (dataSet is IDataSetFilter filter)
      {
        mergedDataSets.Add(filter.GetDataSetForXPosition(xPosInmm, xPosColumnIndex));
      }
    }
    return new MergedImportDataSet(Name, mergedDataSets);
  }
}
