namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    partial class ChartResultCtrl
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
            ChartFX.WinForms.Adornments.GradientBackground gradientBackground1 = new ChartFX.WinForms.Adornments.GradientBackground();
            ChartFX.WinForms.TitleDockable titleDockable1 = new ChartFX.WinForms.TitleDockable();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartResultCtrl));
            this.chartResult = new ChartFX.WinForms.Chart();
            this.oilFilmPressureChart = new OilFilmSurfaceChart();
            this.lubricationCriteriaChart = new ASTBLubricationCriteriaChart();
            this.checkedListBoxConditions = new System.Windows.Forms.CheckedListBox();
            this.lblNoDataAvailable = new System.Windows.Forms.Label();
            this.checkedListBoxFrequencies = new System.Windows.Forms.CheckedListBox();
            this.gapSagCtrl = new GapSagCtrl();
            this.shaftDrawingCtrl = new ShaftDrawingCtrl();
            this.tscbCategory = new System.Windows.Forms.ToolStripComboBox();
            this.tscbConditions = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tscbFrequencies = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tscbAnnotations = new System.Windows.Forms.ToolStripComboBox();
            this.btnCopyToClipboard = new System.Windows.Forms.ToolStripDropDownButton();
            this.asABitmapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asAMetafileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAxesSettings = new System.Windows.Forms.ToolStripDropDownButton();
            this.xAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.yAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnLegendBox = new System.Windows.Forms.ToolStripButton();
            this.btnZoom = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tscbResultFilter = new System.Windows.Forms.ToolStripComboBox();
            this.resultantBearingForceChartCtrl = new ResultantBearingForceChartCtrl();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.chartField1 = new GALDALOR.NMCP.Common.MVVM.ChartField();
            ((System.ComponentModel.ISupportInitialize)(this.chartResult)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chartResult
            // 
            gradientBackground1.ColorFrom = System.Drawing.Color.White;
            gradientBackground1.ColorTo = System.Drawing.Color.White;
            this.chartResult.Background = gradientBackground1;
            this.chartResult.AllSeries.MarkerShape = ChartFX.WinForms.MarkerShape.None;
            this.chartResult.AxisY.LabelsFormat.Decimals = 1;
            this.chartResult.AxisY.Step = 12D;
            this.chartResult.Border = new ChartFX.WinForms.Adornments.SimpleBorder(ChartFX.WinForms.Adornments.SimpleBorderType.Color, System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(125)))), ((int)(((byte)(138))))));
            this.chartResult.DataGrid.Dock = ChartFX.WinForms.DockArea.Bottom;
            this.chartResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartResult.LegendBox.Dock = ChartFX.WinForms.DockArea.Right;
            this.chartResult.Location = new System.Drawing.Point(0, 0);
            this.chartResult.Name = "chartResults";
            this.chartResult.RandomData.Series = 1;
            this.chartResult.RandomData.Style = ChartFX.WinForms.RandomDataStyles.Default;
            this.chartResult.Size = new System.Drawing.Size(772, 394);
            this.chartResult.TabIndex = 0;
            titleDockable1.Font = GALDALOR.NMCP.Common.Win.ChartFxHelper.TitleFont;
            titleDockable1.Separation = 8;
            titleDockable1.Text = "Deflections";
            this.chartResult.Titles.AddRange(new ChartFX.WinForms.TitleDockable[] {
            titleDockable1});
            this.chartResult.ToolBar.Dock = ChartFX.WinForms.DockArea.Right;
            this.chartResult.ChangedByUser += new ChartFX.WinForms.ChangedByUserEventHandler(this.chartResults_ChangedByUser);
            // 
            // checkedListBoxConditions
            // 
            this.checkedListBoxConditions.CheckOnClick = true;
            this.checkedListBoxConditions.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.checkedListBoxConditions.FormattingEnabled = true;
            this.checkedListBoxConditions.Location = new System.Drawing.Point(330, 24);
            this.checkedListBoxConditions.Name = "checkedListBoxConditions";
            this.checkedListBoxConditions.Size = new System.Drawing.Size(180, 20);
            this.checkedListBoxConditions.TabIndex = 8;
            this.checkedListBoxConditions.Visible = false;
            this.checkedListBoxConditions.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxConditions_ItemCheck);
            this.checkedListBoxConditions.SelectedValueChanged += new System.EventHandler(this.checkedListBoxConditions_SelectedValueChanged);
            this.checkedListBoxConditions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkedListBoxConditions_MouseUp);
            // 
            // lblNoDataAvailable
            // 
            this.lblNoDataAvailable.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblNoDataAvailable.AutoSize = true;
            this.lblNoDataAvailable.BackColor = System.Drawing.Color.White;
            this.lblNoDataAvailable.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoDataAvailable.Location = new System.Drawing.Point(334, 161);
            this.lblNoDataAvailable.Name = "lblNoDataAvailable";
            this.lblNoDataAvailable.Size = new System.Drawing.Size(121, 17);
            this.lblNoDataAvailable.TabIndex = 10;
            this.lblNoDataAvailable.Text = "No Data Available";
            this.lblNoDataAvailable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNoDataAvailable.Visible = false;
            // 
            // checkedListBoxFrequencies
            // 
            this.checkedListBoxFrequencies.CheckOnClick = true;
            this.checkedListBoxFrequencies.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.checkedListBoxFrequencies.FormattingEnabled = true;
            this.checkedListBoxFrequencies.Location = new System.Drawing.Point(438, 25);
            this.checkedListBoxFrequencies.Name = "checkedListBoxFrequencies";
            this.checkedListBoxFrequencies.Size = new System.Drawing.Size(72, 4);
            this.checkedListBoxFrequencies.TabIndex = 12;
            this.checkedListBoxFrequencies.Visible = false;
            this.checkedListBoxFrequencies.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxFrequencies_ItemCheck);
            this.checkedListBoxFrequencies.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxFrequencies_SelectedIndexChanged);
            this.checkedListBoxFrequencies.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkedListBoxFrequencies_MouseUp);
            // 
            // gapSagCtrl
            // 
            this.gapSagCtrl.DataModel = null;
            this.gapSagCtrl.Location = new System.Drawing.Point(341, 28);
            this.gapSagCtrl.Name = "gapSagCtrl";
            this.gapSagCtrl.Size = new System.Drawing.Size(256, 165);
            this.gapSagCtrl.TabIndex = 11;
            this.gapSagCtrl.Visible = false;
            // 
            // oilFilmPressureChart
            // 
            this.oilFilmPressureChart.Name = "oilFilmPressureChart";
            this.oilFilmPressureChart.TabIndex = 14;
            // 
            // lubricationCriteriaChart
            // 
            this.lubricationCriteriaChart.Name = "lubricationCriteriaChart";
            this.lubricationCriteriaChart.TabIndex = 15;
            // 
            // shaftDrawingCtrl
            // 
            this.shaftDrawingCtrl.DataModel = null;
            this.shaftDrawingCtrl.Location = new System.Drawing.Point(341, 28);
            this.shaftDrawingCtrl.Name = "shaftDrawingCtrl";
            this.shaftDrawingCtrl.Size = new System.Drawing.Size(256, 165);
            this.shaftDrawingCtrl.TabIndex = 13;
            this.shaftDrawingCtrl.Visible = false;
            // 
            // tscbCategory
            // 
            this.tscbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbCategory.DropDownWidth = 350;
            this.tscbCategory.MaxDropDownItems = 12;
            this.tscbCategory.Name = "tscbCategory";
            this.tscbCategory.Size = new System.Drawing.Size(200, 25);
            this.tscbCategory.Sorted = true;
            this.tscbCategory.ToolTipText = "Select result in chart";
            this.tscbCategory.SelectedIndexChanged += new System.EventHandler(this.tscbCategory_SelectedIndexChanged);
            // 
            // tscbConditions
            // 
            this.tscbConditions.DropDownWidth = 1;
            this.tscbConditions.DropDownHeight = 1;
            this.tscbConditions.MaxDropDownItems = 1;
            this.tscbConditions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbConditions.IntegralHeight = false;
            this.tscbConditions.Name = "tscbConditions";
            this.tscbConditions.Size = new System.Drawing.Size(100, 25);
            this.tscbConditions.ToolTipText = "Select operating condition(s)";
            this.tscbConditions.Click += new System.EventHandler(this.tscbConditions_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tscbFrequencies
            // 
            this.tscbFrequencies.DropDownWidth = 1;
            this.tscbFrequencies.DropDownHeight = 1;
            this.tscbFrequencies.MaxDropDownItems = 1;
            this.tscbFrequencies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbFrequencies.IntegralHeight = false;
            this.tscbFrequencies.Name = "tscbFrequencies";
            this.tscbFrequencies.Size = new System.Drawing.Size(60, 25);
            this.tscbFrequencies.ToolTipText = "Select vibratory mode(s)";
            this.tscbFrequencies.Visible = false;
            this.tscbFrequencies.Click += new System.EventHandler(this.tscbFrequencies_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(70, 22);
            this.toolStripLabel1.Text = "Annotation:";
            // 
            // tscbAnnotations
            // 
            this.tscbAnnotations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbAnnotations.DropDownWidth = 180;
            this.tscbAnnotations.MaxDropDownItems = 10;
            this.tscbAnnotations.Name = "tscbAnnotations";
            this.tscbAnnotations.Size = new System.Drawing.Size(80, 25);
            this.tscbAnnotations.Sorted = true;
            this.tscbAnnotations.ToolTipText = "Select operating condition(s)";
            this.tscbAnnotations.SelectedIndexChanged += new System.EventHandler(this.tscbAnnotations_SelectedIndexChanged);
            // 
            // btnCopyToClipboard
            // 
            this.btnCopyToClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopyToClipboard.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asABitmapToolStripMenuItem,
            this.asAMetafileToolStripMenuItem,
            this.asTextToolStripMenuItem});
            this.btnCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("btnCopyToClipboard.Image")));
            this.btnCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.btnCopyToClipboard.Size = new System.Drawing.Size(29, 22);
            this.btnCopyToClipboard.Text = "toolStripButton1";
            this.btnCopyToClipboard.ToolTipText = "Copy To Clipboard";
            // 
            // asABitmapToolStripMenuItem
            // 
            this.asABitmapToolStripMenuItem.Name = "asABitmapToolStripMenuItem";
            this.asABitmapToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.asABitmapToolStripMenuItem.Text = "As a Bitmap";
            this.asABitmapToolStripMenuItem.Click += new System.EventHandler(this.asABitmapToolStripMenuItem_Click);
            // 
            // asAMetafileToolStripMenuItem
            // 
            this.asAMetafileToolStripMenuItem.Name = "asAMetafileToolStripMenuItem";
            this.asAMetafileToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.asAMetafileToolStripMenuItem.Text = "As a Metafile";
            this.asAMetafileToolStripMenuItem.Click += new System.EventHandler(this.asAMetafileToolStripMenuItem_Click);
            // 
            // asTextToolStripMenuItem
            // 
            this.asTextToolStripMenuItem.Name = "asTextToolStripMenuItem";
            this.asTextToolStripMenuItem.Size = new System.Drawing.Size(240, 30);
            this.asTextToolStripMenuItem.Text = "As Text (data only)";
            this.asTextToolStripMenuItem.Click += new System.EventHandler(this.asTextToolStripMenuItem_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(23, 22);
            this.btnPrint.Text = "Print result";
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
            this.btnAxesSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnAxesSettings.Image")));
            this.btnAxesSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAxesSettings.Name = "btnAxesSettings";
            this.btnAxesSettings.Size = new System.Drawing.Size(29, 22);
            this.btnAxesSettings.Text = "toolStripButton1";
            this.btnAxesSettings.ToolTipText = "Axes Settings";
            // 
            // xAxisToolStripMenuItem
            // 
            this.xAxisToolStripMenuItem.Name = "xAxisToolStripMenuItem";
            this.xAxisToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.xAxisToolStripMenuItem.Text = "X Axis";
            this.xAxisToolStripMenuItem.Click += new System.EventHandler(this.xAxisToolStripMenuItem_Click);
            // 
            // yAxisToolStripMenuItem
            // 
            this.yAxisToolStripMenuItem.Name = "yAxisToolStripMenuItem";
            this.yAxisToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.yAxisToolStripMenuItem.Text = "Y Axis";
            this.yAxisToolStripMenuItem.Click += new System.EventHandler(this.yAxisToolStripMenuItem_Click);
            // 
            // btnLegendBox
            // 
            this.btnLegendBox.Checked = true;
            this.btnLegendBox.CheckOnClick = true;
            this.btnLegendBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnLegendBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLegendBox.Image = ((System.Drawing.Image)(resources.GetObject("btnLegendBox.Image")));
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
            this.btnZoom.Image = ((System.Drawing.Image)(resources.GetObject("btnZoom.Image")));
            this.btnZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoom.Name = "btnZoom";
            this.btnZoom.Size = new System.Drawing.Size(23, 22);
            this.btnZoom.Text = "toolStripButton1";
            this.btnZoom.ToolTipText = "Zoom";
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tscbResultFilter,
            this.tscbCategory,
            this.tscbConditions,
            this.toolStripSeparator1,
            this.tscbFrequencies,
            this.toolStripLabel1,
            this.tscbAnnotations,
            this.btnCopyToClipboard,
            this.btnPrint,
            this.toolStripSeparator2,
            this.btnAxesSettings,
            this.btnLegendBox,
            this.btnZoom});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(722, 25);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tscbResultFilter
            // 
            this.tscbResultFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbResultFilter.DropDownWidth = 180;
            this.tscbResultFilter.MaxDropDownItems = 12;
            this.tscbResultFilter.Name = "tscbResultFilter";
            this.tscbResultFilter.Size = new System.Drawing.Size(140, 25);
            this.tscbResultFilter.ToolTipText = "Select result filter";
            this.tscbResultFilter.SelectedIndexChanged += new System.EventHandler(this.tscbResultFilter_SelectedIndexChanged);
            // 
            // resultantBearingForceChartCtrl
            // 
            this.resultantBearingForceChartCtrl.AutoSize = true;
            this.resultantBearingForceChartCtrl.DataModel = null;
            this.resultantBearingForceChartCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultantBearingForceChartCtrl.Location = new System.Drawing.Point(0, 25);
            this.resultantBearingForceChartCtrl.Name = "resultantBearingForceChartCtrl";
            this.resultantBearingForceChartCtrl.TabIndex = 14;
            // 
            // elementHost1
            // 
            this.elementHost1.Location = new System.Drawing.Point(512, 43);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(384, 254);
            this.elementHost1.TabIndex = 15;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.chartField1;
            // 
            // ChartResultCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.elementHost1);
            this.Controls.Add(this.resultantBearingForceChartCtrl);
            this.Controls.Add(this.checkedListBoxFrequencies);
            this.Controls.Add(this.checkedListBoxConditions);
            this.Controls.Add(this.gapSagCtrl);
            this.Controls.Add(this.shaftDrawingCtrl);
            this.Controls.Add(this.lblNoDataAvailable);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.chartResult);
            this.Name = "ChartResultCtrl";
            this.Font = GALDALOR.NMCP.Common.Win.ChartFxHelper.BaseFont;
            this.Size = new System.Drawing.Size(772, 394);
            this.Resize += new System.EventHandler(this.ChartResultCtrl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.chartResult)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ASTBLubricationCriteriaChart lubricationCriteriaChart;
        private OilFilmSurfaceChart oilFilmPressureChart;
        private ChartFX.WinForms.Chart chartResult;
        private System.Windows.Forms.CheckedListBox checkedListBoxConditions;
        private System.Windows.Forms.Label lblNoDataAvailable;
        private GapSagCtrl gapSagCtrl;
        private ShaftDrawingCtrl shaftDrawingCtrl;
        private System.Windows.Forms.CheckedListBox checkedListBoxFrequencies;
        private System.Windows.Forms.ToolStripComboBox tscbCategory;
        private System.Windows.Forms.ToolStripComboBox tscbConditions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripComboBox tscbFrequencies;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox tscbAnnotations;
        private System.Windows.Forms.ToolStripDropDownButton btnCopyToClipboard;
        private System.Windows.Forms.ToolStripMenuItem asABitmapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asAMetafileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton btnAxesSettings;
        private System.Windows.Forms.ToolStripMenuItem xAxisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem yAxisToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnLegendBox;
        private System.Windows.Forms.ToolStripButton btnZoom;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox tscbResultFilter;
        private ResultantBearingForceChartCtrl resultantBearingForceChartCtrl;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private GALDALOR.NMCP.Common.MVVM.ChartField chartField1;
    }
}
