/*
 * Maps a Sesam GCHAN section to a Nastran CHAN property with dimensions {BY, HZ, TY, TZ}, keeping
 * the orientation vector.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements.ProfileConverters;

public class GchanProfileConverter : IProfileConverter<GCHAN>
{
    public Pbeaml ConvertProfile(GCHAN profile, int propertyId, int materialId)
    {
        double by = profile.BY;
        double hz = profile.HZ;
        double ty = profile.TY;
        double tz = profile.TZ;
        return new Pbeaml(propertyId, materialId, "CHAN", profile.NAME, new[] { by, hz, ty, tz });
    }

    public Vector3D ConvertOrientation(GCHAN profile, Vector3D beamOrientation, Vector3D beamVector)
    {
        return beamOrientation;
    }

    public bool IsOrderOfNodesReversed(GCHAN profile)
    {
        // K counts as zero when its magnitude is below 1e-8, and only then are the element's end
        // nodes swapped. Any other K keeps the Sesam order.
        return System.Math.Abs(profile.K) < 0.00000001;
    }
}
