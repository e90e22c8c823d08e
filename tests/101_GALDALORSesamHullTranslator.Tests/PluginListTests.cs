using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using GALDALOR.Commons.Plugin.Service;
using Sesam.Hullshape.Translator.ApplicationMenu;
using Xunit;

namespace GALDALOR.Sesam.Hull.Translator.Tests
{
    /// <summary>
    /// The plugin list the translator ships (named in its settings, in Config beside the exe), opened by the plugin
    /// service as 135's ComponentsHelper.LoadCommonComponents does. The menu plugin's Initialize registers a WPF command
    /// binding, which Mono can't run: the component is created, not initialised.
    /// </summary>
    public class PluginListTests
    {
        [Fact]
        public void ShippedList_GivesTheContainerStorageAdaptersAndTheTranslatorsMenuPlugin()
        {
            var folder = Path.GetDirectoryName(typeof(PluginServiceConfig).Assembly.Location);
            var settings = ConfigurationManager.OpenExeConfiguration(Path.Combine(folder, "101_GALDALORSesamHullTranslator.exe")).AppSettings.Settings;
            Assert.NotNull(settings["StatusBarName"]);
            PluginServiceConfig.FileName = settings["PluginConfigFile"].Value;
            try
            {
                var service = new PluginService(null);
                var config = service.OpenConfig();

                Assert.Equal(config.StorageServiceConfig.ClientAdapterType, config.StorageServiceConfig.ClientAdapter.GetType().FullName);
                Assert.Equal(config.StorageServiceConfig.ServerAdapterType, config.StorageServiceConfig.ServerAdapter.GetType().FullName);
                Assert.Empty(config.Categories);
                var entry = Assert.Single(service.CommonCategory.ComponentTypes);
                var type = Assembly.LoadFrom(Path.Combine(folder, entry.AssemblyName)).GetType(entry.FullTypeName);
                Assert.IsType<ApplicationMenuPlugin>(Activator.CreateInstance(type));
            }
            finally
            {
                PluginServiceConfig.FileName = "HullPluginComponents.xml";
            }
        }
    }
}
