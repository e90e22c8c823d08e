// Stand-in for the Assetta ColumnStyles DataGrid column library (not served by any registry):
// the column classes and members the BRIX toolbox calls, built on the framework's own DataGrid columns.
using System.Drawing;
using System.Windows.Forms;

namespace Assetta.ColumnStyles
{
	/// <summary>A text column whose text is laid out with alignment, wrapping and trimming.</summary>
	public class LabelColumn : DataGridTextBoxColumn
	{
		private Color _foreColor = Color.Black;
		private ContentAlignment _textAlign = ContentAlignment.TopLeft;
		private bool _wordWrap;
		private StringTrimming _trimming = StringTrimming.None;

		public Color ForeColor { get { return _foreColor; } set { _foreColor = value; Invalidate(); } }
		public ContentAlignment TextAlign { get { return _textAlign; } set { _textAlign = value; Invalidate(); } }
		public bool WordWrap { get { return _wordWrap; } set { _wordWrap = value; Invalidate(); } }
		public StringTrimming StringTrimming { get { return _trimming; } set { _trimming = value; Invalidate(); } }
		/// <summary>With UsingDataForText off every row shows the fixed Text.</summary>
		public bool UsingDataForText { get { return _usingDataForText; } set { _usingDataForText = value; Invalidate(); } }
		public string Text { get { return _text; } set { _text = value ?? string.Empty; Invalidate(); } }
		/// <summary>With UsingTableStyleColors off the cells are filled with BackColor.</summary>
		public bool UsingTableStyleColors { get; set; } = true;
		public Color BackColor { get; set; } = SystemColors.Window;
		public Color ActiveBackColor { get; set; } = SystemColors.Window;
		public Color ActiveForeColor { get; set; } = SystemColors.WindowText;
		public ContextMenu ContextMenu { get; set; }
		public bool DisabledWhenReadOnly { get; set; }
		public bool RespectReadOnly { get; set; }
		public bool SmoothScrolling { get; set; }

		private bool _usingDataForText = true;
		private string _text = string.Empty;

		protected override object GetColumnValueAtRow(CurrencyManager source, int rowNum)
		{
			return _usingDataForText ? base.GetColumnValueAtRow(source, rowNum) : _text;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			if (UsingTableStyleColors) g.FillRectangle(backBrush, bounds);
			else using (Brush b = new SolidBrush(BackColor)) g.FillRectangle(b, bounds);
			object value = GetColumnValueAtRow(source, rowNum);
			string text = value == null ? string.Empty : value.ToString();
			using (StringFormat format = new StringFormat())
			using (Brush brush = new SolidBrush(TextColor))
			{
				format.Trimming = _trimming;
				if (!_wordWrap) format.FormatFlags |= StringFormatFlags.NoWrap;
				format.Alignment = Horizontal(_textAlign);
				g.DrawString(text, DataGridTableStyle.DataGrid.Font, brush, bounds, format);
			}
		}

		/// <summary>The colour the text is drawn in.</summary>
		protected virtual Color TextColor { get { return _foreColor; } }

		private static StringAlignment Horizontal(ContentAlignment align)
		{
			switch (align)
			{
				case ContentAlignment.TopCenter: case ContentAlignment.MiddleCenter: case ContentAlignment.BottomCenter: return StringAlignment.Center;
				case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight: return StringAlignment.Far;
				default: return StringAlignment.Near;
			}
		}
	}

	/// <summary>A label column drawn as a link: with UsingDataForText off it shows the fixed Text on every row.</summary>
	public class LinkLabelColumn : LabelColumn
	{
		private Color _linkColor = Color.Blue;
		private Color _activeLinkColor = Color.Red;
		public Color LinkColor { get { return _linkColor; } set { _linkColor = value; Invalidate(); } }
		public Color ActiveLinkColor { get { return _activeLinkColor; } set { _activeLinkColor = value; } }
		protected override Color TextColor { get { return _linkColor; } }
	}

	/// <summary>A text box column with a choice of one or many lines and a border.</summary>
	public class TextBoxColumn : DataGridTextBoxColumn
	{
		private bool _showBorder;

		public bool Multiline
		{
			get { return TextBox.Multiline; }
			set { TextBox.Multiline = value; }
		}

		public bool ShowBorder
		{
			get { return _showBorder; }
			set { _showBorder = value; TextBox.BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
		}
	}

	/// <summary>A check box column that can show texts for true and false instead of the box.</summary>
	public class BooleanColumn : DataGridBoolColumn
	{
		private string _trueText = string.Empty;
		private string _falseText = string.Empty;
		private bool _usingTextForDisplay;

		public string TrueText { get { return _trueText; } set { _trueText = value ?? string.Empty; } }
		public string FalseText { get { return _falseText; } set { _falseText = value ?? string.Empty; } }
		public bool UsingTextForDisplay { get { return _usingTextForDisplay; } set { _usingTextForDisplay = value; } }
		/// <summary>TriState lets the cell hold DBNull besides true and false.</summary>
		public bool TriState { get { return AllowNull; } set { AllowNull = value; } }
		public bool UsingTableStyleColors { get; set; } = true;
		public bool UsingImageForDisplay { get; set; }
		public ContentAlignment TextAlign { get; set; }
		public StringTrimming StringTrimming { get; set; }
		public PictureBoxSizeMode SizeMode { get; set; }
		public Color ForeColor { get; set; } = SystemColors.WindowText;
		public Color BackColor { get; set; } = SystemColors.Window;
		public Color ActiveBackColor { get; set; } = SystemColors.Window;
		public Color ActiveForeColor { get; set; } = SystemColors.WindowText;
		public ContextMenu ContextMenu { get; set; }
		public bool DisabledWhenReadOnly { get; set; }
		public bool SmoothScrolling { get; set; }
		public ULDataType DataType { get; set; }
		public string CustomDataType { get; set; } = string.Empty;

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			if (!_usingTextForDisplay)
			{
				base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
				return;
			}
			g.FillRectangle(backBrush, bounds);
			object value = GetColumnValueAtRow(source, rowNum);
			g.DrawString(true.Equals(value) ? _trueText : _falseText, DataGridTableStyle.DataGrid.Font, foreBrush, bounds);
		}
	}

	/// <summary>A column edited in a drop-down list bound to DataSource, showing DisplayMember.</summary>
	public class ComboBoxColumn : DataGridTextBoxColumn
	{
		// The editing combo box; the grid reaches it by this field name.
		private ComboBox local0 = new ComboBox();

		public ComboBoxColumn()
		{
			local0.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public object DataSource { get { return local0.DataSource; } set { local0.DataSource = value; } }
		public string DisplayMember { get { return local0.DisplayMember; } set { local0.DisplayMember = value; } }
	}

	public class DateTimePickerColumn : DataGridTextBoxColumn { }

	public class DomainUpDownColumn : DataGridTextBoxColumn { }

	public class FormattedTextBoxColumn : DataGridTextBoxColumn { }

	public class NumericUpDownColumn : DataGridTextBoxColumn { }

	/// <summary>A text column whose editing box masks what is typed.</summary>
	public class PasswordColumn : DataGridTextBoxColumn
	{
		public PasswordColumn()
		{
			TextBox.PasswordChar = '*';
		}
	}
}

namespace Assetta.ColumnStyles
{
	/// <summary>A read-only column that draws an image from ImageList: the cell value is the image index
	/// when UsingDataForImageIndex is on, else every row shows ImageIndex.</summary>
	public class ImageColumn : DataGridColumnStyle
	{
		public ImageList ImageList { get; set; }
		public int ImageIndex { get; set; } = -1;
		public bool UsingDataForImageIndex { get; set; } = true;
		public PictureBoxSizeMode SizeMode { get; set; }
		public Color BackColor { get; set; } = SystemColors.Window;
		public Color ActiveBackColor { get; set; } = SystemColors.Window;
		public bool FillCellWithBackColor { get; set; }
		public bool UsingTableStyleColors { get; set; } = true;
		public bool AlwaysVisible { get; set; }
		public ContextMenu ContextMenu { get; set; }
		public bool RespectReadOnly { get; set; }
		public bool ShowCellMargins { get; set; }
		public bool SmoothScrolling { get; set; }
		public bool VisibleInParentRow { get; set; }

		/// <summary>The index of the image shown in a row, -1 for none.</summary>
		public int GetImageIndex(CurrencyManager source, int rowNum)
		{
			if (!UsingDataForImageIndex) return ImageIndex;
			object value = GetColumnValueAtRow(source, rowNum);
			return value == null || value is System.DBNull ? -1 : System.Convert.ToInt32(value);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) { Paint(g, bounds, source, rowNum, false); }

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, new SolidBrush(BackColor), Brushes.Black, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			if (UsingTableStyleColors || FillCellWithBackColor) g.FillRectangle(backBrush, bounds);
			else using (Brush b = new SolidBrush(BackColor)) g.FillRectangle(b, bounds);
			int index = GetImageIndex(source, rowNum);
			if (ImageList == null || index < 0 || index >= ImageList.Images.Count) return;
			Image image = ImageList.Images[index];
			if (SizeMode == PictureBoxSizeMode.StretchImage) g.DrawImage(image, bounds);
			else g.DrawImage(image, bounds.X, bounds.Y, image.Width, image.Height);
		}

		protected override int GetPreferredHeight(Graphics g, object value) { return ImageList == null ? 16 : ImageList.ImageSize.Height; }
		protected override int GetMinimumHeight() { return GetPreferredHeight(null, null); }
		protected override Size GetPreferredSize(Graphics g, object value) { return ImageList == null ? new Size(16, 16) : ImageList.ImageSize; }
		protected override void Abort(int rowNum) { }
		protected override bool Commit(CurrencyManager dataSource, int rowNum) { return true; }
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible) { }
	}
}

namespace Assetta.ColumnStyles
{
	/// <summary>The kind of data a column holds.</summary>
	public enum ULDataType
	{
		Standard,
		Boolean
	}
}
