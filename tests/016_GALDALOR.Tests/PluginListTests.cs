using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using Xunit;

namespace GALDALOR.Nauticus.Hull.Tests
{
    /// <summary>
    /// The plugin list the program ships (Config/HullPluginComponents.xml beside the exe, named in its settings), opened
    /// by the plugin service as 135's ComponentsHelper.LoadCommonComponents does. 104's type lookup reads all types of a
    /// plugin assembly, which Mono can't do for assemblies that hold WPF views, so the shipped list's types are looked up
    /// by name; plugins whose class holds a WPF view in a field can't be created under Mono.
    /// </summary>
    [Collection("Program")]
    public class PluginListTests
    {
        private static readonly string[] WpfViewPlugins = { "ProfileEditorPlugin", "CompAndLoadsPlugin", "LongitudinalStrengthPlugin", "FEAPlugin" };

        [Fact]
        public void ShippedList_NamesStorageAdaptersAndAPluginComponentBuiltBesideTheProgramForEachEntry()
        {
            // the file the program's settings name, as 135's main docking view takes it
            var program = typeof(BootstrapperApp).Assembly.Location;
            PluginServiceConfig.FileName = ConfigurationManager.OpenExeConfiguration(program).AppSettings.Settings["PluginConfigFile"].Value;
            var service = new PluginService(null);
            var config = service.OpenConfig();

            Assert.Equal(config.StorageServiceConfig.ClientAdapterType, config.StorageServiceConfig.ClientAdapter.GetType().FullName);
            Assert.Equal(config.StorageServiceConfig.ServerAdapterType, config.StorageServiceConfig.ServerAdapter.GetType().FullName);
            var folder = Path.GetDirectoryName(program);
            var entries = service.CommonCategory.ComponentTypes.Concat(config.Categories.SelectMany(c => c.ComponentTypes)).ToList();
            Assert.Contains(entries, e => e.Name == "ApplicationMenuPlugin");
            foreach (var entry in entries)
            {
                var file = Path.Combine(folder, entry.AssemblyName);
                Assert.True(File.Exists(file), entry.AssemblyName + " is not beside the program");
                var type = Assembly.LoadFrom(file).GetType(entry.FullTypeName);
                Assert.True(type != null, entry.FullTypeName + " is not in " + entry.AssemblyName);
                Assert.Contains(typeof(IPluginComponent), type.GetInterfaces());
                if (!WpfViewPlugins.Contains(type.Name))
                    Assert.IsType(type, Activator.CreateInstance(type));
            }
        }

        /// <summary>
        /// The callers (the -t start argument, the application menu after New workspace and Save as, the script's
        /// CreateWorkspace) publish a category's Name; the main docking view hands it to SetCurrentCategory.
        /// </summary>
        [Fact]
        public void ShippedList_EachCategoryIsFoundUnderTheNameItsCallersPublish()
        {
            var service = new PluginService(null);
            service.OpenConfig();

            Assert.NotEmpty(service.Categories);
            foreach (var category in service.Categories)
            {
                service.SetCurrentCategory(category.Name);
                Assert.Same(category, service.CurrentCategory);
            }
        }

        /// <summary>
        /// The main docking view shows the main views of the current category's components; after an open with nothing
        /// selected the workspace service switches to CrossSections. The categories the 3D viewer serves (the main view
        /// model's CanSwitchBackground, the 3D view's selection and colour coding of transverse bulkheads) take their
        /// view from the surface geometry component.
        /// </summary>
        [Fact]
        public void ShippedList_CategoriesThe3DViewerServes_GiveTheSurfaceGeometry3DView()
        {
            var config = PluginServiceConfig.OpenConfiguration();

            foreach (var name in new[] { "Geometry", "Scantlings", "CrossSections", "TransverseBulkheads", "DrawingCheck" })
                Assert.Contains(config.Categories.Single(c => c.Category == name).ComponentTypes,
                    e => e.FullTypeName == "GALDALOR.Commons.SurfaceGeometry.SurfaceGeometryPlugin" && e.MainViewName == "3D view");
        }

        /// <summary>
        /// A category's main views get their documents under 104's GetMainViewsWithName (the entry's MainViewName, else its
        /// Name); selecting an item sets its view under GetMainView's name (the MainViewName alone), and drawing check's
        /// help contexts 7_3_ activate "Analyses". So each component that gives a main view names it in the list. A
        /// selected cross section, and in Geometry a mapped bitmap (135 shows its "2D view" for the 8_1 help contexts), are
        /// drawn by 189's 2D editor, which both categories give as Scantlings does: "2D view".
        /// </summary>
        [Fact]
        public void ShippedList_EachMainViewIsNamedAsTheSelectionLooksItUp()
        {
            var noMainView = new[] { "BitmapPlugin", "ImportExportPlugin", "ImportExport3DmPlugin", "ImportFEAModelsPlugin", "ImportOcxPlugin",
                "ImportAvevaPlugin", "ImportResultsTreeViewPlugin", "CrossSectionPlugin", "CrossSectionAnalysesPlugin", "ResultsTreeViewPlugin", "TransverseBulkheadPlugin" };
            var config = PluginServiceConfig.OpenConfiguration();

            foreach (var entry in config.Categories.SelectMany(c => c.ComponentTypes).Where(e => !noMainView.Contains(e.Name)))
                Assert.False(string.IsNullOrWhiteSpace(entry.MainViewName), entry.Name + " names no main view");
            Assert.Equal("Analyses", config.Categories.Single(c => c.Category == "DrawingCheck").ComponentTypes.Single(e => e.Name == "DrawingCheckPlugin").MainViewName);
            foreach (string category in new[] { "Geometry", "CrossSections" })
                Assert.Equal("2D view", config.Categories.Single(c => c.Category == category).ComponentTypes.Single(e => e.Name == "ScantlingsPlugin").MainViewName);
        }

        [Fact]
        public void ListNamingAMissingType_FailsWhenTheComponentsAreCreated()
        {
            // the shipped list cut to the FEA-model import (an assembly without WPF, which 104's lookup reads under Mono)
            // and a type that assembly does not hold
            var file = Path.GetTempFileName();
            var config = PluginServiceConfig.OpenConfiguration();
            var category = config.Categories.Single(c => c.Category == "Geometry");
            category.ComponentTypes.RemoveAll(e => e.Name != "ImportFEAModelsPlugin");
            category.ComponentTypes.Add(new ComponentTypeEntry("Missing", "GALDALOR.Commons.ImportExport.NoSuchPlugin", "201_GALDALOR.dll"));
            config.Categories = new[] { category }.ToList();
            PluginServiceConfig.SpecificConfigFile = file;
            try
            {
                config.SaveConfiguration();
                var opened = new PluginService(null).OpenConfig();

                var error = Assert.Throws<Exception>(() => opened.UpdateComponents(opened.TypeDictionary));
                Assert.Equal("GALDALOR.Commons.ImportExport.NoSuchPlugin not found in LoadedAssemblies!", error.Message);
                Assert.Equal("ImportFEAModelsPlugin", opened.Categories.Single().ComponentTypes[0].Component.GetType().Name);
            }
            finally
            {
                PluginServiceConfig.SpecificConfigFile = null;
                File.Delete(file);
            }
        }
    }
}
