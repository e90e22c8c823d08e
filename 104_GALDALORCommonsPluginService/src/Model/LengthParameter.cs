using System.Globalization;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// A length given by a script expression (for example "2.5m" or "Frame10 + 200mm"); setting
    /// Value writes the value's text as the expression.
    /// </summary>
    public class LengthParameter : ParameterWithScriptingExpression
    {
        private Length value;

        public LengthParameter()
        {
        }

        /// <summary>
        /// A length given by its expression (for example "Fr(12)" or "D"), evaluated by the scripting service.
        /// </summary>
        public LengthParameter(string expression)
        {
            Expression = expression;
        }

        /// <summary>
        /// A length of the given number of metres.
        /// </summary>
        public LengthParameter(double valueInMeter)
        {
            ValueInMeter = valueInMeter;
        }

        /// <summary>
        /// The parameter a concept creates for itself (CreateParameter): it starts at its default value, 0 m, so
        /// it has an expression when it joins the data flow.
        /// </summary>
        public LengthParameter(ParameterServiceRegistration registerInServices)
            : base(registerInServices)
        {
            ValueInMeter = 0;
        }

        public LengthParameter(ParameterServiceRegistration registerInServices, WorkspaceObject parent, bool notifyGeometryChanged, bool notifyStructurePropertiesChanged)
            : base(registerInServices, parent, notifyGeometryChanged, notifyStructurePropertiesChanged)
        {
        }

        [XmlIgnore]
        public double ValueInMeter
        {
            get { return value.ConvertTo(Length.Metre); }
            set { Value = value * Length.Metre; }
        }

        [XmlIgnore]
        public double ValueInMillimeter
        {
            get { return value.ConvertTo(Length.Millimetre); }
            set { Value = value * Length.Millimetre; }
        }

        /// <summary>
        /// The value in metres kept for when the expression cannot be evaluated (for example when it
        /// names an object that is not there): set after an expression that failed, it gives the
        /// parameter that value.
        /// </summary>
        [XmlIgnore]
        public double FallbackValueInMeter
        {
            get { return ValueInMeter; }
            set
            {
                if (ErrorsContainer.HasErrors)
                {
                    this.value = value * Length.Metre;
                }
            }
        }

        /// <summary>
        /// Only an expression that names other objects needs its value kept beside it.
        /// </summary>
        public bool ShouldSerializeFallbackValueInMeter()
        {
            return !string.IsNullOrEmpty(Expression) && !HasSimpleExpression();
        }

        /// <summary>
        /// A copy of other's expression (and value).
        /// </summary>
        public LengthParameter(LengthParameter other)
            : this(other.Expression)
        {
        }

        /// <summary>
        /// True when the expression runs in the scripting service and gives a value a length can be set from.
        /// </summary>
        public bool IsExpressionValid(string expression)
        {
            var result = GetObjectFromExpression(expression);
            return result != null && IsObjectValid(result);
        }

        [XmlIgnore]
        public Length Value
        {
            get { return value; }
            set
            {
                SetValueUpdateCommand();
                this.value = value;
                SetExpressionWithoutUsingScriptingService(value.ToString());
                ParameterChanged();
            }
        }

        protected override void SetValue(object val)
        {
            if (val is Length length)
                value = length;
            else if (val is LengthParameter parameter)
                value = parameter.Value;
            else if (val is DynamicObject dynamicObject)
                value = dynamicObject.GetValue();
            else if (val is IGridLine gridLine)
                value = gridLine.GetValue(0);
            else
                throw new InvalidOperationException("Cannot set the length from expression.");
        }

        protected override object GetValue()
        {
            return value;
        }

        protected override string ExpressionTryExecuteConverter(string expression)
        {
            return FrameExpression.ConvertExpression(expression);
        }

        protected override bool IsObjectValid(object val)
        {
            return val is Length
                || val is ParameterBase
                || (val is DynamicObject && (val as DynamicObject).DynamicValue is ParameterBase)
                || val is IGridLine;
        }

        public override bool HasSimpleExpression()
        {
            var trimmedExpression = TrimAllWithInplaceCharArray(Expression);
            return string.Equals(trimmedExpression, value.ConvertTo(Length.Metre).ToString(CultureInfo.InvariantCulture) + "m", StringComparison.InvariantCulture) ||
                   string.Equals(trimmedExpression, value.ConvertTo(Length.Millimetre).ToString(CultureInfo.InvariantCulture) + "mm", StringComparison.InvariantCulture);
        }

        public static bool operator >(LengthParameter lp1, LengthParameter lp2)
        {
            return lp1.Value > lp2.Value;
        }

        public static bool operator <(LengthParameter lp1, LengthParameter lp2)
        {
            return lp1.Value < lp2.Value;
        }

        public static bool operator >(LengthParameter lp1, Length d2)
        {
            return lp1.Value > d2;
        }

        public static bool operator <(LengthParameter lp1, Length d2)
        {
            return lp1.Value < d2;
        }

        public static LengthParameter operator /(LengthParameter lp, double divisor)
        {
            return new LengthParameter(lp.ValueInMeter / divisor);
        }
    }
}
