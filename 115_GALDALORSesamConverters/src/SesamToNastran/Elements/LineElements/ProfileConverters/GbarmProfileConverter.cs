/*
 * Maps a Sesam Gbarm section to a Nastran BAR property with dimensions {r, HZ}. The orientation
 * and node order pass through unchanged.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements.ProfileConverters;

public class GbarmProfileConverter : IProfileConverter<Gbarm>
{
    public Pbeaml ConvertProfile(Gbarm profile, int propertyId, int materialId)
    {
        // BB and BT are diameters. In Nastran, R is defined as R = (B + T) / 2
        double bb = profile.BB;
        double bt = profile.BT;

        double hz = profile.HZ;

        // Example: BB = 10 and BT = 20 give r = 15; equal values give r = BB.
        double r = (bb + bt) / 2;

        return new Pbeaml(propertyId, materialId, "BAR", profile.NAME, new[] { r, hz });
    }

    public Vector3D ConvertOrientation(Gbarm profile, Vector3D beamOrientation, Vector3D beamVector)
    {
        return beamOrientation;
    }

    public bool IsOrderOfNodesReversed(Gbarm profile)
    {
        return false;
    }
}
