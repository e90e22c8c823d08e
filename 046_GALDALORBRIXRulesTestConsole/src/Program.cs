/*
 * Runs an interactive read-evaluate-print loop for JavaScript-style rule expressions. Main prints
 * a header built from the assembly's version and file metadata, then reads console lines until
 * input ends or "exit" is typed. Each other non-blank line is parsed and evaluated by one shared
 * expression object against one shared execution context, and the result or an error message is
 * printed.
 */
using System;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.BRIX.Rules.TestConsole
{
    class Program
    {
        static string[] namespaces = new string[] { "System", "GALDALOR.BRIX.Rules" };
        /// <summary>
        /// Static fields, so the same expression object and context instance serve every line typed
        /// in the session.
        /// </summary>
        static JavaScriptExpression jsExpression = new JavaScriptExpression(namespaces);
        static JavaScriptExecutionContext context = new JavaScriptExecutionContext();

        static void Main(string[] args)
        {
            Console.Title = "BRIX Rules Test Console";
            Console.SetBufferSize(200, 2000);

            Console.WriteLine(_GetProductHeader());

            _ParseArguments(args);
            _Run();
        }

        private static void _Run()
        {
            // Load this assembly so shorthands for DBNs get available
            Assembly.Load("GALDALOR.Brix.Units");
            while (true)
            {
                Console.Write("> ");
                string input = Console.ReadLine();
                // ReadLine returns null once input ends, such as exhausted redirected input, so
                // the loop stops instead of spinning.
                if (input == null)
                    return;
                string line = input.Trim();
                // Whitespace-only lines are skipped without being parsed; "exit" is matched
                // case-insensitively after trimming.
                if (line.Length != 0)
                {
                    if (string.Compare(line, "exit", StringComparison.OrdinalIgnoreCase) == 0)
                        return;

                    string result = _ExecuteCommand(line);
                    if(result != null)
                        Console.WriteLine(result);
                }
            }
        }

        /// <summary>
        /// Parsing and evaluation are caught separately so the message shows which stage failed; a
        /// null result returns null, which the caller prints as nothing.
        /// </summary>
        private static string _ExecuteCommand(string line)
        {
            try
            {
                jsExpression.Parse(line);
            }
            catch (Exception e)
            {
                return "Parsing exception: " + e.Message;
            }

            try
            {
                object result = jsExpression.Evaluate(context);
                if (result == null)
                    return null;

                return result.ToString();
            }
            catch (Exception e)
            {
                return "Evaluating exception: " + e.Message;
            }
        }

        private static void _ParseArguments(string[] args)
        {

        }


        /// <summary>
        /// Builds the product header string.
        /// </summary>
        /// <returns>The product header string.</returns>
        private static string _GetProductHeader()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Version version = assembly.GetName().Version;
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(assembly.Location);

            // Version format: V#.#-##
            string shortVersion = "V" + version.Major + "." + version.Minor + "-" + version.Build.ToString("00", CultureInfo.InvariantCulture);

            StringBuilder header = new StringBuilder();
            header.Append(fvi.ProductName); header.Append(" "); header.Append(shortVersion);
            header.Append(", revision "); header.Append(version.Revision);
            header.Append("\n");
            header.Append(fvi.LegalCopyright);

            return header.ToString();
        }
    }
}
