using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Hull.CSA_Plugin.Commands.Tests
{
    public class ExportToClassicTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "classic-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>
        /// The ship of a workspace of the program, saved as a classic Nauticus vessel without cross sections (as the
        /// drawing check makes its temporary model): the vessel folder gets its sub folders, and its CSIS folder the frame
        /// table and compartments-and-loads files in place of the old ones (the workspace has no ship data item, and ship
        /// data without a vessel is not written).
        /// </summary>
        [Fact]
        public void ShipIsSavedAsAClassicVessel_ReplacingItsOldFiles()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = Path.Combine(root, "Workspaces");
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");
            string vesselDir = Path.Combine(root, "TempModel");
            Directory.CreateDirectory(Path.Combine(vesselDir, "CSIS"));
            File.WriteAllText(Path.Combine(vesselDir, "CSIS", "old.xml"), "old");

            ExportToClassic.SaveToClassic("V1", vesselDir, new List<string>());

            var written = Directory.GetFiles(root, "*", SearchOption.AllDirectories).Select(Path.GetFileName).ToList();
            Assert.Contains(CsisFrameTable.DefaultFileName, written);
            Assert.Contains(CsisCompAndLoads.DefaultFileName, written);
            Assert.DoesNotContain("old.xml", written);
            Assert.True(Directory.Exists(Path.Combine(vesselDir, "CrossSections")));
            Assert.False(HullPath.SpecialVesselFolder_IsDefined("V1"));
        }
    }
}
