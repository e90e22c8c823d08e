using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.RuleInprocService.TaskModel
{
  /// <summary>
  /// Chooses the runner by rule category together with rule edition.
  /// </summary>
  public interface ITaskModelRunnerProvider
  {
    /// <summary>
    /// Returns the TaskModelRunner corresponding to the given RuleCategory and RuleEdition
    /// </summary>
    /// <param name="ruleCategory">The RuleCategory for the task model runner: Hull, Machinery,...</param>
    /// <returns>The corresponding task model runner</returns>
    ITaskModelRunner GetTaskModelRunner(RuleCategories ruleCategory, int ruleEdition);
  }
}
