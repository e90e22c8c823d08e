/*
 * Maps a number to a color through a list of key and color stops. For every style but Percent, the
 * constructor fills the stops with keys from 0 to 1 in ascending order, and AddColor appends more.
 * MapColor either sends the value through ColorMapper and then GetColor, which blends the two
 * stops around it, or, for Percent, to GetColorPercentValue, which picks one stop. Reverse mirrors
 * the colors, and both lookups apply Gamma to what they return.
 */
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Obrezo.Commons.PresentationCore.Utils
{
    /// <summary>
    /// Class for description color map and mapping of legends.
    /// Also generates colors from input grade.
    /// </summary>
    public class ColorTable
    {
        public const int MinNumberOfLegendEntries = 5;

        private bool _isReversed;
        /// <summary>
        /// Kept in insertion order and never sorted; GetColor takes the first and last keys as its
        /// range and scans upward, so it needs keys added in ascending order.
        /// </summary>
        private List<KeyValuePair<double, Color>> _colors = new List<KeyValuePair<double, Color>>();
        private bool IsPercent { get; set; }

        /// <summary>
        /// Percent returns early with no stops and CanReverse left false, so stops must be added
        /// before mapping. A style not named here falls to the last branch, whose stops are the
        /// Rainbow_Blue2Red colors in reverse order.
        /// </summary>
        public ColorTable(ColorTableStyle style)
        {
            if (style == ColorTableStyle.Percent)
            {
                IsPercent = true;
                return;
            }

            IsPercent = false;
            // Translate style to colors
            if (style == ColorTableStyle.YesNo)
            {
                AddColor(0, System.Windows.Media.Colors.Red);
                AddColor(1.0, System.Windows.Media.Colors.Green);
                CanReverse = false;
            }
            else if (style == ColorTableStyle.RootNoRoot)
            {
                AddColor(0, System.Windows.Media.Colors.SlateBlue);
                AddColor(1.0, System.Windows.Media.Colors.Firebrick);
                CanReverse = false;
            }
            else if (style == ColorTableStyle.Steeltype)
            {
                AddColor(0, Color.FromArgb(255, 64, 64, 255));
                AddColor(0.5, Color.FromArgb(255, 0, 255, 255));
                AddColor(1.0, Color.FromArgb(255, 0, 255, 0));
                CanReverse = true;
            }
            else if (style == ColorTableStyle.V20)
            {
                AddColor(0.0, Color.FromArgb(255, 35, 93, 121));
                AddColor(0.25, Color.FromArgb(255, 191, 125, 48));
                AddColor(0.5, Color.FromArgb(255, 34, 136, 79));
                AddColor(0.75, Color.FromArgb(255, 191, 89, 48));
                AddColor(1.0, Color.FromArgb(254, 44, 64, 129));
                CanReverse = true;
            }
            else if (style == ColorTableStyle.Pressure)
            {
                AddColor(0.0, Color.FromArgb(255, 64, 64, 255));
                AddColor(0.25, Color.FromArgb(255, 0, 255, 255));
                AddColor(0.5, Color.FromArgb(255, 0, 255, 0));
                AddColor(0.75, Color.FromArgb(255, 255, 255, 0));
                AddColor(1.0, Color.FromArgb(255, 255, 64, 64));
                CanReverse = true;
            }
            else if (style == ColorTableStyle.Watertight)
            {
                AddColor(0.0, Color.FromArgb(255, 0, 39, 168));
                AddColor(1.0, Color.FromArgb(255, 139, 241, 244));
                CanReverse = false;
            }
            else if (style == ColorTableStyle.Rainbow_Blue2Red)
            {
                AddColor(0.0, Color.FromArgb(255, 64, 64, 255));
                AddColor(0.25, Color.FromArgb(255, 0, 255, 255));
                AddColor(0.5, Color.FromArgb(255, 0, 255, 0));
                AddColor(0.75, Color.FromArgb(255, 255, 255, 0));
                AddColor(1.0, Color.FromArgb(255, 255, 64, 64));
                CanReverse = true;
            }
            else if (style == ColorTableStyle.StartRedEndGreen || style == ColorTableStyle.StartRedEndGreenStepThrough || style == ColorTableStyle.StartRedAndHighValuesGreenStepHigh)
            {
                AddColor(0.0, System.Windows.Media.Colors.Red);
                AddColor(0.5, System.Windows.Media.Colors.Yellow);
                AddColor(1.0, System.Windows.Media.Colors.Green);
                CanReverse = false;
            }
            else
            {
                AddColor(0.0, Color.FromArgb(255, 255, 64, 64));
                AddColor(0.25, Color.FromArgb(255, 255, 255, 0));
                AddColor(0.5, Color.FromArgb(255, 0, 255, 0));
                AddColor(0.75, Color.FromArgb(255, 0, 255, 255));
                AddColor(1.0, Color.FromArgb(255, 64, 64, 255));
                CanReverse = true;
            }
        }

        public static Color NoResultColor => Colors.LightGray;

        /// <summary>
        /// Color map can be reversed?
        /// </summary>
        public bool CanReverse { get; set; }

        public readonly ColorMapper ColorMapper = new ColorMapper();

        /// <summary>
        /// Applied through GammaCorrection to each color the two lookups return, but not to
        /// NoResultColor.
        /// </summary>
        public double Gamma = 1.0;

        public void AddColor(double value, Color color)
        {
            _colors.Add(new KeyValuePair<double, Color>(value, color));
        }

        /// <summary>
        /// Reverse color map
        /// </summary>
        public void Reverse(bool setReversed)
        {
            // Only a change of state flips the colors, so calling Reverse(true) twice reverses
            // once, and a later Reverse(false) restores the original order.
            if (setReversed == _isReversed)
            {
                return;
            }

            var reverseColors = new List<KeyValuePair<double, Color>>();
            // Keys stay in place while colors mirror: for YesNo, key 0 becomes Green and key 1
            // Red.
            for (var i = 0; i < _colors.Count; i++)
            {
                reverseColors.Add(new KeyValuePair<double, Color>(_colors[i].Key,
                    _colors[_colors.Count - 1 - i].Value));
            }

            _colors = reverseColors;
            _isReversed = setReversed;
        }

        /// <summary>
        /// Returns color for a given value in the colortable
        /// </summary>
        public Color GetColor(double value)
        {
            // Values outside the first and last keys get NoResultColor; with no stops, First()
            // throws.
            if ((value < _colors.First().Key) ||
                (value > _colors.Last().Key))
            {
                return NoResultColor;
            }

            // The fallback is used only when the value equals the last key; with the lower index
            // taken as one below, a single stop gives index -1.
            var colorLastTouchOnUpper = _colors.Count - 1;

            // With the Pressure stops and 0.6 the first key above is 0.75, so the blend runs from
            // 0.5 to 0.75 and deltaValue is (0.6 - 0.5) / 0.25 = 0.4.
            for (var i = 0; i < _colors.Count; i++)
            {
                if (_colors[i].Key > value)
                {
                    colorLastTouchOnUpper = i;
                    break;
                }
            }

            var lowerColor = _colors[colorLastTouchOnUpper - 1].Value;
            var upperColor = _colors[colorLastTouchOnUpper].Value;

            var lowerValue = _colors[colorLastTouchOnUpper - 1].Key;
            var upperValue = _colors[colorLastTouchOnUpper].Key;
            var deltaValue = (value - lowerValue) / (upperValue - lowerValue);

            return ColorExtensions.Interpolate(lowerColor, upperColor, (float)deltaValue).GammaCorrection(Gamma);
        }

        /// <summary>
        /// Rejects the largest and smallest double, both infinities and NaN, since every comparison
        /// with NaN is false.
        /// </summary>
        public static bool IsValid(double value)
        {
            return value < double.MaxValue && value > double.MinValue;
        }

        public Color GetColorPercentValue(double value)
        {
            if (!IsValid(value))
            {
                return NoResultColor;
            }

            // Picks the first stop, in insertion order, whose key is at or below the value, with
            // no blending. With stops added as 100, 50, 0, a value of 60 gets the 50 stop, and -5
            // matches none and falls back to the last stop. With no stops the index is -1 and the
            // lookup throws.
            var colorLastTouchOnLower = _colors.Count - 1;

            for (var i = 0; i < _colors.Count; i++)
            {
                if (value >= _colors[i].Key)
                {
                    colorLastTouchOnLower = i;
                    break;
                }
            }

            return _colors[colorLastTouchOnLower].Value.GammaCorrection(Gamma);
        }

        public Color MapColor(double value)
        {
            if (!IsPercent)
            {
                // The mapped value is what meets the stop keys, so with the constructor's stops a
                // mapped result outside 0 to 1 shows NoResultColor.
                return GetColor(ColorMapper.GetColorValue(value));
            }

            return GetColorPercentValue(value);
        }
    }
}
