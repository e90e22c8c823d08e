/*
 * Tests whether a hole reference points at a 2D hole, matching local reference to id or GUID to
 * GUID; nulls and blank values never match.
 */
namespace OcxReader . ExtensionMethods ;

using OCX_Schema . ocx ;

using Tools ;

public static class HoleRefExtensionMethods
{
	public static bool IsPointerTo( this HoleRef_T pointer , Hole2DType item )
	{
		return pointer != null && item != null && ( ( pointer . localRef . Exists ( ) && item . id . Exists ( ) && StringHelper . AreValidAndEqual ( pointer . localRef . Value , item . id . Value ) ) ||
				( pointer . GUIDRef . Exists ( ) && item . GUIDRef . Exists ( ) && StringHelper . AreValidAndEqual ( pointer . GUIDRef . Value , item . GUIDRef . Value ) ) ) ;
	}
}
