/*
 * Maps a Sesam Gpipe section to a solid ROD or a hollow TUBE property, halving the diameters to
 * radii. The orientation and node order pass through unchanged.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements.ProfileConverters;

public class GpipeProfileConverter : IProfileConverter<Gpipe>
{
    public Pbeaml ConvertProfile(Gpipe profile, int propertyId, int materialId)
    {
        double DI = profile.DI / 2;
        double DY = profile.DY / 2;
        // An inner radius below 0.0001 of the outer radius counts as solid. Example: DY = 100 with
        // DI = 0 gives ROD {50}, while DI = 80 gives TUBE {50, 40}.
        if (DI < DY * 0.0001)
        {
            return new Pbeaml(propertyId, materialId, "ROD", profile.NAME, new[] { DY });
        }

        return new Pbeaml(propertyId, materialId, "TUBE", profile.NAME, new[] { DY, DI });
    }

    public Vector3D ConvertOrientation(Gpipe profile, Vector3D beamOrientation, Vector3D beamVector)
    {
        return beamOrientation;
    }

    public bool IsOrderOfNodesReversed(Gpipe profile)
    {
        return false;
    }
}
