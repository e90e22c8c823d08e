/*
 * Contract for building a section profile from a bar type, property id and dimensions, and for
 * converting a beam orientation for that bar type.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.LineElements.Cbeam.BeamProfileConverters;

public interface IBeamProfileConverter
{
    /// <summary>
    /// The model container and logger come in with each call rather than being held by the
    /// converter.
    /// </summary>
    ISectionProfileWithPhysicalProperties CreateProfileSection(string barType, int propertyId,  ISectionDimensions dimensions, SesamObjectModel profilesContainer, LoggerBase logger);
    Vector3D ConvertOrientation(string barType, Vector3D beamOrientation, Vector3D beamVector);
}
