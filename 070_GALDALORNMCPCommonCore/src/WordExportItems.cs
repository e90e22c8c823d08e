/*
 * Plain data objects that describe the pieces of a Word export: text runs, table cells, table
 * columns, images and fonts. WordBase carries the shared formatting, and each subclass fills Text
 * and its own extras through chains of constructors. Numeric cell values are formatted using
 * WordExport.DecimalPrecision. An image is built from a stream whose leading bytes decide its type
 * and which bytes are kept, and its pixel size is then measured with System.Drawing.
 */
using System;
using System.IO;

namespace GALDALOR.NMCP.Common.Core
{
    public class WordBase
    {
        #region Protected methods & properties

        /// <summary>
        /// Initializes the text propeties
        /// </summary>
        public WordBase()
        {
            // Every subclass constructor runs this first, so each item starts at size 20, left
            // aligned and with empty text until the subclass overwrites them.
            Size = 20;
            Text = string.Empty;
            Alignment = WordAlignment.Left;
        }

        /// <summary>
        /// Determines if the text shall be rendered in bold
        /// </summary>
        public bool Bold { get; set; }
        /// <summary>
        /// Determines if the text shall be rendered in italics
        /// </summary>
        public bool Italics { get; set; }
        /// <summary>
        /// Determines if the text shall be rendered with an underline
        /// </summary>
        public bool Underline { get; set; }

        /// <summary>
        /// Determines the alignment of the text
        /// </summary>
        public WordAlignment Alignment { get; set; }

        /// <summary>
        /// Holds the text to be written
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The font size used for the text
        /// </summary>
        public int Size { get; set; }
        #endregion
    }
    public class WordTableCell : WordBase
    {
        public WordTableCell(object obj)
        {
            // Only double and float get numeric formatting, and other numbers go through ToString.
            // With precision 2, 1234.5 becomes "1,234.50" under a culture using comma grouping,
            // because the "N" format uses the current culture's separators.
            if (obj is double || obj is float)
            {
                var val = Convert.ToDouble(obj);
                Text = val.ToString("N" + WordExport.DecimalPrecision);
            }
            else
            {
                // obj must be non-null here, since ToString is called on it directly.
                Text = obj.ToString();
            }
        }
        public WordTableCell(object obj, double widthpercentage)
            : this(obj)
        {
            WidthPercentage = widthpercentage;
        }
        /// <summary>
        /// Each overload runs the shorter one first, so the text is formatted before the width and
        /// then the alignment are set, and this alignment replaces the Left default.
        /// </summary>
        public WordTableCell(object obj, double widthpercentage, WordAlignment alignment)
            : this(obj, widthpercentage)
        {
            Alignment = alignment;
        }
        public double WidthPercentage { get; private set; }
    }
    public class WordTableColumn : WordBase
    {
        /// <summary>
        /// Data alignment defaults to Center, independent of the header Alignment, which defaults
        /// to Left from WordBase.
        /// </summary>
        WordAlignment _dataalignment = WordAlignment.Center;
        public WordAlignment DataAlignment
        {
            get { return _dataalignment; }
            set { _dataalignment = value; }
        }

        /// <summary>
        /// The width of the header
        /// </summary>
        public int HeaderWidth { get; private set; }
        /// <summary>
        /// The header width in percentage of the table size.
        /// </summary>
        public double HeaderWidthPercentage { get; private set; }
        /// <summary>
        /// The width of the data
        /// </summary>
        public int DataWidth { get; private set; }
        /// <summary>
        /// The data width in percentage
        /// </summary>
        public double DataWidthPercentage { get; private set; }

        public WordTableColumn(string text)
        {
            Text = text;
        }
        public WordTableColumn(string text, WordAlignment alignment)
            : this(text)
        {
            Alignment = alignment;
        }
        /// <summary>
        /// An int width sets absolute header and data widths and leaves both percentages at zero;
        /// the double overload below does the reverse.
        /// </summary>
        public WordTableColumn(string text, WordAlignment alignment, int width)
            : this(text, alignment)
        {
            HeaderWidth = width;
            DataWidth = width;
        }
        public WordTableColumn(string text, WordAlignment alignment, double widthpercentage)
            : this(text, alignment)
        {
            HeaderWidthPercentage = widthpercentage;
            DataWidthPercentage = widthpercentage;
        }
        public WordTableColumn(string text, WordAlignment alignment, WordAlignment dataalignment)
            : this(text, alignment)
        {
            DataAlignment = dataalignment;
        }
        /// <summary>
        /// Unlike the single-width overloads, the header and data widths may differ here.
        /// </summary>
        public WordTableColumn(string text, WordAlignment alignment, WordAlignment dataalignment, int headerwidth, int datawidth)
            : this(text, alignment, dataalignment)
        {
            HeaderWidth = headerwidth;
            DataWidth = datawidth;
        }
        public WordTableColumn(string text, WordAlignment alignment, WordAlignment dataalignment, double headerwidthpercentage, double datawidthpercentage)
            : this(text, alignment, dataalignment)
        {
            HeaderWidthPercentage = headerwidthpercentage;
            DataWidthPercentage = datawidthpercentage;
        }
    }

    public class WordImage : WordBase
    {
        public WordImage(string name)
        {
            ImageType = WordImageType.Unknown;
            Name = name;
        }

        public string Name { get; private set; }
        public WordImageType ImageType { get; private set; }
        public byte[] ImageData { get; private set; }

        /// <summary>
        /// The stream must support seeking: the first 50 bytes are read for type detection, and the
        /// position is reset before each later read.
        /// </summary>
        public void FromStream(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            byte[] type = new byte[50];
            stream.Read(type, 0, 50);
            stream.Seek(0, SeekOrigin.Begin);
            // For this signature the first 14 bytes are skipped, so ImageData holds only what
            // follows; a 1000-byte stream yields 986 bytes.
            if ((type[0] == 66) && (type[1] == 77))
            {
                ImageType = WordImageType.BMP;
                ImageData = new byte[stream.Length - 14];
                stream.Seek(14, SeekOrigin.Begin);
                stream.Read(ImageData, 0, (int)stream.Length - 14);
            }
            else if (type[0] == 1)
            {
                // EMF is chosen only when the four bytes at offsets 40 to 43 match the checked
                // values, otherwise WMF; either way the whole stream is kept.
                ImageType = type[40]==0x20 && type[41]==0x45 && type[42] == 0x4D && type[43] == 0x46 ? WordImageType.EMF : WordImageType.WMF;
                ImageData = new byte[stream.Length];
                stream.Read(ImageData, 0, (int)stream.Length);
            }
            else if (Compare(type, 6, "jfif") || Compare(type, 6, "exif"))
            {
                ImageType = WordImageType.JPEG;
                ImageData = new byte[stream.Length];
                stream.Read(ImageData, 0, (int)stream.Length);
            }
            // Dimensions are measured whatever the detected type; if System.Drawing cannot load
            // the stream, the size falls back to 1024 by 768.
            try
            {
                stream.Seek(0, SeekOrigin.Begin);
                var image = System.Drawing.Image.FromStream(stream);
                Width = image.Width;
                Height = image.Height;
            }
            catch
            {
                Width = 1024;
                Height = 768;
            }
        }
        /// <summary>
        /// Case-insensitive ASCII comparison: lowercase letters on both sides are shifted up by 32,
        /// so bytes "JFIF" at offsets 6 to 9 match "jfif". Returns false when arr is null or fewer
        /// than data.Length bytes remain after offset.
        /// </summary>
        private bool Compare(byte[] arr, int offset, string data)
        {
            if (arr != null)
                if (arr.Length - offset >= data.Length)
                {
                    for (int i = 0; i < data.Length; ++i)
                    {
                        char c = (char)arr[offset + i];
                        char d = data[i];
                        if (c >= 'a' && c <= 'z')
                            c = (char)(c - (char)32);
                        if (d >= 'a' && d <= 'z')
                            d -= (char)32;
                        if (c != d)
                            return false;
                    }

                    return true;
                }
            return false;
        }
        /// <summary>
        /// Unlike the name-only constructor, this one leaves Name empty and parses the stream at
        /// once.
        /// </summary>
        public WordImage(Stream stream)
        {
            ImageType = WordImageType.Unknown;
            Name = "";
            FromStream(stream);
        }
        /// <summary>
        /// The width of the image
        /// </summary>
        public int Width { get; private set; }
        /// <summary>
        /// The height of the image
        /// </summary>
        public int Height { get; private set; }
    }

    public class WordText : WordBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="WordText"/> class
        /// </summary>
        /// <param name="text">Containing the text to be written</param>
        /// <param name="size">size of the text</param>
        public WordText(string text, int size)
        {
            Text = text;
            // A size of 0 keeps the default of 20 from WordBase.
            if (size != 0) Size = size;
        }

        public WordText(string text, bool bold, int size)
            : this(text,size)
        {
            Bold = bold;
        }
        #endregion
    }

    public class WordFont
    {
        public WordFont(string fontname)
        {
            FontName = fontname;
        }
        public string FontName { get; set; }
    }
}
