/*
 * Runs a workflow process through taking it offline, bringing it back online, and discarding the
 * offline copy, all on behalf of one user. Each operation checks the checked-out state in the
 * local offline cache, asks the supplied IOffline behaviour whether it may go ahead, calls the
 * IWorkflow facade to change the server-side checkout, and then updates the local cache and the
 * offline session. Sessions and behaviour calls are keyed by the root activity OID in string form.
 * Progress text and cancellation go through IOfflineProgress between steps, and every facade
 * exception is caught and returned as the out error message with a false result.
 */
using System;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Offline;
using GALDALOR.BRIX.Security;




namespace GALDALOR.BRIX.Workflow
{
    public class OfflineCoordinator
    {
        #region Constructor and Private Global Variables 
        /// <summary>
        /// The user whose name keys offline sessions and whose identity is passed to every cache
        /// call.
        /// </summary>
        private IUserInfo _userInfo = null;

		public OfflineCoordinator(IUserInfo userInfo)
		{
            // Rejecting null here lets every method dereference UserInfo without further checks.
            BxAssert.ArgNotNull(userInfo, "userInfo");
            _userInfo = userInfo;
		}

        public IUserInfo UserInfo
        {
            get
            {
                return _userInfo;
            }
        }
        #endregion

        /// <summary>
        /// Checked-out state is read only from the local offline cache for this user, not from the
        /// server.
        /// </summary>
        public bool IsCheckedOut(Guid rootActivityOID)
        {
            return OfflineCacheManager.Instance.IsCheckedOut(rootActivityOID, true, UserInfo);
        }

        /// <summary>
        /// The missing-behaviour case is tested first, so a process with no behaviour reports that
        /// even when it is already offline; on success the message is empty rather than null.
        /// </summary>
        public bool IsCheckOutEnabled(IOffline offlineBehaviour, Guid rootActivityOID, out string errorMessage)
        {
            if (offlineBehaviour == null)
            {
                errorMessage = "The process cannot be taken offline, it has no offline behaviour defined";
                return false;
            }
            else if (IsCheckedOut(rootActivityOID))
            {
                errorMessage = "The process is already offline";
                return false;
            }
            else
            {
                errorMessage = string.Empty;
                return true;
            }
        }

        /// <summary>
        /// The mirror of IsCheckOutEnabled: it passes only when a behaviour exists and the cache
        /// says the process is currently checked out.
        /// </summary>
        public bool IsCheckInEnabled(IOffline offlineBehaviour, Guid rootActivityOID, out string errorMessage)
        {
            if (offlineBehaviour == null)
            {
                errorMessage = "Internal error: The process cannot be taken offline or online, it has no offline behaviour defined";
                return false;
            }
            else if (!IsCheckedOut(rootActivityOID))
            {
                errorMessage = "The process is not offline";
                return false;
            }
            else
            {
                errorMessage = string.Empty;
                return true;
            }
        }

        /// <summary>
        /// Discarding has exactly the same preconditions as checking in.
        /// </summary>
        public bool IsDiscardEnabled(IOffline offlineBehaviour, Guid rootActivityOID, out string errorMessage)
        {
            return IsCheckInEnabled(offlineBehaviour, rootActivityOID, out errorMessage);
        }

        public bool CheckOut(IOffline offlineBehaviour, IWorkflow facade, DSWorkflow ds, DSWorkflow.CActivity rootActivity, out string errorMessage, IOfflineProgress progress, out DSWorkflow newDs)
        {
            // newDs starts as null, so every failure path leaves it null and only a complete
            // checkout sets it.
            newDs = null;
            progress.ProgressMessage = "Taking offline...";
            if (!IsCheckOutEnabled(offlineBehaviour, rootActivity.C_OID, out errorMessage))
                return false;

            ContextPropertyCollection context = ContextClientDSF.CreateContext(ContextTypeEnum.OfflineContext, rootActivity);
            if (!offlineBehaviour.CanCheckOut(ds, rootActivity.C_OID, context, out errorMessage))
                return false;

            Guid[] activityOIDs = offlineBehaviour.GetActivitiesToCheckOut(ds, rootActivity.C_OID, context, out errorMessage);
            // An empty activity list ends the checkout with whatever message
            // GetActivitiesToCheckOut produced.
            if (activityOIDs.Length == 0)
                return false;

            if (!OfflineDSF.CanCheckOutProcess(ds, rootActivity, activityOIDs, false, Guid.Empty, UserInfo.UserName, false, false, out errorMessage))
                return false;

            // This cancellation point comes before any server change, so nothing needs to be
            // undone.
            if (progress.Cancel)
            {
                progress.ProgressMessage = "Cancelling take-offline...";
                progress.HeededCancel = true;
                errorMessage = string.Empty;
                return false;
            }

            progress.ProgressMessage = "Take process offline...";
            DSWorkflow newDs2 = null;
            try
            {
                // From this call on the server holds a checkout, so each later failure or cancel
                // must undo it through DiscardCheckedOutActivitiesForced.
                newDs2 = facade.CheckOutActivities(rootActivity.C_OID, activityOIDs, false, Guid.Empty); 
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
            

            // The same key names the offline session and is passed to the behaviour, and CheckIn
            // and Discard rebuild it the same way from the cached root activity.
            string offlineKey = rootActivity.C_OID.ToString();
            OfflineSession session;
            Guid activityOID;
            try
            {
                session = OfflineManager.Instance.CreateSession(UserInfo.UserName, offlineKey);
                OfflineCacheManager.Instance.SaveProcessToCache(newDs2, UserInfo);
            }
            catch (Exception e)
            {
                // The rollback reads the offline id from the first project-info row of the
                // returned dataset, force-discards the server checkout with it, then removes the
                // cached copy; a failure there only adds text to the returned message.
                errorMessage = "";
                
                try
                {
                    activityOID = newDs2.CProjectInfoTable[0].mOfflineId;
                    facade.DiscardCheckedOutActivitiesForced(rootActivity.C_OID, activityOID);
                    OfflineCacheManager.Instance.DeleteProcessFromCache(rootActivity.C_OID, UserInfo);
                }
                catch (Exception e2)
                {
                    errorMessage = "Failed to discard offline activities." + e2.Message;
                }

                errorMessage = errorMessage + "Failed to create offline session. " + e.Message + " " + errorMessage;
                return false;
            }

            // The second cancellation point comes after the server checkout, session and cache
            // entry exist, so all three are undone before returning false with HeededCancel set.
            if (progress.Cancel)
            {
                progress.ProgressMessage = "Cancelling take-offline...";
                progress.HeededCancel = true;
                errorMessage = string.Empty;
                try
                {
                    activityOID = newDs2.CProjectInfoTable[0].mOfflineId;
                    facade.DiscardCheckedOutActivitiesForced(rootActivity.C_OID, activityOID);
                    OfflineCacheManager.Instance.DeleteProcessFromCache(rootActivity.C_OID, UserInfo);
                }
                catch (Exception e)
                {
                    errorMessage = "Failed to discard offline activities." + e.Message;
                }

                OfflineManager.Instance.DeleteSession(UserInfo.UserName, offlineKey);
                return false;
            }
            

            progress.ProgressMessage = "Take offline process data...";
            // If the behaviour fails to take its own data offline, the same server and cache
            // rollback runs and the session is deleted; a rollback failure is appended to the
            // behaviour's message on a new line.
            if (!offlineBehaviour.CheckOut(offlineKey, newDs2, rootActivity.C_OID, context, progress, out errorMessage))
            {
                try
                {
                    activityOID = newDs2.CProjectInfoTable[0].mOfflineId;
                    facade.DiscardCheckedOutActivitiesForced(rootActivity.C_OID, activityOID);
                    OfflineCacheManager.Instance.DeleteProcessFromCache(rootActivity.C_OID, UserInfo);
                }
                catch (Exception e)
                {
                    errorMessage = errorMessage + "\nFailed to discard offline activities." + e.Message;
                }

                OfflineManager.Instance.DeleteSession(UserInfo.UserName, offlineKey);
                return false;
            }
            else
            {
                // The checked-out dataset is handed back only on this path, together with an empty
                // message.
                newDs = newDs2;
                errorMessage = string.Empty;
                return true;
            }
        }

        public bool CheckIn(IOffline offlineBehaviour, IWorkflow facade, Guid rootActivityOID, out string errorMessage, IOfflineProgress progress, out DSWorkflow newDs)
        {
            newDs = null;
            progress.ProgressMessage = "Bring online...";
            if (!IsCheckInEnabled(offlineBehaviour, rootActivityOID, out errorMessage))
                return false;

            bool isOlder;
            // Check-in works on the process copy held in the offline cache, not on a dataset from
            // the caller.
            DSWorkflow ds = OfflineCacheManager.Instance.GetProcessFromCache(rootActivityOID, true, UserInfo, out isOlder);
			DSWorkflow.CActivity rootActivity = ds.CActivityTable.FindByC_OID(rootActivityOID);

            string offlineKey = rootActivity.C_OID.ToString();
            ContextPropertyCollection context = ContextClientDSF.CreateContext(ContextTypeEnum.OfflineContext, rootActivity);
            if (!offlineBehaviour.CanCheckIn(offlineKey, ds, rootActivity.C_OID, context, out errorMessage))
                return false;

            DSWorkflow.CProjectInfo projectInfo = ds.CProjectInfoTable[0];
            // With an offline id, the activities checked out under that id are validated before
            // anything changes; without one, Guid.Empty is written into the cached row before it
            // is sent to the facade.
            if (!projectInfo.IsmOfflineIdNull())
            {
                Guid offlineId = projectInfo.mOfflineId;
                Guid[] offlineActivityOIDs = OfflineDSF.GetOfflineActivityOIDs(ds, offlineId);

                if (!OfflineDSF.CanCheckInProcess(ds, rootActivity, offlineActivityOIDs, offlineId, UserInfo.UserName, false, out errorMessage))
                    return false;
            }
            else
            {
                projectInfo.mOfflineId = System.Guid.Empty;
            }

            // Cancelling here is free, because neither the behaviour nor the server has been
            // touched yet.
            if (progress.Cancel)
            {
                progress.ProgressMessage = "Cancelling bring-online...";
                progress.HeededCancel = true;
                errorMessage = string.Empty;
                return false;
            }



            progress.ProgressMessage = "Bring online process data...";
            // The behaviour brings its own data online before the facade checks the process in; if
            // it fails, the cache and session stay in place, so the process still counts as
            // offline.
            if (!offlineBehaviour.CheckIn(offlineKey, ds, rootActivityOID, context, progress, out errorMessage))
                return false;

            progress.ProgressMessage = "Bring online process...";
            try
            {
                newDs = facade.CheckInActivities(rootActivityOID, ds);
            }
            catch (Exception e)
            {
                newDs = null;
                errorMessage = e.Message;
                return false;
            }
            
            // Local cleanup runs only after the server accepts the check-in, so a facade failure
            // leaves the process offline and a retry stays possible.
            OfflineCacheManager.Instance.DeleteProcessFromCache(rootActivityOID, UserInfo);
            OfflineManager.Instance.DeleteSession(UserInfo.UserName, offlineKey);
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Follows the CheckIn steps, but the behaviour discards its data and the facade drops the
        /// server checkout instead of applying the offline changes.
        /// </summary>
        public bool Discard(IOffline offlineBehaviour, IWorkflow facade, Guid rootActivityOID, out string errorMessage, IOfflineProgress progress, out DSWorkflow newDs)
        {
            newDs = null;
            progress.ProgressMessage = "Discarding...";
            if (!IsDiscardEnabled(offlineBehaviour, rootActivityOID, out errorMessage))
                return false;

            bool isOlder;
            DSWorkflow ds = OfflineCacheManager.Instance.GetProcessFromCache(rootActivityOID, true, UserInfo, out isOlder);
			DSWorkflow.CActivity rootActivity = ds.CActivityTable.FindByC_OID(rootActivityOID);
            string offlineKey = rootActivity.C_OID.ToString();
            ContextPropertyCollection context = ContextClientDSF.CreateContext(ContextTypeEnum.OfflineContext, rootActivity);

            if (!offlineBehaviour.CanCheckIn(offlineKey, ds, rootActivity.C_OID, context, out errorMessage))
                return false;

            // Unlike CheckIn, the offline id is read without a null test, so validation always
            // runs against the stored id.
            Guid offlineId = ds.CProjectInfoTable[0].mOfflineId;
            Guid[] offlineActivityOIDs = OfflineDSF.GetOfflineActivityOIDs(ds, offlineId);

            if (!OfflineDSF.CanCheckInProcess(ds, rootActivity, offlineActivityOIDs, offlineId, UserInfo.UserName, false, out errorMessage))
                return false;

            if (progress.Cancel)
            {
                progress.ProgressMessage = "Cancelling discard...";
                progress.HeededCancel = true;
                errorMessage = string.Empty;
                return false;
            }

            progress.ProgressMessage = "Discarding process data...";
            if (!offlineBehaviour.Discard(offlineKey, ds, rootActivityOID, context, progress, out errorMessage))
                return false;

            // Local cache and session are removed only after the facade discard succeeds; any
            // earlier failure leaves the process offline.
            progress.ProgressMessage = "Discarding process...";
            try
            {
                newDs = facade.DiscardCheckedOutActivities(rootActivityOID, ds);
            }
            catch (Exception e)
            {
                newDs = null;
                errorMessage = e.Message;
                return false;
            }
            
            OfflineCacheManager.Instance.DeleteProcessFromCache(rootActivityOID, UserInfo);
            OfflineManager.Instance.DeleteSession(UserInfo.UserName, offlineKey);
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Once the preconditions pass, this always returns true: the result and message of the
        /// behaviour's Discard are ignored, and the cache entry and session are removed regardless,
        /// while the server checkout is not touched.
        /// </summary>
        public bool ForceDiscardOffline(IOffline offlineBehaviour, Guid rootActivityOID, out string errorMessage, IOfflineProgress progress)
        {
            progress.ProgressMessage = "Forcibly discarding (offline data store)...";
            if (!IsDiscardEnabled(offlineBehaviour, rootActivityOID, out errorMessage))
                return false;

            bool isOlder;
            DSWorkflow ds = OfflineCacheManager.Instance.GetProcessFromCache(rootActivityOID, true, UserInfo, out isOlder);
            DSWorkflow.CActivity rootActivity = ds.CActivityTable.FindByC_OID(rootActivityOID);
            string offlineKey = rootActivity.C_OID.ToString();
            ContextPropertyCollection context = ContextClientDSF.CreateContext(ContextTypeEnum.OfflineContext, rootActivity);

            offlineBehaviour.Discard(offlineKey, ds, rootActivityOID, context, progress, out errorMessage);
            OfflineCacheManager.Instance.DeleteProcessFromCache(rootActivityOID, UserInfo);
            OfflineManager.Instance.DeleteSession(UserInfo.UserName, offlineKey);
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// No precondition or cancellation check runs here; it works from the given dataset rather
        /// than the cache and leaves the local cache and session as they are.
        /// </summary>
        public bool ForceDiscardOnline(IWorkflow facade, DSWorkflow ds, Guid rootActivityOID, out string errorMessage, IOfflineProgress progress, out DSWorkflow newDs)
        {
            newDs = null;
            progress.ProgressMessage = "Forcibly discarding (online data store)...";
            try
            {
                // Each offline id in the dataset is force-discarded in turn, and newDs keeps the
                // dataset from the last call; with no ids, it returns true and newDs stays null.
                Guid[] offlineIds = OfflineDSF.GetOfflineIds(ds);
                foreach (Guid offlineId in offlineIds) {
                    newDs = facade.DiscardCheckedOutActivitiesForced(rootActivityOID, offlineId);
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop at that id, so ids already processed stay discarded
                // while the result is false and newDs is null.
                newDs = null;
                errorMessage = e.Message;
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }
    }
}
