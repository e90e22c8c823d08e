using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using Xunit;

namespace GALDALOR.NMCP.WorkflowManager.Win.Tests
{
    public class ManageCalculationsScreenTests
    {
        private static string SqlFolder([CallerFilePath] string here = null)
        {
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "087_GALDALORNMCPWorkflowManagerSqlit", "src", "SQL");
        }

        /// <summary>
        /// The explorer window the screen reports to.
        /// </summary>
        private class MainWindow : IMainWindow
        {
            public readonly List<string> Status = new List<string>();
            public void SetStatusBarText(string text) => Status.Add(text);
            public void SetWarningText(string text) { }
            public void SwitchToSettings_LicenseSetting() { }
            public void SwitchToSettings_DatabaseConnection(bool disableCommonWork = false) { }
        }

        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t) yield return t;
                foreach (var inner in Find<T>(c)) yield return inner;
            }
        }

        /// <summary>
        /// A stand-in for an interface: properties keep what is set, other calls go to Call or return a default.
        /// </summary>
        private class Fake<T> : RealProxy
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public Func<string, object[], object> Call = (name, args) => null;
            public Fake() : base(typeof(T)) { }
            public T Object => (T)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                object result = null;
                if (method.Name.StartsWith("set_")) Values[method.Name.Substring(4)] = call.Args[0];
                else if (!method.Name.StartsWith("get_") || !Values.TryGetValue(method.Name.Substring(4), out result)) result = Call(method.Name, call.Args);
                if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void)) result = Activator.CreateInstance(method.ReturnType);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Gives the moved calculation's light item, and a stand-in for any other service.
        /// </summary>
        private class Container : IContainerFacade
        {
            public Fake<ILightCalculation> Moved;
            public T GetObject<T>() where T : class => typeof(T) == typeof(ILightCalculation) ? (T)(object)Moved.Object : new Fake<T>().Object;
            public T GetObject<T>(IEnumerable<object> parameters) where T : class => GetObject<T>();
            public T GetObject<T>(IDictionary<string, object> parameters) where T : class => GetObject<T>();
        }

        [Fact]
        public void MoveCalculation_ToAnOnlineProject_RenamesItOnlyOnANameClashThere()
        {
            var savedContainer = ServiceContainer.Current;
            ServiceContainer.Current = new Container();
            try
            {
                foreach (var present in new[] { "Shaft", "Pump" })
                {
                    var target = new Fake<IScope>();
                    var calcs = new List<ICalculation> { new Fake<ICalculation> { Values = { ["CalculationName"] = present, ["OID"] = Guid.NewGuid() } }.Object };
                    target.Values["Calculations"] = calcs;
                    target.Call = (name, args) =>
                    {
                        var added = new Fake<ICalculation> { Values = { ["CalculationName"] = args[0], ["OID"] = Guid.NewGuid() } }.Object;
                        calcs.Add(added);
                        return added;
                    };
                    var project = new Fake<ILightProject> { Values = { ["Scope"] = target.Object } };
                    var calc = new Fake<ICalculation> { Values = { ["CalculationName"] = "Pump", ["ProjectName"] = "Source", ["LockedBy"] = "" } };
                    var lc = new Fake<ILightCalculation> { Values = { ["Calculation"] = calc.Object } };
                    var moved = ((Container)ServiceContainer.Current).Moved = new Fake<ILightCalculation>();

                    var screen = (ManageCalculationsLight)FormatterServices.GetUninitializedObject(typeof(ManageCalculationsLight));
                    GC.SuppressFinalize(screen);
                    foreach (var field in new[] { ("_filteredcalclist", (object)new BindingList<ILightCalculation> { lc.Object }), ("dgvAttaCalcs", new NMCPDataGridView()), ("tvFunctions", new TreeView()) })
                        typeof(ManageCalculationsLight).GetField(field.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, field.Item2);
                    typeof(ManageCalculationsLight).GetMethod("MoveCalculation", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(ILightProject), typeof(ILightCalculation) }, null).Invoke(screen, new object[] { project.Object, lc.Object });

                    Assert.Equal(2, calcs.Count);
                    if (present == "Pump")
                        Assert.StartsWith("Pump Source ", (string)moved.Values["Name"]);
                    else
                        Assert.False(moved.Values.ContainsKey("Name"));
                }
            }
            finally
            {
                ServiceContainer.Current = savedContainer;
            }
        }

        [Fact]
        public void ManageCalculations_OnANewLocalDatabase_LoadsItsEmptyProjectListAndUnlocksTheToolbars()
        {
            // Under Mono the screen is run on a database without projects: a project's tree loads its calculations
            // through 087's TreeObject, whose error branch calls WPF's MessageBox, and Mono has no PresentationFramework.
            // One fixed database file: the settings read once per process then always name the same file.
            var folder = Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ManageCalculationsDb")).FullName;
            File.Delete(Path.Combine(folder, "workflow.db"));
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            File.WriteAllText(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.File, "<appSettings />");
            foreach (var script in new[] { "CreateDatabase.sql", "InitData.sql" })
            {
                SqliteDataAccess.ExecuteNoQuery(File.ReadAllText(Path.Combine(SqlFolder(), script)), null);
            }
            ConfigurationHelper.WriteSqliteConnectionString(Path.Combine(folder, "workflow.db"));
            var savedContainer = ServiceContainer.Current;
            new WorkflowManagerBootstrapper().Run();
            // Otherwise the screen would open its configuration dialog and wait for an answer.
            Assert.True(GALDALOR.NMCP.WorkflowManager.BL.Utility.IsDatabaseExisted(ObjectContainer.CurrentMode));
            var window = new MainWindow();
            ((ServiceContainerAdapter)ServiceContainer.Current).RegisterInstance<IMainWindow>(window);
            try
            {
                using (var form = new Form())
                using (var screen = new ManageCalculationsLight { Dock = DockStyle.Fill })
                {
                    form.Controls.Add(screen);
                    form.Show();
                    var toolbars = Find<ToolStrip>(screen).ToList();
                    var grids = Find<NMCPDataGridView>(screen).ToList();
                    Assert.Equal(2, grids.Count);
                    Assert.All(toolbars, t => Assert.False(t.Enabled));

                    var until = DateTime.Now.AddSeconds(60);
                    while (!toolbars.All(t => t.Enabled) && DateTime.Now < until)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }

                    Assert.All(toolbars, t => Assert.True(t.Enabled));
                    Assert.Empty(grids[0].Rows.Cast<DataGridViewRow>());
                    Assert.Empty(grids[1].Rows.Cast<DataGridViewRow>());
                    Assert.Equal(new[] { "Loading projects in the background...", "0 projects are listed." }, window.Status);
                }
            }
            finally
            {
                ServiceContainer.Current = savedContainer;
            }
        }
    }
}
