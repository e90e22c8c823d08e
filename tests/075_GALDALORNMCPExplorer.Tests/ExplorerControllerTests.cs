/*
 * Drives calculation activation from the workflow through a real ExplorerController. The static
 * service container is filled with the controller, a tool library that reads the shipped registry
 * file, and a main window that records warnings. A recording IExplorerContent shows which screen
 * was chosen, which calculation it got and how often the tool was entered. The tests also check
 * that every module the registry names can be loaded from the data path. Dispose restores the
 * previous container and clears the static calculation tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using GALDALOR.NMCP.WorkflowManager.Win;
using Xunit;

namespace GALDALOR.NMCP.Explorer.Tests
{
    /// <summary>
    /// Activating a calculation from the workflow opens its tool's screen in the explorer content, as the shipped tool registry
    /// names it. The content here is the explorer's IExplorerContent without its WPF grid, which does not load under Mono.
    /// </summary>
    [Collection("ServiceContainer")]
    public class ExplorerControllerTests : IDisposable
    {
        private readonly Content _content = new Content();
        private readonly MainWindow _mainWindow = new MainWindow();
        private readonly IContainerFacade _saved = ServiceContainer.Current;

        public ExplorerControllerTests()
        {
            // The controller gets the recording content and no second dependency. The Services
            // list lets any lookup by interface find the controller, the Registry or the
            // MainWindow.
            var controller = new ExplorerController(_content, null);
            ServiceContainer.Current = new Services { All = { controller, new Registry(), _mainWindow } };
        }

        public void Dispose()
        {
            ServiceContainer.Current = _saved;
            // ExplorerService holds the calculation tag statically, so it is cleared for the next
            // test.
            ExplorerService.SetCalculationTag(null);
        }

        [Fact]
        public void ActivatingACalculation_ShowsItsToolScreenWithTheCalculation()
        {
            var calculation = new CalculationObject { ProgID = "Shaft Fatigue", ToolVersion = "16.1.0" };
            // The static workflow entry point reaches the controller only through
            // ServiceContainer.Current.
            Workflow.ActivateCalculationActivity("", calculation);

            // Each Shown entry is "assembly class isWpf" as ChangeContent formats it; False here
            // means the screen is not hosted as WPF.
            Assert.Equal("082_GALDALORNMCPShaftFatigueWin.dll GALDALOR.NMCP.ShaftFatigue.Win.ShaftFatigueTool False", _content.Shown.Single());
            Assert.Same(calculation, _content.Calculation);
            Assert.Equal(1, _content.Entered);

            // offline, the calculation comes as XML, without an OID
            var xml = new XmlDocument().CreateElement("Calculation");
            xml.SetAttribute("ProgID", "Shaft Alignment");
            xml.SetAttribute("ToolVersion", "16.1.0");
            // The same activation path accepts an XmlElement in place of a CalculationObject and
            // passes it on to the content unchanged.
            Workflow.ActivateCalculationActivity("", xml);

            Assert.Equal("080_GALDALORNMCPShaftAlignmentWin.dll GALDALOR.NMCP.ShaftAlignment.Win.AlignmentTool False", _content.Shown.Last());
            Assert.Same(xml, _content.Calculation);
            Assert.Equal(2, _content.Entered);
        }

        [Fact]
        public void ToolWithoutScreenInTheRegistry_KeepsTheScreenAndWarns()
        {
            // The registry has no module named Propeller Blade, so GetToolClrType returns an empty
            // type. The content is left unchanged and only the warning is set.
            Workflow.ActivateCalculationActivity("", new CalculationObject { ProgID = "Propeller Blade", ToolVersion = "16.1.0" });

            Assert.Empty(_content.Shown);
            Assert.Equal(0, _content.Entered);
            Assert.Equal("No screen is registered for Propeller Blade 16.1.0.", _mainWindow.Warning);
        }

        [Fact]
        public void RegisteredScreens_AreShippedBesideTheExplorer()
        {
            // Every NMCP/Module element of the shipped registry file is one registered screen.
            var modules = Registry.Load().SelectNodes("NMCP/Module").Cast<XmlElement>().ToList();

            Assert.Equal(5, modules.Count);
            foreach (var module in modules)
            {
                // CLRType holds "type, assembly": index 0 is the class name and index 1 the
                // assembly name, which is loaded from DataPath with ".dll" appended. Passing true
                // to GetType makes a missing class throw rather than return null.
                var typeAndAssembly = module.GetAttribute("CLRType").Split(',');
                var assembly = Assembly.LoadFile(Path.Combine(VersionService.DataPath, typeAndAssembly[1].Trim() + ".dll"));
                // 160's screen hosts WPF (WindowsFormsIntegration), so under Mono its class is found but not set up
                Assert.NotNull(assembly.GetType(typeAndAssembly[0].Trim(), true));
            }
        }

        /// <summary>
        /// The tool library as MachineryService answers it from the registry, which it looks for under the system drive's root:
        /// Mono has none (Environment.SystemDirectory is empty), so the shipped registry is read here the same way.
        /// </summary>
        private class Registry : CalculationToolLibrary, ICalculationToolLibrary
        {
            public static XmlDocument Load()
            {
                var registry = new XmlDocument();
                // The file is read again on every call; nothing is cached.
                registry.Load(Path.Combine(VersionService.DataPath, "MachineryToolVersions.config"));
                return registry;
            }

            string ICalculationToolLibrary.GetToolClrType(string name, string toolVer, out bool embedInWorkflow)
            {
                // The module is found by its Name attribute. A missing node gives an empty type,
                // and embedInWorkflow is then false.
                var clrType = (Load().SelectSingleNode($"NMCP/Module[@Name='{name}']") as XmlElement)?.GetAttribute("CLRType") ?? "";
                embedInWorkflow = clrType != "";
                return clrType;
            }
        }

        private class Content : IExplorerContent
        {
            /// <summary>
            /// Each field records what the controller asked of the content, for the assertions.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            public object Calculation;
            public int Entered;
            public void ChangeContent(string assemblyName, string className, bool isWpf) => Shown.Add($"{assemblyName} {className} {isWpf}");
            public void SetToolCalculation(object calculation) => Calculation = calculation;
            public void EnterTool() => Entered++;
            /// <summary>
            /// The async entry counts as an entry too and returns an already completed task.
            /// </summary>
            public Task EnterToolAsync() { Entered++; return Task.FromResult(0); }
            public void AddKeyValueToToolContext(string key, string value) { }
            public void InitializeToolContext() { }
            public void SwitchToPage(string pageName) { }
            public void DisablePages(params string[] pageNames) { }
        }

        private class MainWindow : IMainWindow
        {
            public string Warning;
            public void SetWarningText(string text) => Warning = text;
            public void SetStatusBarText(string text) { }
            public void SwitchToSettings_LicenseSetting() { }
            public void SwitchToSettings_DatabaseConnection(bool disableCommonWork = false) { }
        }

        private class Services : IContainerFacade
        {
            public List<object> All { get; } = new List<object>();
            /// <summary>
            /// Returns the first registered object that is a T, or null when none is; the overloads
            /// with parameters ignore them.
            /// </summary>
            public T GetObject<T>() where T : class => All.OfType<T>().FirstOrDefault();
            public T GetObject<T>(IEnumerable<object> parameters) where T : class => GetObject<T>();
            public T GetObject<T>(IDictionary<string, object> parameters) where T : class => GetObject<T>();
        }
    }
}
