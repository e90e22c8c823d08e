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
    [BaseUnit("s^2")]
    [TypeConverter(typeof(QuantityTypeConverter<TimeSquared>))]
    [DerivedQuantity(0, 0, 2)]
    public class TimeSquared: Quantity<TimeSquared>
    {
        // All units
        
        [UnitName("s^2")]
        public static readonly TimeSquared SecondSquared;
        
        
        /// <summary>
        /// The accessor returns the input unit shared by every TimeSquared.
        /// </summary>
        public override TimeSquared InputUnitAccessor {
            get {
                return Quantity<TimeSquared>.InputUnit;
            }
        }
        
        public override TimeSquared DisplayUnitAccessor {
            get {
                return Quantity<TimeSquared>.DisplayUnit;
            }
        }
        
        /// <summary>
        /// The square second is the base unit with amount 1; it must exist before becoming the
        /// shared input and display unit.
        /// </summary>
        static TimeSquared() {
            SecondSquared = new TimeSquared(1d);
            Quantity<TimeSquared>.InputUnit = SecondSquared;
            Quantity<TimeSquared>.DisplayUnit = SecondSquared;
        }

        public TimeSquared(): base()
        {
        }

        public TimeSquared(double amount) : base(amount)
        {
        }
    }
}
