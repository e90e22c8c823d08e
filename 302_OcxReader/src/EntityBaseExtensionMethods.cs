/*
 * Derives display names and identifiers for concept-model entities from the first of several
 * fields that is not blank.
 */
namespace OcxReader . ExtensionMethods ;

using System ;

public static class EntityBaseExtensionMethods
{
	/// <summary>
	/// Falls back from name to id to GUID reference, and returns an empty string when all are null
	/// or whitespace.
	/// </summary>
	public static string GetName( this OcxConceptModel . Attributes . EntityBase entity )
	{
		if ( Tools . StringHelper . IsValid ( entity . Name ) )
		{
			return entity . Name ;
		}

		if ( Tools . StringHelper . IsValid ( entity . Id ) )
		{
			return entity . Id ;
		}

		if ( Tools . StringHelper . IsValid ( entity . GuidRef ) )
		{
			return entity . GuidRef ;
		}

		return string . Empty ;
	}

	/// <summary>
	/// Skips the name, so the result is an id or GUID reference, and throws ArgumentException when
	/// neither is usable.
	/// </summary>
	public static string GetUniqueId( this OcxConceptModel . Attributes . EntityBase entity )
	{
		if ( Tools . StringHelper . IsValid ( entity . Id ) )
		{
			return entity . Id ;
		}

		if ( Tools . StringHelper . IsValid ( entity . GuidRef ) )
		{
			return entity . GuidRef ;
		}

		throw new ArgumentException ( "Error: cannot obtain unique id from EntityBase." ) ;
	}
}
