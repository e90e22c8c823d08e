using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Win.Toolbox;




namespace GALDALOR.BRIX.Workflow.Win.Editor
{
	internal class ProcessTemplateForm : GALDALOR.BRIX.Win.Toolbox.ToolForm
	{
		private ProcessTemplateController _controller;
		public ProcessTemplateController Controller
		{
			get
			{
				return _controller;
			}
			set
			{
				_controller = value;
			}
		}

		/// <summary>
		/// Initialize required by the Windows Form Designer
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		////constructor///
		public ProcessTemplateForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Form constructor with reference to DesktopController
		/// </summary>
		/// <param name="desktopController"></param>
		public ProcessTemplateForm(IDesktopController desktopController)
			: base(desktopController)
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();

			//create controller
			_controller = new ProcessTemplateController();
			// Subscribing before Initialise means any file-name change raised during
			// initialisation still updates the caption.
			_controller.FileNameChanged += new System.EventHandler(_controller_FileNameChanged);
			//initialise conmtroller
			_controller.Initialise(Guid.NewGuid(), ToolStateEnum.ReadWrite, null, desktopController);
			//Set child control and controller in PLA layer
			base.SetToolChild(new ProcessTemplateTool(), null, _controller);
        }

		private void _controller_FileNameChanged(object sender, System.EventArgs e)
		{
			UpdateCaption();
		}

		/// <summary>
		/// Form constructor with reference to DesktopController and filename
		/// </summary>
		/// <param name="desktopController"></param>
		public ProcessTemplateForm(IDesktopController desktopController, string fileName)
			: base(desktopController)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//create controller with filename			
			_controller = new ProcessTemplateController(fileName);
			_controller.FileNameChanged += new System.EventHandler(_controller_FileNameChanged);
			//initialise controller
			_controller.Initialise(Guid.NewGuid(), ToolStateEnum.ReadWrite, null, desktopController);
			//Set child control and controller in PLA layer
			base.SetToolChild(new ProcessTemplateTool(), null, _controller);

			// The file-name constructor sets the caption right away, because the FileNameChanged
			// handler only runs on later changes. The parameterless-file constructor keeps the
			// designer text until the name changes.
			UpdateCaption();
		}

		public void UpdateView()
		{
			// This assumes the hosted tool is a ProcessTemplateTool; otherwise ptt is null and the
			// next call throws.
			ProcessTemplateTool ptt = this.Tool as ProcessTemplateTool;
			ptt.SetFoucus();
        }

		/// <summary>
		/// Document name.  Returns an empty string when the _controler is not initialised
		/// </summary>
		public string DocumentName
		{
			// A null or empty FileName falls back to "Process Template " plus the DocumentID, so
			// unsaved documents still get distinct names.
			get
			{
				if (_controller == null)
					return "";
                else if (_controller.FileName != null && _controller.FileName.Length > 0)
					return _controller.FileName;
				else
                    return "Process Template " + _controller.DocumentID.ToString();
			}
		}

		/// <summary>
		/// The caption is the document name plus "*" while the controller is dirty. It is copied to
		/// the MDI parent so the main window shows the active document.
		/// </summary>
		private void UpdateCaption()
		{
			// This returns early when no controller is set, since DocumentName and IsDirty both
			// need one.
			if (_controller == null) return;
			this.Text = this.DocumentName;
			if (_controller.IsDirty)
				this.Text += "*";
			if(this.MdiParent != null) this.MdiParent.Text = this.Text;
		}

		private void ProcessTemplateForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Unsaved state is checked two ways: pending rows in the workflow data set, or the
			// controller's own dirty flag. Either one triggers the prompt.
			if (_controller.WorkflowDataSet.HasChanges() || _controller.IsDirty)
			{
				// Yes saves and lets the form close, No closes without saving, and Cancel sets
				// e.Cancel so the form stays open.
				switch (MessageBox.Show(this, "Do you want to Save changes to " + this.DocumentName + "?", "Brix Workflow Template Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk))
				{
					case DialogResult.Yes:
						_controller.Save();
						break;
					case DialogResult.No:
						break;
					case DialogResult.Cancel:
						e.Cancel = true;
						break;

				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessTemplateForm));
			this.SuspendLayout();
			// 
			// ProcessTemplateForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(545, 483);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ProcessTemplateForm";
			this.Text = "ProcessTemplateForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProcessTemplateForm_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
