/*
 * Holds installer helper routines that return strings and report failures through message boxes
 * and the process exit code. GetLocalGroupAccountName and GetLocalGroupReferencedDomainname both
 * go through GetLocalGroupName, which turns the built-in Users SID into a localized "DOMAIN\Name"
 * account and returns one half of it. A failed lookup returns "" and sets Environment.ExitCode to
 * -1. Main calls these methods and prints each result together with the exit code.
 * CheckMsExcelVersion returns a warning text, or "" when no warning applies.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using System.Security.Principal;

namespace CustomActions
{
    public class NauticusHullCAs
    {
        //      Return codes
        const int SUCCESS = 0;
        const int ERROR = 1;

        /// <summary>
        /// Only decides whether CheckMsExcelVersion prints caught exception messages to the
        /// console; Main sets it to true.
        /// </summary>
        public static bool bDebug;
        static void Main()
        {
            bDebug = true;
            Console.WriteLine(GaldalorLicManSetup.getListOfLicenseServers());
            // ExitCode is never reset between calls, so the second printed code shows -1 if either
            // lookup failed.
            Console.WriteLine(GetLocalGroupAccountName(((int)UILevel.msiUILevelFull).ToString()));
            Console.WriteLine("excode: " + Environment.ExitCode);
            Console.WriteLine(GetLocalGroupReferencedDomainname(((int)UILevel.msiUILevelFull).ToString()));
            Console.WriteLine("excode: " + Environment.ExitCode);

        }

        //*********************************************
        // Method: CheckMsExcelVersion
        // Description: Check if Ms Excel is installed and
        // if the version is at least Excel 2000 or later.
        //
        // NB: Excel versions:
        // 2003: 11.0
        // 2007: 12.0
        // 2010: 14.0
        // 2013: 15.0
        // 2016: 16.0
        //********************************************
        private static string CheckMsExcelVersion()
        {
            RegistryKey localKey = null;
            string msExcelVersion = null;
            try
            {
                localKey = Registry.ClassesRoot.OpenSubKey(@"\Excel.Application\CurVer");
                if (localKey == null)
                {
                    return "No MS Excel application found on this computer!" + "\n" +
                           "A lot of this applications' features uses Excel." + "\n" +
                           "Excel should be installed before you run this setup.";
                }
                // Reads the key's default value, which names the current ProgID with a numeric
                // version suffix.
                object curVerValue = localKey.GetValue("");
                msExcelVersion = curVerValue == null ? null : curVerValue.ToString();
                if (msExcelVersion == null)
                {
                    return "No MS Excel application found on this computer!" + "\n" +
                           "A lot of this applications' features uses Excel." + "\n" +
                           "Excel should be installed before you run this setup.";
                }
                else
                {
                    // A value without the expected prefix skips this branch and falls through to
                    // the final return "".
                    if (msExcelVersion.ToLower().StartsWith("excel.application."))
                    {
                        string ver = msExcelVersion.Substring("excel.application.".Length);
                        // For example, a suffix of 16 gives 16 >= 9 and returns "", while 8
                        // returns the upgrade warning. A non-numeric suffix makes Convert throw,
                        // and the catch returns "".
                        if (Convert.ToInt32(ver) < 9)
                        {
                            return "You have an old version of Ms Excel." +
                            "\n" + "It shoud be upgraded before you run this setup!";
                        }
                        else
                            return "";
                    }
                }
            }
            catch (Exception x)
            {
                if (bDebug) Console.WriteLine(x.Message);
                return "";
            }
            return "";
        }

        /*
        * This method identify the right local group name independent of language in Windows.
        */
        public static string GetLocalGroupAccountName(string UILevel)
        {
            return GetLocalGroupName("AccountName", UILevel);
        }
        public static string GetLocalGroupReferencedDomainname(string UILevel)
        {
            return GetLocalGroupName("ReferencedDomainname", UILevel);
        }
        /// <summary>
        /// AccountPropertiesItem picks which half of the account name is returned, and UILevel,
        /// given as a numeric string, decides whether message boxes may appear.
        /// </summary>
        private static string GetLocalGroupName(string AccountPropertiesItem, string UILevel)
        {
            bool interactiveMode;
            // global:: is required because the parameter named UILevel hides the enum type. Only
            // "5" enables dialogs, so silent or reduced installs get no prompts.
            if (UILevel == ((int)global::UILevel.msiUILevelFull).ToString()) interactiveMode = true;
            else
                interactiveMode = false;
            try
            {
                SecurityIdentifier securityIdentifier = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                // Translating the SID yields the group name in the system language, for example
                // BUILTIN\Users on an English system, so the name is never hard-coded.
                NTAccount objNTAccount = new NTAccount(GetNameFromSID(securityIdentifier));
                string[] accountName = objNTAccount.Value.Split('\\');
                // With BUILTIN\Users, AccountName returns "Users" and ReferencedDomainname returns
                // "BUILTIN".
                if (accountName.Length == 2)
                {
                    switch (AccountPropertiesItem)
                    {
                        case "AccountName":
                            return accountName[1];
                        case "ReferencedDomainname":
                            return accountName[0];
                        default:
                            if (interactiveMode)
                                MessageBox.Show("Incorrect parameter in use of method.", System.Reflection.MethodBase.GetCurrentMethod().Name);
                            return "";
                    }
                }
                else
                {
                    if (interactiveMode)
                        MessageBox.Show("Unable to get local users group name", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    // A -1 exit code is how non-interactive callers learn of the failure, because
                    // the return value is just "".
                    Environment.ExitCode = -1;
                    return "";
                }
            }
            catch (Exception ex)
            {
                if (interactiveMode)
                {
                    MessageBox.Show(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
                Environment.ExitCode = -1;
                return "";
            }
        }

        public static string GetNameFromSID(SecurityIdentifier sid)
        {
            // Translate throws when the SID cannot be mapped; GetLocalGroupName catches that and
            // sets the exit code.
            NTAccount acct = (NTAccount)sid.Translate(typeof(NTAccount));
            return acct.ToString();
        }
    }


}
