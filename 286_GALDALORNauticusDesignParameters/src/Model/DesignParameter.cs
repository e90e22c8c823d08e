using System;
using System.Globalization;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model.Interfaces;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Model
{
    /// <summary>
    /// One design parameter of a group: a name scripts reach it by (DP_Group.Name) and the
    /// expression its value is evaluated from.
    /// </summary>
    [Serializable]
    public class DesignParameter : DynamicObject, IDesignParameter
    {
        private string _expression;

        public DesignParameter()
        {
        }

        public DesignParameter(string dynamicName, string expression) : base(dynamicName)
        {
            _expression = expression;
        }

        /// <summary>The expression of the value, as written in the grid or a script.</summary>
        public string Expression
        {
            get { return _expression; }
            set { SetValue(ref _expression, value, "Expression"); }
        }

        /// <summary>The group holding the parameter, or null while it is in none.</summary>
        [XmlIgnore]
        public DesignParameterGroup Parent => GetParent() as DesignParameterGroup;

        /// <summary>A script reading the parameter gets its value, not the parameter.</summary>
        [XmlIgnore]
        public override bool IsSimpleType => true;

        /// <summary>
        /// The value of the expression, evaluated by the scripting service of the workspace; null
        /// without an expression, a scripting service, or when the expression fails. Setting a
        /// value writes it as the expression.
        /// </summary>
        [XmlIgnore]
        public override object DynamicValue
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_expression))
                {
                    return null;
                }
                var scripting = DesignParameterGroup.ScriptingServiceOf(this);
                object result = null;
                return scripting != null && scripting.TryExecute(_expression, out result) ? result : null;
            }
            set
            {
                Expression = value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
