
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
            this.QuantityType = parameterType;
        }

        /// <summary>
        /// For object initializers (Name, Default, Inheritable), as the criterion definitions write them.
        /// </summary>
        public StabilityCriterionParameter()
        {
        }

        public new string Name { get => base.Name; set => base.Name = value; }

        /// <summary>
        /// The default value under the name the object initializers use.
        /// </summary>
        public double Default { get => this.DefaultValue; set => this.DefaultValue = value; }

        public bool Inheritable { get; set; }

        /// <summary>
        /// Copy constructor used by AddParameter to give each definition its own instance.
        /// </summary>
        internal StabilityCriterionParameter(IStabilityCriterionParameter definition)
        {
            this.DefaultValue = definition.DefaultValue;
            this.Name = definition.Name;
            this.Description = definition.Description;
            this.QuantityType = definition.QuantityType;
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
