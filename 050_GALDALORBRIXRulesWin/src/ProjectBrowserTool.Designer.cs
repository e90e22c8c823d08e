namespace GALDALOR.BRIX.Rules.Win
{
    partial class ProjectBrowserTool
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectBrowserTool));
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.radPanelBar1 = new Telerik.WinControls.UI.RadPanelBar();
            this.radPanelBarGroupElementTasks = new Telerik.WinControls.UI.RadPanelBarGroupElement();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radPanelBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.Size = new System.Drawing.Size(168, 271);
            this.treeView1.TabIndex = 0;
            this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "treeview_project.png");
            this.imageList1.Images.SetKeyName(1, "treeview_rulebases.png");
            this.imageList1.Images.SetKeyName(2, "treeview_rulebase.png");
            this.imageList1.Images.SetKeyName(3, "treeview_rule.png");
            this.imageList1.Images.SetKeyName(4, "treeview_tables.png");
            this.imageList1.Images.SetKeyName(5, "treeview_table.png");
            this.imageList1.Images.SetKeyName(6, "treeview_interfaces.png");
            this.imageList1.Images.SetKeyName(7, "treeview_interface.png");
            this.imageList1.Images.SetKeyName(8, "treeview_class.png");
            this.imageList1.Images.SetKeyName(9, "treeview_enum.png");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.radPanelBar1);
            this.splitContainer1.Size = new System.Drawing.Size(168, 402);
            this.splitContainer1.SplitterDistance = 271;
            this.splitContainer1.TabIndex = 1;
            // 
            // radPanelBar1
            // 
            this.radPanelBar1.Caption = "Tasks";
            this.radPanelBar1.CaptionTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.radPanelBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPanelBar1.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radPanelBarGroupElementTasks});
            this.radPanelBar1.Location = new System.Drawing.Point(0, 0);
            this.radPanelBar1.Name = "radPanelBar1";
            this.radPanelBar1.Size = new System.Drawing.Size(168, 127);
            this.radPanelBar1.TabIndex = 0;
            this.radPanelBar1.Text = "radPanelBar1";
            this.radPanelBar1.ThemeName = "ControlDefault";
            // 
            // radPanelBarGroupElementTasks
            // 
            this.radPanelBarGroupElementTasks.Caption = "Tasks";
            this.radPanelBarGroupElementTasks.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.radPanelBarGroupElementTasks.ContentPanel.Location = new System.Drawing.Point(0, 0);
            this.radPanelBarGroupElementTasks.ContentPanel.Name = "ContentPanel";
            this.radPanelBarGroupElementTasks.ContentPanel.Size = new System.Drawing.Size(200, 100);
            this.radPanelBarGroupElementTasks.ContentPanel.TabIndex = 0;
            this.radPanelBarGroupElementTasks.Expanded = true;
            this.radPanelBarGroupElementTasks.MinSize = new System.Drawing.Size(10, 0);
            this.radPanelBarGroupElementTasks.Selected = true;
            this.radPanelBarGroupElementTasks.Text = "Tasks";
            // 
            // ProjectBrowserTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ProjectBrowserTool";
            this.Size = new System.Drawing.Size(168, 402);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radPanelBar1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ImageList imageList1;
        private Telerik.WinControls.UI.RadPanelBar radPanelBar1;
        private Telerik.WinControls.UI.RadPanelBarGroupElement radPanelBarGroupElementTasks;

    }
}
