/*
 * Fills an information panel with the entry assembly's build number and a product name read from
 * app settings, with this assembly's major and minor version spliced in, and opens clicked
 * hyperlinks through the operating system shell.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    public partial class InfoControl
    {
        private readonly IWorkspaceService _workspaceService;

        public InfoControl()
        {
            try
            {
                InitializeComponent();
                _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                // The build number comes from the entry assembly (the running program), while the
                // version spliced in below comes from the executing assembly that contains this
                // control.
                var ver = Assembly.GetEntryAssembly().GetName().Version;
                TxtBuildNr.Text = ver.ToString();
                string version = ConfigurationManager.AppSettings["StatusBarName"];
                if (!string.IsNullOrWhiteSpace(version))
                {
                    try
                    {
                        var currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
                        // For a setting "Nauticus Hull Beta" and an assembly version 1.2.x.x, the
                        // text becomes "Nauticus Hull version 1.2 Beta"; if the prefix is absent,
                        // the text is unchanged.
                        version = version.Replace("Nauticus Hull ", $"Nauticus Hull version {currentVersion.Major}.{currentVersion.Minor} ");
                    }
                    catch
                    {
                        // igonre
                    }

                    TxtVersion.Text = version;
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, so the panel may stay partly filled.
                Console.WriteLine(ex.Message);
            }
        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // UseShellExecute lets the shell pick the default handler for the URI.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
