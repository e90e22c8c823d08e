/*
 * Describes one dictionary entry of a ResultObject, reading and writing it through the object's
 * indexer under the descriptor's name; any other component fails the cast.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class ResultPropertyDescriptor : PropertyDescriptor
    {
        private readonly Type propertyType;

        /// <summary>
        /// The property type is fixed when the descriptor is made, so it reflects the value at that
        /// moment.
        /// </summary>
        public ResultPropertyDescriptor(string key, Type propertyType) : base(key, null)
        {
            this.propertyType = propertyType;
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return typeof(ResultObject);
            }
        }

        public override Type PropertyType
        {
            get
            {
                return propertyType;
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override object GetValue(object component)
        {
            return ((ResultObject)component)[Name];
        }

        /// <summary>
        /// Resetting stores null rather than removing the key, so the property stays listed and its
        /// next descriptor reports type object.
        /// </summary>
        public override void ResetValue(object component)
        {
            ((ResultObject)component)[Name] = null;
        }

        public override void SetValue(object component, object value)
        {
            ((ResultObject)component)[Name] = value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
