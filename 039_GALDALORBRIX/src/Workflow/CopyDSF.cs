using System;
using System.Collections;
using System.Data;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
  /// <summary>Static function performing Copy operations.</summary>
	public static class CopyDSF
	{
		#region Public methods

    /// <summary>
    /// Copies the selected activity's hierarchy into the target data set.
    /// </summary>
    /// <param name="sourceRootActivity">
    /// The activity hierarchies root in the source workflow instance or template.
    /// E.g. a project template with the name "ProjectTemplate".
    /// </param>
    /// <param name="targetDs">
    /// The workflow instance the hierarchy should be copied to.
    /// To copy the hierarchy below an existing activity, use
    /// <see cref="CopyActivityHierarchyIntoHierarchy"/> instead.
    /// </param>
    /// <param name="makeExactCopy">
    /// To make an exact copy for exmple for a template/project export or copy, this flag shall be set to <c>true</c>.
    /// In this case no default users, roles etc. are selected.
    /// </param>
    /// <param name="isTemplate">
    /// Whether the new workflow instance is a template.
    /// </param>
    /// <param name="dueDate">
    /// When to set the due date of the activities newly create in the workflow instance during copying.
    /// </param>
    /// <param name="userId">User id for recording write operations.</param>
    /// <returns>The copied activity.</returns>
    /// <seealso cref="CopyActivityHierarchyIntoHierarchy"/>
    public static DSWorkflow.CActivity CopyActivityHierarchy(
      DSWorkflow.CActivity sourceRootActivity,
      DSWorkflow targetDs,
      bool makeExactCopy, bool isTemplate, DateTime dueDate, string userId)
    {
      // Every row of every copied table in the source data set is copied, not only the hierarchy
      // below sourceRootActivity.
      DSWorkflow sourceDs = (DSWorkflow) sourceRootActivity.Table.DataSet;
      Hashtable projectInfoGuidMap = new Hashtable();

      // copy project info, set busy flag and hide internal attributes
      bool enforced = targetDs.EnforceConstraints;
      // Constraints are off while rows are copied one table at a time, because child rows may
      // arrive before the rows they reference; the old setting is restored at the end.
      targetDs.EnforceConstraints = false;
      // Project info is copied first so projectInfoGuidMap holds the new project OIDs when
      // activities are copied.
      DSFUtility.CopyTableRows(sourceDs.CProjectInfoTable, targetDs.CProjectInfoTable, "C_OID", userId, projectInfoGuidMap);

      // copy activity hierarchy, set external reference
      DSWorkflow.CActivity copiedRootActivity = CopyRows(sourceDs, targetDs, sourceRootActivity.C_OID, Guid.Empty, true, makeExactCopy, isTemplate, dueDate, userId, projectInfoGuidMap);

      // Only a plain new instance is reset; templates and exact copies keep comments, responsibles
      // and project attributes.
      if (!isTemplate && !makeExactCopy) {
        // clear the project info attributes
        ProjectInfoDSF.SetAttributesToDefault(targetDs.CProjectInfoTable);
        // update the non-user-editable attributes
        ProjectInfoDSF.UpdateNonUserEditableAttributes(
            copiedRootActivity, copiedRootActivity.rCProjectInfo, sourceRootActivity.rCProjectInfo);

        // This resets every activity in the target, including any that were there before the copy.
        foreach (DSWorkflow.CActivity act in targetDs.CActivityTable.Rows) {
          act.mComment           = "";
          act.mResponsibleId     = "";
          act.mResponsibleName   = "";
          act.mResponsibleUnitId = "";
          act.mResponsibleUnitName = "";
        }
      }

      copiedRootActivity.rCProjectInfo.mIsTemplate = isTemplate;
      if (isTemplate)
      {
        // A new template starts inactive.
        copiedRootActivity.rCProjectInfo.mTemplateActive = false;
      }

      try
      {
        // Turning constraints back on checks every row; on failure the exception is rethrown
        // unchanged.
        targetDs.EnforceConstraints = enforced;
      }
      catch
      {
        // The rows with errors are collected but not used.
        DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(targetDs);
        throw;
      }

      return copiedRootActivity;
    }

    #region Copy activity hierarchy into hierarchy

    /// <summary>
    /// Copies a template into an already existing hierarchy.
    /// </summary>
    /// <param name="sourceRootActivity">
    /// The activity hierarchies root in the source workflow instance or template.
    /// E.g. a project template with the name "ProjectTemplate".
    /// </param>
    /// <param name="targetParentActivity">
    /// The activity in the target hierarchy that becomes
    /// the parent of the new activity hierarchy, e.g. the project to copy the template tasks to.
    /// </param>
    /// <param name="isTemplate">
    /// Whether the new workflow instance shall be a template or not.
    /// </param>
    /// <param name="dueDate">
    /// When to set <paramref name="dueDate"/> of the activities newly create below the
    /// target activity <paramref name="targetParentActivity"/> in the workflow instance during copying.
    /// </param>
    /// <param name="userId">User id for recording write operations.</param>
    /// <returns>The copied activity below the target parent activity.</returns>
    public static DSWorkflow.CActivity CopyActivityHierarchyIntoHierarchy(
      DSWorkflow.CActivity sourceRootActivity,
      DSWorkflow.CActivity targetParentActivity,
      bool isTemplate, DateTime dueDate, string userId)
    {
      // The source root's mName and mAlias are passed on as the new name and long name.
      return CopyActivityHierarchyIntoHierarchy(
        sourceRootActivity, sourceRootActivity.mName, sourceRootActivity.mAlias,
        targetParentActivity, isTemplate, dueDate, userId);
    }

    /// <summary>
    /// Copies a template into an already existing hierarchy.
    /// </summary>
    /// <param name="sourceRootActivity">
    /// The activity hierarchies root in the source workflow instance or template.
    /// E.g. a project template with the name "ProjectTemplate".
    /// </param>
    /// <param name="activityName">
    /// The newly created activity's name.
    /// </param>
    /// <param name="activityLongName">
    /// The newly created activity's long name.
    /// </param>
    /// <param name="targetParentActivity">
    /// The activity in the target hierarchy that becomes
    /// the parent of the new activity hierarchy, e.g. the project to copy the template tasks to.
    /// </param>
    /// <param name="isTemplate">
    /// Whether the new workflow instance shall be a template or not.
    /// </param>
    /// <param name="dueDate">
    /// When to set <paramref name="dueDate"/> of the activities newly create below the
    /// target activity <paramref name="targetParentActivity"/> in the workflow instance during copying.
    /// </param>
    /// <param name="userId">User id for recording write operations.</param>
    /// <returns>The copied activity below the target parent activity.</returns>
    public static DSWorkflow.CActivity CopyActivityHierarchyIntoHierarchy(
      DSWorkflow.CActivity sourceRootActivity,
      string activityName, string activityLongName,
      DSWorkflow.CActivity targetParentActivity,
      bool isTemplate, DateTime dueDate, string userId)
    {
      DSWorkflow sourceDs = (DSWorkflow) sourceRootActivity.Table.DataSet;
      DSWorkflow targetDs = (DSWorkflow) targetParentActivity.Table.DataSet;
      Hashtable guidMap = new Hashtable();

      DSWorkflow.CActivity targetRootActivity = ActivityDSF.FindRoot(targetParentActivity);

      // The source project info maps to the target parent's project info, so copied rows join the
      // existing project instead of getting a new one.
      guidMap.Add(sourceRootActivity.rProjectInfo, targetParentActivity.rProjectInfo);

      // copy the activities without users and roles
      bool enforced = targetDs.EnforceConstraints;
      targetDs.EnforceConstraints = false;
      // The target hierarchy's root is given as root OID, so copied activities point at the
      // existing root. Roles are copied here too and deduplicated by name below.
      DSWorkflow.CActivity copiedRootActivity = CopyRows(sourceDs, targetDs, sourceRootActivity.C_OID, targetRootActivity.C_OID, true, false, isTemplate, dueDate, userId, guidMap);

      // rename the copied root
      if (activityName != null && activityName.Length > 0)
        copiedRootActivity.mName = activityName;
      // A null or empty name or long name keeps the copied value.
      if (activityLongName != null && activityLongName.Length > 0)
        copiedRootActivity.mLongName = activityLongName;

      // move activity to target parent
      copiedRootActivity.mOrder = ActivityDSF.GetHighestChildOrder(targetParentActivity) + 1;
      ActivityChildDSF.Create(targetDs, targetParentActivity, copiedRootActivity);

      // Merge roles
      foreach (DSWorkflow.CRole sourceRole in sourceDs.CRoleTable)
      {
        // Single quotes are doubled for the DataTable.Select filter, e.g. O'Neil becomes O''Neil.
        string escapedRoleName = (sourceRole.mName ?? "").Replace("'", "''");
        DSWorkflow.CRole[] targetRoles =
            (DSWorkflow.CRole[]) targetDs.CRoleTable.Select("mName = '" + escapedRoleName + "'");

        // Exactly two roles with one name means the copy added a duplicate; any other count is
        // left alone.
        if (targetRoles.Length == 2)
        {
          // Determine source role (tool data) versus target role (system data)
          Guid sourceRoleId;
          Guid targetRoleId;

          // Tells the two apart by whether a role's OID also exists in the source data set.
          if (sourceDs.CRoleTable.FindByC_OID(targetRoles[0].C_OID) != null)
          {
            sourceRoleId = targetRoles[1].C_OID;
            targetRoleId = targetRoles[0].C_OID;
          }
          else
          {
            sourceRoleId = targetRoles[0].C_OID;
            targetRoleId = targetRoles[1].C_OID;
          }

          // Merge the roles by updating all activities
          // that point to the target role with the source role identifier
          foreach (DSWorkflow.CActivity act in targetDs.CActivityTable)
          {
            // Activities that point at the role being deleted are pointed at the kept one before
            // it is removed.
            if (!act.IsrDefaultRoleNull() && act.rDefaultRole == targetRoleId)
              act.rDefaultRole = sourceRoleId;
          }

          // Delete the target role
          DSWorkflow.CRole srcRole = targetDs.CRoleTable.FindByC_OID(targetRoleId);
          // srcRole holds targetRoleId, the role being dropped.
          srcRole.Delete();
        }
      }

      try
      {
        targetDs.EnforceConstraints = enforced;
      }
      catch
      {
        DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(targetDs);
        throw;
      }

      return copiedRootActivity;
    }

    #endregion

    /// <summary>Returns the flow with the given source OID.</summary>
    /// <param name="sourceFlow">The source flow; shall not be <code>null</code>.</param>
    /// <param name="targetDs">The target data set.</param>
    /// <param name="guidMap">The map of source OIDs and target OIDs.</param>
    /// <returns>The found flow, not <code>null</code>.</returns>
    private static DSWorkflow.AFlow GetTargetFromSource(
      DSWorkflow.AFlow sourceFlow,
      DSWorkflow targetDs, Hashtable guidMap)
    {
      BxAssert.Assert(guidMap.ContainsKey(sourceFlow.C_OID),
          "The flow shall exist in the guid map, " +
          "source OID = '" + sourceFlow.C_OID + "'.");
      Guid mappedActivityOID = (Guid) guidMap[sourceFlow.C_OID];

      // The mapped OID must name a row that was copied into targetDs.
      DSWorkflow.AFlow activity = targetDs.AFlowTable.FindByC_OID(mappedActivityOID);
      BxAssert.Assert(activity != null,
          "A copy of the flow shall exist, " +
          "source OID = '" + sourceFlow.C_OID + "'.");

      return activity;
    }

    /// <summary>Returns the activity with the given source OID.</summary>
    /// <param name="sourceActivity">The source activity; shall not be <code>null</code>.</param>
    /// <param name="targetDs">The target data set.</param>
    /// <param name="guidMap">The map of source OIDs and target OIDs.</param>
    /// <returns>The found activity, not <code>null</code>.</returns>
    private static DSWorkflow.CActivity GetTargetFromSource(
      DSWorkflow.CActivity sourceActivity,
      DSWorkflow targetDs, Hashtable guidMap)
    {
      BxAssert.Assert(guidMap.ContainsKey(sourceActivity.C_OID),
          "The activity shall exist in the guid map, " +
          "source OID = '" + sourceActivity.C_OID + "'.");
      Guid mappedActivityOID = (Guid) guidMap[sourceActivity.C_OID];

      // Assert checks that the copy was actually made.
      DSWorkflow.CActivity activity = targetDs.CActivityTable.FindByC_OID(mappedActivityOID);
      BxAssert.Assert(activity != null,
          "A copy of the activity shall exist, " +
          "source OID = '" + sourceActivity.C_OID + "'.");

      return activity;
    }

    /// <summary>
    /// Creates a new template dataset from the specified activity for use in copy operations.
    /// The dataset is just dynamically generated, no modifications are applied to the database.
    /// </summary>
    public static DSWorkflow CreateTemplateFromActivity(DSWorkflow ds, Guid activityOID)
    {
      // Works on a copy so the caller's data set is not changed.
      DSWorkflow dsCopy = (DSWorkflow) ds.Copy();

      // find exported activity
      DSWorkflow.CActivity cActivity = dsCopy.CActivityTable.FindByC_OID(activityOID);
      // activity is also root?
      DSWorkflow.CActivity cRoot = ActivityDSF.FindRoot(cActivity);

      // Set the job as a template
      cActivity.rCProjectInfo.mIsTemplate = true;

      // Delocalize activity in the structure
      if (cActivity != cRoot)
      {
        // Constraints are off while the old root is detached and deleted.
        dsCopy.EnforceConstraints = false;

        // Delecalize activity
        ActivityDSF.SetActivityAsNewRoot(cActivity);

        // Remove remnants of old structure
        ActivityDSF.DeleteHierarchy(cRoot);

        // AcceptChanges removes deleted rows for good, so the copy below sees only the remaining
        // structure.
        dsCopy.AcceptChanges();

        dsCopy.EnforceConstraints = true;
      }

      // Now set the export table according to the easy-to-check tables
      DSWorkflow dsResult = new DSWorkflow();
      dsResult.EnforceConstraints = false;
      Hashtable guidMap = new Hashtable();
      string userName = BasisCommon.DefaultUserInfo.UserName;

      // Copy order matters: project info and roles come before the activities that use them, and
      // the relation tables come last.
      DSFUtility.CopyTableRows(dsCopy.CProjectInfoTable, dsResult.CProjectInfoTable, "C_OID", userName, guidMap);
      DSFUtility.CopyTableRows(dsCopy.CRoleTable, dsResult.CRoleTable, "C_OID", userName, guidMap);
      DSFUtility.CopyTableRows(dsCopy.CActivityTable, dsResult.CActivityTable, "C_OID", userName, guidMap);
      DSFUtility.CopyTableRows(dsCopy.CDataItemTable, dsResult.CDataItemTable, "C_OID", userName, guidMap);
      DSFUtility.CopyTableRows(dsCopy.CResourceToolTable, dsResult.CResourceToolTable, "C_OID", userName, guidMap);
      DSFUtility.CopyTableRows(dsCopy.AFlowTable, dsResult.AFlowTable, "C_OID", userName, guidMap);
      DSFUtility.CopyTableRows(dsCopy.ARelatedProcessTable, dsResult.ARelatedProcessTable, "C_OID", userName, guidMap);
      // The relation tables have no own key column and are remapped through guidMap.
      DSFUtility.CopyTableRows(dsCopy.RActivity_childTable, dsResult.RActivity_childTable, "", userName, guidMap);
      DSFUtility.CopyTableRows(dsCopy.RDataItem_producingTable, dsResult.RDataItem_producingTable, "", userName, guidMap);

      dsResult.EnforceConstraints = true;
      return dsResult;
    }

    /// <summary>
    /// Copies a subsection of the source dataset into the target dataset.
    /// </summary>
    /// <param name="sourceDs">
    /// The dataset to copy from.
    /// </param>
    /// <param name="targetDs">
    /// The dataset to copy into.
    /// </param>
    /// <param name="sourceRootActivityId">
    /// The id of the source root where the copy should start.
    /// </param>
    /// <param name="copyRoles">
    /// Whether roles only defined in the source dataset should be added to the target dataset,
    /// or all activities should just assume it is OK to use the roles in the target dataset.
    /// </param>
    /// <param name="makeExactCopy">
    /// To make an exact copy for example for a template/project export or copy, this flag shall be set to <c>true</c>.
    /// </param>
    /// <param name="isTemplate">
    /// Whether the copy is for a template or an instance.
    /// </param>
    /// <param name="dueDate">
    /// The due date to set to the copies of all activities in the copied subsection.
    /// The due date of the activities in the source dataset remains unchanged.
    /// </param>
    /// <param name="userId">
    /// The userId to set as write author in the copies of all activities in the copied subsection.
    /// </param>
    /// <param name="guidMap">
    /// A map, containing mappings from source OIDs to target OIDs for old activities, or
    /// containing mappings from source project info OIDs to target project info OIDs.
    /// All newly copied activities will be stored with their source OID as intermediary to
    /// allow cross references to native activities from foreign activities, or between
    /// native activities, or to determine the ProjectOID of a newly copied activity.
    /// </param>
    /// <returns>
    /// The newly copied root activity.
    /// </returns>
    private static DSWorkflow.CActivity CopyRows(
      DSWorkflow sourceDs,
      DSWorkflow targetDs,
      Guid sourceRootActivityId,
      Guid targetRootActivityId,
      bool copyRoles,
      bool makeExactCopy, bool isTemplate, DateTime dueDate, string userId, Hashtable guidMap)
    {
      // Templates carry no due date.
      if (isTemplate)
        dueDate = DateTime.MinValue;

      // Both data sets are validated before and the target again after copying.
      WFDSFUtility.Validate(sourceDs);
      WFDSFUtility.Validate(targetDs);

      if (copyRoles) {
        // Roles first, so the activities can refer to their new OIDs.
        DSFUtility.CopyTableRows(sourceDs.CRoleTable, targetDs.CRoleTable, "C_OID", userId, guidMap);
      }
      DSFUtility.CopyTableRows(sourceDs.CActivityTable, targetDs.CActivityTable, "C_OID", userId, guidMap);
      DSFUtility.CopyTableRows(sourceDs.CDataItemTable, targetDs.CDataItemTable, "C_OID", userId, guidMap);
      DSFUtility.CopyTableRows(sourceDs.CResourceToolTable, targetDs.CResourceToolTable, "C_OID", userId, guidMap);
      DSFUtility.CopyTableRows(sourceDs.AFlowTable, targetDs.AFlowTable, "C_OID", userId, guidMap);
      DSFUtility.CopyTableRows(sourceDs.ARelatedProcessTable, targetDs.ARelatedProcessTable, "C_OID", userId, guidMap);
      DSFUtility.CopyTableRows(sourceDs.RActivity_childTable, targetDs.RActivity_childTable, "", userId, guidMap);
      DSFUtility.CopyTableRows(sourceDs.RDataItem_producingTable, targetDs.RDataItem_producingTable, "", userId, guidMap);

      // handle flows
      if (!makeExactCopy) {
        foreach (DSWorkflow.AFlow flow in sourceDs.AFlowTable) {
          DSWorkflow.AFlow targetFlow = GetTargetFromSource(flow, targetDs, guidMap);
          FlowDSF.SetInternalAttributes(targetFlow);
        }
      }

      // clear attributes that should not be copied along in any case
      // does not call Validate
      BxAssert.Assert(guidMap.ContainsKey(sourceRootActivityId), "A copy of the root activity shall exist.");
      Guid mappedActivityOID = (Guid) guidMap[sourceRootActivityId];
      if (targetRootActivityId == Guid.Empty)
        targetRootActivityId = mappedActivityOID;

      foreach (DSWorkflow.CActivity sourceActivity in sourceDs.CActivityTable) {
        DSWorkflow.CActivity targetActivity = GetTargetFromSource(sourceActivity, targetDs, guidMap);
        ActivityDSF.SetInternalAttributesToDefault(targetActivity);
        // Order is kept from the source after the internal attributes are reset.
        targetActivity.mOrder = sourceActivity.mOrder;

        // Every copied activity except the root itself points at the target root.
        if (targetActivity.C_OID != targetRootActivityId)
          targetActivity.mRootOID = targetRootActivityId;

        if (!makeExactCopy) {
          // Set updated due date to the newly copied activities
          // (existing activities will get the new date when activating them)
          if (dueDate <= DateTime.MinValue)
            targetActivity.SetmDueDateNull();
          else
            targetActivity.mDueDate = dueDate;
        } else {
          // MakeExactCopy
          targetActivity.mExecutionState = sourceActivity.mExecutionState;
          // Last completion time is copied only when the source has one, so a null stays null.
          if (! sourceActivity.IsmLastCompletedTimeNull())
            targetActivity.mLastCompletedTime = sourceActivity.mLastCompletedTime;
        }

        // Only non-exact copies push data item values to users.
        if (!makeExactCopy)
          ActivityDSF.PushDataItemValuesToUsers(targetActivity);
      }

      WFDSFUtility.Validate(targetDs);

      // return newly copied activity hierarchy copied to targetRootActivity
      return targetDs.CActivityTable.FindByC_OID(mappedActivityOID);
    }

		#endregion // Public methods
	}
}
