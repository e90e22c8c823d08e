namespace GALDALOR.ShipRules.Common.Model.MetaData
{
	using System;

	/// <summary>
	/// Base class for meta data information attributes
	/// </summary>
	public abstract class MetaDataAttribute : Attribute
	{
		/// <summary>
		/// Gets the value (human-readable) of a meta-data attribute
		/// </summary>
		public string Value { get; protected set; }
	}

	// -------------------------------------------------------------------------
	// Available attribute types
	// -------------------------------------------------------------------------
	
	/// <summary>
	/// Attribute to hold name of the variable or method
	/// </summary>
	public class Name : MetaDataAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.Name"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public Name(string value)
		{
			this.Value = value;
		}
	}

	/// <summary>
	/// Attribute to hold parameter type of a method
	/// </summary>
	public class ParameterType : MetaDataAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.ParameterType"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public ParameterType(string value)
		{
			this.Value = value;
		}
	}

	/// <summary>
	/// Attribute to hold the column type
	/// </summary>
	public class ColumnType : MetaDataAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.ColumnType"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public ColumnType(string value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.ColumnType"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public ColumnType(int value)
		{
			this.Value = value.ToString();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.ColumnType"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public ColumnType(EnumColumnType value)
		{
			// Stores the enum's numeric value, not its name, for example "2" rather than the
			// member name.
			this.Value = ((int)value).ToString();
		}
	}

	/// <summary>
	/// Attribute to hold the number of decimals
	/// </summary>
	public class NumberOfDecimals : MetaDataAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.NumberOfDecimals"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public NumberOfDecimals(string value)
		{
			this.Value = value;
		}
	}

	/// <summary>
	/// Attribute to hold the target column
	/// </summary>
	public class TargetColumn : MetaDataAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.TargetColumn"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public TargetColumn(string value)
		{
			this.Value = value;
		}
	}

	/// <summary>
	/// Attribute to hold the column visibility
	/// </summary>
	public class ColumnVisible : MetaDataAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.ColumnVisible"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public ColumnVisible(string value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.ColumnVisible"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public ColumnVisible(int value)
		{
			this.Value = value.ToString();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.ColumnVisible"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public ColumnVisible(EnumColumnVisible value)
		{
			// Stores the enum's numeric value as text, in the same way as ColumnType.
			this.Value = ((int)value).ToString();
		}
	}

	/// <summary>
	/// Attribute to hold the description
	/// </summary>
	public class Description : MetaDataAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.Description"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public Description(string value)
		{
			this.Value = value;
		}
	}

	/// <summary>
	/// Attribute to hold a custom format
	/// </summary>
	public class CustomFormat : MetaDataAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.CustomFormat"/> class
		/// </summary>
		/// <param name="value">The value of the meta data attribute</param>
		public CustomFormat(string value)
		{
			this.Value = value;
		}
	}

	/// <summary>
	/// Attribute to hold the number of characters stored in HDF5
	/// </summary>
	public class NumberCharactersInHDF5 : GALDALOR.Nauticus.Hull.Basis.NumberCharactersInHDF5Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.NumberCharactersInHDF5"/> class
		/// </summary>
		/// <param name="value">The number of characters</param>
		public NumberCharactersInHDF5(int value)
		{
			// Value here belongs to the HDF5 base attribute and is an int, not the string Value of
			// MetaDataAttribute.
			this.Value = value;
		}
	}

	/// <summary>
	/// Attribute to hold whether UTF8 encoding is used in HDF5
	/// </summary>
	public class UseUTF8EncodingInHDF5 : GALDALOR.Nauticus.Hull.Basis.UTF8EncodingAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GALDALOR.ShipRules.Common.Model.MetaData.UseUTF8EncodingInHDF5"/> class
		/// </summary>
		/// <param name="value">True if UTF8 encoding is used</param>
		public UseUTF8EncodingInHDF5(bool value)
		{
			// Value here is the base attribute's bool.
			this.Value = value;
		}
	}
}
