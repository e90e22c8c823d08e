/*
 * Checks that a Quantity, double or int lies inside an inclusive Min to Max range, and builds an
 * error message giving the value, its unit and the bounds. IsValid saves the value it checks in
 * Value, and FormatErrorMessage reads it, so the message must be built after IsValid. When the
 * value is null, FormatErrorMessage returns an empty string. UnitType selects the message layout
 * and how the bounds are converted. The Unit string names the display unit, which is looked up
 * through UnitLookupCache.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace GALDALOR.NMCP.Common.MVVM
{
    using Brix = GALDALOR.Brix.Units;

    public class QuantityRangeValueAttribute : ValidationAttribute
    {
        /// <summary>
        /// Stored as plain doubles. For quantity types they hold the Amount of the parsed bound,
        /// not a converted number.
        /// </summary>
        public double Max { get; set; }
        public double Min { get; set; }
        public string Symbol { get; set; }
        /// <summary>
        /// The last value given to IsValid, kept so the message can show it.
        /// </summary>
        public object Value { get; set; }
        public string Unit { get; set; }
        public Type UnitType { get; set; }
        /// <summary>
        /// A numeric format string such as "F2" for the bounds and value. When it is null, the
        /// default double formatting is used.
        /// </summary>
        public string Decimal { get; set; }

        public QuantityRangeValueAttribute(double min, double max, string symbol)
        {
            Min = min;
            Max = max;
            Symbol = symbol;
            // With UnitType set to double, IsValid does no type-match check and compares
            // quantities by their raw Amount.
            UnitType = typeof(double);
        }

        public QuantityRangeValueAttribute(double min, double max) : this(min, max, null)
        {
        }

        public QuantityRangeValueAttribute(Type type, string min, string max) : this(type, min, max, null)
        {
        }

        /// <summary>
        /// UnitType decides how the bound strings are parsed. A type that is not a quantity, double
        /// or int leaves Min and Max at 0.
        /// </summary>
        public QuantityRangeValueAttribute(Type type, string min, string max, string unit) 
        {
            UnitType = type;
            if (ReflectionHelper.IsQuantity(type))
            {
                Brix.Quantity minq = Brix.Quantity.Parse(min, type);
                Brix.Quantity maxq = Brix.Quantity.Parse(max, type);
                Max = maxq.Amount;
                Min = minq.Amount;
                Unit = unit;
            }
            else if (ReflectionHelper.IsDouble(type))
            {
                // Invariant culture, so "0.5" parses the same whatever the machine locale.
                Max = double.Parse(max, CultureInfo.InvariantCulture);
                Min = double.Parse(min, CultureInfo.InvariantCulture);
            }
            else if (ReflectionHelper.IsInteger(type))
            {
                Max = int.Parse(max);
                Min = int.Parse(min);
            }
        }

        public QuantityRangeValueAttribute(Type type, string min, string max, string unit, string symbol) : this(type, min, max, unit)
        {
            Symbol = symbol;
        }

        public QuantityRangeValueAttribute(double min, double max, string symbol, string deci) : this(min, max, symbol)
        {
            Decimal = deci;
        }

        public QuantityRangeValueAttribute(Type type, string min, string max, string unit, string symbol, string deci) : this(type, min, max, unit, symbol)
        {
            Decimal = deci;
        }

        public override string FormatErrorMessage(string name)
        {
            // Symbol, if set, replaces the member name at the start of the message.
            string displayName = string.IsNullOrWhiteSpace(Symbol) ? name : Symbol;
            string min = Min.ToString(Decimal);
            string max = Max.ToString(Decimal);
            object value = Value;
            
            // The value text follows Decimal only for a double value under a double UnitType, so
            // 3.14159 with "F2" prints as 3.14.
            if (!string.IsNullOrEmpty(Decimal) && (Value is double) && UnitType == typeof(double))
            {
                value = ((double)Value).ToString(Decimal);
            }
            
            string unitName = "-";
            string messageFormat = "{0} = {1} [{2}], it is out of range [{3}, {4}]";
            
            // Quantity messages repeat the unit after each bound, for example "L = 12 [mm], it is
            // out of range [0 mm, 10 mm]".
            if (ReflectionHelper.IsQuantity(UnitType))
            {
                messageFormat = "{0} = {1} [{2}], it is out of range [{3} {2}, {4} {2}]";
                if (Unit != null)
                {
                    Brix.Quantity unit = Brix.UnitLookupCache.LookupUnit(Unit, UnitType);

                    // Bounds are rebuilt as quantities of UnitType from their amounts and
                    // converted to the named unit, so the message shows them in Unit and not in
                    // raw amounts.
                    min = ((Brix.Quantity)Activator.CreateInstance(UnitType, Min)).ConvertTo(unit).ToString(Decimal);
                    max = ((Brix.Quantity)Activator.CreateInstance(UnitType, Max)).ConvertTo(unit).ToString(Decimal);

                    Brix.Quantity valueQuantity = (Value as Brix.Quantity);
                    if (valueQuantity != null)
                    {
                        value = valueQuantity.ConvertTo(unit);
                        if (!string.IsNullOrEmpty(Decimal))
                        {
                            value = valueQuantity.ConvertTo(unit).ToString(Decimal);
                        }
                    }

                    unitName = Unit;
                }
                else
                {
                    // With no Unit, bounds show as raw amounts, and the unit label comes from the
                    // value, or from a parsed "1.0" of UnitType when the value is not a Quantity.
                    min = ((Brix.Quantity)Activator.CreateInstance(UnitType, Min)).Amount.ToString(Decimal);
                    max = ((Brix.Quantity)Activator.CreateInstance(UnitType, Max)).Amount.ToString(Decimal);

                    Brix.Quantity valueQuantity = (Value as Brix.Quantity);
                    if (valueQuantity != null)
                    {
                        value = valueQuantity.Amount;
                        if (!string.IsNullOrEmpty(Decimal))
                        {
                            value = valueQuantity.Amount.ToString(Decimal);
                        }
                        unitName = valueQuantity.GetDisplayUnitName();
                    }
                    else
                    {
                        unitName = Brix.Quantity.Parse("1.0", UnitType).GetDisplayUnitName();
                    }
                }
            }

            // These four symbols always use the unit layout with μm as the label, replacing
            // whatever unit was found above.
            if (Symbol == "Rablc" || Symbol == "Racrp" || Symbol == "Rarw" || Symbol == "Rapp")
            {
                messageFormat = "{0} = {1} [{2}], it is out of range [{3} {2}, {4} {2}]";
                unitName = "μm";
            }
            
            // This check comes after the formatting, so the work above is done even when no
            // message is returned.
            if (Value == null)
            {
                return string.Empty;
            }

            // For a double UnitType the message reads, for example, "L = 12 [-], it is out of
            // range [0, 10]".
            return string.Format(messageFormat, displayName, value, unitName, min, max);
        }

        /// <summary>
        /// Bounds are inclusive: with Min 0 and Max 10, both 0 and 10 pass and 10.01 fails. Values
        /// of other types pass.
        /// </summary>
        public override bool IsValid(object value)
        {
            Value = value;
            if (value == null)
            {
                return true;
            }

            Type valueType = value.GetType();
            if (ReflectionHelper.IsQuantity(valueType))
            {
                // A typed rule throws on a quantity of another type instead of returning false, so
                // callers see an exception and not a validation error.
                if (UnitType != typeof(double) && value.GetType() != UnitType)
                {
                    throw new InvalidCastException("The input type does not match the validation type.");
                }

                Brix.Quantity quantity = (Brix.Quantity)value;
                if (quantity.Amount < Min || quantity.Amount > Max)
                {
                    return false;
                }
            }

            if (ReflectionHelper.IsDouble(valueType))
            {
                double min;
                double max;
                double currentValue = (double)value;
                // A plain double checked against a quantity rule is compared with the bounds
                // converted into Unit, not with the raw amounts.
                min = ReflectionHelper.IsQuantity(UnitType) ? ConvertUnit(Min, Unit) : Min;
                max = ReflectionHelper.IsQuantity(UnitType) ? ConvertUnit(Max, Unit) : Max;
                if (currentValue < min || currentValue > max)
                {
                    return false;
                }
            }

            if (ReflectionHelper.IsInteger(valueType))
            {
                double min;
                double max;
                int currentValue = (int)value;
                min = ReflectionHelper.IsQuantity(UnitType) ? ConvertUnit(Min, Unit) : Min;
                max = ReflectionHelper.IsQuantity(UnitType) ? ConvertUnit(Max, Unit) : Max;
                if (currentValue < min || currentValue > max)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the bound as a quantity of UnitType, then gives its Amount when no target unit is
        /// named, or the converted figure otherwise.
        /// </summary>
        private double ConvertUnit(double input, string targetUnit)
        {
            if (string.IsNullOrEmpty(targetUnit))
            {
                return Brix.Quantity.Parse(input.ToString(CultureInfo.InvariantCulture), UnitType).Amount;
            }
            Brix.Quantity unit = Brix.UnitLookupCache.LookupUnit(targetUnit, UnitType);
            return Brix.Quantity.Parse(input.ToString(CultureInfo.InvariantCulture), UnitType).ConvertTo(unit);
        }
    }
}
