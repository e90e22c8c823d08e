/*
 * A text cell that holds either a number or non-numeric text. Each formatting pass re-tests the
 * value with DoubleValueOK and records the result in _isNumericValue. That flag then decides
 * whether an editor exists and whether bad typed input is rejected. It also switches on blue
 * underlined styling and a hand cursor for editable non-numeric text. GetTooTipText lays the
 * ';'-separated formatted text out in up to ten tooltip lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Summary description for DataGridViewTargetCell.
    /// </summary>
    public class DataGridViewTargetCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Static, so all target cells share one underline font instance.
        /// </summary>
        private static readonly Font UnderlineFont = new Font(SystemFonts.DefaultFont, FontStyle.Underline);
        /// <summary>
        /// Set on every GetFormattedValue call, so it describes the value last formatted.
        /// </summary>
        private bool _isNumericValue = true;

        public DataGridViewTargetCell() : base()
        {
        }

        public override Type EditType
        {
            get
            {
                // Returning null gives non-numeric cells no editing control.
                return _isNumericValue ? typeof(DataGridViewTextBoxEditingControl) : null;
            }
        }

        public override Type ValueType
        {
            get { return typeof(String); }
        }

        public override object ParseFormattedValue(
        object formattedValue, DataGridViewCellStyle cellStyle,
        TypeConverter formattedValueTypeConverter,
        TypeConverter valueTypeConverter)
        {
            // A numeric cell whose typed text fails the number test keeps its current Value, so
            // the bad input is dropped; non-numeric cells pass input through unchanged.
            if (_isNumericValue && !DoubleValueOK(formattedValue))
            {
                return Value;
            }
            return formattedValue;
        }

        protected override object GetFormattedValue(
                            object value, int rowIndex,
                            ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter,
                            TypeConverter formattedValueTypeConverter,
                            DataGridViewDataErrorContexts context)
        {
            // Read-only cells keep their style untouched in both branches.
            _isNumericValue = DoubleValueOK(value);
            if (!_isNumericValue && !ReadOnly)
            {
                cellStyle.ForeColor = Color.Blue;
                cellStyle.Font = UnderlineFont;
            }
            else if (!ReadOnly)
            {
                // Restore default appearance
                cellStyle.ForeColor = DataGridView?.DefaultCellStyle.ForeColor ?? cellStyle.ForeColor;
                cellStyle.Font = DataGridView?.DefaultCellStyle.Font ?? cellStyle.Font;
            }
            return value;
        }

        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            // The hand cursor appears only in data rows, for editable non-numeric cells, and only
            // while the pointer is left of the content's right edge.
            if (RowIndex >= 0 && !_isNumericValue && !ReadOnly)
            {
                // Get Cursor Hand only when it is on top of the TEXT
                if (e.X <= ContentBounds.Right)
                {
                    Cursor.Current = Cursors.Hand;
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Null or blank input is never numeric. Both '.' and ',' become the current culture's
        /// separator before TryParse, so "1,5" and "1.5" both pass in either culture.
        /// </summary>
        private bool DoubleValueOK(object value)
        {
            if (value == null) return false;
            string s = value.ToString();
            if (string.IsNullOrWhiteSpace(s)) return false;

            // Normalize decimal separators
            s = s.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                 .Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            return double.TryParse(s, out _);
        }

        public bool IsNumericValue => _isNumericValue;

        public string GetTooTipText()
        {
            // Empty entries from repeated or trailing ';' are dropped.
            string[] tooltipLines = (FormattedValue?.ToString() ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            var lines = new List<string>();

            for (int i = 0; i < tooltipLines.Length; i++)
            {
                int column = i % 10;
                string formatted = tooltipLines[i].Replace(":", " : ");

                if (column >= lines.Count)
                    lines.Add(formatted);
                else
                    lines[column] += "\t" + formatted;
            }

            return string.Join("\n", lines);
        }
    }
}
