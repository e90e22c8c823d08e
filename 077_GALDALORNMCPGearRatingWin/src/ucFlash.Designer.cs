namespace GALDALOR.NMCP.GearRating.Win
{
    partial class ucFlash
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCopyGraph;
        private System.Windows.Forms.Button btnAllLoadCases;
        private ChartFX.WinForms.Chart chart;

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
            this.btnCopyGraph = new System.Windows.Forms.Button();
            this.btnAllLoadCases = new System.Windows.Forms.Button();
            this.chart = new ChartFX.WinForms.Chart();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCopyGraph
            // 
            this.btnCopyGraph.Location = new System.Drawing.Point(1000, 3);
            this.btnCopyGraph.Name = "btnCopyGraph";
            this.btnCopyGraph.Size = new System.Drawing.Size(100, 23);
            this.btnCopyGraph.TabIndex = 30;
            this.btnCopyGraph.Text = "Copy graph";
            this.btnCopyGraph.UseVisualStyleBackColor = true;
            this.btnCopyGraph.Click += new System.EventHandler(this.btnCopyGraph_Click);
            // 
            // btnAllLoadCases
            // 
            this.btnAllLoadCases.Location = new System.Drawing.Point(3, 3);
            this.btnAllLoadCases.Name = "btnAllLoadCases";
            this.btnAllLoadCases.Size = new System.Drawing.Size(100, 23);
            this.btnAllLoadCases.TabIndex = 1;
            this.btnAllLoadCases.Text = "All load cases";
            this.btnAllLoadCases.UseVisualStyleBackColor = true;
            this.btnAllLoadCases.Click += new System.EventHandler(this.btnAllLoadCases_Click);
            // 
            // chart
            // 
            this.chart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chart.Border = new ChartFX.WinForms.Adornments.SimpleBorder(ChartFX.WinForms.Adornments.SimpleBorderType.Color, System.Drawing.Color.FromArgb(109, 125, 138));
            this.chart.LegendBox.Dock = ChartFX.WinForms.DockArea.Right;
            this.chart.LegendBox.Visible = false;
            this.chart.Location = new System.Drawing.Point(3, 32);
            this.chart.Name = "chart";
            this.chart.RandomData.Series = 20;
            this.chart.Size = new System.Drawing.Size(770, 250);
            this.chart.TabIndex = 0;
            // 
            // ucFlash
            // 
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.btnCopyGraph);
            this.Controls.Add(this.btnAllLoadCases);
            this.Controls.Add(this.chart);
            this.Name = "ucFlash";
            this.Size = new System.Drawing.Size(780, 290);
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
