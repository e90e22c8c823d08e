using System;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.Common.Services.Logging;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters
{
    /// <summary>
    /// Builds profile sections and maps orientation vectors for a given bar type.
    /// </summary>
    public interface IBeamProfileConverter
    {
        ISectionProfileWithPhysicalProperties CreateProfileSection(string barType, int propertyId, ISectionDimensions dimensions, SesamObjectModel profilesContainer, LoggerBase logger);

        /// <summary>
        /// Converts Nastran Bar Orientation into a Sesam Orientation vector.
        /// </summary>
        /// <param name="barType">Nastran Profile Type.</param>
        /// <param name="beamOrientation">Bar Orientation Vector.</param>
        /// <param name="beamVector">Bar Vector.</param>
        Vector3D ConvertOrientation(string barType, Vector3D beamOrientation, Vector3D beamVector);
    }
}
