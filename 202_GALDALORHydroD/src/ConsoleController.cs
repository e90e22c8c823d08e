/*
 * Runs an interactive loop over the console that passes each trimmed input line to the scripting
 * service and prints any non-null result as "= value". The constructor prints a product header
 * built from the entry assembly's version metadata and subscribes to application-exit messages.
 * The exit handler sets a flag that the loop checks before each prompt. The loop ends on end of
 * input, on the word exit in any letter case, or after an uncancelled exit message. Exceptions
 * thrown by a command are written to standard error and the loop continues.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD
{
    [SuppressMessage("StyleCop.CSharp.LayoutRules", "SA1502:ElementMustNotBeOnSingleLine",
        Justification = "Don't need a ton of overloaded constructors on a single line")]
    public class ConsoleController
    {
        private enum LocalizationKeys : int
        {
            HowToExit = 0
        }

        private const string InputPrompt = "> ";
        private const string ResultFormatString = "= {0}";

        private readonly IScriptingService scriptingService;
        private readonly ILocalizationService localizationService;

        /// <summary>
        /// Checked only at the top of each loop pass, so an exit request takes effect after the
        /// current command and before the next prompt.
        /// </summary>
        private bool exitRequested;

        public ConsoleController(IScriptingService scriptingService, ILocalizationService localizationService, IEventAggregator eventAggregator)
        {
            this.scriptingService = scriptingService;
            this.localizationService = localizationService;
            eventAggregator.Subscribe<ApplicationExitingMessage>(HandleApplicationExiting);
            Console.WriteLine(GetProductHeader());
        }

        public string ExecuteCommand(string line)
        {
            // A blank or all-whitespace line, which ReadCommand has already trimmed to empty,
            // yields no result and never reaches the scripting service.
            if (string.IsNullOrEmpty(line)) return null;
            var executionResult = scriptingService.Execute(line);
            return executionResult == null ? null : executionResult.ToString();
        }

        public string GetProductHeader()
        {
            // Falls back to the executing assembly when there is no managed entry assembly.
            Assembly entryAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var productVersion = entryAssembly.GetName().Version;
            var productVersionInfo = FileVersionInfo.GetVersionInfo(entryAssembly.Location);
            var versionString = "V" + productVersion.Major + "." + productVersion.Minor + "-" + productVersion.Build.ToString("00", CultureInfo.InvariantCulture);
            return string.Format("{0} {1}, #{2}\n{3}", productVersionInfo.ProductName, versionString, productVersion.Revision, productVersionInfo.LegalCopyright);
        }

        public void Run()
        {
            var firstRequest = true;
            while (!exitRequested)
            {
                if (firstRequest)
                {
                    Console.WriteLine(localizationService.GetString(LocalizationKeys.HowToExit, GetType()));
                    Console.WriteLine();
                    firstRequest = false;
                }

                var line = ReadCommand();
                if (line == null)
                    return;
                if (string.Compare(line, "exit", StringComparison.OrdinalIgnoreCase) == 0)
                    return;

                // Any exception from a command is caught so the loop keeps prompting; its message
                // is printed.
                try
                {
                    var result = ExecuteCommand(line);
                    PresentResult(result);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                }
            }
        }

        private void HandleApplicationExiting(ApplicationExitingMessage e)
        {
            // A cancelled exit message sets the flag back to false, so only an uncancelled one can
            // stop the loop.
            exitRequested = !e.Cancel;
        }

        private void PresentResult(string result)
        {
            if (result != null)
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, ResultFormatString, result));
        }

        private string ReadCommand()
        {
            Console.Write(InputPrompt);
            var input = Console.ReadLine();

            if (input == null) return null;
            // Because of trimming, an input such as "  exit " still matches the exit check in Run.
            return input.Trim();
        }
    }
}
