namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;

    /// <summary>
    /// Name of another existing file property, pointing to the file which will determine the default extension.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Property)]
    public class DefaultExtensionPropertyAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the name of the reference property.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Names another file property whose file sets the default extension for this one. The name
        /// is stored unchecked.
        /// </summary>
        public DefaultExtensionPropertyAttribute(string propertyName)
        {
            this.PropertyName = propertyName;
        }
    }
}
