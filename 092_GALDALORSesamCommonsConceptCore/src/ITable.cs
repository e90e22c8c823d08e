using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Interface for handling a provider that provides tables.
	/// </summary>
	public interface ITable : IConcept
	{
		/// <summary>
		/// True if the table is flipped and false if it is in normal orientation
		/// </summary>
		bool IsFlipped { get; }

		/// <summary>
		/// Show unit as part of table
		/// </summary>
		bool ShowUnit { get; }

		/// <summary>
		/// Get the actual data source to use with the table
		/// </summary>
		/// <returns><see cref="DataSource"/></returns>
		DataSource GetActualDataSource();

		/// <summary>
		/// Sends back all the columns that is relevant for the property grid.
		/// </summary>
		IList<ITableColumn> GetColumns();
	}

	/// <summary>
	/// Interface for handling a column in a table.
	/// </summary>
	public interface ITableColumn
	{
		/// <summary>
		/// Gets the data field.
		/// </summary>
		string DataField { get; }

		/// <summary>
		/// Gets the property name.
		/// </summary>
		string PropertyName { get; }

		/// <summary>
		/// Gets the width of the column, if any.
		/// </summary>
		double? Width { get; }

		/// <summary>
		/// Gets the parent table.
		/// </summary>
		ITable ParentTable { get; }

		/// <summary>
		/// Gets the unit of the column.
		/// </summary>
		string Unit { get; } 

		/// <summary>
		/// Gets the number format for a column.
		/// </summary>
		string Format { get; }

		/// <summary>
		/// Gets the formatted header.
		/// </summary>
		string GetFormattedHeader();

		/// <summary>
		/// Gets the selected unit.
		/// </summary>
		IQuantity SelectedUnit { get; }
	}
}
