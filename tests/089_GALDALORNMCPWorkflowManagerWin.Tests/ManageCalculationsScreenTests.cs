/*
 * Tests for the ManageCalculationsLight screen. The first test builds the screen without running
 * any constructor, sets three private fields by reflection and calls its private MoveCalculation
 * with NSubstitute fakes for the target project, its scope and the calculation; it checks that the
 * moved calculation is renamed only when the target already holds a calculation of that name. The
 * second test builds a SQLite database from the SQL scripts and runs the bootstrapper. It then
 * hosts the screen in a shown form and pumps messages until the toolbars enable, and checks the
 * empty grids and the status texts sent to a recording main window. Both tests replace
 * ServiceContainer.Current and put the saved one back in finally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using NSubstitute;
using Xunit;

namespace GALDALOR.NMCP.WorkflowManager.Win.Tests
{
    public class ManageCalculationsScreenTests
    {
        /// <summary>
        /// CallerFilePath fills here with this source file's path at compile time, so the SQL
        /// folder is found from the source tree rather than the build output: two levels up, then
        /// into the 087 project's src/SQL.
        /// </summary>
        private static string SqlFolder([CallerFilePath] string here = null)
        {
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "087_GALDALORNMCPWorkflowManagerSqlit", "src", "SQL");
        }

        /// <summary>
        /// The explorer window the screen reports to.
        /// </summary>
        private class MainWindow : IMainWindow
        {
            /// <summary>
            /// Keeps every status bar text in call order, because the second test compares the
            /// whole list; the other members do nothing.
            /// </summary>
            public readonly List<string> Status = new List<string>();
            public void SetStatusBarText(string text) => Status.Add(text);
            public void SetWarningText(string text) { }
            public void SwitchToSettings_LicenseSetting() { }
            public void SwitchToSettings_DatabaseConnection(bool disableCommonWork = false) { }
        }

        /// <summary>
        /// Depth-first search: each child is yielded before its own descendants, in Controls order,
        /// and parent itself is never tested.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t) yield return t;
                foreach (var inner in Find<T>(c)) yield return inner;
            }
        }

        /// <summary>
        /// Each fake gets a fresh random OID, so two fakes with the same name are still distinct
        /// calculations.
        /// </summary>
        private static ICalculation Calculation(string name)
        {
            var calculation = Substitute.For<ICalculation>();
            calculation.CalculationName.Returns(name);
            calculation.OID.Returns(Guid.NewGuid());
            return calculation;
        }

        [Fact]
        public void MoveCalculation_ToAnOnlineProject_RenamesItOnlyOnANameClashThere()
        {
            var savedContainer = ServiceContainer.Current;
            try
            {
                // Two passes: with "Shaft" already in the target there is no clash; with "Pump"
                // the moved calculation's name clashes.
                foreach (var present in new[] { "Shaft", "Pump" })
                {
                    var calcs = new List<ICalculation> { Calculation(present) };
                    var target = Substitute.For<IScope>();
                    target.Calculations.Returns(calcs);
                    // AddCalculation creates a fake with the requested name and appends it to the
                    // same list that Calculations returns, so the count afterwards shows whether a
                    // calculation was added.
                    target.AddCalculation(Arg.Any<string>()).Returns(call => { var added = Calculation(call.Arg<string>()); calcs.Add(added); return added; });
                    var project = Substitute.For<ILightProject>();
                    project.Scope.Returns(target);
                    var calc = Calculation("Pump");
                    calc.ProjectName.Returns("Source");
                    var lc = Substitute.For<ILightCalculation>();
                    lc.Calculation.Returns(calc);
                    var moved = Substitute.For<ILightCalculation>();
                    // The fake container hands out moved for any parameters, so the test can
                    // inspect whether its Name setter was called.
                    ServiceContainer.Current = Substitute.For<IContainerFacade>();
                    ServiceContainer.Current.GetObject<ILightCalculation>(Arg.Any<IEnumerable<object>>()).Returns(moved);

                    // GetUninitializedObject skips every constructor, so no child controls are
                    // built and no data loads; GC.SuppressFinalize keeps the finalizer from
                    // running on this half-built control.
                    var screen = (ManageCalculationsLight)FormatterServices.GetUninitializedObject(typeof(ManageCalculationsLight));
                    GC.SuppressFinalize(screen);
                    // The names must match the screen's private fields: for an unknown name
                    // GetField returns null and the SetValue call then throws.
                    foreach (var field in new[] { ("_filteredcalclist", (object)new BindingList<ILightCalculation> { lc }), ("dgvAttaCalcs", new NMCPDataGridView()), ("tvFunctions", new TreeView()) })
                        typeof(ManageCalculationsLight).GetField(field.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, field.Item2);
                    // The parameter types select the overload that takes a project and a
                    // calculation.
                    typeof(ManageCalculationsLight).GetMethod("MoveCalculation", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(ILightProject), typeof(ILightCalculation) }, null).Invoke(screen, new object[] { project, lc });

                    // Both passes add exactly one calculation, so the target ends with its
                    // original entry plus the moved one: 2.
                    Assert.Equal(2, calcs.Count);
                    // On a clash the new name starts with the old name followed by the source
                    // project's name; with no clash Name is never assigned.
                    if (present == "Pump")
                        Assert.StartsWith("Pump Source ", moved.Name);
                    else
                        moved.DidNotReceive().Name = Arg.Any<string>();
                }
            }
            finally
            {
                // The container is process-wide, so later tests would otherwise see the fakes.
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
            // Removes a database file left by an earlier run, so the scripts start from a fresh
            // file.
            File.Delete(Path.Combine(folder, "workflow.db"));
            // ADO.NET resolves |DataDirectory| in connection strings from this AppDomain value.
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            // Overwrites the appSettings file that the exe configuration points to with an empty
            // section, so no setting carries over from an earlier run.
            File.WriteAllText(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.File, "<appSettings />");
            foreach (var script in new[] { "CreateDatabase.sql", "InitData.sql" })
            {
                // The scripts run in array order: CreateDatabase first, then InitData.
                SqliteDataAccess.ExecuteNoQuery(File.ReadAllText(Path.Combine(SqlFolder(), script)), null);
            }
            // Points the connection string at the same file the scripts just filled.
            ConfigurationHelper.WriteSqliteConnectionString(Path.Combine(folder, "workflow.db"));
            var savedContainer = ServiceContainer.Current;
            // Run installs its own container, which is why the previous one was saved first.
            new WorkflowManagerBootstrapper().Run();
            // Otherwise the screen would open its configuration dialog and wait for an answer.
            Assert.True(GALDALOR.NMCP.WorkflowManager.BL.Utility.IsDatabaseExisted(ObjectContainer.CurrentMode));
            // The recording window is registered so the screen's status texts go to window.Status;
            // the cast relies on the bootstrapper having installed a ServiceContainerAdapter.
            var window = new MainWindow();
            ((ServiceContainerAdapter)ServiceContainer.Current).RegisterInstance<IMainWindow>(window);
            try
            {
                using (var form = new Form())
                using (var screen = new ManageCalculationsLight { Dock = DockStyle.Fill })
                {
                    form.Controls.Add(screen);
                    // Show creates the window handles and starts the screen's loading; straight
                    // after it, every toolbar must still be disabled.
                    form.Show();
                    var toolbars = Find<ToolStrip>(screen).ToList();
                    var grids = Find<NMCPDataGridView>(screen).ToList();
                    Assert.Equal(2, grids.Count);
                    Assert.All(toolbars, t => Assert.False(t.Enabled));

                    // Polls for up to 60 seconds; DoEvents runs pending window messages so work
                    // the screen posts back to this thread can finish.
                    var until = DateTime.Now.AddSeconds(60);
                    while (!toolbars.All(t => t.Enabled) && DateTime.Now < until)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }

                    Assert.All(toolbars, t => Assert.True(t.Enabled));
                    Assert.Empty(grids[0].Rows.Cast<DataGridViewRow>());
                    Assert.Empty(grids[1].Rows.Cast<DataGridViewRow>());
                    // Exactly two status texts are expected, in this order; an empty database
                    // reports 0 projects.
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
