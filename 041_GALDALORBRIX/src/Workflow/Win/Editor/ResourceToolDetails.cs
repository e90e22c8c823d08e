/*
 * Edits one resource tool row in a WinForms panel. Setting BindingSource binds the name, icon,
 * read-only and inheritable fields of the current row to controls, and listens to CurrentChanged
 * so that UpdateView runs again on each row change. BeforeLeave stops that listening. Two radio
 * groups (Modal/Modeless and Tool/Form) are read from and written to the row's integer mType. The
 * _updateData flag keeps the radio handlers from writing back while UpdateView is setting them.
 */
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.Editor {
	internal class ResourceToolDetails : SimpleToolBase, IToolBindingSource
	{
		private System.Windows.Forms.Panel panel1;
		private GALDALOR.BRIX.Workflow.Win.Editor.ApplicationIntegration applicationIntegration1;
        private System.Windows.Forms.CheckBox ChbInheritable;
		private System.Windows.Forms.RadioButton radioButtonModeless;
		private System.Windows.Forms.RadioButton radioButtonModal;
		private System.Windows.Forms.CheckBox checkboxReadOnly;
		private System.Windows.Forms.TextBox textBoxName;
		private GALDALOR.BRIX.Win.Toolbox.IconEditor iconEditor1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.BindingSource bindingSource1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton radioButtonIsTool;
		private System.Windows.Forms.RadioButton radioButtonForm;

		/// <summary>
		/// True while UpdateView copies mType into the radio buttons, so their CheckedChanged
		/// handlers do not store an in-between combination in the row.
		/// </summary>
		private bool _updateData = false;

		public ResourceToolDetails()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Set after InitializeComponent because the designer code sets IsResourceTool to
			// false.
			applicationIntegration1.IsResourceTool = true;
			iconEditor1.LocationXInputFields = 115;
		}

		public override void EnterTool()
		{
			base.EnterTool();
			// Realigns the name box, icon fields and read-only box to x 115, the column used by
			// the Modal and Modeless buttons.
			this.textBoxName.Location = new System.Drawing.Point(115, this.textBoxName.Location.Y);
			this.iconEditor1.LocationXInputFields = 115;
			checkboxReadOnly.Location = new System.Drawing.Point(115, this.checkboxReadOnly.Location.Y);
		}

		public override bool BeforeLeave()
		{			
			// Undoes the subscription made in the BindingSource setter; each set adds one more
			// handler.
			bindingSource1.CurrentChanged -= new System.EventHandler(this.bindingSource1_CurrentChanged);
			return base.BeforeLeave();
		}

		#region IToolBindingSource Members

		public System.Windows.Forms.BindingSource BindingSource
		{
			set
			{
				// Replaces the BindingSource built in InitializeComponent and shares it with
				// applicationIntegration1.
				this.bindingSource1 = value;
				this.applicationIntegration1.BindingSource = bindingSource1;
				bindingSource1.CurrentChanged += new System.EventHandler(this.bindingSource1_CurrentChanged);
				UpdateView();			
			}
			get
			{
				return this.bindingSource1;
			}
		}

		#endregion

		private void bindingSource1_CurrentChanged(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void UpdateView()
		{
			_updateData = true;
			if (bindingSource1.DataSource == null)
				return;
			// Bindings are cleared before being added because UpdateView runs on every row change,
			// and WinForms rejects a second binding to the same control property.
			textBoxName.DataBindings.Clear();
			textBoxName.DataBindings.Add("text", bindingSource1, "mName");
			// OnPropertyChanged writes each edit to the row at once, not only when the control is
			// validated.
			textBoxName.DataBindings[0].DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;			
			iconEditor1.DataBindings.Clear();
			iconEditor1.DataBindings.Add("IconKey", bindingSource1, "mIcon");
			iconEditor1.DataBindings[0].DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
			checkboxReadOnly.DataBindings.Clear();
			checkboxReadOnly.DataBindings.Add("Checked", bindingSource1, "mReadOnly");
			checkboxReadOnly.DataBindings[0].DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

            ChbInheritable.DataBindings.Clear();
            ChbInheritable.DataBindings.Add("Checked", bindingSource1, "mInheritable");
            ChbInheritable.DataBindings[0].DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;

			// Radio state comes from the typed CResourceTool row rather than from a binding, since
			// one mType feeds two radio groups.
			System.Data.DataRowView dataRowView = bindingSource1.Current as System.Data.DataRowView;
			if (dataRowView == null)
				return;
			GALDALOR.BRIX.Workflow.DSWorkflow.CResourceTool resourceTool = dataRowView.Row as GALDALOR.BRIX.Workflow.DSWorkflow.CResourceTool;
			// Example: mType ModalForm checks Modal and Form and clears Modeless and Tool. Unknown
			// clears all four.
			this.radioButtonModal.Checked = resourceTool.mType == (int)ResourceToolTypeEnum.ModalControl || 
				resourceTool.mType == (int)ResourceToolTypeEnum.ModalForm;
			this.radioButtonModeless.Checked = resourceTool.mType == (int)ResourceToolTypeEnum.ModelessControl || 
				resourceTool.mType == (int)ResourceToolTypeEnum.ModelessForm;
			this.radioButtonIsTool.Checked = resourceTool.mType == (int)ResourceToolTypeEnum.ModelessControl || 
				resourceTool.mType == (int)ResourceToolTypeEnum.ModalControl;
			this.radioButtonForm.Checked = resourceTool.mType == (int)ResourceToolTypeEnum.ModelessForm || 
				resourceTool.mType == (int)ResourceToolTypeEnum.ModalForm;
			_updateData = false;
		}

		private void radioButtonModal_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateResourceToolType();
		}

		private void radioButtonModeless_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateResourceToolType();        
		}

		private void radioButtonCtrl_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateResourceToolType();
		}

		private void radioButtonForm_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateResourceToolType();
		}

		/// <summary>
		/// Combines the two groups into one mType. Example: Modeless plus Tool gives
		/// ModelessControl. Modal with neither Tool nor Form checked falls through to Unknown.
		/// </summary>
		private void UpdateResourceToolType()
		{
			if(_updateData)
				return;
			System.Data.DataRowView dataRowView = bindingSource1.Current as System.Data.DataRowView;
			GALDALOR.BRIX.Workflow.DSWorkflow.CResourceTool resourceTool = dataRowView.Row as GALDALOR.BRIX.Workflow.DSWorkflow.CResourceTool;
			if(radioButtonModal.Checked && radioButtonForm.Checked)
				resourceTool.mType = (int)ResourceToolTypeEnum.ModalForm;
			else if(radioButtonModal.Checked && radioButtonIsTool.Checked)
				resourceTool.mType = (int)ResourceToolTypeEnum.ModalControl;
			else if(radioButtonModeless.Checked && radioButtonForm.Checked)
				resourceTool.mType = (int)ResourceToolTypeEnum.ModelessForm;
			else if(radioButtonModeless.Checked && radioButtonIsTool.Checked)
				resourceTool.mType = (int)ResourceToolTypeEnum.ModelessControl;
			else
				resourceTool.mType = (int)ResourceToolTypeEnum.Unknown;		
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds only the BindingSource created in InitializeComponent. One assigned
			// later through the BindingSource property is not added to it.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// panel1 is docked at the top and holds the fields. applicationIntegration1 fills the
		/// rest. Tool and Form sit in panel2, so they form a radio group separate from Modal and
		/// Modeless.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.applicationIntegration1 = new ApplicationIntegration();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.radioButtonIsTool = new System.Windows.Forms.RadioButton();
			this.radioButtonForm = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.iconEditor1 = new GALDALOR.BRIX.Win.Toolbox.IconEditor();
            this.ChbInheritable = new System.Windows.Forms.CheckBox();
			this.radioButtonModeless = new System.Windows.Forms.RadioButton();
			this.radioButtonModal = new System.Windows.Forms.RadioButton();
			this.checkboxReadOnly = new System.Windows.Forms.CheckBox();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.SuspendLayout();
			// 
			// applicationIntegration1
			// 
			this.applicationIntegration1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.applicationIntegration1.BackColor = System.Drawing.Color.White;
			this.applicationIntegration1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.applicationIntegration1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.applicationIntegration1.ForeColor = System.Drawing.Color.Black;
			this.applicationIntegration1.IsResourceTool = false;
			this.applicationIntegration1.Location = new System.Drawing.Point(0, 149);
			this.applicationIntegration1.Name = "applicationIntegration1";
			this.applicationIntegration1.Size = new System.Drawing.Size(480, 231);
			this.applicationIntegration1.TabIndex = 0;
			this.applicationIntegration1.ToolContext = null;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.iconEditor1);
            this.panel1.Controls.Add(this.ChbInheritable);
			this.panel1.Controls.Add(this.radioButtonModeless);
			this.panel1.Controls.Add(this.radioButtonModal);
			this.panel1.Controls.Add(this.checkboxReadOnly);
			this.panel1.Controls.Add(this.textBoxName);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(480, 149);
			this.panel1.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.radioButtonIsTool);
			this.panel2.Controls.Add(this.radioButtonForm);
			this.panel2.Location = new System.Drawing.Point(202, 28);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(96, 36);
			this.panel2.TabIndex = 4;
			// 
			// radioButtonIsTool
			// 
			this.radioButtonIsTool.AutoSize = true;
			this.radioButtonIsTool.Location = new System.Drawing.Point(22, 1);
			this.radioButtonIsTool.Name = "radioButtonIsTool";
			this.radioButtonIsTool.Size = new System.Drawing.Size(49, 17);
			this.radioButtonIsTool.TabIndex = 0;
			this.radioButtonIsTool.Text = "Tool";
			this.radioButtonIsTool.UseVisualStyleBackColor = true;
			this.radioButtonIsTool.CheckedChanged += new System.EventHandler(this.radioButtonCtrl_CheckedChanged);
			// 
			// radioButtonForm
			// 
			this.radioButtonForm.AutoSize = true;
			this.radioButtonForm.Location = new System.Drawing.Point(22, 17);
			this.radioButtonForm.Name = "radioButtonForm";
			this.radioButtonForm.Size = new System.Drawing.Size(54, 17);
			this.radioButtonForm.TabIndex = 1;
			this.radioButtonForm.Text = "Form";
			this.radioButtonForm.UseVisualStyleBackColor = true;
			this.radioButtonForm.CheckedChanged += new System.EventHandler(this.radioButtonForm_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(1, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(45, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// iconEditor1
			// 
			this.iconEditor1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.iconEditor1.BackColor = System.Drawing.Color.White;
			this.iconEditor1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.iconEditor1.ForeColor = System.Drawing.Color.Black;
			this.iconEditor1.IconKey = "";
			this.iconEditor1.Location = new System.Drawing.Point(0, 65);
			this.iconEditor1.Name = "iconEditor1";
			this.iconEditor1.Size = new System.Drawing.Size(451, 55);
			this.iconEditor1.TabIndex = 5;
			// 
			// ChbInheritable
			// 
			this.ChbInheritable.AutoSize = true;
			this.ChbInheritable.Location = new System.Drawing.Point(202, 126);
			this.ChbInheritable.Name = "ChbInheritable";
			this.ChbInheritable.Size = new System.Drawing.Size(188, 17);
			this.ChbInheritable.TabIndex = 7;
			this.ChbInheritable.Text = "Available from sub-activities";
			this.ChbInheritable.UseVisualStyleBackColor = true;
			// 
			// radioButtonModeless
			// 
			this.radioButtonModeless.AutoSize = true;
			this.radioButtonModeless.Location = new System.Drawing.Point(115, 45);
			this.radioButtonModeless.Name = "radioButtonModeless";
			this.radioButtonModeless.Size = new System.Drawing.Size(77, 17);
			this.radioButtonModeless.TabIndex = 3;
			this.radioButtonModeless.Text = "Modeless";
			this.radioButtonModeless.UseVisualStyleBackColor = true;
			this.radioButtonModeless.CheckedChanged += new System.EventHandler(this.radioButtonModeless_CheckedChanged);
			// 
			// radioButtonModal
			// 
			this.radioButtonModal.AutoSize = true;
			this.radioButtonModal.Location = new System.Drawing.Point(115, 29);
			this.radioButtonModal.Name = "radioButtonModal";
			this.radioButtonModal.Size = new System.Drawing.Size(58, 17);
			this.radioButtonModal.TabIndex = 2;
			this.radioButtonModal.Text = "Modal";
			this.radioButtonModal.UseVisualStyleBackColor = true;
			this.radioButtonModal.CheckedChanged += new System.EventHandler(this.radioButtonModal_CheckedChanged);
			// 
			// checkboxReadOnly
			// 
			this.checkboxReadOnly.AutoSize = true;
			this.checkboxReadOnly.Location = new System.Drawing.Point(115, 126);
			this.checkboxReadOnly.Name = "checkboxReadOnly";
			this.checkboxReadOnly.Size = new System.Drawing.Size(83, 17);
			this.checkboxReadOnly.TabIndex = 6;
			this.checkboxReadOnly.Text = "Read only";
			this.checkboxReadOnly.UseVisualStyleBackColor = true;
			// 
			// textBoxName
			// 
			this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.textBoxName.Location = new System.Drawing.Point(115, 5);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(336, 21);
			this.textBoxName.TabIndex = 1;
			// 
			// ResourceToolDetails
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.applicationIntegration1);
			this.Controls.Add(this.panel1);
			this.Name = "ResourceToolDetails";
			this.Size = new System.Drawing.Size(480, 380);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components = null;
	}
}
