/*
 * Holds one range of angles as a start, an end and a spacing, each a QuantityTypes.Angle stored
 * through the base SetValue and flagged as affecting results. The attributes require finite
 * values, a step above zero and an end no smaller than the start. Because To is checked against
 * From, a change to From also raises the change event for To, so To's rule is evaluated again.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.Linq;
using System.Runtime.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
    public class AngleInterval : WorkspaceObject, IAngleInterval
    {
        private QuantityTypes.Angle from;

        private QuantityTypes.Angle to;

        private QuantityTypes.Angle step;

        public AngleInterval()
        {
        }

        /// <summary>
        /// Assigns through the properties in the order From, To, Step, so each value goes through
        /// SetValue exactly as a later edit would.
        /// </summary>
        public AngleInterval(QuantityTypes.Angle from, QuantityTypes.Angle to, QuantityTypes.Angle step)
        {
            From = from;
            To = to;
            Step = step;
        }

        [DataMember]
        [Scriptable(true)]
        [ValidNormalNumber]
        public QuantityTypes.Angle From
        {
            get
            {
                return this.from;
            }
            set
            {
                // When SetValue reports a change, To is announced as well, because its
                // GreaterThanOrEqualToValueOf("From") rule depends on this value. For example,
                // moving From from 0 to 90 degrees while To is 45 makes To invalid without To
                // itself changing.
                if (base.SetValue<QuantityTypes.Angle>(ref this.from, value, PropertyChangedFlags.AffectsResults, "From"))
                {
                    base.RaisePropertyChanged("To");
                }
            }
        }

        [DataMember]
        [GreaterThanOrEqualToValueOf("From")]
        [Scriptable(true)]
        [ValidNormalNumber]
        public QuantityTypes.Angle To
        {
            get
            {
                return this.to;
            }
            set
            {
                base.SetValue<QuantityTypes.Angle>(ref this.to, value, PropertyChangedFlags.AffectsResults, "To");
            }
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true)]
        [ValidNormalNumber]
        public QuantityTypes.Angle Step
        {
            get
            {
                return this.step;
            }
            set
            {
                base.SetValue<QuantityTypes.Angle>(ref this.step, value, PropertyChangedFlags.AffectsResults, "Step");
            }
        }
    }
}
