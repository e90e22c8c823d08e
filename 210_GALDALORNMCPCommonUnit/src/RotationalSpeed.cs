using System.ComponentModel;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// Represents a unit of rotational speed. Derived dimension is defined as:
    /// Base Dimension | Base Measure 
    /// -----------------------------------------|------
    /// Mass| kg|   0
    /// Length| m|  0
    /// Time| s| -1
    /// Electric Current| I*s| 0
    /// Temperature| K| 
    /// Amount of Substance| mol| 
    /// Luminous Intensity| /|
    /// </summary>
    [DerivedQuantity(0, 0, -1)]
    [TypeConverter(typeof(QuantityTypeConverter<RotationalSpeed>))]
    [BaseUnit("rpm")]
    public class RotationalSpeed : Quantity<RotationalSpeed>
    {

        /// <summary>
        /// Revolutions per minute unit. 
        /// </summary>
        [UnitName("rpm")]
        public static readonly RotationalSpeed rpm;

        /// <summary>
        /// RotationalSpeed constructor.
        /// </summary>
        public RotationalSpeed()
        {
        }

        /// <summary>
        /// RotationalSpeed constructor.
        /// </summary>
        public RotationalSpeed(double amount)
            : base(amount)
        {
        }

        /// <summary>
        /// Returns the shared static InputUnit rather than a per-instance value, so it matches
        /// every other RotationalSpeed.
        /// </summary>
        public override RotationalSpeed InputUnitAccessor
        {
            get { return InputUnit; }
        }

        public override RotationalSpeed DisplayUnitAccessor
        {
            get { return DisplayUnit; }
        }

        /// <summary>
        /// rpm is the base unit, so its amount is 1. Any unit added later needs its size in rpm,
        /// for example 60 for one revolution per second.
        /// </summary>
        static RotationalSpeed()
        {
            rpm = new RotationalSpeed(1);
            // rpm is assigned first so that InputUnit and DisplayUnit never point at a null unit.
            InputUnit = rpm;
            DisplayUnit = rpm;
        }
    }
}
