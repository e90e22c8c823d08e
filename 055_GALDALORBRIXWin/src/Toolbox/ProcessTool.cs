using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A tool that creates and controls a process
	/// </summary>
	public class ProcessTool : SimpleToolBase
	{
		#region Construction

		/// <summary>
		/// To register with the factory
		/// </summary>
		public ProcessTool()
		{
			InitializeComponent();			
		}

		/// <summary>
		/// Cleanup
		/// </summary>
		~ProcessTool()
		{
			Dispose(false);
		}

		/// <summary>
		/// Cleanup
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !IsDisposed)
			{
				try{
					if (_process != null)
					{
						StopProcess();						
					}					
				}
				catch{}
			}
			base.Dispose (disposing);
		}

		#endregion Construction
		#region Generated Code

		// ***********************************************************************************************
		// GENERATED CODE
		// Do not edit
		// ***********************************************************************************************
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox commandLineTextBox;
		private System.Windows.Forms.TextBox statusTextBox;
		private System.Diagnostics.Process process1;
		private System.Windows.Forms.Button btnOperation;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtApplication;
		private System.Windows.Forms.TextBox txtArguments;

		private void InitializeComponent()
		{
			this.commandLineTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.statusTextBox = new System.Windows.Forms.TextBox();
			this.process1 = new System.Diagnostics.Process();
			this.btnOperation = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.txtApplication = new System.Windows.Forms.TextBox();
			this.txtArguments = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// commandLineTextBox
			// 
			this.commandLineTextBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.commandLineTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.commandLineTextBox.Location = new System.Drawing.Point(8, 80);
			this.commandLineTextBox.Multiline = true;
			this.commandLineTextBox.Name = "commandLineTextBox";
			this.commandLineTextBox.ReadOnly = true;
			this.commandLineTextBox.Size = new System.Drawing.Size(600, 88);
			this.commandLineTextBox.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Application:";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.Location = new System.Drawing.Point(16, 184);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 23);
			this.label2.TabIndex = 6;
			this.label2.Text = "Status:";
			// 
			// statusTextBox
			// 
			this.statusTextBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.statusTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.statusTextBox.Location = new System.Drawing.Point(80, 184);
			this.statusTextBox.Name = "statusTextBox";
			this.statusTextBox.ReadOnly = true;
			this.statusTextBox.Size = new System.Drawing.Size(528, 14);
			this.statusTextBox.TabIndex = 7;
			// 
			// process1
			// 
			this.process1.StartInfo.Domain = "";
			this.process1.StartInfo.LoadUserProfile = false;
			this.process1.StartInfo.Password = null;
			this.process1.StartInfo.StandardErrorEncoding = null;
			this.process1.StartInfo.StandardOutputEncoding = null;
			this.process1.StartInfo.UserName = "";
			this.process1.SynchronizingObject = this;
			// 
			// btnOperation
			// 
			this.btnOperation.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOperation.BackColor = System.Drawing.SystemColors.Control;
			this.btnOperation.Location = new System.Drawing.Point(536, 8);
			this.btnOperation.Name = "btnOperation";
			this.btnOperation.Size = new System.Drawing.Size(75, 23);
			this.btnOperation.TabIndex = 4;
			this.btnOperation.Text = "Start";
			this.btnOperation.UseVisualStyleBackColor = true;
			this.btnOperation.Click += new System.EventHandler(this.btnOperation_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 34);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 23);
			this.label3.TabIndex = 2;
			this.label3.Text = "Arguments:";
			// 
			// txtApplication
			// 
			this.txtApplication.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtApplication.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtApplication.Location = new System.Drawing.Point(88, 8);
			this.txtApplication.Name = "txtApplication";
			this.txtApplication.Size = new System.Drawing.Size(432, 14);
			this.txtApplication.TabIndex = 1;
			// 
			// txtArguments
			// 
			this.txtArguments.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtArguments.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtArguments.Location = new System.Drawing.Point(88, 34);
			this.txtArguments.Name = "txtArguments";
			this.txtArguments.Size = new System.Drawing.Size(432, 14);
			this.txtArguments.TabIndex = 3;
			// 
			// ProcessTool
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.txtArguments);
			this.Controls.Add(this.txtApplication);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnOperation);
			this.Controls.Add(this.statusTextBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.commandLineTextBox);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "ProcessTool";
			this.Size = new System.Drawing.Size(616, 216);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion  Generated Code

		#region Member Variables

		/// <summary>
		/// This key is used to get the full application to run from the ToolContext
		/// </summary>
		public const string CommandLineKey = "ProcessCommandLine";
		/// <summary>
		/// This key is used to get the arguments to run from the ToolContext
		/// </summary>
		public const string ArgumentsKey = "ProcessArguments";
		/// <summary>
		/// This key is used to get the setting of whether the tool allows the lifetime of the 
		/// associated process to be extended
		/// </summary>
		public const string ExtendedLifetimeKey = "ExtendedLifetime";

		private bool allowExtendedLifetime = false;
		private Process _process = null;

		#endregion  Member Variables

		#region ISimpleTool Overrides

		/// <summary>
		/// Enter the tool
		/// </summary>
		public override void EnterTool()
		{						
			if (_process == null)
			{				
				txtApplication.Text = BxContext.GetStringValueFromContext(CommandLineKey, ToolContext, string.Empty);
                if (ToolContext != null) txtApplication.Text = ToolContext.Expand(txtApplication.Text, false);
				txtArguments.Text = BxContext.GetStringValueFromContext(ArgumentsKey, ToolContext, string.Empty);
                if (ToolContext != null) txtArguments.Text = ToolContext.Expand(txtArguments.Text, false);

				allowExtendedLifetime = BxContext.GetBoolValueFromContext(ExtendedLifetimeKey, ToolContext, false);
			
				EnableBasedOnState();
			}
			base.EnterTool ();
		}
	
		/// <summary>
		/// Leave the tool
		/// </summary>
		/// <returns></returns>
		public override bool BeforeLeave()
		{						
			if (ToolContext != null && ToolContext.ContainsKey(CommandLineKey))
				ToolContext[CommandLineKey].Value = txtApplication.Text;
			if (ToolContext != null && ToolContext.ContainsKey(ArgumentsKey))
				ToolContext[ArgumentsKey].Value = txtArguments.Text;
						
			if (!base.BeforeLeave())
				return false;

			if (allowExtendedLifetime)
				return true;
					
			if (!CanStopProcess())
				return false;
	
			return true;
		}

		/// <summary>
		/// Notification after having left the tool
		/// </summary>
		public override void AfterLeave()
		{			
			base.AfterLeave ();
			if (!allowExtendedLifetime)
				StopProcess ();
		}
		
		/// <summary>
		/// Notification of imminent state change
		/// </summary>
		public override bool BeforeStateChange(ToolStateEnum newState)
		{
			if (!base.BeforeStateChange(newState))
				return false;

			if (newState != ToolStateEnum.ReadWrite)
			{
				if (_process != null && !_process.HasExited && !CanStopProcess())
					return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Notification of state change
		/// </summary>
		public override void AfterStateChange()
		{	
			// Sanity check
			if (ToolState != ToolStateEnum.ReadWrite)
				StopProcess();

			EnableBasedOnState();
			base.AfterStateChange ();
		}

		/// <summary>
		/// Eventhandler for the _process exited event
		/// </summary>
		private void _process_Exited(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler(_process_Exited), new object[]{sender, e});				
			}
			else
			{
				if (_process != null)
				{
					_process.Dispose();
					_process = null;
				}
				statusTextBox.Text = "Stopped";
				btnOperation.Text = "Start";
			}
		}

		/// <summary>
		/// Eventhandler for the start/stop button
		/// </summary>
		private void btnOperation_Click(object sender, EventArgs e)
		{
			if (_process == null)
				StartProcess ();
			else
				StopProcess ();				
		}

		// starts the process
		private void StartProcess()
		{
			if (_process != null && !_process.HasExited)
				return;

			// Get executable
			string exe = txtApplication.Text;
			
			// Get arguments
			string args = txtArguments.Text;
			commandLineTextBox.Text = exe + " " + args;

			Process p = new Process();
			p.StartInfo.FileName = exe;
			p.StartInfo.Arguments = args;
			p.EnableRaisingEvents = true;
			p.SynchronizingObject = this;
			
			// Hook to handle closing of process
			p.Exited += new EventHandler(_process_Exited);

			try
			{
				// Start the process
				p.Start();
			}
			catch
			{
				p.Dispose();
				statusTextBox.Text = "Could not start process";
				return;
			}
			_process = p;	// Defer assigning to class variable until we are running

			// Everything looks good - set status			
			statusTextBox.Text = "Executing";
			btnOperation.Text = "Stop";
		}

		// determines whether the running process may be stopped
		private bool CanStopProcess()
		{
			if (_process == null || _process.HasExited)
				return true;	// We're allowed to stop nothing

			// Process is active - ask user whether he/she is certain the process should be terminated
			DialogResult result = MessageBox.Show("An operation requires the executable to be terminated.\nIs it OK to terminate the executable now?", "Terminate executable", MessageBoxButtons.OKCancel);
			return (result == DialogResult.OK);
		}

		// stops the running process
		private void StopProcess()
		{
			if (_process == null || _process.HasExited)
				return;

			if (!_process.CloseMainWindow())
				_process.Kill();
			_process = null;

			statusTextBox.Text = "Stopped";
			btnOperation.Text = "Start";
		}

		// enables/disables the user interface based on the tool state
		private void EnableBasedOnState()
		{
			if (ToolState != ToolStateEnum.ReadWrite || txtApplication.Text.Length == 0)
				btnOperation.Enabled = false;
			else
				btnOperation.Enabled = true;
		}
		
		/// <summary>
		/// Configure the tool
		/// </summary>
		/// <param name="toolContext">Current tool context or null</param>
		/// <returns>True if the tool was succesfully configured, otherwise false</returns>
		public override bool Configure(ref ContextPropertyCollection toolContext)
		{
			ProcessToolConfigureForm frm = new ProcessToolConfigureForm();
			ContextPropertyCollection ctx;
			if (toolContext == null) 
				ctx = new ContextPropertyCollection();
			else
				ctx = toolContext.Clone ();

			if (ctx.ContainsKey(CommandLineKey))
				frm.ApplicationPath = ctx[CommandLineKey].ValueAsString;

			if (ctx.ContainsKey(ArgumentsKey))
				frm.ApplicationArguments = ctx[ArgumentsKey].ValueAsString;

			if (ctx.ContainsKey(ExtendedLifetimeKey))
				frm.ExtendedProcessLifetime = (bool)ctx[ExtendedLifetimeKey].Value;

			bool ret = false;
			if (frm.ShowDialog () == DialogResult.OK)
			{
				if (toolContext == null)			
					toolContext = new ContextPropertyCollection();	

				if (toolContext.ContainsKey(CommandLineKey))
					toolContext[CommandLineKey].Value = frm.ApplicationPath;
				else
					toolContext[CommandLineKey] = new ContextProperty(CommandLineKey, frm.ApplicationPath);

				if (toolContext.ContainsKey(ArgumentsKey))
					toolContext[ArgumentsKey].Value = frm.ApplicationArguments;
				else
					toolContext[ArgumentsKey] = new ContextProperty(ArgumentsKey, frm.ApplicationArguments);

				if (toolContext.ContainsKey(ExtendedLifetimeKey))
					toolContext[ExtendedLifetimeKey].Value = frm.ExtendedProcessLifetime;
				else
					toolContext[ExtendedLifetimeKey] = new ContextProperty(ExtendedLifetimeKey, frm.ExtendedProcessLifetime);

				ret = true;				
			}
			frm.Dispose ();

			return ret;
		}

		#endregion  ISimpleTool Overrides
	}
}
