using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities;
using System.Runtime.CompilerServices;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Tasks;

/// <summary>
/// This class is used to execute the Wasim structural executable.
/// </summary>
/// <seealso cref="SesamExecutableTask`1" />
public class WasimStruTask : SesamExecutableTask<WasimStruContext>
{
  private string inputErrorsDetectedMessage;

  /// <summary>Initializes a new instance of the WasimStruTask class.</summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public WasimStruTask()
  {
  }

  /// <summary>
  /// Gets or sets a message to attach to a general error message when input errors are detected in the Wadam.Lis file.
  /// </summary>
  public string InputErrorsDetectedMessage
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.inputErrorsDetectedMessage;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.inputErrorsDetectedMessage = value;
  }

  /// <summary>
  /// This method is responsible for the actual work that is to be done. It is called within the
  /// ExecuteTask method. The parameters have the same signatures as the signatures of the ExecuteTask method.
  /// </summary>
  /// <param name="scope">The scope of the execution.</param>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected override void ExecuteTask(IScope scope, WasimStruContext context)
  {
    // The scope id is set before the base run so that its messages and progress fall under the
    // structural analysis scope.
    this.ScopeId = "StructuralAnalysis";
    base.ExecuteTask(scope, context);
  }

  /// <summary>
  /// A task has to implement this method if it wants to perform any clean up tasks after the
  /// executable has exited.
  /// </summary>
  /// <param name="scope">The scope of the execution.</param>
  /// <param name="context">The context.</param>
  /// <param name="exitCode">The exit code of the application process.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected override void OnApplicationExit(
    IScope scope,
    WasimStruContext context,
    int exitCode)
  {
    // The same lis check as the other Wasim tasks is applied to the structural run.
    this.CheckLisFile(new WasimLisFile(context.LisPath), context);
  }
}
