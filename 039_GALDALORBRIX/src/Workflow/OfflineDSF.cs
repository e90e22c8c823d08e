using System;
using System.Data;
using System.Collections;
using System.Text;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
   public static class OfflineDSF
   {
      /// <summary>
      /// Centralises the two error modes: with throwException the out parameter is never assigned
      /// because the method leaves by exception.
      /// </summary>
      private static bool ReturnFalseOrThrow(string message, Guid activityOID, bool throwException, out string errorMessage)
      {
         if (throwException)
            throw new WorkflowException(message, activityOID);
         else
         {
            errorMessage = message;
            return false;
         }
      }

      private static bool CompareLists(Guid[] expectedArray, Guid[] actualArray, bool throwException, Guid OID, out string errorMessage)
      {
         // A length mismatch is reported before sorting, so the per item search below only runs on
         // equal sized arrays.
         if (expectedArray.Length != actualArray.Length)
         {
            return ReturnFalseOrThrow("The process does not have the expected number of activities offline, expected="
               + expectedArray.Length + ", actual=" + actualArray.Length, OID, throwException, out errorMessage);
         }

         // The activities could have changed so we cannot trust that the order in the arrays are the same
         // so sort and then search
         Array.Sort(actualArray);
         bool ok = true;
         ArrayList notFound = new ArrayList();
         foreach (Guid oid in expectedArray)
         {
            // A negative index means the OID is absent from actualArray.
            int i = Array.BinarySearch(actualArray, oid);
            if (i < 0)
            {
               ok = false;
               notFound.Add(oid);
            }
         }

         if (ok == false)
         {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach (object oid in notFound)
            {
               if (first)
                  first = false;
               else
                  sb.Append(", ");

               sb.Append(((Guid) oid).ToString());
            }

            return ReturnFalseOrThrow("The process does not have the expected activities offline.", OID, throwException, out errorMessage);
         }
         else
         {
            errorMessage = string.Empty;
            return true;
         }
      }

      /// <summary>
      /// Checks if a hierarchy of activities can be taken offline.
      /// </summary>
      /// <param name="activityOIDs"> Activities to check </param>
      /// <returns> The result of the check </returns>
      public static bool CanCheckOutProcess(DSWorkflow ds, DSWorkflow.CActivity rootActivity, Guid[] activityOIDs, bool useExistingOfflineId, Guid offlineId, string userId, bool enforceStarted, bool throwException, out string errorMessage)
      {
         DSWorkflow.CActivity activity;
         // Each activity in activityOids must
         // - belong to the activity with root activityOID
         // - not be offline
         // - not already be handled by a peson other than userId

         foreach (Guid activityOID in activityOIDs)
         {
            // Assumes every OID exists in the table; FindByC_OID returns null for an unknown one
            // and the member access below would then fail.
            activity = ds.CActivityTable.FindByC_OID(activityOID);
            // An activity belongs to the process if its mRootOID is the root's OID, or if it has
            // no root and is the root itself.
            if ((!activity.IsmRootOIDNull() && activity.mRootOID != rootActivity.C_OID) ||
               (activity.IsmRootOIDNull() && activity.C_OID != rootActivity.C_OID))
            {
               return ReturnFalseOrThrow("Activity '" + activity.mLongName + "' is not in the process", activityOID, throwException, out errorMessage);
            }

            if (enforceStarted)
            {
               if (activity.mExecutionState != (int) ExecutionStateEnum.Started)
               {
                  return ReturnFalseOrThrow("Activity '" + activity.mLongName + "' is not started", activityOID, throwException, out errorMessage);
               }
            }

            // Case insensitive comparison, so "Abc" and "abc" count as the same responsible user.
            if (string.Compare(activity.mResponsibleId, userId, true) != 0)
            {
               return ReturnFalseOrThrow("User is not responsible for activity '" + activity.mLongName + "'", activityOID, throwException, out errorMessage);
            }
         }

         // Check duplicate offlineId
         foreach (DataRow row in ds.CActivityTable.Rows)
         {
            activity = (DSWorkflow.CActivity) row;
            if (activity.mExecutionState == (int) ExecutionStateEnum.CheckedOut && !activity.IsmOfflineIdNull() && activity.mOfflineId == offlineId)
            {
               // Reusing an existing offlineId is allowed only when every activity already offline
               // under it belongs to the same user.
               if (useExistingOfflineId)
               {
                  if (string.Compare(activity.mResponsibleId, userId, true) != 0)
                  {
                     return ReturnFalseOrThrow("Activity '" + activity.mLongName + "', cannot take offline to a different user with same offlineId", activity.C_OID, throwException, out errorMessage);
                  }
               }
               else
               {
                  return ReturnFalseOrThrow("Activity '" + activity.mLongName + "' , cannot take offline with same offlineId unless specified", activity.C_OID, throwException, out errorMessage);
               }
            }
         }

         // An empty activityOIDs array with no clashing offlineId passes every check and returns
         // true.
         errorMessage = string.Empty;
         return true;
      }

      /// <summary>
      /// Checks if a hierarchy of activities can be checked in.
      /// </summary>
      /// <param name="activityOIDs"> Activities to check </param>
      /// <returns> The result of the check </returns>
      public static bool CanCheckInProcess(DSWorkflow ds, DSWorkflow.CActivity rootActivity, Guid[] activityOIDs, Guid offlineId, string userId, bool throwException, out string errorMessage)
      {
         DSWorkflow.CActivity activity;
         // Each activity in activityOids must
         // - belong to the activity with root activityOID
         // - be offline
         // - not already be handled by a peson other than userId

         foreach (Guid activityOID in activityOIDs)
         {
            activity = ds.CActivityTable.FindByC_OID(activityOID);
            if ((!activity.IsmRootOIDNull() && activity.mRootOID != rootActivity.C_OID) ||
               (activity.IsmRootOIDNull() && activity.C_OID != rootActivity.C_OID))
            {
               return ReturnFalseOrThrow("Activity '" + activity.mLongName + "' is not in the process", activityOID, throwException, out errorMessage);
            }

            // Unlike checkout, check in requires each listed activity to be in OffLineMode
            // already; the offlineId argument is not compared here.
            if (activity.mExecutionState != (int) ExecutionStateEnum.CheckedOut)
            {
               return ReturnFalseOrThrow("Activity '" + activity.mLongName + "' is not offline", activityOID, throwException, out errorMessage);
            }

            if (string.Compare(activity.mResponsibleId, userId, true) != 0)
            {
               return ReturnFalseOrThrow("User is not responsible for activity '" + activity.mLongName + "'", activityOID, throwException, out errorMessage);
            }
         }

         errorMessage = string.Empty;
         return true;
      }

      public static Guid[] GetOfflineActivityOIDs(DSWorkflow ds, Guid offlineId)
      {
         ArrayList activityOIDs = new ArrayList();
         DSWorkflow.CActivity a;
         // Deleted rows are not skipped here, unlike in GetOfflineIds; reading a column of a
         // deleted row raises an exception.
         foreach (DataRow row in ds.CActivityTable.Rows)
         {
            a = (DSWorkflow.CActivity) row;
            if (a.mExecutionState == (int) ExecutionStateEnum.CheckedOut && !a.IsmOfflineIdNull() && a.mOfflineId == offlineId)
               activityOIDs.Add(a.C_OID);
         }
         return (Guid[]) activityOIDs.ToArray(typeof(Guid));
      }

      public static Guid[] GetOfflineIds(DSWorkflow ds)
      {
         // SortedList both removes duplicates and returns the ids in sorted order.
         SortedList list = new SortedList();
         foreach (DSWorkflow.CActivity a in ds.CActivityTable)
         {
            if (a.RowState == DataRowState.Deleted)
               continue;

            if (a.mExecutionState == (int) ExecutionStateEnum.CheckedOut && !a.IsmOfflineIdNull() && !list.ContainsKey(a.mOfflineId))
               list.Add(a.mOfflineId, null);
         }

         Guid[] arr = new Guid[list.Count];
         list.Keys.CopyTo(arr, 0);
         return arr;
      }

      public static string[] GetOfflineResponsibleNames(DSWorkflow ds)
      {
         SortedList list = new SortedList();
         // Keyed by responsible name, so two users sharing a display name appear once.
         foreach (DSWorkflow.CActivity a in ds.CActivityTable)
         {
            if (a.mExecutionState == (int) ExecutionStateEnum.CheckedOut && !a.IsmOfflineIdNull() && !list.ContainsKey(a.mResponsibleName))
               list.Add(a.mResponsibleName, null);
         }

         string[] arr = new string[list.Count];
         list.Keys.CopyTo(arr, 0);
         return arr;
      }

      /// <summary>
      /// Returns the offlineId of the first matching row only; Guid.Empty when the user has no
      /// activity offline.
      /// </summary>
      public static Guid GetOfflineIdForResponsible(DSWorkflow ds, string responsibleId)
      {
         foreach (DSWorkflow.CActivity row in ds.CActivityTable)
         {
            if (row.RowState == DataRowState.Deleted)
               continue;

            if (row.mExecutionState == (int) ExecutionStateEnum.CheckedOut
               && row.mResponsibleId.ToLower() == responsibleId.ToLower())
            {
               return row.mOfflineId;
            }
         }

         return Guid.Empty;
      }

      public static bool UpdateDataItems(DSWorkflow.CActivity activity, DSWorkflow.CActivity offlineActivity)
      {
         bool changed = false;

         DSWorkflow targetDS = activity.Table.DataSet as DSWorkflow;
         // Constraints are relaxed while new data item rows are added and re-enabled afterwards,
         // which revalidates all rows and throws if any remain broken.
         targetDS.EnforceConstraints = false;
         DSWorkflow.CDataItem d, o;
         // First add data items that did not exist before
         foreach (DSWorkflow.CDataItem offlineDataItem in offlineActivity.rCDataItemSet())
         {
            d = targetDS.CDataItemTable.FindByC_OID(offlineDataItem.C_OID);
            if (d == null)
            {
               changed = true;
               d = targetDS.CDataItemTable.NewCDataItem();
               DSFUtility.InitRow(d, offlineDataItem.C_OID);
               DSFUtility.CopyRowData(offlineDataItem, d);
               targetDS.CDataItemTable.AddCDataItem(d);
            }
         }
         targetDS.EnforceConstraints = true;

         // Then iterate over all data items that are there and check if there are
         // any changes between the target and the offline data items
         DSWorkflow offlineDS = offlineActivity.Table.DataSet as DSWorkflow;
         foreach (DSWorkflow.CDataItem dr in activity.rCDataItemSet())
         {
            o = offlineDS.CDataItemTable.FindByC_OID(dr.C_OID);
            if (o == null)
            {
               // This can happen if we do not have this data item in the offline DataSet
               // i.e. that we only send in data items that changed.
               // But in this context all data items must be set so it indicates an error
               dr.Delete();
               continue;
            }

            // Check for changes
            if (dr.mValue != o.mValue)
            {
               dr.mValue = o.mValue;
               changed = true;
            }
            if (dr.mDisplayValue != o.mDisplayValue)
            {
               dr.mDisplayValue = o.mDisplayValue;
               changed = true;
            }
         }

         // True when any item was added or changed; deletions alone do not set it.
         return changed;
      }

      public static bool IsAnyActivityCheckedOut(DSWorkflow ds)
      {
         // Counts every row in OffLineMode regardless of offlineId or user.
         foreach (DSWorkflow.CActivity activity in ds.CActivityTable.Rows)
         {
            if (activity.mExecutionState == (int) ExecutionStateEnum.CheckedOut)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Brings the activities of an offline process back online, optionally taking over the offline changes.
      /// </summary>
      /// <param name="dsOffline"> Offline DataSet. </param>
      /// <param name="ds"> Online DataSet. </param>
      /// <param name="checkIn"> True to take over the offline changes. </param>
      public static void CheckInProcess(DSWorkflow dsOffline, DSWorkflow ds, bool checkIn)
      {
         DSWorkflow.CProjectInfo offlineProjectInfo, onlineProjectInfo;

         // Project header data is copied only when offline changes are being taken over; with
         // checkIn false it is left as is.
         if (checkIn)
         {
            offlineProjectInfo = ProjectInfoDSF.GetProjectInfo(dsOffline);
            onlineProjectInfo = ProjectInfoDSF.GetProjectInfo(ds);
            ProjectInfoDSF.UpdateUserEditableAttributes(onlineProjectInfo, offlineProjectInfo);
         }

         DSWorkflow.CActivity activityRootOffline = ActivityDSF.FindRoot(dsOffline);
         DSWorkflow.CActivity activityRootOnline = ActivityDSF.FindRoot(ds);

         // It is important to take care of activities that are created offline by adding them before
         // further steps are taken
         // Also changes in dependencies etc should be reflected so we sync flows as well
         if (checkIn)
         {
            // Constraints are off while rows are added so that child relations and flows can
            // reference activities that are not yet in the online DataSet.
            ds.EnforceConstraints = false;
            AddActivitiesCreatedOffline(activityRootOffline, activityRootOnline);
            ds.EnforceConstraints = true;
         }

         // Runs in both modes: with checkIn false the activities are still set back to Started and
         // offline ids cleared, but edits are discarded.
         CheckInActivityRecursive(activityRootOffline, activityRootOnline, checkIn);
      }

      /// <summary>
      /// Recurses through the offline hierarchy; existing online children are only descended into,
      /// missing ones are copied together with their parent relation and outgoing flows.
      /// </summary>
      private static void AddActivitiesCreatedOffline(DSWorkflow.CActivity offlineActivity, DSWorkflow.CActivity onlineActivity)
      {
         SortedList childs = ActivityDSF.GetSortedChilds(offlineActivity);
         DSWorkflow.CActivity offlineChild, onlineChild;
         DSWorkflow onlineDS = onlineActivity.Table.DataSet as DSWorkflow;
         foreach (DictionaryEntry de in childs)
         {
            offlineChild = de.Value as DSWorkflow.CActivity;
            onlineChild = onlineDS.CActivityTable.FindByC_OID(offlineChild.C_OID);
            if (onlineChild == null)
            {
               onlineChild = onlineDS.CActivityTable.NewCActivity();
               DSFUtility.InitRow(onlineChild, offlineChild.C_OID);
               DSFUtility.CopyRowData(offlineChild, onlineChild);
               onlineDS.CActivityTable.AddCActivity(onlineChild);

               // Add child relations
               DSWorkflow.RActivity_child[] offlineChildRelations = offlineChild.rRParentSet();
               // Takes only the first parent relation of the new child; its other parent relations
               // are not copied.
               DSWorkflow.RActivity_child onlineChildRelation = onlineDS.RActivity_childTable.AddRActivity_child(offlineChildRelations[0].rCParent, offlineChildRelations[0].rCChild);

               // Add flow
               DSWorkflow.AFlow[] pred = offlineChild.rAFlow_PredecessorSet();
               // Only flows leading out of the new activity are copied; flows leading into it come
               // along when their own predecessor is a new activity.
               foreach (DSWorkflow.AFlow offlineFlow in pred)
               {
                  DSWorkflow.AFlow onlineFlow = onlineDS.AFlowTable.NewAFlow();
                  DSFUtility.InitRow(onlineFlow, offlineFlow.C_OID);
                  DSFUtility.CopyRowData(offlineFlow, onlineFlow);
                  onlineDS.AFlowTable.AddAFlow(onlineFlow);
               }
            }

            // Cascade down in hierarchy
            AddActivitiesCreatedOffline(offlineChild, onlineChild);
         }
      }

      /// <summary>
      /// Marks target and its whole subtree offline with the responsible user of source; mOfflineId
      /// is not set here.
      /// </summary>
      public static void MarkAsOffline(DSWorkflow.CActivity source, DSWorkflow.CActivity target)
      {
         target.mExecutionState = (int) ExecutionStateEnum.CheckedOut;
         target.mResponsibleId = source.mResponsibleId;
         target.mResponsibleName = source.mResponsibleName;
         target.mResponsibleUnitId = source.mResponsibleUnitId;
         target.mResponsibleUnitName = source.mResponsibleUnitName;

         SortedList childs = ActivityDSF.GetSortedChilds(target);
         foreach (DSWorkflow.CActivity child in childs.GetValueList())
            MarkAsOffline(source, child);
      }

      /// <summary>
      /// The target hierarchy drives the walk, so activities present only offline are not visited
      /// here; they must be added beforehand by AddActivitiesCreatedOffline.
      /// </summary>
      private static void CheckInActivityRecursive(DSWorkflow.CActivity activitySource, DSWorkflow.CActivity activityTarget, bool checkIn)
      {
         if (ActivityDSF.IsCheckedOut(activityTarget))
         {
            activityTarget.mExecutionState = (int) ExecutionStateEnum.Started;
            // Clearing the offline id together with the state returns the activity to a normal
            // started state.
            activityTarget.SetmOfflineIdNull();

            if (checkIn)
            {
               ActivityDSF.UpdateUserEditableAttributes(activityTarget, activitySource);
               // Changes in order will only be detected at the parent levels, but the order of the childs can change so we must
               // set it here
               activityTarget.mOrder = activitySource.mOrder;

               // Users are notified only when UpdateDataItems reports an addition or value change.
               if (UpdateDataItems(activityTarget, activitySource))
                  ActivityDSF.PushDataItemValuesToUsers(activityTarget);
            }
         }

         // iterate over childs
         SortedList childs = ActivityDSF.GetSortedChilds(activityTarget);
         DSWorkflow.CActivity sourceChildActivity, targetChildActivity;
         DSWorkflow sourceDs = activitySource.Table.DataSet as DSWorkflow;

         foreach (DictionaryEntry de in childs)
         {
            targetChildActivity = de.Value as DSWorkflow.CActivity;
            sourceChildActivity = sourceDs.CActivityTable.FindByC_OID(targetChildActivity.C_OID);
            if (sourceChildActivity == null)
            {
               // The activity that was offline does no longer have the child, this means it was recursively deleted.
               // In this case the child (and its children recursively) has not been taken offline and must be deleted.
               if (ActivityDSF.IsCheckedOut(targetChildActivity))
               {
                  ActivityDSF.DeleteHierarchy(targetChildActivity);
               }
            }
            else
               CheckInActivityRecursive(sourceChildActivity, targetChildActivity, checkIn);
         }
      }
   }

   /// <summary>
   /// Data structure factory for ProjectInfo.
   /// </summary>
   public static class ProjectInfoDSF
   {
      /// <summary>
      /// Validates a projectInfo row
      /// </summary>
      /// <param name="dr"> ProjectInfo DataRow. </param>
      public static void Validate(DSWorkflow.CProjectInfo dr)
      {
         BxAssert.Assert(dr != null, "dr == null");
         WFDSFUtility.AssertValidModel(
            !dr.C_OID.Equals(Guid.Empty), dr.C_OID, "Cannot have an empty C_OID");
      }

      public static void SetAttributesToDefault(DSWorkflow.CProjectInfo dr)
      {
         // user attributes
         dr.mId = "";
         dr.mName = "";
         dr.mTargetName = "";
         dr.mTargetId = "";
         dr.mTargetOID = Guid.Empty;
         dr.mExternalOID = Guid.Empty;
         dr.mOrderId = "";
         dr.mCustomerName = "";
         dr.mCustomerId = "";
         dr.mLocation = "";
         dr.mDescription = "";
         dr.mStatus = "";

         // these attributes should be set by the service factory
         dr.mTemplateServiceId = "";
         dr.mBehaviourCLRType = "";
         dr.mClientBehaviourCLRType = "";
         dr.mViewerCLRType = "";
         dr.mViewerConfig = "";
         dr.mTemplateName = "";
         dr.mTemplateVersion = "";
         dr.mTemplateActive = false;
         dr.mTemplateCategory = "";
         dr.mIsTemplate = false;
         dr.mIcon = "";
         dr.mOfflineIcon = "";

         // aggregated attributes, should be set by calling UpdateAggregatedProjectInfoAttributes
         dr.mResponsibleId = "";
         dr.mResponsibleName = "";
         dr.mResponsibleUnitId = "";
         dr.mResponsibleUnitName = "";
         dr.mExecutionState = (int) ExecutionStateEnum.NotStarted;
         dr.mRootActivityOID = Guid.Empty;

         // Read only attributes
         dr.mNote = "";
         // The offline id defaults to DBNull rather than Guid.Empty, so IsmOfflineIdNull is the
         // test for "not offline".
         dr.SetmOfflineIdNull();

         // Constructor attributes
         dr.mCreatedDate = DateTime.Now.Date;

         // Onhold attributes
         dr.mOnHold = false;
         dr.mOnHoldNote = string.Empty;

         // this attributes are set each time mResponsibleId is changed
         dr.mSentFromId = string.Empty;
         dr.mSentFromName = string.Empty;
      }

      public static void SetAttributesToDefault(DSWorkflow.CProjectInfoDataTable dt)
      {
         foreach (DSWorkflow.CProjectInfo dr in dt)
            SetAttributesToDefault(dr);
      }

      /// <summary>
      /// Sets the user editable attributes of ProjectInfo.
      /// </summary>
      /// <param name="dr"> ProjectInfo DataRow. </param>
      public static void SetAttributes(DSWorkflow.CProjectInfo dr, string id, string name, string targetName, string targetId, Guid targetOID, Guid externalOID, string orderId, string customerName, string customerId, string location, string description, string status, string templateName, string templateVersion, string templateCategory)
      {
         dr.mId = id;
         dr.mName = name;
         dr.mTargetName = targetName;
         dr.mTargetId = targetId;
         dr.mTargetOID = targetOID;
         dr.mExternalOID = externalOID;
         dr.mOrderId = orderId;
         dr.mCustomerName = customerName;
         dr.mCustomerId = customerId;
         dr.mLocation = location;
         dr.mDescription = description;
         dr.mStatus = status;

         dr.mTemplateName = templateName;
         dr.mTemplateVersion = templateVersion;
         dr.mTemplateCategory = templateCategory;
      }

      /// <summary>
      /// Create a new ProjectInfo.
      /// </summary>
      /// <param name="ds"> ProjectInfo DataSet. </param>
      /// <returns> The new ProjectInfo DataRow. </returns>
      public static DSWorkflow.CProjectInfo New(DSWorkflow ds)
      {
         DSWorkflow.CProjectInfo dr = ds.CProjectInfoTable.NewCProjectInfo();
         dr.C_OID = Guid.NewGuid();
         dr.C_UID = string.Empty;
         return dr;
      }

      /// <summary>
      /// Validate and create a new ProjectInfo inside a DataSet.
      /// </summary>
      /// <param name="ds"> ProjectInfo DataSet. </param>
      /// <param name="dr"> projectInfo DataRow. </param>
      public static void Create(DSWorkflow ds, DSWorkflow.CProjectInfo dr)
      {
         // Overwrites all attributes with defaults before adding, so values set on dr earlier are
         // lost.
         SetAttributesToDefault(dr);
         Validate(dr);
         ds.CProjectInfoTable.AddCProjectInfo(dr);
      }

      /// <summary>
      /// Creates a new ProjectInfo, sets all attributes to default values and add it to ds.
      /// </summary>
      /// <param name="ds"> ProjectInfo DataSet. </param>
      /// <returns> The new ProjectInfo DataRow. </returns>
      public static DSWorkflow.CProjectInfo Create(DSWorkflow ds)
      {
         DSWorkflow.CProjectInfo dr = New(ds);
         dr.BeginEdit();
         SetAttributesToDefault(dr);
         dr.EndEdit();
         Create(ds, dr);
         return dr;
      }

      /// <summary>
      /// Creates a new ProjectInfo, sets attributes of the contructor to the provided ones and add it to ds.
      /// </summary>
      /// <param name="ds"> ProjectInfo DataSet. </param>
      public static DSWorkflow.CProjectInfo Create(DSWorkflow ds, string orderId, string id, string name, string targetId, string targetName, Guid targetOID, string customerName, string customerId, string location, string description, string status)
      {
         // Attributes are set after the row is already in the table, so Validate is not run again
         // for them.
         DSWorkflow.CProjectInfo dr = Create(ds);
         dr.BeginEdit();
         SetAttributes(dr, id, name, targetName, targetId, targetOID, Guid.Empty, orderId, customerName, customerId, location, description, status, string.Empty, string.Empty, string.Empty);
         dr.EndEdit();
         return dr;
      }

      public static void UpdateUserEditableAttributes(DSWorkflow.CProjectInfo piTarget, DSWorkflow.CProjectInfo piSource)
      {
         UpdateUserEditableAttributes(piTarget, piSource.mId, piSource.mName, piSource.mTargetName, piSource.mTargetId, piSource.mTargetOID, piSource.mExternalOID, piSource.mOrderId, piSource.mCustomerName, piSource.mCustomerId, piSource.mLocation, piSource.mDescription, piSource.mStatus);
      }

      public static void UpdateUserEditableAttributes(DSWorkflow.CProjectInfo projectInfo, string id, string name, string targetName, string targetId, Guid targetOID, Guid externalOID, string orderId, string customerName, string customerId, string location, string description, string status)
      {
         projectInfo.BeginEdit();
         // user attributes
         projectInfo.mId = id;
         projectInfo.mName = name;
         projectInfo.mTargetName = targetName;
         projectInfo.mTargetId = targetId;
         projectInfo.mTargetOID = targetOID;
         projectInfo.mExternalOID = externalOID;
         projectInfo.mOrderId = orderId;
         projectInfo.mCustomerName = customerName;
         projectInfo.mCustomerId = customerId;
         projectInfo.mLocation = location;
         projectInfo.mDescription = description;
         projectInfo.mStatus = status;
         projectInfo.EndEdit();
      }

      public static void UpdateIcons(DSWorkflow.CProjectInfo projectInfo, string icon, string offlineIcon)
      {
         projectInfo.BeginEdit();
         projectInfo.mIcon = icon;
         projectInfo.mOfflineIcon = offlineIcon;
         projectInfo.EndEdit();
      }

      /// <summary>
      /// Copies the root's responsible user, unit and state into the project header; returns early
      /// for a null activity, an activity that has a root, or a root other than the recorded one.
      /// </summary>
      public static void UpdateAggregatedProjectInfoAttributes(DSWorkflow.CActivity rootActivity)
      {
         if (rootActivity == null)
            return;

         DSWorkflow.CProjectInfo projectInfo = rootActivity.rCProjectInfo;

         if (!rootActivity.IsmRootOIDNull())
            return;

         // The first root activity seen claims the project header; later roots with a different
         // OID leave it untouched.
         if (projectInfo.mRootActivityOID == Guid.Empty)
            projectInfo.mRootActivityOID = rootActivity.C_OID;

         if (projectInfo.mRootActivityOID != rootActivity.C_OID)
            return;

         // The previous responsible is saved as sender before being overwritten, so this block
         // must stay ahead of the assignment below.
         if (projectInfo.mResponsibleId != rootActivity.mResponsibleId)
         {
            projectInfo.mSentFromId = projectInfo.mResponsibleId;
            projectInfo.mSentFromName = projectInfo.mResponsibleName;
            projectInfo.mSentDate = DateTime.Now;
         }
         if (projectInfo.mResponsibleId != rootActivity.mResponsibleId)
            projectInfo.mResponsibleId = rootActivity.mResponsibleId;
         if (projectInfo.mResponsibleName != rootActivity.mResponsibleName)
            projectInfo.mResponsibleName = rootActivity.mResponsibleName;
         if (projectInfo.mResponsibleUnitId != rootActivity.mResponsibleUnitId)
            projectInfo.mResponsibleUnitId = rootActivity.mResponsibleUnitId;
         if (projectInfo.mResponsibleUnitName != rootActivity.mResponsibleUnitName)
            projectInfo.mResponsibleUnitName = rootActivity.mResponsibleUnitName;
         if (projectInfo.mExecutionState != rootActivity.mExecutionState)
            projectInfo.mExecutionState = rootActivity.mExecutionState;
      }

      public static void UpdateNonUserEditableAttributes(DSWorkflow.CActivity toRootActivity,
         DSWorkflow.CProjectInfo toProjectInfo, DSWorkflow.CProjectInfo fromProjectInfo)
      {
         toProjectInfo.mTemplateServiceId = fromProjectInfo.mTemplateServiceId;
         toProjectInfo.mBehaviourCLRType = fromProjectInfo.mBehaviourCLRType;
         toProjectInfo.mClientBehaviourCLRType = fromProjectInfo.mClientBehaviourCLRType;
         toProjectInfo.mViewerCLRType = fromProjectInfo.mViewerCLRType;
         toProjectInfo.mViewerConfig = fromProjectInfo.mViewerConfig;
         toProjectInfo.mTemplateName = fromProjectInfo.mTemplateName;
         toProjectInfo.mTemplateVersion = fromProjectInfo.mTemplateVersion;
         toProjectInfo.mTemplateActive = fromProjectInfo.mTemplateActive;
         toProjectInfo.mTemplateCategory = fromProjectInfo.mTemplateCategory;
         toProjectInfo.mIcon = fromProjectInfo.mIcon;
         toProjectInfo.mOfflineIcon = fromProjectInfo.mOfflineIcon;
         // The null state of the offline id is carried over explicitly, since the null check must
         // be made before the value is read.
         if (fromProjectInfo.IsmOfflineIdNull())
            toProjectInfo.SetmOfflineIdNull();
         else
            toProjectInfo.mOfflineId = fromProjectInfo.mOfflineId;
         toProjectInfo.mIsTemplate = fromProjectInfo.mIsTemplate;

         UpdateAggregatedProjectInfoAttributes(toRootActivity);
      }

      /// <summary>
      /// Return the ProjectInfo of the DataSet.
      /// If the DataSet is empty, then null is returned.
      /// </summary>
      /// <param name="ds"> ProjectInfo DataSet. </param>
      /// <returns> ProjectInfo DataRow </returns>
      public static DSWorkflow.CProjectInfo GetProjectInfo(DSWorkflow ds)
      {
         // Assumes one project header per DataSet; only the first row is returned.
         if (ds == null || ds.CProjectInfoTable.Rows.Count == 0)
            return null;
         else
            return ds.CProjectInfoTable[0];
      }
   }
}
