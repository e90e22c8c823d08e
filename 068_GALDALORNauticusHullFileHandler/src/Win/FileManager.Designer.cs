namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    partial class FileManager
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileManager));
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.comboVesselID = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripContainerOverAll = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStripContainerLeft = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripContainerRight = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonPendingChanges = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonChangesDone = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.comboClient = new System.Windows.Forms.ToolStripComboBox();
            this.splitterLower = new System.Windows.Forms.Splitter();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.treeViewDB1 = new TreeViewDBTool();
            this.pendingChangesTool1 = new PendingChangesTool();
            this.historyTool1 = new HistoryTool();
            this.toolStripContainerOverAll.ContentPanel.SuspendLayout();
            this.toolStripContainerOverAll.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStripContainerLeft.ContentPanel.SuspendLayout();
            this.toolStripContainerLeft.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerLeft.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainerRight.ContentPanel.SuspendLayout();
            this.toolStripContainerRight.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerRight.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(55, 22);
            this.toolStripLabel1.Text = "Vessel ID:";
            // 
            // comboVesselID
            // 
            this.comboVesselID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVesselID.Name = "comboVesselID";
            this.comboVesselID.Size = new System.Drawing.Size(121, 25);
            this.comboVesselID.SelectedIndexChanged += new System.EventHandler(this.comboVesselID_SelectedIndexChanged);
            // 
            // toolStripContainerOverAll
            // 
            this.toolStripContainerOverAll.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainerOverAll.ContentPanel.Controls.Add(this.splitterLower);
            this.toolStripContainerOverAll.ContentPanel.Controls.Add(this.richTextBox1);
            this.toolStripContainerOverAll.ContentPanel.Size = new System.Drawing.Size(966, 495);
            this.toolStripContainerOverAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainerOverAll.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainerOverAll.Name = "toolStripContainerOverAll";
            this.toolStripContainerOverAll.Size = new System.Drawing.Size(966, 520);
            this.toolStripContainerOverAll.TabIndex = 6;
            this.toolStripContainerOverAll.Text = "toolStripContainer1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.toolStripContainerLeft);
            this.splitContainer1.Panel1MinSize = 150;
            this.splitContainer1.Panel2.Controls.Add(this.toolStripContainerRight);
            this.splitContainer1.Size = new System.Drawing.Size(966, 370);
            this.splitContainer1.SplitterDistance = 322;
            this.splitContainer1.TabIndex = 11;
            // 
            // toolStripContainerLeft
            // 
            this.toolStripContainerLeft.ContentPanel.Controls.Add(this.treeViewDB1);
            this.toolStripContainerLeft.ContentPanel.Size = new System.Drawing.Size(322, 345);
            this.toolStripContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainerLeft.Name = "toolStripContainerLeft";
            this.toolStripContainerLeft.Size = new System.Drawing.Size(322, 370);
            this.toolStripContainerLeft.TabIndex = 0;
            this.toolStripContainerLeft.Text = "toolStripContainer2";
            this.toolStripContainerLeft.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.comboVesselID});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(322, 25);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripContainerRight
            // 
            this.toolStripContainerRight.ContentPanel.BackColor = System.Drawing.SystemColors.Window;
            this.toolStripContainerRight.ContentPanel.Controls.Add(this.pendingChangesTool1);
            this.toolStripContainerRight.ContentPanel.Controls.Add(this.historyTool1);
            this.toolStripContainerRight.ContentPanel.Size = new System.Drawing.Size(640, 345);
            this.toolStripContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainerRight.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainerRight.Name = "toolStripContainerRight";
            this.toolStripContainerRight.Size = new System.Drawing.Size(640, 370);
            this.toolStripContainerRight.TabIndex = 10;
            this.toolStripContainerRight.Text = "toolStripContainer2";
            this.toolStripContainerRight.TopToolStripPanel.Controls.Add(this.toolStrip2);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPendingChanges,
            this.toolStripButtonChangesDone,
            this.toolStripSeparator3,
            this.toolStripLabel4,
            this.comboClient});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(640, 25);
            this.toolStrip2.Stretch = true;
            this.toolStrip2.TabIndex = 1;
            // 
            // toolStripButtonPendingChanges
            // 
            this.toolStripButtonPendingChanges.CheckOnClick = true;
            this.toolStripButtonPendingChanges.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPendingChanges.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPendingChanges.Image")));
            this.toolStripButtonPendingChanges.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPendingChanges.Name = "toolStripButtonPendingChanges";
            this.toolStripButtonPendingChanges.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPendingChanges.Text = "Pending changes";
            this.toolStripButtonPendingChanges.ToolTipText = "Show pending changes.";
            this.toolStripButtonPendingChanges.CheckedChanged += new System.EventHandler(this.toolStripButtonPendingChanges_CheckedChanged);
            this.toolStripButtonPendingChanges.Click += new System.EventHandler(this.toolStripButtonPendingChanges_Click);
            // 
            // toolStripButtonChangesDone
            // 
            this.toolStripButtonChangesDone.CheckOnClick = true;
            this.toolStripButtonChangesDone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonChangesDone.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonChangesDone.Image")));
            this.toolStripButtonChangesDone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonChangesDone.Name = "toolStripButtonChangesDone";
            this.toolStripButtonChangesDone.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonChangesDone.Text = "Changes done";
            this.toolStripButtonChangesDone.ToolTipText = "Show last changes.";
            this.toolStripButtonChangesDone.CheckedChanged += new System.EventHandler(this.toolStripButtonChangesDone_CheckedChanged);
            this.toolStripButtonChangesDone.Click += new System.EventHandler(this.toolStripButtonChangesDone_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(38, 22);
            this.toolStripLabel4.Text = "Client:";
            // 
            // comboClient
            // 
            this.comboClient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboClient.Name = "comboClient";
            this.comboClient.Size = new System.Drawing.Size(121, 25);
            this.comboClient.ToolTipText = "Client";
            this.comboClient.SelectedIndexChanged += new System.EventHandler(this.comboClient_SelectedIndexChanged);
            // 
            // splitterLower
            // 
            this.splitterLower.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterLower.Location = new System.Drawing.Point(0, 370);
            this.splitterLower.Name = "splitterLower";
            this.splitterLower.Size = new System.Drawing.Size(966, 3);
            this.splitterLower.TabIndex = 4;
            this.splitterLower.TabStop = false;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.richTextBox1.Location = new System.Drawing.Point(0, 373);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(966, 122);
            this.richTextBox1.TabIndex = 3;
            this.richTextBox1.Text = "";
            // 
            // treeViewDB1
            // 
            this.treeViewDB1.BackColorTree = System.Drawing.SystemColors.Window;
            this.treeViewDB1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewDB1.Location = new System.Drawing.Point(0, 0);
            this.treeViewDB1.Name = "treeViewDB1";
            this.treeViewDB1.Size = new System.Drawing.Size(322, 345);
            this.treeViewDB1.TabIndex = 8;
            this.treeViewDB1.RefreshData += new System.EventHandler(this.treeViewDB1_RefreshData);
            this.treeViewDB1.AfterSelect += new TreeViewDBTool.AfterSelectEventHandler(this.treeViewDB1_AfterSelect);
            // 
            // pendingChangesTool1
            // 
            this.pendingChangesTool1.Location = new System.Drawing.Point(217, 47);
            this.pendingChangesTool1.Name = "pendingChangesTool1";
            this.pendingChangesTool1.Padding = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.pendingChangesTool1.Size = new System.Drawing.Size(158, 92);
            this.pendingChangesTool1.TabIndex = 7;
            // 
            // historyTool1
            // 
            this.historyTool1.Location = new System.Drawing.Point(27, 47);
            this.historyTool1.Name = "historyTool1";
            this.historyTool1.Padding = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.historyTool1.Size = new System.Drawing.Size(184, 120);
            this.historyTool1.TabIndex = 9;
            // 
            // FileManager
            // 
            this.Controls.Add(this.toolStripContainerOverAll);
            this.Name = "FileManager";
            this.Size = new System.Drawing.Size(966, 520);
            this.toolStripContainerOverAll.ContentPanel.ResumeLayout(false);
            this.toolStripContainerOverAll.ResumeLayout(false);
            this.toolStripContainerOverAll.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStripContainerLeft.ContentPanel.ResumeLayout(false);
            this.toolStripContainerLeft.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerLeft.TopToolStripPanel.PerformLayout();
            this.toolStripContainerLeft.ResumeLayout(false);
            this.toolStripContainerLeft.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainerRight.ContentPanel.ResumeLayout(false);
            this.toolStripContainerRight.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerRight.TopToolStripPanel.PerformLayout();
            this.toolStripContainerRight.ResumeLayout(false);
            this.toolStripContainerRight.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox comboVesselID;
        private PendingChangesTool pendingChangesTool1;
        private System.Windows.Forms.ToolStripContainer toolStripContainerOverAll;
        private System.Windows.Forms.Splitter splitterLower;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private TreeViewDBTool treeViewDB1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButtonPendingChanges;
        private System.Windows.Forms.ToolStripButton toolStripButtonChangesDone;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStripComboBox comboClient;
        private HistoryTool historyTool1;
        private System.Windows.Forms.ToolStripContainer toolStripContainerRight;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripContainer toolStripContainerLeft;
    }
}
