/*
 * Gives geometry representations the same id and name fallbacks that are used for entities.
 */
namespace OcxReader . ExtensionMethods ;

using System ;
using OcxConceptModel . Attributes ;
using Tools ;

public static class GeometryRepresentationBaseExtensionMethods
{
	/// <summary>
	/// Tries the id, then the GUID reference, and throws ArgumentException when both are null or
	/// whitespace.
	/// </summary>
	public static string GetUniqueId( this GeometryRepresentationBase pointer )
	{
		if ( StringHelper . IsValid ( pointer . Id ) )
		{
			return pointer . Id ;
		}

		if ( StringHelper . IsValid ( pointer . GuidRef ) )
		{
			return pointer . GuidRef ;
		}

		throw new ArgumentException ( "Error: cannot obtain unique id from GeometryRepresentation." ) ;
	}

	/// <summary>
	/// Tries name, then id, then GUID reference, and returns an empty string rather than throwing.
	/// </summary>
	public static string GetName( this GeometryRepresentationBase entity )
	{
		if ( StringHelper . IsValid ( entity . Name ) )
		{
			return entity . Name ;
		}

		if ( StringHelper . IsValid ( entity . Id ) )
		{
			return entity . Id ;
		}

		if ( StringHelper . IsValid ( entity . GuidRef ) )
		{
			return entity . GuidRef ;
		}

		return string . Empty ;
	}
}
