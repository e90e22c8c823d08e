using System;
using System.ComponentModel;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// Viscosity unit.
    /// </summary>
    [BaseUnit("m^2/s")]
    [DerivedQuantity(0, 2, -1)]
    [TypeConverter(typeof(QuantityTypeConverter<Viscosity>))]
    [Serializable]
    public class Viscosity : Quantity<Viscosity>
    {
        /// <summary>
        /// The millimeter squared per second
        /// </summary>
        [UnitName("mm^2/s")] public static readonly Viscosity MillimeterSquaredPerSecond = new Viscosity(1e-6);

        /// <summary>
        /// The meter squared per second
        /// </summary>
        [UnitName("m^2/s")] public static readonly Viscosity MeterSquaredPerSecond = new Viscosity(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="Viscosity" /> class.
        /// </summary>
        public Viscosity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Viscosity" /> class.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public Viscosity(double amount)
            : base(amount)
        {
        }

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The input unit accessor.</value>
        public override Viscosity InputUnitAccessor => InputUnit;

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The display unit accessor.</value>
        public override Viscosity DisplayUnitAccessor => DisplayUnit;
        
        /// <summary>
        /// Viscosity values are read and shown in mm^2/s by default; for example an amount of 1e-6
        /// in the base unit m^2/s is shown as 1 mm^2/s.
        /// </summary>
        static Viscosity()
        {
            // Both units are set after the static fields above are initialized, so the unit
            // referenced here is already built.
            InputUnit = MillimeterSquaredPerSecond;
            DisplayUnit = MillimeterSquaredPerSecond;
        }
    }
}
