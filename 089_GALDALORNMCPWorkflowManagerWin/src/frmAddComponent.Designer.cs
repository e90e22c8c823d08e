using System.ComponentModel;
using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    partial class frmAddComponent
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbComponentIcon = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbComponentName = new System.Windows.Forms.Label();
            this.txtComponentName = new System.Windows.Forms.TextBox();
            this.comboDesigner = new System.Windows.Forms.ComboBox();
            this.comboManufacturer = new System.Windows.Forms.ComboBox();
            this.lbDesigner = new System.Windows.Forms.Label();
            this.lbManufacturer = new System.Windows.Forms.Label();
            this.lbComponentType = new System.Windows.Forms.Label();
            this.comboComponentType = new System.Windows.Forms.ComboBox();
            this.comboComponentIcon = new CustomCombo();
            this.SuspendLayout();

            // 
            // lbComponentIcon
            // 
            this.lbComponentIcon.AutoSize = true;
            this.lbComponentIcon.Location = new System.Drawing.Point(12, 62);
            this.lbComponentIcon.Name = "lbComponentIcon";
            this.lbComponentIcon.Size = new System.Drawing.Size(31, 13);
            this.lbComponentIcon.TabIndex = 11;
            this.lbComponentIcon.Text = "Icon:";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(147, 113);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(228, 113);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lbComponentName
            // 
            this.lbComponentName.AutoSize = true;
            this.lbComponentName.Location = new System.Drawing.Point(12, 9);
            this.lbComponentName.Name = "lbComponentName";
            this.lbComponentName.Size = new System.Drawing.Size(93, 13);
            this.lbComponentName.TabIndex = 7;
            this.lbComponentName.Text = "Component name:";
            // 
            // txtComponentName
            // 
            this.txtComponentName.Location = new System.Drawing.Point(111, 6);
            this.txtComponentName.Name = "txtComponentName";
            this.txtComponentName.Size = new System.Drawing.Size(192, 20);
            this.txtComponentName.TabIndex = 0;
            this.txtComponentName.TextChanged += new System.EventHandler(this.txtComponentName_TextChanged);
            // 
            // comboDesigner
            // 
            this.comboDesigner.Enabled = false;
            this.comboDesigner.FormattingEnabled = true;
            this.comboDesigner.Location = new System.Drawing.Point(111, 59);
            this.comboDesigner.Name = "comboDesigner";
            this.comboDesigner.Size = new System.Drawing.Size(192, 21);
            this.comboDesigner.TabIndex = 2;
            this.comboDesigner.Visible = false;
            // 
            // comboManufacturer
            // 
            this.comboManufacturer.Enabled = false;
            this.comboManufacturer.FormattingEnabled = true;
            this.comboManufacturer.Location = new System.Drawing.Point(111, 86);
            this.comboManufacturer.Name = "comboManufacturer";
            this.comboManufacturer.Size = new System.Drawing.Size(192, 21);
            this.comboManufacturer.TabIndex = 3;
            this.comboManufacturer.Visible = false;
            // 
            // lbDesigner
            // 
            this.lbDesigner.AutoSize = true;
            this.lbDesigner.Enabled = false;
            this.lbDesigner.Location = new System.Drawing.Point(12, 62);
            this.lbDesigner.Name = "lbDesigner";
            this.lbDesigner.Size = new System.Drawing.Size(52, 13);
            this.lbDesigner.TabIndex = 9;
            this.lbDesigner.Text = "Designer:";
            this.lbDesigner.Visible = false;
            // 
            // lbManufacturer
            // 
            this.lbManufacturer.AutoSize = true;
            this.lbManufacturer.Enabled = false;
            this.lbManufacturer.Location = new System.Drawing.Point(12, 89);
            this.lbManufacturer.Name = "lbManufacturer";
            this.lbManufacturer.Size = new System.Drawing.Size(73, 13);
            this.lbManufacturer.TabIndex = 10;
            this.lbManufacturer.Text = "Manufacturer:";
            this.lbManufacturer.Visible = false;
            // 
            // lbComponentType
            // 
            this.lbComponentType.AutoSize = true;
            this.lbComponentType.Location = new System.Drawing.Point(12, 35);
            this.lbComponentType.Name = "lbComponentType";
            this.lbComponentType.Size = new System.Drawing.Size(87, 13);
            this.lbComponentType.TabIndex = 8;
            this.lbComponentType.Text = "Component type:";
            // 
            // comboComponentType
            // 
            this.comboComponentType.FormattingEnabled = true;
            this.comboComponentType.Location = new System.Drawing.Point(111, 32);
            this.comboComponentType.Name = "comboComponentType";
            this.comboComponentType.Size = new System.Drawing.Size(192, 21);
            this.comboComponentType.Sorted = true;
            this.comboComponentType.TabIndex = 1;
            // 
            // comboComponentIcon
            // 
            this.comboComponentIcon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboComponentIcon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboComponentIcon.FormattingEnabled = true;
            this.comboComponentIcon.Location = new System.Drawing.Point(111, 59);
            this.comboComponentIcon.Name = "comboComponentIcon";
            this.comboComponentIcon.Size = new System.Drawing.Size(192, 21);
            this.comboComponentIcon.Sorted = true;
            this.comboComponentIcon.TabIndex = 4;
            // 
            // frmAddComponent
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(315, 148);
            this.ControlBox = false;
            this.Controls.Add(this.lbComponentType);
            this.Controls.Add(this.comboComponentType);
            this.Controls.Add(this.lbManufacturer);
            this.Controls.Add(this.lbDesigner);
            this.Controls.Add(this.comboManufacturer);
            this.Controls.Add(this.comboDesigner);
            this.Controls.Add(this.txtComponentName);
            this.Controls.Add(this.lbComponentName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.comboComponentIcon);
            this.Controls.Add(this.lbComponentIcon);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAddComponent";
            this.Text = "Add component";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbComponentIcon;
        private CustomCombo comboComponentIcon;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lbComponentName;
        private System.Windows.Forms.TextBox txtComponentName;
        private System.Windows.Forms.ComboBox comboDesigner;
        private System.Windows.Forms.ComboBox comboManufacturer;
        private System.Windows.Forms.Label lbDesigner;
        private System.Windows.Forms.Label lbManufacturer;
        private System.Windows.Forms.Label lbComponentType;
        private System.Windows.Forms.ComboBox comboComponentType;
    }
}
