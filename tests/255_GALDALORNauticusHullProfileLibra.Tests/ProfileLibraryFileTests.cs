using System;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using Xunit;

namespace GALDALORNauticusHullProfileLibra.Tests
{
    public class ProfileLibraryFileTests
    {
        private static ProfileLibrary ReadFlatBarTable()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pl255_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The library joins the folder and @"\Flatbar.tab" as plain text, so the file is made under that same name.
            File.WriteAllLines(dir + @"\Flatbar.tab", new[] { "* width thickness Z", "150 10", "200 12.5 45", "bad line" });
            var library = new ProfileLibrary();
            library.ReadAllProfiles(dir);
            return library;
        }

        private static StiffenerProfile[] FlatBars(StiffenerProfiles profiles) =>
            profiles.Cast<StiffenerProfile>().Where(p => p.ProfileType == ProfileType.FlatBar)
                    .OrderBy(p => p.Dimension.ProfileHeightInMillimeter).ToArray();

        [Fact]
        public void FlatBarTableIsReadSkippingCommentsAndBadLines()
        {
            var bars = FlatBars(ReadFlatBarTable().AllProfiles);
            Assert.Equal(2, bars.Length);
            Assert.Equal(200.0, bars[1].Dimension.ProfileHeightInMillimeter, 6);
            Assert.Equal(12.5, bars[1].Dimension.WebThicknessInMillimeter, 6);
        }

        [Fact]
        public void SavedProfilesReadBackAsVesselSpecificLibrary()
        {
            string file = Path.Combine(Path.GetTempPath(), "pl255_" + Guid.NewGuid().ToString("N") + ".xml");
            Assert.Equal(string.Empty, ReadFlatBarTable().AllProfiles.SaveProfilesToXml(file));

            var bars = FlatBars(Library.CreateLibraryFromFiles(file, false).AllProfiles);
            Assert.Equal(2, bars.Length);
            Assert.Equal(150.0, bars[0].Dimension.ProfileHeightInMillimeter, 6);
            Assert.Equal(10.0, bars[0].Dimension.WebThicknessInMillimeter, 6);
        }
    }
}
