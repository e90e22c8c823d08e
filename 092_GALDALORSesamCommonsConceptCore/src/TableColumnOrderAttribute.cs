using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Attribute to specify the column order in a table.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property )]
	public class TableColumnOrderAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the TableColumnOrderAttribute class.
		/// </summary>
		/// <param name="order">Integer, indicates relative position in the table.</param>
		public TableColumnOrderAttribute( int order )
		{
			Order = order;
		}

		/// <summary>
		/// Integer, indicates relative position in the table.
		/// </summary>
		public int Order { get; set; }

		/// <summary>
		/// Retrieves the order of a provided property.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <returns>An integer, indicating the relative position in the table.</returns>
		public static int GetOrder( PropertyDescriptor property )
		{
			// Properties without the attribute sort after every ordered column because they get
			// Int32.MaxValue.
			if ( !property.Attributes.OfType<TableColumnOrderAttribute>().Any() )
			{
				return Int32.MaxValue;
			}
			// If several instances are present, only the first one found is used.
			return property.Attributes.OfType<TableColumnOrderAttribute>().First().Order;
		}
	}
}
