/*
 * Derives identifiers and display names for concept-model reference planes.
 */
namespace OcxReader . ExtensionMethods ;

using System ;

public static class RefPlaneExtensionMethods
{
	public static string GetUniqueId( this OcxReader . OcxConceptModel . RefPlane entity )
	{
		if ( Tools . StringHelper . IsValid ( entity . Id ) )
		{
			return entity . Id ;
		}

		if ( Tools . StringHelper . IsValid ( entity . GuidRef ) )
		{
			return entity . GuidRef ;
		}

		throw new ArgumentException ( "Error: cannot obtain unique id from RefPlane." ) ;
	}

	public static string GetName( this OcxReader . OcxConceptModel . RefPlane refPlane )
	{
		// Example: an IntersectPlane printing as X, Value 12.34 and name "Deck" give
		// "GridRef_X_12.3_Deck", with one decimal kept and a possibly empty last part.
		return $"GridRef_{refPlane . IntersectPlane}_{refPlane . Value:0.0}_{EntityBaseExtensionMethods . GetName ( refPlane )}" ;
	}
}
