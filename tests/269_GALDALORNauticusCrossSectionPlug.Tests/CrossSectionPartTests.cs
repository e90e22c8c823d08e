using System;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Tests
{
    public class CrossSectionPartTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "crosssection-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>
        /// In a workspace of the program, a cross section part as the main window creates it, named and placed,
        /// written as the part writes its file and read back by the part's serializer.
        /// </summary>
        [Fact]
        public void CrossSectionPartIsReadBackFromItsFile()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");

            var part = new CrossSectionPart { Name = "Midship" };
            part.PositionExpression = "100m";

            var stream = new MemoryStream();
            new XmlSerializer(part.GetType()).Serialize(stream, part);
            stream.Position = 0;
            var read = (CrossSectionPart)new CrossSectionPartSerializer().Deserialize(stream);

            Assert.Equal("Midship", read.Name);
            Assert.Equal("100m", read.PositionExpression);
            Assert.Equal(100.0, read.XPositionInMeter, 6);
        }
    }
}
