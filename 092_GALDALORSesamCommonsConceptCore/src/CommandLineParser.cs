/*
 * Turns one raw command-line string into a CommandLineResult. The string is split on spaces
 * outside double quotes, and the first token is dropped. At most one token without a '/' or '-'
 * prefix is taken as the workspace, and the prefixed tokens go to CommandLine for value lookup.
 * The workspace folder and name, the command input file path and the licence list are then derived
 * from those values. CheckArguments fills in the open-workspace default and rejects invalid
 * combinations by throwing InvalidOperationException. GetUsage builds the help text and does not
 * depend on parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.Commons.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class CommandLineParser
    {
        /// <summary>
        /// Option names used as keys for CommandLine.GetValue; several also appear in error
        /// messages with a '/' in front.
        /// </summary>
        private const string NewWorkspaceArgument = "new";
        private const string OpenWorkspaceArgument = "old";
        private const string TemplateFilePathArgument = "template";
        private const string ShowHelpArgument = "help";
        private const string ShowHelpArgumentAlias = "?";
        private const string WorkspaceArgument = "workspace";
        private const string CommandInputFileArgument = "com";
        private const string ExitAfterRunningArgument = "exit";
        private const string LicensesRunningArgument = "licenses";

        /// <summary>
        /// CheckArguments compares licence names against this list ignoring case; any other name
        /// fails the whole parse.
        /// </summary>
        private static readonly string[] AvailableLicenses = new[] { "Wadam", "Wasim", "Stability" };
        /// <summary>
        /// A token counts as a named option only if its first character is one of these; every
        /// other token is standalone.
        /// </summary>
        private static readonly char[] Prefixes = new[] { '/', '-' };

        /// <summary>
        /// Parses the command line.
        /// </summary>
        public static CommandLineResult Parse(string workingDirectory, string commandLine)
        {
            // The first token is dropped as the program itself, so 'app.exe ws1 /new' leaves 'ws1'
            // and '/new'.
            var commandLineArguments = SplitCommandLine(commandLine).Skip(1).ToArray();
            var standaloneArguments = commandLineArguments.Where(IsStandaloneArgument).ToArray();
            // Only one unprefixed token is allowed, because it can only be the workspace; the
            // message lists all of them.
            if (standaloneArguments.Length > 1)
            {
                throw new InvalidOperationException(string.Format("More than one argument has no argument name. {0}", string.Join(",", standaloneArguments)));
            }

            // Only prefixed tokens are handed to CommandLine; the standalone token is kept aside
            // as a workspace fallback.
            var commandLineValues = new CommandLine(commandLineArguments.Where(a => !IsStandaloneArgument(a)));
            var result = new CommandLineResult();
            // Either help name turns help on, and then nothing else is read or validated, so the
            // result keeps its constructor defaults.
            result.ShowHelp = commandLineValues.GetValue(ShowHelpArgument, defaultValue: false) || commandLineValues.GetValue(ShowHelpArgumentAlias, defaultValue: false);
            if (!result.ShowHelp)
            {
                // A /workspace value wins over the unnamed argument. If neither is given (switches
                // only), the workspace name stays empty and the folder is the working directory.
                var workspaceArgument = commandLineValues.GetValue(WorkspaceArgument, defaultValue: null) ?? standaloneArguments.FirstOrDefault();
                var workspaceFolderAndName = GetWorkspaceFolderAndWorkspaceName(workingDirectory, workspaceArgument ?? string.Empty);
                result.WorkspaceFolder = workspaceFolderAndName.Item1;
                result.WorkspaceName = workspaceFolderAndName.Item2;
                result.IsNewWorkspace = commandLineValues.GetValue(NewWorkspaceArgument, defaultValue: false);
                result.IsOpenWorkspace = commandLineValues.GetValue(OpenWorkspaceArgument, defaultValue: false);
                // A blank /com value stays empty; any other value is resolved against the working
                // directory.
                result.CommandInputFile = GetAbsoluteCommandInputFile(workingDirectory, commandLineValues.GetValue(CommandInputFileArgument, string.Empty));
                result.ExitAfterRunning = commandLineValues.GetValue(ExitAfterRunningArgument, defaultValue: false);
                result.TemplateName = commandLineValues.GetValue(TemplateFilePathArgument, string.Empty);
                result.Licenses = GetLicences(commandLineValues.GetValue(LicensesRunningArgument, string.Empty));
                // This must run after every field is set, because it reads the template and
                // licences and overwrites the workspace flags.
                CheckArguments(result);
            }

            return result;
        }

        /// <summary>
        /// Gets the command line parameters.
        /// </summary>
        /// <returns></returns>
        public static string GetUsage()
        {
            // Construct the command line usage text. 
            var stringBuilder = new StringBuilder();
            var applicationName = ApplicationUtilities.GetApplicationName() + ".exe";
            stringBuilder.AppendLine("Usages:");
            stringBuilder.AppendLine(string.Format("{0} [[/workspace=]workspacename | worksapcefolder] [/template=templatefilepath] [/com=Jsfile] [licenses=licensestype] [switches]", applicationName));

            stringBuilder.AppendLine();
            stringBuilder.AppendLine(string.Format("The first argument for {0} is usually a workspace name or workspace folder.", applicationName));

            stringBuilder.AppendLine();
            stringBuilder.AppendLine("Command line builds:");
            stringBuilder.AppendLine(string.Format("{0} [[/workspace=]workspacename | worksapcefolder] [/template=templatefilepath] [/com=Jsfile] [licenses=License1,License2] [/new|/old] [/exit] [/help]", applicationName));

            stringBuilder.AppendLine();
            stringBuilder.AppendLine("Available command line switches:");
            stringBuilder.AppendFormat("{0, -40}{1}" + "\n", "/exit", "Exit after running the command input file.");
            stringBuilder.AppendFormat("{0, -38}{1}" + "\n", "/new", "Create new workspace.");
            stringBuilder.AppendFormat("{0, -40}{1}" + "\n", "/old", "Open the existing workspace.");
            stringBuilder.AppendFormat("{0, -36}{1}" + "\n", "/? or /help", "Shows the help dialog.");

            stringBuilder.AppendLine();
            stringBuilder.AppendLine("Observe that");
            stringBuilder.AppendLine("  - command input files may include an absolute or relative path.");
            stringBuilder.AppendLine("  - arguments may be entered in any order");
            stringBuilder.AppendLine("  - if file paths include spaces, use \" \"");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Splits the workspace argument into folder and name. For example 'C:/Work/ws1' becomes
        /// folder 'C:\Work' and name 'ws1' where '/' is the alternate separator.
        /// </summary>
        private static Tuple<string, string> GetWorkspaceFolderAndWorkspaceName(string workingDirectory, string workspaceArgument)
        {
            string workspaceName;
            string workspaceFolder;
            var normalizedWorkspaceArgument = workspaceArgument.Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar);
            if (normalizedWorkspaceArgument.Contains(System.IO.Path.DirectorySeparatorChar))
            {
                // A trailing separator, as in 'C:\Work\', would leave an empty workspace name, so
                // it is rejected.
                if (normalizedWorkspaceArgument[normalizedWorkspaceArgument.Length - 1] == System.IO.Path.DirectorySeparatorChar)
                {
                    throw new InvalidOperationException(string.Format("Path '{0}' is not supported.", workspaceArgument));
                }

                // Any argument containing a separator must be rooted; 'Work\ws1' throws here.
                if (!System.IO.Path.IsPathRooted(normalizedWorkspaceArgument))
                {
                    throw new InvalidOperationException(string.Format("Relative path '{0}' is not supported.", workspaceArgument));
                }
                // The last separator divides the folder from the name.
                var index = normalizedWorkspaceArgument.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                workspaceFolder = normalizedWorkspaceArgument.Substring(0, index);
                workspaceName = normalizedWorkspaceArgument.Substring(index + 1);
            }
            else
            {
                // Without a separator the argument is only a name and the folder is the working
                // directory; an empty argument gives an empty name.
                workspaceFolder = workingDirectory;
                workspaceName = workspaceArgument;
            }

            return Tuple.Create(workspaceFolder, workspaceName);
        }

        private static IEnumerable<string> GetLicences(string licences)
        {
            if (string.IsNullOrWhiteSpace(licences))
            {
                return Enumerable.Empty<string>();
            }

            // Empty pieces are dropped, so 'Wadam,,Wasim' gives 'Wadam' and 'Wasim'; pieces are
            // not trimmed.
            return licences.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string GetAbsoluteCommandInputFile(string workingDirectory, string commandInputFileArgument)
        {
            if (!string.IsNullOrWhiteSpace(commandInputFileArgument))
            {
                return PathUtilities.GetAbsolutePath(workingDirectory, commandInputFileArgument);
            }

            // An empty string, not the working directory, signals that no command input file was
            // given.
            return string.Empty;
        }

        private static void CheckArguments(CommandLineResult result)
        {
            // With neither switch given, the workspace is opened; after this step at least one
            // flag is true.
            if (!result.IsNewWorkspace && !result.IsOpenWorkspace)
            {
                result.IsNewWorkspace = false;
                result.IsOpenWorkspace = true;
            }

            // This only triggers when both /new and /old were given explicitly.
            if (result.IsNewWorkspace && result.IsOpenWorkspace)
            {
                throw new InvalidOperationException(string.Format("/{0} and /{1} cannot be set together.", NewWorkspaceArgument, OpenWorkspaceArgument));
            }

            // A template is only accepted together with /new, since opening an existing workspace
            // cannot apply one.
            if (result.IsOpenWorkspace && !string.IsNullOrEmpty(result.TemplateName))
            {
                throw new InvalidOperationException(string.Format("/{0} is invalid when /{1} is set.", TemplateFilePathArgument, OpenWorkspaceArgument));
            }

            // 'wasim' passes because the comparison ignores case, while 'Foo' or ' Wasim' fails.
            if (result.Licenses.Any(license => !AvailableLicenses.Contains(license, StringComparer.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException(string.Format("Invalid licenses."));
            }
        }

        private static bool IsStandaloneArgument(string argument)
        {
            // For an empty token FirstOrDefault yields '\0', which is not a prefix, so it counts
            // as standalone.
            return !Prefixes.Contains(argument.FirstOrDefault());
        }

        /// <summary>
        /// Tokenizes like a shell. For example 'app "C:\My Dir\ws" /new' gives 'app', 'C:\My
        /// Dir\ws' and '/new'.
        /// </summary>
        private static string[] SplitCommandLine(string commandLine)
        {
            var commandLineBuilder = new StringBuilder(commandLine);
            bool inQuotes = false;

            // Get rid of spaces within quotes by replacing them with another delimiter.
            for (int i = 0; i < commandLineBuilder.Length; i++)
            {
                var current = commandLineBuilder[i];
                if (current.Equals('\"'))
                {
                    // Quote characters only toggle the state here; ClearQuotes strips them after
                    // splitting.
                    inQuotes = !inQuotes;
                }

                if (commandLineBuilder[i].Equals(' ') && !inQuotes)
                {
                    // A newline serves as the split marker; any newline already in the input also
                    // separates tokens.
                    commandLineBuilder[i] = '\n';
                }
            }

            // RemoveEmptyEntries collapses runs of spaces, so 'a   b' gives two tokens.
            var tempCommandLine = commandLineBuilder.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Remove double quotes which are still inside quoted values.
            for (int i = 0; i < tempCommandLine.Length; i++)
            {
                tempCommandLine[i] = ClearQuotes(tempCommandLine[i]);
            }

            return tempCommandLine;
        }

        /// <summary>
        /// Removes single double quotes and turns each pair of adjacent quotes into one, so 'a""b'
        /// becomes 'a"b' and '"x y"' becomes 'x y'.
        /// </summary>
        private static string ClearQuotes(string stringWithQuotes)
        {
            int index;
            if ((index = stringWithQuotes.IndexOf('\"')) == -1)
            {
                return stringWithQuotes;
            }

            var sb = new StringBuilder(stringWithQuotes);
            for (int i = index; i < sb.Length; i++)
            {
                var x = sb[i];
                if (x.Equals('\"'))
                {
                    if (i != sb.Length - 1) // if quote is not the last character
                    {
                        if (sb[i + 1].Equals('\"'))
                        {
                            // Skipping to the second quote of the pair means only that one is
                            // removed, and the first stays as a literal quote.
                            i++;    //two consecutive quote means escaping
                        }
                    }

                    // Stepping back after removal keeps the character that shifts into position i
                    // from being skipped.
                    sb.Remove(i--, 1);
                }
            }

            return sb.ToString();
        }
    }
}
