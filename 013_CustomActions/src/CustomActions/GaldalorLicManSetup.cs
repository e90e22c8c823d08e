/*
 * Launches a license manager installer through msiexec and reads the license server list from the
 * machine registry. RunGALDALORLicenseManager installs only when it is given exactly one path, and
 * waits until msiexec exits. getListOfLicenseServers returns the hosts joined by "; ". Both
 * methods report errors in message boxes instead of throwing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;

namespace CustomActions
{
    public class GaldalorLicManSetup
    {
        public static void RunGALDALORLicenseManager(string GALDALOR_LICENSE_MANAGER_INSTALLED)
        {
            try
            {
                string[] strMSIPaths = GALDALOR_LICENSE_MANAGER_INSTALLED.Split(';');
                // A value containing a semicolon splits into two or more parts, so the error box
                // is shown instead of installing; an empty value still counts as one part.
                if (strMSIPaths.Count<string>() == 1)
                {
                    // Surrounding quotes are trimmed and then added again, so both C:\x.msi and
                    // "C:\x.msi" become /i "C:\x.msi" REMOTE_START=1.
                    ProcessStartInfo info = new ProcessStartInfo("msiexec.exe")
                    {
                        WindowStyle = ProcessWindowStyle.Minimized,
                        Arguments = "/i \"" + strMSIPaths[0].Trim('"') + "\" REMOTE_START=1"
                    };
                    // Blocks the caller until the installer process ends.
                    Process.Start(info).WaitForExit();
                }
                else
                {
                    MessageBox.Show("Unable to start GALDALOR License manager", System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }
        //
        //********************************************
        // Method: GetListOfLicenseServers
        // Description: Returns the license servers the user has access to on the system.
        // 
        //********************************************
        public static string getListOfLicenseServers()
        {
            string result = "";
            try
            {
                System.Reflection.MethodBase.GetCurrentMethod();
                object listOfHostnames = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\MELVENIX\Applications\Flexlm", "GALDALOR_FLEXLM_LIC_HOSTNAMES", "");
                // Registry.GetValue returns null when the key is absent; a missing value instead
                // yields the "" default and leads to an empty result.
                if (listOfHostnames == null) return "";
                string[] hostNamesArr = listOfHostnames.ToString().Split(';');
                foreach (string item in hostNamesArr)
                {
                    // The 2002@localhost entry is skipped whatever its case, and so are blank
                    // entries; kept items are appended untrimmed, so "2002@localhost; srv1;;srv2"
                    // yields " srv1; srv2".
                    if (item.Trim().ToLower() != "2002@localhost" && item.Trim() != "")
                    {
                        if (result == "")
                            result = result + item;
                        else
                            result = result + "; " + item;
                    }
                }
                return result;
            }
            catch (ArgumentNullException)
            {
                return "";
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return "";
            }
        }
    }
}
