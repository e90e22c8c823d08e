/*
 * A WinForms control that shows the project info of a workflow activity in text boxes bound to its
 * fields, and lets the user edit them when the controller allows it. EnterTool sets captions from
 * config, then BindData picks the activity by UseActivity, drops old bindings and binds each box,
 * and UpdateUI sets the boxes read-only or editable. BeforeLeave can save through the controller
 * before it removes the bindings. An app setting, read once at construction, can hide most fields
 * and move the description up to make the control shorter.
 */
using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using System.Drawing;
using CActivity = GALDALOR.BRIX.Workflow.DSWorkflow.CActivity;
using CProjectInfo = GALDALOR.BRIX.Workflow.DSWorkflow.CProjectInfo;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
	/// <summary>
	/// Shows and edits the details of a process (project info).
	/// </summary>
	public class ProcessDetailsTool : CtrlToolBase
	{
        #region Constant
        /// <summary>
        /// App settings key read by ConfigureUI, with false as its default; when true, the compact
        /// layout is used.
        /// </summary>
        public const string ShowProcessDetailsForSesamKey = "ShowProcessDetailsForSesam";
        #endregion

		#region Private variable
		/// <summary>
		/// Holds the controller. The Controller getter creates a PMProcessController here on first
		/// use if none was set.
		/// </summary>
		private PMActivityListController _ctrl = null;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblProcessStatus;
		private System.Windows.Forms.Label labelCustomer;
		private System.Windows.Forms.Label labelOrderId;
		private System.Windows.Forms.Label labelCustomerId;
		private System.Windows.Forms.Label labelLocation;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Label labelComment;
		private System.Windows.Forms.TextBox txtProcessStatus;
		private System.Windows.Forms.TextBox txtOrderId;
		private System.Windows.Forms.TextBox txtCustomerId;
		private System.Windows.Forms.TextBox txtLocation;
		private System.Windows.Forms.TextBox txtCustomer;
		private System.Windows.Forms.TextBox funTextBox4;
		private System.Windows.Forms.TextBox txtProjectId;
		private System.Windows.Forms.TextBox txtTargetName;
		private System.Windows.Forms.TextBox txtProjectName;
		private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label labelUnit;
		private System.Windows.Forms.Label lblResponsibleUnitName;
		private System.Windows.Forms.Label lblResponsibleName;
		private System.Windows.Forms.Label labelJobName;
		private System.Windows.Forms.Label labelVesselId;
		private System.Windows.Forms.Label labelJobId;
		private System.Windows.Forms.Label labelVesselName;
		private System.Windows.Forms.TextBox txtTargetId;
		/// <summary>
		/// Explicit read-only choice; it counts only once _projectDetailsReadOnlySet is true,
		/// otherwise the getter copies the config value in.
		/// </summary>
		private bool _projectDetailsReadOnly = false;
		private bool _projectDetailsReadOnlySet = false;
		/// <summary>
		/// Activity last resolved or assigned. Under SetActivity it comes from the Activity setter;
		/// under the other modes ResolveActivity overwrites it.
		/// </summary>
		private CActivity _activity = null;
		private bool _saveOnLeave = true;
		private ActivityEnum _useActivity = ActivityEnum.RootActivity;
		#endregion

		#region public enum
		/// <summary>
		/// RootActivity takes the controller's root activity, SetActivity uses the one passed to
		/// Activity, NewActivity builds an empty one in a new DSWorkflow that SaveProjectInfo never
		/// saves.
		/// </summary>
		public enum ActivityEnum
		{
			RootActivity, SetActivity, NewActivity
		}
		#endregion

		#region Initialize
		public ProcessDetailsTool()
		{
			InitializeComponent();
            // Must run after InitializeComponent, because it reads the designer positions of the
            // labels.
            ConfigureUI();
		}
		#endregion

        #region ConfigureUI
        private void ConfigureUI()
        {
            bool sessamShowSettingValue = BxContext.GetBoolValueFromAppSettings(ShowProcessDetailsForSesamKey, false);
            if (sessamShowSettingValue)
            {
                // Shrinks the control by the gap between the location row and the comment row: 131
                // - 68 = 63, so the designer height 160 becomes 97.
                int labelLocationYLocation = this.labelLocation.Location.Y;
                this.Height = this.Height - (this.labelComment.Location.Y - labelLocationYLocation);

                // Hide controls and move description TextBox to current Location TextBox
                this.labelUnit.Visible = false;
                this.lblResponsibleUnitName.Visible = false;
                this.labelLocation.Visible = false;
                this.txtLocation.Visible = false;
                this.labelCustomer.Visible = false;
                this.txtCustomer.Visible = false;
                this.lblProcessStatus.Visible = false;
                this.txtProcessStatus.Visible = false;
                this.labelJobId.Visible = false;
                this.txtProjectId.Visible = false;
                this.labelVesselId.Visible = false;
                this.txtTargetId.Visible = false;
                this.labelOrderId.Visible = false;
                this.txtOrderId.Visible = false;
                this.labelCustomerId.Visible = false;
                this.txtCustomerId.Visible = false;
                // The description label and box take over the Y of the hidden location row.
                this.labelComment.Location = new Point(this.labelComment.Location.X, labelLocationYLocation);
                this.txtDescription.Location = new Point(this.txtDescription.Location.X, labelLocationYLocation);
                this.labelComment.Text = "Description:";
                // The right column is hidden, so the left fields widen to the description width
                // (562 in the designer).
                this.lblResponsibleName.Width = txtDescription.Width;
                this.txtProjectName.Width = txtDescription.Width;
                this.txtTargetName.Width = txtDescription.Width;
            }            
        }
        #endregion

        #region Overriden methods

        /// <summary>
		/// Dispose everything.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			//
			// If disposing equals true, dispose all managed
			// and unmanaged resources.
			//
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			//
			// Release everything else.
			//
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// This method just comes from Visual studio. Whatever you do please leave it alone!
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.lblProcessStatus = new System.Windows.Forms.Label();
            this.labelCustomer = new System.Windows.Forms.Label();
            this.labelOrderId = new System.Windows.Forms.Label();
            this.labelCustomerId = new System.Windows.Forms.Label();
            this.labelLocation = new System.Windows.Forms.Label();
            this.txtProcessStatus = new System.Windows.Forms.TextBox();
            this.txtTargetId = new System.Windows.Forms.TextBox();
            this.txtProjectId = new System.Windows.Forms.TextBox();
            this.txtTargetName = new System.Windows.Forms.TextBox();
            this.txtProjectName = new System.Windows.Forms.TextBox();
            this.labelVesselId = new System.Windows.Forms.Label();
            this.labelJobId = new System.Windows.Forms.Label();
            this.labelVesselName = new System.Windows.Forms.Label();
            this.labelJobName = new System.Windows.Forms.Label();
            this.txtCustomer = new System.Windows.Forms.TextBox();
            this.txtLocation = new System.Windows.Forms.TextBox();
            this.txtCustomerId = new System.Windows.Forms.TextBox();
            this.txtOrderId = new System.Windows.Forms.TextBox();
            this.lblResponsibleName = new System.Windows.Forms.Label();
            this.lblResponsibleUnitName = new System.Windows.Forms.Label();
            this.labelUnit = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelComment = new System.Windows.Forms.Label();
            this.funTextBox4 = new System.Windows.Forms.TextBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.funGuiStandard = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.SuspendLayout();
            // 
            // lblProcessStatus
            // 
            this.lblProcessStatus.Location = new System.Drawing.Point(0, 111);
            this.lblProcessStatus.Name = "lblProcessStatus";
            this.lblProcessStatus.Size = new System.Drawing.Size(80, 15);
            this.lblProcessStatus.TabIndex = 20;
            this.lblProcessStatus.Text = "Job Status:";
            // 
            // labelCustomer
            // 
            this.labelCustomer.Location = new System.Drawing.Point(0, 89);
            this.labelCustomer.Name = "labelCustomer";
            this.labelCustomer.Size = new System.Drawing.Size(80, 15);
            this.labelCustomer.TabIndex = 16;
            this.labelCustomer.Text = "Customer:";
            // 
            // labelOrderId
            // 
            this.labelOrderId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOrderId.Location = new System.Drawing.Point(409, 68);
            this.labelOrderId.Name = "labelOrderId";
            this.labelOrderId.Size = new System.Drawing.Size(80, 15);
            this.labelOrderId.TabIndex = 14;
            this.labelOrderId.Text = "Order ID:";
            // 
            // labelCustomerId
            // 
            this.labelCustomerId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCustomerId.Location = new System.Drawing.Point(409, 89);
            this.labelCustomerId.Name = "labelCustomerId";
            this.labelCustomerId.Size = new System.Drawing.Size(80, 15);
            this.labelCustomerId.TabIndex = 18;
            this.labelCustomerId.Text = "Customer ID:";
            // 
            // labelLocation
            // 
            this.labelLocation.Location = new System.Drawing.Point(0, 68);
            this.labelLocation.Name = "labelLocation";
            this.labelLocation.Size = new System.Drawing.Size(92, 15);
            this.labelLocation.TabIndex = 12;
            this.labelLocation.Text = "Location:";
            // 
            // txtProcessStatus
            // 
            this.txtProcessStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProcessStatus.BackColor = System.Drawing.Color.White;
            this.txtProcessStatus.ForeColor = System.Drawing.Color.Black;
            this.txtProcessStatus.Location = new System.Drawing.Point(126, 108);
            this.txtProcessStatus.MaxLength = 255;
            this.txtProcessStatus.Name = "txtProcessStatus";
            this.txtProcessStatus.Size = new System.Drawing.Size(274, 21);
            this.txtProcessStatus.TabIndex = 21;
            this.txtProcessStatus.WordWrap = false;
            // 
            // txtTargetId
            // 
            this.txtTargetId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTargetId.BackColor = System.Drawing.Color.White;
            this.txtTargetId.ForeColor = System.Drawing.Color.Black;
            this.txtTargetId.Location = new System.Drawing.Point(520, 42);
            this.txtTargetId.MaxLength = 80;
            this.txtTargetId.Name = "txtTargetId";
            this.txtTargetId.Size = new System.Drawing.Size(168, 21);
            this.txtTargetId.TabIndex = 11;
            this.txtTargetId.WordWrap = false;
            // 
            // txtProjectId
            // 
            this.txtProjectId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProjectId.BackColor = System.Drawing.Color.White;
            this.txtProjectId.ForeColor = System.Drawing.Color.Black;
            this.txtProjectId.Location = new System.Drawing.Point(520, 20);
            this.txtProjectId.MaxLength = 80;
            this.txtProjectId.Name = "txtProjectId";
            this.txtProjectId.Size = new System.Drawing.Size(168, 21);
            this.txtProjectId.TabIndex = 7;
            this.txtProjectId.WordWrap = false;
            // 
            // txtTargetName
            // 
            this.txtTargetName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTargetName.BackColor = System.Drawing.Color.White;
            this.txtTargetName.ForeColor = System.Drawing.Color.Black;
            this.txtTargetName.Location = new System.Drawing.Point(126, 42);
            this.txtTargetName.MaxLength = 127;
            this.txtTargetName.Name = "txtTargetName";
            this.txtTargetName.Size = new System.Drawing.Size(274, 21);
            this.txtTargetName.TabIndex = 9;
            this.txtTargetName.WordWrap = false;
            // 
            // txtProjectName
            // 
            this.txtProjectName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProjectName.BackColor = System.Drawing.Color.White;
            this.txtProjectName.ForeColor = System.Drawing.Color.Black;
            this.txtProjectName.Location = new System.Drawing.Point(126, 20);
            this.txtProjectName.MaxLength = 127;
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.Size = new System.Drawing.Size(274, 21);
            this.txtProjectName.TabIndex = 5;
            this.txtProjectName.WordWrap = false;
            // 
            // labelVesselId
            // 
            this.labelVesselId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelVesselId.Location = new System.Drawing.Point(409, 45);
            this.labelVesselId.Name = "labelVesselId";
            this.labelVesselId.Size = new System.Drawing.Size(111, 15);
            this.labelVesselId.TabIndex = 10;
            this.labelVesselId.Text = "Vessel/Design ID:";
            // 
            // labelJobId
            // 
            this.labelJobId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelJobId.Location = new System.Drawing.Point(409, 22);
            this.labelJobId.Name = "labelJobId";
            this.labelJobId.Size = new System.Drawing.Size(64, 15);
            this.labelJobId.TabIndex = 6;
            this.labelJobId.Text = "Job ID:";
            // 
            // labelVesselName
            // 
            this.labelVesselName.Location = new System.Drawing.Point(0, 45);
            this.labelVesselName.Name = "labelVesselName";
            this.labelVesselName.Size = new System.Drawing.Size(132, 15);
            this.labelVesselName.TabIndex = 8;
            this.labelVesselName.Text = "Vessel/Design Name:";
            // 
            // labelJobName
            // 
            this.labelJobName.Location = new System.Drawing.Point(0, 22);
            this.labelJobName.Name = "labelJobName";
            this.labelJobName.Size = new System.Drawing.Size(92, 15);
            this.labelJobName.TabIndex = 4;
            this.labelJobName.Text = "&Job:";
            // 
            // txtCustomer
            // 
            this.txtCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCustomer.BackColor = System.Drawing.Color.White;
            this.txtCustomer.ForeColor = System.Drawing.Color.Black;
            this.txtCustomer.Location = new System.Drawing.Point(126, 86);
            this.txtCustomer.MaxLength = 127;
            this.txtCustomer.Name = "txtCustomer";
            this.txtCustomer.Size = new System.Drawing.Size(274, 21);
            this.txtCustomer.TabIndex = 17;
            this.txtCustomer.WordWrap = false;
            // 
            // txtLocation
            // 
            this.txtLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocation.BackColor = System.Drawing.Color.White;
            this.txtLocation.ForeColor = System.Drawing.Color.Black;
            this.txtLocation.Location = new System.Drawing.Point(126, 64);
            this.txtLocation.MaxLength = 255;
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.Size = new System.Drawing.Size(274, 21);
            this.txtLocation.TabIndex = 13;
            this.txtLocation.WordWrap = false;
            // 
            // txtCustomerId
            // 
            this.txtCustomerId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCustomerId.BackColor = System.Drawing.Color.White;
            this.txtCustomerId.ForeColor = System.Drawing.Color.Black;
            this.txtCustomerId.Location = new System.Drawing.Point(520, 86);
            this.txtCustomerId.MaxLength = 127;
            this.txtCustomerId.Name = "txtCustomerId";
            this.txtCustomerId.Size = new System.Drawing.Size(168, 21);
            this.txtCustomerId.TabIndex = 19;
            this.txtCustomerId.WordWrap = false;
            // 
            // txtOrderId
            // 
            this.txtOrderId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOrderId.BackColor = System.Drawing.Color.White;
            this.txtOrderId.ForeColor = System.Drawing.Color.Black;
            this.txtOrderId.Location = new System.Drawing.Point(520, 64);
            this.txtOrderId.MaxLength = 80;
            this.txtOrderId.Name = "txtOrderId";
            this.txtOrderId.Size = new System.Drawing.Size(168, 21);
            this.txtOrderId.TabIndex = 15;
            this.txtOrderId.WordWrap = false;
            // 
            // lblResponsibleName
            // 
            this.lblResponsibleName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResponsibleName.Location = new System.Drawing.Point(126, 3);
            this.lblResponsibleName.Name = "lblResponsibleName";
            this.lblResponsibleName.Size = new System.Drawing.Size(274, 16);
            this.lblResponsibleName.TabIndex = 1;
            this.lblResponsibleName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblResponsibleUnitName
            // 
            this.lblResponsibleUnitName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResponsibleUnitName.Location = new System.Drawing.Point(520, 3);
            this.lblResponsibleUnitName.Name = "lblResponsibleUnitName";
            this.lblResponsibleUnitName.Size = new System.Drawing.Size(168, 16);
            this.lblResponsibleUnitName.TabIndex = 3;
            this.lblResponsibleUnitName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelUnit
            // 
            this.labelUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUnit.Location = new System.Drawing.Point(409, 3);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(48, 15);
            this.labelUnit.TabIndex = 2;
            this.labelUnit.Text = "Unit:";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(0, 3);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 15);
            this.label7.TabIndex = 0;
            this.label7.Text = "Responsible:";
            // 
            // labelComment
            // 
            this.labelComment.Location = new System.Drawing.Point(0, 131);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(80, 15);
            this.labelComment.TabIndex = 22;
            this.labelComment.Text = "Description:";
            // 
            // funTextBox4
            // 
            this.funTextBox4.BackColor = System.Drawing.Color.White;
            this.funTextBox4.ForeColor = System.Drawing.Color.Black;
            this.funTextBox4.Location = new System.Drawing.Point(0, 0);
            this.funTextBox4.Name = "funTextBox4";
            this.funTextBox4.Size = new System.Drawing.Size(100, 20);
            this.funTextBox4.TabIndex = 0;
            this.funTextBox4.WordWrap = false;
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.BackColor = System.Drawing.Color.White;
            this.txtDescription.ForeColor = System.Drawing.Color.Black;
            this.txtDescription.Location = new System.Drawing.Point(126, 130);
            this.txtDescription.MaxLength = 4000;
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(562, 30);
            this.txtDescription.TabIndex = 23;
            // 
            // funGuiStandard
            // 
            this.funGuiStandard.Control = this;
            // 
            // ProcessDetailsTool
            // 
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lblResponsibleName);
            this.Controls.Add(this.lblResponsibleUnitName);
            this.Controls.Add(this.labelUnit);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.labelCustomer);
            this.Controls.Add(this.txtTargetName);
            this.Controls.Add(this.txtCustomerId);
            this.Controls.Add(this.txtProjectName);
            this.Controls.Add(this.labelCustomerId);
            this.Controls.Add(this.labelLocation);
            this.Controls.Add(this.labelVesselId);
            this.Controls.Add(this.labelVesselName);
            this.Controls.Add(this.labelJobName);
            this.Controls.Add(this.labelJobId);
            this.Controls.Add(this.txtOrderId);
            this.Controls.Add(this.txtProcessStatus);
            this.Controls.Add(this.labelOrderId);
            this.Controls.Add(this.lblProcessStatus);
            this.Controls.Add(this.txtTargetId);
            this.Controls.Add(this.txtCustomer);
            this.Controls.Add(this.txtProjectId);
            this.Controls.Add(this.txtLocation);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ProcessDetailsTool";
            this.Size = new System.Drawing.Size(696, 160);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Any value set here that is not a PMActivityListController is stored as null, so the next
		/// get creates a new PMProcessController.
		/// </summary>
		public override IController Controller
		{
			get
			{
				if(_ctrl == null)
					_ctrl = new PMProcessController();

				return _ctrl;
			}
			set
			{
				_ctrl = value as PMActivityListController;
			}
		}


		/// <summary>
		/// Defualt value is RootActivity.
		/// </summary>
		[DefaultValue(ActivityEnum.RootActivity)]
		public ActivityEnum UseActivity
		{
			get { return _useActivity; }
			set { _useActivity = value; }
		}

		/// <summary>
		/// Null until an activity has been resolved or assigned; otherwise the project info of the
		/// current _activity.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public CProjectInfo ProjectInfo
		{
			get
			{
				if(_activity == null)
					return null;
				return _activity.rCProjectInfo;
			}
		}

		/// <summary>
		/// Write-only; the value shows only after the next BindData, that is on EnterTool or
		/// UpdateView, and only while UseActivity is SetActivity.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public CActivity Activity
		{
			set
			{
				this._activity = value;
			}
		}

		[DefaultValue(true)]
		public bool SaveOnLeave
		{
			get { return _saveOnLeave; }
			set { _saveOnLeave = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Captions are set first, then the base runs, then BindData, and UpdateUI comes last so
		/// the read-only state applies to the freshly bound boxes.
		/// </summary>
		public override void EnterTool()
		{
			string sTarget = Config.ResolveProjectInfoTargetText(Controller.ToolContext);
			labelVesselId.Text = sTarget + " ID:";
			labelVesselName.Text = sTarget + " Name:";

			string sProjectInfoText = Config.ResolveProjectInfoNameText(Controller.ToolContext);
			string sNameInList = Config.ResolveProjectInfoNameInList(Controller.ToolContext);

			labelJobName.Text = sNameInList + ":";
			labelJobId.Text = sProjectInfoText + " ID:";
			base.EnterTool ();
			BindData ();
			UpdateUI ();
		}

		/// <summary>
		/// Saves while the bindings still exist, since ClearDataBinding blanks every text box
		/// afterwards.
		/// </summary>
		public override bool BeforeLeave()
		{
			if (SaveOnLeave)
				SaveProjectInfo ();

			ClearDataBinding ();

			return base.BeforeLeave ();
		}

		public override void AfterStateChange()
		{
			base.AfterStateChange();
			// The tool state may have changed, so the read-only flags are worked out again;
			// bindings are left as they are.
			UpdateUI ();
		}

		/// <summary>
		/// Flag to update the screen. I.e. when the user has chosen a different project info
		/// </summary>
		public void UpdateView()
		{
			// Rebinds only; the read-only state stays as UpdateUI last set it.
			BindData();
		}


		/// <summary>
		/// Saves the project info, unless a new activity is used.
		/// </summary>
		public void SaveProjectInfo()
		{
			if (UseActivity == ActivityEnum.NewActivity)
				return;

			// Moving focus to the control itself makes the focused text box lose focus, so its
			// pending edit is pushed into the bound field before the controller writes it.
			if (ContainsFocus)
				Focus ();

			_ctrl.UpdateProjectInfo ();
		}

		/// <summary>
		/// Indicates if the project details should be readonly or not. Default value is false.
		/// If property is NOT changed the app.config setting is used.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowProjectDetailsReadOnly
		{
			// The first read without an explicit set copies Config.ProjectDetailsReadOnly through
			// the setter, which raises the flag, so config is read at most once per instance.
			get
			{
				//If app.config setting has not been changed
				if (_projectDetailsReadOnlySet == false)
					//Use menu state from config
					ShowProjectDetailsReadOnly = Config.ProjectDetailsReadOnly;

				return _projectDetailsReadOnly;
			}
			set
			{
				_projectDetailsReadOnly = value;
				_projectDetailsReadOnlySet = true;
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// Gets the CActivity to use for binding
		/// </summary>
		private CActivity ResolveActivity()
		{
			switch (_useActivity)
			{
				case ActivityEnum.RootActivity:
					// A controller that is not a PMProcessController falls through to return null
					// and leaves _activity unchanged, so BindData disables the boxes.
					PMProcessController prctc = _ctrl as PMProcessController;
					if (prctc != null)
					{
						_activity = prctc.RootActivity;
						return _activity;
					}
					break;
				case ActivityEnum.SetActivity:
					return _activity;
				case ActivityEnum.NewActivity:
					// Each call makes a new dataset, so every BindData under NewActivity starts
					// from an empty record and drops edits made before.
					DSWorkflow _ds = new DSWorkflow();
					CProjectInfo _pi = ProjectInfoDSF.Create(_ds);
					_activity = ActivityDSF.Create(_ds, null, _pi);
					return _activity;
			}
			return null;
		}
		
		/// <summary>
		/// BindData should ONLY take place here since ResolveActivity actually can cause CDataSetWorkflow to recreate itself
		/// and THAT causes BindData to actually point to a CProjectInfo that is no longer bound to a ds..
		/// </summary>
		private void BindData()
		{
			// This local hides the field of the same name; the field has already been updated
			// inside ResolveActivity.
			CActivity _activity = ResolveActivity();
			CProjectInfo _pi = null;
			
			if (_activity != null)
				_pi = _activity.rCProjectInfo;
			
			// Bindings are removed first because WinForms throws when a second binding is added
			// for the same "Text" property.
			ClearDataBinding();

			if (_pi != null)
			{
				// The third argument names a member of CProjectInfo; a wrong name fails when the
				// binding is added.
				txtTargetId.DataBindings.Add("Text", _pi, "mTargetId");
				txtTargetName.DataBindings.Add("Text", _pi, "mTargetName");
				txtProjectId.DataBindings.Add("Text", _pi, "mId");
				txtProjectName.DataBindings.Add("Text", _pi, "mName");
				txtCustomerId.DataBindings.Add("Text", _pi, "mCustomerId");
				txtCustomer.DataBindings.Add("Text", _pi, "mCustomerName");
				txtDescription.DataBindings.Add("Text", _pi, "mDescription");
				txtLocation.DataBindings.Add("Text", _pi, "mLocation");
				txtOrderId.DataBindings.Add("Text", _pi, "mOrderId");
				txtProcessStatus.DataBindings.Add("Text", _pi, "mStatus");
				lblResponsibleName.DataBindings.Add("Text", _pi, "mResponsibleName");
				lblResponsibleUnitName.DataBindings.Add("Text", _pi, "mResponsibleUnitName");
			}
		
			// With no project info every text box is disabled; the two responsible labels are not
			// touched.
			bool enabled = true;
			
			if (_pi == null)
				enabled = false;

			txtTargetId.Enabled = enabled;
			txtTargetName.Enabled = enabled;
			txtProjectId.Enabled = enabled;
			txtProjectName.Enabled = enabled;
			txtCustomerId.Enabled = enabled;
			txtCustomer.Enabled = enabled;
			txtDescription.Enabled = enabled;
			txtLocation.Enabled = enabled;
			txtOrderId.Enabled = enabled;
			txtProcessStatus.Enabled = enabled;
		}

		/// <summary>
		/// Text boxes are unbound and blanked; the two responsible labels are only unbound, so they
		/// keep their last text.
		/// </summary>
		private void ClearDataBinding()
		{
			txtTargetId.DataBindings.Clear();
			txtTargetId.Text = "";
			txtTargetName.DataBindings.Clear();
			txtTargetName.Text = "";
			txtProjectId.DataBindings.Clear();
			txtProjectId.Text = "";
			txtProjectName.DataBindings.Clear();
			txtProjectName.Text = "";
			txtCustomerId.DataBindings.Clear();
			txtCustomerId.Text = "";
			txtCustomer.DataBindings.Clear();
			txtCustomer.Text = "";
			txtDescription.DataBindings.Clear();
			txtDescription.Text = "";
			txtLocation.DataBindings.Clear();
			txtLocation.Text = "";
			txtOrderId.DataBindings.Clear();
			txtOrderId.Text = "";
			txtProcessStatus.DataBindings.Clear();
			txtProcessStatus.Text = "";
			lblResponsibleName.DataBindings.Clear();
			lblResponsibleUnitName.DataBindings.Clear();
		}

		/// <summary>
		/// Update the UI according to _ctrl's values
		/// </summary>
		private void UpdateUI()
		{
			// Editing is allowed only when the tool state is ReadWrite, the controller is enabled
			// and the read-only setting is false; this flag is set apart from the Enabled flag set
			// by BindData.
			PMActivityListController _abc = Controller as PMActivityListController;
			bool updateAllowed =
				_abc.ToolState == ToolStateEnum.ReadWrite	&&
				_abc.IsEnabled &&
				ShowProjectDetailsReadOnly==false;

			txtTargetId.ReadOnly = !updateAllowed;
			txtTargetName.ReadOnly = !updateAllowed;
			txtProjectId.ReadOnly = !updateAllowed;
			txtProjectName.ReadOnly = !updateAllowed;
			txtCustomerId.ReadOnly = !updateAllowed;
			txtCustomer.ReadOnly = !updateAllowed;
			txtDescription.ReadOnly = !updateAllowed;
			txtLocation.ReadOnly = !updateAllowed;
			txtOrderId.ReadOnly = !updateAllowed;
			txtProcessStatus.ReadOnly = !updateAllowed;
		}
		#endregion

	}
}
