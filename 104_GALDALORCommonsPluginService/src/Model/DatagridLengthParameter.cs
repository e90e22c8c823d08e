/*
 * A length parameter that keeps a typed Length next to a text expression and keeps the two in
 * step. Setting the value rewrites the expression, while evaluated objects are converted back into
 * a Length by SetValue. Constructors do their setup with data flow suspended. The arithmetic
 * operators build new expressions as text rather than computing lengths, while the comparison
 * operators work on current values.
 */
using QuantityTypes;
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Globalization;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Service.Model
{
	public class DatagridLengthParameter : ParameterWithScriptingExpression
	{
		private Length value;

		public DatagridLengthParameter()
		{
		}

		public DatagridLengthParameter(double value)
		{
			Init(value * Length.Metre);
		}

		public DatagridLengthParameter(Length length)
		{
			Init(length);
		}

		public DatagridLengthParameter(string expressionInput)
		{
			Init(expressionInput);
		}

		public DatagridLengthParameter(ParameterWithScriptingExpression parameter)
		{
			// Only the expression text is copied, not the value.
			Init(parameter.Expression);
		}

		[XmlIgnore]
		public double ValueInMeter
		{
			get { return value.ConvertTo(Length.Metre); }
			// The setter goes through Value so the expression is rewritten too; for example, 2.5
			// gives a Length of 2.5 m.
			set { Value = value * Length.Metre; }
		}

		[XmlIgnore]
		public double ValueInMillimeter
		{
			get { return value.ConvertTo(Length.Millimetre); }
			set { Value = value * Length.Millimetre; }
		}

		[XmlIgnore]
		public Length Value
		{
			get { return value; }
			set
			{
				this.value = value;
				// The expression becomes the Length's own text form, so value and expression agree
				// after every assignment.
				SetExpressionWithoutUsingScriptingService(value.ToString());
			}
		}

		protected override void SetValue(object val)
		{
			Length length;

			// An unsupported object raises InvalidOperationException and leaves the stored value
			// unchanged.
			if (!TryGetLengthFromObject(val, out length))
			{
				throw new InvalidOperationException("Cannot set the length from expression.");
			}

			this.value = length;
		}

		protected override object GetValue()
		{
			return value;
		}

		static bool TryGetLengthFromObject(object val, out Length length)
		{
			// The checks run in order: a Length, a LengthParameter's value, a DynamicObject's
			// value, then a grid line's value at index 0. Anything else yields a zero Length and
			// false.
			if (val is Length)
			{
				var previousValue = (Length)val;
				length = previousValue;
			}
			else if (val is LengthParameter)
			{
				length = ((LengthParameter)val).Value;
			}
			else if (val is DynamicObject)
			{
				length = ((DynamicObject)val).GetValue();
			}
			else if (val is IGridLine)
			{
				length = ((IGridLine)val).GetValue(0);
			}
			else
			{
				length = new Length();
				return false;
			}
			return true;
		}

		protected override string ExpressionTryExecuteConverter(string expression)
		{
			return FrameExpression.ConvertExpression(expression);
		}

		#region Operators

		public static DatagridLengthParameter operator +(DatagridLengthParameter lp1, DatagridLengthParameter lp2)
		{
			// This builds text, not a value: the expressions "2m" and "500mm" give "2m+500mm", and
			// the sum is whatever the new parameter makes of that expression.
			return new DatagridLengthParameter(lp1.Expression + "+" + lp2.Expression);
		}

		public static DatagridLengthParameter operator +(DatagridLengthParameter lp1, Length term)
		{
			return new DatagridLengthParameter(lp1.Expression + "+" + term.ToString());
		}

		public static DatagridLengthParameter operator +(Length term, DatagridLengthParameter lp2)
		{
			return new DatagridLengthParameter(term.ToString() + "+" + lp2.Expression);
		}

		public static DatagridLengthParameter operator -(DatagridLengthParameter lp1, DatagridLengthParameter lp2)
		{
			return new DatagridLengthParameter(lp1.Expression + "-" + lp2.Expression);
		}

		public static DatagridLengthParameter operator -(DatagridLengthParameter lp1, Length term)
		{
			return new DatagridLengthParameter(lp1.Expression + "-" + term.ToString());
		}

		public static DatagridLengthParameter operator -(Length term, DatagridLengthParameter lp2)
		{
			return new DatagridLengthParameter(term.ToString() + "-" + lp2.Expression);
		}

		public static DatagridLengthParameter operator *(double factor, DatagridLengthParameter lp1)
		{
			// The invariant culture keeps the decimal point a dot, and the parentheses keep the
			// operand grouped: 0.5 with "1m+1m" gives "0.5*(1m+1m)".
			return new DatagridLengthParameter(factor.ToString(CultureInfo.InvariantCulture) + "*(" + lp1.Expression + ")");
		}

		public static DatagridLengthParameter operator *(DatagridLengthParameter lp1, double factor)
		{
			return new DatagridLengthParameter("(" + lp1.Expression + ")*(" + factor.ToString(CultureInfo.InvariantCulture) + ")");
		}

		public static DatagridLengthParameter operator /(DatagridLengthParameter lp1, double divisor)
		{
			return new DatagridLengthParameter("(" + lp1.Expression + ")/(" + divisor.ToString(CultureInfo.InvariantCulture) + ")");
		}

		public static bool operator >(DatagridLengthParameter lp1, DatagridLengthParameter lp2)
		{
			// The bare numbers inside the two Lengths are compared; a null operand throws.
			return lp1.Value.Value > lp2.Value.Value;
		}

		public static bool operator >(DatagridLengthParameter lp1, Length d2)
		{
			return lp1.Value > d2;
		}

		public static bool operator >(Length d1, DatagridLengthParameter lp2)
		{
			return d1 > lp2.Value;
		}

		public static bool operator <(DatagridLengthParameter lp1, DatagridLengthParameter lp2)
		{
			return lp1.Value.Value < lp2.Value.Value;
		}

		public static bool operator <(DatagridLengthParameter lp1, Length d2)
		{
			return lp1.Value < d2;
		}

		public static bool operator <(Length d1, DatagridLengthParameter lp2)
		{
			return d1 < lp2.Value;
		}

		#endregion Operators

		#region InitHelperFunctions

		private void Init(Length val)
		{
			using (new SuspendDataFlowServiceScope())
			{
				Value = val;
			}
		}

		private void Init(string expressionInput)
		{
			using (new SuspendDataFlowServiceScope())
			{
				// Value and expression are first reset to zero, and then the supplied expression
				// replaces the text.
				Init(new Length());
				Expression = expressionInput;
			}
		}

		#endregion InitHelperFunctions

		#region ValidationHelperFunctions

		protected override bool IsObjectValid(object val)
		{
			// Any ParameterBase is accepted, and a DynamicObject only when its dynamic value is
			// one.
			return val is Length
				|| val is ParameterBase
				|| (val is DynamicObject && (val as DynamicObject).DynamicValue is ParameterBase)
				|| val is IGridLine;
		}

		#endregion ValidationHelperFunctions

		public override bool HasSimpleExpression()
		{
			var trimmedExpression = TrimAllWithInplaceCharArray(Expression);

			// For a value of 2 m, the expression counts as simple only if it trims to "2m" or
			// "2000mm"; a composite one such as "1m+1m" is not simple.
			return string.Equals(trimmedExpression, ValueInMeter.ToString(CultureInfo.InvariantCulture) + "m", StringComparison.InvariantCulture) ||
				   string.Equals(trimmedExpression, ValueInMillimeter.ToString(CultureInfo.InvariantCulture) + "mm", StringComparison.InvariantCulture);
		}
	}
}
