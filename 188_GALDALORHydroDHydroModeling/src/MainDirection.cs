/*
 * Holds one angle for a concept that requires a Directions parent; writes to Angle go through
 * SetValue with the AffectsResults flag rather than setting the field directly.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(Directions))]
    public class MainDirection : Concept
    {
        public MainDirection() : base()
        {}

        public MainDirection(CompositeConcept parent, string name) : base(parent, name)
        { }

        private Angle angle;

        [Scriptable(true)]
        public Angle Angle
        {
            get => this.angle;
            set
            {
                this.SetValue(ref this.angle, value, nameof(this.Angle), PropertyChangedFlags.AffectsResults);
            }
        }
    }
}
