using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Windows.Input;
using System.Xml.Linq;
using Xunit;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Tests
{
    public class RibbonTests
    {
        /// <summary>
        /// The ribbons of four plugins of the Nauticus Hull program, as their XAML gives them: 135's MergeRibbon adds a
        /// plugin ribbon's tab of a new label to the program's ribbon, and to a tab of a label it has the groups whose Id
        /// it lacks. Each ribbon has the tab named as its category's button in 016's plugin list, holding one group of an
        /// Id of its own (the ship data and the girders and bulkheads ribbons share their category's tab) with nothing but
        /// a button for each command its DataContext exposes (the scantlings view model through its
        /// ScantlingsRibbonCommands), but those the commands class never sets or that need a parameter.
        /// </summary>
        [Fact]
        public void EachPluginRibbon_HasItsCategorysTab_WithAButtonBoundToEachCommandOfItsDataContext()
        {
            var ribbons = new[]
            {
                ("CrossSectionRibbon.xaml", typeof(CrossSection.Plugin.CrossSectionPlugin), "GALDALOR.Nauticus.CrossSection.Plugin.CrossSectionCommands", "",
                    "Cross sections", new[] { "ToggleScantlingsGeometryCommand", "SetSelectionFilterCommand" }),
                ("ShipDataRibbon.xaml", typeof(ShipData.Plugin.ShipDataPlugin), "GALDALOR.Nauticus.ShipData.Plugin.Commands.ShipDataCommands", "",
                    "Ship data", new string[0]),
                ("GirdersAndBulkheadsRibbon.xaml", typeof(GirdersAndBulkheads.Plugin.GirdersAndBulkheadsPlugin), "GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Commands.GirdersAndBulkheadsCommands", "",
                    "Ship data", new string[0]),
                ("Ribbon.xaml", typeof(ScantlingsPlugin), "GALDALOR.Nauticus.Scantlings.Plugin.ViewModel.ScantlingsRibbonViewModel", "ScantlingsRibbonCommands",
                    "Scantlings", new[] { "SplitAtXCommand", "OpenPlaneSurfaceDialogueCommand" }),
            };
            var groupIds = new List<string>();
            foreach (var (file, plugin, dataContext, commandsProperty, category, skipped) in ribbons)
            {
                var xaml = XDocument.Load(Path.Combine(Path.GetDirectoryName(typeof(RibbonTests).Assembly.Location), "Ribbons", file));
                var tab = xaml.Descendants().Single(e => e.Name.LocalName == "Tab");
                var group = tab.Elements().Single(e => e.Name.LocalName == "Group");
                var commandsType = dataContext;
                if (commandsProperty != "")
                    commandsType = PublicProperties(plugin.Assembly, dataContext).Single(p => p.Name == commandsProperty).Type;
                var commands = PublicProperties(plugin.Assembly, commandsType).Where(IsCommand).Select(p => p.Name).ToList();
                var path = commandsProperty == "" ? "" : commandsProperty + ".";

                Assert.Equal(category, (string)tab.Attribute("Label"));
                groupIds.Add((string)group.Attribute("Id"));
                Assert.Subset(new HashSet<string>(commands), new HashSet<string>(skipped));
                Assert.Equal(commands.Except(skipped).Select(c => "Button {Binding " + path + c + "}").OrderBy(b => b),
                    group.Elements().Select(e => e.Name.LocalName + " " + (string)e.Attribute("Command")).OrderBy(b => b));
            }
            Assert.Equal(4, groupIds.Where(id => !string.IsNullOrEmpty(id)).Distinct().Count());
        }

        /// <summary>
        /// A type's public properties with the full names of their types (and the assemblies of those not its own), read
        /// from the metadata: Mono can't load 189's view model and commands classes, whose fields hold WPF types.
        /// </summary>
        private static List<(string Name, string Type, string Assembly)> PublicProperties(Assembly assembly, string typeName)
        {
            using (var pe = new PEReader(File.OpenRead(assembly.Location)))
            {
                var md = pe.GetMetadataReader();
                var type = md.TypeDefinitions.Select(md.GetTypeDefinition).Single(t => md.GetString(t.Namespace) + "." + md.GetString(t.Name) == typeName);
                var properties = new List<(string, string, string)>();
                foreach (var property in type.GetProperties().Select(md.GetPropertyDefinition))
                {
                    var getter = property.GetAccessors().Getter;
                    var signature = md.GetBlobReader(property.Signature);
                    signature.ReadSignatureHeader();
                    signature.ReadCompressedInteger();
                    if (getter.IsNil || (md.GetMethodDefinition(getter).Attributes & MethodAttributes.MemberAccessMask) != MethodAttributes.Public ||
                        signature.ReadSignatureTypeCode() != SignatureTypeCode.TypeHandle)
                        continue;
                    var handle = signature.ReadTypeHandle();
                    if (handle.Kind == HandleKind.TypeDefinition)
                    {
                        var definition = md.GetTypeDefinition((TypeDefinitionHandle)handle);
                        properties.Add((md.GetString(property.Name), md.GetString(definition.Namespace) + "." + md.GetString(definition.Name), null));
                    }
                    else if (handle.Kind == HandleKind.TypeReference)
                    {
                        var reference = md.GetTypeReference((TypeReferenceHandle)handle);
                        var scope = reference.ResolutionScope.Kind == HandleKind.AssemblyReference
                            ? md.GetAssemblyReference((AssemblyReferenceHandle)reference.ResolutionScope).GetAssemblyName().FullName : null;
                        properties.Add((md.GetString(property.Name), md.GetString(reference.Namespace) + "." + md.GetString(reference.Name), scope));
                    }
                }
                return properties;
            }
        }

        /// <summary>The property's type is a command of another assembly (DelegateCommand, RelayCommand); WPF's, which Mono lacks, hold none these classes expose.</summary>
        private static bool IsCommand((string Name, string Type, string Assembly) property)
        {
            try
            {
                return property.Assembly != null && typeof(ICommand).IsAssignableFrom(Assembly.Load(property.Assembly).GetType(property.Type));
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }
    }
}
