/*
 * Edits and reads the Segments sequence of a concept-model curve by copying it into a typed list,
 * changing the copy and assigning it back.
 */
namespace OcxReader . ExtensionMethods ;

using System . Collections . Generic ;
using System . Linq ;

public static class OcxCurveExtensionMethods
{
	public static void Add<T>( this OcxConceptModel . OcxCurve curve , IEnumerable<T> items )
	{
		var currentSegmentList = GetSegmentsAsList<T> ( curve ) ;

		currentSegmentList . AddRange ( items ) ;

		curve . Segments = currentSegmentList ;
	}

	public static bool IsEmpty( this OcxConceptModel . OcxCurve curve )
	{
		// Only the first element is probed, so a lazily produced sequence is not fully enumerated.
		return ( curve . Segments == null ) || ( ! curve . Segments . GetEnumerator ( ) . MoveNext ( ) ) ;
	}

	public static void AddItem<T>( this OcxConceptModel . OcxCurve curve , T item )
	{
		var currentSegmentList = GetSegmentsAsList<T> ( curve ) ;

		currentSegmentList . Add ( item ) ;

		curve . Segments = currentSegmentList ;
	}

	/// <summary>
	/// Returns Segments directly when it already is a list of curves; otherwise wraps each segment,
	/// which must be a Curve3DBase, in its own single-segment curve.
	/// </summary>
	public static List<OcxConceptModel . OcxCurve> GetSetmentsAsList( this OcxConceptModel . OcxCurve curve )
	{
		return curve . Segments as List<OcxConceptModel . OcxCurve> ?? ConvertSegmentsToOcxCurves ( curve ) ;
	}

	/// <summary>
	/// Sets null segments to an empty list, then returns a copy via Cast, so every existing segment
	/// must be castable to T or InvalidCastException is thrown.
	/// </summary>
	private static List<T> GetSegmentsAsList<T>( OcxConceptModel . OcxCurve curve )
	{
		if ( curve . Segments == null )
		{
			curve . Segments = new List<T> ( ) ;
		}

		return curve . Segments . Cast<T> ( ) . ToList ( ) ;
	}

	private static List<OcxConceptModel . OcxCurve> ConvertSegmentsToOcxCurves( OcxConceptModel . OcxCurve curve )
	{
		return curve . Segments
			. Cast<OcxConceptModel . Attributes . Curve3DBase> ( ) . Select ( x => new OcxConceptModel . OcxCurve ( ) { Segments = new List<OcxConceptModel . Attributes . Curve3DBase> ( ) { x } } ) . ToList ( ) ;
	}
}
