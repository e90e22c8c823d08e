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
    [BaseUnit("m/s")]
    [DerivedQuantity(0, 1, -1)]
    [TypeConverter(typeof(QuantityTypeConverter<Velocity>))]
    public class Velocity: Quantity<Velocity>
    {
        // All units
        
        [UnitName("m/s")]
        public static readonly Velocity MeterPerSecond;

        /// <summary>
        /// Factors are in meters per second: 1 km/h is 1000 / 3600, about 0.27778 m/s.
        /// </summary>
        [UnitName("km/h")]
        public static readonly Velocity KilometerPerhour;

        [UnitName("knot")]
        public static readonly Velocity Knot;

        
        /// <summary>
        /// The accessor exposes the input unit shared by all Velocity instances.
        /// </summary>
        public override Velocity InputUnitAccessor {
            get {
                return Quantity<Velocity>.InputUnit;
            }
        }
        
        public override Velocity DisplayUnitAccessor {
            get {
                return Quantity<Velocity>.DisplayUnit;
            }
        }
        
        /// <summary>
        /// Knot is 1852 m per hour, 1852 / 3600 which is about 0.51444 m/s.
        /// </summary>
        static Velocity() {
            MeterPerSecond = new Velocity(1d);
            KilometerPerhour = new Velocity(0.2777777777777778d);
            Knot = new Velocity(0.5144444444444445d);
            Quantity<Velocity>.InputUnit = MeterPerSecond;
            Quantity<Velocity>.DisplayUnit = MeterPerSecond;
        }

        public Velocity(): base()
        {
        }

        public Velocity(double amount) : base(amount)
        {
        }
        
        /// <summary>
        /// Amounts are taken as base units, so 3 m/s for 4 s yields 12 meters.
        /// </summary>
        public static Length operator *(Velocity v, Time t)
        {
            return  v.Amount * t.Amount * Length.Meter;
        }
        
        /// <summary>
        /// A time amount of zero divides to infinity or NaN rather than throwing, since both
        /// operands are doubles.
        /// </summary>
        public static Acceleration operator /(Velocity v, Time t)
        {
            return  v.Amount / t.Amount * Acceleration.MeterPerSecondSquared;
        }
    }
}
