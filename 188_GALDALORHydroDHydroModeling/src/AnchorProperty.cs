/*
 * Holds an anchor line's physical inputs as unit-carrying quantities: pretension, vertical and
 * horizontal stiffness, and the angle at the sea surface. Only the parented constructor sets
 * starting values; the parameterless one leaves the fields at their type defaults. Changes to
 * tension and stiffness flag results only, while a change to the angle also flags rendering,
 * because the line geometry depends on it.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(AnchorProperties))]
    public class AnchorProperty : Concept
    {
        private Force preTension;
        private Stiffness verticalStiffness;
        private Stiffness horizontalStiffness;
        private Angle angleSeaSurface;

        public AnchorProperty()
        {
        }

        public AnchorProperty(CompositeConcept parent, string name) : base(parent, name)
        {
            // The defaults are zero tension, 1 N/m stiffness in both directions and 40 deg at the
            // sea surface. All of them satisfy the GreaterThanOrEqualTo(0) rules, so a newly
            // created property passes validation.
            preTension = 0.0 * Force.Newton;
            verticalStiffness = 1.0 * Stiffness.NewtonPerMetre;
            horizontalStiffness = 1.0 * Stiffness.NewtonPerMetre;
            angleSeaSurface = 40.0 * Angle.Degree;
        }

        [DataMember]
        [Scriptable(true)]
        [Required]
        [GreaterThanOrEqualTo(0.0)]
        public Force PreTension
        {
            get
            {
                return preTension;
            }
            set
            {
                // Only results are flagged here, so changing the tension does not trigger a
                // redraw.
                SetValue(ref preTension, value, PropertyChangedFlags.AffectsResults, nameof(PreTension));
            }
        }

        [DataMember]
        [Scriptable(true)]
        [Required]
        [GreaterThanOrEqualTo(0)]
        public Stiffness VerticalStiffness
        {
            get
            {
                return verticalStiffness;
            }
            set
            {
                // The Stiffness quantity keeps its own unit; the lower bound of 0 allows zero
                // stiffness but rejects negative values.
                SetValue(ref verticalStiffness, value, PropertyChangedFlags.AffectsResults, nameof(VerticalStiffness));
            }
        }

        [DataMember]
        [Scriptable(true)]
        [Required]
        [GreaterThanOrEqualTo(0)]
        public Stiffness HorizontalStiffness
        {
            get
            {
                return horizontalStiffness;
            }
            set
            {
                SetValue(ref horizontalStiffness, value, PropertyChangedFlags.AffectsResults, nameof(HorizontalStiffness));
            }
        }

        /// <summary>
        /// This angle has no range attribute, only Required, so any angle value passes validation.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [Required]
        public Angle AngleSeaSurface
        {
            get
            {
                return angleSeaSurface;
            }
            set
            {
                // This is the only property on this type that also flags rendering.
                SetValue(ref angleSeaSurface, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, nameof(AngleSeaSurface));
            }
        }
    }
}
