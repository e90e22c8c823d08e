/*
 * Pairs a curve read result with a success flag, and Empty gives a failed result with no curve.
 */
namespace OcxReader ;

public class ReadCurveResultContainer
{
	public ReadCurveResultContainer( bool readStatus , OcxConceptModel . OcxCurve curve )
	{
		ReadSuccess = readStatus ;
		Curve = curve ;
	}

	public bool ReadSuccess { get ; }

	public OcxReader . OcxConceptModel . OcxCurve Curve { get ; }

	public static ReadCurveResultContainer Empty( )
	{
		return new ReadCurveResultContainer ( false , null ) ;
	}
}
