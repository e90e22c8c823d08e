/*
 * Fills in missing or partial paths on an argument set in place. SetDefaultArguments runs in a
 * fixed order: the input path is made absolute first, the output path is derived from it, and the
 * ses and log paths are derived from the output path, so reordering the calls would build them
 * from unset or relative values. Each path goes through the same cases: empty takes a name built
 * from another file, a directory gets that name appended, and a bare name gets a default
 * extension. A relative name is put in the input or output directory, while a rooted one stays as
 * it is because Path.Combine returns a rooted second argument unchanged.
 */
using System.IO;

namespace GALDALOR.Sesam.Converters.Common.Services.ConversionArguments
{
   public class DefaultArguments
   {
      public static void SetDefaultArguments(IArguments arguments, string workingDir)
      {
         SetFullInputPath(arguments, workingDir);
         SetDefaultOutput(arguments);
         SetDefaultSesPath(arguments);
         SetDefaultLog(arguments);
      }

      /// <summary>
      /// Example: C:\work\model.fem gives C:\work\model_conv_failed_log.txt.
      /// </summary>
      public static string GetEmergencyLogPath(string inputPath)
      {
         return Path.Combine(Path.GetDirectoryName(inputPath), Path.GetFileNameWithoutExtension(inputPath) + "_conv_failed_log.txt");
      }

      private static void SetDefaultSesPath(IArguments arguments)
      {
         // The ses path is set only for the SesamToNastran direction and left untouched otherwise.
         if (!arguments.NastranToSesam)
         {
            if (string.IsNullOrWhiteSpace(arguments.SesPath))
            {
               arguments.SesPath = SetToOutputDir(arguments, GetSesName(arguments));
            }
            else if (IsDirectory(arguments.SesPath))
            {
               arguments.SesPath = Path.Combine(arguments.SesPath, GetSesName(arguments));
            }
            else if (!Path.HasExtension(arguments.SesPath))
            {
               // A bare name such as result becomes result.ses in the output directory.
               var path = arguments.SesPath + ".ses";
               arguments.SesPath = SetToOutputDir(arguments, path);
            }
            else
            {
               arguments.SesPath = SetToOutputDir(arguments, arguments.SesPath);
            }
         }
      }

      private static void SetFullInputPath(IArguments arguments, string workingDir)
      {
         // Path.Combine returns InputPath unchanged when it is already rooted, so only relative
         // inputs are joined to workingDir.
         arguments.InputPath = Path.Combine(workingDir, arguments.InputPath);
      }

      private static void SetDefaultOutput(IArguments arguments)
      {
         if (string.IsNullOrWhiteSpace(arguments.OutputPath))
         {
            // Example: in SesamToNastran, input C:\m\beam.fem gives C:\m\beam.bdf; in
            // NastranToSesam, input C:\m\beam.bdf gives C:\m\beamT1.fem.
            arguments.OutputPath = SetToInputDir(arguments, GetOutputName(arguments));
         }
         else if (IsDirectory(arguments.OutputPath))
         {
            arguments.OutputPath = Path.Combine(arguments.OutputPath, GetOutputName(arguments));
         }
         else if (!Path.HasExtension(arguments.OutputPath))
         {
            var path = arguments.OutputPath + GetOutputExtension(arguments);
            arguments.OutputPath = SetToInputDir(arguments, path);
         }
         else
         {
            arguments.OutputPath = SetToInputDir(arguments, arguments.OutputPath);
         }
      }

      private static string GetOutputName(IArguments arguments)
      {
         return Path.GetFileNameWithoutExtension(arguments.InputPath) + GetOutputExtension(arguments);
      }

      private static string GetSesName(IArguments arguments)
      {
         return Path.GetFileNameWithoutExtension(arguments.InputPath) + ".ses";
      }

      private static bool IsDirectory(string path)
      {
         // A path ending in a directory separator, such as C:\out\, has an empty file name; C:\out
         // without the separator is treated as a file name.
         return Path.GetFileName(path) == string.Empty;
      }

      private static string GetOutputExtension(IArguments arguments)
      {
         if (!arguments.NastranToSesam)
         {
            return ".bdf";
         }
         else
         {
            return "T1.fem";
         }
      }

      private static void SetDefaultLog(IArguments arguments)
      {
         if (string.IsNullOrWhiteSpace(arguments.LogPath))
         {
            arguments.LogPath = SetToOutputDir(arguments, GetLogName(arguments));
         }
         else if (IsDirectory(arguments.LogPath))
         {
            arguments.LogPath = Path.Combine(arguments.LogPath, GetLogName(arguments));
         }
         else if (!Path.HasExtension(arguments.LogPath))
         {
            // A bare log name goes beside the output file with .txt added, e.g. run becomes
            // C:\m\run.txt for output C:\m\beamT1.fem.
            arguments.LogPath = Path.Combine(Path.GetDirectoryName(arguments.OutputPath), arguments.LogPath + ".txt");
         }
         else
         {
            arguments.LogPath = Path.Combine(Path.GetDirectoryName(arguments.OutputPath), arguments.LogPath);
         }
      }

      private static string GetLogName(IArguments arguments)
      {
         // The log is named after the output file, not the input: output beamT1.fem gives
         // beamT1.txt.
         return Path.GetFileNameWithoutExtension(arguments.OutputPath) + ".txt";
      }

      private static string SetToOutputDir(IArguments arguments, string path)
      {
         return Path.Combine(Path.GetDirectoryName(arguments.OutputPath), path);
      }

      private static string SetToInputDir(IArguments arguments, string path)
      {
         return Path.Combine(Path.GetDirectoryName(arguments.InputPath), path);
      }
   }
}
