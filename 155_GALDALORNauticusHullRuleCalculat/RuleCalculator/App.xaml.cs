using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator
{
    /// <summary>
    /// RuleCalculator [file.nhrc]: the rule calculator's main window, opening the calculation file given (its name kept in
    /// the application's FileName property, which also disables Save As).
    /// </summary>
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();
            if (e.Args.Length > 0)
                Properties["FileName"] = e.Args[0];
            new RuleCalculator().Show();
        }
    }
}
