using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.RuleInprocService.Services
{
  /// <summary>
  ///   Service that returns the ImportDiagnosisResults for the given item and removes the messages from the messagelog
  /// </summary>
  public interface IImportDiagnosticsResultsProvider
  {
    /// <summary>
    ///   Gets the ImportDiagnosisResults for the given item.
    /// will only return one element in the list. this element contain a list of messages for the  crosssection
    /// </summary>
    /// <param name="item"> Workspace item. </param>
    /// <returns> The result. </returns>
    IEnumerable<ImportDiagnosis> GetImportDiagnosisObjectsFor(IWorkspaceItem item);

    /// <summary>
    /// Importdiagnostics are stored in the messgelog when the check are done. They should be removed when the first loaded or if 
    /// they have no importance anymore as after a csis recalc
    /// </summary>
    /// <param name="item"></param>
    void ClearAllImportDiagnosticsFor(IWorkspaceItem item);
  }
}
