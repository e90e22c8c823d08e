using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Shows the gap and sag of each open flange connection and shrink fit: one row per connection
    /// with its elements, type, gap and sag against their demands, and the note marks; Image holds the
    /// last picture taken by GetPictrue (PNG).
    /// </summary>
    public class GapSagCtrl : UserControl
    {
        private double[] _gap = new double[0];
        private double[] _sag = new double[0];
        private string[] _types = new string[0];
        private int[] _fwdIds = new int[0];
        private int[] _aftIds = new int[0];
        private double[] _gapDemand = new double[0];
        private double[] _sagDemand = new double[0];
        private GapSagNoteType[] _notes = new GapSagNoteType[0];

        public GapSagCtrl()
        {
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public DataModel DataModel { get; set; }

        public Stream Image { get; private set; }

        /// <summary>
        /// Takes the values of the connections (gaps and sags in metres); the cutting, shift and
        /// centre values only place the cut in the diagram and are not listed.
        /// </summary>
        public void SetGapSag(double[] gap, double[] sag, double[] cutting, double[] shift, double[] fwdShift,
            string[] flangeFwdTypes, int[] flangeFwdIds, int[] flangeAftIds, double[] cutCenter, bool[] iccInFlanges,
            double[] gapDemandForFwdFlanges, double[] sagDemandForFwdFlanges, GapSagNoteType[] noteTypes)
        {
            _gap = gap ?? new double[0];
            _sag = sag ?? new double[0];
            _types = flangeFwdTypes ?? new string[0];
            _fwdIds = flangeFwdIds ?? new int[0];
            _aftIds = flangeAftIds ?? new int[0];
            _gapDemand = gapDemandForFwdFlanges ?? new double[0];
            _sagDemand = sagDemandForFwdFlanges ?? new double[0];
            _notes = noteTypes ?? new GapSagNoteType[0];
            Invalidate();
        }

        /// <summary>
        /// Draws the control into a picture kept in Image.
        /// </summary>
        public void GetPictrue()
        {
            int width = Math.Max(Width, 600);
            int height = Math.Max(Height, 40 + 20 * _gap.Length);
            using (var bitmap = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                Draw(g);
                var stream = new MemoryStream();
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                Image = stream;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics);
        }

        private void Draw(Graphics g)
        {
            string unit = UnitSettingMgr.GetUnitName("Length (very small)");
            using (var font = new Font("Courier New", 9f))
            {
                g.DrawString(string.Format("{0,-10}{1,-12}{2,12}{3,12}{4,12}{5,12}", "Elements", "Type",
                    "Gap [" + unit + "]", "Demand", "Sag [" + unit + "]", "Demand"), font, Brushes.Black, 4, 4);
                for (int i = 0; i < _gap.Length; i++)
                {
                    string line = string.Format(CultureInfo.InvariantCulture, "{0,-10}{1,-12}{2,12}{3,12}{4,12}{5,12} {6}",
                        At(_aftIds, i) + "-" + At(_fwdIds, i), i < _types.Length ? _types[i] : string.Empty,
                        Display(_gap[i]), Display(At(_gapDemand, i)), Display(At(_sag, i)), Display(At(_sagDemand, i)),
                        i < _notes.Length ? EnumHelper.Description(_notes[i]).Trim() : string.Empty);
                    g.DrawString(line, font, Brushes.Black, 4, 24 + 20 * i);
                }
            }
        }

        private static string Display(double metres)
        {
            return UnitSettingMgr.GetDisplayNumber(metres * Length.Meter, "Length (very small)").Trim();
        }

        private static T At<T>(T[] values, int i)
        {
            return i < values.Length ? values[i] : default(T);
        }
    }
}
