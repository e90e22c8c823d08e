namespace GALDALOR.Brix.Units
{
    using System;

    /// <summary>
    /// An attribute describing the baseunit of a unit. This can be used to overwrite the baseunit when generated
    /// through the reflection interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class BaseUnitAttribute : Attribute
    {
        /// <summary>
        /// The default instance of the <see cref="BaseUnitAttribute"/> class with an empty unit name.
        /// </summary>
        public static readonly BaseUnitAttribute Default = new BaseUnitAttribute();
        
        /// <summary>
        /// Gets the baseunit of the unit.
        /// </summary>
        public string BaseUnit { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseUnitAttribute"/> class without a baseunit.
        /// </summary>
        public BaseUnitAttribute()
        {
            // The default instance has a null BaseUnit, and IsDefaultAttribute compares against
            // it.
            this.BaseUnit = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseUnitAttribute"/> class with a baseunit.
        /// </summary>
        /// <param name="baseUnit">The baseunit description of the attribute.</param>
        public BaseUnitAttribute(string baseUnit)
        {
            this.BaseUnit = baseUnit;
        }

        /// <summary>
        /// Returns a <see cref="System.Boolean">Boolean</see> value that indicates whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">An <see cref="System.Object">Object</see> to compare with this instance or a null reference (Nothing in Visual Basic).</param>
        /// <returns>
        /// <c>true</c> if obj is an instance of BaseUnitAttribute and equals the value of this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // This is the Attribute base equality, which compares field values by reflection, so
            // two instances with the same BaseUnit are equal.
            return base.Equals(obj);
        }

        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // A null BaseUnit hashes to 0, matching Equals for the default instance.
            return this.BaseUnit == null ? 0 : this.BaseUnit.GetHashCode();
        }

        /// <summary>
        /// When overridden in a derived class, returns a value indicating whether this instance is equal to the default instance of the derived class.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is the default attribute for the class; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsDefaultAttribute()
        {
            // True only when BaseUnit is null, as in Default.
            return Equals(Default);
        }
    }
}
