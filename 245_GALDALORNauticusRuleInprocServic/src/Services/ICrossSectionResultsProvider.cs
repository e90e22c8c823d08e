using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.RuleInprocService.Services
{
  /// <summary>
  ///   Service that returns the CrossSectionResults for the given item.
  /// </summary>
  public interface ICrossSectionResultsProvider
  {
    /// <summary>
    ///   Gets the CrossSectionResults for the given item.
    /// </summary>
    /// <param name="item"> Workspace item. </param>
    /// <returns> The result. </returns>
    IEnumerable<CrossSectionResult> GetCrossSectionResultsFor(IWorkspaceItem item);
  }
}
