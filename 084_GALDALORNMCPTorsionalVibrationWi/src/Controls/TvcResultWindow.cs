using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Result;
using GALDALOR.NMCP.TorsionalVibration.Win.View;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    /// <summary>
    /// Separate window of a result panel: shows the panel's current text or chart result in a
    /// sizeable window, redrawn by its refresh button. Closing it only hides it.
    /// </summary>
    public class TvcResultWindow : Form
    {
        private readonly ToolStrip _toolStrip = new ToolStrip();
        private readonly RichTextBox _rtxResult = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };
        private readonly Chart _chartResult = new Chart { Dock = DockStyle.Fill };
        private bool _isTextResult;

        public TvcResultWindow()
        {
            Text = "Result";
            Width = 900;
            Height = 600;
            btnRefresh = new ToolStripButton("Refresh");
            btnRefresh.Click += (s, e) => RefreshResult();
            _toolStrip.Items.Add(btnRefresh);
            Controls.Add(_chartResult);
            Controls.Add(_rtxResult);
            Controls.Add(_toolStrip);
            FormClosing += (s, e) =>
            {
                if (e.CloseReason != CloseReason.UserClosing)
                    return;
                e.Cancel = true;
                Hide();
                IsShowing = false;
            };
        }

        public ToolStripButton btnRefresh { get; }

        public bool IsShowing { get; set; }

        public IResultContext ResultContext { get; set; }

        public ResultManager ResultMgr { get; set; }

        public List<OperatingMode> OperatingModes { get; set; }

        public GlobalChartSettings GlobalChartSettings { get; set; }

        /// <summary>Shows the text box for a text result, else the chart.</summary>
        public void ShowResult(bool isTextResult)
        {
            _isTextResult = isTextResult;
            _rtxResult.Visible = isTextResult;
            _chartResult.Visible = !isTextResult;
        }

        /// <summary>Draws the context's current result again.</summary>
        public void RefreshResult()
        {
            if (ResultContext == null || ResultMgr == null)
                return;
            if (_isTextResult)
            {
                ViewHelper.SetTextResult(_rtxResult, ResultContext, ResultMgr);
                return;
            }
            Stream image = null;
            ViewHelper.SetChartResult(_chartResult, false, true, ref image, ResultContext, ResultMgr, GlobalChartSettings);
        }
    }
}
