/*
 * Builds a new coordinate system on each call, with a transformation whose primary axis is unit X
 * and secondary axis is unit Y.
 */
namespace OcxReader . Tools ;

using OBBEBEX . One . Geometry ;

public class CoordinateSystemProvider
{
	public static OcxReader . OcxConceptModel . CoordinateSystem GetUnitary( )
	{
		return new OcxReader . OcxConceptModel . CoordinateSystem ( )
			{ Transformation = new OcxReader . OcxConceptModel . Transformation ( ) { PrimaryAxis = Vector3D . UnitX , SecondaryAxis = Vector3D . UnitY } } ;
	}
}
