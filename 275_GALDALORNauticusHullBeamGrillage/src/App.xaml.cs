/*
 * Starts the tool from command-line arguments: it reads them into a MainViewModel, shows the
 * window only when no frame-table file was given, checks that all four positional values are
 * present, then runs the view model and ends the process. Every message goes to the view model's
 * text buffer, and any text already buffered before the run counts as an argument error. In
 * frame-table mode any error shuts down with code 1. Otherwise an error leaves the window open to
 * show the text. A successful run shuts down with code 0.
 */
using log4net;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.BeamGrillageLoads
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MainViewModel vm;
        /// <summary>
        /// Holds the raw /L argument. Only whether it is empty matters, since any value sets the
        /// root level to Info below.
        /// </summary>
        private string _loggingLevelSetFrom3DBeam = "";

        public void App_Startup(object sender, StartupEventArgs e)
        {
            // The log4net configuration is loaded before the first Log call so that the start-up
            // lines reach the configured appenders.
            log4net.Config.XmlConfigurator.Configure();
            Log.Info("");
            Log.Info("---------------------- Starting BeamGrillageLoads ---------------------");
            Log.Warn("Getting rule-loads for 3D-Beam at time: " + DateTime.Now.ToString());

            vm = new MainViewModel();

            // ReadArguments needs vm to exist, because it stores values and writes its messages
            // into the view model.
            ReadArguments(e.Args);

            // A window is created only in interactive mode. In frame-table mode the messages stay
            // in the buffer and the exit code carries the result.
            if (string.IsNullOrWhiteSpace(vm.FrameTableFile))
            {
                // Show main window
                MainWindow wnd = new MainWindow();
                wnd.DataContext = vm;
                wnd.Show();
            }

            //adjust logging level if being set by 3D-beam
            if (!string.IsNullOrEmpty(_loggingLevelSetFrom3DBeam))
            {
                var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
                // The root level is set to Info whatever the /L text was.
                // RaiseConfigurationChanged tells the repository's listeners about the change.
                hierarchy.Root.Level = log4net.Core.Level.Info;
                hierarchy.RaiseConfigurationChanged(EventArgs.Empty);
            }

            // Frame-table mode still needs all four positional values. For example, "V1 b.xml
            // o.xml" leaves MyFile blank, so this prints the error and the help text. That makes
            // Text non-empty, so the check below stops the run.
            if (vm.Text.Length == 0 && (string.IsNullOrWhiteSpace(vm.VesselId) || string.IsNullOrWhiteSpace(vm.BeamFile) || string.IsNullOrWhiteSpace(vm.OutFile) || string.IsNullOrWhiteSpace(vm.MyFile)))
            {
                Log.Error("BeamGrillageLoads, Incomplete or incorrect arguments");
                writeLine("Incorrect arguments.\n");
                HelpInfo();
            }
            else
            {
                string startingLoggingInfo = "Beam grillage load app started successfully with arguments:  vessel Id: " + vm.VesselId + ", beam file: " + vm.BeamFile + ", output file: " + vm.OutFile + ", parent file: " + vm.MyFile;
                Log.Info(startingLoggingInfo);
            }

            // Any buffered text here came from argument parsing or validation, so Run is skipped.
            if (vm.Text.Length > 0)
            {
                vm.HaveErrors = true;

                // Only frame-table mode exits with code 1. Otherwise the window stays open showing
                // Text.
                if (!string.IsNullOrWhiteSpace(vm.FrameTableFile))
                    Shutdown(1);

                return;
            }

            try
            {
                vm.Run();
            }
            catch (Exception ex)
            {
                writeLine("Exception:");
                // Walks the InnerException chain and writes each message indented, from the
                // outermost to the innermost.
                for (; ex != null; ex = ex.InnerException)
                {
                    writeLine(" " + ex.Message);
                }
                vm.HaveErrors = true;
            }

            Log.Debug("---------------------- BeamGrillageLoads finished ---------------------");
            Log.Info("");

            // HaveErrors may have been set by Run itself or by the catch above.
            if (vm.HaveErrors)
            {
                if (!string.IsNullOrWhiteSpace(vm.FrameTableFile))
                    Shutdown(1);
            }
            else
                Shutdown(0);
        }

        /// <summary>
        /// Writes the usage text into the view model buffer. Because it makes Text non-empty,
        /// calling it before the run check blocks the run.
        /// </summary>
        private void HelpInfo()
        {
            writeLine("Usage:");
            writeLine("  BeamGrillageLoads [VesselID] [BeamModelFile] [outFile] [ParentModelFile] <Options>");
            writeLine("Options:");
            writeLine("  /?:  Show this info");
            writeLine("  /P [(int)MEnumLevel1]:  Pos level 1. Default is MEnumLevel1.UNDEF_POS");
            writeLine("  /T: Transverse stiffener orientation (Default is longitudinal).");
            writeLine("  /F [FrameTableFile]: Export only the ship frame table to the given xml file (skips the load calculation).");
            writeLine("");
            writeLine("This program is used by:");
            writeLine("  3D-Beam from version July 2017 and newer");
        }

        private void writeLine(String p)
        {
            vm.WriteLine(p);
        }

        /// <summary>
        /// Each positional argument fills the first of VesselId, BeamFile, OutFile and MyFile that
        /// is still blank, and a fifth one stops parsing. Options match by prefix, ignoring case,
        /// so "/tx" counts as /T. /P and /F take the next argument only when one exists. Otherwise,
        /// like any unknown slash option, they fall through to the help text and stop parsing.
        /// Example: "V1 b.xml o.xml p.xml /P 12" sets Pos1 to 12.
        /// </summary>
        private void ReadArguments(string[] args)
        {
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    var a = args[i];
                    if (!a.StartsWith("/"))
                    {
                        if (string.IsNullOrWhiteSpace(vm.VesselId))
                            vm.VesselId = a.Trim();
                        else if (string.IsNullOrWhiteSpace(vm.BeamFile))
                            vm.BeamFile = a.Trim();
                        else if (string.IsNullOrWhiteSpace(vm.OutFile))
                            vm.OutFile = a.Trim();
                        else if (string.IsNullOrWhiteSpace(vm.MyFile))
                            vm.MyFile = a.Trim();// Log parent file (le model)
                        else
                        {
                            writeLine("Unexpected number of program arguments.");
                            writeLine("\nReceived command line:\n" + Environment.CommandLine);
                            break;
                        }
                    }
                    else if (a.StartsWith("/T", StringComparison.InvariantCultureIgnoreCase))
                        vm.IsTrvStiff = true;
                    else if (a.StartsWith("/P", StringComparison.InvariantCultureIgnoreCase) && i < args.Length  - 1)
                    {
                        int iLevel;
                        // Pre-increment consumes the value, so the loop does not read it again. A
                        // non-integer value writes a message that later blocks the run.
                        if (int.TryParse(args[++i], out iLevel))
                            vm.Pos1 = iLevel;
                        else
                        {
                            writeLine("Can't parse '" + args[i].ToString() + "' to int.");
                            break;
                        }
                    }
                    else if (a.StartsWith("/F", StringComparison.InvariantCultureIgnoreCase) && i < args.Length - 1)
                        vm.FrameTableFile = args[++i].Trim();
                    else if (a.StartsWith("/L", StringComparison.InvariantCultureIgnoreCase))
                        _loggingLevelSetFrom3DBeam = a.Trim();
                    else
                    {
                        HelpInfo();
                        break;
                    }
                }
            }
            catch ( Exception ex )
            {
                // Any exception here leaves text in the buffer, which also stops the run.
                writeLine("Exception reading arguments:");
                for ( ; ex != null; ex = ex.InnerException )
                {
                    writeLine(" " + ex.Message);
                }
            }
        }
    }
}
