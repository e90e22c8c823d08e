/*
 * Field types that render one card value at a fixed width and report whether it needs the
 * 16-character layout. CardField<T> holds the value and maps Needs16 to a FormattingOptions value,
 * which the formatter checks across a card to pick the layout. Each ToString(format) then pads to
 * (int)format characters. Non-negative numbers get a leading space for the sign column,
 * DoubleField switches to a compact exponent form when its fixed-point text is too long, and
 * IntField writes zero as a blank field.
 */
using System.Text;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting
{
    /// <summary>
    /// Base for typed fields: FormattingOption depends on Needs16 alone, and GetValue returns the
    /// held value as an object.
    /// </summary>
    public abstract class CardField<T> : ICardField
    {
        public const string NeutralFormat = ".0##########E0";
        public const int SmallFormatLength = 8;

        protected T value;

        protected CardField(T value)
        {
            this.value = value;
        }

        public abstract bool Needs16 { get; }

        public abstract string ToString(FormattingOptions format);

        public T Value { get { return value; } }

        public FormattingOptions FormattingOption
        {
            get
            {
                if (!Needs16)
                {
                    return FormattingOptions.F8;
                }
                return FormattingOptions.F16;
            }
        }
        public object GetValue()
        {
            return value;
        }
    }


    public class DoubleField : CardField<double>
    {
        private const string PositiveFormat = "0.0#########E+0";
        private const string NegativeFormat = "0.0#########E+0";
        private const string Format = "#.############";
        private const string ENotationFormat = "0.0#########E+0";


        /// <summary>
        /// Needs16 is computed on first request and then cached, because it builds the same strings
        /// as ToString. value is set only by the constructor here.
        /// </summary>
        private bool? needs16;

        public DoubleField(double value)
            : base(value)
        {
        }

        public override bool Needs16
        {
            get
            {
                if (!needs16.HasValue)
                    needs16 = Is16Needed();

                return needs16.Value;
            }
        }

        /// <summary>
        /// Builds the fixed-point text first. If that would exceed 8 characters once the sign
        /// column is counted, the value is rendered again as mantissa plus exponent with the 'E'
        /// removed. For example, 123456.789 gives "123456.789" (10 characters), which becomes
        /// "1.23456789E+5" and then "1.23456789+5". 1e8 gives "100000000." and becomes "1.0+8",
        /// printed as " 1.0+8" plus padding.
        /// </summary>
        public override string ToString(FormattingOptions format)
        {
            var output = new StringBuilder();
            TransformOutputString(output);

            // A length of exactly 8 counts as too long only for non-negative values, because those
            // get a leading space below and would reach 9.
            if (output.Length > SmallFormatLength || (output.Length == SmallFormatLength && value >= 0))
            {
                var result = CreateResultString();

                var indexOfE = result.LastIndexOf('E');
                
                output.Clear();
                output.Append(result);

                if (indexOfE >= 0)
                    output.Remove(indexOfE, 1);
            }

            if (value >= 0)
                output.Insert(0, ' ');

            // Padding is (int)format minus the length. Text longer than the width makes the count
            // negative and the string constructor throws, so the layout has to come from Needs16
            // or be wide enough.
            output.Append(new string(' ', (int) format - output.Length));
            return output.ToString();
        }
        
        /// <summary>
        /// Repeats ToString's length logic without padding. Only the exponent path can ask for 16,
        /// and only when the text without 'E', plus one for a positive value's space, exceeds 8.
        /// For 1234567.0 the fixed text "1234567." is 8 characters and positive, and "1.234567+6"
        /// plus the space is 11, so the result is true. For 1e8, " 1.0+8" is 6 characters, so the
        /// result is false.
        /// </summary>
        private bool Is16Needed()
        {
            var output = new StringBuilder();
            TransformOutputString(output);

            if (output.Length > SmallFormatLength || (output.Length == SmallFormatLength && value >= 0))
            {
                var result = CreateResultString();

                var indexOfE = result.LastIndexOf('E');

                output.Clear();
                output.Append(result);

                if (indexOfE >= 0)
                    output.Remove(indexOfE, 1);

                var modifiedOutputLength = output.Length;
                if (value > 0)
                    modifiedOutputLength++;
                
                if (modifiedOutputLength > SmallFormatLength)
                {
                    return true;
                }
            }
            return false;
        }

        private string CreateResultString()
        {
            return value.ToString(value > 0 ? PositiveFormat : NegativeFormat,
                System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Produces fixed-point text with up to 12 decimals in the invariant culture, so the
        /// decimal mark is always '.'. Empty output becomes "0" before the zero check runs, so that
        /// check catches it too. A missing dot is added afterwards, so 12 becomes "12." and 0
        /// becomes "0.".
        /// </summary>
        private void TransformOutputString(StringBuilder output)
        {
            var result = this.value.ToString(Format, System.Globalization.CultureInfo.InvariantCulture);
            result = ZeroIfEmpty(result);
            result = UseENotationIfRoundedToZero(result);

            output.Append(result);
            AddDotIfNotPresent(output);

            // A minus sign followed by a zero loses the zero, so "-0.5" would become "-.5" and
            // save one character.
            if (output.Length > 2 && output[1] == '0' && output[0] == '-')
            {
                output.Remove(1, 1);
            }
        }

        /// <summary>
        /// A nonzero value too small for 12 decimals, such as 1e-13, shows as "0" in fixed form and
        /// is rendered again as "1.0E-13". A true zero stays "0".
        /// </summary>
        private string UseENotationIfRoundedToZero(string result)
        {
            if (result == "0" && value != 0)
            {
                result = value.ToString(ENotationFormat, System.Globalization.CultureInfo.InvariantCulture);
            }

            return result;
        }

        private static string ZeroIfEmpty(string result)
        {
            if (result.Length < 1)
                result = "0";

            return result;
        }

        private static void AddDotIfNotPresent(StringBuilder output)
        {
            if (output.ToString().IndexOf('.') < 0)
                output.Append('.');
        }
    }

    /// <summary>
    /// Blank field of the full width. It never asks for 16, and GetValue gives null.
    /// </summary>
    public class EmptyField : ICardField
    {
        public bool Needs16
        {
            get { return false; }
        }

        public FormattingOptions FormattingOption
        {
            get
            {
                if (Needs16)
                    return FormattingOptions.F16;

                return FormattingOptions.F8;
            }
        }

        public string ToString(FormattingOptions format)
        {
            var result = new StringBuilder();
            result.Append(new string(' ', (int) format));
            return result.ToString();
        }

        public object GetValue()
        {
            return null;
        }
    }

    public class IntField : CardField<int>
    {
        public IntField(int value)
            : base(value)
        {
        }

        /// <summary>
        /// True when the value, with a leading space if it is not negative, exceeds 8 characters.
        /// 10000000 (" 10000000", 9 characters) and -10000000 need 16, while 9999999 and -9999999
        /// fit. Zero counts as " 0" here even though ToString writes it blank.
        /// </summary>
        public override bool Needs16
        {
            get
            {
                var result = new StringBuilder();

                if (value >= 0)
                    result.Append(" ");

                result.Append(value);

                if (result.Length > SmallFormatLength)
                {
                    return true;
                }
                return false;
            }
        }

        public override string ToString(FormattingOptions format)
        {
            var result = new StringBuilder();

            if (this.value >= 0)
                result.Append(" ");

            // Zero is written as an empty field: only the sign-column space, then padding.
            if (this.value != 0)
                result.Append(this.value);

            result.Append(new string(' ', (int) format - result.Length));

            return result.ToString();
        }
    }

    public class StringField : CardField<string>
    {
        public StringField(string value)
            : base(value)
        {
        }

        /// <summary>
        /// Strings have no sign column, so up to 8 characters fit the small layout. value must not
        /// be null, since Length is read directly.
        /// </summary>
        public override bool Needs16
        {
            get { return this.value.Length > SmallFormatLength; }
        }

        public override string ToString(FormattingOptions format)
        {
            var result = new StringBuilder();
            result.Append(value);
            result.Append(new string(' ', (int) format - result.Length));
            return result.ToString();
        }
    }
}
