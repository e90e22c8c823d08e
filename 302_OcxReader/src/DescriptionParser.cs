/*
 * Turns an OCX schema geometry representation or entity into one readable line of "key = value"
 * entries joined by "; ". Both public Parse overloads add the GUIDRef entry first when it exists.
 * They then share the name, id and description collection and the joiner, so entries always come
 * in that order. A null input, or one without an XML node, gives an empty string.
 */
namespace OcxReader . Tools ;

using System . Collections . Generic ;
using System . Linq ;
using OCX_Schema . ocx ;

public class DescriptionParser
{
	public static string Parse( GeometryRepresentation_T geometryItem )
	{
		if ( geometryItem ? . Node == null )
		{
			return string . Empty ;
		}

		var descriptionItems = new List<string> ( ) ;

		if ( geometryItem . GUIDRef != null && geometryItem . GUIDRef . Exists ( ) )
		{
			descriptionItems . Add ( "GUIDRef = " + geometryItem . GUIDRef . Value ) ;
		}

		ParseNameIdDescription ( geometryItem , descriptionItems ) ;

		return Concatenate ( descriptionItems ) ;
	}

	private static void ParseNameIdDescription( DescriptionBase_T geometryItem , ICollection<string> descriptionItems )
	{
		if ( geometryItem . name != null && geometryItem . name . Exists ( ) )
		{
			descriptionItems . Add ( "name = " + geometryItem . name . Value ) ;
		}

		if ( geometryItem . id != null && geometryItem . id . Exists ( ) )
		{
			descriptionItems . Add ( "id = " + geometryItem . id . Value ) ;
		}

		// Description is checked as a property here, not a method, and only its first element's
		// value is used.
		if ( geometryItem . Description != null && geometryItem . Description . Exists )
		{
			descriptionItems . Add ( "description = " + geometryItem . Description . First . Value ) ;
		}
	}

	public static string Parse( EntityBase_T entityBase )
	{
		if ( entityBase ? . Node == null )
		{
			return string . Empty ;
		}

		var descriptionItems = new List<string> ( ) ;

		if ( entityBase . GUIDRef != null && entityBase . GUIDRef . Exists ( ) )
		{
			descriptionItems . Add ( "GUIDRef = " + entityBase . GUIDRef . Value ) ;
		}

		ParseNameIdDescription ( entityBase , descriptionItems ) ;

		return Concatenate ( descriptionItems ) ;
	}

	private static string Concatenate( ICollection<string> strings )
	{
		if ( ! strings . Any ( ) )
		{
			return string . Empty ;
		}

		// Example: ["name = A", "id = 7"] becomes "name = A; id = 7", while a single entry is
		// returned unchanged.
		if ( strings . Count != 1 )
		{
			return strings . Aggregate ( ( i , j ) => i + "; " + j ) ;
		}

		return strings . First ( ) ;
	}
}
