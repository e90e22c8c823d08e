/*
 * Converts a six-dimension box section into a GBOX, registers it in the container and returns it.
 * The two web thicknesses collapse into one value, and a warning is logged when they differ.
 */
using System;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters
{
    public class Box1ProfileConverter :IBeamProfileConverter
    {
        public ISectionProfileWithPhysicalProperties CreateProfileSection(string BarType, int propertyId,
            ISectionDimensions dimensions, SesamObjectModel profilesContainer, LoggerBase logger)
        {
            var d1 = dimensions.GetDimOrDefault(0, 0);
            var d2 = dimensions.GetDimOrDefault(1, 0);
            var d3 = dimensions.GetDimOrDefault(2, 0);
            var d4 = dimensions.GetDimOrDefault(3, 0);
            var d5 = dimensions.GetDimOrDefault(4, 0);
            var d6 = dimensions.GetDimOrDefault(5, 0);

            // The tolerance is 0.0001, so tiny rounding differences do not trigger the warning.
            if (Math.Abs(d5 - d6) > 0.0001)
            {
                logger.Warn(this, "Sesam does not support Box profile with different web thickness on each side. Average web thickness have been used.");
            }
            // Always averaged, even without the warning. For example, 0.01 and 0.02 give 0.015.
            var avgWeb = (d6 + d5)/2;
            // Passes the second dimension before the first, then the averaged web, then the third
            // and fourth dimensions.
            var gbox = new GBOX(propertyId, d2, d1, avgWeb, d3, d4);
            profilesContainer._arGBOX.Add(gbox);
            return gbox;
        }

        public Vector3D ConvertOrientation(string barType, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }
    }
}
