using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters
{
    public class IProfileConverter : IBeamProfileConverter
    {
        public ISectionProfileWithPhysicalProperties CreateProfileSection(string barType, int propertyId,
            ISectionDimensions dimensions, SesamObjectModel profilesContainer, LoggerBase logger)
        {
            // The local names do not match the indexes: indexes 0 through 5 go into d1, d3, d5,
            // d6, d8 and d9.
            var d1 = dimensions.GetDimOrDefault(0, 0);
            var d3 = dimensions.GetDimOrDefault(1, 0);
            var d5 = dimensions.GetDimOrDefault(2, 0);
            var d6 = dimensions.GetDimOrDefault(3, 0);
            var d8 = dimensions.GetDimOrDefault(4, 0);
            var d9 = dimensions.GetDimOrDefault(5, 0);

            // Dimensions go in index order 0, 3, 2, 5, 1, 4 after the property id.
            var giorh = new GIORH(propertyId, d1, d6, d5, d9, d3, d8);
            profilesContainer._arGIORH.Add(giorh);
            return giorh;
        }

        public Vector3D ConvertOrientation(string barType, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }
    }
}
