using GALDALOR.Brix.Units;
using System.ComponentModel;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// Slope unit.
    /// </summary>
    [BaseUnit("rad")]
    [DerivedQuantity(0, 0, 0)]
    [TypeConverter(typeof(QuantityTypeConverter<Slope>))]
    public class Slope : Quantity<Slope>
    {
        /// <summary>
        /// The milliradian
        /// </summary>
        [UnitName("mrad")] public static readonly Slope Milliradian = new Slope(0.001);

        /// <summary>
        /// The millimeter per meter
        /// </summary>
        [UnitName("mm/m")]
        public static readonly Slope MillimeterPerMeter = new Slope(0.001);

        /// <summary>
        /// The rad
        /// </summary>
        [UnitName("rad")] public static readonly Slope Radian = new Slope(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="Slope" /> class.
        /// </summary>
        public Slope()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Slope" /> class.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public Slope(double amount)
            : base(amount)
        {
        }

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The input unit accessor.</value>
        public override Slope InputUnitAccessor => InputUnit;

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The display unit accessor.</value>
        public override Slope DisplayUnitAccessor => DisplayUnit;
        
        /// <summary>
        /// Slopes are read and shown in radians by default; milliradian and mm/m share the factor
        /// 0.001, so 3 mm/m equals 3 mrad equals 0.003 rad.
        /// </summary>
        static Slope()
        {
            // The unit-settings defaults list milliradian first, but this class itself uses
            // radians wherever a display setting does not apply.
            InputUnit = Radian;
            DisplayUnit = Radian;
        }
    }
}
