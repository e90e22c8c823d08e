/*
 * Base converter for global-parameter editors whose values are physical quantities of type T. The
 * static constructor reflects T's public static properties of type T that carry a UnitAttribute.
 * It registers each symbol in a UnitProvider that uses invariant culture and groups symbols by
 * unit value in KnownUnits. These statics exist once per T and are shared by every subclass using
 * that T. Values are stored in InternalUnit and shown in DisplayUnit. Convert notes the expression
 * type, refreshes the editor state's unit text and formats the number. ConvertBack parses text,
 * converts it to InternalUnit, clamps it to MinValue and MaxValue, and shapes the result by the
 * state's ExpressionType.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    public class QuantityParameterConverter<T> : BaseNumericParameterConverter
        where T : struct, IQuantity
    {
        /// <summary>
        /// Defaults to the zero quantity. Its callback copies a newly set internal unit into
        /// DisplayUnit while DisplayUnit is still zero.
        /// </summary>
        public static readonly DependencyProperty InternalUnitProperty = DependencyProperty.Register("InternalUnit",
            typeof(T), typeof(QuantityParameterConverter<T>),
            new PropertyMetadata(default(T), InternalUnitPropertyChangedCallback));

        private static void InternalUnitPropertyChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is QuantityParameterConverter<T> converter)
            {
                // A zero DisplayUnit means none was chosen, so the display follows the internal
                // unit.
                if (converter.DisplayUnit.Value == 0.0)
                {
                    converter.DisplayUnit = (T)e.NewValue;
                }
            }
        }

        public T InternalUnit
        {
            get => (T)GetValue(InternalUnitProperty);
            set => SetValue(InternalUnitProperty, value);
        }

        public static readonly DependencyProperty DisplayUnitProperty = DependencyProperty.Register("DisplayUnit",
            typeof(T), typeof(QuantityParameterConverter<T>), new PropertyMetadata(default(T)));

        public T DisplayUnit
        {
            get => (T)GetValue(DisplayUnitProperty);
            set => SetValue(DisplayUnitProperty, value);
        }

        /// <summary>
        /// Maps each unit value to its symbols. Aliases with equal values share one list, and the
        /// first symbol in each list is the one displayed.
        /// </summary>
        private static readonly Dictionary<T, List<string>> knownUnits = new Dictionary<T, List<string>>();

        /// <summary>
        /// When several properties are flagged as default, the last one in reflection order wins;
        /// with none flagged, this stays the zero quantity.
        /// </summary>
        private static readonly T defaultUnitValue;

        private static readonly UnitProvider myUnitProvider = new UnitProvider(CultureInfo.InvariantCulture);

        static QuantityParameterConverter()
        {
            // Converters of this type round real numbers to 2 decimal places unless overridden.
            RealDecimalPlacesProperty.OverrideMetadata(typeof(QuantityParameterConverter<T>),new PropertyMetadata(2u));
            var quantityType = typeof(T);
            var statictProperties = quantityType.GetProperties(BindingFlags.Static | BindingFlags.Public);
            foreach (var prop in statictProperties)
            {
                // Only properties that return T itself are treated as units.
                if (prop.PropertyType == quantityType)
                {
                    var attribute = (UnitAttribute)prop.GetCustomAttributes(typeof(UnitAttribute)).FirstOrDefault();
                    var symbol = attribute?.Symbol?.Trim();
                    if (string.IsNullOrWhiteSpace(symbol))
                    {
                        continue;
                    }

                    var quantity = (T)prop.GetMethod.Invoke(null, new object[] { });
                    // A symbol already registered in the provider is not registered again.
                    if (!myUnitProvider.TryGetUnit(quantityType, symbol, out var unitRegistered))
                    {
                        myUnitProvider.RegisterUnit(quantity, symbol);
                    }

                    if (attribute.IsDefaultDisplayUnit)
                    {
                        // The provider keeps the first default display unit it is given, while
                        // defaultUnitValue above keeps the last.
                        if (!myUnitProvider.TryGetDisplayUnit(quantityType, out var knownUnit, out var displaySymbol))
                        {
                            myUnitProvider.TrySetDisplayUnit(quantityType, symbol);
                        }

                        defaultUnitValue = quantity;
                    }

                    if (KnownUnits.ContainsKey(quantity))
                    {
                        KnownUnits[quantity].Add(symbol);
                    }
                    else
                    {
                        KnownUnits.Add(quantity, new List<string> { symbol });
                    }
                }
            }

            // Using a T without any symbol-bearing unit fails when the type is first initialised.
            if (!KnownUnits.Any())
            {
                throw new NotSupportedException(
                    $"Could load definitions of Units of [{quantityType.FullName}]. {nameof(myUnitProvider)} has not been properly initialized.");
            }
        }

        protected QuantityParameterConverter()
        {
            IsDisplayUnitConstant = true;
        }

        public bool IsDisplayUnitConstant { get; set; }

        protected static Dictionary<T, List<string>> KnownUnits => knownUnits;

        protected static UnitProvider MyUnitProvider => myUnitProvider;

        public static T DefaultUnitValue => defaultUnitValue;

        public UnitProvider GetMyUnitProvider => myUnitProvider;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is cast directly, so a non-null parameter that is not a
            // GlobalParameterEditorState throws here, even though UpdateDisplayUnitIfNecessary
            // would tolerate it.
            RecognizeExpressionType(value, (GlobalParameterEditorState)parameter);
            UpdateDisplayUnitIfNecessary(parameter);
            return ConvertToText(value, culture);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var converted = ParseUserEntry((string)value, culture, (GlobalParameterEditorState)parameter);
            UpdateDisplayUnitIfNecessary(parameter);
            return converted;
        }

        /// <summary>
        /// Parses with the shared provider and InternalCulture. On failure it reports false and
        /// sets the value to the zero quantity.
        /// </summary>
        protected bool Creator(string expression, IUnitProvider provider, out object value)
        {
            if (myUnitProvider.TryParse(expression, InternalCulture, out T convertedValue))
            {
                value = convertedValue;
                return true;
            }

            value = default(T);
            return false;
        }


        /// <summary>
        /// The attempts run from most to least specific: a bare number, text with a unit, the same
        /// text in InternalCulture, a raw expression, and finally no change.
        /// </summary>
        protected virtual object ParseUserEntry(string value, CultureInfo culture, GlobalParameterEditorState state)
        {
            // Empty input becomes null when nulls are allowed, and is otherwise read as "0".
            if (string.IsNullOrWhiteSpace(value))
            {
                if (AllowNullValue)
                {
                    return null;
                }

                value = "0";
            }

            // A bare number is read in DisplayUnit. Example: if DisplayUnit is 1000 InternalUnits,
            // typing 2.5 stores 2500.
            if (double.TryParse(value, NumberStyles.Float, culture, out var doubleValue))
            {
                // No user entered unit so we use default
                var displayUnitValue = DisplayUnit.MultiplyBy(doubleValue);
                doubleValue = displayUnitValue.ConvertTo(InternalUnit);
                return ToExpression(doubleValue, state);
            }

            // Try to hack a valid expression.

            if (value.Contains('['))
            {
                // Brackets around a unit are dropped, so "12 [u]" is parsed as "12 u".
                value = value.Replace("[", string.Empty).Replace("]", string.Empty);
            }

            if (myUnitProvider.TryParse(typeof(T), value, culture, out var quantityCandidate))
            {
                return ToExpression(ConvertToInternalUnit(quantityCandidate, value, state), state);
            }

            // This result is returned as T without clamping or ExpressionType shaping.
            if (Creator(value, myUnitProvider, out var unit))
            {
                return unit;
            }

            // Text accepted by a LengthParameter's expression check is kept as a raw expression
            // string.
            if (new LengthParameter().IsExpressionValid(value))
            {
                return value;
            }

            // Binding.DoNothing leaves the bound source untouched.
            return Binding.DoNothing;
        }

        public override IEnumerable<ValidationRule> GetValidationRules()
        {
            // The base rules are wrapped inside a single quantity-aware rule.
            yield return new QuantityConverterValidationRule<T>(this, base.GetValidationRules());
        }

        /// <summary>
        /// Plain numbers are taken as amounts in InternalUnit. Quantities and parseable strings are
        /// first reduced to that amount, and unparseable strings are shown as typed. Any other type
        /// throws.
        /// </summary>
        protected virtual string ConvertToText(object value, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if (value is double)
            {
                return ToDisplay((double)value, culture);
            }

            if (value is int)
            {
                return ToDisplay((int)value, culture);
            }

            if (value is long)
            {
                return ToDisplay((long)value, culture);
            }

            if (value is T quantity)
            {
                return ToDisplay(quantity.ConvertTo(InternalUnit), culture);
            }

            if (value is string str)
            {
                if (myUnitProvider.TryParse(typeof(T), value.ToString(), InternalCulture, out var quantityCandidate))
                {
                    return ToDisplay(quantityCandidate.ConvertTo(InternalUnit), culture);
                }

                return value.ToString();
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Display text of a value given in InternalUnit: the number in DisplayUnit, rounded as configured.
        /// </summary>
        protected string ToDisplay(double internalValue, CultureInfo culture)
        {
            // Example: 2500 internal units with a DisplayUnit of 1000 internal units gives 2.5
            // before rounding.
            return ValueToText(InternalUnit.MultiplyBy(internalValue).ConvertTo(DisplayUnit), culture);
        }

        /// <summary>
        /// The number of InternalUnit a parsed quantity holds; the typed text and the state stay as they are.
        /// </summary>
        protected double ConvertToInternalUnit(IQuantity quantity, string value, GlobalParameterEditorState state)
        {
            return quantity.ConvertTo(InternalUnit);
        }

        protected void CleanDisplayedUnitText(GlobalParameterEditorState? state)
        {
            // Clears the unit label shown next to the editor.
            state.UpdateDisplayUnitText(string.Empty);
        }

        protected void RestoreDefaultDisplayedUnitText(GlobalParameterEditorState? state)
        {
            // DisplayUnit must be a key in KnownUnits, or the lookup throws.
            state.UpdateDisplayUnitText(KnownUnits[DisplayUnit].First());
        }

        protected virtual object ToExpression(double value, GlobalParameterEditorState state)
        {
            // Example: a value of 150 with MaxValue 100 becomes 100 before shaping.
            var internalSymbol = KnownUnits[InternalUnit].First();
            if (value > MaxValue)
            {
                value = MaxValue;
            }
            else
            {
                if (value < MinValue)
                {
                    value = MinValue;
                }
            }

            switch (state.ExpressionType)
            {
                case ExpressionType.Double:
                    return RoundReal(value);
                case ExpressionType.Int:
                    return (int)RoundInteger(value);
                case ExpressionType.LargeInt:
                    return (long)RoundInteger(value);
                case ExpressionType.Expression:
                    // Formats and re-parses in InternalCulture, so the text round-trips into a T
                    // quantity in InternalUnit.
                    var doubleSymbol = ValueToText(value, InternalCulture) + " " + internalSymbol;
                    if (Creator(doubleSymbol, myUnitProvider, out var result))
                    {
                        return result;
                    }

                    return Binding.DoNothing;
                case ExpressionType.Unknown:
                case ExpressionType.String:
                    var resultSymbol = ValueToText(value, InternalCulture) + " " + internalSymbol;
                    return resultSymbol;
                default:
                    // Any other ExpressionType value throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override ExpressionType? GetExpressionType(Type type)
        {
            // A bound value of type T is edited as a unit expression.
            if (type == typeof(T))
            {
                return ExpressionType.Expression;
            }

            return base.GetExpressionType(type);
        }

        protected void UpdateDisplayUnitIfNecessary(object parameter)
        {
            if (parameter is not GlobalParameterEditorState state)
            {
                return;
            }

            // A zero DisplayUnit gives an empty label instead of a dictionary lookup that would
            // fail.
            var newDisplayUnit = DisplayUnit.Value == 0
                ? string.Empty
                : KnownUnits[DisplayUnit].First() ?? string.Empty;
            // The state is only written when the label actually changes.
            if (state.DisplayedUnitText != newDisplayUnit)
            {
                state.UpdateDisplayUnitText(newDisplayUnit);
            }
        }

        protected internal override void InitializeState(GlobalParameterEditorState state)
        {
            base.InitializeState(state);
            // Unlike UpdateDisplayUnitIfNecessary, this lookup has no zero check, so DisplayUnit
            // must already be a known unit.
            state.UpdateDisplayUnitText(KnownUnits[DisplayUnit].First());
        }
    }
}
