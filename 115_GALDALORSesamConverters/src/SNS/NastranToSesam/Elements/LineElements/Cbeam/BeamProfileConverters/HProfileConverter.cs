/*
 * Converts a four-dimension H section into a GIORH, registers it and returns it. The orientation
 * is rotated, because the section's axes differ from the input's.
 */
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters
{
    public class HProfileConverter : IBeamProfileConverter
    {
        public ISectionProfileWithPhysicalProperties CreateProfileSection(string barType, int propertyId,
            ISectionDimensions dimensions, SesamObjectModel profilesContainer, LoggerBase logger)
        {
            var d1 = dimensions.GetDimOrDefault(0, 0);
            var d2 = dimensions.GetDimOrDefault(1, 0);
            var d3 = dimensions.GetDimOrDefault(2, 0);
            var d4 = dimensions.GetDimOrDefault(3, 0);

            // The first argument is d1 + d2, and d2 is split in half for two slots. For example,
            // d1 = 0.2 and d2 = 0.1 give 0.3 and two values of 0.05.
            var giorh = new GIORH(propertyId, d1 + d2, d4, d3, d2 / 2, d3, d2 / 2);
            profilesContainer._arGIORH.Add(giorh);
            return giorh;
        }

        public Vector3D ConvertOrientation(string barType, Vector3D beamOrientation, Vector3D beamVector)
        {
            // Vy in Nastran.
            var vNorm = Vector3D.CrossProduct(beamVector, beamOrientation);

            // Normalizing makes the result a unit vector.
            vNorm.Normalize();
            return vNorm;
        }
    }
}
