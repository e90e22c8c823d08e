namespace GALDALOR.Brix.Units
{
    using System;

    /// <summary>
    /// An attribute describing the name of a unit. This can be used to overwrite the display name of the unit when generated
    /// through the reflection interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UnitNameAttribute : Attribute
    {
        /// <summary>
        /// The default instance of the <see cref="UnitNameAttribute"/> class with an empty unit name.
        /// </summary>
        public static readonly UnitNameAttribute Default = new UnitNameAttribute();
        
        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        public string UnitName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitNameAttribute"/> class without the name of a unit.
        /// </summary>
        public UnitNameAttribute()
        {
            // Null marks "no name given"; IsDefaultAttribute is true only in this state.
            this.UnitName = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitNameAttribute"/> class with the name of a unit.
        /// </summary>
        /// <param name="unitName">The name description of the attribute.</param>
        public UnitNameAttribute(string unitName)
        {
            this.UnitName = unitName;
        }

        /// <summary>
        /// Returns a <see cref="System.Boolean">Boolean</see> value that indicates whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">An <see cref="System.Object">Object</see> to compare with this instance or a null reference (Nothing in Visual Basic).</param>
        /// <returns>
        /// <c>true</c> if obj is an instance of UnitNameAttribute and equals the value of this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            UnitNameAttribute other = obj as UnitNameAttribute;
            // string.Equals is ordinal and case-sensitive, and treats two null names as equal.
            return other != null && string.Equals(this.UnitName, other.UnitName);
        }

        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Consistent with Equals: equal names give equal hashes, and a null name gives 0.
            return this.UnitName == null ? 0 : this.UnitName.GetHashCode();
        }

        /// <summary>
        /// When overridden in a derived class, returns a value indicating whether this instance is equal to the default instance of the derived class.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is the default attribute for the class; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsDefaultAttribute()
        {
            // True only when UnitName is null.
            return Equals(Default);
        }
    }
}
