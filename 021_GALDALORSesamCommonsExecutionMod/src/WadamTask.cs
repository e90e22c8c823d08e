/*
 * Adds nothing to WadamBaseTask beyond a WADAM RequiredLicense attribute and a parameterless
 * constructor.
 */
namespace GALDALOR.Sesam.Commons.ExecutionModel {
  using OBBEBEX.One.TaskExecution.ExecutionModel;
  using OBBEBEX.Sesam.Commons.ExecutionModel;

  [RequiredLicense("WADAM", false)]
  public class WadamTask : WadamBaseTask {
    #region construction
    public WadamTask() { }
    #endregion
  }
}
