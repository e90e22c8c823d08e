using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Constraints;
using GALDALOR.HydroD.Core;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Collections.Specialized;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// A class to save a derived surface extent constraint.
    /// </summary>
    public class SurfaceConstraint : WorkspaceObject
    {
        private string constraintId;
        private string name; 

        PlanarConstraint constraint;

        ScriptableList<ConstraintDomain> _constraintDomains;

        /// <summary>
        /// The constraint name shown in the constraint list box, corresponding to
        /// the UI naming.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        /// <summary>
        /// Matches the name of the built-in constraint that this instance
        /// represents.
        /// </summary>
        [ItemsSourceProperty("Constraints")]
        [XmlIgnore()]
        [DataMember]
        [Scriptable(true)]
        [SelectedValuePath("DisplayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets all Domains to which the constraint will be applied.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public IList<ConstraintDomain> ConstraintDomains
        {
            get
            {
                // Returns the same list instance as AppliesTo, so the selectable items and the
                // current selection are one collection.
                return _constraintDomains;
            }
        }

        /// <summary>
        /// Set/Get all Domains to which the constraint will be applied.
        /// </summary>
        [MultipleSelection()]
        [Scriptable(true)]
        [ItemsSourceProperty("ConstraintDomains")]
        [DataMember]
        public ScriptableList<ConstraintDomain> AppliesTo
        {
            // Getter and setter share the list that ConstraintDomains exposes; assigning a new
            // list here replaces what ConstraintDomains returns as well.
            get { return _constraintDomains; }
            set { SetProperty(ref _constraintDomains, value); }
        }

        /// <summary>
        /// Constructor required by the domain concept manager.
        /// </summary>
        public SurfaceConstraint()
        {
            // Created here so AppliesTo and ConstraintDomains are non-null after construction
            // unless a caller assigns null.
            _constraintDomains = new ScriptableList<ConstraintDomain>();
            _constraintDomains.CollectionChanged += OnConstraintDomainsChanged;
        }

        private void OnConstraintDomainsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
        }

        ///<summary>
        /// The constraint domain of the PlanarConstraint.
        /// </summary>
        public ConstraintDomain ConstraintDomain
        {
            get
            {
                // OR-combines every selected domain into one flag value, so selecting A and B
                // gives A | B. The seed is default(ConstraintDomain), so an empty selection yields
                // the zero value.
                var constraintDomain = (from domain in _constraintDomains select domain).Aggregate(default(ConstraintDomain), (current, cd) => current | cd);
                return constraintDomain;
            }
        }
        
        /// <summary>
        /// All supported constraint types.
        /// </summary>
        [XmlIgnore()]
        public IEnumerable<PlanarConstraint> Constraints
        {
            get
            {
                // Recomputed on every read from the current AppliesTo selection, so the offered
                // constraints follow any change to the selected domains.
                return SurfaceConstraintUtilities.GetConstraintsForDomains(ConstraintDomain);
            }
        }
        /// <summary>
        /// For editing purposes only.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public string ConstraintId
        {
            get { return constraintId; }
            set { SetProperty(ref constraintId, value); }
        }

        [XmlIgnore()]
        public PlanarConstraint Constraint 
        { 
            get { return constraint; }
            // Only code inside this class can assign the constraint.
            private set { SetProperty(ref constraint, value); }
        }

        /// <summary>
        /// Description of constraint from object
        /// </summary>
        public string Description
        {
            get
            {
                return constraint != null ? constraint.Description : null;
            }
        }

        public bool Equals(SurfaceConstraint other)
        {
            return true;
        }
    }
}
