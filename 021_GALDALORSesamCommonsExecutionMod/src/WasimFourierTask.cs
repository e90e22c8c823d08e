/*
 * Runs SesamExecutableTask with a plain context, adding only a WASIM RequiredLicense attribute.
 */
namespace GALDALOR.Sesam.Commons.ExecutionModel {
  using OBBEBEX.One.TaskExecution.ExecutionModel;

  [RequiredLicense("WASIM", false)]
  public class WasimFourierTask : SesamExecutableTask<SesamExecutableContext> {
    #region construction
    public WasimFourierTask() { }
    #endregion
  }
}
