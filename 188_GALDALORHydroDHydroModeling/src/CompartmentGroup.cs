using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Compartment group, for grouping of <see cref="Compartment"/> and applying various settings. 
    /// </summary>
    [RequiredParent(typeof(CompartmentContents))]
    public class CompartmentGroup : WorkspaceObject
    {
        private string name;
        private bool isAdjustable;

        /// <summary> Gets the container object of the compartment group.</summary>
        /// <returns>The <see cref="CompartmentContents"/> object found among the ancestors of this instance.</returns>
        public CompartmentContents GetCompartmentContents()
        {
            // Returns null when the parent is not a CompartmentContents, including when there is
            // no parent, so callers must check before use.
            return this.GetParent() as CompartmentContents;
        }

        /// <summary>
        /// Re-runs validation of IsAdjustable only; it leaves the stored value unchanged.
        /// </summary>
        internal void ValidateIsAdjustable()
        {
            this.ValidateProperty("IsAdjustable");
        }

        /// <summary> Gets or sets the name of the group.</summary>
        [DataMember]
        [Scriptable]
        public string Name
        {
            get { return name; }
            // Changing the name raises no model-invalid or update flags, so renaming a group
            // triggers no regeneration.
            set { SetValue(ref name, value, PropertyChangedFlags.None, "Name"); }
        }

        /// <summary> Gets or sets whether the group is adjustable when performing
        /// export to GMS.</summary>
        /// <remarks>Basically only compartments in non-adjustable compartment groups will be
        /// utilised when performing automatic adjustment of the model.</remarks>
        [DataMember]
        [Scriptable]
        public bool IsAdjustable
        {
            get { return isAdjustable; }
            // Like Name, this setter passes no ModelInvalid or Updateable flag.
            set { SetValue(ref isAdjustable, value, PropertyChangedFlags.None, "IsAdjustable"); }
        }
    }
}
