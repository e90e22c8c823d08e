/*
 * Hosts the light project and calculation browser, one part of a partial Windows Forms class. The
 * constructor shows the configuration dialog and checks that the database exists. It then builds
 * the grids, filters and search toolbar, and starts background workers that load the project list,
 * the icon library and a server connection test. When the project list arrives, it fills the
 * project combos and search filters and reselects the project remembered in user settings. The
 * toolbars are enabled only once both load flags are set. In Sqlite mode a shared vacuum handler
 * drives an optimize-database warning, and that warning stays suspended while the project list
 * loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.BRIX.Basis;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using GALDALOR.NMCP.WorkflowManager.Win.Dialogs;
using GALDALOR.NMCP.WorkflowManager.BL;
using Utility = GALDALOR.NMCP.WorkflowManager.BL.Utility;
using ToolType = GALDALOR.NMCP.WorkflowManager.Models.ToolType;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    public partial class ManageCalculationsLight : CalculationManagerBase
    {
        /// <summary>
        /// Label of the first entry in the calculation filter combo, which is paired with
        /// ToolType.AnyTool and selected by default.
        /// </summary>
        private const string DefaultFilter = "All";

        /// <summary>
        /// Warning bar text shown when the vacuum handler reports a warning, and cleared when it
        /// reports no warning or a reset.
        /// </summary>
        private const string OptimizeDatabaseWarningMessage = "Optimize database to increase performance (double click here)";

        /// <summary>
        /// These four sorted dictionaries use the default string comparer, so enumerating any of
        /// them yields its keys in sorted order rather than insertion order.
        /// </summary>
        private readonly SortedDictionary<string, int> _projectCategories = new SortedDictionary<string, int>();

        private readonly SortedDictionary<string, int> _projectNames = new SortedDictionary<string, int>();

        private readonly SortedDictionary<string, int> _responsibles = new SortedDictionary<string, int>();

        private readonly SortedDictionary<string, int> _units = new SortedDictionary<string, int>();
        private ILogger log = new Logger();
        /// <summary>
        /// Assigned from the project list worker's result, and only when that result is non-null,
        /// so it stays null when offline or after a load error.
        /// </summary>
        private ILightProjectsProxy _projects;
        /// <summary>
        /// Set at the end of every project list completion, even after an error. Until then,
        /// SaveRecentProject ignores all save requests.
        /// </summary>
        private bool _isLoadProjectsCompleted = false;
        private bool _isLoadIconsCompleted = false;
        /// <summary>
        /// Set to true at the start of SetRecentProject, before it checks the binding source's data
        /// source.
        /// </summary>
        private bool _isEnableProjectChange = false;
        private BindingList<ILightCalculation> _filteredcalclist = new BindingList<ILightCalculation>();
        private int _showdrawingsdirection = 1; // 1:down, -1:up
        private BindingList<IDrawing> _drawinglist = new BindingList<IDrawing>();
        private BindingList<IAttachment> _attachmentlist = new BindingList<IAttachment>();
        private bool _allowcalculationupdate = true;
        private bool _allowSearch = true;
        private bool _allowdrawingchange = true; // Used to recursively refill the attachment list with the new drawings
        private int _lcsortdirection = 1;
        private int _lcsortcolumn = -1;
        private int _lpsortdirection = 1;
        private int _lpsortcolumn = -1;
        /// <summary>
        /// Created only in the constructor. If the constructor returns early because the database
        /// is missing or the Entity Framework connection fails, this worker and the other two stay
        /// null.
        /// </summary>
        private readonly BackgroundWorker _loadProjectListWorker;

        private readonly BackgroundWorker _loadIconLibWorker;

        private readonly BackgroundWorker _connect2ServerWorker;
        private TreeNode _rootnode; //used to store the root node while the function library is being loaded
        private bool _allownodechange = true; //Used to turn off/on the treeview selectionchanged event
        private bool _suppressRootSelection; //Used to not select the root node while the function library is being loaded
        private bool _permitToDeleteProject = false;
        /// <summary>
        /// Created inside a task-pool task when the version is not updated. The other license
        /// handlers check it for null and disposal before they signal completion.
        /// </summary>
        private frmLicenseCheck flc;
        /// <summary>
        /// Created lazily by whichever license event handler runs first, then shared by all of
        /// them.
        /// </summary>
        private TaskFactory taskfactory;

        /// <summary>
        /// Holds the VacuumHandler singleton once InitiateVacuumHandler has run. This only happens
        /// in Sqlite mode.
        /// </summary>
        private VacuumHandler vacuumhandler;

        // Used to suspend the warning message for varies check
        private bool _VacuumWarningSuspended = false;
        ////Used when customizing menu
        private XmlElement _scopeelm;
        private ILightProject _dragdropProj;
        private ILightCalculation _dragdropCalc;

        /// <summary>
        /// Result of the connection test worker. It stays false if that worker reports an error.
        /// </summary>
        private bool _canConnectToServer;

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton btnCreateProject;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private DrawingHighlight drawingHighlight;
        private ToolStrip toolStrip2;
        private NMCPDataGridView dgvProjects;
        private BindingSource projectsBindingSource;
        private NMCPDataGridView dgvAttaCalcs;
        private ToolStrip toolStrip3;
        private ToolStripLabel toolStripLabel1;
        private ToolStripComboBox cboDrawing;
        private ToolStripButton btnCompleteProject;
        private ToolStripButton btnDeleteProject;
        private ToolStripButton btnDelete;
        private ToolStripButton btnAddDrawing;
        private ToolStripButton btnEditDrawing;
        private ToolStripButton btnDeleteDrawing;
        private ToolStripButton btnOpen;
        private ToolStripButton btnEdit;
        private ToolStripDropDownButton btnAssign;
        private ToolStripMenuItem btnAssignToProject;
        private ToolStripMenuItem btnAssignToCalculation;
        private ToolStripButton btnEditProject;
        private ToolStripButton btnCopyProject;
        private ToolStripButton btnCopyCalculation;
        private ToolStripButton btnHistory;
        private ToolStripButton btnImport;
        private ToolStripButton btnExport;
        private ToolStripComboBox comboShowCalculations;
        private ToolStripButton btnRefresh;
        private ToolStripButton btnCopyDrawing;
        private ToolStripButton btnAdd;
        private ContextMenuStrip menuDragCalculation;
        private ToolStripMenuItem moveCalculationToolStripMenuItem;
        private ToolStripMenuItem copyCalculationToolStripMenuItem;
        private ToolStripLabel showLabel;
        private ToolStripButton projectPrintSplitBtn;
        private ToolStripMenuItem printProjectToWordItem;
        private ToolStripMenuItem printProjectToClipboardItem;
        private ToolStripButton printCalcSplitButton;
        private ToolStripMenuItem printCalctoWordtem;
        private ToolStripMenuItem printCalctoClipboardtem;
        private ToolStripLabel ProjectNameFilterLabel;
        private ToolStripComboBox comboProjectNameFilter;
        private ToolStripLabel responsibleLabel;
        private ToolStripComboBox comboResponsibleFilter;
        private ToolStripLabel unitLabel;
        private ToolStripComboBox comboUnitFilter;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnStartSearch;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private SplitContainer splitContainer3;
        private TreeView tvFunctions;
        private ToolStrip stripFunctions;
        private ToolStripButton btnAddFunction;
        private ToolStripButton btnModifyFunction;
        private ToolStripButton btnDeleteFunction;
        private ToolStripButton toolStripButtonRefresh;
        private ToolStripDropDownButton btnDropDownView;
        private ToolStripMenuItem btnViewProjectList;
        private ToolStripMenuItem btnViewFunctionTree;
        private ToolStripMenuItem btnViewDrawingArea;
        private DataGridViewImageColumn Icon;
        private DataGridViewTextBoxColumn Status;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn Reference;
        private DataGridViewTextBoxColumn Tool;
        private DataGridViewTextBoxColumn ToolVersion;
        private DataGridViewTextBoxColumn ModifiedBy;
        private DataGridViewTextBoxColumn LastModified;
        private SplitContainer splitContainer4;
        private SplitContainer splitContainer5;
        private SplitContainer splitContainer6;
        private ToolStripButton toolIconLibrary;
        private DataGridViewTextBoxColumn folderDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn projectNumberDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn responsibleDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn departmentDataGridViewColumn;
        private DataGridViewTextBoxColumn yardNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn folderDescriptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn yardNumberDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn createdDateDataGridViewColumn;
        private DataGridViewTextBoxColumn isHistoricDataGridViewColumn;
        private ToolStripButton btnEmailToSupport;
        private ToolStripButton btnCopyToLocal;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton btnCopyToServer;
        private ToolStripLabel statusLabel;
        private ToolStripComboBox comboStatusFilter;
        private ToolStripSplitButton toolStripSplitButtonCopy;
        private ToolStripMenuItem toolStripMenuItemDuplicate;
        private ToolStripMenuItem toolStripMenuItemCopyToProject;

        /// <summary>
        /// Platform invoke declaration for the shell32 SHGetFileInfo function. The SHFILEINFO
        /// structure is passed by reference so the call can fill it.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        /// <summary>
        /// Steps run in order. Each early return leaves the control only partly initialized,
        /// without workers or event subscriptions.
        /// </summary>
        public ManageCalculationsLight()
        {
            // Keeps the wait cursor up while the configuration dialog runs, then restores the
            // previous cursor.
            Cursor temp = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            frmConfiguration.ShowDlg();
            Cursor.Current = temp;

            // Returning here skips InitializeComponent, so every designer control on the form
            // stays null.
            if (!Utility.IsDatabaseExisted(ObjectContainer.CurrentMode))
            {
                ExplorerService.SetWarningText("Database does not exist or is inaccessible.");
                return;
            }

            //read Project category and project name from Offline
            InitOfflineProjects();

            // Runs after InitOfflineProjects and before any control is touched below.
            InitializeComponent();
            //sets the default of wether to use short names in missing tags
            GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.ShowShortName = true;
            GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.Save();
            NMCPDataGridView.FormatDataGridView(dgvProjects, false, true, true);
            NMCPDataGridView.FormatDataGridView(dgvAttaCalcs, true, false, true);
            dgvProjects.CellFormatting += dgvProjects_CellFormatting;
            // The Delete key removes the selected calculations. Every key release, Delete
            // included, is also passed on to the grid's copy and paste support.
            dgvAttaCalcs.KeyUp += (sender, e) =>
            {
                if (e.KeyCode == Keys.Delete)
                {
                    DeleteCalculations();
                }

                dgvAttaCalcs.SupportCopyPaste(e);
            };
            drawingHighlight.ImageDrop += drawingHighlight_ImageDrop;
            // The order of the items matters: index 0 is DefaultFilter with AnyTool, and the
            // selection below picks it.
            comboShowCalculations.Items.Add(new CalculationFilter(DefaultFilter, ToolType.AnyTool));
            comboShowCalculations.Items.Add(new CalculationFilter("Nauticus", ToolType.Nauticus));
            comboShowCalculations.Items.Add(new CalculationFilter("Tool Library", ToolType.Library));
            comboShowCalculations.Items.Add(new CalculationFilter("Attachment", ToolType.Attachment));
            comboShowCalculations.SelectedIndex = 0;//Loads {ToolType.Attachment}, {ToolType.Nauticus} and {ToolType.ToolLibrary}

            // Drawings cannot be dropped onto the highlight area while offline.
            drawingHighlight.AllowDrop = !OfflineService.IsOffline;
            UpdateViewUI();
            // The top and bottom panes split the height left below the toolbar. Integer division
            // applies, so a 600 pixel height with a 25 pixel toolbar gives (600 - 25) / 2 = 287.
            splitContainer1.SplitterDistance = (Height - toolStrip1.Height) / 2;
            splitContainer2.SplitterDistance = Width / 2;
            InitializeSearchToolbar();
            // Toolbars stay disabled until LoadProjectListCompleted finds both load flags set.
            SetToolbarStatus(false);
            // In Entity Framework mode a failed test connection returns before the workers are
            // created, so nothing loads in the background.
            if (ObjectContainer.CurrentMode == ConnectionMode.EntityFramework)
            {
                var conStr = ConfigurationHelper.GetEFConnectionString();
                if (!GALDALOR.NMCP.WorkflowManager.EntityFramework.Utility.TryConnect(conStr))
                {
                    ExplorerService.SetWarningText("Cannot connect to database!");
                    return;
                }
            }
            ExplorerService.SetStatusBarText("Loading projects in the background...");
            // Readonly worker fields can only be assigned here in the constructor.
            _loadProjectListWorker = new BackgroundWorker();
            _loadIconLibWorker = new BackgroundWorker();
            RunBackgroundWorkers_LoadProjectsAndCalculations();

            // In Sqlite mode the function tree is forced off, both in the menu and in the saved
            // setting, and the vacuum warning handling is set up.
            if (ObjectContainer.CurrentMode == ConnectionMode.Sqlite)
            {
                //disable function tree in local mode
                btnViewFunctionTree.Enabled = false;
                btnViewFunctionTree.CheckState = CheckState.Unchecked;
                GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.ShowFunctionTree = false;
                UpdateViewFunctionTreeUI();

                InitiateVacuumHandler();
            }

            // Both copy buttons stay disabled until ConnectToServerCompleted records the
            // connection result and updates them.
            btnCopyToLocal.Enabled = false;
            btnCopyToServer.Enabled = false;
            _connect2ServerWorker = new BackgroundWorker();
            _connect2ServerWorker.DoWork += ConnectToServer;
            _connect2ServerWorker.RunWorkerCompleted += ConnectToServerCompleted;
            _connect2ServerWorker.RunWorkerAsync();

            // These subscriptions are made last, so they exist only when no early return happened.
            CalculationActivatedEvent += ManageCalculationsLight_CalculationActivatedEvent;
            LoadComponentsCompletedEvent += ManageCalculationsLight_LoadComponentsCompletedEvent;
            UpgradeVersionNeededEvent += ManageCalculationsLight_UpgradeVersionNeededEvent;
            VersionNotUpdatedEvent += ManageCalculationsLight_VersionNotUpdatedEvent;
        }

        /// <summary>
        /// Can run many times, since RefreshWarningMessage calls it after each project load. The
        /// HasEventHandlers checks keep each vacuum handler from being attached twice. The
        /// VacuumLimit application setting is read with 300 passed alongside the key.
        /// </summary>
        private void InitiateVacuumHandler()
        {
            vacuumhandler ??= VacuumHandler.Singleton;
            if (!vacuumhandler.HasEventHandlers(nameof(vacuumhandler.WarningEvent)))
            {
                vacuumhandler.WarningEvent += Vacuumhandler_Warning;
            }

            if (!vacuumhandler.HasEventHandlers(nameof(vacuumhandler.ResetEvent)))
            {
                vacuumhandler.ResetEvent += Vacuumhandler_Reset;
            }

            vacuumhandler.VacuumLimit = BxContext.GetIntValueFromAppSettings("VacuumLimit", 300);
        }

        /// <summary>
        /// Handlers are attached only when none are present, so calling this again does not double
        /// the DoWork or completion work. RunWorkerAsync throws InvalidOperationException if a
        /// worker is still busy.
        /// </summary>
        private void RunBackgroundWorkers_LoadProjectsAndCalculations()
        {
            if (!_loadProjectListWorker.HasEventHandlers(nameof(_loadProjectListWorker.DoWork)))
            {
                _loadProjectListWorker.DoWork += LoadProjectList;
            }

            if (!_loadProjectListWorker.HasEventHandlers(nameof(_loadProjectListWorker.RunWorkerCompleted)))
            {
                _loadProjectListWorker.RunWorkerCompleted += LoadProjectListCompleted;
            }

            _loadProjectListWorker.RunWorkerAsync();

            if (!_loadIconLibWorker.HasEventHandlers(nameof(_loadIconLibWorker.DoWork)))
            {
                _loadIconLibWorker.DoWork += LoadIconLibrary;
            }

            if (!_loadIconLibWorker.HasEventHandlers(nameof(_loadIconLibWorker.RunWorkerCompleted)))
            {
                _loadIconLibWorker.RunWorkerCompleted += LoadIconLibraryCompeleted;
            }

            _loadIconLibWorker.RunWorkerAsync();
        }

        /// <summary>
        /// A true flag shows the optimize-database text in the warning bar, and false clears it.
        /// </summary>
        private void Vacuumhandler_Warning(bool warn)
        {
            if (!warn)
            {
                RemoveWarningMessage();
            }
            else
            {
                SetupVacuumWarningMessage();
            }
        }

        private void Vacuumhandler_Reset()
        {
            RemoveWarningMessage();
        }

        /// <summary>
        /// Shows the license check dialog modally on a task-pool thread, through the lazily created
        /// factory. The dialog's message loop then runs on that thread, not on the UI thread.
        /// </summary>
        private void ManageCalculationsLight_VersionNotUpdatedEvent()
        {
            taskfactory ??= new TaskFactory();

            taskfactory.StartNew(() =>
            {
                flc = new frmLicenseCheck();
                flc.ShowDialog();
            });
        }

        /// <summary>
        /// Marks the license check as completed through the static flag, but only while a dialog
        /// exists and has not been disposed.
        /// </summary>
        private void ManageCalculationsLight_UpgradeVersionNeededEvent()
        {
            taskfactory ??= new TaskFactory();

            taskfactory.StartNew(() =>
            {
                if (flc != null && !flc.IsDisposed)
                {
                    frmLicenseCheck.CheckCompleted = true;
                }
            });
        }

        /// <summary>
        /// Same completion signal as the upgrade handler, raised when component loading finishes.
        /// </summary>
        private void ManageCalculationsLight_LoadComponentsCompletedEvent()
        {
            taskfactory ??= new TaskFactory();

            taskfactory.StartNew(() =>
            {
                if (flc != null && !flc.IsDisposed)
                {
                    frmLicenseCheck.CheckCompleted = true;
                }
            });
        }

        /// <summary>
        /// Wraps the activated calculation as a light calculation and gives it the scope of the
        /// currently bound project. It is added only if no activated entry has the same Calculation
        /// OID. Any exception, including a null project when nothing is selected, ends in the same
        /// message box.
        /// </summary>
        private void ManageCalculationsLight_CalculationActivatedEvent(ICalculation calc)
        {
            try
            {
                var cal = ServiceContainer.Current.GetObject<ILightCalculation>(new object[] { calc });
                var proj = (projectsBindingSource.Current as ILightProjectProxy)?.RealLightProject;
                cal.Scope = proj.Scope;
                if (!ActivatedLightCalculations.Any(a => a.Calculation.OID == cal.Calculation.OID))
                    ActivatedLightCalculations.Add(cal);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Cannot activate this calculation.");
            }
        }

        /// <summary>
        /// Runs on the worker thread. In Entity Framework mode the configured connection string
        /// goes through the AES cryptor, and the resulting string is tested. In every other mode
        /// the result is simply true.
        /// </summary>
        private void ConnectToServer(object sender, DoWorkEventArgs e)
        {
            if (ObjectContainer.CurrentMode == ConnectionMode.EntityFramework)
            {
                var connectionstring = new GALDALOR.NMCP.Common.Core.Security.ConnectionStringCryptor(ConfigurationHelper.GetEFConnectionString(), GALDALOR.NMCP.Common.Core.Security.CryptorEnum.AES).ConnectionString;
                e.Result = Utility.CanConnectToServer(connectionstring);
            }
            else
            {
                e.Result = true;
            }
        }

        /// <summary>
        /// On an error the message is shown and the method returns. _canConnectToServer then stays
        /// false and the copy buttons keep their disabled state.
        /// </summary>
        private void ConnectToServerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                System.Windows.Forms.MessageBox.Show(e.Error.Message);
                return;
            }

            // Unboxing the result is safe here because ConnectToServer sets a bool on every path.
            _canConnectToServer = (bool)e.Result;
            
            UpdateCopyButtonUIStatus();
        }

        /// <summary>
        /// The search button is hidden on a local server. Changing the selection in any of the four
        /// filter combos runs the search-button handler, and Enter in any of them calls Search
        /// directly.
        /// </summary>
        private void InitializeSearchToolbar()
        {
            btnStartSearch.Visible = !OfflineService.IsLocalServer;
            comboProjectNameFilter.SelectedIndexChanged += btnStartSearch_Click;
            comboResponsibleFilter.SelectedIndexChanged += btnStartSearch_Click;
            comboUnitFilter.SelectedIndexChanged += btnStartSearch_Click;
            comboStatusFilter.SelectedIndexChanged += btnStartSearch_Click;
            comboProjectNameFilter.KeyUp += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    Search();
                }
            };
            comboResponsibleFilter.KeyUp += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    Search();
                }
            };
            comboUnitFilter.KeyUp += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    Search();
                }
            };
            comboStatusFilter.KeyUp += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    Search();
                }
            };
        }

        /// <summary>
        /// Runs on the worker thread. Vacuum warnings are suspended until the completion handler
        /// resumes them. When offline the result is null, so no projects are bound.
        /// </summary>
        private void LoadProjectList(object sender, DoWorkEventArgs e)
        {
            Stopwatch watch = Stopwatch.StartNew();
            _VacuumWarningSuspended = true;
            if (!OfflineService.IsOffline)
            {
                e.Result = Utility.FindAllProjectsProxy();
            }
            else
            {
                e.Result = null;
            }
            watch.Stop();
        }

        private void LoadProjectListCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On a worker error the message is shown and the result is not read, but the toolbars
            // and the vacuum warning are still handled below.
            if (e.Error != null)
            {
                System.Windows.Forms.MessageBox.Show(e.Error.Message);
            }
            else if (e.Result != null)
            {
                // The steps after the cast depend on their order: the projects are bound online
                // first, then the combos and search filters are filled, and only then is the
                // remembered project reselected.
                _projects = (ILightProjectsProxy)e.Result;
                
                SetupAllOnLine();
                FillProjectCombos();
                SetSearchFilters();
                SetRecentProject();
                
            }

            // Whichever load finishes last sees both flags set here. The icon flag is not set in
            // this method.
            _isLoadProjectsCompleted = true;
            if (_isLoadIconsCompleted && _isLoadProjectsCompleted)
            {
                SetToolbarStatus(true);
            }

            // The suspension is lifted before the refresh, because RefreshWarningMessage returns
            // at once while it is set.
            _VacuumWarningSuspended = false;
            RefreshWarningMessage();
        }

        /// <summary>
        /// Does nothing while a project load is in progress or in Entity Framework mode. Otherwise
        /// it makes sure the vacuum handlers are attached.
        /// </summary>
        private void RefreshWarningMessage()
        {
            if (_VacuumWarningSuspended)
            {
                return;
            }

            if (ObjectContainer.CurrentMode == ConnectionMode.EntityFramework)
            {
                return;
            }
            //Set up another vacuum handler here
            InitiateVacuumHandler();
        }

        private void RemoveWarningMessage()
        {
            ExplorerService.SetWarningText(string.Empty);
        }

        private void SetupVacuumWarningMessage()
        {
            ExplorerService.SetWarningText(OptimizeDatabaseWarningMessage);
        }

        /// <summary>
        /// Restores the remembered project. A saved index of -1 or an empty OID selects row 0.
        /// Otherwise the saved index is used if that row still has the saved OID. For example,
        /// index 3 holding OID X selects 3; if row 3 now holds another project, X is searched for,
        /// and if it is not found, row 0 is used.
        /// </summary>
        private void SetRecentProject()
        {
            _isEnableProjectChange = true;
            if (!(projectsBindingSource.DataSource is ILightProjectsProxy projects))
            {
                return;
            }

            if (GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectIndex == -1 ||
                string.IsNullOrEmpty(GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectOid))
            {
                SetProjectsBindingSourcePosition(0);
            }
            else
            {
                int index = GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectIndex;
                // A stored value that is not a valid GUID makes the Guid constructor throw, and
                // nothing here catches it.
                Guid recentProjectOid = new Guid(GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectOid);
                if (index >= 0 && index < projects.Count &&
                    projects[index].LightProjectID.Equals(recentProjectOid))
                {
                    SetProjectsBindingSourcePosition(index);
                }
                else
                {
                    int i = projects.FindIndex(p => p.LightProjectID.Equals(recentProjectOid));
                    if (i != -1)
                    {
                        SetProjectsBindingSourcePosition(i);
                    }
                    else
                    {
                        SetProjectsBindingSourcePosition(0);
                    }
                }
            }
        }

        /// <summary>
        /// BindingSource raises CurrentChanged only when the position actually changes. When the
        /// position is unchanged, the handler is called directly with null arguments so the
        /// dependent lists still refresh.
        /// </summary>
        private void SetProjectsBindingSourcePosition(int position)
        {
            if (projectsBindingSource.Position != position)
            {
                projectsBindingSource.Position = position;
            }
            else
            {
                projectsBindingSource_CurrentChanged(null, null);
            }
        }

        /// <summary>
        /// Selects the project row first. The calculation is then selected by name only when a name
        /// is given.
        /// </summary>
        private void SetProjectsBindingSourcePosition(int position, string calcName)
        {
            SetProjectsBindingSourcePosition(position);
            if (!string.IsNullOrEmpty(calcName))
            {
                ChangeCalculationSelection(calcName);
            }
        }

        /// <summary>
        /// Ignores calls made before the first project load finishes. Settings are saved only when
        /// the index or the OID differs from the stored pair, so repeated selection of the same row
        /// does not rewrite the settings file.
        /// </summary>
        private void SaveRecentProject(Guid lightProjectID, int index)
        {
            if (!_isLoadProjectsCompleted)
            {
                return;
            }

            if (index == GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectIndex
                && GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectOid == lightProjectID.ToString())
            {
                return;
            }

            GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectIndex = index;
            GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.RecentProjectOid = lightProjectID.ToString();
            GALDALOR.NMCP.WorkflowManager.BL.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Enables or disables all four tool strips together.
        /// </summary>
        private void SetToolbarStatus(bool enabled)
        {
            toolStrip1.Enabled = enabled;
            toolStrip2.Enabled = enabled;
            toolStrip3.Enabled = enabled;
            stripFunctions.Enabled = enabled;
        }

        /// <summary>
        /// Runs on the worker thread and hands the icon collection to the completion handler
        /// through the result.
        /// </summary>
        private void LoadIconLibrary(object sender, DoWorkEventArgs e)
        {
            Stopwatch watch = Stopwatch.StartNew();
            e.Result = StaticIconMember.Iconlib.Icons;
            watch.Stop();
        }
    }
}
