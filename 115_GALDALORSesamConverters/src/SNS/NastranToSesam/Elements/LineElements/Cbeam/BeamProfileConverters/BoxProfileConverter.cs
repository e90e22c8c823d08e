/*
 * Converts a four-dimension box section into a GBOX, registers it in the container and returns it.
 * The orientation is unchanged.
 */
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters
{
    public class BoxProfileConverter : IBeamProfileConverter
    {
        public ISectionProfileWithPhysicalProperties CreateProfileSection(string barType, int propertyId,
            ISectionDimensions dimensions, SesamObjectModel profilesContainer, LoggerBase logger)
        {
            var d1 = dimensions.GetDimOrDefault(0, 0);
            var d2 = dimensions.GetDimOrDefault(1, 0);
            var d3 = dimensions.GetDimOrDefault(2, 0);
            var d4 = dimensions.GetDimOrDefault(3, 0);

            // Unlike the six-dimension variant, the fourth dimension goes in the slot that variant
            // fills with the averaged web. The third dimension fills both of the last two slots.
            var gbox = new GBOX(propertyId, d2, d1, d4, d3, d3);
            profilesContainer._arGBOX.Add(gbox);
            return gbox;            
        }

        public Vector3D ConvertOrientation(string barType, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }
    }
}
