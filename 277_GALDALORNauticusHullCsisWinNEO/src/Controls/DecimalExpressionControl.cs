/*
 * Wraps a TextBox holding a positive decimal that may also be written as a multiple of a constant
 * followed by its symbol. After SetConstant registers the constant and symbol, the Value getter
 * multiplies a symbol-suffixed factor by the constant. The setter writes the factor form when the
 * value is, within tolerance, a multiple of the constant at the given precision. Validating reads
 * through Value, so both forms are accepted, and it cancels with a salmon tint on failure.
 * Validated resets the colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.Controls
{
    public class DecimalExpressionControl : IDecimalExpressionControl
    {
        private readonly TextBox _control;

        private readonly double _tolerance;
        private readonly string _decimalFormat;
        private readonly bool _allowZero;
        private readonly int _precision;

        private bool _isConstantSet;
        private double _constant;
        private string _constantSymbol;
        private string _expressionFormat;

        public DecimalExpressionControl(TextBox textBox, int precision = 2, bool allowZero = false)
        {
            _control = textBox;
            _isConstantSet = false;
            _allowZero = allowZero;
            _precision = precision;

            // The tolerance is one unit of the last shown decimal: precision 2 gives 0.01.
            _tolerance = Math.Pow(10, -precision);
            _decimalFormat = "{0:F" + precision + "}";

            _control.Validating += IsPositiveValidating;
            _control.Validated += Validated;
        }

        /// <summary>
        /// Sets a constant value that accompanies the number being input.
        /// </summary>
        /// <param name="constant">A non 0 decimal value that can be multiplied by a factor
        /// to produce the value input in the control. Can also be a multiple of 2 constants make sure to set them up accordingly.
        /// </param>
        /// <param name="constantSymbol">A symbol to be used as placeholder in the control</param>
        public void SetConstant(double constant, string constantSymbol)
        {
            // Rejects zero and negative constants, since the setter divides by the constant.
            if (constant < double.Epsilon)
            {
                throw new ArgumentException("Constant value must be greater than 0.");
            }

            _isConstantSet = true;

            _constant = constant;
            _constantSymbol = constantSymbol;
            // The symbol is appended to the decimal format, so "{0:F2}" with symbol "B" renders a
            // factor of 0.5 as "0.50B".
            _expressionFormat = _decimalFormat + constantSymbol;
        }

        public double Value
        {
            get
            {
                var enteredText = _control.Text;

                // Text without the symbol, and any text before SetConstant, is parsed as a plain
                // number.
                if (_isConstantSet
                    && enteredText.EndsWith(_constantSymbol))
                {
                    // Strips the trailing symbol and parses the rest as the factor: with constant
                    // 20, "1.5B" gives 1.5 * 20 = 30.
                    var factor = double.Parse(enteredText.Substring(0, enteredText.Length - _constantSymbol.Length));
                    return factor * _constant;
                }
                else
                {
                    return double.Parse(enteredText);
                }
            }
            set
            {
                if (_isConstantSet)
                {
                    // With constant 20 and precision 2, value 30 gives factor 1.5, which checks
                    // back to 30 and is shown as "1.50B". Value 7.13 gives factor 0.36, which
                    // checks back to 7.2; that is off by 0.07, so it falls through to plain
                    // "7.13".
                    var factor = Math.Round(value/ _constant, _precision);
                    var checkValue = _constant * factor;

                    if (Math.Abs(value - checkValue) < _tolerance)
                    {
                        _control.Text = string.Format(_expressionFormat, factor);
                        return;
                    }
                }

                // Used when no constant is set or the value is not close to a shown multiple.
                _control.Text = string.Format(_decimalFormat, value);
            }
        }

        private void IsPositiveValidating(object? sender, CancelEventArgs e)
        {
            double value = 0;
            bool valid = true;

            if (!_control.Enabled)
            {
                return;
            }

            // Value throws when the number part does not parse; the catch turns that into a failed
            // validation.
            try
            {
                value = Value;
            }
            catch
            {
                valid = false;
            }
            // Zero passes only with allowZero; negative values always fail.
            if (valid &&
                (value > 0
                || (_allowZero && value == 0)))
            {
                return;
            }

            // Cancelling keeps focus in the box until the input is corrected.
            e.Cancel = true;
            _control.BackColor = Color.Salmon;
        }

        private void Validated(object? sender, EventArgs e)
        {
            _control.BackColor = SystemColors.Window;
        }
    }
}
