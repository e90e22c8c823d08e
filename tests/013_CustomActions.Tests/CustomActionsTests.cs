/*
 * Checks two installer helpers. One splits the local Users group into domain and account name; the
 * other reads the license-server list from the registry and drops local and blank entries.
 */
using System;
using System.IO;
using CustomActions;
using Microsoft.Win32;
using Xunit;

namespace CustomActions.Tests
{
    public class CustomActionsTests
    {
        [Fact]
        public void LocalUsersGroup_SplitsIntoDomainAndAccountName()
        {
            // The UI level is passed as the decimal string of the enum value.
            string level = ((int)UILevel.msiUILevelNone).ToString();

            Assert.Equal("Users", NauticusHullCAs.GetLocalGroupAccountName(level));
            Assert.Equal("BUILTIN", NauticusHullCAs.GetLocalGroupReferencedDomainname(level));
        }

        [Fact]
        public void LicenseServers_DropsLocalDefaultAndBlankEntries()
        {
            // Mono keeps HKEY_LOCAL_MACHINE under MONO_REGISTRY_PATH; point it at a temp folder.
            string store = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", store);
            const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\MELVENIX\Applications\Flexlm";
            try
            {
                // With the key absent, the list is an empty string.
                Assert.Equal("", GaldalorLicManSetup.getListOfLicenseServers());

                Registry.SetValue(key, "GALDALOR_FLEXLM_LIC_HOSTNAMES", "27000@a;2002@LocalHost; ;27000@b");

                // Entries are split on ';', "2002@LocalHost" and the blank " " are dropped, and
                // the rest are joined with "; ".
                Assert.Equal("27000@a; 27000@b", GaldalorLicManSetup.getListOfLicenseServers());
                // Confirms that the registry write went to the temporary store.
                Assert.True(Directory.Exists(store));
            }
            finally
            {
                // false: no exception if the key tree is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\MELVENIX", false);
                if (Directory.Exists(store)) Directory.Delete(store, true);
            }
        }
    }
}
