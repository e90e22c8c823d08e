/*
 * Builds a Rich Text Format document from an ordered list of content items (plain, tabbed and
 * monospaced text, headlines, tables and images) plus a table-based page header and footer, and
 * returns it as a string or writes it to a file. Most Add methods append an item to _items in
 * document order and return it, while SetHeader, SetFooter, AddLogo, SetViewTabs and the margin
 * properties only change settings. At output time GenerateHeaderAndFooter writes the prologue and
 * computes the printable page size. GenerateReportContentForEachItem then reads that size to lay
 * out tables, tabs and images while it renders each item in turn. Item text passes through
 * ParseText, which escapes RTF special characters and turns simple tags and Greek entities into
 * RTF.
 */
namespace GALDALOR.NMCP.Common.Core.RTF
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using GALDALOR.NMCP.Common.Logger;

    /// <summary>
    /// Holds content items and header and footer cells; nothing is rendered until RichText, Save or
    /// Open runs. Positions and sizes are kept in twips (1440 per inch) and font sizes in RTF
    /// half-points.
    /// </summary>
    public class RTFBuilder : IDisposable
    {
        private const string TracePrefix = "GALDALOR.NMCP.Common.Core.RTF.RTFBuilder";

        private static readonly TraceSwitch TraceSwitch = new TraceSwitch("GALDALOR.NMCP.Common.Core.RTF", "RTFBuilder");

        /// <summary>
        /// Static, so the value is shared by every RTFBuilder, and Clear on any instance resets it
        /// to 2.
        /// </summary>
        private static int decimalprecision = 2;

        #region PRIVATE FIELDS

        /// <summary>
        /// Content items in the order they were added; each becomes one block of output, chosen by
        /// its exact runtime type in GenerateReportContentForEachItem.
        /// </summary>
        private readonly List<RTFBase> _items = new List<RTFBase>();
        /// <summary>
        /// Header cells are read row by row: three-column layouts use index r*3+c and two-column
        /// layouts use r*2+c. The logo layout reads the even indices 0 to 4 for its left cell and
        /// the odd ones 1 to 5 for its right cell.
        /// </summary>
        private readonly RTFTableCell[] _header = new RTFTableCell[9];
        /// <summary>
        /// Footer cells from left to right. The constructor puts the &lt;pagenumber&gt; marker in
        /// the last cell, and ParseText turns it into the RTF \chpgn page number.
        /// </summary>
        private readonly RTFTableCell[] _footer = new RTFTableCell[3];

        /// <summary>
        /// Printable width in twips. GenerateHeaderAndFooter replaces this starting value with
        /// paper width minus both side margins before any item is rendered, and table, tab and
        /// image widths are all derived from it.
        /// </summary>
        private int _pagewidth = 12500;
        /// <summary>
        /// Printable height in twips, recomputed the same way; only image scaling reads it.
        /// </summary>
        private int _pageheight = 15840;
        /// <summary>
        /// Margins are stored in twips whatever Unit is; the Margin properties convert on every
        /// read and write.
        /// </summary>
        private int _leftmargin = 1440;
        private int _rightmargin = 1440;
        private int _topmargin = 1700;
        private int _bottommargin = 1440;
        private bool _isDisposed;
        /// <summary>
        /// Set only by AddLogo. The LogoThreeFields header layout reads its width, height and data,
        /// so that layout needs AddLogo to have been called first.
        /// </summary>
        private RTFImage _logo;
        /// <summary>
        /// Fonts registered by AddFont. A font's position in this list is the \f index written for
        /// it, both in the font table and by GetFontIndex. When the list is empty, a fixed
        /// three-font table is written instead.
        /// </summary>
        private readonly List<RTFFont> _fonts = new List<RTFFont>();

        /// <summary>
        /// Document-wide tab stops set by SetViewTabs. The percentages are fractions of the
        /// printable width and are paired by index with the alignments; a stop without a matching
        /// alignment gets no alignment word, so it is a plain left tab.
        /// </summary>
        private readonly List<RTFAlignment> _viewtabalignments = new List<RTFAlignment>();
        private readonly List<double> _viewtabpercentages = new List<double>();

        #endregion PRIVATE FIELDS

        #region CONSTRUCTORS

        /// <summary>
        /// Defaults: nine empty header cells and a three-field footer whose right cell shows the
        /// page number. Header and footer text size is 18 half-points (9 pt), margins are read and
        /// set in centimetres, and the paper is A4. Margins keep their field initialisers.
        /// </summary>
        public RTFBuilder()
        {
            Viewkind = ViewkindType.PageLayout;
            MainFontGreek = null;

            HeaderFont = null;
            FooterFont = null;

            for (var i = 0; i < 9; i++)
            {
                _header[i] = new RTFTableCell("");
            }

            for (var i = 0; i < 2; i++)
            {
                _footer[i] = new RTFTableCell("");
            }

            _footer[2] = new RTFTableCell("<pagenumber>");

            UseHeader = true;
            UseFooter = true;

            HeaderTextSize = 18;
            FooterTextSize = 18;

            Unit = RTFUnit.cm;
            PaperType = RTFPaperType.A4;

            HeaderType = RTFHeaderType.NineFields;
            FooterType = RTFFooterType.ThreeFields;
            // Must run after the cells are created, since it writes their Alignment.
            ResetHeaderFooterAlignment();
        }

        /// <summary>
        /// Dispose(false) only marks the instance as disposed; the item list is left to the garbage
        /// collector.
        /// </summary>
        ~RTFBuilder()
        {
            Dispose(false);
        }

        #region DISPOSABLE METHODS

        /// <summary>
        /// Header indices 0-2 get Left, 3-5 Right and 6-8 Center. Three-column layouts render row
        /// by row, so the default NineFields header has a left-aligned first row, a right-aligned
        /// second row and a centered third row until SetHeader with nine texts assigns alignments
        /// by column.
        /// </summary>
        private void ResetHeaderFooterAlignment()
        {
            for (var i = 0; i < 3; i++)
            {
                _header[i].Alignment = RTFAlignment.Left;
                _header[i + 6].Alignment = RTFAlignment.Center;
                _header[i + 3].Alignment = RTFAlignment.Right;
            }

            _footer[0].Alignment = RTFAlignment.Left;
            _footer[1].Alignment = RTFAlignment.Center;
            _footer[2].Alignment = RTFAlignment.Right;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The item list is cleared only when this is called from Dispose; the flag is set in both
        /// cases. The items themselves, including images, are not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _items.Clear();
                }
                // Indicate that the instance has been disposed.
            }
            _isDisposed = true;
        }

        #endregion DISPOSABLE METHODS

        #endregion CONSTRUCTORS

        #region INITIAL SETTINGS

        /// <summary>
        /// Converts twips to the current Unit at 1440 twips per inch and 2.54 cm per inch, so 1440
        /// twips reads as 2.54 in cm or as 1.0 in inches. An unrecognised unit gives 0.
        /// </summary>
        private double ConvertToUnit(int twips)
        {
            if (Unit == RTFUnit.twips)
                return twips;
            if (Unit == RTFUnit.cm)
                return twips * 2.54 / 1440.0;
            if (Unit == RTFUnit.inch)
                return twips / 1440.0;
            return 0.0;
        }

        /// <summary>
        /// Inverse of ConvertToUnit, truncated toward zero. In cm, 2.5 gives 2.5 * 1440 / 2.54 =
        /// 1417.3, stored as 1417, which reads back as about 2.4994, so a value that is set and
        /// read again can differ slightly. An unrecognised unit stores 0.
        /// </summary>
        private int ConvertFromUnit(double val)
        {
            if (Unit == RTFUnit.twips)
                return (int) val;
            if (Unit == RTFUnit.cm)
                return (int) (val * 1440.0 / 2.54);
            if (Unit == RTFUnit.inch)
                return (int) (val * 1440.0);

            return 0;
        }

        /// <summary>
        /// Matches fonts by name, not by reference, and returns the match's position in _fonts. A
        /// null font, a name not registered with AddFont, or an empty font list all give 0, the
        /// first entry of the font table.
        /// </summary>
        private int GetFontIndex(RTFFont fnt)
        {
            if (fnt != null)
            {
                var i = 0;
                foreach (RTFFont f in _fonts)
                {
                    if (f.FontName == fnt.FontName) return i;    i++;
                }
            }
            return 0;
        }

        /// <summary>
        /// Its index is written as the document's default font and as the font restored after each
        /// Greek letter. When it is null or not registered, the index is 0.
        /// </summary>
        public RTFFont MainFont { get; set; }

        /// <summary>
        /// Set to null by the constructor, in which case Greek letters use font index 1, the Symbol
        /// entry of the default font table.
        /// </summary>
        private RTFFont MainFontGreek { get; set; }

        private bool UseHeader { get; set; }

        private bool UseFooter { get; set; }

        private int HeaderTextSize { get; set; }

        private int FooterTextSize { get; set; }

        private RTFUnit Unit { get; set; }

        private RTFPaperType PaperType { get; set; }

        public static int DecimalPrecision
        {
            get { return decimalprecision; }
            set { decimalprecision = value; }
        }

        /// <summary>
        /// Reads and writes go through ConvertToUnit and ConvertFromUnit, so values are in Unit
        /// (centimetres as set by the constructor) while the field holds twips.
        /// </summary>
        public double MarginLeft
        {
            get { return ConvertToUnit(_leftmargin); }
            set { _leftmargin = ConvertFromUnit(value); }
        }

        public double MarginRight
        {
            get { return ConvertToUnit(_rightmargin); }
            set { _rightmargin = ConvertFromUnit(value); }
        }

        public double MarginTop
        {
            get { return ConvertToUnit(_topmargin); }
            set { _topmargin = ConvertFromUnit(value); }
        }

        public double MarginBottom
        {
            get { return ConvertToUnit(_bottommargin); }
            set { _bottommargin = ConvertFromUnit(value); }
        }

        /// <summary>
        /// Write-only from outside. GenerateHeaderAndFooter uses portrait paper sizes only for
        /// Portrait and swaps width and height for any other value; \lndscpsxn is added only for
        /// Landscape.
        /// </summary>
        public OrientationType Orientation { private get; set; }

        /// <summary>
        /// Empties the items and every header and footer text, including the footer's
        /// &lt;pagenumber&gt; marker, so page numbers disappear until SetFooter puts the marker
        /// back. It restores the constructor alignments, overriding any SetHeader chose, and resets
        /// text sizes and the static DecimalPrecision for all instances. Fonts, logo, header and
        /// footer types and view tabs are kept.
        /// </summary>
        public void Clear()
        {
            decimalprecision = 2;
            _items.Clear();
            foreach (RTFTableCell t in _header)
            {
                t.Text = "";
            }
            foreach (RTFTableCell t in _footer)
            {
                t.Text = "";
            }

            ResetHeaderFooterAlignment();

            // Margins become 900/900/1440/1440 twips, not the constructor values. _pagewidth is
            // recomputed at the next render, so the value set here is never what items see.
            _pagewidth = 12500;
            _leftmargin = 900;
            _rightmargin = 900;
            _topmargin = 1440;
            _bottommargin = 1440;

            HeaderTextSize = 18;
            FooterTextSize = 18;
        }

        /// <summary>
        /// Not set by the constructor, so it starts at 0. The two shorter AddText overloads copy it
        /// into the item when they create it, so changing it later does not affect text already
        /// added.
        /// </summary>
        public int DocumentTextSize { get; set; }

        private ViewkindType Viewkind { get; set; }

        #endregion INITIAL SETTINGS

        #region SAVE & ADD METHODS

        /// <summary>
        /// An existing file is made writable and deleted first because SaveResultStringBuilderToRtf
        /// opens its writer in append mode; without the delete, the new document would be appended
        /// after the old one. Exceptions during the delete are logged and give false, and write
        /// errors are caught inside SaveResultStringBuilderToRtf, which also gives false.
        /// </summary>
        public bool Save(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    FileVisitor.MakeFileWritable(file);
                    File.Delete(file);
                }

                if (SaveResultStringBuilderToRtf(file))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                var logger = new Logger();
                logger.Error(typeof(RTFBuilder), "Unable to save document in rtf-format", e);
            }

            return false;
        }

        /// <summary>
        /// Switches the header to the logo layout, which shows header cells 0 to 5 around the
        /// image. Call it after SetHeader, because SetHeader sets HeaderType again and would drop
        /// the logo layout.
        /// </summary>
        public void AddLogo(Stream stream)
        {
            _logo = new RTFImage(stream, "Logo");
            HeaderType = RTFHeaderType.LogoThreeFields;
        }

        /// <summary>
        /// Replaces both lists, and a null argument leaves that list empty. Positions are fractions
        /// of the printable width: 0.5 on a 9025-twip width becomes \tx4512 at render time.
        /// </summary>
        public void SetViewTabs(double[] tabs, RTFAlignment[] alignments)
        {
            _viewtabpercentages.Clear();
            _viewtabalignments.Clear();

            if (tabs != null)
                foreach (double t in tabs)
                    _viewtabpercentages.Add(t);

            if (alignments != null)
                foreach (RTFAlignment t in alignments)
                    _viewtabalignments.Add(t);
        }

        /// <summary>
        /// Public, so it can be set directly, but LogoThreeFields set this way still needs AddLogo
        /// for the image.
        /// </summary>
        public RTFHeaderType HeaderType { get; set; }

        private RTFFooterType FooterType { get; set; }

        private RTFFont HeaderFont { get; set; }

        private RTFFont FooterFont { get; set; }

        /// <summary>
        /// Accepts 1, 2, 3, 4, 6 or 9 texts; any other count, including none, throws before any
        /// alignment or text changes. The count picks the layout and the alignment of the cells
        /// used, and the texts go to _header[0..n-1] in order. Cells beyond n keep their earlier
        /// text but the smaller layouts do not render them. A null array throws
        /// NullReferenceException.
        /// </summary>
        public void SetHeader(params string[] headers)
        {
            var headercount = headers.Length;
            switch (headercount)
            {
                case 1:
                    HeaderType = RTFHeaderType.OneField;
                    _header[0].Alignment = RTFAlignment.Center;
                    break;

                case 2:
                    HeaderType = RTFHeaderType.TwoFields;
                    _header[0].Alignment = RTFAlignment.Left;
                    _header[1].Alignment = RTFAlignment.Right;
                    break;

                case 3:
                    HeaderType = RTFHeaderType.ThreeFields;
                    _header[0].Alignment = RTFAlignment.Left;
                    _header[1].Alignment = RTFAlignment.Center;
                    _header[2].Alignment = RTFAlignment.Right;
                    break;

                // Two rows of two cells: indices 0 and 2 are left-aligned and 1 and 3
                // right-aligned, matching the r*2+c order used when rendering.
                case 4:
                    HeaderType = RTFHeaderType.FourFields;
                    for (var row = 0; row < 2; row++)
                    {
                        _header[row * 2].Alignment = RTFAlignment.Left;
                        _header[row * 2 + 1].Alignment = RTFAlignment.Right;
                    }
                    break;

                case 6:
                    HeaderType = RTFHeaderType.SixFields;
                    for (var row = 0; row < 3; row++)
                    {
                        _header[row * 2].Alignment = RTFAlignment.Left;
                        _header[row * 2 + 1].Alignment = RTFAlignment.Right;
                    }
                    break;

                // Aligns by column in each row (left, center, right), replacing the constructor's
                // per-row defaults.
                case 9:
                    HeaderType = RTFHeaderType.NineFields;
                    for (var row = 0; row < 3; row++)
                    {
                        _header[row * 3].Alignment = RTFAlignment.Left;
                        _header[row * 3 + 1].Alignment = RTFAlignment.Center;
                        _header[row * 3 + 2].Alignment = RTFAlignment.Right;
                    }
                    break;

                default:
                    throw new Exception("Maximum 9 fields can be defined in the header");
            }

            for (var i = 0; i < headers.Length && i < _header.Length; i++)
            {
                _header[i].Text = headers[i];
            }
        }

        /// <summary>
        /// Counts 1 to 3 set the layout and alignments. Any other count leaves FooterType and
        /// alignments as they were, and only the first three texts are copied. A text replaces the
        /// default &lt;pagenumber&gt; marker in the cell it lands in, so include
        /// "&lt;pagenumber&gt;" in a text to keep page numbers.
        /// </summary>
        public void SetFooter(params string[] footers)
        {
            var headercount = footers.Length;
            switch (headercount)
            {
                case 1:
                    FooterType = RTFFooterType.OneField;
                    _footer[0].Alignment = RTFAlignment.Center;
                    break;

                case 2:
                    FooterType = RTFFooterType.TwoFields;
                    _footer[0].Alignment = RTFAlignment.Left;
                    _footer[1].Alignment = RTFAlignment.Right;
                    break;

                case 3:
                    FooterType = RTFFooterType.ThreeFields;
                    _footer[0].Alignment = RTFAlignment.Left;
                    _footer[1].Alignment = RTFAlignment.Center;
                    _footer[2].Alignment = RTFAlignment.Right;
                    break;
            }

            for (var i = 0; i < footers.Length && i < _footer.Length; i++)
            {
                _footer[i].Text = footers[i];
            }
        }

        /// <summary>
        /// Each overload appends a headline at the end of the document and returns the same object
        /// that will be rendered, so later changes to it show up in the output.
        /// </summary>
        public RTFHeadline AddHeadline(string text)
        {
            var ret = new RTFHeadline(text);
            _items.Add(ret);
            return ret;
        }

        public RTFHeadline AddHeadline(string text, RTFAlignment alignment, bool bold, int size)
        {
            var ret = new RTFHeadline(text, alignment, bold, size);
            _items.Add(ret);
            return ret;
        }

        /// <summary>
        /// Outline levels other than BodyText are clamped to 0-8 and rendered with their own
        /// paragraph settings; see the RTFHeadline branch.
        /// </summary>
        public RTFHeadline AddHeadline(string text, RTFAlignment alignment, bool bold, int size, OutlineLevelEnum outlineLevel)
        {
            var ret = new RTFHeadline(text, alignment, bold, size, outlineLevel);
            _items.Add(ret);
            return ret;
        }

        public RTFTable AddTable()
        {
            var ret = new RTFTable();
            _items.Add(ret);
            return ret;
        }

        /// <summary>
        /// The table is added to the document before its columns; because the list holds the
        /// reference, the columns still appear. A null list throws NullReferenceException after the
        /// table has already been added.
        /// </summary>
        public RTFTable AddTable(List<string> headers)
        {
            var ret = new RTFTable();
            _items.Add(ret);
            foreach (var header in headers)
            {
                ret.AddColumn(header);
            }

            return ret;
        }

        /// <summary>
        /// Tab positions are fractions of the printable width and are converted to twips only when
        /// the document is rendered.
        /// </summary>
        public RTFTabbedText AddTabbedText(string text, double[] tabs)
        {
            var ret = new RTFTabbedText(text, tabs);
            _items.Add(ret);
            return ret;
        }

        /// <summary>
        /// Rendered in font index 2, which is Courier New in the default font table. The text is
        /// written as is and does not pass through ParseText, so tags, Greek entities, braces,
        /// backslashes and characters above 127 are not converted.
        /// </summary>
        public RTFUniSpaceText AddUniSpaceText(string text)
        {
            var ret = new RTFUniSpaceText(text);
            _items.Add(ret);
            return ret;
        }

        public RTFUniSpaceText AddUniSpaceText(string text, double[] tabs)
        {
            var ret = new RTFUniSpaceText(text, tabs);
            _items.Add(ret);
            return ret;
        }

        /// <summary>
        /// ToString is called at once, so a null argument throws. This overload and the next keep
        /// surrounding whitespace, while the overloads that take a font size trim it.
        /// </summary>
        public RTFText AddText(object text)
        {
            var txt = new RTFText(text.ToString(), DocumentTextSize);
            _items.Add(txt);
            return txt;
        }

        public RTFText AddText(object text, bool bold)
        {
            var txt = new RTFText(text.ToString(), bold, DocumentTextSize);
            _items.Add(txt);
            return txt;
        }

        public RTFText AddText(object text, bool bold, int fontSize)
        {
            var txt = new RTFText(text.ToString().Trim(), bold, fontSize);
            _items.Add(txt);
            return txt;
        }

        /// <summary>
        /// The font is written as a \f switch only when it is not the same object as MainFont. Its
        /// index comes from GetFontIndex, so a font not registered with AddFont ends up as index 0.
        /// </summary>
        public RTFText AddText(object text, bool bold, int fontSize, RTFFont font)
        {
            var txt = new RTFText(text.ToString().Trim(), bold, fontSize, font);
            _items.Add(txt);
            return txt;
        }

        /// <summary>
        /// The RTFText branch recognises this exact text and leaves out the paragraph end, and
        /// ParseText replaces it with \page. Its size is DocumentTextSize.
        /// </summary>
        public void AddPageBreak()
        {
            AddText("<pagebreak>");
        }

        /// <summary>
        /// A null stream adds nothing and returns null. Rendering the document disposes the image
        /// after writing it.
        /// </summary>
        public RTFImage AddImage(Stream stream, RTFAlignment alignment = RTFAlignment.Left, string imageName = "")
        {
            if (stream == null)
            {
                return null;
            }
            var img = new RTFImage(stream, imageName);
            img.Alignment = alignment;
            _items.Add(img);
            return img;
        }

        /// <summary>
        /// Creates an image item from a name only, which GetImagePlaceholder can find later. If it
        /// still has no image data when rendered, it produces no output.
        /// </summary>
        public RTFImage AddImagePlaceholder(string name)
        {
            var ret = new RTFImage(name);
            _items.Add(ret);
            return ret;
        }

        /// <summary>
        /// Returns the first item whose exact type is RTFImage and whose Name is equal, or null if
        /// there is none. Images added by AddImage with the same name are found as well, and the
        /// earliest in document order wins.
        /// </summary>
        public RTFImage GetImagePlaceholder(string name)
        {
            return _items.Where(b => b.GetType() == typeof(RTFImage)).Select(b => { return (RTFImage)b; })
                .Where(img => img.Name == name).FirstOrDefault();
        }

        /// <summary>
        /// Returns the new font, or null when a font with that name is already registered, so
        /// repeated names give null. Registration order sets the \f index.
        /// </summary>
        public RTFFont AddFont(string fontname)
        {
            RTFFont ret = null;
            if (!_fonts.Any(cmp => cmp.FontName == fontname))
                _fonts.Add(ret = new RTFFont(fontname));
            return ret;
        }

        /// <summary>
        /// Creates fonts without registering them in any builder's font table; to appear in output
        /// they must also go through the instance AddFont.
        /// </summary>
        public static List<RTFFont> AddFont(string[] fontname)
        {
            return fontname.Select(fnt => new RTFFont(fnt)).ToList();
        }

        #endregion SAVE & ADD METHODS

        #region INTERNAL ROUTINES

        private string Dec2Hex(char val)
        {
            // msb and lsb come from the low byte only; they are used only in the two-digit case,
            // where the whole value fits in one byte.
            var msb = new string("0123456789abcdef"[(val >> 4) & 15], 1);
            var lsb = new string("0123456789abcdef"[val & 15], 1);
            var str = ((int)val).ToString("x");

            if (str.Length == 3)
                return "\\uc2\\u" + (int)val + "\\'" + str;
            else if (str.Length == 4)
                return "\\uc2\\u" + (int)val + "\\'" + str.Substring(0, 2) + "\\'" + str.Substring(2, 2);
            else
                return "\\'" + msb + lsb;
        }

        /// <summary>
        /// Writes val as bytes*2 hex digits, and bits above bytes*8 are dropped. With
        /// reversebyteorder the least significant byte comes first, each byte high nibble first, so
        /// 0x1234 with 2 bytes gives "3412". Otherwise the digits run most significant first and
        /// the same input gives "1234".
        /// </summary>
        private string Dec2Hex(int val, int bytes, bool reversebyteorder)
        {
            var ret = string.Empty;

            if (reversebyteorder)
            {
                for (var i = 0; i < bytes; i++)
                {
                    ret += "0123456789abcdef"[(val >> 4) & 15];
                    ret += "0123456789abcdef"[(val >> 0) & 15]; ;
                    val >>= 8;
                }
            }
            else
            {
                for (var i = 0; i < bytes * 2; i++)
                {
                    ret = "0123456789abcdef"[(val >> 0) & 15] + ret;
                    val >>= 4;
                }
            }

            return ret;
        }

        /// <summary>
        /// Writes two hex digits per byte and inserts CRLF whenever the characters written so far
        /// plus startpos reach a multiple of 80; a final CRLF is always added, and null data gives
        /// an empty string. The buffer size assumes 39 bytes per line: 40 bytes at startpos 0 give
        /// (40 + 78 / 39) * 2 = 84 characters, which is 80 digits, one break and the final CRLF.
        /// </summary>
        private static string Dec2Hex(byte[] data, int startpos)
        {
            if (data == null)
            {
                return string.Empty;
            }

            var chars = new char[(data.Length + (data.Length + startpos / 2 + 38) / 39) * 2];
            var y = 0;

            foreach (var b in data)
            {
                chars[y++] = "0123456789abcdef"[(b >> 4) & 15];
                chars[y++] = "0123456789abcdef"[(b >> 0) & 15];
                // y includes the CRLF characters already written, so after the first break each
                // line holds 78 hex digits (39 bytes).
                if ((y + startpos) % 80 == 0)
                {
                    chars[y++] = '\r';
                    chars[y++] = '\n';
                }
            }

            chars[y++] = '\r';
            chars[y] = '\n';

            return new string(chars);
        }

        /// <summary>
        /// Turns an item's plain text into an RTF fragment in fixed stages: escape backslashes,
        /// braces and tabs and convert line ends and markers; encode characters at or above 128;
        /// turn tag pairs into groups; replace Greek entities; then add item-level style, alignment
        /// and font. Empty or whitespace text returns an empty string before any of this. Callers
        /// put the result inside their own group or table cell.
        /// </summary>
        private string ParseText(RTFBase obj)
        {
            if (string.IsNullOrWhiteSpace(obj.Text))
            {
                return string.Empty;
            }

            // The three arrays are parallel: a name's index in lowGreek selects the letter written
            // from low or upGreek at the same index.
            var lowGreek = new[] { "alpha", "beta", "gamma", "delta", "epsilon", "zeta", "eta", "theta", "iota", "kappa", "lambda", "mu", "nu", "xi", "omicron", "pi", "rho", "sigma", "tau", "upsilon", "phi", "chi", "psi", "omega", "thetasym", "phisym" };
            var low = new[] { "a", "b", "g", "d", "e", "z", "h", "q", "i", "k", "l", "m", "n", "x", "o", "p", "r", "s", "t", "u", "f", "c", "y", "w", "J", "j", };

            var upGreek = new[] { "A", "B", "G", "D", "E", "Z", "H", "Q", "I", "K", "L", "M", "N", "X", "O", "P", "R", "S", "T", "U", "F", "C", "Y", "W", "J", "j" };
            // Each \n is dropped and each \r becomes a paragraph end that also selects \f2, so
            // "a\r\nb" gives two paragraphs while a lone "\n" joins the lines. The markers are
            // replaced after escaping, so the backslashes they insert stay single.
            var retVal = obj.Text.Replace("\\", "\\\\") // This has to be executed before other replaces
                                                       .Replace("\t", "\\tab ")
                                                       .Replace("{", "\\{")
                                                       .Replace("}", "\\}")
                                                       .Replace("\n", "")
                                                       .Replace("\r", "\\par \\hich\\af2\\dbch\\af31505\\loch\\f2 \r\n")
                                                       .Replace("<pagenumber>", "\\chpgn ")
                                                       .Replace("<pagebreak>", "\\page ");

            // g switches to the Greek font before a letter and i switches back to the main font
            // after it.
            var i = "\\f" + GetFontIndex(MainFont) + " ";
            var g = "\\f" + (MainFontGreek != null ? GetFontIndex(MainFontGreek) : 1) + " ";

            #region Parse Chars

            // Replacement text is all below 128, so the loop steps past it without rewriting it
            // again; only characters from the item's own text are encoded.
            for (var charPos = 0; charPos < retVal.Length; charPos++)
            {
                if (retVal[charPos] >= 128)
                {
                    retVal = retVal.Substring(0, charPos) + Dec2Hex(retVal[charPos]) + retVal.Substring(charPos + 1, (retVal.Length - charPos - 1));
                }
            }

            #endregion Parse Chars

            #region Parse TAGS

            int pos;
            string sub;
            // Each tag loop pairs the first opening tag with the first closing tag and repeats
            // until none is left. A missing closing tag, or one that comes before the opening tag,
            // ends that loop and leaves the tags as literal text. For example, "H<sub>2</sub>O"
            // becomes "H{\sub 2}O".
            while ((pos = retVal.IndexOf("<sub>", StringComparison.Ordinal)) >= 0)
            {
                var pos2 = retVal.IndexOf("</sub>", StringComparison.Ordinal);
                if (pos2 > pos)
                {
                    sub = "{\\sub " + retVal.Substring(pos + 5, (pos2 - pos - 5)) + "}";
                    retVal = retVal.Substring(0, pos) + sub + retVal.Substring(pos2 + 6, (retVal.Length - pos2 - 6));
                }
                else
                {
                    break;
                }
            }

            string sup;
            while ((pos = retVal.IndexOf("<super>", StringComparison.Ordinal)) >= 0)
            {
                var pos2 = retVal.IndexOf("</super>", StringComparison.Ordinal);
                if (pos2 > pos)
                {
                    sup = "{\\super " + retVal.Substring(pos + 7, (pos2 - pos - 7)) + "}";
                    retVal = retVal.Substring(0, pos) + sup + retVal.Substring(pos2 + 8, (retVal.Length - pos2 - 8));
                }
                else
                {
                    break;
                }
            }

            // Same pattern for bold, italic and underline. Nested tags of one kind still balance,
            // because each pass pairs the next opening tag with the next closing tag:
            // "<b>a<b>c</b>d</b>" becomes "{\b a<b>c}d</b>" and then "{\b a{\b c}d}".
            string bold;
            while ((pos = retVal.IndexOf("<b>", StringComparison.Ordinal)) >= 0)
            {
                var pos2 = retVal.IndexOf("</b>", StringComparison.Ordinal);
                if (pos2 > pos)
                {
                    bold = "{\\b " + retVal.Substring(pos + 3, (pos2 - pos - 3)) + "}";
                    retVal = retVal.Substring(0, pos) + bold + retVal.Substring(pos2 + 4, (retVal.Length - pos2 - 4));
                }
                else
                {
                    break;
                }
            }

            string italic;
            while ((pos = retVal.IndexOf("<i>", StringComparison.Ordinal)) >= 0)
            {
                var pos2 = retVal.IndexOf("</i>", StringComparison.Ordinal);
                if (pos2 > pos)
                {
                    italic = "{\\i " + retVal.Substring(pos + 3, (pos2 - pos - 3)) + "}";
                    retVal = retVal.Substring(0, pos) + italic + retVal.Substring(pos2 + 4, (retVal.Length - pos2 - 4));
                }
                else
                {
                    break;
                }
            }

            string under;
            while ((pos = retVal.IndexOf("<u>", StringComparison.Ordinal)) >= 0)
            {
                var pos2 = retVal.IndexOf("</u>", StringComparison.Ordinal);
                if (pos2 > pos)
                {
                    under = "{\\ul " + retVal.Substring(pos + 3, (pos2 - pos - 3)) + "}";
                    retVal = retVal.Substring(0, pos) + under + retVal.Substring(pos2 + 4, (retVal.Length - pos2 - 4));
                }
                else
                {
                    break;
                }
            }

            #endregion Parse TAGS

            #region Parse GREEK

            // An entity runs from & to the next ; with no other & in between. Only names in
            // lowGreek match, ignoring case. A lowercase first letter selects low, otherwise
            // upGreek. The letter is written in the Greek font and then switches back to the main
            // font. Example with the default font table: "&alpha;" becomes "\f1 a\f0 " and
            // "&Alpha;" becomes "\f1 A\f0 ". Unknown names stay as literal text.
            pos = -1;
            // An & that is not followed by a known name is kept, and the search goes on after it.
            // After a replacement the search continues from the same position, which now holds the
            // inserted font switch.
            while ((pos = retVal.IndexOf("&", pos + 1, StringComparison.Ordinal)) >= 0)
            {
                var pos2 = retVal.IndexOf("&", pos + 1, StringComparison.Ordinal);
                var pos3 = retVal.IndexOf(";", pos + 1, StringComparison.Ordinal);
                if (pos3 > pos && (pos2 > pos3 || pos2 < 0))
                {
                    var greek = retVal.Substring(pos + 1, (pos3 - pos - 1));
                    var greeklow = greek.ToLower();
                    for (var j = 0; j < lowGreek.Length; j++)
                    {
                        if (lowGreek[j] == greeklow)
                        {
                            var b = retVal.Substring(0, pos);
                            var e = retVal.Substring(pos3 + 1, (retVal.Length - pos3 - 1));
                            if ((greek[0] >= 'a' && greek[0] <= 'z'))
                            {
                                retVal = b + g + low[j] + i + e;
                            }
                            else
                            {
                                retVal = b + g + upGreek[j] + i + e;
                            }
                            break;
                        }
                    }
                }
            }

            #endregion Parse GREEK

            #region Ending of Parse

            // Item-level styles wrap the whole fragment in one group, and the spaces between the
            // control words are removed, so Bold plus Italics gives "{\b\i " + text + "}".
            if (obj.Bold || obj.Underline || obj.Italics)
            {
                var tagstr = "{";
                if (obj.Bold)
                    tagstr += "\\b ";

                if (obj.Underline)
                    tagstr += "\\ul ";

                if (obj.Italics)
                    tagstr += "\\i ";

                tagstr = tagstr.Replace(" \\", "\\");    // remove spaces between two tags
                retVal = tagstr + retVal + "}";
            }

            // An alignment word is written for any item that is not Left, and always for
            // RTFTableCell and RTFTableColumn even when they are Left. Distributed maps to \qd
            // here, while GetAlignmentControl has no such case.
            if (obj.Alignment != RTFAlignment.Left || obj.GetType() == typeof(RTFTableCell) || obj.GetType() == typeof(RTFTableColumn))
            {
                var alignment = obj.Alignment == RTFAlignment.Center ? "\\qc "
                    : obj.Alignment == RTFAlignment.Right ? "\\qr "
                        : obj.Alignment == RTFAlignment.Justified ? "\\qj "
                            : obj.Alignment == RTFAlignment.Distributed ? "\\qd "
                                : "\\ql ";

                retVal = alignment + retVal;
            }

            // A font switch is added only for an RTFText whose font is a different object from
            // MainFont; the index comes from GetFontIndex by name.
            var text = obj as RTFText;
            if (text != null && text.Font != null && !ReferenceEquals(text.Font, MainFont))
            {
                retVal = "\\f" + GetFontIndex(text.Font) + " " + retVal;
            }

            #endregion Ending of Parse

            return retVal;
        }

        /// <summary>
        /// Opens the file only if saving succeeded. The file name is passed to Process.Start, and a
        /// failure there is logged and returns false even though the file has been written.
        /// </summary>
        public bool Open(string filename)
        {
            if (Save(filename))
            {
                try
                {
                    Process.Start(filename);
                }
                catch (Exception e)
                {
                    var logger = new Logger();
                    logger.Error(typeof(RTFBuilder), "Unable to open document in rtf-format", e);
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the whole document in memory on every read. If turning the builder into a string
        /// throws, a fixed message is returned instead of RTF. Each read also disposes the image
        /// items it renders.
        /// </summary>
        public string RichText
        {
            get
            {
                var stringBuilder = GetResultStringBuilder();
                try
                {
                    return stringBuilder.ToString();
                }
                catch
                {
                    return "There are too many selected chart- and text-results to create the report.\r\nPlease close this document and decrease the number of selected results in the Nauticus Machinery calculation tool.";
                }
            }
        }

        /// <summary>
        /// The header block goes first because it sets _pagewidth and _pageheight, which item
        /// rendering reads; then each item follows in order, then the brace that closes the group
        /// opened by {\rtf1.
        /// </summary>
        private StringBuilder GetResultStringBuilder()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(GenerateHeaderAndFooter());
            foreach (var rtfBase in _items)
            {
                stringBuilder.Append(GenerateReportContentForEachItem(rtfBase));
            }
            stringBuilder.Append("}\r\n");
            return stringBuilder;
        }

        /// <summary>
        /// Produces the same output as GetResultStringBuilder, but writes each item to the file as
        /// soon as it is rendered, so only one item's RTF is held in memory at a time. The writer
        /// appends and uses Encoding.Default, and Save deletes any old file first. Any exception
        /// returns false without logging.
        /// </summary>
        private bool SaveResultStringBuilderToRtf(string fileName)
        {
            try
            {
                var stringBuilder = new StringBuilder();
                stringBuilder.Append(GenerateHeaderAndFooter());
                using (var sw = new StreamWriter(fileName, true, Encoding.Default))
                {
                    foreach (var rtfBase in _items)
                    {
                        stringBuilder.Append(GenerateReportContentForEachItem(rtfBase));
                        sw.Write(stringBuilder.ToString());
                        stringBuilder.Clear();
                    }
                    stringBuilder.Append("}\r\n");
                    sw.Write(stringBuilder.ToString());
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the prologue: font table, default font and size, margins, view tabs, paper size,
        /// orientation and view kind, then the header and footer groups. It also sets _pagewidth
        /// and _pageheight, so it must run before any item is rendered.
        /// </summary>
        private StringBuilder GenerateHeaderAndFooter()
        {
            int paperw;
            int paperh;

            // Paper size depends only on PaperType and Orientation; any orientation other than
            // Portrait swaps width and height.
            if (Orientation == OrientationType.Portrait)
            {
                paperw = PaperType == RTFPaperType.A4 ? 11905 : 12240;
                paperh = PaperType == RTFPaperType.A4 ? 16904 : 15840;
            }
            else
            {
                paperw = PaperType == RTFPaperType.A4 ? 16904 : 15840;
                paperh = PaperType == RTFPaperType.A4 ? 11905 : 12240;
            }

            // With A4 portrait and the constructor margins this gives 11905 - 1440 - 1440 = 9025
            // twips of width and 16904 - 1700 - 1440 = 13764 of height.
            _pagewidth = paperw - _leftmargin - _rightmargin;
            _pageheight = paperh - _topmargin - _bottommargin;

            var stringBuilder = new StringBuilder();
            stringBuilder.Append(@"{\rtf1\ansi{\fonttbl");

            #region Fonts

            // Default table when no font is registered: index 0 Arial, 1 Symbol, 2 Courier New,
            // matching the \f1 Greek switch and the \f2 switches after paragraphs and in
            // monospaced text. Registered fonts replace this table completely and take indices 0,
            // 1, 2 and so on in AddFont order.
            if (_fonts.Count == 0)
            {
                stringBuilder.Append(@"{\f0\fswiss\fprq2\fcharset0 Arial;}{\f1\fswiss\fprq2\fcharset0 Symbol;}{\f2\fswiss\fprq2\fcharset0 Courier New;}");
            }
            else
            {
                var i = 0;
                foreach (var fnt in _fonts)
                {
                    stringBuilder.Append(@"{\f" + i++ + @"\fswiss\fprq2\fcharset0 " + fnt.FontName + @";}");
                }
            }

            #endregion Fonts

            // \fs20 sets a 10 pt document default; DocumentTextSize is not used here.
            stringBuilder.Append("}\r\n" + @"\viewkind4\uc1\pard\lang1044\f" + GetFontIndex(MainFont) + @"\fs" + @"20" + @"\margl" + _leftmargin + @"\margr" + _rightmargin + @"\margt" + _topmargin + @"\margb" + _bottommargin);

            // View tabs for the whole document: 0.25 on a 9025-twip width gives \tx2256. \tqr or
            // \tqc comes before the position for right or centered stops; other alignments write
            // nothing.
            for (var i = 0; i < _viewtabpercentages.Count; i++)
            {
                if (i < _viewtabalignments.Count)
                    stringBuilder.Append(_viewtabalignments[i] == RTFAlignment.Right ? "\\tqr"
                        : _viewtabalignments[i] == RTFAlignment.Center ? "\\tqc"
                            : "");
                var twips = (int)(_pagewidth * _viewtabpercentages[i]);
                stringBuilder.Append("\\tx" + twips);
            }
            stringBuilder.Append("\r\n");
            stringBuilder.Append(@"\paperw" + paperw + @"\paperh" + paperh);

            // Landscape/Portrait
            if (Orientation == OrientationType.Landscape)
            {
                stringBuilder.Append(@"\lndscpsxn");
            }

            // WYSIWYG mode
            var kind = (int)Viewkind;
            stringBuilder.Append(@"\viewkind" + kind);

            stringBuilder.Append("\r\n");

            #region Print Header

            if (UseHeader)
            {
                // A null HeaderFont resolves to font index 0 through GetFontIndex.
                var f = GetFontIndex(HeaderFont);
                stringBuilder.Append(@"{\*\header\intbl\f" + f + @"\fs" + HeaderTextSize + "\r\n");
                // Each row string lists the right edges of one, two or three equal cells; with
                // 9025 twips, row3 is \trowd\cellx3008\cellx6016\cellx9025.
                var row1 = @"\trowd\cellx" + _pagewidth;
                var row2 = @"\trowd\cellx" + (_pagewidth / 2) + @"\cellx" + _pagewidth;
                var row3 = @"\trowd\cellx" + (_pagewidth / 3) + @"\cellx" + (2 * _pagewidth / 3) + @"\cellx" + _pagewidth;

                switch (HeaderType)
                {
                    case RTFHeaderType.OneField:
                        stringBuilder.Append(row1);
                        stringBuilder.Append(" " + ParseText(_header[0]) + @"\cell");
                        stringBuilder.Append(@"\row" + "\r\n");
                        break;

                    case RTFHeaderType.TwoFields:
                        stringBuilder.Append(row2);
                        for (var column = 0; column < 2; column++)
                            stringBuilder.Append(" " + ParseText(_header[column]) + @"\cell");
                        stringBuilder.Append(@"\row" + "\r\n");
                        break;

                    case RTFHeaderType.ThreeFields:
                        stringBuilder.Append(row3);
                        for (var column = 0; column < 3; column++)
                            stringBuilder.Append(" " + ParseText(_header[column]) + @"\cell");
                        stringBuilder.Append(@"\row" + "\r\n");
                        break;

                    // Multi-row layouts repeat the same row definition for each row and take cells
                    // in row order.
                    case RTFHeaderType.FourFields:
                        for (var r = 0; r < 2; r++)
                        {
                            stringBuilder.Append(row2);
                            for (var c = 0; c < 2; c++)
                            {
                                stringBuilder.Append(" " + ParseText(_header[r * 2 + c]) + @"\cell");
                            }
                            stringBuilder.Append(@"\row" + "\r\n");
                        }
                        break;

                    case RTFHeaderType.SixFields:
                        for (var r = 0; r < 3; r++)
                        {
                            stringBuilder.Append(row2);
                            for (var c = 0; c < 2; c++)
                            {
                                stringBuilder.Append(" " + ParseText(_header[r * 2 + c]) + @"\cell");
                            }
                            stringBuilder.Append(@"\row" + "\r\n");
                        }
                        break;

                    case RTFHeaderType.NineFields:
                        for (var r = 0; r < 3; r++)
                        {
                            stringBuilder.Append(row3);
                            for (var c = 0; c < 3; c++)
                            {
                                stringBuilder.Append(" " + ParseText(_header[r * 3 + c]) + @"\cell");
                            }
                            stringBuilder.Append(@"\row" + "\r\n");
                        }
                        break;

                    // The left cell joins cells 0, 2 and 4 and the right cell joins 1, 3 and 5,
                    // each text followed by CRLF, which ParseText turns into paragraph breaks. The
                    // right cell is right-aligned, and both cells use cell 0's size. The center
                    // cell holds the logo as JPEG hex, and cells 6 to 8 are not shown.
                    case RTFHeaderType.LogoThreeFields:
                        stringBuilder.Append(row3);
                        var leftstr = string.Empty;
                        for (var r = 0; r < 3; r++)
                        {
                            leftstr += _header[r * 2].Text;
                            leftstr += "\r\n";
                        }
                        var left = new RTFText(leftstr, _header[0].Size);
                        stringBuilder.Append(" " + ParseText(left) + @"\cell");

                        // The logo's Width and Height are written as \picw and \pich without
                        // conversion, and its data starts a new hex line at position 0.
                        var width = _logo.Width;
                        var height = _logo.Height;
                        stringBuilder.Append(@"\qc{\pict\jpegblip\picw" + width + @"\pich" + height);
                        stringBuilder.Append(" \r\n");
                        stringBuilder.Append(Dec2Hex(_logo.ImageData, 0));
                        stringBuilder.Append("\r\n" + @"}\cell");

                        var rightstr = string.Empty;
                        for (var r = 0; r < 3; r++)
                        {
                            rightstr += _header[r * 2 + 1].Text;
                            rightstr += "\r\n";
                        }
                        var right = new RTFText(rightstr, _header[0].Size);
                        right.Alignment = RTFAlignment.Right;
                        stringBuilder.Append(" " + ParseText(right) + @"\cell");
                        stringBuilder.Append(@"\row" + "\r\n");
                        break;
                }

                stringBuilder.Append("}\r\n");
            }
            #endregion Print Header

            #region Print Footer

            if (UseFooter)
            {
                // The footer uses the same row geometry as the header; the default three-field
                // footer puts the page number in the right-hand third.
                var f = GetFontIndex(FooterFont);
                stringBuilder.Append(@"{\*\footer\intbl\f" + f + @"\fs" + FooterTextSize + "\r\n");
                var row1 = @"\trowd\cellx" + _pagewidth;
                var row2 = @"\trowd\cellx" + (_pagewidth / 2) + @"\cellx" + _pagewidth;
                var row3 = @"\trowd\cellx" + (_pagewidth / 3) + @"\cellx" + (2 * _pagewidth / 3) + @"\cellx" + _pagewidth;

                switch (FooterType)
                {
                    case RTFFooterType.OneField:
                        stringBuilder.Append(row1);
                        stringBuilder.Append(" " + ParseText(_footer[0]) + @"\cell");
                        stringBuilder.Append(@"\row" + "\r\n");
                        break;

                    case RTFFooterType.TwoFields:
                        stringBuilder.Append(row2);
                        for (var column = 0; column < 2; column++)
                            stringBuilder.Append(" " + ParseText(_footer[column]) + @"\cell");
                        stringBuilder.Append(@"\row" + "\r\n");
                        break;

                    case RTFFooterType.ThreeFields:
                        stringBuilder.Append(row3);
                        for (var column = 0; column < 3; column++)
                            stringBuilder.Append(" " + ParseText(_footer[column]) + @"\cell");
                        stringBuilder.Append(@"\row" + "\r\n");
                        break;
                }

                stringBuilder.Append("}\r\n");
            }
            #endregion Print Footer
            return stringBuilder;
        }

        /// <summary>
        /// Renders one item, starting with \pard so each block begins with default paragraph
        /// formatting. The branch is chosen by exact runtime type, so a subclass of these types
        /// gets only \pard. An image without data returns null, and appending null to the caller's
        /// StringBuilder adds nothing.
        /// </summary>
        private StringBuilder GenerateReportContentForEachItem(RTFBase obj)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(@"\pard");

            var type = obj.GetType();
            // GetAlignmentControl has no \qd, so Distributed becomes \ql at paragraph level;
            // ParseText may still add its own alignment word inside the group.
            var alignment = GetAlignmentControl(obj.Alignment);

            #region Type RTFText

            if (type == typeof(RTFText))
            {
                // A page break already ends with \page from ParseText, so no \par follows. Other
                // text closes its size group, ends the paragraph and then switches to font 2.
                if (obj.Text == "<pagebreak>")
                {
                    stringBuilder.Append(alignment + "{\\fs" + obj.Size + " " + ParseText(obj) + "}\r\n");
                }
                else
                {
                    stringBuilder.Append(alignment + "{\\fs" + obj.Size + " " + ParseText(obj) + @"}\par\hich\af2\dbch\af31505\loch\f2" + "\r\n");
                }
            }

            #endregion Type RTFText

            #region Type RTFTabbedText

            else if (type == typeof(RTFTabbedText))
            {
                // Builds "{\pard" followed by one \tx per tab, each a fraction of the printable
                // width; the group and the paragraph close after the text. Tabs of 0.25 and 0.5 on
                // 9025 twips give {\pard\tx2256\tx4512.
                var tabs = ((RTFTabbedText)obj).Tabs.Select(tp => (int)(_pagewidth * tp)).Aggregate(@"{\pard", (current, tx) => current + (@"\tx" + tx));
                stringBuilder.Append(tabs + " " + ParseText(obj) + "\\par}\r\n");
            }
            #endregion Type RTFTabbedText

            #region Type RTFUniSpaceText
            else if (type == typeof(RTFUniSpaceText))
            {
                var usobj = (RTFUniSpaceText)obj;
                // Tabs are optional here; when they are null, the tab stops are just left out.
                if (usobj.Tabs != null)
                {
                    var tabs = usobj.Tabs.Select(tp => (int)(_pagewidth * tp)).Aggregate("", (current, tx) => current + (@"\tx" + tx));
                    stringBuilder.Append(tabs + " ");
                }
                stringBuilder.Append(@"{\f2 " + usobj.Text + @"}\par \hich\af2\dbch\af31505\loch\f2" + "\r\n");
            }
            #endregion Type RTFUniSpaceText

            #region Type RTFHeadline

            else if (type == typeof(RTFHeadline))
            {
                var headline = (RTFHeadline)obj;
                // The paragraph gets \ql, zero indents and \sl300\slmult1 in place of the item's
                // alignment. ParseText still prepends \qc, \qr, \qj or \qd inside the group when
                // Alignment is not Left.
                if (headline != null && headline.OutlineLevel != OutlineLevelEnum.BodyText)
                {
                    var outlineLevel = (int)headline.OutlineLevel;
                    outlineLevel = Math.Max(0, outlineLevel);   // > 0
                    outlineLevel = Math.Min(8, outlineLevel);   // < or = 8
                    stringBuilder.Append(@"\ql\outlinelevel" + outlineLevel + @" \li0\ri0\sl300\slmult1"
                          + @"{\fs" + obj.Size + " ");
                }
                else
                {
                    stringBuilder.Append(alignment + "{\\fs" + obj.Size + " ");
                }
                stringBuilder.Append(ParseText(obj));
                stringBuilder.Append("}\\par\r\n");
            }

            #endregion Type RTFHeadline

            #region Type RTFTable

            else if (type == typeof(RTFTable))
            {
                var table = (RTFTable)obj;
                stringBuilder.Append("{");

                // Header and data rows start from the same prefix, so the border words added for a
                // Bold table appear in both.
                var headerrow = @"\trowd";
                if (table.Bold)
                    headerrow += @" \clbrdrt\brdrs\brdrw10\clbrdrl\brdrs\brdrw10\clbrdrb\brdrs\brdrw10\clbrdrr\brdrs\brdrw10 ";

                var row = headerrow;
                // w is taken from the page width for columns that have a header width but no data
                // width, and the rest is shared equally by the number of columns.
                var w = table.Width;
                var wh = 0;
                var wd = 0;
                // Cell right edges add up across columns, separately for the header row (wh) and
                // the data rows (wd). Without fixed widths, a column uses percentages of the
                // printable width, and the data edge falls back to the header percentage when its
                // own is 0. A header width without a data width gives an equal share of the
                // remainder, and otherwise the fixed twip widths are used. On 9025 twips, header
                // percentages 30 and 70 give \cellx2707\cellx9024.
                foreach (var column in table.Columns)
                {
                    if (column.DataWidth == 0 && column.HeaderWidth == 0)
                    {
                        if (column.DataWidthPercentage == 0)
                        {
                            wh += (int)(_pagewidth * column.HeaderWidthPercentage / 100);
                            wd += (int)(_pagewidth * column.HeaderWidthPercentage / 100);
                        }
                        else
                        {
                            wh += (int)(_pagewidth * column.HeaderWidthPercentage / 100);
                            wd += (int)(_pagewidth * column.DataWidthPercentage / 100);
                        }
                    }
                    else if (column.DataWidth == 0)
                    {
                        wh += (_pagewidth - w) / table.Columns.Count;
                        wd += (_pagewidth - w) / table.Columns.Count;
                    }
                    else
                    {
                        wh += column.HeaderWidth;
                        wd += column.DataWidth;
                    }

                    headerrow += @"\cellx" + wh;
                    row += @"\cellx" + wd;
                }
                stringBuilder.Append(headerrow + @"\intbl");
                // Column titles go through ParseText, which writes an alignment for every
                // non-empty title, and each title uses its own column's size.
                foreach (var column in table.Columns)
                {
                    stringBuilder.Append($@"\fs{column.Size} " + ParseText(column) + @"\cell");
                }
                stringBuilder.Append(@"\row" + "\r\n");

                foreach (var trow in table.Rows)
                {
                    // Such a row gets its own cell edges. A positive cell percentage adds that
                    // share of the page, a negative one adds nothing, and 0 falls back to the
                    // column's data width rules. It reads one cell per column, so the row needs at
                    // least as many cells as the table has columns.
                    if (trow.NonStandardWidthPercentage)
                    {
                        var locRow = @"\trowd";
                        var totWidth = 0;
                        for (var i = 0; i < table.Columns.Count; i++)
                        {
                            if (trow.Cells[i].WidthPercentage != 0)
                            {
                                if (trow.Cells[i].WidthPercentage > 0)
                                {
                                    totWidth += (int)(_pagewidth * trow.Cells[i].WidthPercentage / 100);
                                }
                            }
                            else
                            {
                                if (table.Columns[i].DataWidth == 0 && table.Columns[i].HeaderWidth == 0)
                                {
                                    if (table.Columns[i].DataWidthPercentage == 0)
                                    {
                                        totWidth += (int)(_pagewidth * table.Columns[i].HeaderWidthPercentage / 100);
                                    }
                                    else
                                    {
                                        totWidth += (int)(_pagewidth * table.Columns[i].DataWidthPercentage / 100);
                                    }
                                }
                                else if (table.Columns[i].DataWidth == 0)
                                {
                                    totWidth += (_pagewidth - w) / table.Columns.Count;
                                }
                                else
                                {
                                    totWidth += table.Columns[i].DataWidth;
                                }
                            }
                            locRow += @"\cellx" + totWidth;
                        }

                        stringBuilder.Append(locRow);
                    }
                    else
                    {
                        stringBuilder.Append(row);
                    }

                    stringBuilder.Append(@"\intbl");
                    // Cells beyond the column count extend the row from the standard data edge wd,
                    // even when the row has its own widths. Each adds its percentage of the page,
                    // or 1000 twips when that is 0: with wd 9024, one extra cell at 10 on 9025
                    // twips gives \cellx9926.
                    var extraWidth = wd;
                    for (var col = table.Columns.Count; col < trow.Cells.Count; col++)
                    {
                        extraWidth += trow.Cells[col].WidthPercentage != 0 ? (int)(trow.Cells[col].WidthPercentage * _pagewidth / 100) : 1000;
                        stringBuilder.Append(@"\cellx" + extraWidth);
                    }

                    foreach (var readonlyRtfTableCell in trow.Cells)
                    {
                        stringBuilder.Append(" " + ParseText(readonlyRtfTableCell) + @"\cell");
                    }

                    // A row with fewer cells than columns is padded with empty \cell marks, so
                    // every column gets a cell.
                    for (var i = 0; i < table.Columns.Count - trow.Cells.Count; i++)
                    {
                        stringBuilder.Append(@"\cell");
                    }
                    stringBuilder.Append(@"\row" + "\r\n");
                }
                // Closes the table group and adds \par to separate the table from the next block.
                stringBuilder.Append(@"}\par" + "\r\n");
            }

            #endregion Type RTFTable

            #region Type RTFImage

            else if (type == typeof(RTFImage))
            {
                // The image object is disposed once rendering finishes, both by the using block
                // and by the finally clause.
                using (var img = ((RTFImage)obj))
                {
                    if (img.ImageData == null)
                    {
                        return null;
                    }

                    // Width and Height are treated as 1/96 inch and converted to twips: 640 gives
                    // 640 * 1440 / 96 = 9600.
                    var width = img.Width * 1440 / 96;
                    var height = img.Height * 1440 / 96;

                    int goalw;
                    int goalh;
                    // Images wider than they are tall are scaled to the printable width; others
                    // are scaled to 85% of the printable height, with the other side in
                    // proportion. A 640 x 480 image on a 9025-twip width gets a goal size of 9025
                    // x 6768.
                    if (img.Width > img.Height)
                    {
                        goalw = _pagewidth;
                        goalh = _pagewidth * img.Height / img.Width;
                    }
                    else
                    {
                        goalh = (int)(_pageheight * 0.85);
                        goalw = (int)((_pageheight * img.Width / img.Height) * 0.85);
                    }

                    var alttext = string.Empty;
                    // A non-empty Name is added to the picture properties as its wzDescription.
                    if (!string.IsNullOrEmpty(img.Name))
                    {
                        alttext = @"{\*\picprop\shplid1025 {\sp{\sn wzDescription}{\sv " + img.Name + @"}}}";
                    }

                    try
                    {
                        switch (img.ImageType)
                        {
                            // BMP data is wrapped in hex header fields built here. Lengths come
                            // from ImageData.Length halved, and sizes from the pixel size,
                            // converted by * 2540 / 96, so 96 gives 2540. Multi-byte fields are
                            // written little-endian by Dec2Hex with reversebyteorder.
                            case RTFImageType.BMP:
                                stringBuilder.Append(GenerateRtfImageHeader(alignment, alttext, EnumHelper.Description(RTFImageType.BMP), width, height, goalw, goalh));
                                stringBuilder.Append("010009000003");
                                stringBuilder.Append(Dec2Hex((img.ImageData.Length + 72) / 2, 4, true));
                                stringBuilder.Append("0000" + Dec2Hex((img.ImageData.Length + 28) / 2, 4, true) + "0000");
                                stringBuilder.Append("050000000b0200000000");
                                stringBuilder.Append("050000000c02" + Dec2Hex(img.Width * 2540 / 96, 2, true) + Dec2Hex(img.Height * 2540 / 96, 2, true));
                                var str = Dec2Hex((img.ImageData.Length + 28) / 2, 4, true);
                                // A CRLF splits one size field after its first two hex digits. The
                                // 56 passed to Dec2Hex then shifts its breaks, so its first CRLF
                                // comes after 24 hex digits.
                                stringBuilder.Append(str.Substring(0, 2) + "\r\n" + str.Substring(2, 6) + "430f2000cc000000" + Dec2Hex(img.Height, 2, true) + Dec2Hex(img.Width, 2, true)
                                    + "00000000" + Dec2Hex(img.Width * 2540 / 96, 2, true) + Dec2Hex(img.Height * 2540 / 96, 2, true) + "00000000");
                                stringBuilder.Append(Dec2Hex(img.ImageData, 56));
                                stringBuilder.Append("030000000000\r\n" + @"}}}\par" + "\r\n");
                                break;

                            // WMF, EMF and JPEG data are written unchanged as hex after the common
                            // picture header; the picture type word comes from
                            // EnumHelper.Description.
                            case RTFImageType.WMF:
                                AppendRtfImage(stringBuilder, img, alignment, alttext, EnumHelper.Description(RTFImageType.WMF), width, height, goalw, goalh);
                                break;

                            case RTFImageType.EMF:
                                AppendRtfImage(stringBuilder, img, alignment, alttext, EnumHelper.Description(RTFImageType.EMF), width, height, goalw, goalh);
                                break;

                            case RTFImageType.JPEG:
                                AppendRtfImage(stringBuilder, img, alignment, alttext, EnumHelper.Description(RTFImageType.JPEG), width, height, goalw, goalh);
                                break;
                        }
                    }
                    finally
                    {
                        img.Dispose();
                    }
                }
            }
            #endregion Type RTFImage
            return stringBuilder;
        }

        /// <summary>
        /// Doubled braces in the interpolated string produce literal ones, so the output opens
        /// three groups as {{\result{\pict, with the picture properties right after \pict.
        /// AppendRtfImage and the BMP branch close them with }}}.
        /// </summary>
        private string GenerateRtfImageHeader(string alignment, string picProperty, string imageType, int imageWTwips, int imageHTwips, int goalw, int goalh)
        {
            return $@"{alignment}{{{{\result{{\pict{picProperty}\{imageType}\picw{imageWTwips}\pich{imageHTwips}\picwgoal{goalw}\pichgoal{goalh} " + "\r\n";
        }

        /// <summary>
        /// Writes the header, then the data as hex lines starting at line position 0, then closes
        /// the three groups and the paragraph.
        /// </summary>
        private void AppendRtfImage(StringBuilder ret, RTFImage img, string alignment, string picProperty, string imageType, int imageWTwips, int imageHTwips, int goalw,
            int goalh)
        {
            ret.Append(GenerateRtfImageHeader(alignment, picProperty, imageType, imageWTwips, imageHTwips, goalw, goalh));
            ret.Append(Dec2Hex(img.ImageData, 0));
            ret.Append("\r\n" + @"}}}\par" + "\r\n");
        }

        /// <summary>
        /// Returns the word without a trailing space; callers follow it with "{", which still ends
        /// the control word. Justified gives \qj, while Distributed and any other value fall back
        /// to \ql.
        /// </summary>
        private string GetAlignmentControl(RTFAlignment alignment)
        {
            var retval = "\\";
            switch (alignment)
            {
                case RTFAlignment.Right:
                    retval += "qr";
                    break;

                case RTFAlignment.Center:
                    retval += "qc";
                    break;

                case RTFAlignment.Justified:
                    retval += "qj";
                    break;

                case RTFAlignment.Left:
                default:
                    retval += "ql";
                    break;
            }
            return retval;
        }
        #endregion INTERNAL ROUTINES
    }
}
