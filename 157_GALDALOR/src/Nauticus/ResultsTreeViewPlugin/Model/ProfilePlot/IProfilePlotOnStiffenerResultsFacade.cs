/*
 * Same signatures as the EPP facade: list compound keys and build a results table for a key prefix
 * and column keys.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
  public interface IProfilePlotOnStiffenerResultsFacade
  {
    IResultsTable GetResultsTable ( CompoundKey keyPrefix, IEnumerable<CompoundKey> columnsCompoundKeys );

    IEnumerable<CompoundKey> GetCompoundKeys();
  }
}
