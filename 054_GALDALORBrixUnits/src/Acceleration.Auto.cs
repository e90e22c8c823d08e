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
    [DerivedQuantity(0, 1, -2)]
    [BaseUnit("m/s^2")]
    [TypeConverter(typeof(QuantityTypeConverter<Acceleration>))]
    public class Acceleration: Quantity<Acceleration>
    {
        // All units

        [UnitName("m/s^2")]
        public static readonly Acceleration MeterPerSecondSquared;

        /// <summary>
        /// Amounts are in meters per second squared; one foot per second squared is stored as about
        /// 0.3048.
        /// </summary>
        [UnitName("ft/s^2")]
        public static readonly Acceleration FootPerSecondSquared;

        [UnitName("G")]
        public static readonly Acceleration StandardGravity;


        /// <summary>
        /// The accessor returns the input unit shared by every Acceleration.
        /// </summary>
        public override Acceleration InputUnitAccessor
        {
            get
            {
                return Quantity<Acceleration>.InputUnit;
            }
        }

        public override Acceleration DisplayUnitAccessor
        {
            get
            {
                return Quantity<Acceleration>.DisplayUnit;
            }
        }

        /// <summary>
        /// Units are built before they become the shared input and display units.
        /// </summary>
        static Acceleration()
        {
            MeterPerSecondSquared = new Acceleration(1d);
            FootPerSecondSquared = new Acceleration(0.3047987d);
            // G is standard gravity, 9.80665 m/s^2, so 2 G is stored as 19.6133.
            StandardGravity = new Acceleration(9.80665d);
            Quantity<Acceleration>.InputUnit = MeterPerSecondSquared;
            Quantity<Acceleration>.DisplayUnit = MeterPerSecondSquared;
        }

        public Acceleration() : base()
        {
        }

        public Acceleration(double amount) : base(amount)
        {
        }

        /// <summary>
        /// An acceleration of 2 m/s^2 over 5 s gives a velocity of 10 m/s.
        /// </summary>
        public static Velocity operator *(Acceleration a, Time t)
        {
            return a.Amount * t.Amount * Velocity.MeterPerSecond;
        }
    }
}
