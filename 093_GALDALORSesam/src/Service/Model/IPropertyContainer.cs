/*
 * Contract for objects that hold named values, with lookup, read and write by property name.
 */
namespace GALDALOR.Sesam.Service.Model
{
    using System.Collections.Generic;

    public interface IPropertyContainer
    {
        IEnumerable<Property> Properties { get; }

        bool HasProperty(string propertyName);

        object GetProperty(string propertyName);

        void SetProperty(string propertyName, object value);
    }
}
