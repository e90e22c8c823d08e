namespace GALDALOR.NMCP.GearRating.Win
{
    partial class ucIceResult
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ChartFX.WinForms.Adornments.GradientBackground gradientBackground1 = new ChartFX.WinForms.Adornments.GradientBackground();
            ChartFX.WinForms.Adornments.GradientBackground gradientBackground2 = new ChartFX.WinForms.Adornments.GradientBackground();
            ChartFX.WinForms.Adornments.GradientBackground gradientBackground3 = new ChartFX.WinForms.Adornments.GradientBackground();
            ChartFX.WinForms.Adornments.GradientBackground gradientBackground4 = new ChartFX.WinForms.Adornments.GradientBackground();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.fwdIceResult = new GALDALOR.NMCP.Common.Win.FlowDocumentReportWapper();
            this.tabIceChartResultCtrl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.IceChartResultContactPinion = new ChartFX.WinForms.Chart();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.IceChartResultContactWheel = new ChartFX.WinForms.Chart();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.IceChartResultToothRootPinion = new ChartFX.WinForms.Chart();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.IceChartResultToothRootWheel = new ChartFX.WinForms.Chart();
            this.test = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabIceChartResultCtrl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IceChartResultContactPinion)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IceChartResultContactWheel)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IceChartResultToothRootPinion)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IceChartResultToothRootWheel)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.fwdIceResult);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabIceChartResultCtrl);
            this.splitContainer1.Size = new System.Drawing.Size(1406, 645);
            this.splitContainer1.SplitterDistance = 646;
            this.splitContainer1.TabIndex = 0;
            // 
            // fwdIceResult
            // 
            this.fwdIceResult.AutoScroll = true;
            this.fwdIceResult.BackColor = System.Drawing.Color.White;
            this.fwdIceResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fwdIceResult.Location = new System.Drawing.Point(0, 0);
            this.fwdIceResult.Name = "fwdIceResult";
            this.fwdIceResult.Size = new System.Drawing.Size(646, 645);
            this.fwdIceResult.TabIndex = 1;
            // 
            // tabIceChartResultCtrl
            // 
            this.tabIceChartResultCtrl.Controls.Add(this.tabPage1);
            this.tabIceChartResultCtrl.Controls.Add(this.tabPage2);
            this.tabIceChartResultCtrl.Controls.Add(this.tabPage3);
            this.tabIceChartResultCtrl.Controls.Add(this.tabPage4);
            this.tabIceChartResultCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabIceChartResultCtrl.Location = new System.Drawing.Point(0, 0);
            this.tabIceChartResultCtrl.Name = "tabIceChartResultCtrl";
            this.tabIceChartResultCtrl.SelectedIndex = 0;
            this.tabIceChartResultCtrl.Size = new System.Drawing.Size(756, 645);
            this.tabIceChartResultCtrl.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.IceChartResultContactPinion);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(748, 619);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Contact stress Pinion ";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // IceChartResultContactPinion
            // 
            gradientBackground1.ColorFrom = System.Drawing.Color.White;
            this.IceChartResultContactPinion.Background = gradientBackground1;
            this.IceChartResultContactPinion.Border = new ChartFX.WinForms.Adornments.SimpleBorder(ChartFX.WinForms.Adornments.SimpleBorderType.Color, System.Drawing.Color.FromArgb(109, 125, 138));
            this.IceChartResultContactPinion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IceChartResultContactPinion.Location = new System.Drawing.Point(3, 3);
            this.IceChartResultContactPinion.Name = "IceChartResult";
            this.IceChartResultContactPinion.Size = new System.Drawing.Size(742, 613);
            this.IceChartResultContactPinion.TabIndex = 1;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.IceChartResultContactWheel);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(748, 619);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Contact stress Wheel";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // IceChartResultContactWheel
            // 
            gradientBackground2.ColorFrom = System.Drawing.Color.White;
            this.IceChartResultContactWheel.Background = gradientBackground2;
            this.IceChartResultContactWheel.Border = new ChartFX.WinForms.Adornments.SimpleBorder(ChartFX.WinForms.Adornments.SimpleBorderType.Color, System.Drawing.Color.FromArgb(109, 125, 138));
            this.IceChartResultContactWheel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IceChartResultContactWheel.Location = new System.Drawing.Point(3, 3);
            this.IceChartResultContactWheel.Name = "IceChartResult";
            this.IceChartResultContactWheel.Size = new System.Drawing.Size(742, 613);
            this.IceChartResultContactWheel.TabIndex = 1;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.IceChartResultToothRootPinion);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(748, 619);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Tooth root stress Pinion";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // IceChartResultToothRootPinion
            // 
            gradientBackground3.ColorFrom = System.Drawing.Color.White;
            this.IceChartResultToothRootPinion.Background = gradientBackground3;
            this.IceChartResultToothRootPinion.Border = new ChartFX.WinForms.Adornments.SimpleBorder(ChartFX.WinForms.Adornments.SimpleBorderType.Color, System.Drawing.Color.FromArgb(109, 125, 138));
            this.IceChartResultToothRootPinion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IceChartResultToothRootPinion.Location = new System.Drawing.Point(0, 0);
            this.IceChartResultToothRootPinion.Name = "IceChartResult";
            this.IceChartResultToothRootPinion.Size = new System.Drawing.Size(748, 619);
            this.IceChartResultToothRootPinion.TabIndex = 1;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.IceChartResultToothRootWheel);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(748, 619);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Tooth root stress Wheel";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // IceChartResultToothRootWheel
            // 
            gradientBackground4.ColorFrom = System.Drawing.Color.White;
            this.IceChartResultToothRootWheel.Background = gradientBackground4;
            this.IceChartResultToothRootWheel.Border = new ChartFX.WinForms.Adornments.SimpleBorder(ChartFX.WinForms.Adornments.SimpleBorderType.Color, System.Drawing.Color.FromArgb(109, 125, 138));
            this.IceChartResultToothRootWheel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IceChartResultToothRootWheel.Location = new System.Drawing.Point(0, 0);
            this.IceChartResultToothRootWheel.Name = "IceChartResult";
            this.IceChartResultToothRootWheel.Size = new System.Drawing.Size(748, 619);
            this.IceChartResultToothRootWheel.TabIndex = 1;
            // 
            // test
            // 
            this.test.Location = new System.Drawing.Point(91, 128);
            this.test.Name = "test";
            this.test.Size = new System.Drawing.Size(75, 23);
            this.test.TabIndex = 0;
            this.test.Text = "button1";
            this.test.UseVisualStyleBackColor = true;
            // 
            // ucIceResult
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.splitContainer1);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "ucIceResult";
            this.Size = new System.Drawing.Size(1416, 657);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabIceChartResultCtrl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IceChartResultContactPinion)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IceChartResultContactWheel)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IceChartResultToothRootPinion)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IceChartResultToothRootWheel)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private GALDALOR.NMCP.Common.Win.FlowDocumentReportWapper fwdIceResult;
        private System.Windows.Forms.TabControl tabIceChartResultCtrl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private ChartFX.WinForms.Chart IceChartResultContactPinion;
        private System.Windows.Forms.Button test;
        private ChartFX.WinForms.Chart IceChartResultContactWheel;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private ChartFX.WinForms.Chart IceChartResultToothRootPinion;
        private ChartFX.WinForms.Chart IceChartResultToothRootWheel;
    }
}
