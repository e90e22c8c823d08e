/*
 * Converts a four-dimension L section into a GLSEC, registers it in the container and returns it.
 * The orientation is unchanged.
 */
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters
{
    public class LProfileConverter : IBeamProfileConverter
    {
        public ISectionProfileWithPhysicalProperties CreateProfileSection(string BarType, int propertyId,
            ISectionDimensions dimensions, SesamObjectModel profilesContainer, LoggerBase logger)
        {
            var d1 = dimensions.GetDimOrDefault(0, 0);
            var d2 = dimensions.GetDimOrDefault(1, 0);
            var d3 = dimensions.GetDimOrDefault(2, 0);
            var d4 = dimensions.GetDimOrDefault(3, 0);

            // Dimensions go in index order 1, 3, 0, 2, followed by a constant 1.
            var glsec = new GLSEC(propertyId, d2, d4, d1, d3, 1);
            profilesContainer._arGLSEC.Add(glsec);
            return glsec;
        }

        public Vector3D ConvertOrientation(string barType, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }
    }
}
