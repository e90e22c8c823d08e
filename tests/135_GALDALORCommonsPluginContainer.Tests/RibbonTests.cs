using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using ScriptingService = GALDALOR.Commons.Plugin.Service.ScriptingService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;

namespace GALDALOR.Commons.Plugin.Container.Tests
{
    /// <summary>
    /// The Home, Name Depot and View ribbons (RibbonBase, RibbonView) that the main docking view merges into the main
    /// ribbon. WPF does not run here: the shipped XAML is read as text, the types from the built assemblies' metadata.
    /// </summary>
    [Collection("Container")]
    public class RibbonTests
    {
        private static readonly string Controls = Path.Combine(FindRoot(AppDomain.CurrentDomain.BaseDirectory), "135_GALDALORCommonsPluginContainer", "src", "UserControls");
        private readonly ContainerFixture fixture;

        public RibbonTests(ContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Each button (a popup button through its menu's entries) runs the command its name implies: a public command
        /// property of the data context its code-behind sets, or a routed command of the program's GlobalCommands.
        /// </summary>
        [Fact]
        public void EveryRibbonButtonIsBoundToACommandItsDataContextOrTheProgramHolds()
        {
            var expected = new Dictionary<string, string>
            {
                ["rbtnImportScript"] = "{Binding ImportScriptCommand}",
                ["rbtnOpenFrameConverter"] = "{x:Static commands:GlobalCommands.OpenFrameConverter}",
                ["rbtnOpenAngleAndPressures"] = "{x:Static commands:GlobalCommands.OpenAnglePressuresDialog}",
                ["rbtnLatest"] = "{Binding DepotCommands.SyncItemCommand}",
                ["rbtnCheckOut"] = "{Binding DepotCommands.CheckOutItemCommand}",
                ["rbtnSubmit"] = "{Binding DepotCommands.LaunchSubmitCommand}",
                ["rbtnHistory"] = "{Binding DepotCommands.HistoryItemCommand}",
                ["rbtnCompare"] = "{Binding DepotCommands.CompareItemCommand}",
                ["RbtnDefault"] = "{Binding ResetScreenViewCommand}",
                ["RbtnMaxModelling"] = "{Binding LoadModellingOptimizedViewCommand}",
            };
            foreach (var popup in new[] { ("RbtnBrowse", "BrowseWindow"), ("RbtnOutput", "OutputContainer"), ("RbtnProp", "PropertyContainer") })
                foreach (var entry in new[] { ("Normal", "ShowNormal"), ("Floating", "ShowFloating"), ("Docked", "ShowDocked"), ("Hide", "Hide") })
                    expected[popup.Item1 + "/" + entry.Item1] = "{Binding " + entry.Item2 + popup.Item2 + "Command}";

            var bound = new Dictionary<string, string>();
            foreach (string ribbon in new[] { "RibbonBase", "RibbonView" })
            {
                var xaml = XDocument.Load(Path.Combine(Controls, ribbon + ".xaml"));
                string dataContext = Regex.Match(File.ReadAllText(Path.Combine(Controls, ribbon + ".xaml.cs")), @"\bDataContext = new (\w+)\(").Groups[1].Value;
                string contextType = Types.Keys.Single(t => t.StartsWith("GALDALOR.Commons.Plugin.Container.") && t.EndsWith("." + dataContext));
                foreach (var button in xaml.Descendants().Where(e => e.Name.LocalName == "Button"))
                {
                    var popup = button.Ancestors().FirstOrDefault(e => e.Name.LocalName == "PopupButton");
                    string name = popup == null ? (string)button.Attribute(Xaml + "Name") : popup.Attribute(Xaml + "Name").Value + "/" + button.Attribute("Label").Value;
                    bound[name] = (string)button.Attribute("Command");
                    Assert.True(IsCommand(Resolve(button, contextType, bound[name])), name + " runs no command of " + contextType);
                }
                Assert.All(xaml.Descendants().Where(e => e.Name.LocalName == "PopupButton"), p => Assert.Null(p.Attribute("Command")));
            }
            Assert.Equal(expected.OrderBy(e => e.Key), bound.OrderBy(e => e.Key));
        }

        /// <summary>
        /// Import Script runs the text of the script file its open-file dialog (WPF) gives through ScriptCommandHelper
        /// in the open workspace: the script's statements take effect and the workspace's model is told it changed.
        /// </summary>
        [Fact]
        public async Task ImportScript_RunsTheFilesScriptInTheOpenWorkspace()
        {
            var root = Path.Combine(Path.GetTempPath(), "importscript-" + Guid.NewGuid().ToString("N"));
            var storage = (PluginStorageService)fixture.Container.Resolve<IPluginStorageService>();
            var workspaces = fixture.Container.Resolve<IWorkspaceService>();
            var scripting = fixture.Container.Resolve<IScriptingService>();
            var changes = new List<WorkspaceChangeAction>();
            string clientRoot = storage.ClientRoot;
            try
            {
                storage.ClientRoot = root;
                workspaces.Create("Hull", "V1");
                fixture.Container.Resolve<IEventAggregator>().Subscribe<WorkspaceChanged>(m => changes.Add(m.Action));
                Directory.CreateDirectory(root);
                string script = Path.Combine(root, "span.js");
                File.WriteAllText(script, "var importedSpan = 2 * 3;");

                Assert.True(await ScriptCommandHelper.RunScript(File.ReadAllText(script), scripting, fixture.Container.Resolve<IUndoRedoService>(), fixture.Container.Resolve<IJournalService>(), true));
                Assert.Equal(6, Convert.ToInt32(scripting.Execute("importedSpan")));
                Assert.Contains(WorkspaceChangeAction.ModelTransformed, changes);
            }
            finally
            {
                workspaces.Close();
                storage.ClientRoot = clientRoot;
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// The script editor (a view model without WPF types) renames the script just created in it: the new
        /// attachment takes the name and a file of that name in its folder.
        /// </summary>
        [Fact]
        public void ScriptEditor_RenamesTheScriptJustCreated()
        {
            var root = Path.Combine(Path.GetTempPath(), "scripteditor-" + Guid.NewGuid().ToString("N"));
            var storage = (PluginStorageService)fixture.Container.Resolve<IPluginStorageService>();
            var workspaces = fixture.Container.Resolve<IWorkspaceService>();
            string clientRoot = storage.ClientRoot;
            try
            {
                storage.ClientRoot = root;
                workspaces.Create("Hull", "V1");
                var editor = new ScriptEditorViewModel();
                editor.LoadAttachments();
                var script = editor.NewAttachment("Draft");

                editor.ChangedItemName = "Ballast";

                Assert.Equal("Ballast", script.Name);
                Assert.Equal(Path.Combine("UserScripts", "Ballast.js"), script.FileName);
            }
            finally
            {
                workspaces.Close();
                storage.ClientRoot = clientRoot;
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// The type name of what a Command attribute names: a path of public instance properties from the data context
        /// type, or a public static property of a type in a clr-namespace; null when it names none.
        /// </summary>
        private static string Resolve(XElement button, string contextType, string command)
        {
            Match binding = Regex.Match(command ?? "", @"^\{Binding ([\w.]+)\}$");
            if (binding.Success)
                return binding.Groups[1].Value.Split('.').Aggregate(contextType, (type, name) => type == null ? null : Property(type, name, false));
            Match member = Regex.Match(command ?? "", @"^\{x:Static (\w+):(\w+)\.(\w+)\}$");
            if (!member.Success)
                return null;
            string clr = Regex.Match(button.GetNamespaceOfPrefix(member.Groups[1].Value).NamespaceName, @"^clr-namespace:([\w.]+);").Groups[1].Value;
            return Property(clr + "." + member.Groups[2].Value, member.Groups[3].Value, true);
        }

        /// <summary>The type name of a type's public property (static or instance), from its getter's metadata.</summary>
        private static string Property(string type, string name, bool isStatic)
        {
            if (!Types.TryGetValue(type, out var t))
                return null;
            foreach (var handle in t.Type.GetProperties())
            {
                var property = t.Md.GetPropertyDefinition(handle);
                var getter = t.Md.GetMethodDefinition(property.GetAccessors().Getter);
                if (t.Md.GetString(property.Name) != name || (getter.Attributes & MethodAttributes.MemberAccessMask) != MethodAttributes.Public
                    || ((getter.Attributes & MethodAttributes.Static) != 0) != isStatic)
                    continue;
                var signature = t.Md.GetBlobReader(property.Signature);
                signature.ReadSignatureHeader();
                signature.ReadCompressedInteger();
                return signature.ReadSignatureTypeCode() == SignatureTypeCode.TypeHandle ? Name(t.Md, signature.ReadTypeHandle()) : null;
            }
            return null;
        }

        /// <summary>Whether the type is WPF's ICommand or a routed command (WPF's own, not beside the tests), or derives from or implements one.</summary>
        private static bool IsCommand(string type)
        {
            if (type == "System.Windows.Input.ICommand" || type == "System.Windows.Input.RoutedCommand" || type == "System.Windows.Input.RoutedUICommand")
                return true;
            if (type == null || !Types.TryGetValue(type, out var t))
                return false;
            return t.Type.GetInterfaceImplementations().Any(i => IsCommand(Name(t.Md, t.Md.GetInterfaceImplementation(i).Interface)))
                   || !t.Type.BaseType.IsNil && IsCommand(Name(t.Md, t.Type.BaseType));
        }

        private static string Name(MetadataReader md, EntityHandle handle)
        {
            if (handle.Kind == HandleKind.TypeDefinition)
            {
                var type = md.GetTypeDefinition((TypeDefinitionHandle)handle);
                return md.GetString(type.Namespace) + "." + md.GetString(type.Name);
            }
            if (handle.Kind != HandleKind.TypeReference)
                return null;
            var reference = md.GetTypeReference((TypeReferenceHandle)handle);
            return md.GetString(reference.Namespace) + "." + md.GetString(reference.Name);
        }

        /// <summary>Every type the built assemblies beside the tests define, by full name (the first assembly's when two define it).</summary>
        private static readonly Dictionary<string, (MetadataReader Md, TypeDefinition Type)> Types = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")
            .Select(f => new PEReader(new MemoryStream(File.ReadAllBytes(f))))
            .Where(pe => pe.HasMetadata && pe.GetMetadataReader().IsAssembly)
            .SelectMany(pe => pe.GetMetadataReader().TypeDefinitions.Select(h => (Md: pe.GetMetadataReader(), Type: pe.GetMetadataReader().GetTypeDefinition(h))))
            .GroupBy(t => t.Md.GetString(t.Type.Namespace) + "." + t.Md.GetString(t.Type.Name))
            .ToDictionary(g => g.Key, g => g.First());

        internal static string FindRoot(string dir)
        {
            return File.Exists(Path.Combine(dir, "ScientificComputing.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
        }
    }
}
