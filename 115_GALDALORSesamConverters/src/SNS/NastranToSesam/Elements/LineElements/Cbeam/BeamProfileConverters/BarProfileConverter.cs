/*
 * Turns a bar section's first two dimensions into a GBARM profile, registers it in the container
 * and returns it. The orientation passes through unchanged.
 */
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters
{
    public class BarProfileConverter : IBeamProfileConverter
    {
        public ISectionProfileWithPhysicalProperties CreateProfileSection(string barType, int propertyId,
            ISectionDimensions dimensions, SesamObjectModel profilesContainer, LoggerBase logger)
        {
            // Missing dimensions fall back to 0.
            var d1 = dimensions.GetDimOrDefault(0,0);
            var d2 = dimensions.GetDimOrDefault(1,0);

            var dimX = d1;
            var dimZ = d2;
             

            // DIM1 serves as both top and bottom width and DIM2 as height. For example, 0.1 and
            // 0.3 give BT = BB = 0.1 and HZ = 0.3. Both shear factors are fixed at 1.
            var gbar = new GBARM { GEONO = propertyId, HZ = dimZ, BT = dimX, BB = dimX, SFY = 1, SFZ = 1, NLOBY = 0, NLOBZ = 0 };
            profilesContainer._arGBARM.Add(gbar);
            return gbar;
        }

        public Vector3D ConvertOrientation(string barType, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }
    }
}
