namespace GALDALOR.Sesam.Commons.ExecutionModel {
  using OBBEBEX.One.TaskExecution.ExecutionModel;

  /// <summary>
  /// Plain process run under the "WASIM" license. The progress value is always 0.
  /// </summary>
  [RequiredLicense("WASIM", false)]
  public class WasimSolveTask : SesamExecutableTask<SesamExecutableContext> {
    #region construction
    public WasimSolveTask() { }
    #endregion
    /// <summary>
    /// Read the current operation progress value
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    protected override double ReadProgress(SesamExecutableContext context) {
      return 0;
    }
  }
}
