using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Implementation;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// A named value with a default; StabilityCriterion.Get returns DefaultValue.
    /// </summary>
    public class StabilityCriterionParameter : VariableDefinition, IStabilityCriterionParameter
    {
        public StabilityCriterionParameter(string parameterName, string description, double parameterValue, string parameterType)
        {
            this.DefaultValue = parameterValue;
            this.Name = parameterName;
            this.Description = description;
            this.ParameterType = parameterType;
        }

        /// <summary>
        /// Copy constructor used by AddParameter to give each definition its own instance.
        /// </summary>
        internal StabilityCriterionParameter(IStabilityCriterionParameter definition)
        {
            this.DefaultValue = definition.DefaultValue;
            this.Name = definition.Name;
            this.Description = definition.Description;
            this.ParameterType = definition.ParameterType;
        }
        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        /// <value>
        /// The default value.
        /// </value>
        public double DefaultValue
        {
            get
            {
                return this.defaultValue;
            }

            set
            {
                this.defaultValue = value;
            }
        }

        private double defaultValue;
    }
}
