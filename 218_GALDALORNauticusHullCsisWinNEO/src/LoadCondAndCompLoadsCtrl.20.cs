/*
 * Configures the crane-load toolbar and context menu, the compartment-load panel and the control
 * itself, then ends grid initialization and resumes layout.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// GUI Control for loading conditions and load components
    /// </summary>
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        /// <summary>
        /// The crane menu and toolbar items reuse the "WL" image resources, and layout is resumed
        /// only after every property has been set.
        /// </summary>
        private void InitializeComponentPart5()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCondAndCompLoadsCtrl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.colCranePosZ.HeaderText = "Z\\n(mm)";
            this.colCranePosZ.Name = "colCranePosZ";
            this.colCranePosZ.ToolTipText = "Z-position of independent support point for crane in GeniE";
            this.colCranePosZ.Width = 80;
            // 
            // contextMenuStripCrane
            // 
            this.contextMenuStripCrane.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCraneEdit,
            this.toolStripMenuItemCraneCopyToClipboard,
            this.toolStripMenuItemCranePasteFromClipboard});
            this.contextMenuStripCrane.Name = "contextMenuStripCrane";
            this.contextMenuStripCrane.Size = new System.Drawing.Size(103, 70);
            // 
            // toolStripMenuItemCraneEdit
            // 
            this.toolStripMenuItemCraneEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemWLEdit.Image")));
            this.toolStripMenuItemCraneEdit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemCraneEdit.Name = "toolStripMenuItemCraneEdit";
            this.toolStripMenuItemCraneEdit.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemCraneEdit.Text = "Edit";
            this.toolStripMenuItemCraneEdit.Click += new System.EventHandler(this.toolStripMenuItemCraneEdit_Click);
            // 
            // toolStripMenuItemCraneCopyToClipboard
            // 
            this.toolStripMenuItemCraneCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemWLCopyToClipboard.Image")));
            this.toolStripMenuItemCraneCopyToClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemCraneCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemCraneCopyToClipboard.Name = "toolStripMenuItemCraneCopyToClipboard";
            this.toolStripMenuItemCraneCopyToClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemCraneCopyToClipboard.Text = "Copy";
            this.toolStripMenuItemCraneCopyToClipboard.Click += new System.EventHandler(this.toolStripMenuItemCraneCopyToClipboard_Click);
            // 
            // toolStripMenuItemCranePasteFromClipboard
            // 
            this.toolStripMenuItemCranePasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemWLPasteFromClipboard.Image")));
            this.toolStripMenuItemCranePasteFromClipboard.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItemCranePasteFromClipboard.ImageTransparentColor = System.Drawing.Color.Red;
            this.toolStripMenuItemCranePasteFromClipboard.Name = "toolStripMenuItemCranePasteFromClipboard";
            this.toolStripMenuItemCranePasteFromClipboard.Size = new System.Drawing.Size(102, 22);
            this.toolStripMenuItemCranePasteFromClipboard.Text = "Paste";
            this.toolStripMenuItemCranePasteFromClipboard.Click += new System.EventHandler(this.toolStripMenuItemCranePasteFromClipboard_Click);
            // 
            // toolStripCrane
            // 
            this.toolStripCrane.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripCrane.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.toolStripCrane.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripCrane.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripCraneCreateStandard,
            this.toolStripCraneCreateNew,
            this.toolStripCraneEdit,
            this.toolStripCraneDelete,
            this.toolStripCraneResetSorting});
            this.toolStripCrane.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.toolStripCrane.Location = new System.Drawing.Point(0, 0);
            this.toolStripCrane.Name = "toolStripCrane";
            this.toolStripCrane.Size = new System.Drawing.Size(91, 186);
            this.toolStripCrane.TabIndex = 31;
            this.toolStripCrane.Text = "toolStrip1";
            // 
            // toolStripCraneCreateStandard
            // 
            this.toolStripCraneCreateStandard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCraneCreateStandard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLCreateStandard.Image")));
            this.toolStripCraneCreateStandard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCraneCreateStandard.Name = "toolStripCraneCreateStandard";
            this.toolStripCraneCreateStandard.Size = new System.Drawing.Size(90, 17);
            this.toolStripCraneCreateStandard.Text = "Create standard";
            this.toolStripCraneCreateStandard.ToolTipText = "Create standard crane loads";
            this.toolStripCraneCreateStandard.Click += new System.EventHandler(this.toolStripCraneCreateStandard_Click);
            // 
            // toolStripCraneCreateNew
            // 
            this.toolStripCraneCreateNew.AutoSize = false;
            this.toolStripCraneCreateNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCraneCreateNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLCreateNew.Image")));
            this.toolStripCraneCreateNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCraneCreateNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCraneCreateNew.Name = "toolStripCraneCreateNew";
            this.toolStripCraneCreateNew.Size = new System.Drawing.Size(90, 18);
            this.toolStripCraneCreateNew.Text = "Create new";
            this.toolStripCraneCreateNew.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCraneCreateNew.ToolTipText = "Create new crane load";
            this.toolStripCraneCreateNew.Click += new System.EventHandler(this.toolStripCraneCreateNew_Click);
            // 
            // toolStripCraneEdit
            // 
            this.toolStripCraneEdit.AutoSize = false;
            this.toolStripCraneEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCraneEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLEdit.Image")));
            this.toolStripCraneEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCraneEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCraneEdit.Name = "toolStripCraneEdit";
            this.toolStripCraneEdit.Size = new System.Drawing.Size(90, 18);
            this.toolStripCraneEdit.Text = "Edit";
            this.toolStripCraneEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCraneEdit.ToolTipText = "Edit selected crane loads or crane load attributes";
            this.toolStripCraneEdit.Click += new System.EventHandler(this.toolStripCraneEdit_Click);
            // 
            // toolStripCraneDelete
            // 
            this.toolStripCraneDelete.AutoSize = false;
            this.toolStripCraneDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCraneDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLDelete.Image")));
            this.toolStripCraneDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCraneDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCraneDelete.Name = "toolStripCraneDelete";
            this.toolStripCraneDelete.Size = new System.Drawing.Size(90, 18);
            this.toolStripCraneDelete.Text = "Delete";
            this.toolStripCraneDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCraneDelete.ToolTipText = "Delete selected crane loads";
            this.toolStripCraneDelete.Click += new System.EventHandler(this.toolStripCraneDelete_Click);
            // 
            // toolStripCraneResetSorting
            // 
            this.toolStripCraneResetSorting.AutoSize = false;
            this.toolStripCraneResetSorting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripCraneResetSorting.Image = ((System.Drawing.Image)(resources.GetObject("toolStripWLResetSorting.Image")));
            this.toolStripCraneResetSorting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCraneResetSorting.Name = "toolStripCraneResetSorting";
            this.toolStripCraneResetSorting.Size = new System.Drawing.Size(90, 18);
            this.toolStripCraneResetSorting.Text = "Reset sorting";
            this.toolStripCraneResetSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripCraneResetSorting.Click += new System.EventHandler(this.toolStripCraneResetSorting_Click);
            // 
            // panelCompartmentLoads
            // 
            this.panelCompartmentLoads.Controls.Add(this.dataGridViewCompartmentLoads);
            this.panelCompartmentLoads.Controls.Add(this.toolStripCL);
            this.panelCompartmentLoads.Location = new System.Drawing.Point(12, 45);
            this.panelCompartmentLoads.Name = "panelCompartmentLoads";
            this.panelCompartmentLoads.Size = new System.Drawing.Size(365, 186);
            this.panelCompartmentLoads.TabIndex = 32;
            // 
            // dataGridViewSWBMColumn1
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewSWBMColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewSWBMColumn1.loadCmd = null;
            this.dataGridViewSWBMColumn1.Name = "dataGridViewSWBMColumn1";
            this.dataGridViewSWBMColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000000;
            this.toolTip1.InitialDelay = 10;
            this.toolTip1.ReshowDelay = 10;
            // 
            // LoadCondAndCompLoadsCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "LoadCondAndCompLoadsCtrl";
            this.Size = new System.Drawing.Size(2000, 400);
            this.VisibleChanged += new System.EventHandler(this.LoadCondAndCompLoadsCtrl_VisibleChanged);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.LoadCondAndCompLoadsCtrl_Layout);
            this.Resize += new System.EventHandler(this.LoadCondAndCompLoadsCtrl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLoadingConditions)).EndInit();
            this.contextMenuStripLC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCompartmentLoads)).EndInit();
            this.contextMenuStripCL.ResumeLayout(false);
            this.toolStripLC.ResumeLayout(false);
            this.toolStripLC.PerformLayout();
            this.toolStripLCHeader.ResumeLayout(false);
            this.toolStripLCHeader.PerformLayout();
            this.toolStripCLHeader.ResumeLayout(false);
            this.toolStripCLHeader.PerformLayout();
            this.toolStripCL.ResumeLayout(false);
            this.toolStripCL.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panelAccelerations.ResumeLayout(false);
            this.panelAccelerations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAccelerations)).EndInit();
            this.contextMenuStripAC.ResumeLayout(false);
            this.toolStripAC.ResumeLayout(false);
            this.toolStripAC.PerformLayout();
            this.panelDynamicSeaPressure.ResumeLayout(false);
            this.panelDynamicSeaPressure.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDynamicSeaPressure)).EndInit();
            this.contextMenuStripDP.ResumeLayout(false);
            this.toolStripDP.ResumeLayout(false);
            this.toolStripDP.PerformLayout();
            this.panelWheelLoads.ResumeLayout(false);
            this.panelWheelLoads.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewWheelLoads)).EndInit();
            this.contextMenuStripWL.ResumeLayout(false);
            this.toolStripWL.ResumeLayout(false);
            this.toolStripWL.PerformLayout();
            this.panelDeckLoads.ResumeLayout(false);
            this.panelDeckLoads.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDeckLoads)).EndInit();
            this.contextMenuStripDL.ResumeLayout(false);
            this.toolStripDL.ResumeLayout(false);
            this.toolStripDL.PerformLayout();
            this.panelHatchCoverLoads.ResumeLayout(false);
            this.panelHatchCoverLoads.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHatchCoverLoads)).EndInit();
            this.contextMenuStripHL.ResumeLayout(false);
            this.toolStripHL.ResumeLayout(false);
            this.toolStripHL.PerformLayout();
            this.panelContOnDeckLoads.ResumeLayout(false);
            this.panelContOnDeckLoads.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewContOnDeckLoads)).EndInit();
            this.contextMenuStripCD.ResumeLayout(false);
            this.toolStripCD.ResumeLayout(false);
            this.toolStripCD.PerformLayout();
            this.panelPointLoads.ResumeLayout(false);
            this.panelPointLoads.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPointLoads)).EndInit();
            this.contextMenuStripPL.ResumeLayout(false);
            this.toolStripPL.ResumeLayout(false);
            this.toolStripPL.PerformLayout();
            this.panelCraneLoads.ResumeLayout(false);
            this.panelCraneLoads.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCraneLoads)).EndInit();
            this.contextMenuStripCrane.ResumeLayout(false);
            this.toolStripCrane.ResumeLayout(false);
            this.toolStripCrane.PerformLayout();
            this.panelCompartmentLoads.ResumeLayout(false);
            this.panelCompartmentLoads.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
