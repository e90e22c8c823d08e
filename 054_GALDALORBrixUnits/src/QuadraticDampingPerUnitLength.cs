/*
 * Models a quadratic damping coefficient per unit length with N*s^2/m^3 as its only unit, serving
 * as the base, input and display unit.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	/// <summary>
	/// Its DerivedQuantity arguments match those of MassPerUnitArea.
	/// </summary>
	[Serializable, DerivedQuantity( 1, -2, 0 ), BaseUnit( "N*s^2/m^3" )]
	[TypeConverter( typeof(QuantityTypeConverter<QuadraticDampingPerUnitLength>) )]
	public class QuadraticDampingPerUnitLength: Quantity<QuadraticDampingPerUnitLength>
	{
		[UnitName( "N*s^2/m^3" )]
		public static readonly QuadraticDampingPerUnitLength NewtonSecondecSquaredPerMeterCubed;

		public override QuadraticDampingPerUnitLength InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override QuadraticDampingPerUnitLength DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static QuadraticDampingPerUnitLength()
		{
			NewtonSecondecSquaredPerMeterCubed = new QuadraticDampingPerUnitLength( 1 ); //N*s^2/m^3
			
			// Assigned after the unit exists; since only one unit is declared, any amount of this
			// type is a count of it.
			InputUnit = NewtonSecondecSquaredPerMeterCubed;
			DisplayUnit = NewtonSecondecSquaredPerMeterCubed;
		}

		public QuadraticDampingPerUnitLength()
		{
		}

		public QuadraticDampingPerUnitLength( double amount )
			: base( amount )
		{
		}
	}
}
