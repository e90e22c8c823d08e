/*
 * Lists compound keys and builds a results table for a key prefix and chosen column keys.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
  public interface IProfilePlotOnEppResultsFacade
  {
    IResultsTable GetResultsTable ( CompoundKey keyPrefix, IEnumerable<CompoundKey> columnsCompoundKeys);

    IEnumerable<CompoundKey> GetCompoundKeys();
  }
}
