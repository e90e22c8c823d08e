using System.ComponentModel;
using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    partial class frmAddFunction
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddFunction));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lbLongName = new System.Windows.Forms.Label();
            this.lbShortName = new System.Windows.Forms.Label();
            this.txtFunctionLongName = new System.Windows.Forms.TextBox();
            this.txtFunctionShortName = new System.Windows.Forms.TextBox();
            this.lbIcon = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPreview = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboIcon = new CustomCombo();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(261, 142);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(181, 142);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // lbLongName
            // 
            this.lbLongName.AutoSize = true;
            this.lbLongName.Location = new System.Drawing.Point(9, 12);
            this.lbLongName.Name = "lbLongName";
            this.lbLongName.Size = new System.Drawing.Size(63, 13);
            this.lbLongName.TabIndex = 10;
            this.lbLongName.Text = "Long name:";
            // 
            // lbShortName
            // 
            this.lbShortName.AutoSize = true;
            this.lbShortName.Location = new System.Drawing.Point(9, 39);
            this.lbShortName.Name = "lbShortName";
            this.lbShortName.Size = new System.Drawing.Size(64, 13);
            this.lbShortName.TabIndex = 11;
            this.lbShortName.Text = "Short name:";
            // 
            // txtFunctionLongName
            // 
            this.txtFunctionLongName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtFunctionLongName.Location = new System.Drawing.Point(78, 9);
            this.txtFunctionLongName.MaxLength = 64;
            this.txtFunctionLongName.Name = "txtFunctionLongName";
            this.txtFunctionLongName.Size = new System.Drawing.Size(264, 20);
            this.txtFunctionLongName.TabIndex = 0;
            this.txtFunctionLongName.TextChanged += new System.EventHandler(this.txtFunctionLongName_TextChanged);
            // 
            // txtFunctionShortName
            // 
            this.txtFunctionShortName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtFunctionShortName.Location = new System.Drawing.Point(78, 36);
            this.txtFunctionShortName.MaxLength = 16;
            this.txtFunctionShortName.Name = "txtFunctionShortName";
            this.txtFunctionShortName.Size = new System.Drawing.Size(178, 20);
            this.txtFunctionShortName.TabIndex = 1;
            this.txtFunctionShortName.TextChanged += new System.EventHandler(this.txtFunctionLongName_TextChanged);
            // 
            // lbIcon
            // 
            this.lbIcon.AutoSize = true;
            this.lbIcon.Location = new System.Drawing.Point(9, 67);
            this.lbIcon.Name = "lbIcon";
            this.lbIcon.Size = new System.Drawing.Size(31, 13);
            this.lbIcon.TabIndex = 14;
            this.lbIcon.Text = "Icon:";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(262, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "(not mandatory)";
            // 
            // txtPreview
            // 
            this.txtPreview.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtPreview.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtPreview.Location = new System.Drawing.Point(12, 113);
            this.txtPreview.MaxLength = 64;
            this.txtPreview.Name = "txtPreview";
            this.txtPreview.ReadOnly = true;
            this.txtPreview.Size = new System.Drawing.Size(324, 20);
            this.txtPreview.TabIndex = 16;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "Preview of function:";
            // 
            // comboIcon
            // 
            this.comboIcon.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.comboIcon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboIcon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboIcon.FormattingEnabled = true;
            this.comboIcon.Location = new System.Drawing.Point(78, 64);
            this.comboIcon.Name = "comboIcon";
            this.comboIcon.Size = new System.Drawing.Size(178, 21);
            this.comboIcon.Sorted = true;
            this.comboIcon.TabIndex = 2;
            // 
            // frmAddFunction
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(354, 174);
            this.ControlBox = false;
            this.Controls.Add(this.txtPreview);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboIcon);
            this.Controls.Add(this.lbIcon);
            this.Controls.Add(this.txtFunctionShortName);
            this.Controls.Add(this.txtFunctionLongName);
            this.Controls.Add(this.lbShortName);
            this.Controls.Add(this.lbLongName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAddFunction";
            this.Text = "Add function";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lbLongName;
        private System.Windows.Forms.Label lbShortName;
        private System.Windows.Forms.TextBox txtFunctionLongName;
        private System.Windows.Forms.TextBox txtFunctionShortName;
        private System.Windows.Forms.Label lbIcon;
        private CustomCombo comboIcon;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPreview;
        private System.Windows.Forms.Label label2;
    }
}
