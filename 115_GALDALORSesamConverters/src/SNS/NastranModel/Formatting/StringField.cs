/*
 * Pads a text value with trailing spaces to a fixed-width card cell; the width is the numeric
 * value of the formatting option.
 */
using System.Text;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting
{
    public class StringField : CardField<string>
    {
        public StringField(string value): base(value)
        {
        }

        /// <summary>
        /// Formats cell return string of constant width
        /// </summary>
        public override string ToString(FormattingOptions format)
        {
            var sb = new StringBuilder();
            sb.Append(value);
            // A value already longer than the width makes the pad count negative, and the string
            // constructor then throws.
            sb.Append(new string(' ', (int)format - sb.Length));

            return sb.ToString();
        }

        public override bool Needs16
        {
            get
            {
                // True when the text will not fit in a small-format cell.
                return value.Length > SmallFormatLength;
            }
        }
    }
}
