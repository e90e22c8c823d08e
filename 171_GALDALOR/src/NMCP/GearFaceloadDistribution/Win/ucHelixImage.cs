/*
 * Draws a faceload helix profile in a small framed panel, with a "Facewidth" axis label and end
 * arrows along the bottom. Callers supply a Data object and a ModificationType through write-only
 * properties. OnPaint picks one helix array from Data and a flag saying whether that modification
 * is enabled, then plots the array as a polyline.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
    public class ucHelixImage : UserControl
    {
        private const int _resolution = 100;

        private Data _data;
        private ModificationType _type;


        public ucHelixImage()
        {
        }

        public Data Data { set { _data = value; } }
        public ModificationType ModificationType { set { _type = value; } }

        /// <summary>
        /// The text is drawn with the parent's font, so the control must be placed inside a
        /// container before it paints.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.White, e.ClipRectangle);
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, this.Width - 1, this.Height - 1);
            e.Graphics.DrawString("<", this.Parent.Font, Brushes.Black, -2, this.Height - this.Parent.Font.Height);
            e.Graphics.DrawString(">", this.Parent.Font,
                Brushes.Black,
                this.Width - e.Graphics.MeasureString(">", this.Parent.Font).Width + 2,
                this.Height - this.Parent.Font.Height);

            SizeF sz = e.Graphics.MeasureString("Facewidth", this.Parent.Font);
            e.Graphics.DrawString("Facewidth", this.Parent.Font, Brushes.Black, (this.Width - sz.Width) / 2, this.Height - this.Parent.Font.Height);

            // The frame and labels are still drawn when there is no data or the type is None; only
            // the curve is skipped.
            if (_data == null || _type == ModificationType.None) return;

            double[] helix = null;
            bool relevant = false;

            switch (_type)
            {
                case ModificationType.Crowning:
                    helix = _data.HelixCrowning;
                    relevant = _data.Crowning;
                    break;
                case ModificationType.PinionEndRelief:
                    // For end relief, the PCurvedLine or WCurvedLine flag chooses the curved or
                    // linear array, while either relief style makes the curve count as enabled.
                    helix = _data.PCurvedLine ? _data.HelixPinionCurvedRelief : _data.HelixPinionLinearRelief;
                    relevant = _data.PCurved || _data.PLinear;
                    break;
                case ModificationType.WheelEndRelief:
                    helix = _data.WCurvedLine ? _data.HelixWheelCurvedRelief : _data.HelixWheelLinearRelief;
                    relevant = _data.WCurved || _data.WLinear;
                    break;
                case ModificationType.Correction:
                    helix = _data.HelixCorrection;
                    relevant = _data.Correction;
                    break;
                case ModificationType.Result:
                    helix = _data.HelixResult;
                    // The result curve is always drawn as enabled.
                    relevant = true;
                    break;
            }

            double max = -1e10;
            double min = 1e10;
            if (helix != null)
            {
                foreach (double x in helix)
                {
                    if (x > max) max = x;
                    if (x < min) min = x;
                }

                Pen pen = new Pen(Color.LightGray);
                pen.DashStyle = DashStyle.DashDot;
                // The dash-dot line marks zero modification at a quarter of the height.
                e.Graphics.DrawLine(pen, 1, this.Height / 4, this.Width - 1, this.Height / 4);

                double ratio = 1.0;
                Point[] y = new Point[Data._resolution];
                int h = this.Height / 4;
                for (int x = 0; x < Data._resolution; x++)
                {
                    y[x].X = 1 + x * this.Width / Data._resolution;
                    // Screen Y grows downward, so positive values plot above the baseline: with
                    // Height 200, h is 50 and a value of 10 lands at Y 40. The helix array must
                    // hold at least Data._resolution values.
                    y[x].Y = (int)(h - helix[x] * ratio);
                }

                // Black marks an enabled modification and gray a disabled one.
                e.Graphics.DrawLines(relevant ? Pens.Black : Pens.Gray, y);
            }
        }

    }
}
