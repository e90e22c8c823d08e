/*
 * Runs a console data migration from a BRUM database to an Entity Framework database, choosing its
 * action from the command-line arguments. A single argument goes to ParseArgument, and its flags
 * are tested in a fixed order. The first flag that is set prints statistics or migrates one kind
 * of library data, then returns; if no flag is set, the argument is migrated as a project name.
 * Two arguments are read as a start and end index, three or more print usage, and no arguments run
 * a full migration or a simulation depending on the Simulate app setting. One DataMigrator
 * instance serves every migration branch.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Server.DataMigration;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO.Compression;
using System.Linq;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    /// <summary>
    /// Has only static members, so all of its state lives in locals, the console and configuration.
    /// </summary>
    class Program
    {

        #region Entry of the Program


        /// <summary>
        /// Forwards the arguments unchanged; all of the dispatch happens in Main1.
        /// </summary>
        static void Main(string[] args)
        {
            Main1(args);
        }

        private static void Main1(string[] args)
        {

            // Created before any argument check, so it exists even on paths that only print usage
            // or statistics.
            DataMigrator dataMigrator = new DataMigrator();
            // Migrate data according to command line inputs
            if (args.Length == 1)
            {
                // Dealing with the input arguments.
                ParseArgument parser = new ParseArgument(args[0]);
                // Help is tested before PrintStartInfo, so asking for usage reads no connection
                // strings and writes nothing to the log.
                if (parser.Help)
                {
                    PrintUsage();
                    return;
                }

                // Logs the source and target server and database before any statistics or
                // migration, so each run's log shows which databases it touched.
                PrintStartInfo();

                // print data statistics in source BRUM database
                if(parser.BrumStatistics)
                {
                    // Each statistics branch prints and then returns, so only the first matching
                    // flag takes effect, and the summary form is tested before the full form.
                    PrintStatistics(Utility.BRUMStatistics);
                    return;
                }
                if (parser.BrumFullStatistics)
                {
                    PrintStatistics(Utility.BRUMFullStatistics);
                    return;
                }

                // print data statistics in target Entity Framework database
                if (parser.EfStatistics)
                {
                    PrintStatistics(Utility.EFStatistics);
                    return;
                }
                if (parser.EfFullStatistics)
                {
                    PrintStatistics(Utility.EFFullStatistics);
                    return;
                }

                // print the diff of statistics between source and target database
                if (parser.Diff)
                {
                    // The diff is printed in the same key and value layout as the other
                    // statistics.
                    PrintStatistics(Utility.Differenciate());
                    return;
                }

                // migrate employee data only
                if(parser.EmployeesOnly)
                {
                    // The library-only branches come before the project-name fallback, so an
                    // argument that sets any of these flags is never migrated as a project.
                    dataMigrator.MigrateEmployees();
                    return;
                }
                // migration icon library data only
                if (parser.IconsOnly)
                {
                    dataMigrator.MigrateIcons();
                    return;

                }
                // migrate engine library data only
                if (parser.EngineLibraryOnly)
                {
                    dataMigrator.MigrateEngineLibrary();
                    return;
                }
                // migrate tool library data only
                if (parser.ToolLibraryOnly)
                {
                    dataMigrator.MigrateToolLibrary();
                    return;
                }

                // Migrate single project: D12345 / T12345

                if (Utility.HasDuplicatedName(parser.ProjectName))
                {
                    // The project name already exists in the target, so the user must pick how to
                    // handle it before anything is migrated.
                    Console.WriteLine();
                    // print warning info in red color
                    ConsoleColor fontColor = Console.ForegroundColor;
                    // The foreground color saved on the line before is restored right after the
                    // warning, so later output keeps the user's console color.
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("Warning! The project name is duplicated in target database.");
                    Console.ForegroundColor = fontColor;

                    //print message
                    Console.WriteLine("Please choose one of the following options by pressing the capital letter:");
                    Console.WriteLine("O: Overwrite the existing project in Entity Framework database.");
                    Console.WriteLine("R: Rename the migrated project as source project name + timestamp.");
                    Console.WriteLine("S: or Skip the project.");
                    // wait for user input
                    while (true)
                    {
                        // ReadKey echoes the pressed key, so the WriteLine after it moves further
                        // output to a new line. ConsoleKey identifies the physical key regardless
                        // of Shift, so a lowercase o, r or s is accepted as well.
                        ConsoleKeyInfo command = Console.ReadKey();
                        Console.WriteLine();
                        if (command.Key == ConsoleKey.O)
                        {
                            dataMigrator.MigrateProjects(parser.ProjectName, DuplicateNameMigrateOptions.Overwrite);
                            return;
                        }
                        else if (command.Key == ConsoleKey.R)
                        {
                            dataMigrator.MigrateProjects(parser.ProjectName, DuplicateNameMigrateOptions.Rename);
                            return;
                        }
                        else if (command.Key == ConsoleKey.S)
                        {
                            dataMigrator.MigrateProjects(parser.ProjectName, DuplicateNameMigrateOptions.Skip);
                            return;
                        }
                        else
                        {
                            // Any other key repeats the prompt and the loop continues. The loop
                            // can only exit through one of the three MigrateProjects calls.
                            Console.WriteLine("Please choose one of the options by pressing the capital letter: O(verwwrite), R(ename) or S(kip).");
                        }
                    }


                }
                else
                {
                    // When the name is not duplicated, no choice is needed, so the project
                    // migrates with the Omitted option.
                    dataMigrator.MigrateProjects(parser.ProjectName, DuplicateNameMigrateOptions.Omitted);
                }

            }
            // migrate projects from Start index to End index. Index is the order of query result from BRUM. Start with 1.
            else if (args.Length == 2)
            {
                // Dealing with the input arguments.
                ParseArgument parser = new ParseArgument(args);
                // Migration runs only when the parser accepts the pair as a range. By the usage
                // text both ends are included, so "10 20" migrates eleven projects, counting from
                // 1 in BRUM query order.
                if (parser.StartEnd)
                {
                    PrintStartInfo();
                    dataMigrator.MigrateProjects(parser.Start, parser.End);
                    return;
                }
                else
                {
                    PrintUsage();
                    return;
                }
            }
            // NOT Supported
            else if (args.Length >= 3)
            {
                // Three or more arguments print usage and return without logging start
                // information.
                PrintUsage();
                return;
            }
            // NO Argument was provided. 
            else
            {
                // Only this no-argument path writes the start and finish banners and waits for a
                // key before exiting.
                Console.WriteLine("---Data migration from BRUM to Entity Framework started.---");
                PrintStartInfo();
                // If Simulate mode is true, print the result only
                if (ConfigurationManager.AppSettings.GetValues("Simulate").First().ToLower() == "true")
                {
                    // The Simulate value is lowercased before the comparison, so "True" or "TRUE"
                    // also selects the simulator, and any other value runs the real migration
                    // through the shared DataMigrator.
                    MigrateSimulator simulator = new MigrateSimulator();
                    simulator.Migrate();
                }
                else
                {
                    dataMigrator.Migrate();

                }
                Console.WriteLine("===Data migration from BRUM to Entity Framework finished.===");
                Console.WriteLine("Press any key to quit...");
                // Holds the console open until a key is pressed, so the finish banner stays
                // readable when the program is started without a terminal.
                Console.ReadKey();
            }

          
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Print usage of the command line
        /// </summary>
        private static void PrintUsage()
        {
            // Each entry pairs an argument and its short form with an indented description on the
            // following line, using embedded newlines.
            Console.WriteLine("Usage:\nArguments:");
            Console.WriteLine("  (NO arguments)\n    : start data migration as per DataMigration.config settings.");
            Console.WriteLine("  -BRUMFullStatistics, or -bfs\n    : get data statistics in source BRUM database.");
            Console.WriteLine("  -EFFullStatistics, or -efs\n    : get data statistics in destination EntityFramework database.");
            Console.WriteLine("  -diff\n    : get diff information of destination Entity Framework database from source BRUM database.");
            Console.WriteLine("  -EngineLibrary, or -el\n    : migrate Engine Library data ONLY.");
            Console.WriteLine("  -ToolLibrary, or -tl\n    : migrate Tool Library data ONLY.");
            Console.WriteLine("  -Employees, or -e\n    : migrate Employee information data ONLY.");
            Console.WriteLine("  -Icons, or -i\n    : migrate icon library data ONLY.");
            Console.WriteLine();
            Console.WriteLine("  \"project name\"\n    : migrate the projects whose name is \"project name\". e.g. run \"GALDALOR.NMCP.Server.EF.DataMigration.exe D31125\".");
            Console.WriteLine("  \"startIndex endIndex\"\n    : migrate the projects from \"startIndex\" to \"endIndex\". e.g. run \"GALDALOR.NMCP.Server.EF.DataMigration.exe 10 20\" will migrate BRUM projects indexed from 10 to 20, including both 10th and 20th.");
            Console.WriteLine("  -help, -h or -?\n    : print this usage.");
            Console.WriteLine();
            Console.WriteLine("NOTE:");
            Console.WriteLine();
            Console.WriteLine("Configuration settings:");
            Console.WriteLine();
            // These lines print configuration templates with placeholder values for the reader to
            // fill in; the program reads no configuration here.
            Console.WriteLine("  <add key=\"MachineryDataModel\" value=\" \"/>");
            Console.WriteLine("    : Write your connection string to Entity Framework database.");
            Console.WriteLine();
            Console.WriteLine("  <add key=\"ConnectionString\" value=\" \" />");
            Console.WriteLine("  <add key=\"FileHandlerConnectionString\" value=\" \" />");
            Console.WriteLine("  <add key=\"WorkflowMSSQLConnectionString\" value=\" \" />");
            Console.WriteLine("    : Write your connection string to BRUM database in the 3 \"value\" attributes.");
            Console.WriteLine();
            Console.WriteLine("  <add key=\"LogFile\" value=\" \" />");
            Console.WriteLine("    : Write the path and file name in which the migration log is stored in.");
            Console.WriteLine();

            Console.WriteLine("  <add key=\"XMLFile\" value=\"\" />");
            Console.WriteLine("    : Write the path and file name in which the migrated project names and OIDs are stored in.");
            Console.WriteLine();


            // By the printed note, a smaller divisor migrates fewer projects in each separate
            // process and uses less memory.
            Console.WriteLine("  <add key=\"divisor\" value=\"100\"/>");
            Console.WriteLine("    : Write the integer value to specify the number of projects to be migrated by group in a separate process.If number is small, it will consumes less memory.");
            Console.WriteLine();


        }

        private static void PrintStartInfo()
        {
            // Tags the two log lines with "Program". Each connection string is read from its own
            // new AppSettings and passed to ConnectionString, which supplies the server and
            // database names that are logged.
            LogTool log = new LogTool("Program");
            ConnectionString brumConnString = new ConnectionString(new AppSettings().BRUMConnectionString);
            ConnectionString efConnString = new ConnectionString(new AppSettings().MachineryDataModel);
            log.LogInfo($"Source BRUM server {brumConnString.ServerName}, database {brumConnString.DatabaseName}");
            log.LogInfo($"Target Entity Framework server {efConnString.ServerName}, database {efConnString.DatabaseName}");

        }
        /// <summary>
        /// Print args, for debugging
        /// </summary>
        /// <param name="args"></param>
        private static void PrintArgs(string[] args)
        {
            // Writes each argument on its own line in the order given.
            foreach (string arg in args)
            {
                Console.WriteLine(arg);
            }

        }

        private static void PrintStatistics(Dictionary<string, string> statistics)
        {
            foreach (KeyValuePair<string, string> kvp in statistics)
            {
                // Each entry prints as " - key : value" in the dictionary's enumeration order, so
                // a key "Projects" with value "12" prints " - Projects : 12". An empty dictionary
                // prints nothing.
                Console.WriteLine(" - " + kvp.Key + " : " + kvp.Value);
            }
        }
        #endregion
    }

}
