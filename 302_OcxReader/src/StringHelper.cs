/*
 * Compares strings, treating null, empty and whitespace-only values as invalid.
 */
namespace OcxReader . Tools ;

using System ;

public static class StringHelper
{
	/// <summary>
	/// Both strings must be valid, so two blank strings never count as equal, and the comparison is
	/// ordinal and case-sensitive.
	/// </summary>
	public static bool AreValidAndEqual( string string1 , string string2 )
	{
		return AreValid ( string1 , string2 ) && string1 == string2 ;
	}

	public static bool AreValidAndEqualCaseInsensitive( string string1 , string string2 )
	{
		return AreValid ( string1 , string2 ) && AreEqualCaseInsensitive ( string1 , string2 ) ;
	}

	/// <summary>
	/// Returns false when either string is blank, so it is not the plain negation of
	/// AreValidAndEqualCaseInsensitive.
	/// </summary>
	public static bool AreValidAndNotEqualCaseInsensitive( string string1 , string string2 )
	{
		return AreValid ( string1 , string2 ) && ! AreEqualCaseInsensitive ( string1 , string2 ) ;
	}

	public static bool AreValid( string string1 , string string2 )
	{
		return IsValid ( string1 ) && IsValid ( string2 ) ;
	}

	public static bool IsValid( this string string1 )
	{
		return ! string . IsNullOrWhiteSpace ( string1 ) ;
	}

	private static bool AreEqualCaseInsensitive( string string1 , string string2 )
	{
		// Uses invariant-culture case folding, so "ABC" and "abc" compare equal.
		return string . Equals ( string1 , string2 , StringComparison . InvariantCultureIgnoreCase ) ;
	}
}
