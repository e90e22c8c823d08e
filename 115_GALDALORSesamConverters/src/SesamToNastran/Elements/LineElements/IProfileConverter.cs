/*
 * Converts one Sesam section profile type T into a Nastran Pbeaml property, maps a beam
 * orientation vector for it, and reports whether node order is reversed for that profile.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;

public interface IProfileConverter<T> where T : ISectionProfile
{
    /// <summary>
    /// The property and material ids come from the caller, not from the profile.
    /// </summary>
    Pbeaml ConvertProfile(T profile, int propertyId, int materialId);

    Vector3D ConvertOrientation(T profile, Vector3D beamOrientation, Vector3D beamVector);

    bool IsOrderOfNodesReversed(T profile);
}
