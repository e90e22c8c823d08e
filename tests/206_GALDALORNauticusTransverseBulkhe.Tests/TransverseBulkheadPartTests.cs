using System;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Tests
{
    public class TransverseBulkheadPartTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "trvbhd-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        private static TransverseBulkheadPart NewPart()
        {
            return new TransverseBulkheadPart { Name = "TB1", PositionExpression = "50m", TbOrigin = TransverseBulkheadPart.TBOrigin.CrossSection };
        }

        /// <summary>
        /// In a workspace of the program, a transverse bulkhead part, named and placed, written as the part writes its file
        /// and read back by its serializer: a transverse cross-section at its position.
        /// </summary>
        [Fact]
        public void TransverseBulkheadPartIsReadBackFromItsFile()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");
            var part = NewPart();

            var stream = new MemoryStream();
            new XmlSerializer(part.GetType()).Serialize(stream, part);
            stream.Position = 0;
            var read = (TransverseBulkheadPart)new TransverseBulkheadPartSerializer().Deserialize(stream);

            Assert.Equal("TB1", read.Name);
            Assert.Equal(50.0, read.XPositionInMeter, 6);
            Assert.Equal(TransverseBulkheadPart.TBOrigin.CrossSection, read.TbOrigin);
            Assert.True(read.IsTranverseBulkHead);
        }

        /// <summary>
        /// Setting up the rule analysis of a bulkhead without panels builds its capacity model: no panels, plates or
        /// stiffeners to calculate.
        /// </summary>
        [Fact]
        public void CapacityModelOfABulkheadWithoutPanelsIsEmpty()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");
            var part = NewPart();

            part.SetupRulesAnalysis();

            Assert.Empty(part.PcPanels);
            Assert.Empty(part.PcPlates);
            Assert.Empty(part.PcStiffeners);
        }
    }
}
