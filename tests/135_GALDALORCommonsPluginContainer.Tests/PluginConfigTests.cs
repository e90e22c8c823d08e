using System.IO;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using Xunit;

namespace GALDALOR.Commons.Plugin.Container.Tests
{
    [Collection("Container")]
    public class PluginConfigTests
    {
        private readonly ContainerFixture fixture;

        public PluginConfigTests(ContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// A plugin list of the program's form (Config/HullPluginComponents.xml, with no common
        /// component) opens through the plugin service, hands its storage adapters and roots to the storage service, and names for
        /// each plugin a component class in the assembly file it gives. Creating the components
        /// themselves needs WPF (their views), which Mono does not have.
        /// </summary>
        [Fact]
        public void LoadCommonComponents_OpensTheProgramPluginList()
        {
            ComponentsHelper.LoadCommonComponents();

            var config = PluginServiceConfig.Config;
            var storage = (PluginStorageService)fixture.Container.Resolve<IPluginStorageService>();
            Assert.Same(config.StorageServiceConfig.ClientAdapter, storage.ClientAdapter);
            Assert.IsAssignableFrom<IDepot>(storage.ServerAdapter);
            Assert.Equal(config.StorageServiceConfig.ServerRoot, storage.ServerAdapter.ServerRoot);

            var pluginService = (PluginService)fixture.Container.Resolve<IPluginService>();
            Assert.NotNull(pluginService.CommonCategory);
            Assert.Equal(new[] { "ShipData", "Libraries", "Profiles", "CompartmentsAndLoads", "RuleCheckAnalyses", "Geometry", "LongitudinalStrength", "PULS", "CTypeTank", "Window", "CrossSections" }, pluginService.Categories.Select(c => c.Category));

            var folder = Path.GetDirectoryName(typeof(PluginServiceConfig).Assembly.Location);
            foreach (var entry in config.Categories.SelectMany(c => c.ComponentTypes))
            {
                var type = Assembly.LoadFrom(Path.Combine(folder, entry.AssemblyName)).GetType(entry.FullTypeName);
                Assert.Contains(typeof(IPluginComponent), type.GetInterfaces());
            }
        }
    }
}
