/*
 * Tests how the container generation dialog reads its saved XML settings and how its getters turn
 * them into numbers. One test writes a settings file and checks the converted values for the hatch
 * cover arrangement. The other points the dialog at a folder that doesn't exist and checks the
 * fallbacks for the hold arrangement.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO277.Tests
{
    public class GenerateContainersDlgTests
    {
        [Fact]
        public void HatchArrangementReadsSavedSettingsAndSharesTheStackWeight()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // The dialog joins its directory and file name with a backslash: on Windows both names below are
            // one file; under Mono File.Exists takes the backslash literally and XmlDocument.Load as a separator.
            string file = dir + "\\" + "MELVENIX_GenerateContainers.xml";
            string settings = "<MELVENIX_GenerateContainers><ContainerData Height=\"1\" StackWeight=\"50\" ContainersInStack=\"3\" " +
                "StacksInWidth=\"maximum\" MinGap=\"250\" ToppedWith40ft=\"0\"></ContainerData></MELVENIX_GenerateContainers>";
            File.WriteAllText(file, settings);
            // A second copy with a real path separator means one of the two files is found
            // whichever way the platform reads the backslash.
            File.WriteAllText(Path.Combine(dir, "MELVENIX_GenerateContainers.xml"), settings);
            try
            {
                using (var dlg = new GenerateContainersDlg(ContainerArrangementTypeEnum.OnHatch, false, dir))
                {
                    Assert.EndsWith(" on hatch covers", dlg.Text);
                    Assert.Equal(3, dlg.GetContainersInStack());
                    // The stack weight of 50 is shared over 3 containers: 50 / 3 = 16.666…, which
                    // the dialog gives as 16.67.
                    Assert.Equal(16.67, dlg.GetContainerWeight());
                    // StacksInWidth "maximum" is read as 99.
                    Assert.Equal(99, dlg.GetStacksInWidth());
                    // MinGap 250 comes back as 0.25, one thousandth of the saved value.
                    Assert.Equal(0.25, dlg.GetMinGapBetweenStacks());
                    Assert.False(dlg.Get40ftContainersOnTop());
                }
            }
            finally
            {
                // Outside Windows the backslash name may be a file beside dir rather than in it,
                // and then Directory.Delete wouldn't remove it, so it is deleted on its own.
                File.Delete(file);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HoldArrangementWithoutSettingsFillsTheWidthAndReadsBadNumbersAsZero()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The folder is never created, so there are no settings and the dialog falls back to
            // its defaults.
            using (var dlg = new GenerateContainersDlg(ContainerArrangementTypeEnum.InHold, true, dir))
            {
                Assert.EndsWith(" in hold", dlg.Text);
                Assert.Equal(99, dlg.GetStacksInWidth());
                // Without settings the weight and stack count don't read as numbers, and the
                // getters give 0 rather than throwing.
                Assert.Equal(0, dlg.GetContainerWeight());
                Assert.Equal(0, dlg.GetContainersInStack());
            }
        }
    }
}
