/*
 * Tests the process-management controllers against one NSubstitute fake that is both the desktop
 * controller and the workflow facade. Process builds a two-level dataset: a root 'Job' with
 * project info and a child 'Task' without it. Desktop makes the fake, and Controller creates a
 * controller, passes the optional item id as the PLAItemId context property and initialises it
 * against that desktop. Each test primes the facade's return values before the controller is
 * built. It then checks the controller's state and which facade calls were received.
 */
using System;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Workflow.Win.PM;
using NSubstitute;
using Xunit;

namespace GALDALORBRIX041.Tests
{
    public class ProcessControllerTests
    {
        internal static DSWorkflow Process(out DSWorkflow.CActivity root, out DSWorkflow.CActivity child)
        {
            DSWorkflow ds = new DSWorkflow();
            DSWorkflow.CProjectInfo pi = ProjectInfoDSF.Create(ds);
            root = ActivityDSF.Create(ds, null, pi);
            root.mName = "Job";
            child = ActivityDSF.Create(ds, root, null);
            child.mName = "Task";
            // AcceptChanges marks every row Unchanged, so each test starts from a dataset with no
            // pending inserts.
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>A desktop that is also the workflow facade, as the execution window is.</summary>
        internal static IWorkflow Desktop(out IDesktopController desktop)
        {
            // One substitute implements both interfaces, so the object a controller gets as its
            // desktop is the same IWorkflow that the tests configure and verify.
            desktop = Substitute.For<IDesktopController, IWorkflow>();
            desktop.UserInfo.UserName.Returns("tester");
            return (IWorkflow)desktop;
        }

        internal static T Controller<T>(IDesktopController desktop, Guid itemId) where T : PMActivityListController, new()
        {
            T ctrl = new T();
            ContextPropertyCollection context = new ContextPropertyCollection();
            // Guid.Empty means no item: no PLAItemId property is added at all, which the
            // empty-process and admin-worklist tests rely on.
            if (itemId != Guid.Empty)
                context.Add("PLAItemId", new ContextProperty("PLAItemId", itemId, PropertyType.Guid, ""));
            ctrl.Initialise(Guid.NewGuid(), ToolStateEnum.ReadWrite, context, desktop);
            ctrl.OfflineMode = OfflineModeEnum.Inherit;
            return ctrl;
        }

        [Fact]
        public void ProcessController_LoadsTheProcessOfTheContextItem()
        {
            IDesktopController desktop;
            IWorkflow facade = Desktop(out desktop);
            DSWorkflow.CActivity root, child;
            DSWorkflow ds = Process(out root, out child);
            // The fake answers only GetProcess for the child's OID with the hierarchy flag true,
            // so the controller is expected to find the root of that process on its own.
            facade.GetProcess(child.C_OID, true).Returns(ds);

            PMProcessController ctrl = Controller<PMProcessController>(desktop, child.C_OID);

            Assert.Equal("Task", ctrl.CurrentActivity.mName);
            Assert.Equal("Job", ctrl.RootActivity.mName);
            ctrl.CurrentActivityId = root.C_OID;
            Assert.Equal("Job", ctrl.CurrentActivity.mName);
        }

        [Fact]
        public void ProcessController_WithoutItem_HasAnEmptyProcess()
        {
            IDesktopController desktop;
            IWorkflow facade = Desktop(out desktop);

            PMProcessController ctrl = Controller<PMProcessController>(desktop, Guid.Empty);

            Assert.Equal(0, ctrl.WorkflowDataSet.CActivityTable.Count);
            Assert.Null(ctrl.RootActivity);
            // DidNotReceiveWithAnyArgs ignores the arguments written here, so any GetProcess call
            // at all fails the test.
            facade.DidNotReceiveWithAnyArgs().GetProcess(Guid.Empty, false);
        }

        [Fact]
        public void UpdateRoleMap_AssignsTheRoleOfTheRootAndReadsTheProcessAgain()
        {
            IDesktopController desktop;
            IWorkflow facade = Desktop(out desktop);
            DSWorkflow.CActivity root, child;
            DSWorkflow ds = Process(out root, out child);
            facade.GetProcess(root.C_OID, true).Returns(ds);
            PMProcessController ctrl = Controller<PMProcessController>(desktop, root.C_OID);

            ctrl.UpdateRoleMap("Surveyor", "Ann", "ann", "", false);

            facade.Received(1).AssignResponsibleToRole(root.C_OID, "Surveyor", "Ann", "ann", false, "");
            // Two reads are expected: one when the controller loads, and one after the role
            // assignment to refresh the process.
            facade.Received(2).GetProcess(root.C_OID, true);
        }

        [Fact]
        public void AuditLog_AsksForTheHierarchyOnlyWhenSelected_AndNothingWhileLoadingIsOff()
        {
            IDesktopController desktop;
            IWorkflow facade = Desktop(out desktop);
            Guid id = Guid.NewGuid();
            // Arg.Any lets both the flat request and the hierarchy request return an empty
            // dataset.
            facade.GetAuditLogEntries(id, Arg.Any<bool>()).Returns(new DSWorkflow());
            PMAuditLogController ctrl = Controller<PMAuditLogController>(desktop, id);

            ctrl.LoadAuditLogEntries = false;
            Assert.NotNull(ctrl.WorkflowDataSet);
            // With loading off, reading WorkflowDataSet must not reach the facade.
            facade.DidNotReceiveWithAnyArgs().GetAuditLogEntries(id, false);

            ctrl.LoadAuditLogEntries = true;
            ctrl.GetAuditLogEntries();
            // With loading on, the explicit call makes one flat request, with the hierarchy flag
            // false.
            facade.Received(1).GetAuditLogEntries(id, false);

            ctrl.AuditLogSelection = PMAuditLogController.AuditLogSelectionEnum.ActivityIncludingHierarchy;
            Assert.NotNull(ctrl.WorkflowDataSet);
            // After the selection changes to include the hierarchy, exactly one request with the
            // flag true is expected.
            facade.Received(1).GetAuditLogEntries(id, true);
        }

        [Fact]
        public void AdminWorklist_FindsAndCreatesGroupWorklists()
        {
            IDesktopController desktop;
            IWorkflow facade = Desktop(out desktop);
            DSWorkflow none = new DSWorkflow();
            DSWorkflow one = new DSWorkflow();
            DSWorkflow.CWorkList worklist = one.CWorkListTable.NewCWorkList();
            // Fills every column that is neither nullable nor defaulted, so Rows.Add does not
            // throw. Guid columns get a new Guid, strings get "x" because Activator cannot create
            // a string, and other types get their default instance.
            foreach (System.Data.DataColumn column in one.CWorkListTable.Columns)
                if (!column.AllowDBNull && column.DefaultValue == DBNull.Value)
                    worklist[column] = column.DataType == typeof(Guid) ? (object)Guid.NewGuid() : column.DataType == typeof(string) ? (object)"x" : Activator.CreateInstance(column.DataType);
            one.CWorkListTable.Rows.Add(worklist);
            // With the third argument false the fake returns the empty dataset, and with true it
            // returns the one-row dataset. HasGroupWorklist is expected to see none, and
            // CreateWorklist is expected to get a result.
            facade.GetWorklistForResponsible("Hull", "hull", false, false).Returns(none);
            facade.GetWorklistForResponsible("Hull", "hull", true, false).Returns(one);
            PMAdminWorklistController ctrl = Controller<PMAdminWorklistController>(desktop, Guid.Empty);

            Assert.False(ctrl.HasGroupWorklist("Hull", "hull"));
            Assert.NotNull(ctrl.CreateWorklist("Hull", "hull"));
        }

        [Fact]
        public void OfflineController_RefusesAProcessWithoutOfflineBehaviour()
        {
            IDesktopController desktop;
            IWorkflow facade = Desktop(out desktop);
            DSWorkflow.CActivity root, child;
            DSWorkflow ds = Process(out root, out child);
            facade.GetProcess(root.C_OID, true).Returns(ds);
            // This controller is built directly, not through Controller, because its constructor
            // takes an argument; here that argument is null.
            PMOfflineController ctrl = new PMOfflineController(null);
            ctrl.Initialise(Guid.NewGuid(), ToolStateEnum.ReadWrite, new ContextPropertyCollection(), desktop);
            ctrl.OfflineMode = OfflineModeEnum.Inherit;
            ctrl.ProcessOIDs = new[] { root.C_OID };

            // The root has no offline behaviour, so the check-out fails. The controller is
            // expected to end idle at progress 100, with a message and no process marked as
            // changed.
            bool ok = ctrl.Run(PMOfflineController.OperationEnum.CheckOut);

            Assert.False(ok);
            Assert.False(ctrl.ProcessesChanged);
            Assert.Equal(AsyncStateEnum.Idle, ctrl.AsynchState);
            Assert.Contains("no offline behaviour", ctrl.ProgressMessage);
            Assert.Equal(100, ctrl.Progress);
        }

        [Fact]
        public void EnabledOperations_OfflineOperationFollowsItsDisabledName()
        {
            // CheckIn is disabled through OperationsEnum but queried through
            // PMOfflineController.OperationEnum, so the two enums are expected to match by name.
            EnabledOperations ops = EnabledOperations.CreateAllEnabled();
            ops.Disable(OperationsEnum.CheckIn);

            Assert.True(ops.IsEnabled(PMOfflineController.OperationEnum.CheckOut));
            Assert.False(ops.IsEnabled(PMOfflineController.OperationEnum.CheckIn));
        }
    }
}
