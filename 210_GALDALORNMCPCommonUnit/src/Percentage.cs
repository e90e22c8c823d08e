using GALDALOR.Brix.Units;
using System.ComponentModel;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// Percentage unit.
    /// </summary>
    [BaseUnit("%")]
    [DerivedQuantity(0, 0, 0)]
    [TypeConverter(typeof(QuantityTypeConverter<Percentage>))]
    public class Percentage : Quantity<Percentage>
    {
        /// <summary>
        /// The percent
        /// </summary>
        [UnitName("%")] public static readonly Percentage Hundredth = new Percentage(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="Percentage" /> class.
        /// </summary>
        public Percentage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Percentage" /> class.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public Percentage(double amount)
            : base(amount)
        {
        }

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The input unit accessor.</value>
        public override Percentage InputUnitAccessor => InputUnit;

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The display unit accessor.</value>
        public override Percentage DisplayUnitAccessor => DisplayUnit;

        /// <summary>
        /// The base unit is the percent itself with factor 1, so the stored amount is the number
        /// shown: 25 means 25 %, not 0.25.
        /// </summary>
        static Percentage()
        {
            InputUnit = Hundredth;
            DisplayUnit = Hundredth;
        }
    }
}
