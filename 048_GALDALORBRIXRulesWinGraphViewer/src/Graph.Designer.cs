using GALDALOR.BRIX.Rules.Win.GraphViewer.Properties;
using Northwoods.Go;
namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    partial class Graph
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Northwoods.Go.GoView goView;
        private System.Windows.Forms.ContextMenuStrip rulebaseContextMenu;
        private System.Windows.Forms.ToolStripMenuItem zoomInMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ZoomExtents;
        private System.Windows.Forms.ToolStripMenuItem Overview;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem DisplayStyle;
        private System.Windows.Forms.ToolStripMenuItem RuleRule;
        private System.Windows.Forms.ToolStripMenuItem RuleConsequent;
        private System.Windows.Forms.ToolStripMenuItem Filter;
        private System.Windows.Forms.ToolStripMenuItem Selection;
        private System.Windows.Forms.ToolStripMenuItem Complete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem printMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PrintDocumentExtents;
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
            this.goView = new Northwoods.Go.GoView();
            this.rulebaseContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.zoomInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ZoomExtents = new System.Windows.Forms.ToolStripMenuItem();
            this.Overview = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.DisplayStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.RuleRule = new System.Windows.Forms.ToolStripMenuItem();
            this.RuleConsequent = new System.Windows.Forms.ToolStripMenuItem();
            this.Filter = new System.Windows.Forms.ToolStripMenuItem();
            this.Selection = new System.Windows.Forms.ToolStripMenuItem();
            this.Complete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PrintDocumentExtents = new System.Windows.Forms.ToolStripMenuItem();
            this.rulebaseContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // goView
            // 
            this.goView.AllowCopy = false;
            this.goView.AllowDelete = false;
            this.goView.AllowDragOut = false;
            this.goView.AllowDrop = false;
            this.goView.AllowEdit = false;
            this.goView.AllowInsert = false;
            this.goView.AllowLink = false;
            this.goView.AllowMove = false;
            this.goView.ArrowMoveLarge = 10F;
            this.goView.ArrowMoveSmall = 1F;
            this.goView.BackColor = System.Drawing.Color.White;
            this.goView.ContextMenuStrip = this.rulebaseContextMenu;
            this.goView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.goView.Location = new System.Drawing.Point(0, 0);
            this.goView.Name = "goView";
            this.goView.Size = new System.Drawing.Size(717, 488);
            this.goView.TabIndex = 2;
            this.goView.Text = "goView1";
            this.goView.ObjectGotSelection += new Northwoods.Go.GoSelectionEventHandler(this.OnObjectSelection);
            this.goView.ObjectContextClicked += new Northwoods.Go.GoObjectEventHandler(this.goView_ObjectContextClicked);
            this.goView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RegisterKeyDown);
            this.goView.ObjectLostSelection += new Northwoods.Go.GoSelectionEventHandler(this.OnObjectDeselection);
            this.goView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.UnregisterKey);
            this.goView.ObjectDoubleClicked += new Northwoods.Go.GoObjectEventHandler(this.ObjectDoubleClicked);
            // 
            // rulebaseContextMenu
            // 
            this.rulebaseContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomInMenuItem,
            this.zoomOutMenuItem,
            this.ZoomExtents,
            this.Overview,
            this.toolStripSeparator2,
            this.DisplayStyle,
            this.Filter,
            this.toolStripSeparator3,
            this.printMenuItem,
            this.printPreviewMenuItem,
            this.PrintDocumentExtents});
            this.rulebaseContextMenu.Name = "contextMenuStrip1";
            this.rulebaseContextMenu.Size = new System.Drawing.Size(237, 236);
            this.rulebaseContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.rulebaseContextMenu_Opening);
            // 
            // zoomInMenuItem
            // 
            this.zoomInMenuItem.Image = global::GALDALOR.BRIX.Rules.Win.GraphViewer.Properties.Resources.search;
            this.zoomInMenuItem.Name = "zoomInMenuItem";
            this.zoomInMenuItem.Size = new System.Drawing.Size(236, 22);
            this.zoomInMenuItem.Text = "Zoom In";
            this.zoomInMenuItem.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // zoomOutMenuItem
            // 
            this.zoomOutMenuItem.Name = "zoomOutMenuItem";
            this.zoomOutMenuItem.Size = new System.Drawing.Size(236, 22);
            this.zoomOutMenuItem.Text = "Zoom Out";
            this.zoomOutMenuItem.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // ZoomExtents
            // 
            this.ZoomExtents.Name = "ZoomExtents";
            this.ZoomExtents.Size = new System.Drawing.Size(236, 22);
            this.ZoomExtents.Text = "Zoom to extents";
            this.ZoomExtents.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // Overview
            // 
            this.Overview.Image = global::GALDALOR.BRIX.Rules.Win.GraphViewer.Properties.Resources.search4doc;
            this.Overview.Name = "Overview";
            this.Overview.Size = new System.Drawing.Size(236, 22);
            this.Overview.Text = "&Overview";
            this.Overview.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(233, 6);
            // 
            // DisplayStyle
            // 
            this.DisplayStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RuleRule,
            this.RuleConsequent});
            this.DisplayStyle.Name = "DisplayStyle";
            this.DisplayStyle.Size = new System.Drawing.Size(236, 22);
            this.DisplayStyle.Text = "Display Style";
            this.DisplayStyle.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // RuleRule
            // 
            this.RuleRule.Name = "RuleRule";
            this.RuleRule.Size = new System.Drawing.Size(168, 22);
            this.RuleRule.Text = "Rule-Rule";
            this.RuleRule.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // RuleConsequent
            // 
            this.RuleConsequent.Name = "RuleConsequent";
            this.RuleConsequent.Size = new System.Drawing.Size(168, 22);
            this.RuleConsequent.Text = "Rule-Consequent";
            this.RuleConsequent.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // Filter
            // 
            this.Filter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Selection,
            this.Complete});
            this.Filter.Name = "Filter";
            this.Filter.Size = new System.Drawing.Size(236, 22);
            this.Filter.Text = "Filter";
            this.Filter.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // Selection
            // 
            this.Selection.Name = "Selection";
            this.Selection.Size = new System.Drawing.Size(152, 22);
            this.Selection.Text = "Selection";
            this.Selection.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // Complete
            // 
            this.Complete.Name = "Complete";
            this.Complete.Size = new System.Drawing.Size(152, 22);
            this.Complete.Text = "Complete";
            this.Complete.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(233, 6);
            // 
            // printMenuItem
            // 
            this.printMenuItem.Image = global::GALDALOR.BRIX.Rules.Win.GraphViewer.Properties.Resources.printer;
            this.printMenuItem.Name = "printMenuItem";
            this.printMenuItem.ShortcutKeyDisplayString = "";
            this.printMenuItem.Size = new System.Drawing.Size(236, 22);
            this.printMenuItem.Text = "Print";
            this.printMenuItem.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // printPreviewMenuItem
            // 
            this.printPreviewMenuItem.Name = "printPreviewMenuItem";
            this.printPreviewMenuItem.Size = new System.Drawing.Size(236, 22);
            this.printPreviewMenuItem.Text = "Print Preview";
            this.printPreviewMenuItem.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // PrintDocumentExtents
            // 
            this.PrintDocumentExtents.Name = "PrintDocumentExtents";
            this.PrintDocumentExtents.Size = new System.Drawing.Size(236, 22);
            this.PrintDocumentExtents.Text = "Scale PrintDocument to Extents";
            this.PrintDocumentExtents.Click += new System.EventHandler(this.RulebaseContextMenuClick);
            // 
            // Graph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.goView);
            this.Name = "Graph";
            this.Size = new System.Drawing.Size(717, 488);
            this.rulebaseContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion


    }
}
