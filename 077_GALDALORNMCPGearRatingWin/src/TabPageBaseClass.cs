/*
 * Gives the application's tab pages a shared base class. ShowPage and HidePage are empty virtual
 * hooks for subclasses to override, and HideAllControls hides every child control. GetImage
 * temporarily reshapes a ChartFX chart for a report image. It uses a size chosen by
 * GetProperChartSizeForReport from the display scaling, exports into a new memory stream, then
 * restores the chart's axis steps, background, border and on-screen size.
 */
using ChartFX.WinForms.Adornments;
using GALDALOR.NMCP.Common.Core;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ChartFX.WinForms;

namespace GALDALOR.NMCP.GearRating.Win
{
    public class TabPageBaseClass : System.Windows.Forms.TabPage
    {
        public TabPageBaseClass()
        {
        }

        public virtual void ShowPage()
        {

        }

        public virtual void HidePage()
        { 
        }
        
        /// <summary>
        /// When needToAdjustStep is true, the X major step is doubled and both minor steps are
        /// multiplied by five for the export only. For example, an X step of 10 becomes 20 while
        /// exporting and is set back to 10 afterwards. The returned stream is left open for the
        /// caller.
        /// </summary>
        public virtual Stream GetImage(ChartFX.WinForms.Chart chart, FileFormat format, bool needToAdjustStep = false)
        {

            Size chartSize = GetProperChartSizeForReport();
            double curStepX = chart.AxisX.Step;
            double curMinorStepX = chart.AxisX.MinorStep;
            double curMinorStepY = chart.AxisY.MinorStep;
            var backObj = chart.Background;
            var borderObj = chart.Border;
            var tempChartSize = chart.Size;

            if (needToAdjustStep)
            {
                chart.AxisX.Step = 2 * curStepX;
                chart.AxisX.MinorStep = 5 * curMinorStepX;
                chart.AxisY.MinorStep = 5 * curMinorStepY;
            }

            // Both the export size and the control size are set to the report size, and only the
            // control size is put back after the export.
            chart.ExportImageSize = chartSize;
            chart.Size = chartSize;

            // Background and border are cleared only for the export and are reassigned below from
            // the references saved earlier.
            chart.Background = null;
            chart.Border = null;

            MemoryStream ms = new MemoryStream();
            // Export now the image to the memory stream
            chart.Export(format, ms);

            if (needToAdjustStep)
            {
                chart.AxisX.Step = curStepX;
                chart.AxisX.MinorStep = curMinorStepX;
                chart.AxisY.MinorStep = curMinorStepY;
            }
            chart.Background = backObj;
            chart.Border = borderObj;
            chart.Size = tempChartSize;
            return ms;
        }
        /// <summary>
        /// Maps the display scaling ratio to a fixed export size. For example, 1.5 gives 900x600
        /// and 2 gives 1050x650. Any ratio not listed, or an exception from the scaling lookup,
        /// keeps 600x450.
        /// </summary>
        Size GetProperChartSizeForReport()
        {
            Size chartSize = new System.Drawing.Size(600, 450);
            try
            {
                float sizeRatio = ControlHelper.GetScalingSize();
                if (sizeRatio == 1)
                {
                    chartSize = new System.Drawing.Size(600, 450);
                }
                else if (sizeRatio == 1.25)
                {
                    chartSize = new System.Drawing.Size(750, 450);
                }
                else if (sizeRatio == 1.50)
                {
                    chartSize = new System.Drawing.Size(900, 600);
                }
                else if (sizeRatio == 1.75)
                {
                    chartSize = new System.Drawing.Size(900, 600);
                }
                else if (sizeRatio == 2)
                {
                    chartSize = new System.Drawing.Size(1050, 650);
                }
            }
            catch
            {
            }

            return chartSize;
        }


        /// <summary>
        /// Only direct children of this page are touched, and they stay in the Controls collection.
        /// </summary>
        protected void HideAllControls()
        {
            foreach (Control control in this.Controls)
            {
                control.Visible = false;
            }
        }


    }
}
