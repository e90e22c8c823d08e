namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using GALDALOR.Brix.Units;

    /// <summary>
    /// Unit helper.
    /// </summary>
    public static class UnitHelper
    {
        /// <summary>
        /// Tries to parse the input value as a quantity.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="quantityType">Quantity type.</param>
        /// <param name="calculationContext">Calculation context.</param>
        /// <returns>Parsed quantity, or null if parsing fails.</returns>
        public static Quantity TryParse(object value, Type quantityType, CalculationContext calculationContext)
        {
            if (quantityType == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => quantityType));
            }

            if (value == null)
            {
                return null;
            }

            try
            {
                double minvalue;
                // The text is first parsed as a plain number, in the current culture, so text that
                // already carries a unit fails here and the method returns null.
                if (double.TryParse(value.ToString(), out minvalue))
                {
                    var unitName = string.Empty;

                    if (calculationContext != null)
                    {
                        // Without a context the unit name is empty, so the bare number is handed
                        // to Quantity.Parse.
                        unitName = calculationContext.GetUnitName(quantityType);
                    }

                    // The number is printed in the current culture and the unit is appended with
                    // no space, for example 2.5 with "kPa" becomes "2.5kPa" (or "2,5kPa" under a
                    // comma-decimal culture).
                    return UnitHelper.Parse(string.Format("{0}{1}", minvalue, unitName), quantityType);
                }
            }
            catch (Exception)
            {
                // An exception can happen when parsing a unit quantity.
            }

            return null;
        }

        /// <summary>
        /// Parses the text as a quantity, first with the current culture, then with the invariant culture.
        /// </summary>
        /// <param name="text">Input value.</param>
        /// <param name="type">Quantity type.</param>
        /// <returns>Parsed quantity.</returns>
        private static Quantity Parse(string text, Type type)
        {
            try
            {
                // The invariant culture is tried only if the current culture throws; should that
                // also fail, the outer catch in TryParse turns the failure into null.
                return Quantity.Parse(text, type, System.Globalization.CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return Quantity.Parse(text, type, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Try to parse number.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="calculationContext">Calculation context.</param>
        /// <returns>Parsed value.</returns>
        public static object TryParseNumber(object value, Type targetType, CalculationContext calculationContext)
        {
            if (targetType == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => targetType));
            }

            if (targetType.IsQuantity())
            {
                return UnitHelper.TryParse(value, targetType, calculationContext);
            }

            try
            {
                if (targetType.IsDouble())
                {
                    // A null input becomes zero for doubles and integers, whereas for quantities
                    // it becomes null.
                    if (value == null)
                    {
                        return 0D;
                    }

                    try
                    {
                        // Parsing with the current culture first means that under a comma-decimal
                        // culture "1,5" is read as 1.5; the invariant retry is only for text the
                        // current culture rejects.
                        return double.Parse(value.ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    }
                    catch (Exception)
                    {
                        return double.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else if (targetType.IsInteger())
                {
                    if (value == null)
                    {
                        return 0;
                    }

                    try
                    {
                        return int.Parse(value.ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    }
                    catch (Exception)
                    {
                        return int.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception)
            {
                // Parsing failed.
            }

            // Null is returned both when parsing fails and when the target type is not double, int
            // or a quantity.
            return null;
        }

        /// <summary>
        /// Checks whether two quantities are equal within the tolerance.
        /// </summary>
        /// <typeparam name="T">Quantity type.</typeparam>
        /// <param name="left">Left value.</param>
        /// <param name="right">Right value.</param>
        /// <param name="tolerance">Tolerance.</param>
        /// <returns>True if both are null or their amounts differ less than the tolerance, false otherwise.</returns>
        public static bool IsClose<T>(T left, T right, double tolerance = 1e-6) where T : Quantity
        {
            if (left == null && right == null)
            {
                return true;
            }

            // The test is strict, so a difference exactly equal to the tolerance is not close. The
            // amounts are compared as they are, without converting units, and one null with one
            // non-null is never close.
            if (left != null
                && right != null
                && Math.Abs(left.Amount - right.Amount) < tolerance)
            {
                return true;
            }

            return false;
        }
    }
}
