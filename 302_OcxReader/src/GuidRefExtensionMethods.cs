/*
 * Reads GUIDRef attributes of three schema types (entities, entity references and geometry
 * representations), applying the same two rules to each.
 */
namespace OcxReader . ExtensionMethods ;

using System ;
using OCX_Schema . ocx ;

public static class GuidRefExtensionMethods
{
	/// <summary>
	/// Returns null when the attribute is absent, while a present but blank value is returned as it
	/// is.
	/// </summary>
	public static string GetValue( this EntityBase_T . MemberAttribute_GUIDRef guidRef )
	{
		return ! guidRef . Exists ( ) ? null : guidRef . Value ;
	}

	/// <summary>
	/// Generates a new random GUID string when the attribute is absent or blank, so two calls on
	/// such an attribute give different values.
	/// </summary>
	public static string GetOrNewGuidIfEmpty( this EntityBase_T . MemberAttribute_GUIDRef guidRef )
	{
		return ! guidRef . Exists ( ) || string . IsNullOrWhiteSpace ( guidRef . Value ) ? Guid . NewGuid ( ) . ToString ( ) : guidRef . Value ;
	}

	public static string GetValue( this EntityRefBase_T . MemberAttribute_GUIDRef guidRef )
	{
		return ! guidRef . Exists ( ) ? null : guidRef . Value ;
	}

	public static string GetOrNewGuidIfEmpty( this EntityRefBase_T . MemberAttribute_GUIDRef guidRef )
	{
		return ! guidRef . Exists ( ) || string . IsNullOrWhiteSpace ( guidRef . Value ) ? Guid . NewGuid ( ) . ToString ( ) : guidRef . Value ;
	}

	public static string GetValue( this GeometryRepresentation_T . MemberAttribute_GUIDRef guidRef )
	{
		return ! guidRef . Exists ( ) ? null : guidRef . Value ;
	}

	public static string GetOrNewGuidIfEmpty( this GeometryRepresentation_T . MemberAttribute_GUIDRef guidRef )
	{
		return ! guidRef . Exists ( ) || string . IsNullOrWhiteSpace ( guidRef . Value ) ? Guid . NewGuid ( ) . ToString ( ) : guidRef . Value ;
	}
}
