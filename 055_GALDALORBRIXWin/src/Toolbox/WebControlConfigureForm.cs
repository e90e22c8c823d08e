/*
 * Dialog for configuring a web control: start URL, tool context, parameter update, ticket
 * propagation, navigation menu, forms authentication cookie name and a collection of web
 * parameters. Each public property reads or writes its control directly, so a caller sets values
 * before showing the dialog and reads them back after it closes. OK and Cancel set DialogResult
 * and are also the form's accept and cancel buttons, so Enter and Escape close it.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.Toolbox
{
	internal class WebControlConfigureForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkEnableUpdate;
		private System.Windows.Forms.Label label2;
		private GALDALOR.BRIX.Win.PLA.ContextEditor contextEditor1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtURL;
		private System.Windows.Forms.CheckBox chkEnableToolContext;
		private System.Windows.Forms.CheckBox chkPropagateTicket;
		private System.Windows.Forms.CheckBox chkShowNavigationMenu;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtFormsAuthenticationCookieName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	
		/// <summary>
		/// The controls are created here, so every property below depends on this running first.
		/// </summary>
		public WebControlConfigureForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
	
		public bool EnableToolContext
		{
			get { return chkEnableToolContext.Checked; }
			set { chkEnableToolContext.Checked = value;}
		}
	
		public bool EnableUpdate
		{
			get { return chkEnableUpdate.Checked; }
			set { chkEnableUpdate.Checked = value;}
		}
	
		public bool PropagateTicket
		{
			get { return chkPropagateTicket.Checked; }
			set { chkPropagateTicket.Checked = value;}
		}
	
		public string FormsAuthenticationCookieName
		{
			get { return txtFormsAuthenticationCookieName.Text; }
			set { txtFormsAuthenticationCookieName.Text = value;}
		}
	
		public  bool ShowNavigation
		{
			get { return chkShowNavigationMenu.Checked; }
			set { chkShowNavigationMenu.Checked = value;}
		}
	
		public  string URL
		{
			get { return txtURL.Text; }
			set { txtURL.Text = value;}
		}
	
		/// <summary>
		/// Goes through the context editor's own get and update calls rather than keeping a
		/// separate field.
		/// </summary>
		public  Basis.ContextPropertyCollection WebParams
		{
			get { return contextEditor1.GetInternalContext(); }
			set { contextEditor1.UpdateInternalContext(value); }
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the base call disposes the child
			// controls.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.chkEnableUpdate = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.contextEditor1 = new GALDALOR.BRIX.Win.PLA.ContextEditor();
			this.txtURL = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkEnableToolContext = new System.Windows.Forms.CheckBox();
			this.chkPropagateTicket = new System.Windows.Forms.CheckBox();
			this.chkShowNavigationMenu = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtFormsAuthenticationCookieName = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Start page";
			// 
			// chkEnableUpdate
			// 
			this.chkEnableUpdate.Location = new System.Drawing.Point(8, 72);
			this.chkEnableUpdate.Name = "chkEnableUpdate";
			this.chkEnableUpdate.Size = new System.Drawing.Size(248, 24);
			this.chkEnableUpdate.TabIndex = 3;
			this.chkEnableUpdate.Text = "Enable update of parameters from web page";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(5, 185);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "Web parameters";
			// 
			// contextEditor1
			// 
			this.contextEditor1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.contextEditor1.EnableEditing = true;
			this.contextEditor1.EnablePMAImport = false;
			this.contextEditor1.Location = new System.Drawing.Point(0, 204);
			this.contextEditor1.Name = "contextEditor1";
			this.contextEditor1.Size = new System.Drawing.Size(483, 152);
			this.contextEditor1.TabIndex = 7;
			// 
			// txtURL
			// 
			this.txtURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtURL.Location = new System.Drawing.Point(64, 16);
			this.txtURL.Name = "txtURL";
			this.txtURL.Size = new System.Drawing.Size(411, 20);
			this.txtURL.TabIndex = 1;
			this.txtURL.Text = @"http://";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(307, 362);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(395, 362);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "&Cancel";
			// 
			// chkEnableToolContext
			// 
			this.chkEnableToolContext.Location = new System.Drawing.Point(8, 48);
			this.chkEnableToolContext.Name = "chkEnableToolContext";
			this.chkEnableToolContext.Size = new System.Drawing.Size(232, 24);
			this.chkEnableToolContext.TabIndex = 2;
			this.chkEnableToolContext.Text = "Enable Tool Context";
			// 
			// chkPropagateTicket
			// 
			this.chkPropagateTicket.Location = new System.Drawing.Point(8, 96);
			this.chkPropagateTicket.Name = "chkPropagateTicket";
			this.chkPropagateTicket.Size = new System.Drawing.Size(152, 24);
			this.chkPropagateTicket.TabIndex = 4;
			this.chkPropagateTicket.Text = "Propagate security ticket";
			// 
			// chkShowNavigationMenu
			// 
			this.chkShowNavigationMenu.Location = new System.Drawing.Point(8, 149);
			this.chkShowNavigationMenu.Name = "chkShowNavigationMenu";
			this.chkShowNavigationMenu.Size = new System.Drawing.Size(152, 24);
			this.chkShowNavigationMenu.TabIndex = 5;
			this.chkShowNavigationMenu.Text = "Show Navigation Menu";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 123);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(187, 13);
			this.label3.TabIndex = 11;
			this.label3.Text = "Name of Forms Authentication cookie:";
			// 
			// txtFormsAuthenticationCookieName
			// 
			this.txtFormsAuthenticationCookieName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtFormsAuthenticationCookieName.Location = new System.Drawing.Point(202, 123);
			this.txtFormsAuthenticationCookieName.Name = "txtFormsAuthenticationCookieName";
			this.txtFormsAuthenticationCookieName.Size = new System.Drawing.Size(180, 20);
			this.txtFormsAuthenticationCookieName.TabIndex = 12;
			// 
			// WebControlConfigureForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(483, 392);
			this.Controls.Add(this.txtFormsAuthenticationCookieName);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.chkShowNavigationMenu);
			this.Controls.Add(this.chkPropagateTicket);
			this.Controls.Add(this.chkEnableToolContext);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtURL);
			this.Controls.Add(this.contextEditor1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.chkEnableUpdate);
			this.Controls.Add(this.label1);
			this.Name = "WebControlConfigureForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Web control configuration";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
