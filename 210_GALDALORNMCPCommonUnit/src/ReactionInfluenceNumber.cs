using GALDALOR.Brix.Units;
using System.ComponentModel;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// ReactionInfluenceNumber unit.
    /// </summary>
    [BaseUnit("NewtonPerMillimeter")]
    [DerivedQuantity(0, -1, 0)]
    [TypeConverter(typeof(QuantityTypeConverter<ReactionInfluenceNumber>))]
    public class ReactionInfluenceNumber : Quantity<ReactionInfluenceNumber>
    {
        /// <summary>
        /// The NewtonPerMillimeter
        /// </summary>
        [UnitName("N/mm")]
        public static readonly ReactionInfluenceNumber NewtonPerMillimeter = new ReactionInfluenceNumber(1.0);

        /// <summary>
        /// The KilonewtonPerMillimeter
        /// </summary>
        [UnitName("kN/mm")]
        public static readonly ReactionInfluenceNumber KilonewtonPerMillimeter = new ReactionInfluenceNumber(1000.0);


        /// <summary>
        /// Initializes a new instance of the <see cref="ReactionInfluenceNumber" /> class.
        /// </summary>
        public ReactionInfluenceNumber()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReactionInfluenceNumber" /> class.
        /// </summary>
        /// <param name="amount">The amount.</param>
        public ReactionInfluenceNumber(double amount)
            : base(amount)
        {
        }

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The input unit accessor.</value>
        public override ReactionInfluenceNumber InputUnitAccessor => InputUnit;

        /// <summary>
        /// Overload this in derived classes to return the proper class
        /// </summary>
        /// <value>The display unit accessor.</value>
        public override ReactionInfluenceNumber DisplayUnitAccessor => DisplayUnit;

        /// <summary>
        /// Input and display both default to N/mm, the base unit, so the amounts stay as they are;
        /// a stiffness of 2 kN/mm is held as 2000 in that base.
        /// </summary>
        static ReactionInfluenceNumber()
        {
            // This class is the unit for the reaction-influence-number stiffness category, so
            // values in that category are entered and shown in N/mm unless the user picks kN/mm.
            InputUnit = NewtonPerMillimeter;
            DisplayUnit = NewtonPerMillimeter;
        }
    }
}
