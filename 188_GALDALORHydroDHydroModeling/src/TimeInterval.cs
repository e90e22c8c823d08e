using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class TimeInterval : QuantityInterval<Time>
    {
        /// <summary>
        /// Default constructor with default values.
        /// </summary>
        public TimeInterval()
        {
            // Only the step gets a default here; From and To keep whatever the base class gives
            // them.
            step = 1.0 * Time.Second;
        }

        /// <summary>
        /// Constructor with mandatory properties as parameters.
        /// </summary>
        public TimeInterval(Time from, Time to, Time step)
            : base(from, to, step)
        {
        }

        /// <summary>
        /// Overriding the lower limit keeps From at zero or above.
        /// </summary>
        public override Time FromLowerLimit { get => new Time(0); }
    }
}
