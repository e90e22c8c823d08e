/*
 * Checks two workflow tools outside any window. The reassign test builds the shared two-activity
 * process, merges it into a list controller that has no context item and selects the child. It
 * then expects a process-responsibility reassignment to target the root and to update the root
 * row. The search test checks how SearchCriteriaCtrl turns its text and jobs-only flag into
 * criteria and a summary, and that Search raises SearchActivities.
 */
using System;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Workflow.Win.PM;
using NSubstitute;
using Xunit;

namespace GALDALORBRIX041.Tests
{
    public class ToolTests
    {
        [Fact]
        public void ReassignTool_ProcessResponsibility_ReassignsTheRootOfTheSelectedTask()
        {
            IDesktopController desktop;
            IWorkflow facade = ProcessControllerTests.Desktop(out desktop);
            DSWorkflow.CActivity root, child;
            DSWorkflow ds = ProcessControllerTests.Process(out root, out child);
            string result;
            // ReturnsForAnyArgs matches every call. The callback writes string.Empty into the out
            // result at index 4 and returns false, and Reassign is still expected to return true.
            facade.ReassignActivities(null, null, null, null, out result).ReturnsForAnyArgs(x => { x[4] = string.Empty; return false; });
            PMActivityListController ctrl = ProcessControllerTests.Controller<PMActivityListController>(desktop, Guid.Empty);
            ctrl.MergeDataSet(ds);
            // The row is taken from the controller's dataset after the merge, not from ds, so the
            // selection belongs to the controller's own data.
            ctrl.SelectedActivities = new[] { ctrl.WorkflowDataSet.CActivityTable.FindByC_OID(child.C_OID) };

            using (ReassignTool tool = new ReassignTool())
            {
                tool.Controller = ctrl;
                tool.ReassignOptions = ReassignOptions.ReassignProcessResponsibility;

                Assert.True(tool.Reassign("Bob", "bob", ""));
            }

            // Arg.Is checks that exactly one id was sent and that it is the root's, not the
            // selected child's.
            facade.Received(1).ReassignActivities(Arg.Is<Guid[]>(ids => ids.Length == 1 && ids[0] == root.C_OID), "Bob", "bob", "", out result);
            Assert.Equal("Bob", ctrl.WorkflowDataSet.CActivityTable.FindByC_OID(root.C_OID).mResponsibleName);
        }

        [Fact]
        public void SearchCriteria_IsAGeneralSearch_WithRootsOnlyForJobs()
        {
            using (SearchCriteriaCtrl ctrl = new SearchCriteriaCtrl())
            {
                // The surrounding spaces are expected to be trimmed from the GeneralSearch value.
                ctrl.SearchText = " hull ";
                Assert.Equal("hull", ctrl.SearchCriteria["GeneralSearch"].Value);
                Assert.False(ctrl.SearchCriteria.ContainsKey("RootsOnly"));

                ctrl.JobsOnly = true;
                Assert.True(ctrl.SearchCriteria.ContainsKey("RootsOnly"));
                Assert.Equal("'hull' (jobs only)", ctrl.SearchCriteriaAsString);

                bool raised = false;
                ctrl.SearchActivities += delegate { raised = true; };
                ctrl.Search();
                Assert.True(raised);
            }
        }
    }
}
