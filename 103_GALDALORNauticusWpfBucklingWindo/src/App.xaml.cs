using log4net;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static string[] inputArgs;
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private void ApplicationStartup(object sender, StartupEventArgs e)
        {
            // Configure log4net before the first log call, or the start banner and argument lines
            // miss the configured appenders.
            log4net.Config.XmlConfigurator.Configure();
            Log.InfoFormat("---------------------- Starting WpfBucklingWindows ---------------------");

            if (e.Args.Length > 0)
            {
                foreach (var arg in e.Args)
                {
                    Log.InfoFormat("Arguments: {0}", arg);
                }
                // Left null when no arguments are given; the properties below read that as no
                // input file and no export.
                inputArgs = e.Args;
            }

            // The window builds its layout in code (no BucklingWindow.xaml), so it is opened here
            // once the arguments are stored. In export mode it has written its file and closed itself.
            var window = new BucklingWindow();
            if (ExportRuleEditions) Shutdown();
            else window.Show();
        }

        /// <summary>
        /// The input file given as the first start-up argument.
        /// </summary>
        public static string ArgumentStartUpInputFile
        {
            get
            {
                if (inputArgs == null) return string.Empty;
                if (inputArgs.Length <= 0) return string.Empty;
                return inputArgs[0];
            }
        }

        public static bool ExportRuleEditions
        {
            get
            {
                if (inputArgs == null) return false;
                if (inputArgs.Length < 2) return false;
                // Exact, case-sensitive match on the second argument only, e.g. "input.txt
                // ExportRuleEditions" gives true, "ExportRuleEditions" alone gives false.
                if (inputArgs[1] == "ExportRuleEditions") return true;
                return false;
            }
        }
    }
}
