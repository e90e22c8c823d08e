using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Xml.Linq;
using Xunit;

namespace GALDALORSesamCommonsWorkbenchUIS.Tests
{
    /// <summary>
    /// The backstage's Recent page (132's view of the shell's RecentWorkspacesViewModel) opens the view model's context menu
    /// (open, pin or unpin, remove from list) on a right-click, and so does the 3D view (100's view of WpfVisualizationViewModel:
    /// show, hide and select entries). WPF does not run and Mono can't load the view models: the shipped XAML is read as text,
    /// the properties it binds from the built assemblies' metadata.
    /// </summary>
    public class RecentContextMenuTests
    {
        private static readonly XNamespace Wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        [Fact]
        public void TheRecentPageAnd3DViewContextMenusRunTheViewModelsEntries()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "ScientificComputing.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            foreach (var view in new[] {
                new[] { "132_GALDALORSesamCommonsPresentation/src/RecentWorkspacesView.xaml", "GALDALOR.Sesam.Commons.PresentationCore.Actipro.RecentWorkspacesViewModel" },
                new[] { "100_GALDALORSesamCommonsWorkbenchUIV/src/WpfVisualizationView.xaml", "GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Wpf.WpfVisualizationViewModel" } })
            {
                XElement menu = XDocument.Load(Path.Combine(root, view[0])).Descendants(Wpf + "ContextMenu").Single();
                var setters = menu.Descendants(Wpf + "Setter").ToDictionary(s => (string)s.Attribute("Property"), s => (string)s.Attribute("Value"));

                // the menu lists the view model's ContextMenuItems, each item running its entry's command with the entry's parameter
                Assert.Equal("{Binding ContextMenuItems}", (string)menu.Attribute("ItemsSource"));
                Assert.Contains("ContextMenuItems", Properties(view[1]));
                foreach (string property in new[] { "Header", "Command", "CommandParameter" })
                {
                    Assert.Equal("{Binding " + property + "}", setters[property]);
                    Assert.Contains(property, Properties("GALDALOR.Sesam.Commons.PresentationCore.MenuItemViewModel"));
                }
            }
        }

        /// <summary>The property names of a type of the built assemblies beside the tests.</summary>
        private static IEnumerable<string> Properties(string fullName)
        {
            foreach (string file in new[] { "132_GALDALORSesamCommonsPresentation.dll", "095_GALDALORSesamCommonsPresentation.dll", "100_GALDALORSesamCommonsWorkbenchUIV.dll" })
                using (var pe = new PEReader(File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file))))
                {
                    MetadataReader md = pe.GetMetadataReader();
                    foreach (TypeDefinition type in md.TypeDefinitions.Select(md.GetTypeDefinition)
                        .Where(t => md.GetString(t.Namespace) + "." + md.GetString(t.Name) == fullName))
                        foreach (PropertyDefinitionHandle p in type.GetProperties())
                            yield return md.GetString(md.GetPropertyDefinition(p).Name);
                }
        }
    }
}
