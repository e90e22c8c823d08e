using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// One parameter of a stability criterion, holding its name, value, default, unit, description
    /// and quantity type.
    /// </summary>
    public class StabilityCriterionParameter : WorkspaceObject
    {
        private ScriptableList<string> stabilityCriteria;
        private string parameterName;
        private double parameterValue;
        private double defaultValue; 
        private string unit;
        private string description;
        private string quantityType;
        
        public StabilityCriterionParameter()
        { }

        public StabilityCriterionParameter(IStabilityCriterionParameter parameter)
        { }

        /// <summary>
        /// Also takes the name of the criterion the parameter belongs to.
        /// </summary>
        public StabilityCriterionParameter(IStabilityCriterionParameter parameter, string criterion)
        { }

        /// <summary>
        /// Scriptable list of criterion names; it has no DataMember attribute, so it is not part of
        /// the data contract.
        /// </summary>
        [Scriptable(true)]
        public ScriptableList<string> StabilityCriteria
        {
            get { return null; }
        }

        /// <summary>
        /// Converts this workspace object back to the IStabilityCriterionParameter form.
        /// </summary>
        public IStabilityCriterionParameter ToParameter()
        {
            return null;
        }

        /// <summary>
        /// Returns the appropriate unit string for the parameter, based on the specified quantity type
        /// </summary>
        public string GetUnit(string quantityType)
        {
            return null;
        }

        /// <summary>
        /// The properties marked DataMember form the serialized state of the parameter.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public string ParameterName
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Held as a double; DefaultValue keeps the starting value alongside it.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public double ParameterValue
        {
            get { return 0; }
            set { }
        }

        [Scriptable(true)]
        [DataMember]
        public double DefaultValue
        {
            get { return 0; }
            set { }
        }

        [DataMember]
        [Scriptable(true)]
        public string Unit
        {
            get { return null; }
            set { }
        }

        [DataMember]
        [Scriptable(true)]
        public string Description
        {
            get { return null; }
            set { }
        }

        [DataMember]
        [Scriptable(true)]
        public string QuantityType
        {
            get { return null; }
            set { }
        }
    }
}
