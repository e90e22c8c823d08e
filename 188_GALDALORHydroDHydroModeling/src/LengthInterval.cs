/*
 * Interval of Length values on the generic QuantityInterval base, with a 10 metre default step and
 * a FromLowerLimit of zero length.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class LengthInterval : QuantityInterval<Length>
    {
        public LengthInterval()
        {
            this.step = 10 * Length.Metre;
        }
        public LengthInterval(Length from, Length to, Length step) : base(from, to, step)
        {
        }

        public override Length FromLowerLimit => new Length(0);
    }
}
