using System.Xml.Serialization;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    /// <summary>
    /// A yes/no value given by a script expression (for example "true" or "Deck.IsWaterTight");
    /// setting Value writes "true" or "false" as the expression.
    /// </summary>
    public class BoolParameter : ParameterWithScriptingExpression
    {
        private bool value;

        public BoolParameter()
        {
        }

        public BoolParameter(bool value)
        {
            Value = value;
        }

        /// <summary>
        /// The parameter a concept creates for itself (CreateParameter): it starts at its default value, false, so
        /// it has an expression when it joins the data flow.
        /// </summary>
        public BoolParameter(ParameterServiceRegistration registerInServices)
            : base(registerInServices)
        {
            Value = false;
        }

        public BoolParameter(ParameterServiceRegistration registerInServices, WorkspaceObject parent, bool notifyGeometryChanged, bool notifyStructurePropertiesChanged)
            : base(registerInServices, parent, notifyGeometryChanged, notifyStructurePropertiesChanged)
        {
        }

        [XmlIgnore]
        public bool Value
        {
            get { return value; }
            set
            {
                SetValueUpdateCommand();
                this.value = value;
                SetExpressionWithoutUsingScriptingService(value ? "true" : "false");
                ParameterChanged();
            }
        }

        protected override void SetValue(object val)
        {
            if (val is bool b)
                value = b;
            else if (val is BoolParameter parameter)
                value = parameter.Value;
            else
                throw new InvalidOperationException("Cannot set the bool from expression.");
        }

        protected override object GetValue()
        {
            return value;
        }

        protected override bool IsObjectValid(object val)
        {
            return val is bool || val is BoolParameter;
        }

        /// <summary>The expression that gives <paramref name="value"/>.</summary>
        public static string ConvertToExpression(bool value) => value ? "true" : "false";

        public static implicit operator BoolParameter(bool value)
        {
            return new BoolParameter(value);
        }

        public override bool HasSimpleExpression()
        {
            var trimmedExpression = TrimAllWithInplaceCharArray(Expression);
            return string.Equals(trimmedExpression, value ? "true" : "false", StringComparison.OrdinalIgnoreCase);
        }
    }
}
