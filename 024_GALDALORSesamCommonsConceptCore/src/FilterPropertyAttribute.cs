/*
 * Property attribute that records the name of another property, passed to its constructor, as
 * PropertyName.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;

    [AttributeUsage(System.AttributeTargets.Property)]
    public class FilterPropertyAttribute : Attribute
    {
        public FilterPropertyAttribute(string propertyName)
        {
            this.PropertyName = propertyName;
        }

        public string PropertyName { get; set; }
    }
}
