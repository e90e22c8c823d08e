using System;
using System.IO;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using Xunit;

namespace GALDALOR.Nauticus.Hull.CSA_Plugin.Commands.Tests
{
    public class ImportFromClassicTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "classic-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>
        /// A classic vessel folder as classic Nauticus leaves it: ship data, frame table and compartments. The vessel's
        /// folder is named with a trailing backslash (HullPath's), which Mono without MONO_IOMAP takes for part of the name:
        /// a link of that name to the folder makes it the folder itself, as on Windows.
        /// </summary>
        private string ClassicVessel(string vesselId, params string[] userCompartments)
        {
            string dir = Path.Combine(root, vesselId);
            Directory.CreateDirectory(Path.Combine(dir, "CSIS"));
            if (!Directory.Exists(dir + "\\"))
                System.Diagnostics.Process.Start("ln", "-s \"" + dir + "\" \"" + dir + "\\\\\"").WaitForExit();
            var ship = new CsisShip(vesselId);
            var vessel = ship.ShipData.DataSet.CVesselTable.NewCVessel();
            vessel.mShipID = vesselId;
            ship.ShipData.DataSet.CVesselTable.AddCVessel(vessel);
            CompartmentsDSF.NewCompartment(ship.CompAndLoads.DataSet, "WBT1P");
            foreach (var name in userCompartments)
                CompartmentsDSF.NewCompartment(ship.CompAndLoads.DataSet, name).mDataFromUser = true;
            HullPath.SpecialVesselFolder_Add(vesselId, dir);
            try
            {
                ship.SaveAll(true);
            }
            finally
            {
                HullPath.SpecialVesselFolder_Remove(vesselId);
            }
            return dir;
        }

        /// <summary>
        /// A classic vessel is loaded from its folder under a new vessel id, without the compartments that have no cells
        /// unless the user entered them, and the folder's temporary mapping is gone afterwards.
        /// </summary>
        [Fact]
        public void ClassicVesselIsLoadedUnderItsNewId_WithoutItsEmptyCompartments()
        {
            string dir = ClassicVessel("OLD", "HOLD1");

            var import = new ImportFromClassic(dir, "NEW");

            Assert.Equal("NEW", import.VesselId);
            Assert.Equal(new[] { "HOLD1" },
                import.Ship.CompAndLoads.DataSet.CCompartmentTable.Select().Cast<CompAndLoadsDS.CCompartment>().Select(c => c.mName).ToArray());
            Assert.False(HullPath.SpecialVesselFolder_IsDefined("OLD"));
        }

        [Fact]
        public void NoVesselIsLoadedFromABlankOrMissingFolderOrOneWithoutShipData()
        {
            Assert.Equal("Please define what to import.", Assert.Throws<Exception>(() => new ImportFromClassic(" ", "NEW")).Message);
            Assert.Equal("Directory for import of old model does not exist.",
                Assert.Throws<Exception>(() => new ImportFromClassic(Path.Combine(root, "NONE"), "NEW")).Message);

            string empty = Path.Combine(root, "EMPTY");
            Directory.CreateDirectory(Path.Combine(empty, "CSIS"));
            Assert.Equal("Ship data was not available.", Assert.Throws<Exception>(() => new ImportFromClassic(empty, "NEW")).Message);
            Assert.False(HullPath.SpecialVesselFolder_IsDefined("EMPTY"));
        }
    }
}
