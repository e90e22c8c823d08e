/*
 * Adds nothing to WadamBaseTask beyond a Wadam_lite RequiredLicense attribute and a parameterless
 * constructor.
 */
namespace GALDALOR.Sesam.Commons.ExecutionModel {
  using OBBEBEX.One.TaskExecution.ExecutionModel;
  using OBBEBEX.Sesam.Commons.ExecutionModel;

  [RequiredLicense("Wadam_lite", false)]
  public class WadamLiteTask : WadamBaseTask {
    #region construction
    public WadamLiteTask() { }
    #endregion
  }
}
