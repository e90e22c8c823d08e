/*
 * Holds four independent checks: command-line parsing reached through reflection, date sorting in
 * a list view, behaviour lookup for an activity whose project info is missing, and a top-level
 * execution desktop controller that has no windows. The behaviour test reuses
 * ProcessControllerTests.Process for its two-activity dataset.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Explorer.Win;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Workflow.Win;
using Xunit;

namespace GALDALORBRIX041.Tests
{
    public class ExplorerAndListTests
    {
        [Theory]
        [InlineData("-t")]
        [InlineData("-j", "not-a-guid")]
        public void CommandLine_WithAMissingOrMalformedValue_IsRefusedWithAMessage(params string[] args)
        {
            // ParseCommandLineArguments is private and static, so it is found by reflection.
            // Invoke writes its out argument back into call[2], and the refusal message is read
            // from there.
            MethodInfo parse = typeof(ExplorerForm).GetMethod("ParseCommandLineArguments", BindingFlags.NonPublic | BindingFlags.Static);
            object[] call = { args, new ContextPropertyCollection(), null };

            Assert.False((bool)parse.Invoke(null, call));
            Assert.NotEqual(string.Empty, call[2]);
        }

        [Fact]
        public void DateColumn_WithAnEmptyCell_SortsTheEmptyCellFirstAndTheDatesInOrder()
        {
            ListViewUtilColumnHeader column = new ListViewUtilColumnHeader("mDueDate");
            column.DataType = typeof(DateTime);
            ListViewItem[] items =
            {
                new ListViewItem(new[] { "b", new DateTime(2020, 1, 2).ToString() }),
                new ListViewItem(new[] { "none", "" }),
                new ListViewItem(new[] { "a", new DateTime(2020, 1, 1).ToString() }),
            };

            // The sorter compares column 1, the date text. With the header's DataType set to
            // DateTime, the expected order is the empty cell, then the earlier date 'a', then 'b',
            // instead of the input order b, none, a.
            Array.Sort(items, new ListViewSorter(1, column));

            Assert.Equal(new[] { "none", "a", "b" }, Array.ConvertAll(items, i => i.Text));
        }

        [Fact]
        public void Behaviours_OfAnActivityWithoutProjectInfo_AreNull()
        {
            DSWorkflow.CActivity root, child;
            DSWorkflow ds = ProcessControllerTests.Process(out root, out child);
            // Constraints are switched off so that rProjectInfo can be set to a Guid that has no
            // project info row in the dataset.
            ds.EnforceConstraints = false;
            child.rProjectInfo = Guid.NewGuid();

            Assert.Null(BehaviourDSF.GetApplicationServerBehaviour(child));
            Assert.Null(BehaviourDSF.GetApplicationClientBehaviour(child, new System.Collections.Hashtable()));
        }

        [Fact]
        public void TopLevelExecutionWindow_WithoutParent_HasNoWindowsToHandOut()
        {
            // The controller is disposable, so the using block releases it even when an assertion
            // fails.
            using (ExecutionDesktopController ctrl = new ExecutionDesktopController())
            {
                Assert.Null(ctrl.GetWindow(Guid.NewGuid()));
                Assert.False(ctrl.DestroyWindow(Guid.NewGuid()));
            }
        }
    }
}
