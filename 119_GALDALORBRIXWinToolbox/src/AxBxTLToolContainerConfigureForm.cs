/*
 * Dialog that edits a tool's configuration in two synchronised forms: dedicated fields for six
 * well-known settings, and a generic context property collection shown in the context editor. Each
 * field's change handler writes its value into the editor's context under a fixed underscore key.
 * In the other direction, editor events copy those keys back into the fields. Setting ToolContext
 * loads the editor first and then fills the fields from it. Reading ToolContext returns the
 * editor's context, which carries the field values as well.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Win.Toolbox
{
	internal class AxBxTLToolContainerConfigureForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtToolId;
		private System.Windows.Forms.Label labelToolId;
		private System.Windows.Forms.Label labelAgents;
		private System.Windows.Forms.TextBox txtAgents;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtModelView;
		private GALDALOR.BRIX.Win.PLA.ContextEditor contextEditor1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AxBxTLToolContainerConfigureForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Clears the field-backed settings after the controls exist.
			// AdvancedDeactivationToolContextKey is not reset here, so it keeps the text set in
			// InitializeComponent.
			ToolId = "";
			ModelView = "";
			Agents = "";
			AgentsMV = "";
			AdvancedDeactivation = false;
		}
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtMVAgents;
		private System.Windows.Forms.CheckBox chkAdvancedDeactivation;
		private System.Windows.Forms.TextBox txtAdvDeactKey;
		private System.Windows.Forms.Label label3;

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtToolId = new System.Windows.Forms.TextBox();
			this.labelToolId = new System.Windows.Forms.Label();
			this.labelAgents = new System.Windows.Forms.Label();
			this.txtAgents = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtModelView = new System.Windows.Forms.TextBox();
			this.contextEditor1 = new GALDALOR.BRIX.Win.PLA.ContextEditor();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.txtMVAgents = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.chkAdvancedDeactivation = new System.Windows.Forms.CheckBox();
			this.txtAdvDeactKey = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtToolId
			// 
			this.txtToolId.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtToolId.Location = new System.Drawing.Point(128, 16);
			this.txtToolId.Name = "txtToolId";
			this.txtToolId.Size = new System.Drawing.Size(520, 20);
			this.txtToolId.TabIndex = 1;
			this.txtToolId.Text = "";
			this.txtToolId.TextChanged += new System.EventHandler(this.txtToolId_TextChanged);
			// 
			// labelToolId
			// 
			this.labelToolId.Location = new System.Drawing.Point(8, 18);
			this.labelToolId.Name = "labelToolId";
			this.labelToolId.Size = new System.Drawing.Size(100, 16);
			this.labelToolId.TabIndex = 0;
			this.labelToolId.Text = "Tool Prog. ID:";
			// 
			// labelAgents
			// 
			this.labelAgents.Location = new System.Drawing.Point(8, 41);
			this.labelAgents.Name = "labelAgents";
			this.labelAgents.Size = new System.Drawing.Size(112, 31);
			this.labelAgents.TabIndex = 2;
			this.labelAgents.Text = "Agents\n(comma separated):";
			// 
			// txtAgents
			// 
			this.txtAgents.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtAgents.Location = new System.Drawing.Point(128, 41);
			this.txtAgents.Multiline = true;
			this.txtAgents.Name = "txtAgents";
			this.txtAgents.Size = new System.Drawing.Size(520, 48);
			this.txtAgents.TabIndex = 3;
			this.txtAgents.Text = "";
			this.txtAgents.TextChanged += new System.EventHandler(this.txtAgents_TextChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "Model View:";
			// 
			// txtModelView
			// 
			this.txtModelView.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtModelView.Location = new System.Drawing.Point(128, 94);
			this.txtModelView.Name = "txtModelView";
			this.txtModelView.Size = new System.Drawing.Size(520, 20);
			this.txtModelView.TabIndex = 5;
			this.txtModelView.Text = "";
			this.txtModelView.TextChanged += new System.EventHandler(this.txtModelView_TextChanged);
			// 
			// contextEditor1
			// 
			this.contextEditor1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.contextEditor1.EnableEditing = true;
			this.contextEditor1.EnablePMAImport = true;
			this.contextEditor1.Location = new System.Drawing.Point(128, 216);
			this.contextEditor1.Name = "contextEditor1";
			this.contextEditor1.Size = new System.Drawing.Size(520, 280);
			this.contextEditor1.TabIndex = 11;
			this.contextEditor1.ToolContext = null;
			this.contextEditor1.ItemRangeAdded += new System.EventHandler(this.contextEditor1_ItemRangeAdded);
			this.contextEditor1.ItemValueChanged += new System.EventHandler(this.contextEditor1_ItemValueChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(568, 515);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(480, 515);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 12;
			this.btnOK.Text = "&OK";
			// 
			// txtMVAgents
			// 
			this.txtMVAgents.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtMVAgents.Location = new System.Drawing.Point(128, 119);
			this.txtMVAgents.Multiline = true;
			this.txtMVAgents.Name = "txtMVAgents";
			this.txtMVAgents.Size = new System.Drawing.Size(520, 48);
			this.txtMVAgents.TabIndex = 7;
			this.txtMVAgents.Text = "";
			this.txtMVAgents.TextChanged += new System.EventHandler(this.txtMVAgents_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 119);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 33);
			this.label2.TabIndex = 6;
			this.label2.Text = "Modelview Agents (comma separated):";
			// 
			// chkAdvancedDeactivation
			// 
			this.chkAdvancedDeactivation.Location = new System.Drawing.Point(128, 176);
			this.chkAdvancedDeactivation.Name = "chkAdvancedDeactivation";
			this.chkAdvancedDeactivation.Size = new System.Drawing.Size(144, 24);
			this.chkAdvancedDeactivation.TabIndex = 8;
			this.chkAdvancedDeactivation.Text = "Advanced Deactivation";
			this.chkAdvancedDeactivation.CheckedChanged += new System.EventHandler(this.chkAdvancedDeactivation_CheckedChanged);
			// 
			// txtAdvDeactKey
			// 
			this.txtAdvDeactKey.Location = new System.Drawing.Point(440, 178);
			this.txtAdvDeactKey.Name = "txtAdvDeactKey";
			this.txtAdvDeactKey.Size = new System.Drawing.Size(208, 20);
			this.txtAdvDeactKey.TabIndex = 10;
			this.txtAdvDeactKey.Text = "VesselOID";
			this.txtAdvDeactKey.TextChanged += new System.EventHandler(this.txtAdvDeactKey_TextChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(288, 181);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(152, 15);
			this.label3.TabIndex = 9;
			this.label3.Text = "Adv. deact. tool context key:";
			// 
			// AxBxTLToolContainerConfigureForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(672, 553);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtAdvDeactKey);
			this.Controls.Add(this.chkAdvancedDeactivation);
			this.Controls.Add(this.txtMVAgents);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.contextEditor1);
			this.Controls.Add(this.txtModelView);
			this.Controls.Add(this.txtAgents);
			this.Controls.Add(this.txtToolId);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelAgents);
			this.Controls.Add(this.labelToolId);
			this.Name = "AxBxTLToolContainerConfigureForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BRIX COM Tool Container Configuration";
			this.ResumeLayout(false);

		}
		#endregion

		public string ToolId
		{
			get
			{
				return this.txtToolId.Text;
			}
			set
			{
				this.txtToolId.Text = value;
			}
		}

		public string ModelView
		{
			get
			{
				return this.txtModelView.Text;
			}
			set
			{
				this.txtModelView.Text = value;
			}
		}

		public string Agents
		{
			get
			{
				return this.txtAgents.Text;
			}
			set
			{
				this.txtAgents.Text = value;
			}
		}

		public string AgentsMV
		{
			get
			{
				return this.txtMVAgents.Text;
			}
			set
			{
				this.txtMVAgents.Text = value;
			}
		}

		public bool AdvancedDeactivation
		{
			get
			{
				return this.chkAdvancedDeactivation.Checked;
			}
			set
			{
				this.chkAdvancedDeactivation.Checked = value;
			}
		}

		public string AdvancedDeactivationToolContextKey
		{
			get
			{
				return this.txtAdvDeactKey.Text;
			}
			set
			{
				this.txtAdvDeactKey.Text = value;
			}
		}

		/// <summary>
		/// The getter returns the editor's context. Because every field handler writes into that
		/// context, the result already holds the dedicated field values. The setter loads the
		/// editor before updating the fields, so the field handlers that fire during the update
		/// write into the new context rather than the old one.
		/// </summary>
		public ContextPropertyCollection ToolContext
		{
			get
			{
				return this.contextEditor1.GetInternalContext();
			}
			set
			{
				this.contextEditor1.UpdateInternalContext(value);
				UpdateExplicitAttributes(value);
			}
		}

		/// <summary>
		/// Looks up each of the six fixed keys. When a lookup yields null, that attribute is
		/// skipped and its field keeps its current value.
		/// </summary>
		private void UpdateExplicitAttributes(ContextPropertyCollection toolContext)
		{
			UpdateExplicitAttribute(toolContext["_VPID"]);
			UpdateExplicitAttribute(toolContext["_MODELVIEW"]);
			UpdateExplicitAttribute(toolContext["_AGENTS"]);
			UpdateExplicitAttribute(toolContext["_AGENTSMV"]);
			UpdateExplicitAttribute(toolContext["_ADVANCEDDEACTIVATION"]);
			UpdateExplicitAttribute(toolContext["_ADVANCEDDEACTIVATIONKEY"]);
		}

		private void UpdateExplicitAttribute(ContextProperty prop)
		{
			if (prop == null)
				return;
			// Any key outside these six is ignored, so ordinary context entries never touch the
			// dedicated fields.
			switch (prop.Key)
			{
				case "_VPID":
					ToolId = prop.ValueAsString;
					break;
				case "_MODELVIEW":
					ModelView = prop.ValueAsString;
					break;
				case "_AGENTS":
					Agents = prop.ValueAsString;
					break;
				case "_AGENTSMV":
					AgentsMV = prop.ValueAsString;
					break;
				case "_ADVANCEDDEACTIVATION":
					// Unlike the other keys, this one casts Value directly, so the property's
					// value must be a boolean.
					AdvancedDeactivation = (bool)prop.Value;
					break;
				case "_ADVANCEDDEACTIVATIONKEY":
					AdvancedDeactivationToolContextKey = prop.ValueAsString;
					break;
			}
		}

		/// <summary>
		/// The editor passes the changed ContextProperty as sender, so editing an entry such as
		/// _AGENTS in the editor updates the matching text box.
		/// </summary>
		private void contextEditor1_ItemValueChanged(object sender, System.EventArgs e)
		{
			ContextProperty prop = (ContextProperty)sender;
			UpdateExplicitAttribute(prop);
		}

		/// <summary>
		/// Each field handler follows the same pattern: fetch the editor's context, replace the
		/// entry under the field's key with a new property, then push the collection back. For
		/// example, typing "A,B" into the agents box leaves _AGENTS holding "A,B".
		/// </summary>
		private void txtToolId_TextChanged(object sender, System.EventArgs e)
		{
			ContextPropertyCollection ctx = this.contextEditor1.GetInternalContext();
			ctx["_VPID"] = new ContextProperty("_VPID", this.txtToolId.Text);
			this.contextEditor1.UpdateInternalContext(ctx);
		}

		private void txtAgents_TextChanged(object sender, System.EventArgs e)
		{
			ContextPropertyCollection ctx = this.contextEditor1.GetInternalContext();
			ctx["_AGENTS"] = new ContextProperty("_AGENTS", this.txtAgents.Text);
			this.contextEditor1.UpdateInternalContext(ctx);
		}

		private void txtMVAgents_TextChanged(object sender, System.EventArgs e)
		{
			ContextPropertyCollection ctx = this.contextEditor1.GetInternalContext();
			ctx["_AGENTSMV"] = new ContextProperty("_AGENTSMV", this.txtMVAgents.Text);
			this.contextEditor1.UpdateInternalContext(ctx);
		}

		/// <summary>
		/// Stores the checkbox state as a boolean value, which is the form UpdateExplicitAttribute
		/// expects when it casts _ADVANCEDDEACTIVATION back.
		/// </summary>
		private void chkAdvancedDeactivation_CheckedChanged(object sender, System.EventArgs e)
		{
			ContextPropertyCollection ctx = this.contextEditor1.GetInternalContext();
			ctx["_ADVANCEDDEACTIVATION"] = new ContextProperty("_ADVANCEDDEACTIVATION", this.chkAdvancedDeactivation.Checked);
			this.contextEditor1.UpdateInternalContext(ctx);
		}

		private void txtAdvDeactKey_TextChanged(object sender, System.EventArgs e)
		{
			ContextPropertyCollection ctx = this.contextEditor1.GetInternalContext();
			ctx["_ADVANCEDDEACTIVATIONKEY"] = new ContextProperty("_ADVANCEDDEACTIVATIONKEY", this.txtAdvDeactKey.Text);
			this.contextEditor1.UpdateInternalContext(ctx);
		}

		private void txtModelView_TextChanged(object sender, System.EventArgs e)
		{
			ContextPropertyCollection ctx = this.contextEditor1.GetInternalContext();
			ctx["_MODELVIEW"] = new ContextProperty("_MODELVIEW", this.txtModelView.Text);
			this.contextEditor1.UpdateInternalContext(ctx);
		}

		/// <summary>
		/// A range of entries may replace any of the six keys at once, so all of them are re-read
		/// from the editor's current context instead of handling one property at a time.
		/// </summary>
		private void contextEditor1_ItemRangeAdded(object sender, System.EventArgs e)
		{
			ContextPropertyCollection ctx = this.contextEditor1.GetInternalContext();
			// Update values of explicit attribuutes
			UpdateExplicitAttributes(ctx);
		}
	}
}
