/*
 * A workspace-side, editable copy of one stability rule parameter, together with the names of the
 * criteria that use it. The interface-based constructor copies the rule's name, description,
 * quantity type and default value, starts ParameterValue at that default, and derives Unit from
 * the quantity type. ToParameter builds a core parameter again from the name, description, default
 * value and quantity type only.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.HydroD.Analysis
{
    public class StabilityCriterionParameter : WorkspaceObject
    {
        private ScriptableList<string> stabilityCriteria;
        private string parameterName;
        private double parameterValue;
        /// <summary>
        /// This is stored apart from parameterValue, so the rule's default is still available after
        /// the value has been edited.
        /// </summary>
        private double defaultValue; 
        private string unit;
        private string description;
        private string quantityType;
        
        public StabilityCriterionParameter()
        { }

        public StabilityCriterionParameter(IStabilityCriterionParameter parameter)
        {
            parameterName = parameter.Name;
            // Both start equal: a default of 30 gives ParameterValue 30 and DefaultValue 30.
            parameterValue = defaultValue = parameter.DefaultValue;
            description = parameter.Description;
            quantityType = parameter.QuantityType;
            // A quantity type that GetUnit does not list, or a null one, leaves the unit null.
            unit = GetUnit(quantityType);
        }

        public StabilityCriterionParameter(IStabilityCriterionParameter parameter, string criterion)
            : this(parameter)
        {
            // Goes through the property so that the list is created before the criterion is added.
            StabilityCriteria.Add(criterion);
        }

        [Scriptable(true)]
        public ScriptableList<string> StabilityCriteria
        {
            // Created on first read, so the list exists even on objects made with the
            // parameterless constructor.
            get { return stabilityCriteria ??= new ScriptableList<string>(this, nameof(StabilityCriteria)); }
        }

        public IStabilityCriterionParameter ToParameter()
        {
            // Uses defaultValue, so an edited ParameterValue, the Unit and StabilityCriteria are
            // not carried into the result.
            return new GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityCriterionParameter(parameterName, description, defaultValue, quantityType);
        }

        /// <summary>
        /// Returns the appropriate unit string for the parameter, based on the specified quantity type
        /// </summary>
        public string GetUnit(string quantityType)
        {
            // The units the rules take their values in (angles in degrees, lever areas in metre radians).
            return quantityType switch
            {
                "Angle" => "deg", "Length" => "m", "Area" => "m2", "LengthArea" => "m rad", "Pressure" => "Pa", "Mass" => "kg",
                "Moment" => "N m", "Time" => "s", _ => null
            };
        }

        [DataMember]
        [Scriptable(true)]
        public string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value; }
        }

        [DataMember]
        [Scriptable(true)]
        public double ParameterValue
        {
            get { return parameterValue; }
            set { parameterValue = value; }
        }

        [Scriptable(true)]
        [DataMember]
        public double DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        [DataMember]
        [Scriptable(true)]
        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        [DataMember]
        [Scriptable(true)]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [DataMember]
        [Scriptable(true)]
        public string QuantityType
        {
            get { return quantityType; }
            // Setting this does not recompute Unit, because only the interface-based constructor
            // calls GetUnit.
            set { quantityType = value; }
        }
    }
}
