using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace GALDALORSesamCommonsWorkbenchUIS.Tests
{
    /// <summary>
    /// Each dock window of the shell shows its view model through the application's template for its type (WPF does not run
    /// here: the shipped XAML is read as text, the types from the built assemblies' metadata, as Mono can't load WPF types).
    /// </summary>
    public class ViewTemplatesTests
    {
        private static readonly string Shell = Path.Combine(FindRoot(AppDomain.CurrentDomain.BaseDirectory), "097_GALDALORSesamCommonsWorkbenchUIS", "src");
        private static readonly XNamespace Wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        [Fact]
        public void EveryViewModelTheShellOpensHasATemplateOfABuiltView()
        {
            // "assembly:namespace.type" of every type the built assemblies beside the tests define
            var built = new HashSet<string>();
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory).Where(f => f.EndsWith(".dll") || f.EndsWith(".exe")))
                using (var pe = new PEReader(File.OpenRead(file)))
                {
                    if (!pe.HasMetadata || !pe.GetMetadataReader().IsAssembly) continue;
                    MetadataReader md = pe.GetMetadataReader();
                    string assembly = md.GetString(md.GetAssemblyDefinition().Name);
                    foreach (TypeDefinition type in md.TypeDefinitions.Select(md.GetTypeDefinition))
                        built.Add(assembly + ":" + md.GetString(type.Namespace) + "." + md.GetString(type.Name));
                }

            // the view models the shell hands the view manager: the ribbon's ShowTool, the tools the bootstrapper registers and
            // the documents it configures for OpenDocument, and the one the ribbon makes the backstage's Recent tab content,
            // named as the compiler finds them (enclosing namespaces, then usings)
            var opened = new HashSet<string>();
            foreach (string code in new[] { "RibbonViewModel.cs", "Bootstrapper.cs" }.Select(f => File.ReadAllText(Path.Combine(Shell, f))))
            {
                var usings = Regex.Matches(code, @"^\s*using ([\w.]+);", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value);
                var scopes = new[] { "GALDALOR.Sesam.Commons.Workbench.UI.Shell", "GALDALOR.Sesam.Commons.Workbench.UI", "GALDALOR.Sesam.Commons.Workbench" }.Concat(usings).ToList();
                foreach (Match m in Regex.Matches(code, @"(?:ShowTool|RegisterToolViewModel|this\.viewModelFactory\.CreateViewModel)<([\w.]+)>\(\)|Configure\(typeof\([\w.]+\), typeof\(([\w.]+)\)\)"))
                {
                    string name = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                    string type = scopes.Select(s => s + "." + name).FirstOrDefault(t => built.Any(b => b.EndsWith(":" + t)));
                    Assert.True(type != null, name + " is no built type");
                    opened.Add(built.Single(b => b.EndsWith(":" + type)));
                }
            }
            Assert.Equal(13, opened.Count); // nine tools, three documents, the Recent page

            // the dictionary the application merges, its templates as "assembly:type" of the view model and of the view
            Assert.Equal("/097_GALDALORSesamCommonsWorkbenchUIS;component/Views.xaml",
                XDocument.Load(Path.Combine(Shell, "Application.xaml")).Descendants(Wpf + "ResourceDictionary").Single().Attribute("Source").Value);
            var templates = XDocument.Load(Path.Combine(Shell, "Views.xaml")).Root.Elements(Wpf + "DataTemplate").ToDictionary(
                t => TypeOf(t, Regex.Match(t.Attribute("DataType").Value, @"^\{x:Type (\w+):(\w+)\}$")),
                t => TypeOf(t, Regex.Match(t.Elements().Single().Name.NamespaceName + ":" + t.Elements().Single().Name.LocalName, @"^(.*):(\w+)$")));

            var missing = opened.Where(vm => !templates.ContainsKey(vm) || !built.Contains(templates[vm])).ToList();
            Assert.True(missing.Count == 0, "no built view for " + string.Join(", ", missing));
        }

        /// <summary>"assembly:namespace.type" of a XAML type name (a prefix, or a namespace, and the type; no assembly: the shell's own).</summary>
        private static string TypeOf(XElement element, Match name)
        {
            string xmlns = name.Groups[1].Value.StartsWith("clr-namespace:") ? name.Groups[1].Value : element.GetNamespaceOfPrefix(name.Groups[1].Value).NamespaceName;
            Match clr = Regex.Match(xmlns, @"^clr-namespace:([\w.]+)(?:;assembly=([\w.]+))?$");
            return (clr.Groups[2].Success ? clr.Groups[2].Value : "097_GALDALORSesamCommonsWorkbenchUIS") + ":" + clr.Groups[1].Value + "." + name.Groups[2].Value;
        }

        private static string FindRoot(string dir)
        {
            return File.Exists(Path.Combine(dir, "ScientificComputing.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
        }
    }
}
