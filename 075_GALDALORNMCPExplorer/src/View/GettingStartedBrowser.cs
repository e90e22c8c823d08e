/*
 * Shows the getting-started HTML page inside the inherited browser panel and hands page scripts a
 * ScriptCallback object so they can open links outside the application. The page path is built
 * from the Program Files folder plus the configured install path. ScriptCallback launches each
 * requested URL through the shell, and shows a message box instead of throwing when the launch
 * fails.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.Explorer.View
{
	public class GettingStartedBrowser : WebPagePanel
	{
		public GettingStartedBrowser()
		{
            InitializeComponent();
            // Assigned before Source so the script object is already in place when the page starts
            // loading.
            browser.ObjectForScripting = new ScriptCallback();

            // Backslashes become forward slashes and any trailing slash is trimmed, so exactly one
            // separator precedes Config, e.g. "App\" gives "App/Config/html/startingPage.htm".
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                                    , VersionService.InstallPath.Replace("\\", "/").TrimEnd('/') + "/Config/html/startingPage.htm");
            browser.Source = new Uri(file);
        }
	}

    [ComVisible(true)]//Makes the object visible from COM so page scripts can call it.
    public class ScriptCallback
    {
        public void OpenExternal(string url)
        {
            // Empty or whitespace-only URLs are ignored without any message.
            if (string.IsNullOrWhiteSpace(url)) return;

            try
            {
                //Launch the URL using the default browser.           
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Unable to open link. Please make sure a default browser is set on your system.\n\n"+ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
    }
}
