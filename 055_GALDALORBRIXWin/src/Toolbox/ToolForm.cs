/*
 * Hosts one tool control in a dialog, along with an OK/Cancel panel, a shortcut toolbar and a
 * ToolContainer that does the real activation work. Callers pick the tool through Tool or a
 * SetToolChild overload, and may also call Initialise, ToolState, ToolId or FormatToolForm. The
 * Load handler then sizes the panels and activates the tool through the container. Once activated,
 * the form refuses any new tool, state or id. Closing runs the overridable BeforeDeactivateTool
 * hook and then container deactivation, and cancels the close if either refuses. Subclasses plug
 * in through the four virtual Before/After methods.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Summary description for ToolForm.
	/// </summary>
	public class ToolForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private GALDALOR.BRIX.Win.Toolbox.ResourcesToolBar resourcesToolBar1;
		private GALDALOR.BRIX.Win.Toolbox.ResourcesBar resourcePanel;
		private System.Windows.Forms.Splitter splitter1;
		private GALDALOR.BRIX.Win.Toolbox.ToolContainer toolContainer1;
		/// <summary>
		/// Holds the tool control, its interface casts, id, context and controller. It stays null
		/// until Tool or SetToolChild assigns it.
		/// </summary>
		private ToolInfo _tool;
		private ToolStateEnum _toolState = ToolStateEnum.ReadWrite;
		/// <summary>
		/// Set true only after a successful ActivateTool in Load and never reset in this class. It
		/// guards the setters and stops Load from running twice.
		/// </summary>
		private bool activated = false;
		/// <summary>
		/// Only read by UpdatePanels during Load, so a change after Load does not show or hide the
		/// panel.
		/// </summary>
		private bool _showButtons = false;

		[Obsolete("Using the ToolForm constructor without parameters will not propagate the DesktopController to the tool. Use the ToolForm(this.DesktopController) instead")]
		public ToolForm() : this(null)
		{
		}

		public ToolForm(GALDALOR.BRIX.Win.PLA.IDesktopController desktopController)
		{
			InitializeComponent();
			// An empty setting skips the file check, and the icon from InitializeComponent stays.
			string iconFilePath = BxContext.GetStringValueFromAppSettings("ExplorerIcon",string.Empty);
			if (iconFilePath.Length > 0 && System.IO.File.Exists(iconFilePath))
			{
				System.Drawing.Icon icon = new System.Drawing.Icon(iconFilePath);
				this.Icon = icon;
			}
			// Must follow InitializeComponent, which sets the container's DesktopController to
			// null.
			this.toolContainer1.DesktopController = desktopController;
			this.splitter1.Visible = false;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolForm));
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.resourcesToolBar1 = new GALDALOR.BRIX.Win.Toolbox.ResourcesToolBar();
			this.resourcePanel = new GALDALOR.BRIX.Win.Toolbox.ResourcesBar();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.toolContainer1 = new GALDALOR.BRIX.Win.Toolbox.ToolContainer();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Controls.Add(this.buttonOK);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Location = new System.Drawing.Point(0, 390);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(584, 40);
			this.panelButtons.TabIndex = 2;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.CausesValidation = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(488, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
			this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(400, 8);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "&OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// resourcesToolBar1
			// 
			this.resourcesToolBar1.AllowDrop = true;
			this.resourcesToolBar1.BackColor = System.Drawing.SystemColors.Window;
			this.resourcesToolBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.resourcesToolBar1.Location = new System.Drawing.Point(0, 0);
			this.resourcesToolBar1.Name = "resourcesToolBar1";
			this.resourcesToolBar1.RightAligned = true;
			this.resourcesToolBar1.Shortcuts = null;
			this.resourcesToolBar1.ShortcutsVisualisation = GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum.FlatHorizontalToolBar;
			this.resourcesToolBar1.Size = new System.Drawing.Size(584, 26);
			this.resourcesToolBar1.TabIndex = 3;
			// 
			// resourcePanel
			// 
			this.resourcePanel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(104)), ((System.Byte)(126)), ((System.Byte)(217)));
			this.resourcePanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.resourcePanel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.resourcePanel.HeaderEndColor = System.Drawing.Color.FromArgb(((System.Byte)(49)), ((System.Byte)(106)), ((System.Byte)(197)));
			this.resourcePanel.HeaderStartColor = System.Drawing.Color.FromArgb(((System.Byte)(49)), ((System.Byte)(106)), ((System.Byte)(197)));
			this.resourcePanel.HeaderTextColor = System.Drawing.Color.White;
			this.resourcePanel.HorizontalItemSpacing = 1;
			this.resourcePanel.Location = new System.Drawing.Point(384, 26);
			this.resourcePanel.Name = "resourcePanel";
			this.resourcePanel.SelectedId = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.resourcePanel.Shortcuts = null;
			this.resourcePanel.ShortcutsEnabled = true;
			this.resourcePanel.Size = new System.Drawing.Size(200, 364);
			this.resourcePanel.SkinPrefix = null;
			this.resourcePanel.TabIndex = 4;
			this.resourcePanel.VerticalItemSpacing = 4;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter1.Location = new System.Drawing.Point(381, 26);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 364);
			this.splitter1.TabIndex = 5;
			this.splitter1.TabStop = false;
			// 
			// toolContainer1
			// 
			this.toolContainer1.ActiveTool = null;
			this.toolContainer1.DebugToolCLRType = "";
			this.toolContainer1.DesktopController = null;
			this.toolContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolContainer1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.toolContainer1.ForeColor = System.Drawing.Color.Black;
			this.toolContainer1.Location = new System.Drawing.Point(0, 26);
			this.toolContainer1.Name = "toolContainer1";
			this.toolContainer1.Size = new System.Drawing.Size(381, 364);
			this.toolContainer1.TabIndex = 0;
			// 
			// ToolForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(584, 430);
			this.Controls.Add(this.toolContainer1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.resourcePanel);
			this.Controls.Add(this.resourcesToolBar1);
			this.Controls.Add(this.panelButtons);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ToolForm";
			this.Text = "Tool Form Dialog";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ToolForm_Closing);
			this.Load += new System.EventHandler(this.ToolForm_Load);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		[DefaultValue(false)]
		public bool ShowButtons
		{
			get {return _showButtons;}
			set {_showButtons = value;}
		}

		public System.Windows.Forms.Button ButtonOK
		{
			get {return this.buttonOK;}
		}

		public System.Windows.Forms.Button ButtonCancel
		{
			get {return this.buttonCancel;}
		}

		public System.Windows.Forms.Control Tool
		{
			get 
			{
				if (_tool == null) return null;
				else return _tool.UserControl;
			}
			set
			{
				if (activated) throw new InvalidOperationException("Cannot set Tool when the tool is activated.");
				// Each assignment builds a fresh ToolInfo, which drops any earlier context and
				// controller. Interfaces the control does not implement leave their fields null.
				_tool = new ToolInfo();
				_tool.UserControl = value;
				_tool.Tool = value as ITool;
				_tool.SimpleTool = value as ISimpleTool;
				_tool.CtrlTool = value as ICtrlTool;
				_tool.ToolId = System.Guid.NewGuid();
				_tool.InitialiseController = true;
			}
		}

		public GALDALOR.BRIX.Win.PLA.ToolStateEnum ToolState
		{
			get {return this._toolState;}
			set 
			{
				if (activated) throw new InvalidOperationException("Cannot set ToolState when the tool is activated.");
				_toolState = value;
			}
		}
		
		public GALDALOR.BRIX.Win.PLA.IDesktopController DesktopController
		{
			get { return this.toolContainer1.DesktopController; }
		}

		public System.Guid ToolId
		{
			get
			{
				if (_tool == null) return System.Guid.Empty;
				else return _tool.ToolId;
			}
			set
			{
				if (activated) throw new InvalidOperationException("Cannot set ToolId when the tool is activated.");
				// _tool is used without a null check, so Tool or SetToolChild must run before this
				// setter.
				_tool.ToolId = value;
			}
		}

		public ContextPropertyCollection ToolContext
		{
			get
			{
				if (_tool == null) return null;
				else return _tool.ToolContext;
			}
		}

		public bool ReadOnly
		{
			// Any state other than ReadWrite counts as read-only. The setter writes _toolState
			// directly.
			get
			{
				// Read Write
				if (this._toolState == ToolStateEnum.ReadWrite ) return false;
				return true;
			}
			set
			{
				if (value == true)
				{
					this._toolState = ToolStateEnum.ReadOnly;
				}
				else
				{
					this._toolState = ToolStateEnum.ReadWrite;
				}
			}
		}

		public void Initialise(GALDALOR.BRIX.Win.PLA.IDesktopController desktopController, ContextPropertyCollection toolContext, GALDALOR.BRIX.Win.PLA.IController controller)
		{
			// The XOR passes only when exactly one argument is null. With a context and a null
			// controller, true ^ false is true, so nothing is thrown. Two nulls or two values
			// throw.
			if (!((controller == null) ^ (toolContext == null))) throw new ApplicationException("Exactly one of toolcontext or controller can be non-null");
			this.toolContainer1.DesktopController = desktopController;
			// With no tool chosen yet, only the desktop controller is stored.
			if (this._tool != null)
			{
				this._tool.ToolContext = toolContext;
				this._tool.Controller = controller;
			}
		}

		public void SetToolChild(string clrType)
		{
			// A fresh empty context plus a null controller satisfies the one-of-two rule in the
			// four-argument overload.
			SetToolChild(clrType, new ContextPropertyCollection(), null);
		}

		public void SetToolChild(System.Windows.Forms.Control ctrl)
		{
			SetToolChild(ctrl, new ContextPropertyCollection(), null);
		}

		public void SetToolChild(string clrType, GALDALOR.BRIX.Basis.ContextPropertyCollection toolContext, GALDALOR.BRIX.Win.PLA.IController controller)
		{
			if (activated) throw new InvalidOperationException("Cannot set a tool when an existing tool is activated.");

			Control ctrl = null;
			// Create the tool control from the CLR type
			try
			{
				ctrl = PLACommon.CreateControlFromType(clrType,true);
			}
			catch (Exception e)
			{
				// On failure the error is logged and the method returns, leaving the form's
				// previous tool in place.
				PLACommon.LogException("ToolForm.SetToolChild", "Could not create the tool with CLR type " + clrType, e, DesktopController, null, true);
				return;
			}

			SetToolChild(ctrl, toolContext, controller);
		}

		public void SetToolChild(ToolStateEnum toolState, string toolCLRType, GALDALOR.BRIX.Basis.ContextPropertyCollection toolContext, string serviceId, bool unavailableWhenNoAccess, bool unavailableWhenOffline)
		{			
			if (activated) throw new InvalidOperationException("Cannot set a tool when an existing tool is activated.");

			Control ctrl = null;
			try
			{
				// need to do the security test first incase we need
				// to override the tool
				bool isTool = true;
				
				// Both calls can replace the type, context and state through ref. The control
				// built next uses whatever values they leave.
				toolContainer1.VerifyUserAccess(serviceId, ref toolCLRType, ref isTool, ref toolContext, ref toolState, unavailableWhenNoAccess);
				toolContainer1.AdjustToolCLRType(ref toolCLRType, ref isTool, ref toolContext, ref toolState, unavailableWhenOffline);
				// Create the tool control from the CLR type
				ctrl = toolContainer1.CreateControlOrMessageTool(toolCLRType, toolContext); 

			}
			catch (Exception e)
			{
				PLACommon.LogException("ToolForm.SetToolChild", "Could not create the tool with CLR type " + toolCLRType, e, DesktopController, null, true);
				return;
			}

			// The toolState worked out above is stored on the form, replacing the ToolState value.
			this._toolState = toolState;
			// The controller is null here, so toolContext must not be null, or the next overload
			// throws.
			SetToolChild(ctrl, toolContext, null);
		}
		
		public void SetToolChild(System.Windows.Forms.Control ctrl, GALDALOR.BRIX.Basis.ContextPropertyCollection toolContext, GALDALOR.BRIX.Win.PLA.IController controller)
		{
			if (activated) throw new InvalidOperationException("Cannot set a tool when an existing tool is activated.");
			// Check parameters
			if (!((controller == null) ^ (toolContext == null))) throw new ApplicationException("Exactly one of toolcontext or controller can be non-null");

			// The form is sized from the control, plus the caption and three borders. For example,
			// a 400x300 control with an 18-pixel caption and 1-pixel borders gives a 403x321 form.
			this.Size = ctrl.Size;
			this.Height = this.Height + (SystemInformation.CaptionHeight + 3*SystemInformation.BorderSize.Height);
			this.Width = this.Width + 3*SystemInformation.BorderSize.Width;
			// The Tool setter replaces _tool, so the controller and context must be assigned after
			// it.
			this.Tool = ctrl;
			this._tool.Controller = controller;
			this._tool.ToolContext = toolContext;
		}

		/// <summary>
		/// Sets the form size from a tool control without adding that control to the form. A
		/// 300x200 tool with buttons gives 320x260, with a minimum size of 106x86.
		/// </summary>
		public void FormatToolForm(System.Windows.Forms.Control tool, Boolean showButtons, bool resizable)
		{
			// Adding a fixed value of 20 to the width and height to add a boarder in the ToolForm. This solution will add an aesthetically
			// pleasing boarder on all four edges of the ToolForm
			int width = tool.Width + 20;
			int height = tool.Height + 20;
			if (showButtons) height = height + 40;

			this.Width = width;
			this.Height = height;
			// The minimum size is a third of the formatted size
			this.MinimumSize = new Size(width/3, height/3);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
            if (resizable)
            {
                this.FormBorderStyle = FormBorderStyle.Sizable;
            }
            else
            {
                this.MaximizeBox = false;
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
            }
			// Only stored here; UpdatePanels applies it when the form loads.
			this.ShowButtons = showButtons;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Runs inside Load's try block before activation, so an exception here is logged and
		/// reported like an activation failure.
		/// </summary>
		protected virtual void BeforeActivateTool()
		{
		}

		protected virtual void AfterActivateTool()
		{
		}

		/// <summary>
		/// Returning false cancels the close and keeps the tool active.
		/// </summary>
		protected virtual bool BeforeDeactivateTool()
		{
			return true;
		}

		protected virtual void AfterDeactivateTool()
		{
		}

		private void UpdatePanels()
		{
			if (!this._showButtons)
			{
				this.panelButtons.Visible = false;
			}
			else
			{
				// The form grows by the panel height, so the docked fill area keeps its size when
				// the bottom panel appears.
				this.Height = this.Height + this.panelButtons.Height;
				this.panelButtons.Visible = true;
			}
		}

		/// <summary>
		/// Only the toolbar is ever shown; the resource panel and splitter stay hidden in every
		/// branch.
		/// </summary>
		private void CreateShortcuts(ToolInfo toolInfo)
		{
			if(toolInfo == null || toolInfo.Tool == null)
			{
				this.resourcesToolBar1.Visible = false;
				this.splitter1.Visible = false;
				this.resourcePanel.Visible = false;
				return;
			}

			NavigationItem[] currShortcuts = toolInfo.Tool.Shortcuts;
			ShortCutVisualisationEnum visualisation = toolInfo.Tool.ShortcutsVisualisation;

			// Blank any ol' shortcuts
			this.resourcesToolBar1.Shortcuts = null;
			// Both holders are cleared first, so shortcuts from an earlier tool never remain.
			this.resourcePanel.Shortcuts = null;

			if(currShortcuts == null || currShortcuts.Length == 0)
			{
				// No shortcuts = no toolbar
				this.resourcesToolBar1.Visible = false;
				this.splitter1.Visible = false;
				this.resourcePanel.Visible = false;
			}
			else
			{
				this.resourcesToolBar1.Visible = true;
				this.splitter1.Visible = false;
				this.resourcePanel.Visible = false;
				// Create the appropriate shortcut holder
				resourcesToolBar1.Shortcuts = currShortcuts;
				resourcesToolBar1.ShortcutsVisualisation = visualisation;
				resourcesToolBar1.DrawBar();
			}
		}

		private bool ActivateTool()
		{
			if (_tool == null) return false;

			// If the container refuses, activated stays false, no shortcuts are built, and Load
			// skips AfterActivateTool.
			if (!this.toolContainer1.ActivateTool(this._tool.ToolId, this._toolState, this._tool.UserControl, this._tool.ToolContext, this._tool.Controller)) return false;

			// create the shortcuts
			this.CreateShortcuts(this._tool);

			activated = true;
			return true;
		}

		private bool DeactivateTool()
		{
			if (_tool == null) return true;
			// The out parameter writes the tool's final context back into ToolInfo, so ToolContext
			// reflects it after closing. With no tool, the method returns true so the form can
			// close.
			return toolContainer1.DeactivateTool(out _tool.ToolContext);
		}

		private void ToolForm_Load(object sender, System.EventArgs e)
		{
			// A second Load after activation, or a Load in the designer, does nothing.
			if (activated || this.DesignMode) return;

			// Alter size and visibility of GUI elements
			UpdatePanels();

			try
			{
				BeforeActivateTool();
				if (!ActivateTool()) return;
				AfterActivateTool();
			}
			catch (Exception ex)
			{
				PLACommon.LogException("ToolForm.ToolForm_Load", string.Empty, ex, DesktopController, null, true);
				// After the error, deactivation is tried and its result ignored. The form stays
				// open without an active tool.
				ErrorDialog.Show(this, "Cannot activate the tool due to an internal error.", "ToolForm Load");
				DeactivateTool();
				return;
			}

			// we don't want to have two close buttons if we end up shown as a popup
			if (!this.Modal)
				ButtonCancel.Click += new EventHandler(buttonCancel_Click);
		}

		/// <summary>
		/// Wired up only for non-modal forms, where the button's DialogResult alone does not close
		/// the form.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void ToolForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.DesignMode) return;
			try
			{
				// Either refusal sets e.Cancel, so the form stays open and the tool stays active.
				if (!BeforeDeactivateTool())
				{
					e.Cancel = true;
					return;
				}

				if (!DeactivateTool())
				{
					e.Cancel = true;
					return;
				}
				AfterDeactivateTool();
			}
			catch (Exception ex)
			{
				// No cancel is set here, so the close goes ahead after the error dialog.
				PLACommon.LogException("ToolForm.ToolForm_Closing", string.Empty, ex, DesktopController, null, true);
				ErrorDialog.Show(this, "Cannot deactivate the tool normally due to an internal error.  The tool is forcibly deactivated, this may cause loss of data.  Reactivating the tool may cause further errors.", 
					"ToolForm Close");
			}
		}
	}
}
