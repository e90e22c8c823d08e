/*
 * Static helpers that tie a tool to the BRIX workflow process it runs in. Most calls start from
 * the tool's DesktopController. They cast it to IWorkflowClient to read the current activity and
 * its project info, or to ExecutionDesktopController to write project info back, and they skip the
 * write when the cast fails. Project and scope pointers are kept as GUIDs in CProjectInfo
 * (mExternalOID for the project, mTargetOID for the scope) and are resolved through
 * ServiceContainer. The activation helpers add a calculation to the explorer's calculation tag
 * list before activating it. GetConnectionStatus classifies the database connection as Online,
 * Offline or Local.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALDALOR.BRIX.Workflow.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Workflow;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Security;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.BL;
using System.Xml;
using GALDALOR.NMCP.Common.Logger;
using static GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.NMCP.WorkflowManager.Win
{

    public static class Workflow
    {
        /// <summary>
        /// Online starts at 1, so Offline is 2 and Local is 3; a default value of 0 matches none of
        /// the members.
        /// </summary>
        public enum ConnectionTypeEnum
        {
            Online = 1,
            Offline,
            Local
        }

        /// <summary>
        /// This method can be called this way:
        /// 
        /// if (!ctrl.ActivateByCollaboration()) 
        /// {
        ///    ? old way of doing things ? 
        /// }
        /// 
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public static bool ToolIsLaunchedFromBrixWorkflow(SimpleToolBase ctrl)
        {            
            // True only when the desktop controller is a workflow client and has a current
            // activity carrying project info; if any link in that chain is missing, the result is
            // false.
            if (CurrentProject(ctrl) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so outside CaldeLio cal.Status is never read; for
        /// CaldeLio users cal must not be null.
        /// </summary>
        public static bool IsCalculationNonDraftStatus(ICalculation cal)
        {
            // Non-draft status only matters for CaldeLio users; for anyone else this is always false.
            return BL.Utility.IsCaldeLioUser && cal.Status != CalculationStatus.Draft;
        }



        /// <summary>
        /// Returns null instead of throwing when the desktop controller does not implement
        /// IWorkflowClient.
        /// </summary>
        private static CActivity CurrentActivity(ISimpleTool ctrl)
        {
            IWorkflowClient facade = ctrl.DesktopController as IWorkflowClient;
            if (facade != null)
            {
                return facade.GetCurrentActivity();
            }
            return null;
        }


        /// <summary>
        /// Linear scan of the activity table with an exact, case-sensitive name match; the first
        /// matching row wins, and null means that no row has the name.
        /// </summary>
        private static CActivity FindActivityByName(DSWorkflow ds, string name)
        {
            CActivity activity = null;

            foreach (CActivity row in ds.CActivityTable.Rows)
            {
                if (row.mName == name)
                {
                    activity = row;
                    break;
                }
            }

            return activity;
        }
                
        /// <summary>
        /// Makes sure the process under the root activity contains an activity named "Active
        /// Calculations". If none exists, one is created under the parent of the current activity,
        /// hosted by CalculationContainerTool, carrying the Windows user's employee name and
        /// signature and due one day from now. It is added through WorkflowBF, after which the
        /// current item is deactivated and the controller refreshed. Nothing happens when the
        /// controller is not an ExecutionDesktopController or the activity already exists. Any
        /// exception is shown to the user instead of propagating.
        /// </summary>
        public static void CreateActivatedToolsActivity(SimpleToolBase ctrl)
        {
            ExecutionDesktopController desktopController = ctrl.DesktopController as ExecutionDesktopController;

            try
            {
                if (desktopController != null)
                {
                    
                    DSWorkflow ds = desktopController.GetProcess(desktopController.RootActivity.C_OID, true);

                    // The lookup by name is what keeps repeated calls from adding a second "Active
                    // Calculations" activity to the same process.
                    CActivity collabActivity = FindActivityByName(ds, "Active Calculations");

                    if (collabActivity == null)
                    {
                        // CurrentActivity yields null when the controller is not an
                        // IWorkflowClient, and that null is passed on to GetParent as it is.
                        CActivity parent = ActivityDSF.GetParent(CurrentActivity(ctrl));
                        // The employee is looked up by Windows user name; its FullName and
                        // Signature are passed into ActivityDSF.Create.
                        IEmployee emp = ServiceContainer.Current.GetObject<IEmployee>(new object [] { System.Environment.UserName });

                        collabActivity = ActivityDSF.Create(ds, "New Activity", "Active Calculations", "", "Tools,MachineryIcons", false, true, false,
                            "GALDALOR.NMCP.WorkflowManager.Win.CalculationContainerTool,GALDALOR.NMCP.WorkflowManager.Win", "", "", emp.FullName, emp.Signature,
                            System.DateTime.Now.AddDays(1), parent, null);

                        DSWorkflow completeDS;

                        WorkflowBF bf = new WorkflowBF(ctrl.DesktopController.UserInfo);
                        bf.AddActivity(ds, collabActivity.C_OID, out completeDS);

                        // Runs only after AddActivity returns; if any earlier step throws, the
                        // catch reports the error and the controller is neither deactivated nor
                        // refreshed.
                        desktopController.DeactivateCurrentItem();
                        desktopController.Refresh();
                    }
                }
            }
            catch(Exception ex)
            {
                ErrorHandler.ShowErrorMessageToUser(typeof(Workflow), "Unable to load or activate calculation tool.", true, ex);
            }
        }

        public static void ActivateCalculationActivity(string clrType, ICalculation calc)
        {
            try
            {
                // The direct cast throws if the tag is of another type; that lands in the catch,
                // and the calculation is then neither added nor activated. A null tag or a null
                // list just skips the add.
                CalculationTag tag = (CalculationTag)ExplorerService.GetCalculationTag();
                List<object> list = tag != null ? tag.CalculationList : null;
                if (list != null)
                {
                    list.Add(calc);
                }
                // Activation is by the calculation's OID as a string; errors are shown to the user
                // rather than thrown.
                ExplorerService.ActivateCalculation(calc.OID.ToString());
            }
            catch (Exception ex)
            {
                ErrorHandler.ShowErrorMessageToUser(typeof(Workflow), "Unable to load or activate calculation tool.", true, ex);
            }
        }

        /// <summary>
        /// Async alternative to ActivateCalculationActivity
        /// </summary>
        /// <param name="clrType"></param>
        /// <param name="calc"></param>
        public static async Task ActivateCalculationActivityAsync(string clrType, ICalculation calc)
        {
            // Same steps as the synchronous overload, but the returned task completes only after
            // ActivateCalculationAsync finishes, and exceptions from the awaited task also reach
            // the catch below.
            try
            {
                CalculationTag tag = (CalculationTag)ExplorerService.GetCalculationTag();
                List<object> list = tag != null ? tag.CalculationList : null;
                if (list != null)
                {
                    list.Add(calc);
                }

                //--Now as the torpedoed activation is async the method 
                //--above might not have had time to set ActivatedCalculation 
                //--and we have to wait until its done until continue to activate
                await ExplorerService.ActivateCalculationAsync(calc.OID.ToString());
            }
            catch (Exception ex)
            {
                ErrorHandler.ShowErrorMessageToUser(typeof(Workflow), "Unable to load or activate calculation tool.", true, ex);
            }
        }

        /// <summary>
        /// Unlike the ICalculation overload, there is no OID to pass, so the XML element is
        /// appended to the tag list and ActivateCalculation receives null.
        /// </summary>
        public static void ActivateCalculationActivity(string clrType, XmlElement xmlcalc)
        {
            try
            {
                CalculationTag tag = (CalculationTag)ExplorerService.GetCalculationTag();
                List<object> list = tag != null ? tag.CalculationList : null;
                if (list != null)
                {
                    list.Add(xmlcalc);
                }
                ExplorerService.ActivateCalculation(null);
            }
            catch (Exception ex)
            {
                ErrorHandler.ShowErrorMessageToUser(typeof(Workflow), "Unable to load or activate calculation tool.", true, ex);
            }
        }

        /// <summary>
        /// Follows the controller to its current activity and then to rCProjectInfo. Returns null
        /// when the controller is not an IWorkflowClient or has no current activity. Callers that
        /// dereference the result, such as SetProjectAndScopePointersToBRUM, need a tool launched
        /// from a workflow.
        /// </summary>
        public static CProjectInfo CurrentProject(SimpleToolBase ctrl)
        { 
            IWorkflowClient facade = ctrl.DesktopController as IWorkflowClient;

            if (facade == null)
            {
                return null;
            }

            CActivity currentActivity = facade.GetCurrentActivity();

            if (currentActivity != null)
            {
                return currentActivity.rCProjectInfo;
            }
            return null;
        }

        /// <summary>
        /// Passes the current activity's project info as pi, so the same row is both the one
        /// updated and the source of the kept name, target OID and status.
        /// </summary>
        public static void UpdateProjectPointerToBRUM(SimpleToolBase ctrl, IProject project)
        {
            CProjectInfo pi = CurrentProject(ctrl);
            UpdateProjectPointerToBRUM(ctrl, project, pi);
        }

        /// <summary>
        /// project is read before the controller check, so it must not be null. pi and the current
        /// project are dereferenced only when the controller is an ExecutionDesktopController. The
        /// row written is always the current project's C_OID, not pi's.
        /// </summary>
        public static void UpdateProjectPointerToBRUM(SimpleToolBase ctrl, IProject project, CProjectInfo pi)
        {
            ExecutionDesktopController dc = ctrl.DesktopController as ExecutionDesktopController;
            DSWorkflow ds;
            
            Guid projectId = project.OID;
            CProjectInfo project_ = CurrentProject(ctrl);

            if (dc != null)
            {
                // In the argument order that SetWorkflowProcessStatus fills from named fields,
                // project.Folder goes in as both id and target id, FolderDescription as the target
                // name and the project OID as the external OID. The empty strings blank the order,
                // customer, location, description and both icons.
                dc.UpdateProjectInfo(project_.C_OID, project.Folder, pi.mName, project.FolderDescription, project.Folder,
                                 pi.mTargetOID,
                                 projectId, "", "", "", "", "", pi.mStatus, "", "",
                                 out ds);
            }
        }

        /// <summary>
        /// Checks if another project with the same veritems OID exist in BRUM
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="project"></param>
        /// <returns></returns>
        public static CProjectInfo CheckIfProjectFolderExist(SimpleToolBase ctrl, IProject project)
        {
            CProjectInfo existingBrumProject = null;

            // The current project must not be null, because its mExternalOID and mTemplateName are
            // compared against every match below.
            CProjectInfo brumProject = CurrentProject(ctrl);
               
            var facade = GetClientFacade(ctrl);
            // The search runs over the data set from GetAllProcesses rather than over the current
            // process only, so a match can belong to another workflow.
            DSWorkflow ds = facade.GetAllProcesses();                                    
            // Row filter expression of the form mExternalOID = '<guid>'; a GUID's string form
            // contains no quote, so the expression stays well formed.
            string exprString = "mExternalOID = '" + project.OID.ToString() + "'";
            // Every selected row already has mExternalOID equal to project.OID. The inequality
            // check therefore passes only when the current workflow project points to a different
            // project; if it already points to project.OID, nothing is returned. Of the rows that
            // pass, the first one with the same template name that is not Completed is returned.
            foreach (CProjectInfo pi in ds.CProjectInfoTable.Select(exprString))
            {         
                //-we are only looking for a different brum project...to avoid linking to the same
                if (pi.mExternalOID != brumProject.mExternalOID &&                    
                    pi.mTemplateName == brumProject.mTemplateName)
                {
                    if(pi.mStatus != ExecutionStateEnum.Completed.ToString() ){
                        //-found one active brum project that we could link to
                        existingBrumProject = pi;
                        break;
                    }                    
                }
            }

            return existingBrumProject;
        }

        /// <summary>
        /// Points the current project info at the given project and scope and sets its status to
        /// Started. The scope's JobTitle goes in the name position and the scope OID in the target
        /// OID position. project and scope must not be null, and a current project must exist when
        /// the controller is an ExecutionDesktopController.
        /// </summary>
        public static void SetProjectAndScopePointersToBRUM(SimpleToolBase ctrl, IProject project, IScope scope)
        {
            ExecutionDesktopController dc = ctrl.DesktopController as ExecutionDesktopController;
            CProjectInfo pi = CurrentProject(ctrl);
            DSWorkflow ds;
            Guid projectId = project.OID;
            Guid scopeId = scope.OID;
            string projectFolder = project.Folder;
            string scopePath = scope.JobTitle;
            string statusStart = ExecutionStateEnum.Started.ToString();
            if (dc != null)
            {
                dc.UpdateProjectInfo(pi.C_OID,projectFolder, scopePath, project.FolderDescription, project.Folder, scopeId,
                                 projectId, "", "", "", "", "", statusStart, "", "",
                                 out ds);
            }
        }

        /// <summary>
        /// The responsible employee is resolved and then discarded; project and scope stay null
        /// when the tool has no current project.
        /// </summary>
        public static void GetProjectAndScopePointersToBRUM(SimpleToolBase tool, out IProject project, out IScope scope)
        {
            project = null;
            scope = null;
            IEmployee responsible;
            GetProjectAndScopePointersToBRUM(tool, out project, out scope, out responsible);
        }

        /// <summary>
        /// Also resolves the responsible employee from mResponsibleId. Like the overload it calls,
        /// it leaves the outputs null when there is no current project.
        /// </summary>
        public static void GetProjectAndScopePointersToBRUM(SimpleToolBase tool, out IProject project, out IScope scope, 
            out IEmployee responsible)
        {
            project = null;
            scope = null;
            responsible = null;
            CProjectInfo pi = CurrentProject(tool);
            GetProjectAndScopePointersToBRUM(pi, out project, out scope);
            if (pi != null)
            {
                // The employee is looked up whenever project info exists, even when mExternalOID
                // is empty and project stays null.
                responsible = ServiceContainer.Current.GetObject<IEmployee>(new object[] { pi.mResponsibleId });
            }
        }

        /// <summary>
        /// The project is resolved only from a non-empty mExternalOID, and the scope only inside
        /// that branch from a non-empty mTargetOID, so a scope is never returned without a project.
        /// Example: an empty mExternalOID with mTargetOID set gives null for both.
        /// </summary>
        public static void GetProjectAndScopePointersToBRUM(CProjectInfo pi, out IProject project, out IScope scope)
        {
            project = null;
            scope = null;

            if (pi != null && pi.mExternalOID != Guid.Empty)
            {                
                project = ServiceContainer.Current.GetObject<IProject>(new object [] { pi.mExternalOID });

                if (pi.mTargetOID != Guid.Empty)
                {
                    scope = ServiceContainer.Current.GetObject<IScope>(new object[] { pi.mTargetOID });
                }
            }
        }           

        /// <summary>
        /// Resolves the workflow facade through ClientCommon from the tool's desktop controller,
        /// starting from a null reference and asking for ReadWrite offline mode.
        /// CheckIfProjectFolderExist and both Set methods read and update through the facade it
        /// returns.
        /// </summary>
        private static IWorkflow GetClientFacade(ISimpleTool ctrl)
        {
            IWorkflow desktopController = null;

            desktopController = ClientCommon.ResolveClientFacade(ref desktopController,
                                                                 ctrl.DesktopController,
                                                                 true, OfflineModeEnum.ReadWrite);

            return desktopController;
        }

        /// <summary>
        /// Delegates to WorkflowBF for the desktop controller's user. message carries whatever text
        /// DeleteProcess returns, and exceptions are not caught here, unlike in the Set methods.
        /// </summary>
        public static bool DeleteWorkflowProcess(SimpleToolBase ctrl, Guid rootActivityOid, out string message )
        {
            message = "";
            bool result = false;
            
            result = new WorkflowBF(ctrl.DesktopController.UserInfo).DeleteProcess(rootActivityOid, out message);

            return result;
        }

        /// <summary>
        /// Changes the status of the process's single project info row and stamps its dates.
        /// Returns true only when the row was found and all updates ran; an error is shown to the
        /// user and gives false.
        /// </summary>
        public static bool SetWorkflowProcessStatus(SimpleToolBase ctrl, Guid rootActivityOid, string status)
        {
            bool result = false;

            try
            {                
                IWorkflow desktopController = GetClientFacade(ctrl);                

                // Passes false as the second argument, where CreateActivatedToolsActivity passes
                // true.
                DSWorkflow dsLocal = desktopController.GetProcess(rootActivityOid,  false);

                // Exactly one project info row is required; with zero rows, or two or more,
                // nothing is written and false is returned.
                if (dsLocal.CProjectInfoTable.Count == 1)
                {
                    CProjectInfo currentProject = dsLocal.CProjectInfoTable[0];

                    DSWorkflow dswf;

                    // The status is compared to the enum name as a string, "Completed". Any other
                    // text, including a misspelled one, takes the start-date branch.
                    if (status == ExecutionStateEnum.Completed.ToString())
                    {
                        desktopController.UpdateProjectInfoCompletionDate(currentProject.C_OID, DateTime.Now, out dswf);
                    }
                    else
                    {
                        // A non-completed status sets the start date to now and resets the
                        // completion date to DateTime.MinValue.
                        desktopController.UpdateProjectInfoStartDate(currentProject.C_OID, DateTime.Now, out dswf);
                        desktopController.UpdateProjectInfoCompletionDate(currentProject.C_OID, DateTime.MinValue, out dswf);
                    }

                    // Every field except status is written back from the row just read, so only
                    // the status changes in this update.
                    desktopController.UpdateProjectInfo(currentProject.C_OID,
                                                        currentProject.mId,
                                                        currentProject.mName,
                                                        currentProject.mTargetName,
                                                        currentProject.mTargetId,
                                                        currentProject.mTargetOID,
                                                        currentProject.mExternalOID,
                                                        currentProject.mOrderId,
                                                        currentProject.mCustomerName,
                                                        currentProject.mCustomerId,
                                                        currentProject.mLocation,
                                                        currentProject.mDescription,
                                                        status,
                                                        currentProject.mIcon,
                                                        currentProject.mOfflineIcon,
                                                        out dswf);

                    result = true;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ShowErrorMessageToUser(typeof(Workflow), "Unable to set status on workflow process.", true, ex);
            }
            return result;
        }                       

        /// <summary>
        /// Same read-and-rewrite pattern as SetWorkflowProcessStatus, but only the name changes,
        /// the write goes through WorkflowBF instead of the facade, and no dates are touched.
        /// Returns false when the process does not have exactly one project info row or when an
        /// error was shown.
        /// </summary>
        public static bool SetWorkflowProcessJobName(SimpleToolBase ctrl, Guid rootActivityOid, string jobName)
        {
            bool result = false;

            try
            {                
                IWorkflow desktopController = GetClientFacade(ctrl);
                DSWorkflow dsLocal = desktopController.GetProcess(rootActivityOid, false);

                if (dsLocal.CProjectInfoTable.Count == 1)
                {
                    CProjectInfo currentProject = dsLocal.CProjectInfoTable[0];
                   
                    DSWorkflow dswf;

                    WorkflowBF bf = new WorkflowBF(ctrl.DesktopController.UserInfo);

                    // Only the third argument, the name, takes the new jobName; status and icons
                    // are copied back unchanged.
                    bf.UpdateProjectInfo(currentProject.C_OID,
                                         currentProject.mId,
                                         jobName,
                                         currentProject.mTargetName,
                                         currentProject.mTargetId,
                                         currentProject.mTargetOID,
                                         currentProject.mExternalOID,
                                         currentProject.mOrderId,
                                         currentProject.mCustomerName,
                                         currentProject.mCustomerId,
                                         currentProject.mLocation,
                                         currentProject.mDescription,
                                         currentProject.mStatus,
                                         currentProject.mIcon,
                                         currentProject.mOfflineIcon, out dswf);

                    result = true;

                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ShowErrorMessageToUser(typeof(Workflow), "Unable to set job name on workflow process.", true, ex);
            }
            return result;
        }

        /// <summary>
        /// Decides by connection mode. NoConnection gives Offline. EntityFramework gives Local when
        /// the configured server name contains this machine's name, Online when the host resolves
        /// and a connection succeeds, and Offline otherwise. Any other mode checks a Sqlite
        /// database and gives Local or Offline.
        /// </summary>
        public static ConnectionTypeEnum GetConnectionStatus()
        {
            if (BL.ObjectContainer.CurrentMode == BL.ConnectionMode.NoConnection)
            {
                return ConnectionTypeEnum.Offline;
            }

            if (BL.ObjectContainer.CurrentMode == BL.ConnectionMode.EntityFramework)
            {
                // The stored EF string is wrapped in ConnectionStringCryptor with AES, and the
                // ServerName below is parsed from the string the cryptor yields.
                ConnectionString conn = new ConnectionString(new ConnectionStringCryptor(ConfigurationHelper.
                                            GetEFConnectionString(false), GALDALOR.NMCP.Common.Core.Security.CryptorEnum.AES).ConnectionString);
                // A substring test on the upper-cased server name; for example, machine PC01 with
                // server PC01\SQLEXPRESS gives Local without any network check.
                if (conn.ServerName.ToUpper().Contains(System.Environment.MachineName))
                {
                    return ConnectionTypeEnum.Local;
                }

                try
                {
                    // A resolvable host is still Offline unless CanConnectToServer succeeds too;
                    // an exception from either check also gives Offline.
                    if (IsServerAlive(conn.ServerName.ToUpper()))
                    {
                        if (BL.Utility.CanConnectToServer(conn))
                        {
                            return ConnectionTypeEnum.Online;
                        }
                        return ConnectionTypeEnum.Offline;
                    }
                    else
                    {
                        return ConnectionTypeEnum.Offline;
                    }
                }
                catch (Exception ex)
                {
                    return ConnectionTypeEnum.Offline;
                }
            }
            else
            {
                // A blank SqliteConnectionString, or one from which GetSqliteDatabaseFile yields
                // no file, falls back to the default database, and that default is written into
                // the machinery config through SaveConfigurationChanges.
                string dbFile = GALDALOR.NMCP.Common.Core.ConfigurationHelper.GetAppSettingFromMachineryConfig<string>("SqliteConnectionString", string.Empty);
                if (string.IsNullOrWhiteSpace(dbFile) || string.IsNullOrEmpty(GALDALOR.NMCP.WorkflowManager.Sqlite.Utility.GetSqliteDatabaseFile(dbFile)))
                {
                    //--Fallback to default local Sqlite database
                    dbFile = BL.Properties.Settings.Default.DefaultSqliteDbConnection;
                    WorkflowCommon.SaveConfigurationChanges(dbFile);
                }

                // This branch returns only Local or Offline; Online is reported only in
                // EntityFramework mode.
                bool canConnect = BL.Utility.CanConnectToServer(dbFile);

                if (canConnect)
                    return ConnectionTypeEnum.Local;
                else
                    return ConnectionTypeEnum.Offline;
            }
        }

        /// <summary>
        /// Checks if a server is alive. strSrv is the server name and instance (if any).
        /// Example 1: MyServer\MyInstance
        /// Example 2: MyServer,1444
        /// Example 3: 172.16.101.250\MyInstance
        /// Example 4: 10.1.15.15,1444
        /// </summary>
        /// <param name="strSrv"></param>
        /// <returns>True if server seems to be alive, false if not.</returns>
        private static bool IsServerAlive(string strSrv)
        {
            // Anything after the last backslash, the instance name, is dropped, e.g. "SRV\INST"
            // becomes "SRV". A ",port" suffix is dropped as well, e.g. "SRV,1444" becomes "SRV".
            int strPos = strSrv.LastIndexOf('\\');
            if (strPos == -1)
            {
                strPos = strSrv.Length;
            }
            int commaPos = strSrv.IndexOf(',');
            // The comma cuts only when it comes before the last backslash. In "SRV\INST,1444" the
            // comma lies after the backslash, so the cut stays there and gives "SRV".
            if (commaPos != -1 && commaPos < strPos)
            {
                strPos = commaPos;
            }

            // Try catch in case strSrv is an IP address instead of a server name
            try
            {
                string server = strSrv.Substring(0, strPos);
                // "(LOCAL)" matches only in upper case; GetConnectionStatus upper-cases the name
                // before calling, and this name counts as alive without a DNS lookup.
                if (server == "(LOCAL)")
                {
                    return true;
                }

                // Only the success of the lookup matters. The entry is discarded, and any failure,
                // such as an unknown host, returns false.
                System.Net.IPHostEntry serverList = System.Net.Dns.GetHostEntry(server);
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
