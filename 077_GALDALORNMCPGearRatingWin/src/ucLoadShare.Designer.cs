namespace GALDALOR.NMCP.GearRating.Win
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using ChartFX.WinForms;
    using ChartFX.WinForms.Adornments;
    using GALDALOR.NMCP.Common.Core.RTF;
    using GALDALOR.NMCP.Common.Win;
    using GALDALOR.NMCP.GearRating.Model;

    public class ucLoadShare : TabPageResultClass
    {
        #region Local variables

        private Data _data;
        private int _loadcase;
        private TitleDockable _title;
        private Output _output;
        #endregion

        #region Design Code

        public ucLoadShare ( Data data,Output output )
        {
            _data = data;
            _output = output;
            InitializeComponent();
            Init();

            this.Text = "Load sharing factor";
            _title = new TitleDockable("Move along, nothing to see here...");
            this.chart.Titles.Add(_title);
        }

        public void Calculate()
        {
            btnAllLoadCases.Visible = _data.LoadCases > 1;

            SetLoadcaseButtonStatus(_data.LoadCases);

            if (_data.LoadCases > 1)
            {
                btnAllLoadCases_Click(null, null);
            }
            else
            {
                SetLC(1);
            }
        }

        public override void SetLC(int lc)
        {
            for (int i = 0; i < chart.Series.Count; i++)
            {
                chart.Series[i].Visible = false;
            }

            chart.Series[lc - 1].Visible = true;
            double Xmax, Xmin, Ymax, Ymin, Yscale, Xscale,
                YScaletmp, YMin, YMax, XScaletmp, XMin, XMax;
            int YMin1, YMax1, XMin1, XMax1, Ydec, Xdec;
            _loadcase = lc;
            string str = "Load sharing factor along path of contact";
            if (_data.LoadCases > 1) str += System.Environment.NewLine + "Load case " + _loadcase;
            _title.Text = str;

            LoadCaseResult item = _output.GetLoadCaseResult(lc);
            if (item == null) return;
            Xmax = -1e100;
            Xmin = +1e100;
            Ymax = -1e100;
            Ymin = +1e100;
            for (int i = 0; i < 100; ++i)
            {
                YMax = item._gammaY [i];
                XMax = item._Xgamma [i];
                if (double.IsNaN(YMax) || double.IsNaN(XMax))
                {
                    chart.Series[lc - 1].Visible = false;
                    return;
                }
                Ymax = Math.Max(Ymax, YMax);
                Ymin = Math.Min(Ymin, YMax);
                Xmax = Math.Max(Xmax, XMax);
                Xmin = Math.Min(Xmin, XMax);
                chart.Data.X[lc - 1, i] = YMax;
                chart.Data.Y[lc - 1, i] = XMax;
            }
            if ((Xmax - Xmin) == 0)
            {
                Xmax += 1;
                Xmin -= 1;
            }
            YScaletmp = 0;
            Yscale = 0;
            XScaletmp = 0;
            Xscale = 0;
            Ydec = 0;
            Xdec = 0;
            ChartFxHelper.AdjustStepAndDecimals(Xmin, Xmax, out YScaletmp, out Yscale, out Ydec);
            ChartFxHelper.AdjustStepAndDecimals(Ymin, Ymax, out XScaletmp, out Xscale, out Xdec);
            chart.AxisY.LabelsFormat.Decimals = Ydec;
            chart.AxisX.LabelsFormat.Decimals = Xdec;

            chart.AxisY.Max = Xmax;
            chart.AxisY.Min = Xmin;
            chart.AxisX.Max = Ymax;
            chart.AxisX.Min = Ymin;
            chart.AxisY.MinorStep = YScaletmp;
            chart.AxisY.Step = Yscale;
            chart.AxisX.MinorStep = XScaletmp;
            chart.AxisX.Step = Xscale;
            YMin = Xmin / Yscale;
            YMax = Xmax / Yscale;
            XMin = Ymin / Xscale;
            XMax = Ymax / Xscale;
            YMin1 = (int)YMin;
            YMax1 = (int)YMax;
            XMin1 = (int)XMin;
            XMax1 = (int)XMax;
            Xmin = Xmin - YMin1 * Yscale;
            Xmax = Xmax - YMax1 * Yscale;
            Ymin = Ymin - XMin1 * Xscale;
            Ymax = Ymax - XMax1 * Xscale;
            if (Xmin < 0) YMin1 -= 1;
            if (Xmax > 0) YMax1 += 1;
            if (Ymin < 0) XMin1 -= 1;
            if (Ymax > 0) XMax1 += 1;
            Xmin = Yscale * YMin1;
            Xmax = Yscale * YMax1;
            Ymin = Xscale * XMin1;
            Ymax = Xscale * XMax1;
            chart.AxisY.AutoScale = false;
            chart.AxisX.AutoScale = false;
            chart.AxisY.Min = Xmin;
            chart.AxisY.Max = Xmax;
            chart.AxisX.Min = Ymin;
            chart.AxisX.Max = Ymax;

            chart.Gallery = Gallery.Lines;
            chart.AxisY.Title.Text = "X_Gamma";
            chart.AxisX.Title.Text = "Contact Path, Gamma_y";

            foreach (PointAttributes point in chart.Series)
            {
                point.MarkerShape = MarkerShape.None;
            }
        }

        private void btnAllLoadCases_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chart.Series.Count; i++)
            {
                chart.Series[i].Visible = false;
            }

            double Xmax, Xmin, Ymax, Ymin, Yscale, Xscale,
                YScaletmp, YMin, YMax, XScaletmp, XMin, XMax;
            int YMin1, YMax1, XMin1, XMax1, Ydec, Xdec;
            _loadcase = 0;
            string str = "Load sharing factor along path of contact, load case 1-" + _data.LoadCases;
            Xmax = -1e100;
            Xmin = +1e100;
            Ymax = -1e100;
            Ymin = +1e100;
            for (int lc = 1; lc <= _data.LoadCases; ++lc)
            {
                LoadCaseResult item = _output.GetLoadCaseResult(lc);
                if (item == null) return;
                for (int i = 0; i < 100; ++i)
                {
                    YMax = item._gammaY [i];
                    XMax = item._Xgamma [i];
                    if (double.IsNaN(YMax) || double.IsNaN(XMax))
                    {
                        return;
                    }
                    Ymax = Math.Max(Ymax, YMax);
                    Ymin = Math.Min(Ymin, YMax);
                    Xmax = Math.Max(Xmax, XMax);
                    Xmin = Math.Min(Xmin, XMax);
                    chart.Data.X[lc - 1, i] = YMax;
                    chart.Data.Y[lc - 1, i] = XMax;
                }
                chart.Series[lc - 1].Visible = true;
            }
            if ((Xmax - Xmin) == 0)
            {
                Xmax += 1;
                Xmin -= 1;
            }
            YScaletmp = 0;
            Yscale = 0;
            XScaletmp = 0;
            Xscale = 0;
            Ydec = 0;
            Xdec = 0;
            ChartFxHelper.AdjustStepAndDecimals(Xmin, Xmax, out YScaletmp, out Yscale, out Ydec);
            ChartFxHelper.AdjustStepAndDecimals(Ymin, Ymax, out XScaletmp, out Xscale, out Xdec);
            chart.AxisY.LabelsFormat.Decimals = Ydec;
            chart.AxisX.LabelsFormat.Decimals = Xdec;

            chart.AxisY.Max = Xmax;
            chart.AxisY.Min = Xmin;
            chart.AxisX.Max = Ymax;
            chart.AxisX.Min = Ymin;
            chart.AxisY.MinorStep = YScaletmp;
            chart.AxisY.Step = Yscale;
            chart.AxisX.MinorStep = XScaletmp;
            chart.AxisX.Step = Xscale;
            YMin = Xmin / Yscale;
            YMax = Xmax / Yscale;
            XMin = Ymin / Xscale;
            XMax = Ymax / Xscale;
            YMin1 = (int)YMin;
            YMax1 = (int)YMax;
            XMin1 = (int)XMin;
            XMax1 = (int)XMax;
            Xmin = Xmin - YMin1 * Yscale;
            Xmax = Xmax - YMax1 * Yscale;
            Ymin = Ymin - XMin1 * Xscale;
            Ymax = Ymax - XMax1 * Xscale;
            if (Xmin < 0) YMin1 -= 1;
            if (Xmax > 0) YMax1 += 1;
            if (Ymin < 0) XMin1 -= 1;
            if (Ymax > 0) XMax1 += 1;
            Xmin = Yscale * YMin1;
            Xmax = Yscale * YMax1;
            Ymin = Xscale * XMin1;
            Ymax = Xscale * XMax1;
            chart.AxisY.AutoScale = false;
            chart.AxisX.AutoScale = false;
            chart.AxisY.Min = Xmin;
            chart.AxisY.Max = Xmax;
            chart.AxisX.Min = Ymin;
            chart.AxisX.Max = Ymax;

            chart.Gallery = Gallery.Lines;
            chart.AxisY.Title.Text = "X_Gamma";
            chart.AxisX.Title.Text = "Contact Path, Gamma_y";
            _title.Text = str;

            foreach (PointAttributes point in chart.Series)
            {
                point.MarkerShape = MarkerShape.None;
            }
        }

        private void btnCopyGraph_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Clipboard.SetImage(new Bitmap(GetImage()));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        public void CopyChart(RTFImage image)
        {
            image.FromStream(GetImage());
        }

        public Stream GetImage()
        {
            return GetImage(chart, FileFormat.Emf, true);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Chart chart;
        private Button btnAllLoadCases;
        private Button btnCopyGraph;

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
            this.chart = new Chart();
            this.btnAllLoadCases = new Button();
            this.btnCopyGraph = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            this.SuspendLayout();
            // 
            // chart
            // 
            this.chart.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.chart.Border = new SimpleBorder(SimpleBorderType.Color, Color.FromArgb(109, 125, 138));
            this.chart.LegendBox.Dock = DockArea.Bottom;
            this.chart.LegendBox.Visible = false;
            this.chart.Location = new Point(3, 32);
            this.chart.Name = "chart";
            this.chart.RandomData.Series = 20;
            this.chart.Size = new Size(770, 250);
            this.chart.TabIndex = 0;
            // 
            // btnAllLoadCases
            // 
            this.btnAllLoadCases.Location = new Point(3, 3);
            this.btnAllLoadCases.Name = "btnAllLoadCases";
            this.btnAllLoadCases.Size = new Size(100, 23);
            this.btnAllLoadCases.TabIndex = 1;
            this.btnAllLoadCases.Text = "All load cases";
            this.btnAllLoadCases.UseVisualStyleBackColor = true;
            this.btnAllLoadCases.Click += new EventHandler(this.btnAllLoadCases_Click);
            // 
            // btnCopyGraph
            // 
            this.btnCopyGraph.Location = new Point(1000, 3);
            this.btnCopyGraph.Name = "btnCopyGraph";
            this.btnCopyGraph.Size = new Size(100, 23);
            this.btnCopyGraph.TabIndex = 30;
            this.btnCopyGraph.Text = "Copy graph";
            this.btnCopyGraph.UseVisualStyleBackColor = true;
            this.btnCopyGraph.Click += new EventHandler(this.btnCopyGraph_Click);
            // 
            // ucLoadShare
            // 
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.btnCopyGraph);
            this.Controls.Add(this.btnAllLoadCases);
            this.Controls.Add(this.chart);
            this.Name = "ucLoadShare";
            this.Size = new Size(780, 290);
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
