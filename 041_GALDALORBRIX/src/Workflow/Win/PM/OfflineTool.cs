/*
 * A WinForms tool control that runs one job operation through a PMOfflineController and shows its
 * activity rows, progress text and progress bar. Reading Controller creates the controller on
 * first use and hooks its three events. EnterTool picks the operation, binds the grid read-only to
 * the CActivity table and may start at once. AfterLeave unbinds the grid, resets the operation to
 * Unknown and unhooks the events. Start and Stop enablement, for both the buttons and the context
 * menu, comes from the tool state combined with the controller's asynchronous state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Reflection;
using Assetta.ColumnStyles;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.Toolbox;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
	public class OfflineTool : GALDALOR.BRIX.Win.PLA.CtrlToolBase
	{
		/* public members */

		public const string OperationKey = "OfflineToolOperation";

		public OfflineTool()
		{
			//
			// Required for Designer support
			//
			InitializeComponent();
		}

		/* overrides */

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		// designer stuff

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OfflineTool));
			this.funDataGrid = new GALDALOR.BRIX.Win.Toolbox.FunDataGrid();
			this.tableStyle = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
			this.imageColumn1 = new Assetta.ColumnStyles.ImageColumn();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.labelColumn1 = new Assetta.ColumnStyles.LabelColumn();
			this.labelColumn2 = new Assetta.ColumnStyles.LabelColumn();
			this.labelColumn5 = new Assetta.ColumnStyles.LabelColumn();
			this.labelColumn7 = new Assetta.ColumnStyles.LabelColumn();
			this.labelColumn3 = new Assetta.ColumnStyles.LabelColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.progressTextBox = new System.Windows.Forms.TextBox();
			this.stopButton = new System.Windows.Forms.Button();
			this.startButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.startMenuItem = new System.Windows.Forms.MenuItem();
			this.stopMenuItem = new System.Windows.Forms.MenuItem();
			this.operationLabel = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.funGuiStandard = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
			((System.ComponentModel.ISupportInitialize)(this.funDataGrid)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// funDataGrid
			// 
			this.funDataGrid.AllowNavigation = false;
			this.funDataGrid.AllowSorting = false;
			this.funDataGrid.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(245)), ((System.Byte)(255)));
			this.funDataGrid.BackColor = System.Drawing.Color.White;
			this.funDataGrid.BackgroundColor = System.Drawing.Color.White;
			this.funDataGrid.CaptionVisible = false;
			this.funDataGrid.DataMember = "";
			this.funDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.funDataGrid.FlatMode = true;
			this.funDataGrid.ForeColor = System.Drawing.Color.Black;
			this.funDataGrid.GridLineColor = System.Drawing.Color.Gainsboro;
			this.funDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.funDataGrid.HeaderBackColor = System.Drawing.Color.Gainsboro;
			this.funDataGrid.HeaderForeColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.funDataGrid.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.funDataGrid.Location = new System.Drawing.Point(0, 23);
			this.funDataGrid.Name = "funDataGrid";
			this.funDataGrid.ParentRowsVisible = false;
			this.funDataGrid.RowHeadersVisible = false;
			this.funDataGrid.RowHeaderWidth = 15;
			this.funDataGrid.SelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.funDataGrid.SelectionForeColor = System.Drawing.Color.White;
			this.funDataGrid.Size = new System.Drawing.Size(688, 153);
			this.funDataGrid.TabIndex = 0;
			this.funDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									this.tableStyle});
			// 
			// tableStyle
			// 
			this.tableStyle.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(245)), ((System.Byte)(255)));
			this.tableStyle.BackColor = System.Drawing.Color.White;
			this.tableStyle.DataGrid = this.funDataGrid;
			this.tableStyle.ForeColor = System.Drawing.Color.Black;
			this.tableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																										  this.imageColumn1,
																										  this.labelColumn1,
																										  this.labelColumn2,
																										  this.labelColumn5,
																										  this.labelColumn7,
																										  this.labelColumn3});
			this.tableStyle.GridLineColor = System.Drawing.Color.Gainsboro;
			this.tableStyle.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.tableStyle.HeaderBackColor = System.Drawing.Color.Gainsboro;
			this.tableStyle.HeaderForeColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.tableStyle.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.tableStyle.MappingName = "CActivity";
			this.tableStyle.MaxSizeColumns = new string[] {
															  "Message",
															  "Status",
															  "Message",
															  "Message",
															  "Message",
															  "Message",
															  "Message",
															  "Message",
															  "Message"};
			this.tableStyle.RowHeadersVisible = false;
			this.tableStyle.RowHeaderWidth = 15;
			this.tableStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.tableStyle.SelectionForeColor = System.Drawing.Color.White;
			this.tableStyle.UseMaxSizeColumns = true;
			// 
			// imageColumn1
			// 
			this.imageColumn1.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.imageColumn1.AlwaysVisible = true;
			this.imageColumn1.BackColor = System.Drawing.SystemColors.Window;
			this.imageColumn1.ContextMenu = null;
			this.imageColumn1.FillCellWithBackColor = false;
			this.imageColumn1.ImageIndex = -1;
			this.imageColumn1.ImageList = this.imageList;
			this.imageColumn1.MappingName = "projectInfoIconIndex";
			this.imageColumn1.RespectReadOnly = true;
			this.imageColumn1.ShowCellMargins = true;
			this.imageColumn1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
			this.imageColumn1.SmoothScrolling = true;
			this.imageColumn1.UsingDataForImageIndex = true;
			this.imageColumn1.UsingTableStyleColors = false;
			this.imageColumn1.VisibleInParentRow = true;
			this.imageColumn1.Width = 75;
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// labelColumn1
			// 
			this.labelColumn1.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.labelColumn1.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.labelColumn1.BackColor = System.Drawing.SystemColors.Window;
			this.labelColumn1.ContextMenu = null;
			this.labelColumn1.DisabledWhenReadOnly = false;
			this.labelColumn1.ForeColor = System.Drawing.Color.Black;
			this.labelColumn1.Format = "F2";
			this.labelColumn1.HeaderText = "Job";
			this.labelColumn1.MappingName = "projectInfoName";
			this.labelColumn1.RespectReadOnly = true;
			this.labelColumn1.SmoothScrolling = true;
			this.labelColumn1.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.labelColumn1.Text = "";
			this.labelColumn1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelColumn1.UsingDataForText = true;
			this.labelColumn1.UsingTableStyleColors = true;
			this.labelColumn1.Width = 75;
			this.labelColumn1.WordWrap = false;
			// 
			// labelColumn2
			// 
			this.labelColumn2.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.labelColumn2.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.labelColumn2.BackColor = System.Drawing.SystemColors.Window;
			this.labelColumn2.ContextMenu = null;
			this.labelColumn2.DisabledWhenReadOnly = false;
			this.labelColumn2.ForeColor = System.Drawing.Color.Black;
			this.labelColumn2.Format = "F2";
			this.labelColumn2.HeaderText = "Job Id";
			this.labelColumn2.MappingName = "projectInfoId";
			this.labelColumn2.RespectReadOnly = true;
			this.labelColumn2.SmoothScrolling = true;
			this.labelColumn2.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.labelColumn2.Text = "";
			this.labelColumn2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelColumn2.UsingDataForText = true;
			this.labelColumn2.UsingTableStyleColors = true;
			this.labelColumn2.Width = 75;
			this.labelColumn2.WordWrap = false;
			// 
			// labelColumn5
			// 
			this.labelColumn5.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.labelColumn5.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.labelColumn5.BackColor = System.Drawing.SystemColors.Window;
			this.labelColumn5.ContextMenu = null;
			this.labelColumn5.DisabledWhenReadOnly = false;
			this.labelColumn5.ForeColor = System.Drawing.Color.Black;
			this.labelColumn5.Format = "F2";
			this.labelColumn5.HeaderText = "Vessel";
			this.labelColumn5.MappingName = "projectInfoTargetName";
			this.labelColumn5.RespectReadOnly = true;
			this.labelColumn5.SmoothScrolling = true;
			this.labelColumn5.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.labelColumn5.Text = "";
			this.labelColumn5.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelColumn5.UsingDataForText = true;
			this.labelColumn5.UsingTableStyleColors = true;
			this.labelColumn5.Width = 75;
			this.labelColumn5.WordWrap = false;
			// 
			// labelColumn7
			// 
			this.labelColumn7.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.labelColumn7.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.labelColumn7.BackColor = System.Drawing.SystemColors.Window;
			this.labelColumn7.ContextMenu = null;
			this.labelColumn7.DisabledWhenReadOnly = false;
			this.labelColumn7.ForeColor = System.Drawing.Color.Black;
			this.labelColumn7.Format = "F2";
			this.labelColumn7.HeaderText = "Status";
			this.labelColumn7.MappingName = "status";
			this.labelColumn7.RespectReadOnly = true;
			this.labelColumn7.SmoothScrolling = true;
			this.labelColumn7.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.labelColumn7.Text = "";
			this.labelColumn7.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelColumn7.UsingDataForText = true;
			this.labelColumn7.UsingTableStyleColors = true;
			this.labelColumn7.Width = 200;
			this.labelColumn7.WordWrap = false;
			// 
			// labelColumn3
			// 
			this.labelColumn3.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.labelColumn3.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.labelColumn3.BackColor = System.Drawing.SystemColors.Window;
			this.labelColumn3.ContextMenu = null;
			this.labelColumn3.DisabledWhenReadOnly = false;
			this.labelColumn3.ForeColor = System.Drawing.Color.Black;
			this.labelColumn3.Format = "F2";
			this.labelColumn3.HeaderText = "Message";
			this.labelColumn3.MappingName = "message";
			this.labelColumn3.RespectReadOnly = true;
			this.labelColumn3.SmoothScrolling = true;
			this.labelColumn3.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.labelColumn3.Text = "";
			this.labelColumn3.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelColumn3.UsingDataForText = true;
			this.labelColumn3.UsingTableStyleColors = true;
			this.labelColumn3.Width = 75;
			this.labelColumn3.WordWrap = false;
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.progressTextBox,
																				 this.stopButton,
																				 this.startButton,
																				 this.label1,
																				 this.progressBar});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 176);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(688, 112);
			this.panel1.TabIndex = 1;
			// 
			// progressTextBox
			// 
			this.progressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.progressTextBox.Location = new System.Drawing.Point(8, 32);
			this.progressTextBox.Multiline = true;
			this.progressTextBox.Name = "progressTextBox";
			this.progressTextBox.ReadOnly = true;
			this.progressTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.progressTextBox.Size = new System.Drawing.Size(672, 46);
			this.progressTextBox.TabIndex = 4;
			this.progressTextBox.Text = "";
			// 
			// stopButton
			// 
			this.stopButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.stopButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.stopButton.Location = new System.Drawing.Point(608, 8);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(72, 20);
			this.stopButton.TabIndex = 1;
			this.stopButton.Text = "Sto&p";
			this.stopButton.Click += new System.EventHandler(this.stopMenuItem_Click);
			// 
			// startButton
			// 
			this.startButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.startButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.startButton.Location = new System.Drawing.Point(520, 8);
			this.startButton.Name = "startButton";
			this.startButton.Size = new System.Drawing.Size(72, 20);
			this.startButton.TabIndex = 0;
			this.startButton.Text = "&Start";
			this.startButton.Click += new System.EventHandler(this.startMenuItem_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 23);
			this.label1.TabIndex = 2;
			this.label1.Text = "Progress:";
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.progressBar.Location = new System.Drawing.Point(8, 85);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(672, 23);
			this.progressBar.TabIndex = 3;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.startMenuItem,
																						this.stopMenuItem});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// startMenuItem
			// 
			this.startMenuItem.Index = 0;
			this.startMenuItem.Text = "&Start";
			this.startMenuItem.Click += new System.EventHandler(this.startMenuItem_Click);
			// 
			// stopMenuItem
			// 
			this.stopMenuItem.Index = 1;
			this.stopMenuItem.Text = "Sto&p";
			this.stopMenuItem.Click += new System.EventHandler(this.stopMenuItem_Click);
			// 
			// operationLabel
			// 
			this.operationLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.operationLabel.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.operationLabel.Location = new System.Drawing.Point(0, 0);
			this.operationLabel.Name = "operationLabel";
			this.operationLabel.Size = new System.Drawing.Size(688, 23);
			this.operationLabel.TabIndex = 2;
			this.operationLabel.Text = "Operation";
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.Color.White;
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 173);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(688, 5);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// funGuiStandard
			// 
			this.funGuiStandard.Control = this;
			// 
			// OfflineTool
			// 
			this.ContextMenu = this.contextMenu;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.splitter1,
																		  this.funDataGrid,
																		  this.operationLabel,
																		  this.panel1});
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "OfflineTool";
			this.Size = new System.Drawing.Size(688, 288);
			((System.ComponentModel.ISupportInitialize)(this.funDataGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/* overrides */

		#region IControllerUser Members

		public override GALDALOR.BRIX.Win.PLA.IController Controller
		{
			get
			{
				// Handlers are attached when the controller is built here, and again each time
				// the tool is entered.
				if( _ctrl == null )
				{
					_ctrl = new PMOfflineController( this );

					// wire up states
					_ctrl.AsynchStateChanged += new EventHandler(ctrl_AsynchStateChanged);
					_ctrl.ProgressMessageChanged += new EventHandler(ctrl_ProgressMessageChanged);
					_ctrl.ProgressChanged += new EventHandler(ctrl_ProgressChanged);
				}

				return _ctrl;
			}

			set
			{
				// The setter casts with as, so a controller of another type leaves _ctrl null, and
				// the next get builds a fresh PMOfflineController and hooks it.
				_ctrl = value as PMOfflineController;
			}
		}

		#endregion

		public override void EnterTool()
		{
			// call base class
			base.EnterTool();

			// get operation enum value
			if( _operation == PMOfflineController.OperationEnum.Unknown )
				_operation = (PMOfflineController.OperationEnum)BxContext.GetEnumValueFromContext( OperationKey, typeof(PMOfflineController.OperationEnum), Controller.ToolContext, PMOfflineController.OperationEnum.Unknown );

			// The operation is read from the tool context only while it is still Unknown, so a
			// value set through Operation before entering wins. Unknown, or any unlisted value,
			// reaches the default label, and ToolEnabled is then false, so no auto-start follows.
			switch( Operation )
			{
				case PMOfflineController.OperationEnum.CheckOut:
					operationLabel.Text = "Job to Take Offline:";
					break;
				case PMOfflineController.OperationEnum.CheckIn:
					operationLabel.Text = "Job to Bring Online:";
					break;
				case PMOfflineController.OperationEnum.Discard:
					operationLabel.Text = "Job to Discard Offline Changes for:";
					break;
				case PMOfflineController.OperationEnum.ForceDiscard:
					operationLabel.Text = "Job to Forcibly Discard Offline Changes for:";
					break;
				default:
					operationLabel.Text = "Error: no operation";
					break;
			}

			// Fills the projectInfoIconIndex column, which imageColumn1 reads as an index into
			// imageList. The same _imageMap is passed on every call.
			UpdateIconIndices();

			PMOfflineController ctrl = (PMOfflineController)Controller;

			// wire up states again, as AfterLeave unhooks them
			ctrl.AsynchStateChanged -= new EventHandler(ctrl_AsynchStateChanged);
			// Removing a delegate that is not attached does nothing, so each remove-then-add pair
			// leaves exactly one handler attached, whether or not AfterLeave ran before.
			ctrl.AsynchStateChanged += new EventHandler(ctrl_AsynchStateChanged);
			ctrl.ProgressMessageChanged -= new EventHandler(ctrl_ProgressMessageChanged);
			ctrl.ProgressMessageChanged += new EventHandler(ctrl_ProgressMessageChanged);
			ctrl.ProgressChanged -= new EventHandler(ctrl_ProgressChanged);
			ctrl.ProgressChanged += new EventHandler(ctrl_ProgressChanged);

			// setup binding
			funDataGrid.SetDataBinding( ctrl.TypedDataSet, "CActivity" );
			// Asking BindingContext for the same source and member as the grid binding yields the
			// grid's DataView. Turning off new, delete and edit there makes the grid read-only.
			CurrencyManager tmpcm = (CurrencyManager)BindingContext[ctrl.TypedDataSet, "CActivity" ];
			DataView dv = (DataView)tmpcm.List;
			dv.AllowNew = false;
			dv.AllowDelete = false;
			dv.AllowEdit = false;

			// update UI
			UpdateUI();

			// start operation immediately
			if( AutoStart && ToolEnabled )
				Start();
		}

		/// <summary>
		/// ToolEnabled depends on the controller's ToolState, so a state change must recompute
		/// button enablement.
		/// </summary>
		public override void AfterStateChange()
		{
			// call base class
			base.AfterStateChange();

			// update UI also
			UpdateUI();
		}

		// clean up when tool is completed
		public override void AfterLeave()
		{
			// remove data binding
			funDataGrid.SetDataBinding( null, "" );
			// Resetting here makes the next EnterTool read the operation from the context again.
			_operation = PMOfflineController.OperationEnum.Unknown;

			// unhook
			_ctrl.AsynchStateChanged -= new EventHandler(ctrl_AsynchStateChanged);
			_ctrl.ProgressMessageChanged -= new EventHandler(ctrl_ProgressMessageChanged);
			_ctrl.ProgressChanged -= new EventHandler(ctrl_ProgressChanged);

			// call base class
			base.AfterLeave();
		}

		/* properties */

		public PMOfflineController.OperationEnum Operation
		{
			get
			{
				return _operation;
			}

			set
			{
				// Values not defined in the enum are rejected. Unknown is a defined member, so it
				// is still accepted.
				BxAssert.ArgRange( Enum.IsDefined( typeof(PMOfflineController.OperationEnum), value ), "value", value, String.Empty );
				_operation = value;
			}
		}

		public bool AutoStart
		{
			get
			{
				return _autoStart;
			}

			set
			{
				_autoStart = value;
			}
		}

		// optional OK and Cancel Buttons
		public Button ButtonOK
		{
			// ButtonOK and ButtonCancel are optional host buttons. UpdateUI enables Cancel while
			// no asynchronous operation is active, and OK only while the state is Ongoing.
			get
			{
				return _buttonOK;
			}

			set
			{
				_buttonOK = value;
			}
		}

		public Button ButtonCancel
		{
			get
			{
				return _buttonCancel;
			}

			set
			{
				_buttonCancel = value;
			}
		}

		/* commands */

		public void Start()
		{
			PMOfflineController ctrl = (PMOfflineController)Controller;

			// Only Discard and ForceDiscard ask for confirmation. Any answer other than OK returns
			// without calling the controller. CheckIn and CheckOut start directly.
			if( Operation == PMOfflineController.OperationEnum.Discard )
			{
				// confirm discard
				DialogResult result = MessageBox.Show( this,
					"By discarding the job, all changes made since the job was taken offline will be lost. Continue?",
					"Discard offline changes", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );
				if( result != DialogResult.OK )
					return;
			}
			else if( Operation == PMOfflineController.OperationEnum.ForceDiscard )
			{
				// confirm forced discard
				DialogResult result = MessageBox.Show( this,
					"By forcibly discarding the job, all changes the user has made made since the job was taken offline will be lost. Continue?",
					"Forcibly discard offline changes", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );
				if( result != DialogResult.OK )
					return;
			}

			// This method does not check ToolEnabled itself. The start button and menu item are
			// enabled only when it holds.
			ctrl.Start(Operation);
		}

		public void Stop()
		{
			PMOfflineController ctrl = (PMOfflineController)Controller;
			ctrl.Stop();
		}

		/* private members */

		private bool ToolEnabled
		{
			get
			{
				PMOfflineController ctrl = (PMOfflineController)Controller;
				// Unknown disables the tool before ToolState is even consulted.
				if( Operation == PMOfflineController.OperationEnum.Unknown )
					return false;
				
				// only enable when the tool is on top
				// otherwise the OperationControllerBase was not reset properly
				return ctrl.ToolState == ToolStateEnum.ReadWrite;
			}
		}

		private void UpdateUI()
		{
			PMOfflineController ctrl = (PMOfflineController)Controller;

			// enablement
			bool toolEnabled = ToolEnabled;
			// Stopped and started are not complements. If an operation is active but its state is
			// not Ongoing, both Start and Stop are disabled.
			bool controllerStopped = !ctrl.AsynchOperationActive;
			bool controllerStarted = ctrl.AsynchState == AsyncStateEnum.Ongoing;

			// update buttons' states
			startButton.Enabled = toolEnabled && controllerStopped;
			stopButton.Enabled = toolEnabled && controllerStarted;

			// The host buttons may be unset, so each one is touched only when present.
			if( ButtonCancel != null )
				ButtonCancel.Enabled = controllerStopped;

			if( ButtonOK != null )
				ButtonOK.Enabled = controllerStarted;
		}

		private void UpdateProgressMessage()
		{
			PMOfflineController ctrl = (PMOfflineController)Controller;
			progressTextBox.Text = ctrl.ProgressMessage;
		}

		private void UpdateProgress()
		{
			PMOfflineController ctrl = (PMOfflineController)Controller;
			// The bar keeps its default range of 0 to 100, so Progress must lie in that range or
			// setting Value throws ArgumentOutOfRangeException.
			progressBar.Value = ctrl.Progress;
		}

		private void UpdateIconIndices()
		{
			WorkflowToolsUtil.UpdateIconIndices( _ctrl.TypedDataSet, true, true, Controller.DesktopController.UserInfo, "projectInfoIconIndex", imageList, _imageMap );
		}

		/* event handlers */

		private void contextMenu_Popup(object sender, EventArgs e)
		{
			// Applies the same enablement rule as UpdateUI, but when the menu opens, since the
			// menu items are not updated anywhere else.
			PMOfflineController ctrl = (PMOfflineController)Controller;

			// enablement
			bool toolEnabled = ToolEnabled;
			bool controllerStopped = !ctrl.AsynchOperationActive;
			bool controllerStarted = ctrl.AsynchState == AsyncStateEnum.Ongoing;
		
			// update menu states
			startMenuItem.Enabled = toolEnabled && controllerStopped;
			stopMenuItem.Enabled = toolEnabled && controllerStarted;
		}

		/// <summary>
		/// This handler is shared by startButton and startMenuItem, and stopMenuItem_Click likewise
		/// by the Stop pair, so both routes go through the same confirmation.
		/// </summary>
		private void startMenuItem_Click(object sender, EventArgs e)
		{
			Start();
		}

		private void stopMenuItem_Click(object sender, EventArgs e)
		{
			Stop();
		}

		/// <summary>
		/// These three handlers are attached in the Controller getter and in EnterTool, and
		/// detached in AfterLeave. Each only refreshes the UI from the controller.
		/// </summary>
		private void ctrl_AsynchStateChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}
		
		private void ctrl_ProgressMessageChanged(object sender, EventArgs e)
		{
			UpdateProgressMessage();
		}

		private void ctrl_ProgressChanged(object sender, EventArgs e)
		{
			UpdateProgress();
		}

		/* private data */

		private PMOfflineController _ctrl;
		/// <summary>
		/// Starting at Unknown makes the first EnterTool take the operation from the tool context.
		/// </summary>
		private PMOfflineController.OperationEnum _operation = PMOfflineController.OperationEnum.Unknown;
		private bool _autoStart = false;
		private Button _buttonOK;
		private Button _buttonCancel;
		private FunDataGrid funDataGrid;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ContextMenu contextMenu;
		private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle tableStyle;
		private Assetta.ColumnStyles.LabelColumn labelColumn1;
		private Assetta.ColumnStyles.LabelColumn labelColumn2;
		private Assetta.ColumnStyles.LabelColumn labelColumn3;
		private System.Windows.Forms.MenuItem stopMenuItem;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.MenuItem startMenuItem;
		private Assetta.ColumnStyles.ImageColumn imageColumn1;
		private Assetta.ColumnStyles.LabelColumn labelColumn5;
		private Assetta.ColumnStyles.LabelColumn labelColumn7;
		private System.Windows.Forms.Label operationLabel;
		private System.Windows.Forms.ImageList imageList;
		/// <summary>
		/// Created with an initial capacity of 50 and handed to WorkflowToolsUtil.UpdateIconIndices
		/// on each entry.
		/// </summary>
		private Hashtable _imageMap = new Hashtable(50);
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.TextBox progressTextBox;
		private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard;
		private System.ComponentModel.IContainer components;
	}
}
