using OBBEBEX.Common.Exceptions;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Tasks;

/// <summary>
/// This class is used to execute the wadam executable.
/// </summary>
/// <seealso cref="GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts.WadamAnalysisContext" />
public abstract class WadamBaseTask : SesamExecutableTask<WadamAnalysisContext>
{
  private string inputErrorsDetectedMessage;

  /// <summary>Initializes a new instance of the WadamBaseTask class.</summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected WadamBaseTask()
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
  protected override void ExecuteTask(IScope scope, WadamAnalysisContext context)
  {
    // The executable runs first, so the restart file it writes exists before it is moved below.
    base.ExecuteTask(scope, context);
    // Restart files are only kept for runs with this option set; other runs leave wadam.savres.hyd
    // where the solver wrote it.
    if (!context.OrcaFleXtoWadamOutput)
      return;
    WadamBaseTask.MoveSaveRestartFile(context);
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
    WadamAnalysisContext context,
    int exitCode)
  {
    // The lis file is read only after the process has exited, so its final status and errors are
    // complete.
    this.CheckLisFile(new WadamLisFile(context.LisPath), context);
  }

  /// <summary>
  /// This method is responsible for reading the progress made so far in the executable.
  /// </summary>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected override double ReadProgress(WadamAnalysisContext context) => WasimInfo.ReadSolveProgress(context.WorkingDirectory);

  /// <summary>
  /// Update the execution status based on the feedback from the executable and/or the deterministic content.
  /// </summary>
  /// <param name="scope">The scope of the execution.</param>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected override void UpdateStatus(
    IScope scope,
    WadamAnalysisContext context,
    Process process)
  {
    // While the solver is still writing, the lis file may be missing, partial or locked; any
    // failure to read it leaves the progress unchanged until the next poll.
    WadamLisFile wadamLisFile;
    try
    {
      wadamLisFile = new WadamLisFile(context.LisPath);
    }
    catch (FileNotFoundException ex)
    {
      return;
    }
    catch (DirectoryNotFoundException ex)
    {
      return;
    }
    catch (FileFormatException ex)
    {
      return;
    }
    catch (Exception ex)
    {
      return;
    }
    // Until the lis file reports a normal end, progress is capped at 95 percent of the solve
    // progress, so 1.0 only follows a normal end. Example: a solve progress of 40 gives 38. An
    // invalid value keeps the previous progress.
    this.Progress = wadamLisFile.Status == WadamLisFile.ExecutionStatus.ProgramNormalEnd ? 1.0 : ((WasimInfo.ReadSolveProgress(context.WorkingDirectory) * 0.95).IsValid() ? WasimInfo.ReadSolveProgress(context.WorkingDirectory) * 0.95 : this.Progress);
  }

  /// <summary>Move the save restart file.</summary>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static void MoveSaveRestartFile(WadamAnalysisContext context)
  {
    // Deleting first means the folder holds no older restart files, so the working file simply
    // becomes the previous one.
    if (context.DeleteCurrentPreviousRestart)
      WadamBaseTask.DeleteSaveRestartFile(context);
    string str1 = Path.Combine(context.WorkingDirectory, "wadam.savres.hyd");
    string externalSaveRestartFolder = WadamBaseTask.GetSaveRestartFolder(context);
    string path2 = Path.Combine(externalSaveRestartFolder, "WadamPrevious.savres.hyd");
    try
    {
      FileInfo fileInfo1 = new FileInfo(str1);
      FileInfo fileInfo2 = new FileInfo(path2);
      // The folder is created even when there is no restart file to move.
      if (!DirectoryEx.Exists(externalSaveRestartFolder))
        DirectoryEx.CreateDirectoryEx(externalSaveRestartFolder, new int?(0));
      // An empty or missing restart file is never kept, so a failed run cannot replace a usable
      // previous file.
      if (!fileInfo1.Exists || fileInfo1.Length <= 0L)
        return;
      if (fileInfo2.Exists)
      {
        // Equal access times show the previous file is already the one in use, so nothing is
        // rotated.
        if (new FileInfo(context.SaveRestartFilePath).LastAccessTime.CompareTo(fileInfo2.LastAccessTime) == 0)
          return;
        bool flag = File.Exists(Path.Combine(externalSaveRestartFolder, "WadamCurrent.savres.hyd"));
        // With Current disabled only one generation is kept: the previous file is replaced by the
        // new one.
        if (context.DisableCurrent)
        {
          File.Delete(path2);
          FileEx.Move(str1, path2);
        }
        else
        {
          // The first previous file is kept as Current; once Current exists it is never
          // overwritten, and older previous files are discarded.
          if (!flag)
            FileEx.Move(path2, Path.Combine(externalSaveRestartFolder, "WadamCurrent.savres.hyd"));
          else
            File.Delete(path2);
          FileEx.Move(str1, path2);
        }
      }
      else
        FileEx.Move(str1, path2);
    }
    catch (Exception ex)
    {
      // Failures are logged and swallowed, so the copy back below still runs and the task itself
      // does not fail.
      Console.WriteLine(ex);
      // The relative path puts this log in the process working directory, not in the run folder.
      new StreamWriter("errorlog_MoveSaveRestartFile.txt", true, Encoding.ASCII)
      {
        AutoFlush = true
      }.WriteLine($"ERROR {DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} {ex.Message} {ex.StackTrace}");
    }
    // The chosen restart file is copied back into the working directory so that the next run can
    // start from it.
    WadamBaseTask.CopySaveRestartFile(context);
  }

  /// <summary>Delete the save restart files, Backup and Current.</summary>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static void DeleteSaveRestartFile(WadamAnalysisContext context)
  {
    string saveRestartFolder = WadamBaseTask.GetSaveRestartFolder(context);
    try
    {
      if (!DirectoryEx.Exists(saveRestartFolder))
        return;
      // Only files ending in .savres.hyd are removed; other files and the folder itself stay.
      foreach (string file in Directory.GetFiles(saveRestartFolder, "*.savres.hyd"))
        File.Delete(file);
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex);
      new StreamWriter("errorlog_DeleteSaveRestartFile.txt", true, Encoding.ASCII)
      {
        AutoFlush = true
      }.WriteLine($"ERROR {DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} {ex.Message} {ex.StackTrace}");
    }
  }

  /// <summary>
  /// Set the SaveRestart() file to its initial value, which is
  /// external/saveRestart/WadamCurrent.savres.hyd
  /// </summary>
  /// <param name="context">The context.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static void CopySaveRestartFile(WadamAnalysisContext context)
  {
    try
    {
      // With Current disabled the target points at the previous file, since no Current file is
      // kept.
      if (context.DisableCurrent)
        context.SaveRestartTargetPath = Path.Combine(WadamBaseTask.GetSaveRestartFolder(context), "WadamPrevious.savres.hyd");
      // With no restart file to copy, the working directory is left without wadam.savres.hyd.
      if (!File.Exists(context.SaveRestartFilePath))
        return;
      File.Copy(context.SaveRestartFilePath, Path.Combine(context.WorkingDirectory, "wadam.savres.hyd"), true);
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex);
      new StreamWriter("errorlog_CopySaveRestartFile.txt", true, Encoding.ASCII)
      {
        AutoFlush = true
      }.WriteLine($"ERROR {DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} {ex.Message} {ex.StackTrace}");
    }
  }

  /// <summary>
  /// Get the folder for the save restart file.
  /// </summary>
  /// <param name="context">The current context.</param>
  /// <returns>The folder path.</returns>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static string GetSaveRestartFolder(WadamAnalysisContext context) => Path.Combine(context.SaveRestartFolder, "saveRestart");
}
