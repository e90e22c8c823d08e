using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities;
using QT;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Tasks;

/// <summary>
/// This class is used to execute the Wasim executable.
/// </summary>
/// <seealso cref="SesamExecutableTask`1" />
public class WasimSolveTask : SesamExecutableTask<WasimSolveContext>
{
  private string inputErrorsDetectedMessage;

  /// <summary>Initializes a new instance of the WasimSolveTask class.</summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public WasimSolveTask()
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
  protected override void ExecuteTask(IScope scope, WasimSolveContext context)
  {
    base.ExecuteTask(scope, context);
    // The copied restart file is removed after the solve so that it is not used by the runs
    // scheduled next.
    if (context.OrcaFleXtoWadamOutput)
      FileEx.Delete(Path.Combine(context.RunWorkingDirectory, "wadam.savres.hyd"));
    WasimFourierTask wasimFourierTask = new WasimFourierTask();
    ExecutionEnvironment executionEnvironment1 = scope.ExecutionEnvironment;
    TaskParameters arguments = new TaskParameters();
    arguments.Add<WasimFourierContext>(new WasimFourierContext()
    {
      RunWorkingDirectory = context.RunWorkingDirectory,
      WorkingDirectory = context.WorkingDirectory,
      SolveName = context.SolveName
    });
    // The Fourier step is scheduled after every solve in its own sub environment, sharing the run
    // and working directories.
    ExecutionEnvironment executionEnvironment2 = executionEnvironment1.CreateSubEnvironment("WasimFourier", (ISesamExecutableTask) wasimFourierTask, arguments);
    scope.Tasks.ScheduleTaskInEnvironment("WasimFourier", executionEnvironment2);
    // Crack growth is skipped when not asked for, or when the version test against v3.21.00 holds.
    if (!context.RunFatigueCrackGrowthTask || context.WasimVersion.IsHigherOrEqualSmallerThan("v3.21.00"))
      return;
    FatigueCrackGrowthTask crackGrowthTask = new FatigueCrackGrowthTask();
    ExecutionEnvironment executionEnvironment3 = scope.ExecutionEnvironment;
    TaskParameters taskParameters1 = new TaskParameters();
    WasimSetupContext innerSetupContext = context.InnerSetupContext;
    // The crack growth run reuses the setup context of the solve instead of building a new one.
    taskParameters1.Add<WasimSetupContext>(innerSetupContext);
    TaskParameters taskParameters2 = taskParameters1;
    ExecutionEnvironment environment = executionEnvironment3.CreateSubEnvironment("FatigueCrackGrowth", (ISesamExecutableTask) crackGrowthTask, taskParameters2);
    scope.Tasks.ScheduleTaskInEnvironment("FatigueCrackGrowth", environment);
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
    WasimSolveContext context,
    int exitCode)
  {
    this.CheckLisFile(new WasimLisFile(context.LisPath), context);
    try
    {
      // Each exit appends exactly one line to the input error log, whether or not errors were
      // found.
      if (string.IsNullOrEmpty(this.InputErrorsMessage))
        context.InputErrorsLogFile.WriteLine($"{DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} - No input errors detected by the postprocessor.");
      else
        context.InputErrorsLogFile.WriteLine($"{DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} - {this.InputErrorsMessage}");
    }
    catch (Exception ex)
    {
      new StreamWriter("errorlog_WSolveOnApplicationExit.txt", true, Encoding.ASCII)
      {
        AutoFlush = true
      }.WriteLine($"ERROR on {DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} - {ex.Message}: {ex.StackTrace}");
    }
  }

  /// <summary>
  /// This method is responsible for reading the progress made so far in the executable.
  /// </summary>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected override double ReadProgress(WasimSolveContext context) => WasimInfo.ReadSolveProgress(context.RunWorkingDirectory);
}
