using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace GALDALOR.Commons.GenericDataControl.Tests
{
    /// <summary>
    /// What the WPF code finds at run time, checked over the sources and the built output (WPF does not run here).
    /// </summary>
    public class BuiltResourcesTests
    {
        private static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);

        private static string FindRoot(string dir)
        {
            return File.Exists(Path.Combine(dir, "ScientificComputing.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
        }

        /// <summary>The resource names of the assembly's .g.resources (lower-cased paths, pages as .baml).</summary>
        private static HashSet<string> ResourceNames(string assemblyFile)
        {
            var assembly = Assembly.LoadFile(assemblyFile);
            var names = new HashSet<string>();
            using (var stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"))
            {
                if (stream == null) return names;
                using (var reader = new ResourceReader(stream))
                {
                    var entries = reader.GetEnumerator();
                    while (entries.MoveNext()) names.Add((string)entries.Key);
                }
            }
            return names;
        }

        [Fact]
        public void GenericDataControlsThemeTemplateHoldsThePartsItsCodeLooksUp()
        {
            string part = Path.Combine(Root, "282_GALDALORCommonsGenericDataContro", "src");
            var looked = Regex.Matches(File.ReadAllText(Path.Combine(part, "GenericDataControl.cs")), "GetTemplateChild\\(\"(\\w+)\"\\)")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Contains("PART_GRID_TOP", looked);

            var xaml = new XmlDocument();
            xaml.Load(Path.Combine(part, "Themes", "Generic.xaml"));
            var ns = new XmlNamespaceManager(xaml.NameTable);
            ns.AddNamespace("w", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            ns.AddNamespace("x", "http://schemas.microsoft.com/winfx/2006/xaml");
            var style = (XmlElement)xaml.SelectSingleNode("/w:ResourceDictionary/w:Style[@TargetType='{x:Type local:GenericDataControl}']", ns);
            Assert.Equal("clr-namespace:GALDALOR.Commons.GenericDataControl", style.GetNamespaceOfPrefix("local"));
            var template = style.SelectSingleNode("w:Setter[@Property='Template']/w:Setter.Value/w:ControlTemplate", ns);
            var grid = template.SelectSingleNode(".//w:Grid[@x:Name='PART_GRID']", ns);
            foreach (string name in looked)
                Assert.True(grid.SelectSingleNode("descendant-or-self::w:Grid[@x:Name='" + name + "']", ns) != null, name + " is no Grid in PART_GRID");

            // the theme lookup finds it where ThemeInfo says: themes/generic.baml of the control's own assembly
            Assert.Contains("themes/generic.baml", ResourceNames(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GALDALOR.Commons.GenericDataControl.dll")));
            Assert.Contains("ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)", File.ReadAllText(Path.Combine(part, "Properties", "AssemblyInfo.cs")));
        }
    }
}
