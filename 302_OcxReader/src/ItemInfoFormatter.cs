/*
 * Formats the identifying fields of concept-model objects, external references and quantities into
 * short strings for messages. Each public overload picks the fields of its type.
 * PrintPropertyIfValidString turns each field into a prefixed entry or an empty string.
 * FormatInfoEntries then drops the empty entries, joins the rest with "; " and wraps the result in
 * parentheses. A null input gives an empty string, while an object with no usable field gives
 * "(Object info not available)".
 */
namespace OcxReader . Tools ;

using OCX_Schema . ocx ;
using OcxConceptModel ;
using OcxConceptModel . Attributes ;
using System . Collections . Generic ;
using System . Linq ;

public class ItemInfoFormatter
{
	private const string EntrySplitString = "; " ;
	private const string ObjectInfoNotAvailableMessage = "Object info not available" ;

	/// <summary>
	/// Tries the input as an EntityBase and as a GeometryRepresentationBase and concatenates both
	/// results, so a value that is neither yields an empty string.
	/// </summary>
	public static string GetInputObjectInfo<T>( T inputData )
	{
		return EntityObjectInfo ( inputData as EntityBase ) + GeometryRepresentationInfo ( inputData as GeometryRepresentationBase ) ;
	}

	public static string EntityObjectInfo( EntityBase entity )
	{
		return entity != null ? FormatInfoEntries ( GetInfoEntries ( entity ) ) : string . Empty ;
	}

	public static string EntityObjectInfo( EntityRefBase entity )
	{
		return entity != null ? FormatInfoEntries ( GetInfoEntries ( entity ) ) : string . Empty ;
	}

	public static string GeometryRepresentationInfo( GeometryRepresentationBase geometry )
	{
		return geometry != null ? FormatInfoEntries ( GetInfoEntries ( geometry ) ) : string . Empty ;
	}

	public static string DescriptionInfo( DescriptionBase description )
	{
		return description != null ? FormatInfoEntries ( GetInfoEntries ( description ) ) : string . Empty ;
	}

	/// <summary>
	/// External references follow the entity layout, and the GUID is turned into text only when
	/// GuidID is not null.
	/// </summary>
	public static string ExternalReferenceInfo( GALDALOR . Commons . Plugin . Interfaces . IExternalReference reference )
	{
		return reference != null ? FormatInfoEntries ( new [] { PrintPropertyIfValidString ( "GuidRef = " , reference . GuidID ? . ToString ( ) ) , PrintPropertyIfValidString ( "Id = " , reference . ID ) , PrintPropertyIfValidString ( "Name = " , reference . Name ) } ) : string . Empty ;
	}

	private static IEnumerable<string> GetInfoEntries( EntityBase entity )
	{
		return new [] { PrintPropertyIfValidString ( "GuidRef = " , entity . GuidRef ) , PrintPropertyIfValidString ( "Id = " , entity . Id ) , PrintPropertyIfValidString ( "Name = " , entity . Name ) } ;
	}

	private static IEnumerable<string> GetInfoEntries( DescriptionBase entity )
	{
		return new [] { PrintPropertyIfValidString ( "Id = " , entity . Id ) , PrintPropertyIfValidString ( "Name = " , entity . Name ) } ;
	}

	private static IEnumerable<string> GetInfoEntries( GeometryRepresentationBase entity )
	{
		return new [] { PrintPropertyIfValidString ( "GuidRef = " , entity . GuidRef ) , PrintPropertyIfValidString ( "Id = " , entity . Id ) , PrintPropertyIfValidString ( "Name = " , entity . Name ) } ;
	}

	private static IEnumerable<string> GetInfoEntries( EntityRefBase entity )
	{
		// Reference entries come in the order GuidRef, LocalRef, Id, Name.
		return new []
		{
			PrintPropertyIfValidString ( "GuidRef = " , entity . GuidRef ) , PrintPropertyIfValidString ( "LocalRef = " , entity . LocalRef ) , PrintPropertyIfValidString ( "Id = " , entity . Id ) , PrintPropertyIfValidString ( "Name = " , entity . Name )
		} ;
	}

	private static string PrintPropertyIfValidString( string displayPrefix , string propertyValue )
	{
		return ! string . IsNullOrWhiteSpace ( propertyValue ) ? displayPrefix + propertyValue : string . Empty ;
	}

	private static string FormatInfoEntries( IEnumerable<string> infoEntries )
	{
		// Example: a blank GuidRef, Id "7" and Name "A" give entries "", "Id = 7" and "Name = A",
		// which become "(Id = 7; Name = A)".
		return Parenthesize ( FormatNotEmptyEntries ( infoEntries . Where ( x => ! string . IsNullOrWhiteSpace ( x ) ) . ToList ( ) ) ) ;
	}

	private static string FormatNotEmptyEntries( IReadOnlyList<string> notEmptyInfoEntries )
	{
		if ( ! notEmptyInfoEntries . Any ( ) )
		{
			return ObjectInfoNotAvailableMessage ;
		}

		return notEmptyInfoEntries . Count != 1 ? notEmptyInfoEntries . Aggregate ( ( x , y ) => x + EntrySplitString + y ) : notEmptyInfoEntries [ 0 ] ;
	}

	private static string Parenthesize( string message )
	{
		return "(" + message + ")" ;
	}

	/// <summary>
	/// Reports only the quantity's unit. Unlike the other overloads it has no null branch and adds
	/// no parentheses.
	/// </summary>
	public static string EntityObjectInfo( Quantity_T quantity )
	{
		return quantity . unit . Exists ( ) ?
				"Unit name: " + quantity . unit . Value :
				"Unit not defined in quantity type." ;
	}
}
