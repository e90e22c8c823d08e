namespace GALDALOR.Brix.Units
{
    using System;

    /// <summary>
    /// An attribute describing the dimensions of a quantity.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DerivedQuantityAttribute : Attribute
    {
        /// <summary>
        /// The default instance of the <see cref="DerivedQuantityAttribute"/> class with empty dimensions.
        /// </summary>
        public static readonly DerivedQuantityAttribute Default = new DerivedQuantityAttribute();
        
        /// <summary>
        /// Gets the Mass dimension.
        /// </summary>
        public int MassDimension { get; private set; }

        /// <summary>
        /// Gets the Length dimension.
        /// </summary>
        public int LengthDimension { get; private set; }

        /// <summary>
        /// Gets the Time dimension.
        /// </summary>
        public int TimeDimension { get; private set; }

        /// <summary>
        /// Gets the Temperature dimension.
        /// </summary>
        public int TemperatureDimension { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DerivedQuantityAttribute"/> class without the Dimensions of a quantity.
        /// </summary>
        public DerivedQuantityAttribute()
        {
            // All zeros marks a dimensionless quantity; IsDefaultAttribute is true only for this.
            this.MassDimension = 0;
            this.LengthDimension = 0;
            this.TimeDimension = 0;
            this.TemperatureDimension = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DerivedQuantityAttribute"/> class with the Dimensions of a quantity.
        /// </summary>
        /// <param name="massDimension">The Mass dimension of the quantity.</param>
        /// <param name="lengthDimension">The Length dimension of the quantity.</param>
        /// <param name="timeDimension">The Time dimension of the quantity.</param>
        public DerivedQuantityAttribute(int massDimension, int lengthDimension, int timeDimension)
        {
            this.MassDimension = massDimension;
            this.LengthDimension = lengthDimension;
            this.TimeDimension = timeDimension;
            // The three-argument form always leaves temperature at zero.
            this.TemperatureDimension = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DerivedQuantityAttribute"/> class with the Dimensions of a quantity.
        /// </summary>
        /// <param name="massDimension">The Mass dimension of the quantity.</param>
        /// <param name="lengthDimension">The Length dimension of the quantity.</param>
        /// <param name="timeDimension">The Time dimension of the quantity.</param>
        /// <param name="temparatureDimension">The Temperature dimension of the quantity.</param>
        public DerivedQuantityAttribute(int massDimension, int lengthDimension, int timeDimension, int temparatureDimension)
        {
            this.MassDimension = massDimension;
            this.LengthDimension = lengthDimension;
            this.TimeDimension = timeDimension;
            this.TemperatureDimension = temparatureDimension;
        }

        /// <summary>
        /// Returns a <see cref="System.Boolean">Boolean</see> value that indicates whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">An <see cref="System.Object">Object</see> to compare with this instance or a null reference (Nothing in Visual Basic).</param>
        /// <returns>
        /// <c>true</c> if obj is an instance of DerivedQuantityAttribute and equals the value of this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            DerivedQuantityAttribute quantity = obj as DerivedQuantityAttribute;

            if (quantity == null)
            {
                return false;
            }

            // All four exponents must match exactly. Equality here decides unit lookup and the
            // checks in ConvertTo, Max and Min.
            return
                (this.MassDimension == quantity.MassDimension) &&
                (this.LengthDimension == quantity.LengthDimension) &&
                (this.TimeDimension == quantity.TimeDimension) &&
                (this.TemperatureDimension == quantity.TemperatureDimension);
        }

        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // XOR of the exponents collides for permutations and cancelling pairs. For example,
            // (1,2,0,0) and (2,1,0,0) hash alike, which is allowed but weakens hashing.
            return 
                this.MassDimension.GetHashCode() ^ 
                this.LengthDimension.GetHashCode() ^ 
                this.TimeDimension.GetHashCode() ^ 
                this.TemperatureDimension.GetHashCode();
        }

        /// <summary>
        /// When overridden in a derived class, returns a value indicating whether this instance is equal to the default instance of the derived class.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is the default attribute for the class; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsDefaultAttribute()
        {
            return Equals(Default);
        }

        /// <summary>
        /// Raises the <see cref="DerivedQuantityAttribute"/> to the given power.
        /// </summary>
        /// <param name="a">Attribute.</param>
        /// <param name="p">The power.</param>
        /// <returns>The dimensions of a quantity raised to the given power.</returns>
        public static DerivedQuantityAttribute Pow(DerivedQuantityAttribute a, int p)
        {
            // Each exponent scales by p. For example, velocity (0,1,-1,0) cubed gives (0,3,-3,0).
            // There is no overflow check on the int products.
            return new DerivedQuantityAttribute(
                a.MassDimension * p,
                a.LengthDimension * p,
                a.TimeDimension * p,
                a.TemperatureDimension * p);
        }

        /// <summary>
        /// Square root a <see cref="DerivedQuantityAttribute"/>.
        /// </summary>
        /// <param name="a">Attribute.</param>
        /// <returns>The dimensions of a QuantityDerived of the square root of the quantity.</returns>
        /// <exception cref="ArgumentException">When one of the dimensions was odd.</exception>
        public static DerivedQuantityAttribute Sqrt(DerivedQuantityAttribute a)
        {
            // Checked here too, so direct callers get the same error as Quantity.Sqrt. The odd
            // test catches negatives, since -3 % 2 is -1.
            if ((a.LengthDimension % 2 != 0) ||
                (a.MassDimension % 2 != 0) ||
                (a.TimeDimension % 2 != 0) ||
                (a.TemperatureDimension % 2 != 0))
            {
                throw new ArgumentException(string.Format("Quantity.Sqrt: One of the dimensions of a dimensional quantity with dimensions {0} had odd dimension", a));
            }

            // Exact halving is guaranteed by the even check. For example, (2,-4,0,0) gives
            // (1,-2,0,0).
            return new DerivedQuantityAttribute(a.MassDimension / 2, a.LengthDimension / 2, a.TimeDimension / 2, a.TemperatureDimension / 2);
        }

        /// <summary>
        /// Multiplies two quantities dimensions together.
        /// </summary>
        /// <param name="a1">First quantity.</param>
        /// <param name="a2">Second quantity.</param>
        /// <returns>The dimensions of the product of the quantities.</returns>
        public static DerivedQuantityAttribute operator *(DerivedQuantityAttribute a1, DerivedQuantityAttribute a2)
        {
            // Multiplying quantities adds exponents. For example, mass (1,0,0,0) times
            // acceleration (0,1,-2,0) gives force (1,1,-2,0).
            return new DerivedQuantityAttribute(
                a1.MassDimension + a2.MassDimension,
                a1.LengthDimension + a2.LengthDimension,
                a1.TimeDimension + a2.TimeDimension,
                a1.TemperatureDimension + a2.TemperatureDimension);
        }

        /// <summary>
        /// Divides one quantity dimensions by another.
        /// </summary>
        /// <param name="a1">Dividend quantity.</param>
        /// <param name="a2">Divisor quantity.</param>
        /// <returns>The dimension of the fraction of the quantities.</returns>
        public static DerivedQuantityAttribute operator /(DerivedQuantityAttribute a1, DerivedQuantityAttribute a2)
        {
            // Dividing subtracts exponents. For example, length (0,1,0,0) over time (0,0,1,0)
            // gives (0,1,-1,0), and equal dimensions cancel to dimensionless.
            return new DerivedQuantityAttribute(
                a1.MassDimension - a2.MassDimension,
                a1.LengthDimension - a2.LengthDimension,
                a1.TimeDimension - a2.TimeDimension,
                a1.TemperatureDimension - a2.TemperatureDimension);
        }
    }
}
