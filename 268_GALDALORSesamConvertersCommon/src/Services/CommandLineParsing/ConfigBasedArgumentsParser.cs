/*
 * Builds the argument list for a derived parser, either from the command line or from a text
 * config file named with a -c style option. ParseArgs first scans the raw arguments for that
 * option and stores its value in InputToConfigPath. The later steps read this shared state, so the
 * steps must run in order. When a path is set, the working directory moves to the config's folder
 * and each non-comment line is read as one argument; otherwise the original arguments pass through
 * unchanged. The list goes to the abstract ParseForParams, and the text it returns becomes the
 * result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mono.Options;

namespace GALDALOR.Sesam.Converters.Common.Services.CommandLineParsing
{
    public abstract class ConfigBasedArgumentsParser
    {
        protected const string ConfigDescription =
            "[Optional alternative] User can put all parameters into a text file and only provide path to it. This configuration path support comments //.";

        /// <summary>
        /// These are Mono.Options aliases; the trailing = makes each one take a required value,
        /// e.g. -c run.txt or --conf=run.txt.
        /// </summary>
        protected const string ConfigParameters = "c=|C=|conf=|CONF=";

        public string InputToConfigPath { get; set; }

        public static string[] ConvertFileToArgs(string inputToConfigPath)
        {
            // Each remaining non-blank line becomes one argument, so a line like "-a 1" stays a
            // single array entry rather than being split on spaces.
            string[] lines =
                FileParser.StripComments(File.ReadAllLines(inputToConfigPath), "//")
                    .Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                lines[i] = TrimWhitespaceStartAndEnd(line);
            }
            return lines;
        }

        private static string TrimWhitespaceStartAndEnd(string textToTrimm)
        {
            return textToTrimm.Trim();
        }

        public string ParseArgs(string[] args)
        {
            StringBuilder info = new StringBuilder();
            try
            {
                ParseForConfig(args);
            }
            catch (ArgumentException ex)
            {
                if (InputToConfigPath != null) // it was determined that path to config is present
                {
                    info.Append(ex.Message);
                    throw;
                }
            }

            // This runs before the file is read so that relative paths inside the config resolve
            // against the config's folder; a null or missing path leaves the directory unchanged.
            SetCurrentDirectory(InputToConfigPath);

            var inputArgsPerLine = GetPerLineArguments(args);
            info.Append(ParseForParams(inputArgsPerLine));

            return info.ToString();
        }
            
        private static void SetCurrentDirectory(string configPath)
        {
            if (!String.IsNullOrEmpty(configPath))
            {
                if (File.Exists(configPath))
                {
                    string dirName = Path.GetDirectoryName(configPath);
                    if (!String.IsNullOrEmpty(dirName))
                    {
                        Directory.SetCurrentDirectory(dirName);
                    }
                }
            }
        }

        private IEnumerable<string> GetPerLineArguments(string[] args)
        {
            string[] inputArgsPerLine;
            if (InputToConfigPath == null)
            {
                inputArgsPerLine = args;
            }
            else if (File.Exists(InputToConfigPath))
            {
                inputArgsPerLine = ConvertFileToArgs(InputToConfigPath);
            }
            else if (!Path.IsPathRooted(InputToConfigPath)
                && File.Exists(Path.GetFileName(InputToConfigPath)))
            {
                // This branch is reached when a relative path such as cfg/run.txt no longer
                // resolves because the working directory already moved into cfg; the bare name
                // run.txt is then found there.
                inputArgsPerLine = ConvertFileToArgs(Path.GetFileName(InputToConfigPath));
            }
            else
            {
                throw new ArgumentException("Configuration file specified in input parameters does not exist.");

            }
            return inputArgsPerLine;
        }

        protected abstract string ParseForParams(IEnumerable<string> args);

        private void ParseForConfig(IEnumerable<string> args)
        {
            string inpPath = null;
            bool isPathToConfigAloneParam = true;
            // The <> handler receives every argument that no other option claims, so any extra
            // argument marks the config option as not standing alone.
            OptionSet conf = new OptionSet() 
            {   
                { ConfigParameters, ConfigDescription, m => inpPath = m},
                { "<>", "Error", m => isPathToConfigAloneParam = false },
            };
            conf.Parse(args);

            if (inpPath != null
                && !isPathToConfigAloneParam)
            {
                // The path is set before throwing so that ParseArgs sees a config path and
                // rethrows the error instead of ignoring it.
                InputToConfigPath = inpPath;
                throw new ArgumentException("Path to config file cannot be inputted together with other parameters.Put all parameters to the config file.");
            }

            InputToConfigPath = inpPath;
        }

    }
    
}
