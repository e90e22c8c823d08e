namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;

	using GALDALOR.Brix.Units;
	using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

	using QuantityTypes;

	/// <summary>
	/// Converter base class for converting binding of <![CDATA[double?]]> type to Brix Units.
	/// </summary>
	/// <typeparam name="TExt">Brix Unit Type.</typeparam>
	/// <typeparam name="TBase">SI/QuantityType.</typeparam>
	/// <remarks>
	/// TBase type is only for implementing convert methods in the <see cref="QuantityParameterConverter{T}"/>
	/// class.
	/// </remarks>
	public abstract class BrixQuantityParameterConverter<TExt, TBase> : QuantityParameterConverter<TBase> where TExt : GALDALOR.Brix.Units.IQuantity where TBase : struct, global::QuantityTypes.IQuantity
	{
		/// <summary>
		/// Stays default when no public static field's unit name matches the type's base unit, and
		/// the conversions below then depend on that default.
		/// </summary>
		private static readonly TExt defaultUnitValue;

		/// <summary>
		/// Runs once per closed generic type and finds the static unit field whose unit name
		/// matches the BaseUnit attribute, ignoring case.
		/// </summary>
		static BrixQuantityParameterConverter()
		{
			Type type = typeof(TExt);
			string defaultUnit = (type.GetCustomAttributes(typeof(BaseUnitAttribute)).FirstOrDefault() as BaseUnitAttribute)?.BaseUnit;

			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public))
			{
				// Only fields of the quantity's own type can be units; other static fields are
				// skipped.
				if (field.FieldType != type)
				{
					continue;
				}

				string unitName = (field.GetCustomAttributes(typeof(UnitNameAttribute)).FirstOrDefault() as UnitNameAttribute)?.UnitName?.Trim();

				if (string.IsNullOrWhiteSpace(unitName))
				{
					continue;
				}

				var unitValue = (TExt)field.GetValue(null);

				if (unitName.Equals(defaultUnit, StringComparison.InvariantCultureIgnoreCase))
				{
					defaultUnitValue = unitValue;
				}
			}
		}

		public static TExt DefaultBrixUnitValue => defaultUnitValue;

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null backing value is shown as "0" and skips the base conversion.
			if (value == null)
			{
				return "0";
			}

			// An exact type match is required, so derived or boxed-other values throw instead of
			// converting.
			if (value.GetType() != typeof(TExt))
			{
				throw new NotSupportedException("Please use " + this.GetType().Name + " Converter only when backing field is one of the Brix Unit types.");
			}

			value = this.ConvertFromBrix((TExt)value);

			return base.Convert(value, targetType, parameter, culture);
		}

		protected override object ToExpression(double value, GlobalParameterEditorState state)
		{
			return this.CreateNewBrixExpression(value, state);
		}

		/// <summary>
		/// Creating new Brix expression
		/// </summary>
		/// 
		/// <param name="value">Brix value in default units</param>
		private TExt CreateNewBrixExpression(double value, GlobalParameterEditorState state)
		{
			// When the Brix default unit amount equals the internal unit value, the number is
			// already in the right scale and is used as is.
			if (defaultUnitValue.Amount == InternalUnit.Value)
			{
				return this.Round((TExt)defaultUnitValue.Multiply(value));
			}
			else if (defaultUnitValue.Amount == DefaultUnitValue.Value)
			{
				// Otherwise the internal-unit number is first converted to the QuantityTypes
				// default unit, for example 2500 in internal units becomes 2.5 when the default
				// unit is 1000 times larger.
				double val = InternalUnit.Value == DefaultUnitValue.Value ? value : InternalUnit.MultiplyBy(value).ConvertTo(DefaultUnitValue);
				return this.Round((TExt)defaultUnitValue.Multiply(val));
			}
			else
			{
				throw new NotSupportedException("Situation where QuantityTypes Default Unit is different than Brix Default Unit was not yet encountered.");
			}
		}

		/// <summary>
		/// Creating TBase expression from Brix value
		/// </summary>
		/// 
		/// <param name="value">Brix value</param>
		private TBase ConvertFromBrix(TExt value)
		{
			// The branches mirror CreateNewBrixExpression so that a value read back keeps its
			// scale.
			if (defaultUnitValue.Amount == InternalUnit.Value)
			{
				return (TBase)InternalUnit.MultiplyBy(value.Amount);
			}
			else if (defaultUnitValue.Amount == DefaultUnitValue.Value)
			{
				double convertedLength = value.Amount;
				return (TBase)DefaultUnitValue.MultiplyBy(convertedLength);
			}
			else
			{
				throw new NotSupportedException("Situation where QuantityTypes Default Unit is different than Brix Default Unit was not yet encountered.");
			}
		}

		/// <summary>
		/// Rounds the TBase value with use of Rounding mode set in <see cref="BrixQuantityParameterConverter{TExt, TBase}"/>
		/// </summary>
		/// <param name="value">Value to Round</param>
		/// <returns>Rounded TBase value</returns>
		private TBase Round(TBase value)
		{
			if (this.ValueKind == ValueKind.Integer)
			{
				return (TBase)DefaultUnitValue.MultiplyBy(this.RoundInteger(value.Value));
			}
			else
			{
				return (TBase)DefaultUnitValue.MultiplyBy(this.RoundReal(value.Value));
			}
		}

		/// <summary>
		/// Rounds TExt (in default unit) value with use of Rounding mode set in <see cref="BrixQuantityParameterConverter{TExt, TBase}"/>
		/// </summary>
		/// <param name="value">Value to Round</param>
		/// <returns>Rounded TExt value in default unit</returns>
		private TExt Round(TExt value)
		{
			// Rounds the amount in the Brix default unit, so decimal places count in that unit and
			// not in the internal unit.
			if (this.ValueKind == ValueKind.Integer)
			{
				return (TExt)defaultUnitValue.Multiply(this.RoundInteger(value.Amount));
			}
			else
			{
				return (TExt)defaultUnitValue.Multiply(this.RoundReal(value.Amount));
			}
		}
	}
}
