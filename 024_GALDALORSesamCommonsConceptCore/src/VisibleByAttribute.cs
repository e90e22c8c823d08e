using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Identifies a property that this property becomes visible by.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class VisibleByAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisibleByAttribute"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public VisibleByAttribute(string propertyName)
        {
            PropertyName = propertyName;
            // With only a name given, the property becomes visible when the named property equals
            // true.
            PropertyValue = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisibleByAttribute"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        public VisibleByAttribute(string propertyName, object propertyValue)
        {
            // The value is stored as an object, so matching depends on how the caller compares it
            // with the named property's current value.
            PropertyName = propertyName;
            PropertyValue = propertyValue;
        }

        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public object PropertyValue { get; set; }
    }
}
