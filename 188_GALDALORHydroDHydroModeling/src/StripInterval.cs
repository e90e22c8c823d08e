using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// This strip interval has the lower limit is set to be negative infinity to save the 
    /// full functionality of the interval. Therefore, this support the user to set the negative zero.
    /// </summary>
    public class StripInterval : LengthInterval
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StripInterval"/> class.
        /// </summary>
        public StripInterval()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StripInterval"/> class.
        /// </summary>
        /// <param name="from"> The lower limit. </param>
        /// <param name="to"> The upper limit. </param>
        /// <param name="step"> The step to be used. </param>
        public StripInterval(
            Length from, Length to, Length step):base(from, to, step)
        {
        }

        /// <summary>
        /// Gets limit to set negative infinity to save the full functionality
        /// of the interval.
        /// </summary>
        public override Length FromLowerLimit
        {
            // Overriding only the lower limit leaves any lower bound below zero unrestricted, so a
            // strip can start at negative zero or any negative position; the upper limit and step
            // stay as the base class defines them.
            get
            {
                // A length of negative infinity compares below every finite length, so no finite
                // start value can fall under this limit.
                return new Length(double.NegativeInfinity);
            }
        }
    }
}
