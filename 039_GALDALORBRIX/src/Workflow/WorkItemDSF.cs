/*
 * Manages work item rows, which tie a worklist to an activity, and decides which activities should
 * carry them. Rows are made by New and added through the Create overloads after validation, and
 * lookups go from an activity or a worklist to its work items. ShouldHaveWorkItemBasedOnExecState
 * maps an activity's execution state to a yes or no. The responsible-id helpers walk the activity
 * tree depth first, in the order ActivityDSF.GetSortedChilds gives, and compare responsible ids
 * ignoring case.
 */
using System;
using System.Collections;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
    public static class WorkItemDSF
    {
        public static void Validate(DSWorkflow.AWorkItem dr)
        {
            BxAssert.Assert(dr != null, "dr == null");
            WFDSFUtility.AssertValidModel(!dr.C_OID.Equals(Guid.Empty), dr.C_OID, "Cannot have an empty C_OID");
        }

        public static DSWorkflow.AWorkItem New(DSWorkflow ds)
        {
            DSWorkflow.AWorkItem dr = ds.AWorkItemTable.NewAWorkItem();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = string.Empty;

            return dr;
        }

        public static void SetAttributesToDefault(DSWorkflow.AWorkItem dr)
        {
            dr.mDescription = "";
        }

        public static void SetAttributes(DSWorkflow.AWorkItem dr, string description)
        {
            dr.mDescription = description;
        }

        /// <summary>
        /// Unlike the parameterized overload, this one resets mDescription to an empty string after
        /// validation, so any description set on dr before the call is replaced.
        /// </summary>
        public static void Create(DSWorkflow ds, DSWorkflow.AWorkItem dr)
        {
            Validate(dr);
            SetAttributesToDefault(dr);
            ds.AWorkItemTable.AddAWorkItem(dr);
        }

        public static DSWorkflow.AWorkItem Create(DSWorkflow ds, string description, DSWorkflow.CWorkList workList, DSWorkflow.CActivity activity)
        {
            DSWorkflow.AWorkItem dr = New(ds);

            dr.BeginEdit();
            // Both foreign keys are read from the rows passed in, so workList and activity must
            // not be null.
            dr.rWorkList = workList.C_OID;
            dr.rActivity = activity.C_OID;
            SetAttributes(dr, description);
            dr.EndEdit();

            // Validation covers only the null check and a non-empty C_OID; the references set
            // above are not checked.
            Validate(dr);
            ds.AWorkItemTable.AddAWorkItem(dr);

            return dr;
        }

        /// <summary>
        /// Copies only the description; the ids and references of toWorkItem stay as they are.
        /// </summary>
        public static void UpdateUserEditableAttributes(DSWorkflow.AWorkItem toWorkItem, DSWorkflow.AWorkItem fromWorkItem)
        {
            toWorkItem.BeginEdit();
            toWorkItem.mDescription = fromWorkItem.mDescription;
            toWorkItem.EndEdit();
        }

        /// <summary>
        /// Returns the activity's work item only when exactly one exists. An unknown activityId, no
        /// work items, or more than one all give null.
        /// </summary>
        public static DSWorkflow.AWorkItem FindByActivity(DSWorkflow ds, Guid activityId)
        {
            DSWorkflow.CActivity parent = ds.CActivityTable.FindByC_OID(activityId);
            if (parent == null)
                return null;

            DSWorkflow.AWorkItem[] workItemDRs = parent.rAWorkItem_ActivitySet();
            if (workItemDRs.Length == 1)
                return workItemDRs[0];
            else
                return null;
        }

        /// <summary>
        /// Unlike FindByActivity, a missing worklist is an error and throws ApplicationException.
        /// Otherwise the first item for the activity is returned, or null when the worklist has
        /// none.
        /// </summary>
        public static DSWorkflow.AWorkItem FindWorkitemInWorklist(DSWorkflow ds, Guid worklistId, Guid activityId)
        {
            DSWorkflow.CWorkList workListDR = ds.CWorkListTable.FindByC_OID(worklistId);
            if (workListDR == null)
                throw new ApplicationException("Worklist does not exist in dataset: " + worklistId);

            foreach (DSWorkflow.AWorkItem workItemDR in workListDR.rAWorkItem_WorkListSet())
            {
                if (workItemDR.rActivity == activityId)
                {
                    return workItemDR;
                }
            }

            return null;
        }

        /// <summary>
        /// Any state outside the five handled values throws ApplicationException naming the
        /// activity id. description is filled only by CheckConsistentState in the Completed branch;
        /// every other state leaves it empty.
        /// </summary>
        public static bool ShouldHaveWorkItemBasedOnExecState(DSWorkflow.CActivity activity, out string description)
        {
            description = "";

            string reason;
            ExecutionErrorTypeEnum type;
            // NotStarted is tested first, so a not-started activity that is also checked out goes
            // through CanStart rather than the always-true branch below.
            if (activity.mExecutionState == (int)ExecutionStateEnum.NotStarted)
            {
                bool res = ExecuteDSF.CanStart(activity, "", null, true, false, out reason, out type);

                // Even a startable activity gets no work item when
                // ExecuteDSF.IsParentCompleteOrTerminated reports its parent as complete or
                // terminated.
                if (res)
                {
                    // Do the parents say this activity cannot be started..?
                    return !ExecuteDSF.IsParentCompleteOrTerminated(activity);
                }
                else
                    return res;
            }
            else if (activity.mExecutionState == (int)ExecutionStateEnum.Started || ActivityDSF.IsCheckedOut(activity) || activity.mExecutionState == (int)ExecutionStateEnum.Suspended)
            {
                return true;
            }
            else if (activity.mExecutionState == (int)ExecutionStateEnum.Completed)
            {
                // A completed activity gets no work item when CheckConsistentState returns true;
                // otherwise the CanStart result decides.
                if (ExecuteDSF.CheckConsistentState(activity, out description))
                    return false;

                return ExecuteDSF.CanStart(activity, "", null, true, false, out reason, out type);
            }
            else if (activity.mExecutionState == (int)ExecutionStateEnum.Terminated)
            {
                return false;
            }
            else
                throw new ApplicationException("Illegal execution state, activity.C_OID = '" + activity.C_OID.ToString() + "'.");
        }

        /// <summary>
        /// Checks parent itself, then each child in sorted order followed by that child's subtree,
        /// stopping at the first hit. With checkCanHaveWorkItem true, an activity counts only if
        /// mCanHaveWorkItem is set. Example: root R has children A and B, and only B has a matching
        /// work item, so R, A and A's subtree are false, B is true, and the result is true.
        /// </summary>
        public static bool HasResponsibleWorkItemOnProcess(DSWorkflow ds, DSWorkflow.CActivity parent, string responsibleId, bool checkCanHaveWorkItem)
        {
            bool hasResponsibleWorkItem = false;

            if (checkCanHaveWorkItem)
                hasResponsibleWorkItem = parent.mCanHaveWorkItem && HasResponsibleWorkItemOnActivity(parent, responsibleId);
            else
                hasResponsibleWorkItem = HasResponsibleWorkItemOnActivity(parent, responsibleId);

            if (hasResponsibleWorkItem)
                return true;

            SortedList sortedList = ActivityDSF.GetSortedChilds(parent);
            foreach (DictionaryEntry entry in sortedList)
            {
                DSWorkflow.CActivity activity = entry.Value as DSWorkflow.CActivity;

                if (checkCanHaveWorkItem)
                    hasResponsibleWorkItem = activity.mCanHaveWorkItem && HasResponsibleWorkItemOnActivity(activity, responsibleId);
                else
                    hasResponsibleWorkItem = HasResponsibleWorkItemOnActivity(activity, responsibleId);

                if (hasResponsibleWorkItem)
                    break;

                hasResponsibleWorkItem = HasResponsibleWorkItemOnProcess(ds, activity, responsibleId, checkCanHaveWorkItem);

                if (hasResponsibleWorkItem)
                    break;
            }

            return hasResponsibleWorkItem;
        }

        /// <summary>
        /// An activity matches when any of its work items sits in a worklist whose mResponsibleId
        /// equals responsibleId ignoring case, so "ABC" matches "abc".
        /// </summary>
        public static bool HasResponsibleWorkItemOnActivity(DSWorkflow.CActivity activity, string responsibleId)
        {
            bool hasResponsibleWorkItem = false;

            DSWorkflow.AWorkItem[] workItemDRs = activity.rAWorkItem_ActivitySet();
            foreach (DSWorkflow.AWorkItem workItemDR in workItemDRs)
                if (string.Compare(workItemDR.rCWorkList.mResponsibleId, responsibleId, true) == 0)
                {
                    hasResponsibleWorkItem = true;
                    break;
                }

            return hasResponsibleWorkItem;
        }

        /// <summary>
        /// Deletes all work items of each activity, other than notDeleteActivity, whose
        /// mResponsibleId matches ignoring case and whose mCanHaveWorkItem is false. Activities
        /// allowed to have work items keep theirs.
        /// </summary>
        public static void DeleteWorkItemActivitiesShouldNotHaveWorkItem(DSWorkflow ds, string responsibleId, DSWorkflow.CActivity notDeleteActivity)
        {
            foreach (DSWorkflow.CActivity activityDR in ds.CActivityTable)
            {
                if (activityDR == notDeleteActivity)
                    continue;

                if (string.Compare(activityDR.mResponsibleId, responsibleId, true) == 0 && !activityDR.mCanHaveWorkItem)
                {
                    foreach (DSWorkflow.AWorkItem workItemDR in activityDR.rAWorkItem_ActivitySet())
                        workItemDR.Delete();
                }
            }
        }

        //
        // Find the first executable activity that exists in the workitems user workitem list..
        //

        public static DSWorkflow.CActivity FirstExecutableActivity(DSWorkflow ds, DSWorkflow.CActivity parent, ArrayList executableActivities, string responsibleId)
        {
            DSWorkflow.CActivity res = null;

            // Depth-first search in which each child, in sorted order, is tested before its own
            // descendants; parent itself is never tested. A hit needs the child's C_OID in
            // executableActivities and a responsible id that matches ignoring case. Returns null
            // when nothing qualifies.
            SortedList sortedList = ActivityDSF.GetSortedChilds(parent);
            foreach (DictionaryEntry entry in sortedList)
            {
                DSWorkflow.CActivity activity = entry.Value as DSWorkflow.CActivity;

                if (executableActivities.Contains(activity.C_OID) && string.Compare(activity.mResponsibleId, responsibleId, true) == 0)
                {
                    res = activity;
                    break;
                }

                res = FirstExecutableActivity(ds, activity, executableActivities, responsibleId);
                if (res != null)
                    break;
            }

            return res;
        }

        private static DSWorkflow.CActivity GetFirstParentCanHaveWorkItem(DSWorkflow.CActivity activity)
        {
            // A null mRootOID marks the root, which is returned as is. Otherwise the walk climbs
            // to the nearest ancestor with mCanHaveWorkItem, ending at the root when none has it.
            if (activity.IsmRootOIDNull()) // Then activity is root activity..
                return activity;

            DSWorkflow.CActivity parent = ActivityDSF.GetParent(activity);
            if (parent.mCanHaveWorkItem)
                return parent;

            return GetFirstParentCanHaveWorkItem(parent);
        }

        public static void DeleteWorkItem(DSWorkflow.CActivity activity)
        {
            DSWorkflow.AWorkItem[] workItems = activity.rAWorkItem_ActivitySet();
            // Deletes every work item attached to the activity, whatever worklist it belongs to.
            for (int i = 0; i < workItems.Length; i++)
                workItems[i].Delete();
        }

        private static bool IsAnyParentTerminated(DSWorkflow.CActivity activity)
        {
            // Walks up through the ancestors and returns true at the first one in Terminated
            // state; the activity's own state is not looked at.
            DSWorkflow.CActivity parent = ActivityDSF.GetParent(activity);

            if (parent != null)
            {
                if (parent.mExecutionState == (int)ExecutionStateEnum.Terminated)
                    return true;

                return IsAnyParentTerminated(parent);
            }

            return false;
        }
    }
}
