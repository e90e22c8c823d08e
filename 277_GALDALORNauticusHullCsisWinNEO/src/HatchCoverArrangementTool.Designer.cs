namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    partial class HatchCoverArrangementTool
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GALDALOR.Nauticus.Hull.CsisWinNEO.HatchCoverArrangementTool));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReload = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelContainerCarriers = new System.Windows.Forms.ToolStripLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.hatchCoverGraphicsCtrl = new HatchCoverGraphicsCtrl();
            this.hatchCoverCtrl1 = new GALDALOR.Nauticus.Hull.CsisWinNEO.HatchCoverCtrl();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonHelp,
            this.toolStripButtonSave,
            this.toolStripButtonReload,
            this.toolStripLabelContainerCarriers});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(831, 38);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(77, 33);
            this.toolStripButtonHelp.Text = "Help";
            this.toolStripButtonHelp.ToolTipText = "Help about using this tool.";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave.Image")));
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(77, 33);
            this.toolStripButtonSave.Text = "Save";
            this.toolStripButtonSave.ToolTipText = "Save hatch cover data to file";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripButtonReload
            // 
            this.toolStripButtonReload.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReload.Image")));
            this.toolStripButtonReload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReload.Name = "toolStripButtonReload";
            this.toolStripButtonReload.Size = new System.Drawing.Size(94, 33);
            this.toolStripButtonReload.Text = "Reload";
            this.toolStripButtonReload.ToolTipText = "Reload hatch cover data from file";
            this.toolStripButtonReload.Click += new System.EventHandler(this.toolStripButtonReload_Click);
            // 
            // toolStripLabelContainerCarriers
            // 
            this.toolStripLabelContainerCarriers.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelContainerCarriers.Name = "toolStripLabelContainerCarriers";
            this.toolStripLabelContainerCarriers.Size = new System.Drawing.Size(330, 29);
            this.toolStripLabelContainerCarriers.Text = "Only applicable for Container Carriers";
            this.toolStripLabelContainerCarriers.Visible = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 38);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.hatchCoverGraphicsCtrl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.hatchCoverCtrl1);
            this.splitContainer1.Size = new System.Drawing.Size(831, 456);
            this.splitContainer1.SplitterDistance = 191;
            this.splitContainer1.TabIndex = 8;
            // 
            // hatchCoverGraphicsCtrl
            // 
            this.hatchCoverGraphicsCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hatchCoverGraphicsCtrl.Location = new System.Drawing.Point(0, 0);
            this.hatchCoverGraphicsCtrl.Name = "hatchCoverGraphicsCtrl";
            this.hatchCoverGraphicsCtrl.Size = new System.Drawing.Size(831, 191);
            this.hatchCoverGraphicsCtrl.TabIndex = 0;
            // 
            // hatchCoverCtrl1
            // 
            this.hatchCoverCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hatchCoverCtrl1.Location = new System.Drawing.Point(0, 0);
            this.hatchCoverCtrl1.Name = "hatchCoverCtrl1";
            this.hatchCoverCtrl1.Size = new System.Drawing.Size(831, 261);
            this.hatchCoverCtrl1.TabIndex = 0;
            // 
            // HatchCoverArrangementTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "HatchCoverArrangementTool";
            this.Size = new System.Drawing.Size(831, 494);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton toolStripButtonReload;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private HatchCoverCtrl hatchCoverCtrl1;
        private System.Windows.Forms.ToolStripLabel toolStripLabelContainerCarriers;
        private HatchCoverGraphicsCtrl hatchCoverGraphicsCtrl;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
    }
}
