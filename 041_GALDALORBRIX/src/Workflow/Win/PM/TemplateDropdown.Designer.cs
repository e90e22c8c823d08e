namespace GALDALOR.BRIX.Workflow.Win.PM
{
    partial class TemplateDropdown
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.cbTemplates = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // funGuiStandard1
            // 
            this.funGuiStandard1.Control = this;
            // 
            // cbTemplates
            // 
            this.cbTemplates.BackColor = System.Drawing.Color.White;
            this.cbTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTemplates.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.cbTemplates.ForeColor = System.Drawing.Color.Black;
            this.cbTemplates.FormattingEnabled = true;
            this.cbTemplates.Location = new System.Drawing.Point(0, 0);
            this.cbTemplates.MaxDropDownItems = 60;
            this.cbTemplates.Name = "cbTemplates";
            this.cbTemplates.Size = new System.Drawing.Size(357, 21);
            this.cbTemplates.TabIndex = 1;
            this.cbTemplates.DropDown += new System.EventHandler(this.cbTemplates_DropDown);
            // 
            // TemplateDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbTemplates);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "TemplateDropdown";
            this.Size = new System.Drawing.Size(357, 21);
            this.ResumeLayout(false);

        }

        #endregion

        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
        private System.Windows.Forms.ComboBox cbTemplates;
    }
}
