namespace GALDALOR.Brix.Units
{
    using System;
    using System.ComponentModel;


    /// <summary>
    /// This class and all its members are pre-generated. 
    /// In case you need to alter any part of this class or its members, 
    /// please do not forget to deactivate code generation
    /// on this class, otherwise you will lose your modifications
    /// if the class is modified
    /// </summary>
    [global::System.Serializable]
    [BaseUnit("m^2/s")]
    [TypeConverter(typeof(QuantityTypeConverter<KinematicViscosity>))]
    [DerivedQuantity(0, 2, -1)]
    public class KinematicViscosity: Quantity<KinematicViscosity>
    {
        // All units
        
        [UnitName("m^2/s")]
        public static readonly KinematicViscosity MeterSquaredPerSecond;
        
        
        /// <summary>
        /// The accessor returns the unit shared by every KinematicViscosity, so instances read the
        /// static input unit rather than holding their own.
        /// </summary>
        public override KinematicViscosity InputUnitAccessor {
            get {
                return Quantity<KinematicViscosity>.InputUnit;
            }
        }
        
        public override KinematicViscosity DisplayUnitAccessor {
            get {
                return Quantity<KinematicViscosity>.DisplayUnit;
            }
        }
        
        /// <summary>
        /// Each unit stores its size in square meters per second, so the base unit has amount 1;
        /// the shared input and display units must be set after it exists.
        /// </summary>
        static KinematicViscosity() {
            MeterSquaredPerSecond = new KinematicViscosity(1d);
            Quantity<KinematicViscosity>.InputUnit = MeterSquaredPerSecond;
            Quantity<KinematicViscosity>.DisplayUnit = MeterSquaredPerSecond;
        }

        public KinematicViscosity(): base()
        {
        }

        public KinematicViscosity(double amount) : base(amount)
        {
        }
    }
}
