using System.ComponentModel;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// Represents a unit of rate of energy. Derived dimension is defined as:
    /// Base Dimension | Base Measure 
    /// -----------------------------------------|------
    /// Mass| kg|   1
    /// Length| m|  2
    /// Time| s| -3
    /// Electric Current| I*s| 0
    /// Temperature| K| 
    /// Amount of Substance| mol| 
    /// Luminous Intensity| cd |
    /// </summary>
    [DerivedQuantity(1, 2, -3)]
    [TypeConverter(typeof(QuantityTypeConverter<RateOfEnergy>))]
    [BaseUnit("W")]
    public class RateOfEnergy : Quantity<RateOfEnergy>
    {
        /// <summary>
        /// W unit. 
        /// </summary>
        [UnitName("W")]
        public static readonly RateOfEnergy W;

        /// <summary>
        /// kW unit. 
        /// </summary>
        [UnitName("kW")]
        public static readonly RateOfEnergy kW;

        /// <summary>
        /// Horsepower unit.
        /// </summary>
        [UnitName("horsepower")]
        public static readonly RateOfEnergy hP;

        /// <summary>
        /// RateOfEnergy constructor.
        /// </summary>
        public RateOfEnergy()
        {
        }

        /// <summary>
        /// RateOfEnergy constructor.
        /// </summary>
        public RateOfEnergy(double amount)
            : base(amount)
        {
        }

        /// <summary>
        /// Returns the static InputUnit, so every instance reports the same input unit, W unless
        /// changed after the static constructor runs.
        /// </summary>
        public override RateOfEnergy InputUnitAccessor
        {
            get { return InputUnit; }
        }

        public override RateOfEnergy DisplayUnitAccessor
        {
            get { return DisplayUnit; }
        }

        /// <summary>
        /// Each amount is the size of that unit in W, the base unit. For example, 2 kW is 2 x 1000
        /// = 2000 W, and 1 horsepower is 745.7 W.
        /// </summary>
        static RateOfEnergy()
        {
            W = new RateOfEnergy(1.0);
            kW = new RateOfEnergy(1000.0);
            hP = new RateOfEnergy(745.7);

            // The input and display units are set only after the unit fields exist, so they always
            // point at an initialized unit.
            InputUnit = W;
            DisplayUnit = W;
        }
    }
}
