using OBBEBEX.Common.Error;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities;
using QT;
using QT.GeometricOperations;
using QT.QTKernel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Tasks;

/// <summary>
/// This class is used to execute the Wasim executable.
/// </summary>
/// <seealso cref="GALDALOR.Sesam.Commons.ExecutionModel.SesamExecutableTask{GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts.WasimSnapshotContext}" />
public class WasimSnapshotTask : SesamExecutableTask<WasimSnapshotContext>
{
  private string inputErrorsDetectedMessage;

  /// <summary>Initializes a new instance of the WasimSnapshotTask class.</summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public WasimSnapshotTask()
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
  /// ExecuteTask method. The parameters have the same signatures as the signatures of the
  /// ExecuteTask method.
  /// </summary>
  /// <param name="scope">The scope of the execution.</param>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected override void ExecuteTask(IScope scope, WasimSnapshotContext context)
  {
    // A messenger is created for this task first, so that messages raised during the snapshot
    // belong to its own scope.
    shared.CreateNewMessengerWithinTask(scope, (SesamError) null);
    // The solve input has to be in place before the executable starts, as the run reads it.
    this.CopySolveInput(context);
    base.ExecuteTask(scope, context);
    // The end marker is written after the run so the log shows that this heading has finished.
    if (context.ConvergenceDetails || context.CreateTitleFileForViewerOnly)
      File.AppendAllLines(Path.Combine(context.WorkingDirectory, $"Snap{context.HeadingExtension}.log"), (IEnumerable<string>) new string[1]
      {
        $"End of {context.HeadingExtension} calculation"
      });
    // Data is reloaded only for full runs; a title-only run produces no new results to load.
    if (!context.CreateTitleFileForViewerOnly)
      context.WasimRunData.ReloadData();
    context.WasimRunData.SnapOptions.AddSnapshotTitleInfo(new SnapshotTitleInfo(context.SnapshotFile, (AxisSystem) null));
  }

  /// <summary>Copies the solve input.</summary>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private void CopySolveInput(WasimSnapshotContext context)
  {
    try
    {
      string solvePath = Path.Combine(context.WorkingDirectory, "wasim.solve_input");
      // Nothing is copied unless saving is asked for and the source exists.
      if (!context.SaveSolveInput || !File.Exists(context.SolveInputPath))
        return;
      File.Copy(context.SolveInputPath, solvePath, true);
      this.ModifySolveInput(solvePath, context.WorkingDirectory, context);
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex);
      new StreamWriter("errorlog_CopySolveInput.txt", true, Encoding.ASCII)
      {
        AutoFlush = true
      }.WriteLine($"ERROR {DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} {ex.Message} {ex.StackTrace}");
    }
  }

  /// <summary>Modifies the solve input.</summary>
  /// <param name="solvePath">The solve path.</param>
  /// <param name="parentName">Name of the parent file.</param>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private void ModifySolveInput(
    string solvePath,
    string parentName,
    WasimSnapshotContext context)
  {
    try
    {
      string headerAndParameter = this.CreateHeaderAndParameter();
      string[] strArray1 = File.ReadAllLines(solvePath);
      // One extra slot holds the header; every original line moves down by one.
      string[] strArray2 = new string[strArray1.Length + 1];
      strArray2[0] = headerAndParameter;
      Array.Copy((Array) strArray1, 0, (Array) strArray2, 1, strArray1.Length);
      // The sixth line from the end is overwritten with the title. The input must therefore have
      // at least five lines, or the index falls onto the header or out of range and the error is
      // only logged.
      strArray2[strArray2.Length - 6] = $"data title solve input for snapshot {context.HeadingExtension}";
      File.WriteAllLines(solvePath, strArray2);
      FileInfo fileInfo1 = new FileInfo(solvePath);
      // Files of 1212 bytes or less are taken as having no usable content, so no size is recorded
      // and no checks follow.
      if (fileInfo1.Length <= 1212L)
        return;
      // The size is kept in whole mebibytes, rounded down. Example: 5,767,168 bytes gives 5.
      context.WasimSolveFileSize = (int) (fileInfo1.Length / 1048576L);
      // The diagnosis below is only written for auxiliary snapshots whose scope already has
      // errors.
      if (!context.AuxiliarySnapshot || this.ScopedEnvironment.Scope.Errors.CleanSlate)
        return;
      context.AdditionalOutPutFile.AppendLine($"Snapshot {context.HeadingExtension} failed and that could be caused by an output error when writing snapshot.");
      WasimLisFile lis;
      this.CheckLisFile(lis = new WasimLisFile(context.LisPath), context);
      FileInfo fileInfo2 = new FileInfo(Path.Combine(context.RunWorkingDirectory, "wasim.solve_input"));
      FileInfo fileInfo3 = new FileInfo(Path.Combine(context.RunWorkingDirectory, "wasim.lis"));
      // The sizes are compared in mebibytes within 0.1 of the stored size to guess at the cause of
      // the failure.
      if (fileInfo2.Exists && ((double) fileInfo2.Length / 1048576.0).IsCloseTo((double) context.WasimSolveFileSize, 0.1))
        context.AdditionalOutPutFile.AppendLine("Solve input file is closed. Check if RbmFatigue is not supported for this version of Wasim.");
      else if (fileInfo3.Exists && ((double) fileInfo3.Length / 1048576.0).IsCloseTo((double) context.WasimOutputFileSize, 0.1))
        context.AdditionalOutPutFile.AppendLine("It is likely that this is an isolated input error in SolData element. Please rerun the Wasim solve with snapshot");
      else
        context.AdditionalOutPutFile.AppendLine("Solve input file and cannot be confirmed, but not likely caused by an error in INCLUDE statement");
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex);
      new StreamWriter("errorlog_ModifySolveInput.txt", true, Encoding.ASCII)
      {
        AutoFlush = true
      }.WriteLine($"ERROR {DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} {ex.Message} {ex.StackTrace}");
    }
  }

  /// <summary>Creates the header and parameter.</summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private string CreateHeaderAndParameter()
  {
    try
    {
      // The header marks the input as produced by the program, with the mandatory block written
      // before the original lines.
      return $"begindata mandatory{Environment.NewLine}parameter(wasimGenerated=1){Environment.NewLine}enddata mandatory{Environment.NewLine}";
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex);
      new StreamWriter("errorlog_CreateHeaderAndParameter.txt", true, Encoding.ASCII)
      {
        AutoFlush = true
      }.WriteLine($"ERROR {DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} {ex.Message} {ex.StackTrace}");
      return "";
    }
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
    WasimSnapshotContext context,
    int exitCode)
  {
    // The lis check runs in snapshot mode for this task.
    this.CheckLisFile(new WasimLisFile(context.LisPath), context, isSnapshotCalculation: true);
  }
}
