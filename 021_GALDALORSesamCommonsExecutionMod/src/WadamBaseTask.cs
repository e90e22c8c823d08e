using OBBEBEX.Sesam.Commons.ExecutionModel;
using OBBEBEX.One.TaskExecution.ExecutionModel;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ExecutionModel {
  /// <summary>
  /// Shared behaviour of the Wadam tasks: input error check, FEM file preparation and restart file
  /// handling.
  /// </summary>
  public abstract class WadamBaseTask : SesamExecutableTask<WadamAnalysisContext> {
    protected WadamBaseTask() {
    }


    /// <summary>
    /// Gets the text to show in the status
    /// when the input errors are detected.
    /// </summary>
    public string InputErrorsDetectedMessage { get; set; }


    protected override void ExecuteTask(IScope scope, WadamAnalysisContext context) {
      // Reported errors stop the task before any file is written or process is started.
      if (context.InputErrorsDetected) {
        scope.Failure(InputErrorsDetectedMessage + " " + context.InputErrorsInfo);
        return;
      }

      if (context.ExecuteWadam) {
        // Input files must exist in the working directory before the process starts.
        CopyFemFiles(context);
        base.ExecuteTask(scope, context);
      } else {
        scope.Completed("WADAM input files prepared.");
      }
    }

    private void CopyFemFiles(
      WadamAnalysisContext context) {
      // With no FEM models, nothing is written, and the restart file is not moved after the run.
      if (context.FemModels != null && context.FemModels.Count > 0) {
        var fileDest =
          this.WorkingDirectory + "\\" +
          context.Name + ".fem";
        // Overwrites any existing "<Name>.fem".
        using (var writer = new StreamWriter(fileDest)) {
          writer.WriteLine(context.Wadam1FemContentAll);
        }

        foreach (var femModel in context.FemModels) {
          var file = Path.Combine(
            femModel.Directory,
            Path.GetFileName(femModel.Name));
          var fileTo = Path.Combine(
            this.WorkingDirectory,
            Path.GetFileName(file));

          // Element type 0 selects the ELEMENT cards passed to the transform.
          FemFileTransformHelper.TransformModel(
            file,
            0,
            femModel.Transform,
            fileTo);
        }
      }
    }

    /// <summary>
    /// Action to execute when the process foo exits.
    /// </summary>
    /// <param name="scope"></param>
    /// <param name="context"></param>
    /// <param name="exitCode"></param>
    protected override void OnApplicationExit(
      IScope scope, WadamAnalysisContext context, int exitCode) {

      // Uses the same FEM-model condition as CopyFemFiles, so the move happens only for runs that
      // prepared FEM files.
      if (context.ExecuteWadam &&
          context.FemModels != null && context.FemModels.Count > 0) {
        MoveSaveRestartFile(context);
      }
    }

    /// <summary>
    /// Read the current operation progress value
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    protected override double ReadProgress(WadamAnalysisContext context) {
      return 0;
    }

    /// <summary>
    /// Update status when the task is running (not finished)
    /// </summary>
    /// <param name="scope"></param>
    /// <param name="context"></param>
    /// <param name="process"></param>
    protected override void UpdateStatus(
      IScope scope, WadamAnalysisContext context, Process process) {
    }

    /// <summary>
    /// Renames the fixed "$Restr9.scr" to "&lt;Name&gt;.scr" in the working directory, then copies
    /// it to OutputFileDirectory, overwriting an existing copy.
    /// </summary>
    private void MoveSaveRestartFile(
      WadamAnalysisContext context) {
      var fileFrom =
            this.WorkingDirectory + "\\$Restr9.scr";
      var fileNameTo = context.Name + ".scr";
      var fileTo =
            this.WorkingDirectory + "\\" + fileNameTo;
      var generateInputFile = context.GenerateInputFile;
      if (generateInputFile && File.Exists(fileFrom)) {
        // Save Restart fil will not be created if input file is not generated
        if (File.Exists(fileTo)) {
          File.Delete(fileTo);
        }
        File.Move(fileFrom, fileTo);

        // Copy the save restart file to DSM_EXT_OUT directory
        File.Copy(
          fileTo,
          Path.Combine(
            context.OutputFileDirectory,
            fileNameTo), true);
      }
    }
  }
}
