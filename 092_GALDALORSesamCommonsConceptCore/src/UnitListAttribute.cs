using System;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Attribute to specify the available units for a property.
	/// </summary>
	[NotDocumented]
	[AttributeUsage( AttributeTargets.Property )]
	public class UnitListAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the UnitListAttribute class.
		/// </summary>
		/// <param name="unitType">Type, valid Unit type.</param>
		public UnitListAttribute( Type unitType )
		{
			// The type is stored without checking that it is a unit type.
			UnitType = unitType;
		}

		/// <summary>
		/// Type, valid Unit type.
		/// </summary>
		public Type UnitType { get; set; }
	}
}
