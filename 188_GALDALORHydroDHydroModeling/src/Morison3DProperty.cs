/*
 * Stores one set of Morison element inputs as a concept that must sit under a Morison3DProperties
 * parent: a radius, plus drag and added-mass coefficients along x, y and z. Values enter through
 * the constructors or the scriptable properties. Every setter routes through SetValue with the
 * AffectsResults flag and the property's name, so an edit is reported as a change that touches
 * results. Validation attributes keep the radius above zero and each coefficient at zero or more.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Holds Morison properties
    /// </summary>
    [RequiredParent(typeof(Morison3DProperties))]
    public class Morison3DProperty : GALDALOR.Sesam.Commons.ConceptCore.Concept
    {
        #region constructors
        /// <summary>
        /// constructor
        /// </summary>
        public Morison3DProperty()
            : base()
        {
        }

        /// <summary>
        /// Only this constructor fills in defaults: radius 10 m, drag coefficients 0.7 and
        /// added-mass coefficients 1.0 on every axis. The parameterless constructor leaves each
        /// coefficient at 0.0, which still passes the zero-or-more checks.
        /// </summary>
        public Morison3DProperty(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // Set defaults
            this.radius = 10 * Length.Metre;
            // The drag defaults are equal on all three axes, so a new property acts the same in
            // every direction until it is edited.
            this.cdx = 0.7;
            this.cdy = 0.7;
            this.cdz = 0.7;
            this.cax = 1.0;
            this.cay = 1.0;
            this.caz = 1.0;
        }
        #endregion

        #region properties

        /// <summary>
        /// Radius is the only value with a strict lower bound: GreaterThan(0) rejects zero, while
        /// the coefficients allow it.
        /// </summary>
        private Length radius;
        /// <summary>
        /// morison radius
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [ValidNumber]
        [GreaterThan(0)]
        [Required]
        public Length Radius
        {
            get { return radius; }
            // The name string is passed to SetValue alongside the field, so keep it equal to the
            // property name when renaming the property.
            set { this.SetValue(ref radius, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, "Radius"); }
        }

        private double cdx;
        /// <summary>
        /// morison drag coefficient in x-direction
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [ValidNumber]
        [GreaterThanOrEqualTo(0)]
        [Required]
        public double Cdx
        {
            get { return cdx; }
            // As with Radius, a changed drag value is flagged as affecting results.
            set { this.SetValue(ref cdx, value, PropertyChangedFlags.AffectsResults, "Cdx"); }
        }

        private double cdy;
        /// <summary>
        /// morison drag coefficient in y-direction
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [ValidNumber]
        [GreaterThanOrEqualTo(0)]
        [Required]
        public double Cdy
        {
            get { return cdy; }
            set { this.SetValue(ref cdy, value, PropertyChangedFlags.AffectsResults, "Cdy"); }
        }

        private double cdz;
        /// <summary>
        /// morison drag coefficient in z-direction
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [ValidNumber]
        [GreaterThanOrEqualTo(0)]
        [Required]
        public double Cdz
        {
            get { return cdz; }
            set { this.SetValue(ref cdz, value, PropertyChangedFlags.AffectsResults, "Cdz"); }
        }

        private double cax;
        /// <summary>
        /// morison added mass coefficient in x-direction
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [ValidNumber]
        [GreaterThanOrEqualTo(0)]
        [Required]
        public double Cax
        {
            get { return cax; }
            // The added-mass setters follow the same pattern, and each coefficient is stored on
            // its own, so per-axis values can differ.
            set { this.SetValue(ref cax, value, PropertyChangedFlags.AffectsResults, "Cax"); }
        }

        private double cay;
        /// <summary>
        /// morison added mass coefficient in y-direction
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [ValidNumber]
        [GreaterThanOrEqualTo(0)]
        [Required]
        public double Cay
        {
            get { return cay; }
            set { this.SetValue(ref cay, value, PropertyChangedFlags.AffectsResults, "Cay"); }
        }

        private double caz;
        /// <summary>
        /// morison added mass coefficient in z-direction
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [ValidNumber]
        [GreaterThanOrEqualTo(0)]
        [Required]
        public double Caz
        {
            get { return caz; }
            // Caz completes the z pair with Cdz. Each value is validated alone, with no check
            // tying one axis to another.
            set { this.SetValue(ref caz, value, PropertyChangedFlags.AffectsResults, "Caz"); }
        }

        #endregion
    }
}
