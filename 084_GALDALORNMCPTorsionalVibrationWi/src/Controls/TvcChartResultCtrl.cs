/*
 * Shows torsional vibration results in a ChartFX chart and keeps an EMF copy of the chart in a
 * stream. The constructor builds the chart, clears its data, stores the print and aspect-ratio
 * options and calls ResultWindow.ShowResult(false). SetChartResult refreshes the operating-mode
 * context and the button visibility, then passes the chart, these options and the stored stream to
 * ViewHelper to fill. Each user change to the chart exports a fresh EMF image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ChartFX.WinForms;

using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using GALDALOR.NMCP.TorsionalVibration.Win.View;

using GALDALOR.NMCP.Common.Core;
using ChartFX.WinForms.Adornments;

using ChartFX.WinForms.Annotation;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    /// <summary>
    /// Summary description for TvcChartResultCtrl.
    /// </summary>
    public class TvcChartResultCtrl : TvcResultControl
    {
        private bool _toPrinter;
        private bool _useColorPrint;

        // Enforce the aspect ratio while displaying result
        private bool _useSpecifiedRatio;
        /// <summary>
        /// Defaults to 1.6 in the constructor and is passed, together with _useSpecifiedRatio, to
        /// ViewHelper on every SetChartResult call.
        /// </summary>
        private double _aspectRatio;

        /// <summary>
        /// Holds the latest EMF export. The user-change handler sets it, ViewHelper can replace it
        /// through the ref argument, and a failed SetChartResult sets it to null.
        /// </summary>
        private Stream _chartImage;

        private System.ComponentModel.IContainer components;
        public ChartFX.WinForms.Chart chartResult;

        public Stream ChartImage
        {
            get
            {
                return _chartImage;
            }
        }

        public TvcChartResultCtrl(bool isChangeChartWidth, bool useSpecifiedRatio = false, double aspectRatio = 1.6)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            AddIconsToToolbar();

            chartResult.Data.Clear();

            if(isChangeChartWidth)
            {
                // Narrows the chart from its designer width by 100 pixels, for example from 853 to
                // 753.
                chartResult.Width = chartResult.Width - 100;
            }

            IsTextResult = false;
            _toPrinter = false;
            _useColorPrint = true;
            _useSpecifiedRatio = useSpecifiedRatio;
            _aspectRatio = aspectRatio;

            ResultWindow.ShowResult(false);

            chartResult.ChangedByUser += new ChartFX.WinForms.ChangedByUserEventHandler(chartResult_ChangedByUser);
        }

        private void chartResult_ChangedByUser(object sender, EventArgs e)
        {
            // A new stream is created on each change, so the earlier image object is replaced
            // rather than written over.
            _chartImage = new MemoryStream();
            chartResult.Export(FileFormat.Emf, _chartImage);
        }

        public void SetChartResult(GlobalChartSettings globalChartSettings)
        {          
            try
            {
                UpdateOperatingModeContext();
                UpdateButtonsVisibilityInChartResultPanel();

                // _chartImage is passed by ref so ViewHelper can replace the stored stream.
                ViewHelper.SetChartResult(chartResult, _toPrinter, _useColorPrint, ref _chartImage, this, _resultMgr, globalChartSettings,                  
                    _useSpecifiedRatio, _aspectRatio, ShowAnnotation);
            }
            catch (System.Exception)
            {
                // After any exception, ChartImage returns null and the chart shows no data.
                _chartImage = null;
                chartResult.Data.Clear();
            }            
        }

        /// <summary>
        /// Find the required chart result by chart category.
        /// </summary>
        /// <param name="selectedCategory"></param>
        /// <returns></returns>
        public Result FindChartResult(string selectedCategory)
        {
            // The selected category is first mapped to a result category and then looked up in the
            // result manager.
            string resultCategory = ResultTypes.ResolveChartCategory(selectedCategory);

            return _resultMgr.FindResult(resultCategory);
        }

        public override void ClearResult()
        {
            // Clears the data, the series and the X axes, but leaves the titles untouched.
            chartResult.Data.Clear();
            chartResult.Series.Clear();
            chartResult.AxesX.Clear();
        }

        public bool UseColorPrinter
        {
            get
            {
                return _useColorPrint;
            }
            set
            {
                _useColorPrint = value;
            }
        }

        public bool ToPrinter
        {
            get
            {
                return _toPrinter;
            }
            set
            {
                _toPrinter = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }      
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
            this.chartResult = new ChartFX.WinForms.Chart();
            ((System.ComponentModel.ISupportInitialize)(this.chartResult)).BeginInit();
            this.SuspendLayout();
            // 
            // chartResult
            // 
            this.chartResult.Background = new ChartFX.WinForms.Adornments.GradientBackground { ColorFrom = System.Drawing.Color.White, ColorTo = System.Drawing.Color.White };
            this.chartResult.Border = new ChartFX.WinForms.Adornments.SimpleBorder(ChartFX.WinForms.Adornments.SimpleBorderType.Simple, System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(125)))), ((int)(((byte)(138)))))); 
            this.chartResult.Location = new System.Drawing.Point(0, 25);
            this.chartResult.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chartResult.Name = "chartResult";
            this.chartResult.Size = new System.Drawing.Size(853, 480);
            this.chartResult.TabIndex = 2;
            this.chartResult.Titles.AddRange(new ChartFX.WinForms.TitleDockable[] {
            new ChartFX.WinForms.TitleDockable("torque", ChartFxHelper.TitleFont, 8)});
            // 
            // legendBox
            // 
            this.chartResult.LegendBox.Font = ChartFxHelper.LegendBoxFont;
            // 
            // TvcChartResultCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.chartResult);
            this.Font = ChartFxHelper.BaseFont;
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "TvcChartResultCtrl";
            this.Size = new System.Drawing.Size(853, 505);
            this.Controls.SetChildIndex(this.chartResult, 0);
            ((System.ComponentModel.ISupportInitialize)(this.chartResult)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion 
    }
}
