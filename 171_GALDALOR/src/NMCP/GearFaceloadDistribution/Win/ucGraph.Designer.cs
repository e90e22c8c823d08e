namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
    partial class ucGraph
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ChartFX.WinForms.Chart chart;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnDataGrid;
        private System.Windows.Forms.ToolStripButton btnPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnLegendBox;
        private System.Windows.Forms.ToolStripButton btnZoom;
        private System.Windows.Forms.ToolStripDropDownButton btnCopyToClipboard;
        private System.Windows.Forms.ToolStripMenuItem asABitmapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asAMetafileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton btnPersonalizedCharts;
        private System.Windows.Forms.ToolStripMenuItem loadStyleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveStyleToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem restoreDefaultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton btnAxesSettings;
        private System.Windows.Forms.ToolStripMenuItem xAxisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem yAxisToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;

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
            ChartFX.WinForms.Adornments.GradientBackground gradientBackground1 = new ChartFX.WinForms.Adornments.GradientBackground();
            this.chart = new ChartFX.WinForms.Chart();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnPersonalizedCharts = new System.Windows.Forms.ToolStripDropDownButton();
            this.loadStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.restoreDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCopyToClipboard = new System.Windows.Forms.ToolStripDropDownButton();
            this.asABitmapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asAMetafileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAxesSettings = new System.Windows.Forms.ToolStripDropDownButton();
            this.xAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.yAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDataGrid = new System.Windows.Forms.ToolStripButton();
            this.btnLegendBox = new System.Windows.Forms.ToolStripButton();
            this.btnZoom = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chart
            // 
            this.chart.AllSeries.MarkerShape = ChartFX.WinForms.MarkerShape.None;
            this.chart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.chart.AxisY.LabelsFormat.Decimals = 2;
            gradientBackground1.ColorFrom = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            gradientBackground1.ColorTo = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.chart.Background = gradientBackground1;
            this.chart.Border = new ChartFX.WinForms.Adornments.SimpleBorder(ChartFX.WinForms.Adornments.SimpleBorderType.Simple, System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(125)))), ((int)(((byte)(138))))));
            this.chart.ContextMenus = false;
            this.chart.DataGrid.Dock = ChartFX.WinForms.DockArea.Bottom;
            this.chart.Highlight.Dimmed = false;
            this.chart.Highlight.Enabled = false;
            this.chart.LegendBox.BackColor = System.Drawing.Color.Transparent;
            this.chart.LegendBox.Dock = ChartFX.WinForms.DockArea.Right;
            this.chart.Location = new System.Drawing.Point(0, 0);
            this.chart.Name = "chart";
            this.chart.RandomData.Series = 1;
            this.chart.Size = new System.Drawing.Size(1600, 910);
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(16, 16);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPersonalizedCharts,
            this.btnCopyToClipboard,
            this.btnPrint,
            this.toolStripSeparator2,
            this.btnAxesSettings,
            this.btnDataGrid,
            this.btnLegendBox,
            this.btnZoom});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1600, 21);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnPersonalizedCharts
            // 
            this.btnPersonalizedCharts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPersonalizedCharts.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadStyleToolStripMenuItem,
            this.saveStyleToolStripMenuItem,
            this.toolStripMenuItem1,
            this.restoreDefaultsToolStripMenuItem});
            this.btnPersonalizedCharts.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPersonalizedCharts.Name = "btnPersonalizedCharts";
            this.btnPersonalizedCharts.Size = new System.Drawing.Size(13, 22);
            this.btnPersonalizedCharts.Text = "toolStripButton1";
            this.btnPersonalizedCharts.ToolTipText = "Personalized Charts";
            // 
            // loadStyleToolStripMenuItem
            // 
            this.loadStyleToolStripMenuItem.Name = "loadStyleToolStripMenuItem";
            this.loadStyleToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.loadStyleToolStripMenuItem.Text = "Load Style";
            this.loadStyleToolStripMenuItem.Click += new System.EventHandler(this.loadStyleToolStripMenuItem_Click);
            // 
            // saveStyleToolStripMenuItem
            // 
            this.saveStyleToolStripMenuItem.Name = "saveStyleToolStripMenuItem";
            this.saveStyleToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.saveStyleToolStripMenuItem.Text = "Save Style";
            this.saveStyleToolStripMenuItem.Click += new System.EventHandler(this.saveStyleToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(152, 6);
            // 
            // restoreDefaultsToolStripMenuItem
            // 
            this.restoreDefaultsToolStripMenuItem.Name = "restoreDefaultsToolStripMenuItem";
            this.restoreDefaultsToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.restoreDefaultsToolStripMenuItem.Text = "Restore Defaults";
            this.restoreDefaultsToolStripMenuItem.Click += new System.EventHandler(this.restoreDefaultsToolStripMenuItem_Click);
            // 
            // btnCopyToClipboard
            // 
            this.btnCopyToClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopyToClipboard.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asABitmapToolStripMenuItem,
            this.asAMetafileToolStripMenuItem,
            this.asTextToolStripMenuItem});
            this.btnCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.btnCopyToClipboard.Size = new System.Drawing.Size(13, 22);
            this.btnCopyToClipboard.Text = "toolStripButton1";
            this.btnCopyToClipboard.ToolTipText = "Copy To Clipboard";
            // 
            // asABitmapToolStripMenuItem
            // 
            this.asABitmapToolStripMenuItem.Name = "asABitmapToolStripMenuItem";
            this.asABitmapToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.asABitmapToolStripMenuItem.Text = "As a Bitmap";
            this.asABitmapToolStripMenuItem.Click += new System.EventHandler(this.asABitmapToolStripMenuItem_Click);
            // 
            // asAMetafileToolStripMenuItem
            // 
            this.asAMetafileToolStripMenuItem.Name = "asAMetafileToolStripMenuItem";
            this.asAMetafileToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.asAMetafileToolStripMenuItem.Text = "As a Metafile";
            this.asAMetafileToolStripMenuItem.Click += new System.EventHandler(this.asAMetafileToolStripMenuItem_Click);
            // 
            // asTextToolStripMenuItem
            // 
            this.asTextToolStripMenuItem.Name = "asTextToolStripMenuItem";
            this.asTextToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.asTextToolStripMenuItem.Text = "As Text (data only)";
            this.asTextToolStripMenuItem.Click += new System.EventHandler(this.asTextToolStripMenuItem_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.CheckOnClick = true;
            this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(23, 22);
            this.btnPrint.Text = "toolStripButton1";
            this.btnPrint.ToolTipText = "Print...";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnAxesSettings
            // 
            this.btnAxesSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAxesSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xAxisToolStripMenuItem,
            this.yAxisToolStripMenuItem});
            this.btnAxesSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAxesSettings.Name = "btnAxesSettings";
            this.btnAxesSettings.Size = new System.Drawing.Size(13, 22);
            this.btnAxesSettings.Text = "toolStripButton1";
            this.btnAxesSettings.ToolTipText = "Axes Settings";
            // 
            // xAxisToolStripMenuItem
            // 
            this.xAxisToolStripMenuItem.Name = "xAxisToolStripMenuItem";
            this.xAxisToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.xAxisToolStripMenuItem.Text = "X Axis";
            this.xAxisToolStripMenuItem.Click += new System.EventHandler(this.xAxisToolStripMenuItem_Click);
            // 
            // yAxisToolStripMenuItem
            // 
            this.yAxisToolStripMenuItem.Name = "yAxisToolStripMenuItem";
            this.yAxisToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.yAxisToolStripMenuItem.Text = "Y Axis";
            this.yAxisToolStripMenuItem.Click += new System.EventHandler(this.yAxisToolStripMenuItem_Click);
            // 
            // btnDataGrid
            // 
            this.btnDataGrid.CheckOnClick = true;
            this.btnDataGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataGrid.Name = "btnDataGrid";
            this.btnDataGrid.Size = new System.Drawing.Size(23, 22);
            this.btnDataGrid.Text = "toolStripButton1";
            this.btnDataGrid.ToolTipText = "Data Grid";
            this.btnDataGrid.Click += new System.EventHandler(this.btnDataGrid_Click);
            // 
            // btnLegendBox
            // 
            this.btnLegendBox.Checked = true;
            this.btnLegendBox.CheckOnClick = true;
            this.btnLegendBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnLegendBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLegendBox.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLegendBox.Name = "btnLegendBox";
            this.btnLegendBox.Size = new System.Drawing.Size(23, 22);
            this.btnLegendBox.Text = "toolStripButton1";
            this.btnLegendBox.ToolTipText = "Legend Box";
            this.btnLegendBox.Click += new System.EventHandler(this.btnLegendBox_Click);
            // 
            // btnZoom
            // 
            this.btnZoom.CheckOnClick = true;
            this.btnZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoom.Name = "btnZoom";
            this.btnZoom.Size = new System.Drawing.Size(23, 22);
            this.btnZoom.Text = "toolStripButton1";
            this.btnZoom.ToolTipText = "Zoom";
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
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
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.chart);
            this.splitContainer1.Size = new System.Drawing.Size(1600, 950);
            this.splitContainer1.SplitterDistance = 35;
            this.splitContainer1.TabIndex = 4;
            // 
            // ucGraph
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "ucGraph";
            this.Size = new System.Drawing.Size(1600, 950);
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
