using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The data source.
    /// </summary>
    public class DataSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataSource"/> class.
        /// </summary>
        public DataSource()
        {
            CanPlot = false;
        }

        /// <summary>
        /// List of items.
        /// </summary>
        public IList Items { get; set; }

      /// <summary>
      /// List of items including items not generated within the context of the current step/event.
      /// </summary>
      public IList TotalItems { get; set; }

        /// <summary>
        /// Child DataSources. Used to maintain hierarchical relationship.
        /// </summary>
        public IList<DataSource> GroupItems { get; set; }

        /// <summary>
        /// Name attribute.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Title attribute.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// True if the DataSource/DataSourceExtensions should generate a PlotterDataSource.
        /// </summary>
        public bool CanPlot { get; set; }

        /// <summary>
        /// Full type name of the Items list.
        /// </summary>
        public string ItemTypeName
        {
            get
            {
                // A null Items list yields a null type name rather than an exception.
                if (Items == null)
                {
                    return null;
                }

                var itemsType = Items.GetType();
                // The element type comes from the runtime list type, so an untyped list such as
                // ArrayList reports whatever element type the helper resolves for it, not the
                // types of the stored objects.
                var elementType = TypeExtensions.GetListElementType(itemsType);
                return elementType.FullName;
            }
        }

        /// <summary>
        /// Returns concatenated enumerable of Items and TotalItems.
        /// </summary>
        public IEnumerable AllItems
        {
            get
            {
                // When TotalItems is set the result is a lazy concatenation with Items first, so
                // Items must also be non-null or enumeration throws.
                if (TotalItems != null)
                {
                    return Items.Cast<object>().Concat(TotalItems.Cast<object>());
                }

                // Without TotalItems the Items list itself is returned, which may be null.
                return Items;
            }
        }

        /// <summary>
        /// Presents the data source as a string.
        /// </summary>
        /// <returns>The title of the data source.</returns>
        public override string ToString()
        {
            return Title;
        }
    }

    /// <summary>
    /// Data source extensions
    /// </summary>
    public static class DataSourceExtensions
    {
        /// <summary>
        /// Finds the items type
        /// </summary>
        /// <param name="ds">The data source</param>
        /// <returns>The items type</returns>
        public static Type GetItemsType(this DataSource ds)
        {
            // Only a null data source is guarded; a data source whose Items is null also yields
            // null through the overload below.
            return ds != null ? ds.Items.GetItemsType() : null;
        }

        /// <summary>
        /// Gets the items type
        /// </summary>
        /// <param name="items">The items</param>
        /// <returns>The type</returns>
        public static Type GetItemsType(this IEnumerable items)
        {
            // AsQueryable on a non-generic sequence reports its generic element type when it has
            // one, and otherwise fails, so untyped lists need care here.
            return items != null ? items.AsQueryable().ElementType : null;
        }

        /// <summary>
        /// Gets all <see cref="PropertyDescriptor"/> instances runtime instances of the given data source.
        /// </summary>
        /// <param name="dataSource">
        /// The data source.
        /// </param>
        /// <returns>
        /// A collection of property descriptors.
        /// </returns>
        public static IEnumerable<PropertyDescriptor> GetPropertyDescriptors(this DataSource dataSource)
        {
            return dataSource == null ? new PropertyDescriptor[0] : dataSource.Items.GetPropertyDescriptors();
        }

        /// <summary>
        /// Gets all <see cref="PropertyDescriptor"/> instances runtime instances of the given list.
        /// </summary>
        /// <param name="items">
        /// The item list.
        /// </param>
        /// <returns>
        /// A collection of property descriptors.
        /// </returns>
        public static IEnumerable<PropertyDescriptor> GetPropertyDescriptors(this IList items)
        {
            // A null list gives an empty set of descriptors rather than null, so callers can
            // enumerate without checking.
            if (items == null)
            {
                return new PropertyDescriptor[0];
            }

            Type elementType = items.AsQueryable().ElementType;
            // Custom type descriptors can expose per-instance properties, so the first item is
            // asked directly; the list is assumed to share one shape, as only that first item is
            // consulted.
            return typeof(ICustomTypeDescriptor).IsAssignableFrom(elementType) && items.Cast<ICustomTypeDescriptor>().Any()
                    ? items.Cast<ICustomTypeDescriptor>().First().GetProperties().Cast<PropertyDescriptor>()
                    : TypeDescriptor.GetProperties(elementType).Cast<PropertyDescriptor>();
        }

        /// <summary>
        /// Gets all <see cref="PropertyDescriptor"/> instances runtime instances of the given data source.
        /// </summary>
        /// <param name="dataSource">
        /// The data source.
        /// </param>
        /// <returns>
        /// A collection of property descriptors.
        /// </returns>
        public static IEnumerable<PropertyDescriptor> GetDataSourceProperties(this DataSource dataSource)
        {
            var props = GetPropertyDescriptors(dataSource);
            // Properties marked with the ignore attribute are dropped, and the rest are sorted by
            // their declared table column order.
            return props.Where(p => !p.Attributes.Contains(new IgnoreInDataSourceAttribute())).OrderBy(TableColumnOrderAttribute.GetOrder);
        }

        /// <summary>
        /// Gets all <see cref="PropertyDescriptor"/> instances runtime instances of the given list.
        /// </summary>
        /// <param name="items">
        /// The item list.
        /// </param>
        /// <returns>
        /// A collection of property descriptors.
        /// </returns>
        public static IEnumerable<PropertyDescriptor> GetDataSourcePropertyDescriptors(this IEnumerable items)
        {
            if (items == null)
            {
                return new PropertyDescriptor[0];
            }

            Type elementType = items.AsQueryable().ElementType;
            // Same selection as the IList overload, with the ignore filter and column ordering
            // applied inline so plain sequences get the same columns as a data source.
            return typeof(ICustomTypeDescriptor).IsAssignableFrom(elementType) && items.Cast<ICustomTypeDescriptor>().Any()
                    ? items.Cast<ICustomTypeDescriptor>().First().GetProperties().Cast<PropertyDescriptor>().Where(p => !p.Attributes.Contains(new IgnoreInDataSourceAttribute())).OrderBy(TableColumnOrderAttribute.GetOrder)
                    : TypeDescriptor.GetProperties(elementType).Cast<PropertyDescriptor>().Where(p => !p.Attributes.Contains(new IgnoreInDataSourceAttribute())).OrderBy(TableColumnOrderAttribute.GetOrder);
        }
    }
}
