namespace GALDALOR.BRIX.Workflow.Win.PM
{
    partial class ActivityInfoTool 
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
            this.labelDetailHeader = new System.Windows.Forms.Label();
            this.processDetailsTool1 = new GALDALOR.BRIX.Workflow.Win.PM.ProcessDetailsTool();
            this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDetailHeader
            // 
            this.labelDetailHeader.Font = new System.Drawing.Font("Verdana", 12F);
            this.labelDetailHeader.Location = new System.Drawing.Point(2, 0);
            this.labelDetailHeader.Name = "labelDetailHeader";
            this.labelDetailHeader.Size = new System.Drawing.Size(408, 23);
            this.labelDetailHeader.TabIndex = 0;
            this.labelDetailHeader.Tag = "h2";
            this.labelDetailHeader.Text = "Details Selected Job:";
            this.labelDetailHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // processDetailsTool1
            // 
            this.processDetailsTool1.BackColor = System.Drawing.Color.White;
            this.processDetailsTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.processDetailsTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.processDetailsTool1.ForeColor = System.Drawing.Color.Black;
            this.processDetailsTool1.Location = new System.Drawing.Point(0, 24);
            this.processDetailsTool1.Name = "processDetailsTool1";
            this.processDetailsTool1.Size = new System.Drawing.Size(688, 160);
            this.processDetailsTool1.TabIndex = 1;
            this.processDetailsTool1.UseActivity = GALDALOR.BRIX.Workflow.Win.PM.ProcessDetailsTool.ActivityEnum.SetActivity;
            //
            // funGuiStandard1
            // 
            this.funGuiStandard1.Control = this;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelDetailHeader);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(688, 24);
            this.panel1.TabIndex = 2;
            // 
            // ActivityInfoTool
            // 
            this.Controls.Add(this.processDetailsTool1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ActivityInfoTool";
            this.Size = new System.Drawing.Size(688, 184);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDetailHeader;
        private ProcessDetailsTool processDetailsTool1;
        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
        private System.Windows.Forms.Panel panel1;
    }
}
