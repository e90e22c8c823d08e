/*
 * Reads command-line switches in two passes, each switch optionally followed by = and a value. The
 * constructor looks only for -userpath and fixes the log file path from it.
 * CompleteCommandLineArgumentInterpreter then reads the other switches and derives the map, load,
 * model, result and result-copy paths. Until it runs, those string properties are null and the
 * flags false. The factory wraps the constructor so callers hold the interface type.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public static class CommandLineArgumentInterpreterFactory
    {
        public static ICommandLineArgumentInterpreter Create(string[] args)
        {
            return new CommandLineArgumentInterpreter(args);
        }
    }

    public class CommandLineArgumentInterpreter : ICommandLineArgumentInterpreter
    {
        public CommandLineArgumentInterpreter(string[] args)
        {
            // Without -userpath this stays empty, so the log file is the bare name, relative to
            // the working directory.
            UserPath = string.Empty;
            foreach (string arg in args)
            {
                // Only the text between the first and any second = becomes the value; a switch
                // without = gets an empty value.
                string[] splitArg = Regex.Split(arg, "=");
                string argValue = string.Empty;
                if (splitArg.Length > 1)
                {
                    argValue = splitArg[1].Trim();
                }

                // Names are matched exactly and case-sensitively after trimming, and a later
                // -userpath overwrites an earlier one.
                if (splitArg[0].Trim() == "-userpath") // The path of the DOS-prompt
                {
                    UserPath = argValue;
                }
            }
            LogFileName = Path.Combine(UserPath, "SuperElementResult.log");
        }

        public void CompleteCommandLineArgumentInterpreter(string[] args)
        {
            string filePath = string.Empty;
            string resultFilePrefix = string.Empty;
            string loadFilePrefix = string.Empty;
            string resultFile = string.Empty;
            string modelFilePrefix = string.Empty;
            string mapFile = string.Empty;
            bool transferLoadToResultFile = false; // Default value
            bool convertToBeamLoad = false; // Default value
            bool usingLocalStresses = false; // Default value
            bool dbgInfo = false; // Default value
            bool writeResultFileCopy = false; // Default value
            CoreDefinitions.SifFileType outputFileType = CoreDefinitions.SifFileType.SiuType; // Default value
            bool inMemoryHandling = false; // Default value

            // Unknown switches are ignored, and a repeated switch keeps its last value.
            foreach (string arg in args)
            {
                string[] splitArg = Regex.Split(arg, "=");
                string argValue = string.Empty;
                if (splitArg.Length > 1)
                {
                    argValue = splitArg[1].Trim();
                }

                switch (splitArg[0].Trim())
                {
                    case "-filepath": // The path of the files
                        filePath = argValue;
                        break;

                    case "-loadfileprefix": // The prefix of filenames of the load files
                        loadFilePrefix = argValue;
                        break;

                    case "-modelfileprefix": // The prefix of filenames of the T..-files, the model files, prefixed T is added
                        modelFilePrefix = argValue;
                        break;

                    case "-resultfileprefix": // The prefix of the filenames of the R..-files, the result files, prefixed R is added
                        resultFilePrefix = argValue;
                        break;

                    case "-mapfilename": // The name of the map file
                        mapFile = argValue;
                        break;

                    case "-resultfilename": // The name of the original result file
                        resultFile = argValue;
                        break;

                    // Flags are set by presence alone and any value is ignored, so
                    // -transferloadtoresultfile=false still sets the flag.
                    case "-transferloadtoresultfile": // The applied load is also written in the result file
                        transferLoadToResultFile = true;
                        break;

                    case "-converttobeamload":
                        convertToBeamLoad = true;
                        break;

                    case "-usinglocalstresses":
                        usingLocalStresses = true;
                        break;

                    case "-dbginfo": // Debug information is also written in the logfile
                        dbgInfo = true;
                        break;

                    case "-writeresultfilecopy":
                        writeResultFileCopy = true;
                        break;

                    // Without -writesif the output type stays SiuType.
                    case "-writesif":
                        outputFileType = CoreDefinitions.SifFileType.SifType;
                        break;

                    case "-inmemoryhandling":
                        inMemoryHandling = true;
                        break;
                }
            }

            // Path.Combine returns the second part unchanged when it is rooted, so an absolute
            // -mapfilename or -resultfilename ignores -filepath. An empty map file name leaves
            // MapFile equal to filePath.
            MapFile = Path.Combine(filePath, mapFile);
            // The letter is appended to the prefix before combining: -filepath=data with
            // -loadfileprefix=job gives data, separator, jobL. An empty prefix gives data,
            // separator, L.
            LoadFilePrefix = CreateFilePrefix(filePath, loadFilePrefix, "L");
            ModelFilePrefix = CreateFilePrefix(filePath, modelFilePrefix, "T");
            ResultFile = Path.Combine(filePath, resultFile);
            // The R is appended inline in the same way, and CreateResultFilePrefix returns its
            // argument unchanged.
            ResultFilePrefix = CreateResultFilePrefix(Path.Combine(filePath, resultFilePrefix + "R"));
            // The copy goes under the user path, not the file path: prefix job and result file
            // name r1 give SIFjobr1 there.
            ResultCopySifFile = Path.Combine(UserPath, "SIF" + resultFilePrefix + resultFile);
            TransferLoadToResultFile = transferLoadToResultFile;
            ConvertToBeamLoad = convertToBeamLoad;
            DbgInfoOn = dbgInfo;
            WriteResultFileCopyOn = writeResultFileCopy;
            UsingLocalStresses = usingLocalStresses;
            OutputFileType = outputFileType;
            InMemoryHandling = inMemoryHandling;
        }

        public bool ConvertToBeamLoad { get; private set; }
        public bool DbgInfoOn { get; private set; }
        public bool InMemoryHandling { get; private set; }
        public string LoadFilePrefix { get; private set; }
        public string LogFileName { get; }
        public string MapFile { get; private set; }
        public string ModelFilePrefix { get; private set; }
        public CoreDefinitions.SifFileType OutputFileType { get; private set; }
        public string ResultCopySifFile { get; private set; }
        public string ResultFile { get; private set; }
        public string ResultFilePrefix { get; private set; }
        public bool TransferLoadToResultFile { get; private set; }
        public string UserPath { get; }
        public bool UsingLocalStresses { get; private set; }
        public bool WriteResultFileCopyOn { get; private set; }

        private string CreateFilePrefix(string filepath, string modelfileprefix, string fileType = "T")
        {
            return Path.Combine(filepath, modelfileprefix + fileType);
        }

        private string CreateResultFilePrefix(string resultFilePrefix)
        {
            return resultFilePrefix;
        }
    }
}
