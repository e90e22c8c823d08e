namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
	using System;
	using System.Globalization;
	using System.Windows;

	using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

	/// <summary>
	/// Base class for value converters used in <see cref="GlobalParameterEditor"/>, used specifically for
	/// negative infinity, positive infinity and  double precision floating point number types.
	/// Converters derived from this class allow external client to specify additional constraints:
	/// - minimum value
	/// - maximum value
	/// - rounding mode
	/// - real decimal places
	/// - Value kind
	/// </summary>
	public abstract class BaseNumericParameterConverter : GlobalParameterConverter
	{
		/// <summary>
		/// Minimum value property.
		/// </summary>
		public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
			nameof(MinValue),
			typeof (double),
			typeof (BaseNumericParameterConverter),
			new PropertyMetadata(double.NegativeInfinity));

		/// <summary>
		/// Maximum value property.
		/// </summary>
		public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
			nameof(MaxValue),
			typeof (double),
			typeof (BaseNumericParameterConverter),
			new PropertyMetadata(double.PositiveInfinity));


		/// <summary>
		/// AllowNullValue property.
		/// </summary>
        public static readonly DependencyProperty AllowNullValueProperty = DependencyProperty.Register(
			"AllowNullValue",
			typeof(bool),
			typeof(BaseNumericParameterConverter),
			new PropertyMetadata(false));

		/// <summary>
		/// Real Decimal Places property.
		/// </summary>
		public static readonly DependencyProperty RealDecimalPlacesProperty = DependencyProperty

			.Register(
				nameof(RealDecimalPlaces),
				typeof (uint),
				typeof (BaseNumericParameterConverter),
				new PropertyMetadata((uint)2, RealDecimalPlacesPropertyChanged));

		/// <summary>
		/// Rounding mode property.
		/// </summary>
		public static readonly DependencyProperty RoundingModeProperty = DependencyProperty.Register(
			nameof(RoundingMode),
			typeof (RoundingMode),
			typeof (BaseNumericParameterConverter),
			new PropertyMetadata(RoundingMode.Round));

		/// <summary>
		/// Value type property.
		/// </summary>
		public static readonly DependencyProperty ValueKindProperty = DependencyProperty.Register(
			nameof(ValueKind),
			typeof (ValueKind),
			typeof (BaseNumericParameterConverter),
			new PropertyMetadata(ValueKind.Real));

		/// <summary>
		/// Minimum value.
		/// </summary>
		public double MinValue
		{
			get => (double)GetValue(MinValueProperty);
			set => SetValue(MinValueProperty, value);
		}

		/// <summary>
		/// Maximum value.
		/// </summary>
		public double MaxValue
		{
			get => (double)GetValue(MaxValueProperty);
			set => SetValue(MaxValueProperty, value);
		}

		/// <summary>
		/// Allow or disallow Null value.
		/// </summary>
		public bool AllowNullValue
		{
			get => (bool)GetValue(AllowNullValueProperty);
            set => SetValue(AllowNullValueProperty, value);
		}

		/// <summary>
		/// Real Decimal Places.
		/// </summary>
		public uint RealDecimalPlaces
		{
			get => (uint)GetValue(RealDecimalPlacesProperty);
			set => SetValue(RealDecimalPlacesProperty, value);
		}

		/// <summary>
		/// Rounding mode.
		/// </summary>
		public RoundingMode RoundingMode
		{
			get => (RoundingMode)GetValue(RoundingModeProperty);
			set => SetValue(RoundingModeProperty, value);
		}

		/// <summary>
		/// Value kind.
		/// </summary>
		public ValueKind ValueKind
		{
			get => (ValueKind) GetValue(ValueKindProperty);
			set => SetValue(ValueKindProperty, value);
		}

		/// <summary>
		/// Kept in step with RealDecimalPlaces by the change callback; "F2" matches the default of
		/// 2 so the formatter is right before any change.
		/// </summary>
		private string realFormatter = "F2";

		/// <summary>
		/// Formats value for presentation in editbox.
		/// </summary>
		/// <param name="internalValue">Value to be formatted.</param>
		/// <param name="culture">Culture to be used for formatting.</param>
		/// <returns>Text for the editbox.</returns>
		protected string ValueToText(double internalValue, CultureInfo culture)
		{
			// Integer kind always shows no decimals ("F0"); real kind uses the current
			// decimal-places format, so 3.14159 with 2 places shows "3.14".
			switch (this.ValueKind)
			{
				case ValueKind.Integer:
					return this.RoundInteger(internalValue).ToString("F0", culture);
				case ValueKind.Real:
					return this.RoundReal(internalValue).ToString(this.realFormatter, culture);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Rounding function for real values.
		/// </summary>
		/// <param name="value">Value to be rounded.</param>
		/// <returns>Rounded value.</returns>
		protected double RoundReal(double value)
		{
			// Rounding is applied before formatting so the text shows the stored value, not a
			// format-rounded one.
			switch (this.RoundingMode)
			{
				case RoundingMode.Round:
					// Math.Round uses banker's rounding by default, so 2.125 with 2 places gives
					// 2.12, not 2.13.
					return Math.Round(value, (int)this.RealDecimalPlaces);
				case RoundingMode.Truncate:
					if (this.RealDecimalPlaces > 0)
					{
						// Scales up, drops the fraction, scales back: 1.2399 with 2 places becomes
						// 123.99, then 123, then 1.23. Truncation moves toward zero, so -1.239
						// gives -1.23.
						var multiplier = Math.Pow(10, this.RealDecimalPlaces);
						return Math.Truncate(value * multiplier) / multiplier;
					}

					return Math.Truncate(value);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Rounding function for integer values.
		/// </summary>
		/// <param name="value">Value to be rounded.</param>
		/// <returns>Rounded value.</returns>
		protected double RoundInteger(double value)
		{
			// Whole-value rounding ignores RealDecimalPlaces entirely.
			switch (this.RoundingMode)
			{
				case RoundingMode.Round:
					return Math.Round(value);
				case RoundingMode.Truncate:
					return Math.Truncate(value);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Fires only when the value changes, so a value equal to the default never replaces the
		/// initial "F2".
		/// </summary>
		private static void RealDecimalPlacesPropertyChanged(
			DependencyObject dependencyObject, 
			DependencyPropertyChangedEventArgs e)
		{
			var instance = dependencyObject as BaseNumericParameterConverter;
			instance.realFormatter = $"F{e.NewValue}";
		}

		protected void RecognizeExpressionType(object value, GlobalParameterEditorState state)
		{
			if (state == null) return;
			// Null or unrecognised types fall back to the enum's default value rather than leaving
			// the previous type in place.
			state.ExpressionType = this.GetExpressionType(value?.GetType()).GetValueOrDefault();
		}

		protected virtual ExpressionType? GetExpressionType(Type type)
		{
			if (type == null)
			{
				return null;
			}
			else if (type == typeof(double))
			{
				return ExpressionType.Double;
			}
			else if (type == typeof(int))
			{
				return ExpressionType.Int;
			}
			else if (type == typeof (long))
			{
				return ExpressionType.LargeInt;
			}
			else if (type == typeof(string))
			{
				return ExpressionType.String;
			}
			else
			{
				return ExpressionType.Unknown;
			}
		}

		public void ForceExpressionType(ExpressionType expressionType, GlobalParameterEditorState state)
		{
			state.ExpressionType = expressionType;
		}

		/// <summary>
		/// The parameter must be an editor state; anything else, null included, throws instead of
		/// being ignored.
		/// </summary>
		protected void CleanupDisplayStateIfNecessary(object parameter)
		{
			GlobalParameterEditorState state = parameter as GlobalParameterEditorState;

			if (state == null)
			{
				throw new InvalidOperationException("Editor state object expected!");
			}

			// Cleanup displayed unit text in editor and field mode in a state object
			if (state.DisplayedUnitText != string.Empty)
			{
				state.UpdateDisplayUnitText(string.Empty);
			}
		}
	}
}
