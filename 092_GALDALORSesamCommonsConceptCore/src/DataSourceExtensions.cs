using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using PropertyTools.DataAnnotations;



namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public static class DataSourceExtensions
    {
        /// <summary>
        /// Returns the type of items in this data source.
        /// </summary>
        /// <param name="ds">The DataSource.</param>
        public static Type GetItemsType(this DataSource ds)
        {
            // A null data source gives a null type instead of an exception.
            return ds!=null? GetItemsType(ds.Items): null;
        }

        /// <summary>
        /// Gets the type of the items.
        /// </summary>
        /// <param name="items">The items.</param>
        public static Type GetItemsType(this IEnumerable items)
        {
            if (items == null) return null;

            // The generic element type is reported when the sequence implements
            // IEnumerable<T>; an untyped collection reports object.
            try
            {
                return items.AsQueryable().ElementType;
            }
            catch (ArgumentException)
            {
                return typeof(object);
            }
        }

        /// <summary>
        /// Returns all property descriptors of the items in the data source.
        /// </summary>
        /// <param name="dataSource">The datasource.</param>
        /// <returns>IEnumerable of PropertyDescriptors, empty enumerable if datasource is empty or is null.</returns>
        public static IEnumerable<PropertyDescriptor> GetPropertyDescriptors(this DataSource dataSource)
        {
            return dataSource!= null ? GetPropertyDescriptors(dataSource.Items): new PropertyDescriptor[]{};
        }

        /// <summary>
        /// Returns all property descriptors of the items in a <see cref="System.Collections.IList"/>.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static IEnumerable<PropertyDescriptor> GetPropertyDescriptors(this IList items)
        {
            if (items == null) return new PropertyDescriptor[] { };

            // This is the declared element type, which may be an interface or base type of the
            // actual items.
            var elementType = items.GetItemsType();

            // Custom descriptors are per instance, so the first item's properties stand for the
            // whole list; an empty list falls back to the static type's properties.
            if (typeof(ICustomTypeDescriptor).IsAssignableFrom(elementType) && items.Cast<ICustomTypeDescriptor>().Any())
            {
                return items.Cast<ICustomTypeDescriptor>().First().GetProperties().Cast<PropertyDescriptor>();
            }
            // Reflection over the element type; for an untyped list this gives only the properties
            // of object.
            return TypeDescriptor.GetProperties(elementType).Cast<PropertyDescriptor>();
        }

        /// <summary>
        /// Get property descriptors to be used to display the content of this data source.
        /// </summary>
        /// <remarks>
        /// 1. Returns all property descriptors of the items in the data source.
        /// 2. Filter away non presentable items and properties
        /// 3. Sort the properties
        /// 
        /// Last updated: 2012.08.22
        /// </remarks>
        /// <param name="dataSource">The datasource.</param>
        /// <returns>IEnumerable of PropertyDescriptors, empty enumerable if datasource is empty or is null.</returns>
        public static IEnumerable<PropertyDescriptor> GetDataSourceProperties(this DataSource dataSource)
        {
            // A null data source yields an empty sequence rather than an exception, because
            // GetPropertyDescriptors handles null.
            return dataSource.GetPropertyDescriptors()
                .Where(p => !p.Attributes.Contains(new IgnoreInDataSourceAttribute())) //Check that it is not marked as uninteresting
                .OrderBy(TableColumnOrderAttribute.GetOrder); //Sort

        }

        /// <summary>
        /// Get property descriptors to be used to display the content of this data source.
        /// </summary>
        /// <param name="items">An IEnumerable with items</param>
        /// <returns> An IEnumerable of property descriptors</returns>
        public static IEnumerable<PropertyDescriptor> GetDataSourcePropertyDescriptors(this IEnumerable items)
        {
            // Same rules as GetPropertyDescriptors followed by GetDataSourceProperties, but this
            // overload accepts any IEnumerable instead of only an IList.
            if (items == null) return new PropertyDescriptor[] { };

            var elementType = items.GetItemsType();
            // Both checks are needed: the type test alone would call First on an empty list and
            // throw.
            if (typeof(ICustomTypeDescriptor).IsAssignableFrom(elementType) && items.Cast<ICustomTypeDescriptor>().Any())
            {
                return items.Cast<ICustomTypeDescriptor>().First().GetProperties().Cast<PropertyDescriptor>()
                    .Where(p => !p.Attributes.Contains(new IgnoreInDataSourceAttribute())) //Check that it is not marked as uninteresting
                    .OrderBy(TableColumnOrderAttribute.GetOrder); //Sort
            }

            return TypeDescriptor.GetProperties(elementType).Cast<PropertyDescriptor>()
                    .Where(p => !p.Attributes.Contains(new IgnoreInDataSourceAttribute())) //Check that it is not marked as uninteresting
                    .OrderBy(TableColumnOrderAttribute.GetOrder); //Sort
        }

    }
}
