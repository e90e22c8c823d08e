/*
 * Reads program arguments from a config file whose path comes from the command line.
 * ParseInputFile gets that path and strips // comments and blank lines from the file. It then
 * splits the rest into lines, hands them to the CommandLine parser as if they were arguments, and
 * runs Arguments.Validate. Every failure surfaces as InvalidDataException through
 * ThrowInvalidException.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using HGLA.Base;
using HGLA.Base.CommandLine;

namespace HGLA.Main {
	public class InputParser {
		public static Arguments ParseInputFile(string[] args) {
			string inputFile = ParseConfigForPath(args);
            // File.Exists is false for a null or empty path as well, so an unset option also fails
            // here.
            if (!File.Exists(inputFile))
                ThrowInvalidException(string.Format("Failed to read input arguments from file {0}.", inputFile));

            string inputParameters = "";
            // Any exception while reading the file is rethrown as InvalidDataException naming the
            // file.
            try
            {
                inputParameters = PrepareInputArguments(inputFile);
            }
            catch
            {
                ThrowInvalidException(string.Format("Failed read input arguments from {0}.", inputFile));
            }

			Arguments arguments = ParseArguments(inputParameters.Split(System.Environment.NewLine.ToCharArray()));
			Validate(arguments);

			return arguments;
		}

		private static void Validate(Arguments arguments) {
			string validationError = arguments.Validate();
            // An empty string from Validate means the arguments are valid.
            if (validationError != "")
				ThrowInvalidException("Illegal input. " + validationError);
		}

		private static string ParseConfigForPath(string[] args) {
			ConfigOptions options = new ConfigOptions();
            if (!new CommandLine.Parser(new CommandLine.ParserSettings(System.Console.Out)).ParseArguments(args, options))
				ThrowInvalidException("Failed to parse -c or --config_file.");
			return options.ConfigFilePath;
		}

		public static Arguments ParseArguments(string[] args) {
			Arguments arguments = new Arguments();
            if (!new CommandLine.Parser(new CommandLine.ParserSettings(System.Console.Out)).ParseArguments(args, arguments))
			{
				// Validate runs on the partly filled object so its message adds detail to the
				// parse failure.
				string validationError = arguments.Validate();
				ThrowInvalidException("Failed to parse input. " + validationError);
			}
			return arguments;
		}

        /// <summary>
        /// Always throws, so callers stop here; a null or empty message falls back to a default
        /// text.
        /// </summary>
        private static void ThrowInvalidException(string str = null) {
            throw new InvalidDataException(string.IsNullOrEmpty(str) ? "Failed to parse input data." : str);
		}

		private static string PrepareInputArguments(string path) {
			IEnumerable<string> linesWithoutComments = RemovesComments(File.ReadAllText(path).Split(System.Environment.NewLine.ToCharArray()));
			return string.Join(System.Environment.NewLine, linesWithoutComments);
		}

		/// <summary>
		/// Splitting on each NewLine character can leave empty entries between CR and LF. The
		/// blank-line check drops these, along with lines that held only a comment. The comment
		/// regex removes everything from the first // with the whitespace before it, so "--x 5 //
		/// note" becomes "--x 5".
		/// </summary>
		private static IEnumerable<string> RemovesComments(IEnumerable<string> optionsAsLines) {
            Regex emptyLineRegex = new Regex(@"^\s*$", RegexOptions.IgnoreCase);
			Regex commentRegex = new Regex(@"\s*//.*$", RegexOptions.IgnoreCase);
			List<string> linesWithoutComments = new List<string>();

			foreach (string line in optionsAsLines) {
				string lineWithoutComments = commentRegex.Replace(line, string.Empty);
				if (!emptyLineRegex.IsMatch(lineWithoutComments))
					linesWithoutComments.Add(lineWithoutComments);
			}

			return linesWithoutComments;
		}
	}
}
