/*
 * Tests whether a grid reference points at a given reference plane.
 */
namespace OcxReader . ExtensionMethods ;

using OCX_Schema . ocx ;

using Tools ;

public static class GridRefBaseExtensionMethods
{
	public static bool IsPointerTo( this GridRefType pointer , RefPlane_T item )
	{
		if ( pointer == null || item == null )
		{
			return false ;
		}

		// A match of local reference to plane id, or of GUID reference to GUID reference,
		// suffices; blank values never match, even on both sides.
		return ( pointer . localRef . Exists ( ) && item . id . Exists ( ) && StringHelper . AreValidAndEqual ( pointer . localRef . Value , item . id . Value ) ) ||
				( pointer . GUIDRef . Exists ( ) && item . GUIDRef . Exists ( ) && StringHelper . AreValidAndEqual ( pointer . GUIDRef . Value , item . GUIDRef . Value ) ) ;
	}
}
