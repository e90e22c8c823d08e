/*
 * A tabbed user control that shows one workflow process. A header info panel sits above tabs for
 * general details, overall status, roles, history and related jobs. EnterTool loads the process
 * through the base tool, passes the root activity's id to the related-jobs and audit-log children
 * through their tool contexts, hides optional tabs according to settings, and selects the first
 * tab. The history, related-jobs and status tabs load their data only when they are selected. One
 * optional shortcut reassigns job responsibility, and its enabled state is recomputed after entry
 * and after every child RefreshData.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow.Win.PM {
	public class ProcessOverviewTool : CtrlToolBase{
		/// <summary>
		/// Context or app-setting key read in EnterTool, defaulting to true; false removes the
		/// Roles tab.
		/// </summary>
		public const string ShowProcessRoles = "ShowProcessRoles";
		public const string ShowProcessRelatedJobs = "ShowProcessRelatedJobs";
		private NavigationItem[] _navigationItems;
		private NavigationItem _shortcutReassignProcess;
		private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
		private System.ComponentModel.IContainer components;
		private GeneralInfoTool generalInfoTool1;
		private GALDALOR.BRIX.Win.Toolbox.FunTabControl funTabControl1;
		private ProcessDetailsTool processDetailsTool1;
		private RoleMappingTool roleMappingTool1;
		private PMProcessController _ctrl;
		private StatusActivitiesTool statusActivitiesTool1;
		private System.Windows.Forms.TabPage tabPageGeneral;
		private System.Windows.Forms.TabPage tabPageStatus;
		private System.Windows.Forms.TabPage tabPageRoles;
		private AuditLogTool auditLogTool1;
		private RelatedProcessTool relatedProcessTool1;
		private System.Windows.Forms.TabPage tabPageRelatedProcesses;
		private System.Windows.Forms.TabPage tabPageHistory;

		public ProcessOverviewTool(){
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// CreateShortcuts reads Controller.ToolContext, which lazily creates a default
			// PMProcessController here, so the shortcut caption comes from that controller's
			// context at construction time.
			CreateShortcuts();
			// Both children report changes through RefreshData, which reloads the process and
			// re-evaluates the shortcut.
			statusActivitiesTool1.RefreshData+=new EventHandler(statusActivitiesTool1_RefreshData);
			roleMappingTool1.RefreshData+=new EventHandler(roleMappingTool1_RefreshData);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
			this.generalInfoTool1 = new GeneralInfoTool();
			this.funTabControl1 = new GALDALOR.BRIX.Win.Toolbox.FunTabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.processDetailsTool1 = new ProcessDetailsTool();
			this.tabPageStatus = new System.Windows.Forms.TabPage();
			this.statusActivitiesTool1 = new StatusActivitiesTool();
			this.tabPageRoles = new System.Windows.Forms.TabPage();
			this.roleMappingTool1 = new RoleMappingTool();
			this.tabPageHistory = new System.Windows.Forms.TabPage();
			this.auditLogTool1 = new AuditLogTool();
			this.tabPageRelatedProcesses = new System.Windows.Forms.TabPage();
			this.relatedProcessTool1 = new RelatedProcessTool();
			this.funTabControl1.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			this.tabPageStatus.SuspendLayout();
			this.tabPageRoles.SuspendLayout();
			this.tabPageHistory.SuspendLayout();
			this.tabPageRelatedProcesses.SuspendLayout();
			this.SuspendLayout();
			// 
			// funGuiStandard1
			// 
			this.funGuiStandard1.Control = this;
			// 
			// generalInfoTool1
			// 
			this.generalInfoTool1.BackColor = System.Drawing.Color.White;
			this.generalInfoTool1.Dock = System.Windows.Forms.DockStyle.Top;
			this.generalInfoTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.generalInfoTool1.ForeColor = System.Drawing.Color.Black;
			this.generalInfoTool1.Location = new System.Drawing.Point(0, 0);
			this.generalInfoTool1.Name = "generalInfoTool1";
			this.generalInfoTool1.Size = new System.Drawing.Size(768, 56);
			this.generalInfoTool1.TabIndex = 3;
			// 
			// funTabControl1
			// 
			this.funTabControl1.Controls.Add(this.tabPageGeneral);
			this.funTabControl1.Controls.Add(this.tabPageStatus);
			this.funTabControl1.Controls.Add(this.tabPageRoles);
			this.funTabControl1.Controls.Add(this.tabPageHistory);
			this.funTabControl1.Controls.Add(this.tabPageRelatedProcesses);
			this.funTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.funTabControl1.HotTrack = true;
			this.funTabControl1.Location = new System.Drawing.Point(0, 56);
			this.funTabControl1.Name = "funTabControl1";
			this.funTabControl1.Padding = new System.Drawing.Point(8, 3);
			this.funTabControl1.SelectedIndex = 0;
			this.funTabControl1.Size = new System.Drawing.Size(768, 548);
			this.funTabControl1.TabIndex = 4;
			this.funTabControl1.SelectedIndexChanged += new System.EventHandler(this.funTabControl1_SelectedIndexChanged);
			// 
			// tabPageGeneral
			// 
			this.tabPageGeneral.Controls.Add(this.processDetailsTool1);
			this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.tabPageGeneral.Size = new System.Drawing.Size(760, 454);
			this.tabPageGeneral.TabIndex = 0;
			this.tabPageGeneral.Text = "General";
			// 
			// processDetailsTool1
			// 
			this.processDetailsTool1.BackColor = System.Drawing.Color.White;
			this.processDetailsTool1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.processDetailsTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.processDetailsTool1.ForeColor = System.Drawing.Color.Black;
			this.processDetailsTool1.Location = new System.Drawing.Point(0, 0);
			this.processDetailsTool1.Name = "processDetailsTool1";
			this.processDetailsTool1.Size = new System.Drawing.Size(760, 454);
			this.processDetailsTool1.TabIndex = 0;
			// 
			// tabPageStatus
			// 
			this.tabPageStatus.Controls.Add(this.statusActivitiesTool1);
			this.tabPageStatus.Location = new System.Drawing.Point(4, 22);
			this.tabPageStatus.Name = "tabPageStatus";
			this.tabPageStatus.Size = new System.Drawing.Size(760, 522);
			this.tabPageStatus.TabIndex = 4;
			this.tabPageStatus.Text = "Overall Status";
			// 
			// statusActivitiesTool1
			// 
			this.statusActivitiesTool1.BackColor = System.Drawing.Color.White;
			this.statusActivitiesTool1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusActivitiesTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.statusActivitiesTool1.ForeColor = System.Drawing.Color.Black;
			this.statusActivitiesTool1.Location = new System.Drawing.Point(0, 0);
			this.statusActivitiesTool1.Name = "statusActivitiesTool1";
			this.statusActivitiesTool1.Size = new System.Drawing.Size(760, 522);
			this.statusActivitiesTool1.TabIndex = 0;
			// 
			// tabPageRoles
			// 
			this.tabPageRoles.Controls.Add(this.roleMappingTool1);
			this.tabPageRoles.Location = new System.Drawing.Point(4, 22);
			this.tabPageRoles.Name = "tabPageRoles";
			this.tabPageRoles.Size = new System.Drawing.Size(760, 454);
			this.tabPageRoles.TabIndex = 2;
			this.tabPageRoles.Text = "Roles";
			// 
			// roleMappingTool1
			// 
			this.roleMappingTool1.BackColor = System.Drawing.Color.White;
			this.roleMappingTool1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.roleMappingTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.roleMappingTool1.ForceRoleMappingReadWrite = false;
			this.roleMappingTool1.ForeColor = System.Drawing.Color.Black;
			this.roleMappingTool1.Location = new System.Drawing.Point(0, 0);
			this.roleMappingTool1.Name = "roleMappingTool1";
			this.roleMappingTool1.RoleMappingOption = RoleMappingOptionEnum.ShowAllRoles;
			this.roleMappingTool1.Size = new System.Drawing.Size(760, 454);
			this.roleMappingTool1.TabIndex = 0;
			// 
			// tabPageHistory
			// 
			this.tabPageHistory.Controls.Add(this.auditLogTool1);
			this.tabPageHistory.Location = new System.Drawing.Point(4, 22);
			this.tabPageHistory.Name = "tabPageHistory";
			this.tabPageHistory.Size = new System.Drawing.Size(760, 454);
			this.tabPageHistory.TabIndex = 3;
			this.tabPageHistory.Text = "History";
			// 
			// auditLogTool1
			// 
			this.auditLogTool1.BackColor = System.Drawing.Color.White;
			this.auditLogTool1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.auditLogTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.auditLogTool1.ForeColor = System.Drawing.Color.Black;
			this.auditLogTool1.LoadAuditLogEntries = false;
			this.auditLogTool1.Location = new System.Drawing.Point(0, 0);
			this.auditLogTool1.Name = "auditLogTool1";
			this.auditLogTool1.Size = new System.Drawing.Size(760, 454);
			this.auditLogTool1.TabIndex = 0;
			// 
			// tabPageRelatedProcesses
			// 
			this.tabPageRelatedProcesses.Controls.Add(this.relatedProcessTool1);
			this.tabPageRelatedProcesses.Location = new System.Drawing.Point(4, 22);
			this.tabPageRelatedProcesses.Name = "tabPageRelatedProcesses";
			this.tabPageRelatedProcesses.Size = new System.Drawing.Size(760, 454);
			this.tabPageRelatedProcesses.TabIndex = 5;
			this.tabPageRelatedProcesses.Text = "Related Jobs";
			// 
			// relatedProcessTool1
			// 
			this.relatedProcessTool1.BackColor = System.Drawing.Color.White;
			this.relatedProcessTool1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.relatedProcessTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.relatedProcessTool1.ForeColor = System.Drawing.Color.Black;
			this.relatedProcessTool1.LoadData = false;
			this.relatedProcessTool1.Location = new System.Drawing.Point(0, 0);
			this.relatedProcessTool1.Name = "relatedProcessTool1";
			this.relatedProcessTool1.Size = new System.Drawing.Size(760, 454);
			this.relatedProcessTool1.TabIndex = 0;
			// 
			// ProcessOverviewTool
			// 
			this.Controls.Add(this.funTabControl1);
			this.Controls.Add(this.generalInfoTool1);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "ProcessOverviewTool";
			this.Size = new System.Drawing.Size(768, 604);
			this.funTabControl1.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.tabPageStatus.ResumeLayout(false);
			this.tabPageRoles.ResumeLayout(false);
			this.tabPageHistory.ResumeLayout(false);
			this.tabPageRelatedProcesses.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region IView Members

		/// <summary>
		/// Get or set the view controller.
		/// </summary>
		public override IController Controller {
			get{ 
				// Lazy creation lets CreateShortcuts use a controller during construction. The
				// setter stores null for anything that is not a PMProcessController, so the next
				// get builds a fresh one.
				if (_ctrl==null) _ctrl = new PMProcessController();
				return _ctrl;
			}
			set{ _ctrl = value as PMProcessController;}
		}

		/// <summary>
		/// Get the possible shortcut items from the view.
		/// </summary>
		public override NavigationItem[] Shortcuts {
			get {return _navigationItems;}
		}

		/// <summary>
		/// Get the visualisation of shortcut items.
		/// </summary>
		public override ShortCutVisualisationEnum ShortcutsVisualisation {
			get{return ShortCutVisualisationEnum.FlatHorizontalToolBar;}
		}

		public override bool Initialise() {
			((PMActivityListController)relatedProcessTool1.Controller).OfflineMode=((PMActivityListController)Controller).OfflineMode;
			return base.Initialise();
		}

		public override void EnterTool() {
			// Avoid repeated loading
			PMAuditLogController audit = auditLogTool1.Controller as PMAuditLogController;
			// Both loads stay off during base.EnterTool; the data is fetched later in
			// funTabControl1_SelectedIndexChanged when the user opens those tabs.
			audit.LoadAuditLogEntries = false;
			PMRelatedProcessController rp = relatedProcessTool1.Controller as PMRelatedProcessController;
			rp.LoadData = false;

			// Load Process/Job
			base.EnterTool();
			auditLogTool1.AuditLogSelection = PMAuditLogController.AuditLogSelectionEnum.ActivityIncludingHierarchy;

			// Job Id for related jobs and history
			DSWorkflow.CActivity root = ActivityDSF.FindRoot(_ctrl.WorkflowDataSet);
			// Related jobs are keyed by the root activity of the loaded data set, not the activity
			// the tool was opened on.
			ContextProperty cp = new ContextProperty("PLARootItemId", root.C_OID, PropertyType.Guid, "");
			relatedProcessTool1.Controller.ToolContext.Add("PLARootItemId", cp);

			// Job Id for Audit Log (only activities can have audit logs)
			cp = new ContextProperty("PLAItemId", root.C_OID, PropertyType.Guid, "");
			auditLogTool1.Controller.ToolContext.Add("PLAItemId", cp);

			// Show/hide related tabs
			if (!BxContext.GetBoolValueFromContextOrAppSettings(ShowProcessRoles, _ctrl.ToolContext, true) && funTabControl1.TabPages.Contains(tabPageRoles)) funTabControl1.TabPages.Remove(tabPageRoles);
			if (!BxContext.GetBoolValueFromContextOrAppSettings(ShowProcessRelatedJobs, _ctrl.ToolContext, true) && funTabControl1.TabPages.Contains(tabPageRelatedProcesses)) funTabControl1.TabPages.Remove(tabPageRelatedProcesses);

			// General tab
			funTabControl1.SelectedIndex=0;
			EnableMenus(true);
		}
		#endregion

		#region Helpers
		private void funTabControl1_SelectedIndexChanged(object sender, EventArgs e) {
			// Tabs are matched by Name; a removed tab can never be the selected one, so its branch
			// simply never fires.
			if (funTabControl1.SelectedTab.Name == tabPageRelatedProcesses.Name)
				relatedProcessTool1.LoadRelatedProcess();
			else if (funTabControl1.SelectedTab.Name == tabPageHistory.Name)
				auditLogTool1.LoadData();
			else if (funTabControl1.SelectedTab.Name == tabPageStatus.Name)
				statusActivitiesTool1.UpdateGrid();
		}

		private void CreateShortcuts() {
			// Shortcuts
			ArrayList list = new ArrayList();

			// Get the menu caption definition and remove general/never used name
			string menuCaption = BxContext.GetStringValueFromContextOrAppSettings("ReassignJobResponsibilityName",Controller.ToolContext,"Reassign &Job Responsibility");
			// Either reserved value, compared case-insensitively, suppresses the shortcut. For
			// example, "use_reassign_roles" becomes null, no item is added, and Shortcuts returns
			// null. An empty caption is caught by the length check below.
			if (String.Compare(menuCaption,"USE_REASSIGN_ACTIVITIES",true)==0 || String.Compare(menuCaption,"USE_REASSIGN_ROLES",true)==0) menuCaption=null;

			if (menuCaption!=null && menuCaption.Length>0) {
				_shortcutReassignProcess = NavigationItem.CreateMenuItem(menuCaption,null);
				_shortcutReassignProcess.BeforeSelect+=new System.ComponentModel.CancelEventHandler(_shortcutReassignProcess_BeforeSelect);
				_shortcutReassignProcess.IconKey="SendJob,BRIXIcons";
				_shortcutReassignProcess.ShowIcon=true;
				list.Add(_shortcutReassignProcess); 
			}

			// Set and copy if any items found
			if (list.Count>0) {
				// Copied into a typed array because Shortcuts must return NavigationItem[]; with
				// no items the property yields null rather than an empty array.
				_navigationItems = new NavigationItem[list.Count];
				list.CopyTo(_navigationItems);
			}
			else _navigationItems=null;
		}

		private void EnableMenus(bool enable) {
			// Exit if not correctly defined
			if (_shortcutReassignProcess==null) return;

			// The shortcut is enabled only when all of these hold: the argument is true, the tool
			// is read-write, the controller is enabled, it is not offline, and
			// ReassignProcessResponsibility is allowed for the root activity.
			bool runtime = (_ctrl.ToolState==ToolStateEnum.ReadWrite && _ctrl.IsEnabled);
			bool offline = (_ctrl.IsOffline);

			DSWorkflow.CActivity[] aArr = new DSWorkflow.CActivity[]{ActivityDSF.FindRoot(_ctrl.WorkflowDataSet)};
			EnabledOperations enabled = _ctrl.GetEnabledOperations(aArr);

			_shortcutReassignProcess.Enabled=(enable && runtime && !offline && enabled.IsEnabled(OperationsEnum.ReassignProcessResponsibility));
		}

		private void _shortcutReassignProcess_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e) {
			// Reassignment itself is delegated to the status tab's child control.
			statusActivitiesTool1.ReassignJobResponsibility();

			// In case the roles of the service provider have been changed, need to update these displays
			generalInfoTool1.EnterTool();
			processDetailsTool1.EnterTool();
		}

		private void statusActivitiesTool1_RefreshData(object sender, EventArgs e) {
			RefreshData();
		}

		private void roleMappingTool1_RefreshData(object sender, EventArgs e) {
			RefreshData();
		}

		private void RefreshData() {
			// Reload must come first, because EnableMenus evaluates the enabled operations against
			// the freshly loaded workflow data set.
			_ctrl.LoadProcess();
			EnableMenus(true);
		}
		#endregion
	}
}
