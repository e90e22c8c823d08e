/*
 * Plots flash temperature against the contact path coordinate Gamma_y, either for one load case
 * alone or for all load cases together. Calculate picks the starting view from the load case count
 * in the shared Data. Both views read each load case's result from Output and write 100 points
 * into chart series index load case minus one. Both share one dockable title and rescale both axes
 * from the plotted extremes, snapping the limits outward to whole steps. The copy button and
 * CopyChart both export the chart through GetImage as a metafile stream.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFlash : TabPageResultClass
    {
        /// <summary>
        /// Shared input model; this control only reads its LoadCases count.
        /// </summary>
        private readonly Data _data;
        /// <summary>
        /// Holds the 1-based load case shown alone, or 0 while all load cases are shown together.
        /// </summary>
        private int _loadcase;
        /// <summary>
        /// Added to the chart once in the constructor; both views only change its Text, so the
        /// chart always carries this single title.
        /// </summary>
        private readonly TitleDockable _title;
        private Output _output;

        /// <summary>
        /// InitializeComponent creates the chart and buttons, so it has to run before the title is
        /// added to chart.Titles.
        /// </summary>
        public ucFlash(Data data, Output output)
        {
            _data = data;
            _output = output;
            InitializeComponent();
            Init();
            Text               = @"Flash temperature";
            _title = new TitleDockable("Move along, nothing to see here...");
            chart.Titles.Add(_title);
        }

        /// <summary>
        /// Sealed, so the constructor's assignment to Text cannot reach an override in a further
        /// derived class.
        /// </summary>
        public override sealed string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// With more than one load case the all-cases button is shown and the all-cases view is
        /// drawn first; the handler ignores sender and args, so null is passed. With a single load
        /// case, case 1 is drawn alone.
        /// </summary>
        public void Calculate()
        {
            btnAllLoadCases.Visible = _data.LoadCases > 1;
            SetLoadcaseButtonStatus(_data.LoadCases);
            if (_data.LoadCases > 1)
                btnAllLoadCases_Click(null, null);
            else
                SetLC(1);
        }

        /// <summary>
        /// lc is 1-based. Series lc-1 is made the only visible series before its data are checked.
        /// </summary>
        public override void SetLC(int lc)
        {
            for (int i = 0; i < chart.Series.Count; i++)
                chart.Series[i].Visible = false;
            chart.Series[lc - 1].Visible = true;
            _loadcase = lc;
            string title = "Flash Temperature along path of contact";
            if (_data.LoadCases > 1)
                title += "\r\nLoad case " + _loadcase;
            _title.Text = title;
            LoadCaseResult lcr = _output.GetLoadCaseResult(lc);
            // When there is no result for this load case, the data and axis scales are left as
            // they were.
            if (lcr == null)
                return;
            double maxY = -1e+100;
            double minY = 1e+100;
            double maxX = -1e+100;
            double minX = 1e+100;
            // Each load case result holds 100 points along the path. A NaN in either coordinate
            // hides this series and returns before the axes are touched.
            for (int hertz_point = 0; hertz_point < 100; hertz_point++)
            {
                var gammaY = lcr._gammaY[hertz_point];
                var flash = lcr._flash[hertz_point];
                if (double.IsNaN(gammaY) || double.IsNaN(flash))
                {
                    chart.Series[lc-1].Visible = false;
                    return;
                }
                maxX = Math.Max(maxX, gammaY);
                minX = Math.Min(minX, gammaY);
                maxY = Math.Max(maxY, flash);
                minY = Math.Min(minY, flash);
                chart.Data.X[lc-1, hertz_point] = gammaY;
                chart.Data.Y[lc-1, hertz_point] = flash;
            }
            // A constant flash temperature would give an empty Y range. Widening it by one on each
            // side gives the step calculation a span of 2; for example, all values at 80 become 79
            // to 81.
            if (maxY - minY == 0)
            {
                maxY++;
                minY--;
            }
        
            // axes steps and scale
            ChartFxHelper.AdjustStepAndDecimals(minY, maxY, out var minorStepY, out var stepY, out int yDecimals);
            ChartFxHelper.AdjustStepAndDecimals(minX, maxX, out var minorStepX, out var stepX, out int xDecimals);
            chart.AxisY.LabelsFormat.Decimals = yDecimals;
            chart.AxisX.LabelsFormat.Decimals = xDecimals;
            chart.AxisY.Max = maxY;
            chart.AxisY.Min = minY;
            chart.AxisX.Max = maxX;
            chart.AxisX.Min = minX;
            chart.AxisY.MinorStep = minorStepY;
            chart.AxisY.Step = stepY;
            chart.AxisX.MinorStep = minorStepX;
            chart.AxisX.Step = stepX;
            // scale for pretty axes
            double prevMinY = minY / stepY;
            double prevMaxY = maxY / stepY;
            double prevMinX = minX / stepX;
            double prevMaxX = maxX / stepX;
        
            int newMinY = (int) prevMinY;
            int newMaxY = (int) prevMaxY;
            int newMinX = (int) prevMinX;
            int newMaxX = (int) prevMaxX;
            double modMinY = minY - (newMinY*stepY);
            double modMaxY = maxY - (newMaxY * stepY);
        
            double modMinX = minX - (newMinX*stepX);
            double modMaxX = maxX - (newMaxX * stepX);
            if (modMinY < 0)
                newMinY--;
            if (modMaxY > 0)
                newMaxY++;
            if (modMinX < 0)
                newMinX--;
            if (modMaxX > 0)
                newMaxX++;
            minY = (stepY * newMinY);
            maxY = (stepY * newMaxY);
            minX = (stepX * newMinX);
            maxX = (stepX * newMaxX);
            // AutoScale is switched off so the chart keeps the snapped limits as set.
            chart.AxisY.AutoScale = false;
            chart.AxisX.AutoScale = false;
            chart.AxisY.Min = minY;
            chart.AxisY.Max = maxY;
            chart.AxisX.Min = minX;
            chart.AxisX.Max = maxX;
        
            chart.Gallery = Gallery.Lines;
            chart.AxisY.Title.Text = "Centigrade";
            chart.AxisX.Title.Text = "Contact Path, Gamma_y";
            // Markers are removed from every series, not only the visible one.
            foreach (SeriesAttributes serie in chart.Series)
            {
                serie.MarkerShape = MarkerShape.None;
            }
        }

        /// <summary>
        /// Unlike SetLC, each series becomes visible only after its data are written. A missing
        /// result or a NaN therefore stops the loop with the earlier load cases still shown and the
        /// axes not rescaled.
        /// </summary>
        private void btnAllLoadCases_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < chart.Series.Count; i++)
                chart.Series[i].Visible = false;
            _loadcase = 0;
            string title = "Flash Temperature along path of contact, load case 1-" + _data.LoadCases;
            _title.Text = title;

            double maxY = -1e+100;
            double minY = 1e+100;
            double maxX = -1e+100;
            double minX = 1e+100;
            // The extremes are gathered over every load case, so all curves fit on one shared
            // scale.
            for (int lc = 1; lc <= _data.LoadCases; lc++)
            {
                LoadCaseResult lcr = _output.GetLoadCaseResult(lc);
                if (lcr == null)
                    return;

                for (int hertz_point = 0; hertz_point < 100; hertz_point++)
                {
                    var gammaY = lcr._gammaY[hertz_point];
                    var flash = lcr._flash[hertz_point];
                    if (double.IsNaN(gammaY) || double.IsNaN(flash))
                    {
                        return;
                    }

                    maxX = Math.Max(maxX, gammaY);
                    minX = Math.Min(minX, gammaY);
                    maxY = Math.Max(maxY, flash);
                    minY = Math.Min(minY, flash);
                    chart.Data.X[lc-1, hertz_point] = gammaY;
                    chart.Data.Y[lc-1, hertz_point] = flash;
                }
                chart.Series[lc - 1].Visible = true;
            }
            // The same flat-range widening and outward snapping as in SetLC follow, applied to the
            // combined extremes.
            if (maxY - minY == 0)
            {
                maxY++;
                minY--;
            }
        
            // axes steps and scale
            ChartFxHelper.AdjustStepAndDecimals(minY, maxY, out var minorStepY, out var stepY, out int yDecimals);
            ChartFxHelper.AdjustStepAndDecimals(minX, maxX, out var minorStepX, out var stepX, out int xDecimals);
            chart.AxisY.LabelsFormat.Decimals = yDecimals;
            chart.AxisX.LabelsFormat.Decimals = xDecimals;
            chart.AxisY.Max = maxY;
            chart.AxisY.Min = minY;
            chart.AxisX.Max = maxX;
            chart.AxisX.Min = minX;
            chart.AxisY.MinorStep = minorStepY;
            chart.AxisY.Step = stepY;
            chart.AxisX.MinorStep = minorStepX;
            chart.AxisX.Step = stepX;
            // scale for pretty axes
            double prevMinY = minY / stepY;
            double prevMaxY = maxY / stepY;
            double prevMinX = minX / stepX;
            double prevMaxX = maxX / stepX;
        
            int newMinY = (int) prevMinY;
            int newMaxY = (int) prevMaxY;
            int newMinX = (int) prevMinX;
            int newMaxX = (int) prevMaxX;
            double modMinY = minY - (newMinY*stepY);
            double modMaxY = maxY - (newMaxY * stepY);
        
            double modMinX = minX - (newMinX*stepX);
            double modMaxX = maxX - (newMaxX * stepX);
            if (modMinY < 0)
                newMinY--;
            if (modMaxY > 0)
                newMaxY++;
            if (modMinX < 0)
                newMinX--;
            if (modMaxX > 0)
                newMaxX++;
            minY = (stepY * newMinY);
            maxY = (stepY * newMaxY);
            minX = (stepX * newMinX);
            maxX = (stepX * newMaxX);
            chart.AxisY.AutoScale = false;
            chart.AxisX.AutoScale = false;
            chart.AxisY.Min = minY;
            chart.AxisY.Max = maxY;
            chart.AxisX.Min = minX;
            chart.AxisX.Max = maxX;
        
            chart.Gallery = Gallery.Lines;
            chart.AxisY.Title.Text = "Centigrade";
            chart.AxisX.Title.Text = "Contact Path, Gamma_y";
            foreach (SeriesAttributes serie in chart.Series)
            {
                serie.MarkerShape = MarkerShape.None;
            }
        }

        /// <summary>
        /// Any failure while building the bitmap or writing to the clipboard is shown in a message
        /// box instead of propagating.
        /// </summary>
        private void btnCopyGraph_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.SetImage(new Bitmap(GetImage()));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Fills the caller's RTF image from the same metafile stream that the copy button uses.
        /// </summary>
        public void CopyChart(RTFImage image)
        {
            image.FromStream(GetImage());
        }

        /// <summary>
        /// Both export paths in this control go through this method, so the clipboard copy and the
        /// RTF image use the same metafile rendering.
        /// </summary>
        public Stream GetImage()
        {
            return GetImage(chart, FileFormat.Metafile, true);
        }
    }
}
