/*
 * Start-up and configuration helpers for the workflow manager. Validate runs the start-up checks
 * in order: the multi-user licence, with a dialog offering the licence manager, a local Sqlite
 * database or exit; database existence; auto-recovery settings and leftover recovery files; and
 * finally an employee for the Windows user when no logon user exists. ValidateInternal sets
 * OfflineService.IsOffline from Workflow.GetConnectionStatus, and IsConnectedToDatabase shows an
 * error while that flag is set. The smaller helpers pick tree icons, build function node text and
 * write the Sqlite connection string into the machinery config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Workflow.Win;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Security;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Win.View;
using GALDALOR.NMCP.WorkflowManager.Win.ViewModel;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.NMCP.WorkflowManager.Sqlite;


namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public static class WorkflowCommon
    {

        /// <summary>
        /// Nauticus calculations get a key built from the upper-cased ProgID, so a ProgID of
        /// "abc.Tool" gives "__ABC.TOOL__". Every other tool type shares "__CALCULATION__". The
        /// tree's image list must contain these keys for an icon to appear.
        /// </summary>
        public static void FixCalculationTreeIcon(TreeNode node, ICalculation calc)
        {
            if (calc.ToolType == ToolType.Nauticus)
            {
                string name = calc.ProgID;
                name = name.ToUpper();
                node.ImageKey = node.SelectedImageKey = "__" + name + "__";
            }
            else
            {
                node.ImageKey = node.SelectedImageKey = "__CALCULATION__";
            }
        }
        
        /// <summary>
        /// Example: "2.8 Propulsion machinery alarms and safeties and monitoring"
        /// </summary>
        /// <param name="func"></param>
        /// <param name="shortname"></param>
        /// <returns></returns>
        public static string GetFunctionNodeText(IMachineryFunction func, bool shortname)
        {
            // With shortname true, ShortName "2.8" and DisplayName "Propulsion machinery…", the
            // result is "2.8 Propulsion machinery…". With shortname false or an empty ShortName,
            // only DisplayName is returned.
            return
                (shortname && func.ShortName != "" ? func.ShortName + " " : "") + func.DisplayName;
        }
        
        /// <summary>
        /// Validate calls this when no logon user exists; it only forwards to CreateNewLogonUser.
        /// </summary>
        public static void CreateLogonUser()
        {
            CreateNewLogonUser();
        }
                        
        /// <summary>
        /// Builds the employee for the Windows user name and saves it. Who gets admin rights
        /// depends on whether this is a CaldeLio user.
        /// </summary>
        public static void CreateNewLogonUser()
        {
            // empCount is read before SaveEmployee below, so the user being created is not
            // included in it.
            int empCount = GALDALOR.NMCP.WorkflowManager.BL.Utility.GetEmployeeNumbers();
            IEmployee emp = ServiceContainer.Current.GetObject<IEmployee>(new object[] { System.Environment.UserName });
            // Outside CaldeLio every logon user becomes both org and tool admin, and the Windows user
            // name stands in as the last name.
            if (PrivanixFunctions.IsCaldeLioUser == false)
            {
                emp.IsOrgAdmin = true;
                emp.IsToolAdmin = true;
                emp.LastName = System.Environment.UserName;
            }
            else
            {
                // Under CaldeLio only the first employee registered (count zero) gets admin rights.
                emp.IsOrgAdmin = empCount == 0;
                emp.IsToolAdmin = empCount == 0;
            }
            // The finally saves the employee even when the CaldeLio name lookup throws, and that
            // exception still propagates after the save. When no CaldeLio record matches, the
            // names stay as the lookup by user name left them.
            try
            {
                if (PrivanixFunctions.IsCaldeLioUser)
                {
                    DNVemployee melvenixEmp = PrivanixFunctions.GetEmployeeBySignature(emp.Signature);
                    if (melvenixEmp != null)
                    {
                        emp.FirstName = melvenixEmp.FirstName;
                        emp.LastName = melvenixEmp.LastName;
                    }
                }
            }
            finally
            {
                emp.SaveEmployee();
            }
        }

        public static void Validate()
        {
            IList<string> connectionInfos = new List<string>();
            // First check for multi-user licence
            if (!Licence.CheckWorkflowMultiuserLicence(out connectionInfos))
            {
                var multiUserLicenceView = new MultiUserLicenceView {DataContext = new MultiUserLicenceViewModel(connectionInfos)};
                // A dialog that is cancelled or closed exits the process with code 1. OK with
                // option 0 starts the licence manager; any other option switches to the local
                // Sqlite database.
                if (multiUserLicenceView.ShowDialog()  == true)
                {
                    if (multiUserLicenceView.SelectedOption == 0)
                    {
                        NorvevoLMDaemon.StartLicenceManager(true, null);
                    }
                    else
                    {
                        //--Use local Sqlite database
                        string dbFile = "C:\\MELVENIX\\Machinery\\MachineryData.db";
                        // The data source type is set to Sqlite before the connection string is
                        // written and Restart is called; a failure in any of these is only logged,
                        // and Validate carries on.
                        try
                        {
                            GALDALOR.NMCP.Common.Core.ConfigurationHelper.SetDataSourceType(DataSourceType.Sqlite);
                            GALDALOR.NMCP.Common.Core.ConfigurationHelper.WriteSqliteConnectionString(dbFile);
                            GALDALOR.NMCP.WorkflowManager.BL.Utility.Restart();
                        }
                        catch(Exception ex)
                        {
                            new Logger().Error(typeof(ConfigurationHelper), "Could not connect to local portable database: " + dbFile + ".", ex);
                        }
                    }
                }
                else
                {
                    Environment.Exit(1);
                }
            }

            // Without a database, the rest of start-up is skipped: the auto-recovery settings and
            // check, and logon user creation.
            if (!IsDatabaseExisted())
            {
                return;
            }
            //--Start auto recovery check
            AutoRecovery.Current.Enabled = (bool)BL.Properties.Settings.Default.AutoRecovery;
            AutoRecovery.Current.Folder = BL.Properties.Settings.Default.AutoRecoveryFolder;
            AutoRecovery.Current.Interval = (int)BL.Properties.Settings.Default.AutoRecoveryTime;
            // A false result from CheckRecoveryFiles is reported as a failure in the last session,
            // and the user is pointed to the Settings task for the recovered files.
            if (!AutoRecovery.Current.CheckRecoveryFiles())
            {
                MessageBox.Show("Nauticus Machinery experienced a power or application failure in the last session.\r\n" +
                                "The auto-recover model files can be found in the Settings-task", 
                    "Auto recovery", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            try
            {
                // Any error while creating the logon user is caught here, so start-up still
                // completes.
                if (BL.Utility.LogonUser == null)
                {
                    CreateLogonUser();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Sets the shared OfflineService.IsOffline flag that IsConnectedToDatabase reads, and
        /// shows an error when the status is Offline. If the status check throws, the flag keeps
        /// its old value and the exception's message is shown instead.
        /// </summary>
        public static void ValidateInternal()
        {
            try
            {
                OfflineService.IsOffline = Workflow.GetConnectionStatus() == Workflow.ConnectionTypeEnum.Offline;
                if (OfflineService.IsOffline)
                {
                    MessageBox.Show("Database does not exist or is inaccessible. \r\n\r\nPlease check your 'Settings -> Database connection' and try again,\r\nor contact your system administrator if the problem persists.",
                                    "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (System.InvalidOperationException ex)
            {
                MessageBox.Show(ex.Message+Environment.NewLine + "Please check your database settings.",
                                "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + "Please check your database settings.",
                                "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }        

        public static bool IsDatabaseExisted()
        {
            return BL.Utility.IsDatabaseExisted(BL.ObjectContainer.CurrentMode);
        }

        public static void EncryptEFConnectionString()
        {
            ConfigurationHelper.WriteEFConnectionString(ConfigurationHelper.GetEFConnectionString(false), false);
        }

        public static bool AreEFConnectionStringEncrypted
        {
            get
            {
                // Checks whether the stored EF string is in AES-encrypted form.
                ConnectionStringCryptor cr = new ConnectionStringCryptor(ConfigurationHelper.GetEFConnectionString(false), GALDALOR.NMCP.Common.Core.Security.CryptorEnum.AES);
                return cr.IsEncrypted;
            }
        }

        /// <summary>
        /// Called by each activatedBRUM-tool to determine if database connection to not is possible.
        /// Show error-message if connection not valid.
        /// </summary>
        /// <returns></returns>
        public static bool IsConnectedToDatabase
        {
            get
            {
                // Either NoConnection mode or the offline flag gives false, and every false read
                // also shows the error box, so each read of this property can prompt the user.
                if (BL.ObjectContainer.CurrentMode == ConnectionMode.NoConnection || OfflineService.IsOffline)
                {
                    MessageBox.Show("Database does not exist or is inaccessible. \r\n\r\nPlease check your 'Settings -> Database connection' and try again,\r\nor contact your system administrator if the problem persists.",
                                    "Nauticus Machinery", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
        }    
                        
        /// <summary>
        /// Loads the machinery config found from the executable's directory, finds or creates the
        /// appSettings "add" element with key SqliteConnectionString, sets its value and saves the
        /// file. When the file has no appSettings element, the new element is never attached, so
        /// the value is not saved.
        /// </summary>
        public static void SaveConfigurationChanges(string connectionString)
        {

            string configPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), PathUtility.GetMachineryConfigPath(Application.ExecutablePath));
            XmlDocument doc = new XmlDocument();
            doc.Load(configPath);

            XmlElement appSettingsSelection = doc.SelectSingleNode("//appSettings") as XmlElement;

            XmlElement sqliteSelection = doc.SelectSingleNode(string.Format("//appSettings/add[@key='{0}']", "SqliteConnectionString")) as XmlElement;
            if (sqliteSelection == null)
            {
                sqliteSelection = doc.CreateElement("add");
                if (appSettingsSelection != null)
                {
                    appSettingsSelection.AppendChild(sqliteSelection);
                }
                sqliteSelection.SetAttribute("key", "SqliteConnectionString");
            }
            sqliteSelection.SetAttribute("value", connectionString);
            doc.Save(configPath);
        }
    }
}
