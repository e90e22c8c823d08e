/*
 * Picks the identifier a reference points to: its local reference if not blank, else its GUID
 * reference, else throws ArgumentException.
 */
namespace OcxReader . ExtensionMethods ;

using System ;
using OcxConceptModel . Attributes ;
using Tools ;

public static class EntityRefBaseExtensionMethods
{
	public static string GetValidRefValue( this EntityRefBase pointer )
	{
		if ( StringHelper . IsValid ( pointer . LocalRef ) )
		{
			return pointer . LocalRef ;
		}

		if ( StringHelper . IsValid ( pointer . GuidRef ) )
		{
			return pointer . GuidRef ;
		}

		throw new ArgumentException ( "Error: cannot obtain unique id from EntityRefBase." ) ;
	}
}
