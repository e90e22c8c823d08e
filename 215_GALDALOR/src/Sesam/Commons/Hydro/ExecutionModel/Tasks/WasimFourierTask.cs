using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Tasks;

/// <summary>
/// This class is used to execute the Wasim executable.
/// </summary>
/// <seealso cref="SesamExecutableTask`1" />
public class WasimFourierTask : SesamExecutableTask<WasimFourierContext>
{
  private string inputErrorsDetectedMessage;

  /// <summary>Initializes a new instance of the WasimFourierTask class.</summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public WasimFourierTask()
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
  protected override void ExecuteTask(IScope scope, WasimFourierContext context)
  {
    base.ExecuteTask(scope, context);
    // Every subfolder of fourier is handled; a missing fourier folder throws here, since the loop
    // is not caught.
    foreach (DirectoryInfo directory in new DirectoryInfo(Path.Combine(context.RunWorkingDirectory, "fourier")).GetDirectories())
    {
      string str1 = Path.Combine(directory.FullName, "wasim.solve_input");
      string str2 = Path.Combine(directory.FullName, "wasim.snap_input_0");
      // The folder label is the text after the last "against_". Example: "x_against_Hs2" gives
      // "Hs2".
      string folderName = new DirectoryInfo(directory.FullName).Name.Split(new string[1]
      {
        "against_"
      }, StringSplitOptions.RemoveEmptyEntries).Last<string>();
      // A folder with neither .array.hyd nor .array.f06 files is reported and gets no follow-up
      // runs.
      if (Directory.GetFiles(directory.FullName, "*.array.hyd").Length == 0 && Directory.GetFiles(directory.FullName, "*.array.f06").Length == 0)
      {
        File.AppendAllLines(context.CreateFourierArraysOutputLogPath, (IEnumerable<string>) new string[1]
        {
          $"No arrays were created for {folderName} when creating Fourier Arrays."
        });
        File.AppendAllLines(context.CreateFourierArraysOutputLogPath, (IEnumerable<string>) new string[1]
        {
          "Check that the solve analysis contains .array. files."
        });
        File.AppendAllLines(context.CreateFourierArraysOutputLogPath, (IEnumerable<string>) new string[1]
        {
          ""
        });
      }
      else
      {
        File.AppendAllLines(context.CreateFourierArraysOutputLogPath, (IEnumerable<string>) new string[1]
        {
          $"Done creating Fourier Arrays for {folderName}"
        });
        File.AppendAllLines(context.CreateFourierArraysOutputLogPath, (IEnumerable<string>) new string[1]
        {
          ""
        });
        if (context.RunSnapshotOnFourierDirectory)
        {
          File.AppendAllLines(context.CreateFourierArraysOutputLogPath, (IEnumerable<string>) new string[1]
          {
            $"Modifying the solve and snapshot input for {folderName}"
          });
          ExecutionEnvironment executionEnvironment1 = scope.ExecutionEnvironment;
          TaskParameters taskParameters1 = new TaskParameters();
          WasimSetupContext wasimSetupContext = new WasimSetupContext();
          wasimSetupContext.CurrentRunFolder = directory.FullName;
          wasimSetupContext.AnalysisName = context.AnalysisName;
          wasimSetupContext.WasimRunInputPath = str1;
          taskParameters1.Add<WasimSetupContext>(wasimSetupContext);
          TaskParameters taskParameters2 = taskParameters1;
          string parameterSetName = folderName;
          TaskParameters parameterSet = taskParameters2;
          // The setup and solve runs share the folder label as their parameter set name, so each
          // folder gets its own pair.
          ExecutionEnvironment environment1 = executionEnvironment1.CreateSubEnvironment(((IExecutableTask) context.WasimSetupTask).TaskName, (ISesamExecutableTask) context.WasimSetupTask, parameterSetName, parameterSet);
          scope.Tasks.ScheduleTaskInEnvironment(((IExecutableTask) context.WasimSetupTask).TaskName, environment1);
          // This value is passed as a file name that is read from, so it is resolved against the
          // folder of the solve input.
          string wasimSolveName = "wasim.sfd_solve";
          string folderName1 = Path.GetFileName(Path.GetDirectoryName(str1));
          WasimFourierTask.ModifySolveInput(str1, wasimSolveName, "wasim_run.fourier_", folderName1);
          // An empty solve name is never passed here, so both calls take the branch that merges
          // lines.
          WasimFourierTask.ModifySolveInput(str2, "wasim.snap_input_0", "wasim_run.snap_input_0.fourier_", folderName1);
          ExecutionEnvironment executionEnvironment2 = scope.ExecutionEnvironment;
          TaskParameters taskParameters3 = new TaskParameters();
          WasimSolveContext wasimSolveContext = new WasimSolveContext();
          wasimSolveContext.SolveName = "wasim.sfd_solve";
          string directoryName = Path.GetDirectoryName(context.WasimRunInputPath);
          wasimSolveContext.FullModelFolder = directoryName;
          string str3 = directory.FullName;
          wasimSolveContext.InputFolderFullPath = str3;
          wasimSolveContext.SkipCreateArraysParameter = context.SkipCreateArraysParameter;
          wasimSolveContext.WasimDiagnosticOpt = context.WasimDiagnosticOpt;
          wasimSolveContext.AdjustFactorOmega = context.AdjustFactorOmega;
          wasimSolveContext.CreateQtsResultFile = context.CreateQtsResultFile;
          taskParameters3.Add<WasimSolveContext>(wasimSolveContext);
          TaskParameters taskParameters4 = taskParameters3;
          string parameterSetName1 = folderName;
          TaskParameters parameterSet1 = taskParameters4;
          ExecutionEnvironment environment2 = executionEnvironment2.CreateSubEnvironment(((IExecutableTask) context.WasimSolveTask).TaskName, (ISesamExecutableTask) context.WasimSolveTask, parameterSetName1, parameterSet1);
          scope.Tasks.ScheduleTaskInEnvironment(((IExecutableTask) context.WasimSolveTask).TaskName, environment2);
        }
      }
    }
  }

  /// <summary>
  /// Modifies the solve input for wasim, by replacing the wasim.sol_parameters,
  /// replace the wasim.snap_inut_0 element for all the run folder and change the
  /// wasim.solve_input calculation slightly so that wasim never calculates arrays.
  /// </summary>
  /// <param name="wasimRunInputPath">The name of the solve input file.</param>
  /// <param name="wasimSolveName">The snapOptionsName to replace with.</param>
  /// <param name="wasimRunInputFileName">The name of the file that changes the solve.</param>
  /// <param name="folderName">The folder name.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static void ModifySolveInput(
    string wasimRunInputPath,
    string wasimSolveName,
    string wasimRunInputFileName,
    string folderName)
  {
    if (!File.Exists(wasimRunInputPath))
      return;
    string inputFileName = WasimFourierTask.GetInputFileName(wasimRunInputPath, wasimRunInputFileName);
    try
    {
      if (!string.IsNullOrEmpty(wasimSolveName))
      {
        string[] strArray1 = File.ReadAllLines(wasimRunInputPath);
        string[] strArray2 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(wasimRunInputPath), wasimSolveName));
        for (int index1 = 0; index1 < strArray1.Length; ++index1)
        {
          if (strArray1[index1].Equals("begindata optional"))
          {
            // Every line after "begindata optional" up to the next empty line is copied. The block
            // is placed, in its original order, ahead of the solve file. With no
            // empty line the loop runs past the end and the error is only logged.
            for (int index2 = index1 + 1; strArray1[index2] != ""; ++index2)
              strArray2 = ((IEnumerable<string>) strArray2).Take<string>(index2 - index1 - 1).Append<string>(strArray1[index2]).Concat<string>(((IEnumerable<string>) strArray2).Skip<string>(index2 - index1 - 1)).ToArray<string>();
          }
        }
        File.WriteAllLines(wasimRunInputPath, strArray2);
      }
      else
      {
        string str1 = File.ReadAllText(wasimRunInputPath);
        // The ordinal search cuts the text at the first occurrence; a match at index 0 is treated
        // like no match, so the name is appended.
        int num = str1.Contains("wasim.snap_input_0") ? str1.IndexOf("wasim.snap_input_0", StringComparison.Ordinal) : -1;
        if (num > 0)
          File.WriteAllText(wasimRunInputPath, str1[..num] + inputFileName);
        else
          File.WriteAllText(wasimRunInputPath, str1 + inputFileName);
      }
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

  /// <summary>A task has to implement this method if it wants to perform any clean up tasks after the
  /// executable has exited. The error messages from the executable can be read using this.ErrorMessage property. The task cant yet decide
  /// if it wants to give a fatal error message by saying Errors.Fatal or an error message by saying Errors.Error.</summary>
  /// <param name="scope">The scope of the execution.</param>
  /// <param name="context">The context.</param>
  /// <param name="exitCode">The exit code of the application process.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected override void OnApplicationExit(
    IScope scope,
    WasimFourierContext context,
    int exitCode)
  {
    // The lis check runs first, so the message written below reflects this run.
    this.CheckLisFile(new WasimLisFile(context.LisPath), context);
    try
    {
      if (string.IsNullOrEmpty(this.InputErrorsMessage))
        context.FourierErrorLogFile.WriteLine($"{DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} - No input errors detected by the postprocessor.");
      else
        context.FourierErrorLogFile.WriteLine($"{DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} - {this.InputErrorsMessage}");
    }
    catch (Exception ex)
    {
      new StreamWriter("errorlog_WFourierOnApplicationExit.txt", true, Encoding.ASCII)
      {
        AutoFlush = true
      }.WriteLine($"ERROR on {DateTime.Now.ToShortDateString()}:{DateTime.Now.ToShortTimeString()} - {ex.Message}: {ex.StackTrace}");
    }
  }

  /// <summary>
  /// Returns the first file beginning with the base name whose last underscore part is not an
  /// integer; when none exists it returns the empty string.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static string GetInputFileName(string parentPath, string baseName)
  {
    string[] files = Directory.GetFiles(Path.GetDirectoryName(parentPath), $"{baseName}*");
    for (int num = 0; num < files.Length; ++num)
    {
      int result;
      // A name ending in "_<number>" is skipped, so numbered variants never count as the input
      // file.
      if (!int.TryParse(Path.GetFileName(files[num]).Split('_', StringSplitOptions.None).Last<string>(), NumberStyles.Integer, (IFormatProvider) CultureInfo.InvariantCulture, out result))
        return files[num];
      files[num] = Path.GetFileName(files[num]);
    }
    return "";
  }
}
