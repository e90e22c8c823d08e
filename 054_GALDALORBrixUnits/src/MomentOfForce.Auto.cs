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
    [BaseUnit("N*m")]
    [DerivedQuantity(1, 2, -2)]
    [TypeConverter(typeof(QuantityTypeConverter<MomentOfForce>))]
    public class MomentOfForce: Quantity<MomentOfForce>
    {
        // All units
        
        [UnitName("N*m")]
        public static readonly MomentOfForce NewtonMeter;
        
        /// <summary>
        /// A unit instance's amount is its size in newton meters, so one kilonewton meter is stored
        /// as 1000.
        /// </summary>
        [UnitName("kN*m")]
        public static readonly MomentOfForce KilonewtonMeter;
        
        [UnitName("lbf*ft")]
        public static readonly MomentOfForce PoundforceFoot;
        
        [UnitName("lbf*in")]
        public static readonly MomentOfForce PoundforceInch;
        
        
        public override MomentOfForce InputUnitAccessor {
            get {
                return Quantity<MomentOfForce>.InputUnit;
            }
        }
        
        public override MomentOfForce DisplayUnitAccessor {
            get {
                return Quantity<MomentOfForce>.DisplayUnit;
            }
        }
        
        /// <summary>
        /// Units are created before they are assigned as input and display unit, since those
        /// assignments read the fields just set.
        /// </summary>
        static MomentOfForce() {
            NewtonMeter = new MomentOfForce(1d);
            KilonewtonMeter = new MomentOfForce(1000d);
            PoundforceFoot = new MomentOfForce(1.35582d);
            // One pound-force inch is about a twelfth of a pound-force foot: 1.35582 / 12 is
            // roughly 0.112985.
            PoundforceInch = new MomentOfForce(0.11298482902760398d);
            Quantity<MomentOfForce>.InputUnit = NewtonMeter;
            Quantity<MomentOfForce>.DisplayUnit = NewtonMeter;
        }

        public MomentOfForce(): base()
        {
        }

        public MomentOfForce(double amount) : base(amount)
        {
        }
        
        /// <summary>
        /// Torque times an angle amount gives energy in joules; for 10 N*m over 2 rad the result is
        /// 20 J.
        /// </summary>
        public static Energy operator*(MomentOfForce m, Angle a)
        {
            return  m.Amount*a.Amount*Energy.Joule;
        }

        /// <summary>
        /// The amount is copied unchanged, because joules and newton meters share the same base
        /// scale.
        /// </summary>
        public static implicit operator MomentOfForce(Energy energy) 
        {
            return new MomentOfForce(energy.Amount);
        }
    }
}
