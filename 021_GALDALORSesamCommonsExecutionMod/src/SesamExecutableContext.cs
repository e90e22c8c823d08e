/*
 * Holds per-run settings shared by Sesam tasks: arguments, name, working directory, input errors
 * and termination message.
 */
namespace GALDALOR.Sesam.Commons.ExecutionModel {
  public class SesamExecutableContext {
    public string Arguments { get; set; }
    public string Name { get; set; }
    public string WorkingDirectory { get; set; }

    public bool InputErrorsDetected { get; set; } = false;

    public string InputErrorsInfo { get; set; }

    public string TerminationMessage { get; set; }
  }
}
