/*
 * Inherits section creation from RodTubeBaseProfileConverter and passes the orientation through
 * unchanged.
 */
using GALDALOR.Commons.Geometry;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters
{
    public class RodProfileConverter : RodTubeBaseProfileConverter, IBeamProfileConverter
    {
        public Vector3D ConvertOrientation(string barType, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }
    }
}
