/*
 * Hosts a user control that shows a process's activities in a list with a toolbar and context menu
 * of commands, plus a collapsible details pane at the bottom. EnterTool builds the toolbar
 * shortcuts from context or app settings, configures and binds the list, and links the overview
 * pane to the list's data view. Each selection change in the list re-runs EnableMenus, which
 * enables shortcuts and their matching menu items from the tool state, the selection and the
 * operations the controller allows. Toolbar shortcuts and menu items route to the same private
 * helpers, which pass the work on to the activity list control.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Data;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Licensing;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
	/// <summary>
	/// Control whose commands act on the activities selected in activityListTool1, with
	/// activityOverviewTool1 showing details for the current row.
	/// </summary>
	public class StatusActivitiesTool : CtrlToolBase
	{
      /// <summary>
      /// Raised with this control as sender whenever the embedded activity list raises its own
      /// RefreshData.
      /// </summary>
      public event EventHandler RefreshData;
      private PMProcessController _ctrl=null;
      private GALDALOR.BRIX.Workflow.Win.PM.ActivityListTool activityListTool1;
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Built by CreateShortcuts in display order and handed to the toolbar; rebuilt on every
      /// EnterTool.
      /// </summary>
      NavigationItem[] _navigationItems = null; 


      /// <summary>
      /// Each shortcut field stays null when its setting turns the command off, so code that reads
      /// the optional ones checks for null first.
      /// </summary>
      NavigationItem _shortcutDetails = null;
      NavigationItem _shortcutReassign = null;
      NavigationItem _shortcutReset = null;
      NavigationItem _shortcutChangeDueDate = null;
      NavigationItem _shortcutEditComment = null;

      private System.Windows.Forms.Panel panelActivityDetails;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.ContextMenu contextMenu1;
      private System.Windows.Forms.MenuItem menuItemReassign;
      private System.Windows.Forms.MenuItem menuItemChangeDueDate;
      private System.Windows.Forms.MenuItem menuItemDetails;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Splitter splitter1;
      private GALDALOR.BRIX.Workflow.Win.PM.ActivityOverviewTool activityOverviewTool1;
      private System.Windows.Forms.MenuItem menuItemReassignJobResp;
      private System.Windows.Forms.Label label2;
      private FunGuiStandard funGuiStandard1;
      private FunToolBar funToolBar1;
      private MenuItem menuItemEditComment;
      /// <summary>
      /// Set only at the end of the constructor, after designer setup and event wiring;
      /// FilterActivities ignores calls until then.
      /// </summary>
      private bool _initialisationComplete=false;
      
      public StatusActivitiesTool()
		{
         InitializeComponent();
         // Wired after InitializeComponent because the list control does not exist before it.
         activityListTool1.SelectionChanged += new System.EventHandler(activityListTool1_SelectionChanged);
         activityListTool1.RefreshData += new System.EventHandler(this.activityListTool1_RefreshData);
         _initialisationComplete = true;
      }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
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
		private void InitializeComponent()
		{
         this.components = new System.ComponentModel.Container();
         this.activityListTool1 = new GALDALOR.BRIX.Workflow.Win.PM.ActivityListTool();
         this.contextMenu1 = new System.Windows.Forms.ContextMenu();
         this.menuItemReassignJobResp = new System.Windows.Forms.MenuItem();
         this.menuItemReassign = new System.Windows.Forms.MenuItem();
         this.menuItemChangeDueDate = new System.Windows.Forms.MenuItem();
         this.menuItemEditComment = new System.Windows.Forms.MenuItem();
         this.menuItemDetails = new System.Windows.Forms.MenuItem();
         this.panelActivityDetails = new System.Windows.Forms.Panel();
         this.activityOverviewTool1 = new GALDALOR.BRIX.Workflow.Win.PM.ActivityOverviewTool();
         this.label1 = new System.Windows.Forms.Label();
         this.panel1 = new System.Windows.Forms.Panel();
         this.funToolBar1 = new GALDALOR.BRIX.Win.Toolbox.FunToolBar(this.components);
         this.label2 = new System.Windows.Forms.Label();
         this.splitter1 = new System.Windows.Forms.Splitter();
         this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
         this.panelActivityDetails.SuspendLayout();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // activityListTool1
         // 
         this.activityListTool1.ActivityRowFilter = GALDALOR.BRIX.Workflow.Win.PM.ActivityListTool.ActivityFilterEnum.AllActivities;
         this.activityListTool1.BackColor = System.Drawing.Color.White;
         this.activityListTool1.ContextMenu = this.contextMenu1;
         this.activityListTool1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.activityListTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
         this.activityListTool1.ForeColor = System.Drawing.Color.Black;
         this.activityListTool1.Location = new System.Drawing.Point(0, 56);
         this.activityListTool1.Name = "activityListTool1";
         this.activityListTool1.SpecifiedActivityId = new System.Guid("00000000-0000-0000-0000-000000000000");
         this.activityListTool1.TableStyleName = "tableStyleWorklist";
         this.activityListTool1.Worklistmode = GALDALOR.BRIX.Workflow.WorkflowModeEnum.None;
         this.activityListTool1.Size = new System.Drawing.Size(688, 99);
         this.activityListTool1.TabIndex = 2;
         // 
         // contextMenu1
         // 
         this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItemEditComment,
                                                                                      this.menuItemReassignJobResp,
                                                                                      this.menuItemReassign,
                                                                                      this.menuItemChangeDueDate,
                                                                                      this.menuItemDetails});
         // 
         // menuItemReassignJobResp
         // 
         this.menuItemReassignJobResp.Index = 1;
         this.menuItemReassignJobResp.Text = "&Reassign Job Responsibility";
         this.menuItemReassignJobResp.Click += new System.EventHandler(this.menuItemReassignJobResp_Click);
         // 
         // menuItemReassign
         // 
         this.menuItemReassign.Index = 2;
         this.menuItemReassign.Text = "Reassign &Activities";
         this.menuItemReassign.Click += new System.EventHandler(this.menuItemReassign_Click);
         // 
         // menuItemChangeDueDate
         // 
         this.menuItemChangeDueDate.Index = 3;
         this.menuItemChangeDueDate.Text = "Change D&ue-Date";
         this.menuItemChangeDueDate.Click += new System.EventHandler(this.menuItemChangeDueDate_Click);
         // 
         // menuItemEditComment
         // 
         this.menuItemEditComment.Index = 0;
         this.menuItemEditComment.Text = "Edit Comment";
         this.menuItemEditComment.Click += new System.EventHandler(this.menuItemEditComment_Click);
         // 
         // menuItemDetails
         // 
         this.menuItemDetails.Index = 4;
         this.menuItemDetails.Text = "Activity &Details";
         this.menuItemDetails.Click += new System.EventHandler(this.menuItemDetails_Click);
         // 
         // panelActivityDetails
         // 
         this.panelActivityDetails.ContextMenu = this.contextMenu1;
         this.panelActivityDetails.Controls.Add(this.activityOverviewTool1);
         this.panelActivityDetails.Controls.Add(this.label1);
         this.panelActivityDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.panelActivityDetails.Location = new System.Drawing.Point(0, 155);
         this.panelActivityDetails.Name = "panelActivityDetails";
         this.panelActivityDetails.Size = new System.Drawing.Size(688, 293);
         this.panelActivityDetails.TabIndex = 3;
         // 
         // activityOverviewTool1
         // 
         this.activityOverviewTool1.BackColor = System.Drawing.Color.White;
         this.activityOverviewTool1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.activityOverviewTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
         this.activityOverviewTool1.ForeColor = System.Drawing.Color.Black;
         this.activityOverviewTool1.Location = new System.Drawing.Point(0, 24);
         this.activityOverviewTool1.MasterDataView = null;
         this.activityOverviewTool1.Name = "activityOverviewTool1";
         this.activityOverviewTool1.Size = new System.Drawing.Size(688, 269);
         this.activityOverviewTool1.TabIndex = 1;
         // 
         // label1
         // 
         this.label1.Dock = System.Windows.Forms.DockStyle.Top;
         this.label1.Font = new System.Drawing.Font("Verdana", 12F);
         this.label1.Location = new System.Drawing.Point(0, 0);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(688, 24);
         this.label1.TabIndex = 0;
         this.label1.Tag = "h2";
         this.label1.Text = "Activity details";
         this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.funToolBar1);
         this.panel1.Controls.Add(this.label2);
         this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel1.Location = new System.Drawing.Point(0, 0);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(688, 56);
         this.panel1.TabIndex = 4;
         // 
         // funToolBar1
         // 
         this.funToolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
         this.funToolBar1.DropDownArrows = true;
         this.funToolBar1.Location = new System.Drawing.Point(0, 0);
         this.funToolBar1.Name = "funToolBar1";
         this.funToolBar1.NavigationItems = null;
         this.funToolBar1.RightAligned = true;
         this.funToolBar1.ShortcutsVisualisation = GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum.FlatHorizontalToolBar;
         this.funToolBar1.ShowToolTips = true;
         this.funToolBar1.Size = new System.Drawing.Size(688, 28);
         this.funToolBar1.TabIndex = 14;
         this.funToolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
         this.funToolBar1.Wrappable = false;
         // 
         // label2
         // 
         this.label2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.label2.Location = new System.Drawing.Point(0, 42);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(398, 14);
         this.label2.TabIndex = 13;
         this.label2.Text = "(Use Shift-Click/ Ctrl-Click in grey column to multi-select)";
         // 
         // splitter1
         // 
         this.splitter1.BackColor = System.Drawing.Color.White;
         this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.splitter1.Location = new System.Drawing.Point(0, 152);
         this.splitter1.Name = "splitter1";
         this.splitter1.Size = new System.Drawing.Size(688, 3);
         this.splitter1.TabIndex = 5;
         this.splitter1.TabStop = false;
         // 
         // funGuiStandard1
         // 
         this.funGuiStandard1.Control = this;
         // 
         // StatusActivitiesTool
         // 
         this.Controls.Add(this.splitter1);
         this.Controls.Add(this.activityListTool1);
         this.Controls.Add(this.panel1);
         this.Controls.Add(this.panelActivityDetails);
         this.Font = new System.Drawing.Font("Verdana", 8.25F);
         this.ForeColor = System.Drawing.Color.Black;
         this.Name = "StatusActivitiesTool";
         this.Size = new System.Drawing.Size(688, 448);
         this.panelActivityDetails.ResumeLayout(false);
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         this.ResumeLayout(false);
      }
      #endregion
      
      /// <summary>
      /// Creates a PMProcessController on first read if none was set.
      /// </summary>
      public override IController Controller
      {
         get
         {
            if(_ctrl==null)
               _ctrl = new PMProcessController();
            return _ctrl;
         }
         set
         {
            // A controller of any other type is stored as null through the 'as' cast, so the next
            // read creates a fresh PMProcessController.
            _ctrl= value as PMProcessController;
         }
      }

      /// <summary>
      /// Order matters: CreateShortcuts must run before ShowDetails, which sets the title of
      /// _shortcutDetails, and before any EnableMenus call, which reads it without a null check.
      /// </summary>
      public override void EnterTool()
      {
         CreateShortcuts();
         activityListTool1.ActivitySet = ActivityListTool.ActivitySetEnum.AllActivities;
         activityListTool1.ActivitySort = ActivityListTool.ActivitySortEnum.Order;
         activityListTool1.TableStyleName = "tableStyleProcessOverview";
         this.ShowDetails(false);
         this.BindData();
         base.EnterTool();
         // Set after base.EnterTool, so the overview gets whatever DataView the list holds at that
         // point.
         activityOverviewTool1.MasterDataView = activityListTool1.DataSource;
         activityListTool1.SelectFirstItem();
         // Refreshes the row icons once the first item has been selected.
         activityListTool1.UpdateIconIndices(false, false);
      }

      public override NavigationItem[] Shortcuts
      {
         get {return base.Shortcuts;}
      }

      public ContextMenu ToolMenu
      {
         get{return this.contextMenu1;}
      }

      public void UpdateGrid()
      {
         activityListTool1.UpdateGrid("tableStyleProcessOverview");
      }

      /// <summary>
      /// A command shortcut is enabled only when all of these hold: enable is true, the tool is
      /// read-write and enabled, at least one activity is selected, the controller is not offline,
      /// and GetEnabledOperations allows that operation. For example, with one row selected while
      /// offline, Reassign, Change Due-Date and Edit Comment are all disabled.
      /// </summary>
      public void EnableMenus(bool enable)
      {
         PMActivityListController ctrl = Controller as PMActivityListController;
         bool toolActive = ctrl.ToolState == ToolStateEnum.ReadWrite && ctrl.IsEnabled; 
         bool selection = false;
         bool multipleSelection = activityListTool1.MultipleActivitiesSelected;
         bool isOffline = ctrl.IsOffline;
         DSWorkflow.CActivity act = null;
         // With several rows selected, selection is true as well; acts carries every selected
         // row into GetEnabledOperations.
         if(multipleSelection)
            selection = true;
         else
         {
            act = activityListTool1.SelectedActivity;
            if(act!=null)
               selection = true;
         }
         DSWorkflow.CActivity[] acts=null;
         if(multipleSelection)
            acts = activityListTool1.SelectedActivities;
         else if(selection) 
            acts= new DSWorkflow.CActivity[]{act};
         // acts is null when nothing is selected, and the controller still decides which
         // operations it allows.
         EnabledOperations eops = ctrl.GetEnabledOperations(acts);

         // Details depends only on enable, because showing or hiding the pane needs no selection
         // or write access.
         this._shortcutDetails.Enabled = enable;
         if(_shortcutReassign!=null)
            _shortcutReassign.Enabled = enable && toolActive && selection && !isOffline && eops.IsEnabled(OperationsEnum.ReassignActivitySet);
         if(_shortcutChangeDueDate!=null)
            _shortcutChangeDueDate.Enabled = enable && toolActive && selection && !isOffline && eops.IsEnabled(OperationsEnum.ChangeDueDate);
         if(_shortcutEditComment!=null)
            _shortcutEditComment.Enabled =  enable  && toolActive && selection && !isOffline && eops.IsEnabled(OperationsEnum.EditComment);
         // Job-responsibility reassignment ignores enable, tool state and selection and follows
         // the controller's operation check alone.
         menuItemReassignJobResp.Enabled = eops.IsEnabled(OperationsEnum.ReassignProcessResponsibility);
         this.menuItemDetails.Enabled = this._shortcutDetails.Enabled;
         // Each menu item copies the state of its shortcut; a command whose shortcut was never
         // created is hidden from the context menu.
         if(_shortcutReassign!=null)
            menuItemReassign.Enabled = _shortcutReassign.Enabled;
         else
            menuItemReassign.Visible = false;
         if(_shortcutChangeDueDate!=null)
            menuItemChangeDueDate.Enabled = _shortcutChangeDueDate.Enabled;
         else
            menuItemChangeDueDate.Visible = false;
         if(_shortcutEditComment!=null)
            menuItemEditComment.Enabled =_shortcutEditComment.Enabled;
         else
            menuItemEditComment.Visible = false;
      }

      private void BindData()
      {
         this.activityListTool1.BindingContext = this.BindingContext;
         this.activityOverviewTool1.BindingContext = this.BindingContext;
      }

      /// <summary>
      /// Reads its settings from the tool context or app settings on every call. The Commands
      /// separator comes first and Reset comes last.
      /// </summary>
      private void CreateShortcuts()
      {
         ArrayList shortcutList = new ArrayList();

         NavigationItem shortcutCommands  = GALDALOR.BRIX.Win.PLA.NavigationItem.CreateMenuItem("Commands" ,null);
         shortcutCommands.IsSeparator = true;
         shortcutCommands.IconKey = "Collapse item group,BRIXIcons";
         shortcutCommands.ShowIcon = true;

         shortcutList.Add(shortcutCommands);
         // Edit Comment defaults to off; its title uses the configured comment name, and the
         // context menu item takes the same text.
         bool showEditComment = GALDALOR.BRIX.Basis.BxContext.GetBoolValueFromContextOrAppSettings("ShowEditCommentOperation", Controller.ToolContext, false);
         if(showEditComment)
         {
            this._shortcutEditComment  = GALDALOR.BRIX.Win.PLA.NavigationItem.CreateMenuItem("Edit " + Config.ResolveActivityCommentName(),null);
            this._shortcutEditComment.BeforeSelect += new System.ComponentModel.CancelEventHandler(this._shortcutEditComment_BeforeSelect);
            this._shortcutEditComment.IconKey = "Comment,BRIXIcons";
            this._shortcutEditComment.ShowIcon = true;
            shortcutList.Add(_shortcutEditComment);
            menuItemEditComment.Text = this._shortcutEditComment.Title;
         }

         string reassignJobRespName = GALDALOR.BRIX.Basis.BxContext.GetStringValueFromContextOrAppSettings("ReassignJobResponsibilityName",Controller.ToolContext, "Reassign &Job Responsibility");
         // The two marker values, compared without regard to case, mean that no job-responsibility
         // text should be shown. For example, "use_reassign_roles" yields null, and the menu item
         // is hidden just as it is for an empty setting.
         if (String.Compare(reassignJobRespName, "USE_REASSIGN_ACTIVITIES", true) == 0 ||
            String.Compare(reassignJobRespName, "USE_REASSIGN_ROLES", true) == 0)
            reassignJobRespName = null;
         if (reassignJobRespName != null && reassignJobRespName.Length > 0)
            menuItemReassignJobResp.Text = reassignJobRespName;
         else
            menuItemReassignJobResp.Visible = false;

         string shortcutReassignText = GALDALOR.BRIX.Basis.BxContext.GetStringValueFromContextOrAppSettings("ReassignActivitiesName", Controller.ToolContext, "Reassign &Activities");
         // An empty or null name turns reassignment off: no shortcut is created, and the menu item
         // is hidden.
         if (shortcutReassignText != null && shortcutReassignText.Length > 0)
         {
            this._shortcutReassign  = GALDALOR.BRIX.Win.PLA.NavigationItem.CreateMenuItem(shortcutReassignText,null);
            this._shortcutReassign.BeforeSelect += new System.ComponentModel.CancelEventHandler(this.ReassignFunction_BeforeSelect);
            this._shortcutReassign.IconKey = "SendJob,BRIXIcons";
            this._shortcutReassign.ShowIcon = true;
            shortcutList.Add(_shortcutReassign);
            menuItemReassign.Text = shortcutReassignText;
         }
         else
         {
            this._shortcutReassign = null;
            menuItemReassign.Visible = false;
         }

         // Change Due-Date defaults to on, unlike Edit Comment.
         bool showChangeDueDate = GALDALOR.BRIX.Basis.BxContext.GetBoolValueFromContextOrAppSettings("ShowChangeDueDateOperation", Controller.ToolContext, true);
         if(showChangeDueDate)
         {
            this._shortcutChangeDueDate  = GALDALOR.BRIX.Win.PLA.NavigationItem.CreateMenuItem("Change D&ue-Date",null);
            this._shortcutChangeDueDate.BeforeSelect += new System.ComponentModel.CancelEventHandler(this.ChangeDueDateFunction_BeforeSelect);
            this._shortcutChangeDueDate.IconKey = "Calender,BRIXIcons";
            this._shortcutChangeDueDate.ShowIcon = true;
            shortcutList.Add(_shortcutChangeDueDate);
         }

         // Show Commands
         this._shortcutDetails  = GALDALOR.BRIX.Win.PLA.NavigationItem.CreateMenuItem("Activity &Details",null);
         this._shortcutDetails.IconKey= "Contents,BRIXIcons"; 
         this._shortcutDetails.ShowIcon = true;
         this._shortcutDetails.BeforeSelect += new System.ComponentModel.CancelEventHandler(this.DetailsFunction_BeforeSelect);
         shortcutList.Add(_shortcutDetails);

         _shortcutReset = GALDALOR.BRIX.Win.PLA.NavigationItem.CreateMenuItem("&Reset",null);
         _shortcutReset.IconKey= "Contents,BRIXIcons"; 
         _shortcutReset.ToolTipText = "Reset list to original sorting";
         _shortcutReset.ShowIcon = false;
         _shortcutReset.BeforeSelect += new System.ComponentModel.CancelEventHandler(this._shortcutReset_BeforeSelect);
         shortcutList.Add(_shortcutReset);
   
         // Copies the list into a fixed array because the toolbar takes a NavigationItem array.
         _navigationItems = new NavigationItem[shortcutList.Count];
         shortcutList.CopyTo(_navigationItems);
         this.funToolBar1.NavigationItems = _navigationItems;
      }

      /// <summary>
      /// Keeps the Details shortcut label in step with the pane, offering "Hide Details" while the
      /// pane is visible.
      /// </summary>
      private void ShowDetails(bool show)
      {
         string title;
         if(show)
         {
            title = "Hide Details";
            // Refreshes the overview only when the pane is shown; while it is hidden, selection
            // changes skip the refresh.
            activityOverviewTool1.UpdateDetailsView();
         }
         else
            title = "Activity Details";
         this._shortcutDetails.Title = title;
         this._shortcutDetails.TitleDisplay = title;
         this.panelActivityDetails.Visible = show;
      }

      private void DetailsFunction_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // The toolbar path toggles from the pane's actual visibility.
         ShowDetails(!panelActivityDetails.Visible);
      }

   

      private void activityListTool1_SelectionChanged(object sender, System.EventArgs info)
      {
         // Passing true leaves the remaining conditions in EnableMenus to decide each command's
         // state.
         EnableMenus(true);
         if(panelActivityDetails.Visible)
            activityOverviewTool1.UpdateDetailsView();
      }

      private void ReassignFunction_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
      {
         Reassign();
      }

      private void UncheckFunction_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
      {
         this.UncheckAll();
      }

      private void ChangeDueDateFunction_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
      {
         ChangeDueDate();
      }

      private void _shortcutEditComment_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
      {
         EditComment();
      }

      private void menuItemReassign_Click(object sender, System.EventArgs e)
      {
         Reassign();
      }

      private void menuItemReassignJobResp_Click(object sender, System.EventArgs e)
      {
         this.ReassignJobResponsibility();
      }
      
     
      private void menuItemChangeDueDate_Click(object sender, System.EventArgs e)
      {
         ChangeDueDate();
      }

      private void menuItemEditComment_Click(object sender, System.EventArgs e)
      {
         EditComment();
      }

      private void menuItemDetails_Click(object sender, System.EventArgs e)
      {
         // The menu path toggles from the item's own Checked flag rather than from the pane's
         // visibility.
         menuItemDetails.Checked = !menuItemDetails.Checked;
         ShowDetails(menuItemDetails.Checked);
      }

      private void menuItemUncheck_Click(object sender, System.EventArgs e)
      {
         UncheckAll();
      }

      private void Reassign()
      {
         activityListTool1.ReassignActivities();
      }

      public void ReassignJobResponsibility()
      {
         activityListTool1.ReassignProcessResponsibilitySingleProcess();
      }

      private void ChangeDueDate()
      {
         // Applies only to the selected activities, not to the whole list.
         activityListTool1.ChangeDueDate(ActivityListTool.ActivitySetEnum.SelectedActivities);
      }

      private void EditComment()
      {
         activityListTool1.EditComment();
      }

      private void UncheckAll()
      {
         // Calls the stored controller field directly instead of going through the Controller
         // property, then recomputes command states because the selection may have changed.
         this._ctrl.UncheckAll();
         EnableMenus(true);
      }

      private void FilterActivities(ActivityListTool.ActivityFilterEnum activityFilter)
      {
         if(this._initialisationComplete)
            activityListTool1.ActivityRowFilter = activityFilter;
      }

      /// <summary>
      /// Returns null while the list has no data view; otherwise returns the form binding manager
      /// for that view, cast to CurrencyManager.
      /// </summary>
      private System.Windows.Forms.CurrencyManager ActivityCurrencyManager
      {
         get{
            System.Data.DataView dataView = activityListTool1.DataSource;
            if(dataView==null) return null;
            return (System.Windows.Forms.CurrencyManager)this.BindingContext[dataView,""];}
      }

      private void _shortcutReset_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Restores the default Order sort, the same sort EnterTool applies.
         activityListTool1.ActivitySort = ActivityListTool.ActivitySortEnum.Order;
      }

      private void activityListTool1_RefreshData(object sender, System.EventArgs e)
      {
         // Relays the event only when handlers are attached, with a new EventArgs each time.
         if(RefreshData!=null)RefreshData(this,new EventArgs());
      }
   }
}
