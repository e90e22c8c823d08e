/*
 * Result tab that plots, for one gear member, hardness against depth taken from the solver output
 * of a chosen load case. The constructor builds a copy button and a chart carrying a dockable
 * title. Calculate enables the load-case buttons for the cases in Data and shows case 1; later
 * choices come back through SetLC. The copy button and GetImage share the same metafile render of
 * the chart.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ChartFX.WinForms;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>
    /// Required hardness over depth of one member (class note 41.2): the solver's required (and required static) curves and
    /// the core hardness line, one load case at a time.
    /// </summary>
    public class ucHardness : TabPageResultClass
    {
        private readonly Data _data;
        private readonly Output _output;
        private readonly DrivingMember _member;
        private readonly TitleDockable _title;
        private readonly Chart chart = new Chart();

        public ucHardness(Data data, Output output, DrivingMember member)
        {
            _data = data;
            _output = output;
            _member = member;
            // The handler catches any error from rendering or from the clipboard and shows its
            // message rather than letting it escape the click.
            var btnCopyGraph = new Button { Location = new Point(1000, 3), Size = new Size(100, 23), Text = "Copy graph", UseVisualStyleBackColor = true };
            btnCopyGraph.Click += (s, e) =>
            {
                try { Clipboard.SetImage(new Bitmap(GetImage())); }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            };
            chart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chart.Location = new Point(3, 32);
            chart.Size = new Size(770, 250);
            chart.LegendBox.Dock = DockArea.Right;
            Controls.Add(btnCopyGraph);
            Controls.Add(chart);
            BackColor = SystemColors.ControlLightLight;
            Size = new Size(780, 290);
            Init();
            Text = member + " hardness";
            // The title starts empty; SetLC fills it for each load case.
            _title = new TitleDockable("");
            chart.Titles.Add(_title);
        }

        public void Calculate()
        {
            SetLoadcaseButtonStatus(_data.LoadCases);
            SetLC(1);
        }

        /// <summary>Shows the member's curves of load case lc (counted from 1); a case without curves leaves the chart empty.</summary>
        public override void SetLC(int lc)
        {
            // Clearing first ensures that a case without curves shows none from the previous case.
            chart.Data.Clear();
            LoadCaseResult lcr = _output.GetLoadCaseResult(lc);
            // mdr is null when the output has no result for lc, and in that case nothing is
            // plotted.
            var mdr = lcr == null ? null : _member == DrivingMember.Pinion ? lcr.PinionResults : lcr.WheelResults;
            if (mdr == null || mdr.XValues == null)
            {
                _title.Text = "";
                return;
            }
            _title.Text = mdr.ChartTitle;
            // There is one series per key. The same key indexes XValues, YValues and Labels, so
            // each key must exist in all three, with YValues at least as long as XValues.
            chart.Data.Series = mdr.XValues.Count;
            int s = 0;
            // Series numbers follow the enumeration order of the keys, so with two keys the first
            // becomes series 0 and gets the first label.
            foreach (var key in mdr.XValues.Keys)
            {
                for (int i = 0; i < mdr.XValues[key].Count; i++)
                {
                    chart.Data.X[s, i] = mdr.XValues[key][i];
                    chart.Data.Y[s, i] = mdr.YValues[key][i];
                }
                chart.Series[s].Text = mdr.Labels[key];
                chart.Series[s].MarkerShape = MarkerShape.None;
                s++;
            }
            chart.Gallery = Gallery.Lines;
            chart.LegendBox.Visible = true;
            chart.AxisY.Title.Text = "Hardness HV";
            chart.AxisX.Title.Text = "Depth [mm]";
        }

        public Stream GetImage()
        {
            return GetImage(chart, FileFormat.Metafile, true);
        }
    }
}
