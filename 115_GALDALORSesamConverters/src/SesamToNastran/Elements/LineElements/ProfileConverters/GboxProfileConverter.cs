/*
 * Maps a Sesam Gbox section to a Nastran box property. The orientation and node order pass through
 * unchanged.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements.ProfileConverters;

public class GboxProfileConverter : IProfileConverter<Gbox>
{
    public Pbeaml ConvertProfile(Gbox profile, int propertyId, int materialId)
    {
        double by = profile.BY;
        double hz = profile.HZ;
        double tb = profile.TB;
        double tt = profile.TT;
        double ty = profile.TY;
        // Exact floating-point equality decides the card type. Example: TT = TB = 2 gives BOX {BY,
        // HZ, 2, TY}. TT = 2 with TB = 3 gives BOX1 {BY, HZ, 2, 3, TY, TY}, with TY written twice.
        if (tb == tt)
        {
            return new Pbeaml(propertyId, materialId, "BOX", profile.NAME, new[] { by, hz, tt, ty });
        }

        return new Pbeaml(propertyId, materialId, "BOX1", profile.NAME, new[] { by, hz, tt, tb, ty, ty });
    }

    public Vector3D ConvertOrientation(Gbox profile, Vector3D beamOrientation, Vector3D beamVector)
    {
        return beamOrientation;
    }

    public bool IsOrderOfNodesReversed(Gbox profile)
    {
        return false;
    }
}
