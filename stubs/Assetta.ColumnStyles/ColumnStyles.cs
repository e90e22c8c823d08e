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

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			g.FillRectangle(backBrush, bounds);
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
		private bool _usingDataForText = true;
		private string _text = string.Empty;

		public Color LinkColor { get { return _linkColor; } set { _linkColor = value; Invalidate(); } }
		public Color ActiveLinkColor { get { return _activeLinkColor; } set { _activeLinkColor = value; } }
		public bool UsingDataForText { get { return _usingDataForText; } set { _usingDataForText = value; Invalidate(); } }
		public string Text { get { return _text; } set { _text = value ?? string.Empty; Invalidate(); } }

		protected override Color TextColor { get { return _linkColor; } }

		protected override object GetColumnValueAtRow(CurrencyManager source, int rowNum)
		{
			return _usingDataForText ? base.GetColumnValueAtRow(source, rowNum) : _text;
		}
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
