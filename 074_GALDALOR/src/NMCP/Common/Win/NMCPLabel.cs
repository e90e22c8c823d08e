/*
 * User control that draws a string containing pipe-prefixed codes that switch among four fonts
 * with vertical offsets, toggle bold, or produce a literal pipe. MeasureText walks the text run by
 * run and both measures and, when asked, draws each run. OnPaint stores the drawn width, setting
 * String clears it, and MeasuredWidth measures again on demand with a temporary Graphics. The
 * control owns a brush, four fonts and a tooltip, all of which Dispose releases.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Label control that support subscript and superscript
    /// subscript: |3 - The following text will be subscript
    /// subscript symbol: |4 - The following text will be subscript in symbol font
    /// superscript: |5 - The following text will be superscript
    /// superscript symbol: |6 - The following text will be superscript in symbol font
    /// bold toggle: |b - The following text toggles bold
    /// escaped pipe: || - A '|' is drawn
    /// font 1: |1 - The following text will use verdana 8.25 font
    /// font 2: |2 - The following text will use symbol 10 font
    /// font 3: |3 - The following text will use verdana 6.5 font
    /// font 4: |4 - The following text will use symbol 8 font
    /// </summary>
    public class NMCPLabel : UserControl
    {
        /// <summary>
        /// Raw markup text including the pipe codes.
        /// </summary>
        private string _text = "";
        private string _tooltip = "";
        /// <summary>
        /// Cached pixel width of the text; 0 means it has not been measured yet.
        /// </summary>
        private int _width;
        /// <summary>
        /// Vertical offsets in pixels; with GDI+ y growing downward, +4 lowers subscripts and -4
        /// raises superscripts.
        /// </summary>
        private int _subfixadjust = 4;
        private int _superfixadjust = -4;
        private Color _textcolour = Color.Black;
        /// <summary>
        /// Its presence is one of the checks DrawText makes before drawing; the text itself is
        /// drawn with the stock black brush.
        /// </summary>
        private System.Drawing.SolidBrush _brush;
        private System.Drawing.Font _font1;
        private System.Drawing.Font _font2;
        private System.Drawing.Font _font3;
        private System.Drawing.Font _font4;
        private TextAdjustment _adjustment;
        private System.Windows.Forms.ToolTip toolTip;

        public NMCPLabel()
        {
            Init(1);
        }

        public string String
        {
            set
            {
                // The cached width is cleared only when the text actually changes, so setting the
                // same string does not force a new measure.
                if (String.Compare(_text, value) != 0)
                {
                    _text = value;
                    _width = 0;
                }
            }
            get
            {
                return _text;
            }
        }

        public TextAdjustment Adjustment
        {
            set
            {
                _adjustment = value;
            }
            get { return _adjustment; }
        }

        private void Init(double size)
        {
            // Inside the constructor the control has not been added to a parent yet, so this takes
            // white.
            _brush = new System.Drawing.SolidBrush(Parent != null ? Parent.BackColor : Color.White);
            _font1 = new System.Drawing.Font("Verdana", 8.25F);
            _font2 = new System.Drawing.Font("Symbol", 10);
            _font3 = new System.Drawing.Font("Verdana", 6.5F);
            _font4 = new System.Drawing.Font("Symbol", 8);

            toolTip = new System.Windows.Forms.ToolTip();
            toolTip.ShowAlways = true;

            // The tooltip is off and the label is skipped by Tab navigation unless a caller
            // changes these.
            ShowToolTip = TabStop = false;
        }

        [Description("Show the term description, in the tooltip")]
        public bool ShowToolTip { get; set; }

        [Description("tooltip description")]
        public string Tooltip
        {
            get { return _tooltip; }
            set { _tooltip = value; }
        }

        /// <summary>
        /// Releases the GDI objects and tooltip whatever the disposing flag is, and nulls them so a
        /// later paint takes DrawText's fallback path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_brush != null)
                _brush.Dispose();
            if (_font1 != null)
                _font1.Dispose();
            if (_font2 != null)
                _font2.Dispose();
            if (_font3 != null)
                _font3.Dispose();
            if (_font4 != null)
                _font4.Dispose();
            if (toolTip != null) toolTip.Dispose();
            _brush = null;
            _font1 = null;
            _font2 = null;
            _font3 = null;
            _font4 = null;
            toolTip = null;
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting also refreshes the cached width; base.OnPaint is not called, so Paint event
            // handlers are not raised.
            _width = DrawText(e, true);
        }

        public int MeasuredWidth
        {
            get
            {
                // Measures lazily with a temporary Graphics that is disposed right after use.
                if (_width == 0)
                {
                    System.Drawing.Graphics gr = CreateGraphics();
                    _width = MeasureText(gr, false);
                    gr.Dispose();
                }
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        private int DrawText(PaintEventArgs e, bool draw)
        {
            System.Drawing.Graphics gr = e.Graphics;
            Size size = new System.Drawing.Size(0, 0);
            // Once any resource has been released, the clip area is filled black and 0 is
            // returned, so the next MeasuredWidth measures again.
            if ((_brush == null) || (_font1 == null) || (_font2 == null) || (_font3 == null) || (_font4 == null))
            {
                gr.FillRectangle(System.Drawing.Brushes.Black, e.ClipRectangle);
                return size.Width;
            }
            return MeasureText(gr, draw);
        }

        /// <summary>
        /// Each outer pass emits one run drawn at (curx, cury + 2) in curfont; a font code ends the
        /// run and applies only to the next one. For "H|32|1O", "H" is drawn in Verdana 8.25 at y
        /// 2, "2" in Verdana 6.5 at y 6, and "O" back at y 2.
        /// </summary>
        private int MeasureText(System.Drawing.Graphics g, bool draw)
        {
            int ret = 0;
            System.Drawing.Font curfont = _font1;
            // A one-pixel left margin; cury holds the current code's vertical offset.
            float curx = 1.0F, cury = 0, offset = 0;
            int st = 0, len = _text.Length, fc;
            Font font = null;
            bool bold = false, boldend = false;

            while (st < len)
            {
                String stext = "";
                int end = st;
                do
                {
                    // With no further pipe the inner loop stops, and the rest of the text is
                    // appended below.
                    end = _text.IndexOf('|', end);
                    if (end < 0) break;
                    stext += _text.Substring(st, end - st);
                    // The character right after the pipe selects the action.
                    fc = _text[end + 1];
                    switch (fc)
                    {
                        case '1':
                            font = _font1;
                            offset = 0;
                            break;
                        case '2':
                            font = _font2;
                            offset = -2;
                            break;
                        case '3':
                            font = _font3;
                            offset = _subfixadjust;
                            break;
                        case '4':
                            font = _font4;
                            offset = _subfixadjust - 1;
                            break;
                        case '5':
                            font = _font3;
                            offset = _superfixadjust;
                            break;
                        case '6':
                            font = _font4;
                            offset = _superfixadjust - 1;
                            break;
                        case 'b': // toggle
                            // Setting boldend to the opposite of bold makes the loop condition
                            // fail, so the text before the toggle is drawn as its own run.
                            boldend = !bold;
                            break;
                        default:
                            // "||" adds a literal pipe to the same run, and any other unknown code
                            // is dropped without effect.
                            if (fc == '|')
                                stext += "|";
                            break;
                    }
                    // Skips both the pipe and its code character.
                    st = end + 2;
                    end = st;
                    // A font change ends the run, so the new font and offset apply from the next
                    // run on.
                    if (font != null) break;
                }
                while (boldend == bold);
                if (end < 0)
                {
                    stext += _text.Substring(st);
                    st = len;
                }
                if (draw)
                {
                    // Bold is imitated by drawing the run a second time one pixel to the right.
                    g.DrawString(stext, curfont, System.Drawing.Brushes.Black, curx, cury + 2);
                    if (bold)
                        g.DrawString(stext, curfont, System.Drawing.Brushes.Black, (float)(curx + 1.0), (float)(cury + 2));
                }
                System.Drawing.SizeF sized = g.MeasureString(stext, curfont);
                // The returned width is the sum of run widths; the bold spacing correction below
                // moves curx but is not subtracted from this total.
                ret += (int)sized.Width;
                curx += (float)sized.Width;
                if (font != null)
                {
                    curfont = font;
                    cury = offset;
                    font = null;
                }
                // When a bold run ends, the next run moves left by the width of one space in the
                // current font.
                if (bold && !boldend)
                {
                    System.Drawing.SizeF sizeb = g.MeasureString(" ", curfont);
                    curx -= sizeb.Width;
                }
                bold = boldend;
            }
            return ret;
        }

        /// <summary>
        /// Measures text whose segments are separated by control characters below 32, with 1–6
        /// choosing fonts like the pipe codes; the scan stops at a '\0' character.
        /// </summary>
        private float GetSpecialTextWidth(System.Drawing.Graphics g, string text)
        {
            float _width = 0;
            int k = 0;
            string rtext = "";
            System.Drawing.Font font = _font1;

            for (k = 0; text[k] != 0; k++)
            {
                char ch = text[k];
                if (ch >= 32)
                {
                    rtext += ch.ToString();
                }
                else
                {
                    System.Drawing.SizeF size;
                    size = g.MeasureString(rtext, font);
                    _width += size.Width;
                    rtext = "";
                    switch (ch)
                    {
                        case (char)1:
                            font = _font1;
                            break;
                        case (char)2:
                            font = _font2;
                            break;
                        case (char)3:
                        case (char)5:
                            font = _font3;
                            break;
                        case (char)4:
                        case (char)6:
                            font = _font4;
                            break;
                    }
                }
            }
            return _width;
        }

        protected override void OnMouseHover(EventArgs e)
        {
            // On hover the tooltip shows the Tooltip text when ShowToolTip is set, and is hidden
            // otherwise.
            if (ShowToolTip)
                toolTip.Show(Tooltip, this);
            else
                toolTip.Hide(this);
            base.OnMouseHover(e);
        }
    }
}
