using System.ComponentModel;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// VibratoryStress unit.
    /// </summary>
    [BaseUnit("N/m^2")]
    [DerivedQuantity(1, -1, -2)]
    [TypeConverter(typeof(QuantityTypeConverter<VibratoryStress>))]
    public class VibratoryStress : Quantity<VibratoryStress>
    {
        /// <summary>
        /// The newton per milimeter squared
        /// </summary>
        [UnitName("N/mm^2")]
        public static readonly VibratoryStress NewtonPerMilimeterSquared = new VibratoryStress (1e6);

        /// <summary>
        /// The Newton per meter squared
        /// </summary>
        [UnitName("N/m^2")]
        public static readonly VibratoryStress NewtonPerMeterSquared = new VibratoryStress(1);

        /// <summary>
        /// The PoundPerSquareInch
        /// </summary>
        [UnitName("PoundPerSquareInch")]
        public static readonly VibratoryStress PoundPerSquareInch = new VibratoryStress(6894.757);

        /// <summary>
        /// Initializes a new instance of the <see cref="VibratoryStress" /> class.
        /// </summary>
        public VibratoryStress()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VibratoryStress" /> class.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public VibratoryStress(double amount)
            : base(amount)
        {
        }

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The input unit accessor.</value>
        public override VibratoryStress InputUnitAccessor => InputUnit;

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The display unit accessor.</value>
        public override VibratoryStress DisplayUnitAccessor => DisplayUnit;

        /// <summary>
        /// The base is N/m^2, but values are read and shown in N/mm^2 by default; for example 1e6
        /// N/m^2 is shown as 1 N/mm^2.
        /// </summary>
        static VibratoryStress()
        {
            // The psi factor 6894.757 means that 1 psi equals about 0.0069 N/mm^2 in the default
            // display.
            InputUnit = NewtonPerMilimeterSquared;
            DisplayUnit = NewtonPerMilimeterSquared;
        }
    }
}
