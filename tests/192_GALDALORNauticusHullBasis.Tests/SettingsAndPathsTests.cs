/*
 * Checks settings persistence and vessel path resolution against a private temporary config
 * folder. The ini wrapper stores values in an XML file under that folder, and HullPath derives
 * vessel, report, profile and rulebase folders from those stored values and from a static registry
 * of special vessel folders. Static state is shared between tests, so any registered folder is
 * removed again at the end of the test that added it.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using Xunit;

namespace GALDALOR.Nauticus.Hull.Basis.Tests
{
    public class SettingsAndPathsTests
    {
        // The user's config folder (ApplicationData under Mono) is pointed at a folder of our own.
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "HullBasisTests_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit creates a new instance for every test, so this runs before each one, while Root is
        /// static and shared by all tests in the run.
        /// </summary>
        public SettingsAndPathsTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Root);
        }

        [Fact]
        public void IniValueSavedIsReadBackFromOwnConfigFolder()
        {
            NauticusIniFile.WriteValue("Project Manager", "ShipDirPath", "/data/vessels");

            Assert.Equal("/data/vessels", NauticusIniFile.ReadValue("Project Manager", "ShipDirPath"));
            // The saved value must land in the NauticusIni.xml under the redirected folder, not in
            // the real user profile.
            Assert.True(File.Exists(Path.Combine(Root, "MELVENIX", "HullConfig", "NauticusIni.xml")));
            // A key that was never written returns the supplied default.
            Assert.Equal("dflt", UserSettings.GetSetting("NauticusIni", "No_Key", "dflt"));
        }

        [Fact]
        public void VesselFoldersResolveUnderShipDirUnlessRegisteredElsewhere()
        {
            // The running type is set first, because the folders asserted below are those of
            // NauticusHullProject64.
            Misc.ProjectRunningType = EnumMiscProjectRunningType.NauticusHullProject64;
            string ships = Path.Combine(Root, "Vessels");
            NauticusIniFile.WriteValue("Project Manager", "ShipDirPath", ships);

            Assert.Equal(Path.Combine(ships, "V1"), HullPath.VesselDir("V1"));
            // No local vessel folder set: reports go under the shared one.
            Assert.Equal(Path.Combine(ships, "V1", "Report"), HullPath.ReportDir("V1"));
            // The call reports success, and the vessel folder exists afterwards.
            Assert.True(HullPath.CreateSubDirectoriesForVessel("V1"));
            Assert.True(Directory.Exists(Path.Combine(ships, "V1")));

            HullPath.SpecialVesselFolder_Add("V9", "/special/V9");
            // A registered special folder is returned as given with a backslash appended, not
            // built with Path.Combine, so its expected form differs from the shared-folder case.
            Assert.Equal("/special/V9\\", HullPath.VesselDir("V9"));
            // The registry is static, so the entry is removed to keep it out of later tests.
            HullPath.SpecialVesselFolder_Remove("V9");
        }

        [Fact]
        public void ProfileDirIsTheSavedOneOrTheInstallDataFolder()
        {
            NauticusIniFile.WriteValue("Pilot", "ProfTab", "");
            // An empty stored profile path reads back as the install folder's Data subfolder.
            Assert.Equal(Path.Combine(HullPath.InstallDir(), @"Data\"), NauticusIniFile.ReadValue("Pilot", "ProfTab"));

            NauticusIniFile.WriteValue("Pilot", "ProfTab", "/prof");
            Assert.Equal("/prof", HullPath.ProfileDir());
        }

        [Fact]
        public void RuleBaseParentDirIsOverriddenOnlyByAFolderHoldingARulebase()
        {
            string dir = Path.Combine(Root, "Dev");
            Directory.CreateDirectory(dir);
            Assert.True(UserSettings.TrySaveSetting("Common", "RuleBaseParentDir", dir));
            // A saved folder that has no rulebase subfolder is ignored, and the install folder is
            // used.
            Assert.Equal(HullPath.InstallDir(), HullPath.RuleBaseParentDir());

            Directory.CreateDirectory(Path.Combine(dir, "rulebase"));
            // The saved folder is used once a rulebase folder exists inside it.
            Assert.Equal(dir, HullPath.RuleBaseParentDir());
        }
    }
}
