/*
 * Maps a Sesam GLSEC section to a Nastran L property with dimensions {BY, HZ, TZ, TY}, keeping the
 * orientation vector.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements.ProfileConverters;

public class GlsecProfileConverter : IProfileConverter<GLSEC>
{
    public Pbeaml ConvertProfile(GLSEC profile, int propertyId, int materialId)
    {
        double hz = profile.HZ;
        double ty = profile.TY;
        double by = profile.BY;
        double tz = profile.TZ;
        return new Pbeaml(propertyId, materialId, "L", profile.NAME, new[] { by, hz, tz, ty });
    }

    public Vector3D ConvertOrientation(GLSEC profile, Vector3D beamOrientation, Vector3D beamVector)
    {
        return beamOrientation;
    }

    public bool IsOrderOfNodesReversed(GLSEC profile)
    {
        // K counts as zero when its magnitude is below 1e-8, and only then are the element's end
        // nodes swapped.
        return System.Math.Abs(profile.K) < 0.00000001;
    }
}
