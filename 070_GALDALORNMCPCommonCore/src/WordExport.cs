/*
 * Turns plain-text fragments with simple markup into RTF and wraps pre-built RTF bodies into one
 * document with a header table, a footer table and page settings. Callers set fonts and header or
 * footer texts, and optionally a logo, through the public members. Open then calls Save, which
 * calls AppendContent. AppendContent first runs GetStartText, which emits the font table and paper
 * settings and also sets _pagewidth, the width later used for every header and footer cell
 * boundary. It then appends the stripped content bodies and builds the header and footer rows.
 * ParseText escapes and converts the text of each cell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Provide export to word/rtf format 
    /// </summary>
    public class WordExport
    {
        #region Trace

        /// <summary>
        /// Trace switch and prefix for this class; nothing else in this class reads them.
        /// </summary>
        private static readonly TraceSwitch TraceSwitch =
                    new TraceSwitch("GALDALOR.NMCP.Common.Core", "WordExport");
        private const string TracePrefix = "GALDALOR.NMCP.Common.Core.WordExport";

        #endregion

        /// <summary>
        /// These names serve two purposes: Save puts them in the emitted font table, and
        /// AppendContent uses them to find where each content document's font table ends.
        /// </summary>
        private const string CourierNew = "Courier New";
        private const string PalatinoLinotype = "Palatino Linotype";
        /// <summary>
        /// Default margin between the left side of the paper and the text area
        /// </summary>
        private const int Leftmargin = 1440;
        /// <summary>
        /// Default margin between the right side of the paper and the text area
        /// </summary>
        private const int Rightmargin = 1440;
        /// <summary>
        /// Default offset at the top of the paper from the top of the header 
        /// </summary>
        private const int Topmargin = 1700;
        /// <summary>
        /// Default offset at the bottom of the paper from the last bottom row of the footer
        /// </summary>
        private const int Bottommargin = 1440;

        /// <summary>
        /// Default font to use in the document
        /// </summary>
        public WordFont MainFont { get; set; }

        /// <summary>
        /// Alt Default font to use in the document
        /// </summary>
        WordFont MainFontGreek { get; set; }

        /// <summary>
        /// Will use headers or not - should probably be an option in the future
        /// </summary>
        private bool UseHeader { get; set; }

        /// <summary>
        /// Will use footers or not - should probably be an option in the future
        /// </summary>
        private bool UseFooter { get; set; }

        /// <summary>
        /// Size of the text in the header section
        /// </summary>
        private int HeaderTextSize { get; set; }

        /// <summary>
        /// Size of the text in the footer section
        /// </summary>        
        private int FooterTextSize { get; set; }

        /// <summary>
        /// Define unit for the exported document
        /// </summary>
        private WordUnit Unit { get; set; }

        /// <summary>
        /// Decimal precision when handling numbers
        /// </summary>
        public static int DecimalPrecision { get; set; }
        /// <summary>
        /// Defines the orientation of the paper. 
        /// As of now there is no support to have different pages in multiple orientations.
        /// </summary>
        public WordOrientationType Orientation { private get; set; }
        /// <summary>
        /// Type of standard paper to use as base for header/footer adjustments
        /// </summary>
        private WordPaperType PaperType { get; set; }
        /// <summary>
        /// Defines viewkind
        /// </summary>
        private WordViewkindType Viewkind { get; set; }

        /// <summary>
        /// Usable text width in twips. GetStartText overwrites it before any header or footer row
        /// is built, so this initial value only lasts until the first export.
        /// </summary>
        private int _pagewidth = 12500;
        /// <summary>
        /// Registry that GetFontIndex searches, so a font's \f number is its position in this list.
        /// The font table Save writes comes from a separate list, so the two must keep the same
        /// order for the numbers to match.
        /// </summary>
        private readonly List<WordFont> _fonts = new List<WordFont>();
        /// <summary>
        /// Header cells filled row by row; which indices are emitted and with what alignment
        /// depends on HeaderType. The logo layout reads the even indices 0, 2 and 4 on the left and
        /// the odd indices 1, 3 and 5 on the right.
        /// </summary>
        private readonly WordTableCell[] _header = new WordTableCell[9];
        /// <summary>
        /// Footer cells left, centre, right; only as many are emitted as FooterType selects.
        /// </summary>
        private readonly WordTableCell[] _footer = new WordTableCell[3];
        /// <summary>
        /// Image shown in the middle header cell; AppendContent reads it only for the
        /// LogoThreeFields header type.
        /// </summary>
        private WordImage _logo;
        public WordExport()
        {
            // Greek entities fall back to font index 1 while this is null.
            MainFontGreek = null;
            Viewkind = WordViewkindType.PageLayout;
            HeaderFont = null;
            FooterFont = null;
            // All nine header cells start empty, so header types that emit fewer cells still find
            // text in every slot.
            for (int i = 0; i < 9; i++)
            {
                _header[i] = new WordTableCell("");
            }
            // The first two footer cells start empty and the third holds the page-number marker,
            // which ParseText turns into \chpgn.
            for (int i = 0; i < 2; i++)
            {
                _footer[i] = new WordTableCell("");
            }
            _footer[2] = new WordTableCell("<pagenumber>");
            UseHeader = true;
            UseFooter = true;
            HeaderTextSize = 18;
            FooterTextSize = 18;
            Unit = WordUnit.cm;
            PaperType = WordPaperType.A4;
            HeaderType = WordHeaderType.NineFields;
            FooterType = WordFooterType.ThreeFields;
            // Must run after the cells are created, because it writes alignment into the existing
            // cell objects.
            ResetHeaderFooterAlignment();
            // Registers Courier New as font index 0, which is also the index GetFontIndex returns
            // for unknown or null fonts.
            AddFont(CourierNew);
            MainFont = new WordFont(CourierNew);
        }

        static WordExport()
        {
            // Set once per type; the static property is shared by all instances.
            DecimalPrecision = 2;
        }

        private void ResetHeaderFooterAlignment()
        {
            // Sets the default for the nine-field header: indices 0 to 2 left, 3 to 5 right and 6
            // to 8 centred. SetHeader with nine texts replaces this with left, centre, right in
            // each row.
            for (int i = 0; i < 3; i++)
            {
                _header[i + 0].Alignment = WordAlignment.Left;
                _header[i + 6].Alignment = WordAlignment.Center;
                _header[i + 3].Alignment = WordAlignment.Right;
            }
            _footer[0].Alignment = WordAlignment.Left;
            _footer[1].Alignment = WordAlignment.Center;
            _footer[2].Alignment = WordAlignment.Right;
        }

        /// <summary>
        /// Add font to the export document
        /// </summary>
        /// <param name="fontname">Name of the font</param>
        public WordFont AddFont(string fontname)
        {
            // Adds the name only if no registered font shares it. The result is therefore the new
            // font, or null when the name was already present.
            WordFont fontfound = null;
            if (!_fonts.Any(cmp => cmp.FontName == fontname))
            {
                _fonts.Add(fontfound = new WordFont(fontname));
            }
            return fontfound;
        }

        /// <summary>
        /// Add a font list to the export document
        /// </summary>
        /// <param name="fontname">array of names of fonts</param>
        public static List<WordFont> AddFont(string[] fontname)
        {
            // Builds a fresh list in the given order and leaves _fonts untouched. Save passes this
            // list to AppendContent as the emitted font table.
            return fontname.Select(fnt => new WordFont(fnt)).ToList();
        }

        /// <summary>
        /// Finds the index of the specified font.
        /// </summary>
        /// <param name="fnt">Font which will be found</param>
        /// <returns>Index of the font</returns>
        private int GetFontIndex(WordFont fnt)
        {
            // Matches by FontName rather than by reference. A null or unregistered font yields 0.
            // Example: with only Courier New registered, any other font maps to \f0.
            if (fnt != null)
            {
                int i = 0;
                foreach (var font in _fonts)
                {
                    if (font.FontName == fnt.FontName)
                        return i;
                    i++;
                }
            }
            return 0;
        }

        /// <summary>
        /// Defines what is really the header
        /// </summary>
        public WordHeaderType HeaderType { get; set; }
        /// <summary>
        /// Defines how to setup the footer - either one of the enums are defined (one, two or three fields)
        /// </summary>
        private WordFooterType FooterType { get; set; }
        /// <summary>
        /// Specific header font - overrides the Default font
        /// </summary>
        private WordFont HeaderFont { get; set; }
        /// <summary>
        /// Footer font - overrides the default font
        /// </summary>
        private WordFont FooterFont { get; set; }
        /// <summary>
        /// Setup header based on the array defined (max 9 strings is allowed)
        /// </summary>
        /// <param name="headers">Array of headers</param>
        public void SetHeader(params string[] headers)
        {
            // Only counts 1, 2, 3, 4, 6 and 9 are accepted; 0, 5, 7, 8 and anything above 9 throw
            // before any text is changed.
            int nHeaderCount = headers.Length;
            switch (nHeaderCount)
            {
                case 1:
                    HeaderType = WordHeaderType.OneField;
                    _header[0].Alignment = WordAlignment.Center;
                    break;
                case 2:
                    HeaderType = WordHeaderType.TwoFields;
                    _header[0].Alignment = WordAlignment.Left;
                    _header[1].Alignment = WordAlignment.Right;
                    break;
                case 3:
                    HeaderType = WordHeaderType.ThreeFields;
                    _header[0].Alignment = WordAlignment.Left;
                    _header[1].Alignment = WordAlignment.Center;
                    _header[2].Alignment = WordAlignment.Right;
                    break;
                case 4:
                    HeaderType = WordHeaderType.FourFields;
                    // Four fields become two rows of two cells, so even indices go left and odd
                    // indices go right.
                    for (int i = 0; i < 2; i++)
                    {
                        _header[i * 2].Alignment = WordAlignment.Left;
                        _header[i * 2 + 1].Alignment = WordAlignment.Right;
                    }
                    break;
                case 6:
                    HeaderType = WordHeaderType.SixFields;
                    for (int i = 0; i < 3; i++)
                    {
                        _header[i * 2].Alignment = WordAlignment.Left;
                        _header[i * 2 + 1].Alignment = WordAlignment.Right;
                    }
                    break;
                case 9:
                    HeaderType = WordHeaderType.NineFields;
                    // Row j covers indices 3j to 3j+2. Example: j = 1 sets 3 left, 4 centre, 5
                    // right.
                    for (int i = 0; i < 3; i++)
                    {
                        _header[i * 3].Alignment = WordAlignment.Left;
                        _header[i * 3 + 1].Alignment = WordAlignment.Center;
                        _header[i * 3 + 2].Alignment = WordAlignment.Right;
                    }
                    break;
                default:
                    throw (new Exception("Maximum 9 fields can be defined in the header"));
            }
            // Only the first headers.Length cells are overwritten. Cells beyond that keep their
            // earlier text and are not emitted unless a later call widens the header type.
            for (int i = 0; i < headers.Length && i < _header.Length; i++)
            {
                _header[i].Text = headers[i];
            }
        }

        /// <summary>
        /// Define the footer based on the content of the array (maximum of 3 fields is allowed)
        /// </summary>
        /// <param name="footers">Array of footers you want to display (max 3 strings)</param>
        public void SetFooter(params string[] footers)
        {
            // Counts other than 1, 2 and 3 leave type and alignment unchanged. The loop below
            // still copies at most three texts, and an empty call changes nothing.
            int nFooterCount = footers.Length;
            switch (nFooterCount)
            {
                case 1:
                    FooterType = WordFooterType.OneField;
                    _footer[0].Alignment = WordAlignment.Center;
                    break;
                case 2:
                    FooterType = WordFooterType.TwoFields;
                    _footer[0].Alignment = WordAlignment.Left;
                    _footer[1].Alignment = WordAlignment.Right;
                    break;
                case 3:
                    FooterType = WordFooterType.ThreeFields;
                    _footer[0].Alignment = WordAlignment.Left;
                    _footer[1].Alignment = WordAlignment.Center;
                    _footer[2].Alignment = WordAlignment.Right;
                    break;
            }
            for (int i = 0; i < footers.Length && i < _footer.Length; i++)
            {
                _footer[i].Text = footers[i];
            }
        }

        private static string Dec2Hex(char val)
        {
            string upper = new string("0123456789abcdef"[(val >> 4) & 0xF], 1);
            string lower = new string("0123456789abcdef"[val & 0xF], 1);
            string tmp;
            int code = val;
            if (code > 0xFF && (tmp = code.ToString("x4")).Length == 4)
                return (@"\uc2\u" + code + @"\'" + tmp.Substring(0, 2) + @"\'" + tmp.Substring(2, 2));

            return (@"\'" + upper + lower);
        }

        /// <summary>
        /// Writes each byte as two lowercase hex digits and inserts CR LF whenever the running
        /// output length plus startpos reaches a multiple of 80, then ends with CR LF. Example: 40
        /// bytes with startpos 0 need (40 + 78/39) * 2 = 84 chars, which is 80 digits, one inner CR
        /// LF and the closing CR LF.
        /// </summary>
        private static string Dec2Hex(byte[] data, int startpos)
        {
            //der skal være mindst 39 bytes per række, og hver byte skal optage 2 byte,
            //men der skal også indsættes crlf hvert 39 byte, og når stillingen = 0 mod 80
            char[] scanbytes = new char[(data.Length + (data.Length + startpos / 2 + 38) / 39) * 2];
            int p = 0;
            foreach (byte value in data)
            {
                scanbytes[p++] = "0123456789abcdef"[(value >> 4) & 0xF];
                scanbytes[p++] = "0123456789abcdef"[value & 0xF];
                if ((p + startpos) % 80 == 0)
                {
                    scanbytes[p++] = (char)13;
                    scanbytes[p++] = (char)10;
                }
            }
            scanbytes[p++] = (char)13;
            scanbytes[p] = (char)10;
            return new string(scanbytes);

        }

        /// <summary>
        /// Parse text to valid entities understandable to MS Word in part or by the RTF-format
        /// </summary>
        /// <param name="obj">Text data pr field to parse</param>
        /// <returns>Parsed text line which conforms to RTF</returns>
        private string ParseText(WordBase obj)
        {
            // The backslash must be doubled first; otherwise the backslashes added by the later
            // replacements would be doubled too. Line feeds are dropped and each carriage return
            // becomes \par with a switch to font 2, so a CR LF pair yields one paragraph break.
            var text = obj.Text.Replace(@"\", @"\\").Replace("\t", @"\tab ").Replace(@"{", @"\{").Replace(@"}", @"\}")
            .Replace("\n", "")
            .Replace("\r", @"\par \hich\af2\dbch\af31505\loch\f2 " + Environment.NewLine)
            .Replace("<pagenumber>", @"\chpgn ")
            .Replace("<pagebreak>", @"\page ");

            // Runs after escaping, so the inserted escape text is plain ASCII and is passed over
            // as the index moves on through the lengthened string.
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] >= 128)
                    text = text.Substring(0, i) + Dec2Hex(text[i]) + text.Substring(i + 1, text.Length - i - 1);
            }
            int strpos;
            // Each tag pass pairs the first opening tag with the first closing tag of its kind. If
            // the closing tag comes first, or is absent, the pass stops and the remaining tags
            // stay as literal text. Example: "H<sub>2</sub>O" becomes "H{\sub 2}O".
            while ((strpos = text.IndexOf("<sub>", StringComparison.Ordinal)) >= 0)
            {
                int close = text.IndexOf("</sub>", StringComparison.Ordinal);
                if (close > strpos)
                {
                    string subscript = @"{\sub " + text.Substring(strpos + 5, close - strpos - 5) + "}";
                    text = text.Substring(0, strpos) + subscript + text.Substring(close + 6, text.Length - close - 6);
                }
                else
                    break;
            }
            while ((strpos = text.IndexOf("<super>", StringComparison.Ordinal)) >= 0)
            {
                int close2 = text.IndexOf("</super>", StringComparison.Ordinal);
                if (close2 > strpos)
                {
                    string subscript = @"{\super " + text.Substring(strpos + 7, close2 - strpos - 7) + "}";
                    text = text.Substring(0, strpos) + subscript + text.Substring(close2 + 8, text.Length - close2 - 8);
                }
                else
                    break;
            }
            //Process Bold
            while ((strpos = text.IndexOf("<b>", StringComparison.Ordinal)) >= 0)
            {
                int close = text.IndexOf("</b>", StringComparison.Ordinal);
                if (close > strpos)
                {
                    string subscript = @"{\b " + text.Substring(strpos + 3, close - strpos - 3) + "}";
                    text = text.Substring(0, strpos) + subscript + text.Substring(close + 4, text.Length - close - 4);
                }
                else
                    break;
            }
            //Process Italic
            while ((strpos = text.IndexOf("<i>", StringComparison.Ordinal)) >= 0)
            {
                int close = text.IndexOf("</i>", StringComparison.Ordinal);
                if (close > strpos)
                {
                    string subscript = @"{\i " + text.Substring(strpos + 3, close - strpos - 3) + "}";
                    text = text.Substring(0, strpos) + subscript + text.Substring(close + 4, text.Length - close - 4);
                }
                else
                    break;
            }
            //Process Underline
            while ((strpos = text.IndexOf("<u>", StringComparison.Ordinal)) >= 0)
            {
                int close = text.IndexOf("</u>", StringComparison.Ordinal);
                if (close > strpos)
                {
                    string subscript = @"{\ul " + text.Substring(strpos + 3, close - strpos - 3) + "}";
                    text = text.Substring(0, strpos) + subscript + text.Substring(close + 4, text.Length - close - 4);
                }
                else
                    break;
            }
            // The three tables are parallel, so index i in latinNames maps to the letter at the
            // same index in windows1252 (lower case) or capLatinNames (upper case). The last two
            // names map to the same letters in both.
            var latinNames = new[]
            {
                "alpha",  "beta",   "gamma", "delta", "epsilon",  "zeta", "eta",     "theta",
                "iota",   "kappa",  "lambda","mu",    "nu",       "xi",   "omicron", "pi",
                "rho",    "sigma",  "tau",   "upsilon","phi",     "chi", "psi"     ,"omega",
                "thetasym","phisym"
            };
            var windows1252 = new[]
            {
                "a",  "b",  "g",  "d",  "e",  "z",  "h",  "q",
                "i",  "k",  "l",  "m",  "n",  "x",  "o",  "p",
                "r",  "s",  "t",  "u",  "f",  "c",  "y",  "w",
                "J",  "j",  
            };
            var capLatinNames = new[]
            {
                "A",  "B",  "G",  "D",  "E",  "Z",  "H",  "Q",
                "I",  "K",  "L",  "M",  "N",  "X",  "O",  "P",
                "R",  "S",  "T",  "U",  "F",  "C",  "Y",  "W",
                "J",  "j",
            };
            // The replacement letter is wrapped as the Greek font switch, then the letter, then a
            // switch back to the main font. Example: with MainFontGreek null and MainFont at index
            // 0, "&beta;" becomes "\f1 b\f0 ".
            string grkStart = @"\f" + GetFontIndex(MainFont) + @" ";
            string grkEnd = @"\f" + (MainFontGreek != null ? GetFontIndex(MainFontGreek) : 1) + @" ";
            // An entity is only taken when a ';' follows and no other '&' comes before it. Unknown
            // names are left as written, and the search resumes just after the current '&'.
            strpos = -1; while ((strpos = text.IndexOf("&", strpos + 1, StringComparison.Ordinal)) >= 0)
            {
                int nextChar = text.IndexOf("&", strpos + 1, StringComparison.Ordinal);
                int endpos = text.IndexOf(";", strpos + 1, StringComparison.Ordinal);
                if (endpos > strpos)
                {
                    if ((nextChar > endpos) || (nextChar < 0))
                    {
                        string str = text.Substring(strpos + 1, endpos - strpos - 1);
                        string str1 = str.ToLower();
                        for (int i = 0; i < latinNames.Length; i++)
                        {
                            if (latinNames[i] == str1)
                            {
                                string input = text.Substring(0, strpos);
                                string input1 = text.Substring(endpos + 1, text.Length - endpos - 1);
                                // The case of the first letter decides the output case, so
                                // "&Alpha;" yields "A" and "&alpha;" yields "a". The name itself
                                // is compared case-insensitively.
                                if (str[0] >= 'a' && str[0] <= 'z')
                                    text = input + grkEnd + windows1252[i] + grkStart + input1;
                                else
                                    text = input + grkEnd + capLatinNames[i] + grkStart + input1;
                                break;
                            }
                        }
                    }
                }
            }
            // Whole-field styles wrap the text in one group. The replace joins the control words,
            // so Bold with Italics gives "{\b\i " followed by the text and "}".
            if ((obj.Bold) || (obj.Underline) || (obj.Italics))
            {
                string txt = "{";
                if (obj.Bold)
                    txt += @"\b ";
                if (obj.Underline)
                    txt += @"\ul ";
                if (obj.Italics)
                    txt += @"\i ";
                txt = txt.Replace(@" \", @"\");
                text = txt + text + "}";
            }
            // Table cells and columns always get an explicit paragraph alignment, even for Left.
            // The type check is exact, so subclasses of these types get no prefix when
            // left-aligned.
            if ((obj.Alignment != WordAlignment.Left) || (obj.GetType() == typeof(WordTableCell)) ||
                 (obj.GetType() == typeof(WordTableColumn)))
            {
                text = (obj.Alignment == WordAlignment.Center ? @"\qc " :
                        (obj.Alignment == WordAlignment.Right ? @"\qr " :
                            (obj.Alignment == WordAlignment.Justified ? @"\qj " :
                                (obj.Alignment == WordAlignment.Distributed ? @"\qd " : @"\ql ")))) + text;
            }
            return text;
        }

        /// <summary>
        /// Save written content to file also defined in the call (content should already be in word-format/rtf)
        /// </summary>
        /// <param name="file">File - full pathname of the file</param>
        /// <param name="content">Contents to store in the document</param>
        /// <returns>succes or failure in storing the document</returns>
        bool Save(string file, List<string> content)
        {
            try
            {
                // An existing file is made writable and removed first, so an earlier read-only
                // export does not block the rewrite.
                if (File.Exists(file))
                {
                    FileVisitor.MakeFileWritable(file);
                    File.Delete(file);
                }

                using (var writer = new StreamWriter(file))
                {
                    // The emitted font table is Courier New as \f0 and Palatino Linotype as \f1,
                    // which is the index the Greek fallback in ParseText uses.
                    writer.Write(AppendContent(content, AddFont(new[] { CourierNew, PalatinoLinotype })));
                    writer.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure from deleting, writing or building the text is logged here and
                // reported as false instead of being thrown.
                var logger = new Logger.Logger();
                logger.Error(typeof(WordExport), "Unable to save document in word-format", ex);
            }
            return false;
        }

        public bool Open(List<string> content, string fileName)
        {
            if (Save(fileName, content))
            {
                // The file is started only after a successful save; Process.Start is given the
                // document path, not an executable.
                Process.Start(fileName);
                return true;
            }
            return false;
        }

        public void AddLogo(Stream stream)
        {
            // Sets the header type as well, so a later SetHeader call replaces the logo layout.
            // Call SetHeader with six texts first and then AddLogo.
            _logo = new WordImage(stream);
            HeaderType = WordHeaderType.LogoThreeFields;
        }

        private string GetStartText(List<WordFont> fonts)
        {
            // Paper sizes are in twips, as \paperw and \paperh expect; landscape swaps width and
            // height. Example: A4 portrait gives _pagewidth = 11905 - 1440 - 1440 = 9025.
            int paperwidth = Orientation == WordOrientationType.Portrait ?
                (PaperType == WordPaperType.A4 ? 11905 : 12240) :
                (PaperType == WordPaperType.A4 ? 16904 : 15840);
            int paperheight = Orientation == WordOrientationType.Portrait ?
                (PaperType == WordPaperType.A4 ? 16904 : 15840) :
                (PaperType == WordPaperType.A4 ? 11905 : 12240);
            _pagewidth = paperwidth - Leftmargin - Rightmargin;
            var txt = new StringBuilder();
            txt.Append(@"{\rtf1\ansi{\fonttbl");
            // With an empty list a fixed three-font table is written; otherwise fonts are numbered
            // \f0, \f1 and so on, in list order.
            if (fonts.Count == 0)
                txt.Append(@"{\f0\fswiss\fprq2\fcharset0 Arial;}{\f1\fswiss\fprq2\fcharset0 Symbol;}{\f2\fswiss\fprq2\fcharset0 Courier New;}");
            else
            {
                int fnto = 0;
                foreach (var fontname in fonts)
                {
                    txt.Append(@"{\f" + (fnto++) + @"\fswiss\fprq2\fcharset0 " + fontname.FontName + ";}");
                }
            }
            // \fs is in half-points, so 20 sets 10 pt body text. The opening { of \rtf1 stays open
            // until the final brace in AppendContent.
            txt.Append(@"}" + Environment.NewLine +
                @"\viewkind4\uc1\pard\lang1044\f" + GetFontIndex(MainFont) + @"\fs20" + @"\margl" + Leftmargin +
                @"\margr" + Rightmargin + @"\margt" + Topmargin + @"\margb" + Bottommargin);
            int d;
            txt.Append(@"\par" + Environment.NewLine);
            txt.Append(@"\paperw" + paperwidth + @"\paperh" + paperheight);
            if (Orientation == WordOrientationType.Landscape)
                txt.Append(@"\lndscpsxn");
            // The view kind is written as the numeric value of the enum.
            txt.Append(@"\viewkind" + ((d = (int)Viewkind)) + Environment.NewLine);
            return txt.ToString();
        }

        public string AppendContent(List<string> content, List<WordFont> fonts)
        {
            var txt = new StringBuilder();
            // Must come first: besides the prolog, it sets _pagewidth for the cell boundaries
            // built below.
            txt.Append(GetStartText(fonts));
            foreach (string document in content)
            {
                // Each content string is a complete RTF document. Everything up to the end of its
                // font table, found by the last font name followed by "}}", is cut off together
                // with its final closing brace, so only the body goes into the outer document.
                string fontstart = @"Palatino Linotype;}}";
                int fontendpos = document.IndexOf(fontstart, StringComparison.Ordinal);
                if (fontendpos == -1)
                {
                    fontstart = @"Courier New;}}";
                    fontendpos = document.IndexOf(fontstart, StringComparison.Ordinal);
                }
                string reduceddoc = document.Substring(fontendpos + fontstart.Length);
                reduceddoc = reduceddoc.Remove(reduceddoc.LastIndexOf("}", StringComparison.Ordinal));
                txt.Append(reduceddoc);
            }
            if (UseHeader)
            {
                int hdrfnt = GetFontIndex(HeaderFont);
                txt.Append(@"{\*\header" + @"\intbl" + @"\f" + hdrfnt + @"\fs" + HeaderTextSize + Environment.NewLine);
                // Cell right edges in twips, using integer division. Example: with _pagewidth
                // 9025, three fields end at 3008, 6016 and 9025.
                string oneField = @"\trowd" + @"\cellx" + _pagewidth;
                string twoFields = @"\trowd" + @"\cellx" + _pagewidth / 2 + @"\cellx" + _pagewidth;
                string threeFields = @"\trowd" + @"\cellx" + _pagewidth / 3 + @"\cellx" + _pagewidth * 2 / 3 + @"\cellx" + _pagewidth;
                switch (HeaderType)
                {
                    case WordHeaderType.OneField:
                        txt.Append(oneField);
                        txt.Append(" " + ParseText(_header[0]) + @"\cell");
                        txt.Append(@"\row" + Environment.NewLine);
                        break;
                    case WordHeaderType.TwoFields:
                        txt.Append(twoFields);
                        for (int i = 0; i < 2; i++)
                            txt.Append(" " + ParseText(_header[i]) + @"\cell");
                        txt.Append(@"\row" + Environment.NewLine);
                        break;
                    case WordHeaderType.ThreeFields:
                        txt.Append(threeFields);
                        for (int i = 0; i < 3; i++)
                            txt.Append(" " + ParseText(_header[i]) + @"\cell");
                        txt.Append(@"\row" + Environment.NewLine);
                        break;
                    case WordHeaderType.FourFields:
                        // Four and six fields are stacked two-cell rows, each row repeating the
                        // same cell definition.
                        for (int j = 0; j < 2; j++)
                        {
                            txt.Append(twoFields);
                            for (int i = 0; i < 2; i++)
                                txt.Append(" " + ParseText(_header[j * 2 + i]) + @"\cell");
                            txt.Append(@"\row" + Environment.NewLine);
                        }
                        break;
                    case WordHeaderType.SixFields:
                        for (int j = 0; j < 3; j++)
                        {
                            txt.Append(twoFields);
                            for (int i = 0; i < 2; i++)
                                txt.Append(" " + ParseText(_header[j * 2 + i]) + @"\cell");
                            txt.Append(@"\row" + Environment.NewLine);
                        }
                        break;
                    case WordHeaderType.NineFields:
                        for (int j = 0; j < 3; j++)
                        {
                            txt.Append(threeFields);
                            for (int i = 0; i < 3; i++)
                                txt.Append(" " + ParseText(_header[j * 3 + i]) + @"\cell");
                            txt.Append(@"\row" + Environment.NewLine);
                        }
                        break;
                    // Needs AddLogo to have set _logo. The left and right texts are joined with
                    // Environment.NewLine, and ParseText turns each CR LF into a paragraph break,
                    // giving three lines per side. Both sides use the size of _header[0].
                    case WordHeaderType.LogoThreeFields:
                        {
                            txt.Append(threeFields);
                            var leftheader = string.Empty;
                            for (int i = 0; i < 3; i++)
                            {
                                leftheader += _header[i * 2].Text;
                                leftheader += Environment.NewLine;
                            }
                            var left = new WordText(leftheader, _header[0].Size);
                            txt.Append(" " + ParseText(left) + @"\cell");
                            int imgWidth = _logo.Width, imgHeight = _logo.Height;
                            // The image goes in as a centred \pict group with its width and height
                            // and its bytes as hex text.
                            txt.Append(@"\qc{\pict\jpegblip\picw" + imgWidth + @"\pich" + imgHeight + @" " + Environment.NewLine);
                            txt.Append(Dec2Hex(_logo.ImageData, 0));
                            txt.Append(@Environment.NewLine + "}" + @"\cell");
                            var rightHeader = string.Empty;
                            for (int i = 0; i < 3; i++)
                            {
                                rightHeader += _header[i * 2 + 1].Text;
                                rightHeader += Environment.NewLine;
                            }
                            var right = new WordText(rightHeader, _header[0].Size) { Alignment = WordAlignment.Right };
                            txt.Append(" " + ParseText(right) + @"\cell");
                            txt.Append(@"\row" + Environment.NewLine);
                            break;
                        }
                }
                // Closes the \header group opened with the row definitions.
                txt.Append("}");
                txt.Append(Environment.NewLine);
            }
            if (UseFooter)
            {
                int footerfont = GetFontIndex(FooterFont);
                // The footer is built like the header, as a one-row table inside a \footer group
                // with its own font and size.
                txt.Append(@"{\*\footer" + @"\intbl" + @"\f" + footerfont + @"\fs" + FooterTextSize + Environment.NewLine);
                string oneField = @"\trowd" + @"\cellx" + _pagewidth;
                string twoFields = @"\trowd" + @"\cellx" + _pagewidth / 2 + @"\cellx" + _pagewidth;
                string threeFields = @"\trowd" + @"\cellx" + _pagewidth / 3 + @"\cellx" + _pagewidth * 2 / 3 + @"\cellx" + _pagewidth;
                switch (FooterType)
                {
                    case WordFooterType.OneField:
                        txt.Append(oneField);
                        txt.Append(" " + ParseText(_footer[0]) + @"\cell");
                        txt.Append(@"\row" + Environment.NewLine);
                        break;
                    case WordFooterType.TwoFields:
                        txt.Append(twoFields);
                        for (int i = 0; i < 2; i++)
                            txt.Append(" " + ParseText(_footer[i]) + @"\cell");
                        txt.Append(@"\row" + Environment.NewLine);
                        break;
                    case WordFooterType.ThreeFields:
                        txt.Append(threeFields);
                        for (int i = 0; i < 3; i++)
                            txt.Append(" " + ParseText(_footer[i]) + @"\cell");
                        txt.Append(@"\row" + Environment.NewLine);
                        break;
                }
                txt.Append("}");
                txt.Append(Environment.NewLine);
            }
            // Closes the \rtf1 group opened in GetStartText.
            txt.Append("}");
            txt.Append(Environment.NewLine);
            return txt.ToString();
        }

        public static string GetRTFData(FlowDocument doc)
        {
            // Serialises the whole WPF FlowDocument to RTF in memory. The bytes are read back with
            // the system default encoding, which Encoding.Default gives.
            TextRange range = new TextRange(doc.ContentStart, doc.ContentEnd);
            MemoryStream ms = new MemoryStream();
            range.Save(ms, DataFormats.Rtf);
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }
    }
}
