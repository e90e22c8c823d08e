using System.ComponentModel;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// Unit of TVC Damping. Derived dimension is defined as:
    /// Base Dimension | Base Measure 
    /// -----------------------------------------|------
    /// Mass| kg|   1
    /// Length| m|  2
    /// Time| s| -1
    /// Electric Current| I*s| 0
    /// Temperature| K| 
    /// Amount of Substance| mol| 
    /// Luminous Intensity| /|
    /// </summary>
    [BaseUnit("N*s*m/rad")]
    [TypeConverter(typeof(QuantityTypeConverter<TvcDamping>))]
    [DerivedQuantity(1,2,-1)]
    public class TvcDamping : Quantity<TvcDamping>
    {
        /// <summary>
        /// N.s.m/rad unit. 
        /// </summary>
        [UnitName("N*s*m/rad")]
        public static readonly TvcDamping N_s_m_per_rad;

        /// <summary>
        /// lbf.s.in/rad unit. 
        /// </summary>
        [UnitName("lbf*s*in/rad")]
        public static readonly TvcDamping lbf_s_inch_per_rad;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TvcDamping()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TvcDamping(double amount)
            : base(amount)
        {
        }

        /// <summary>
        /// Returns the shared static InputUnit, which every TvcDamping instance reads in common.
        /// </summary>
        public override TvcDamping InputUnitAccessor
        {
            get { return InputUnit; }
        }

        public override TvcDamping DisplayUnitAccessor
        {
            get { return DisplayUnit; }
        }

        /// <summary>
        /// Amounts are the size of each unit in N*s*m/rad. For example, 10 lbf*s*in/rad is 10 x
        /// 0.112984829027604, about 1.1298 N*s*m/rad.
        /// </summary>
        static TvcDamping()
        {
            N_s_m_per_rad = new TvcDamping(1);
            lbf_s_inch_per_rad = new TvcDamping(0.112984829027604);
            // Input and display both default to the base unit. They are assigned after the unit
            // fields so that neither one is null.
            InputUnit = N_s_m_per_rad;
            DisplayUnit = N_s_m_per_rad;
        }
    }
}
