namespace GALDALOR.ShipRules.Common.Model.MetaData
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Static class to be used by a client for retrieving meta data types
	/// </summary>
	public static class MetaDataProvider
	{
		/// <summary>
		/// Returns the a specific meta data type.
		/// </summary>
		/// <param name="reference">The reference of the meta data type.</param>
		public static Type GetMetaDataType(string reference)
		{
			// Matches on the short type name, case-sensitively; returns null when no type has that
			// name.
			return MetaDataTypes.FirstOrDefault(type => type.Name == reference);
		}

		/// <summary>
		/// Gets the list of meta data types
		/// </summary>
		public static List<Type> MetaDataTypes
		{
			get
			{
				// A new list is built on every read, so callers that change it do not affect the
				// provider.
				return new List<Type> { typeof(RowMetaData) };
			}
		}


        /// <summary>
        /// Gets the meta data types by name
        /// </summary>
        public static Dictionary<string, Type> MetaDataTypesDictionary
		{
			get
			{
				// ToDictionary throws if two types share a short name.
				return MetaDataTypes.ToDictionary(type => type.Name, type => type);
			}
		}
	}
}
