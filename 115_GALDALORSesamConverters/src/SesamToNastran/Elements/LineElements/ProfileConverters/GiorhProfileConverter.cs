using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements.ProfileConverters;

public class GiorhProfileConverter : IProfileConverter<Giorh>
{
    public Pbeaml ConvertProfile(Giorh profile, int propertyId, int materialId)
    {
        double hz = profile.HZ;
        double ty = profile.TY;
        double bb = profile.BB;
        double tb = profile.TB;
        double bt = profile.BT;
        double tt = profile.TT;

        // With both flanges absent only the web is left, written as BAR {TY, HZ}.
        if (IsFlangeZero(bt, tt, ty) && IsFlangeZero(bb, tb, ty))
        {
            return new Pbeaml(propertyId, materialId, "BAR", profile.NAME, new[] { ty, hz });
        }

        // With only the top flange absent, T2 is built from the bottom flange. Example: BT = TY =
        // 1, BB = 10 and TB = 2 give T2 {10, HZ, 2, 1, 0, 0}.
        if (IsFlangeZero(bt, tt, ty))
        {
            return new Pbeaml(propertyId, materialId, "T2", profile.NAME, new[] { bb, hz, tb, ty, 0, 0 });
        }

        if (IsFlangeZero(bb, tb, ty))
        {
            return new Pbeaml(propertyId, materialId, "T", profile.NAME, new[] { bt, hz, tt, ty, 0, 0 });
        }

        // H, B1, T1, T2, B2, T3
        return new Pbeaml(propertyId, materialId, "I", profile.NAME, new[] { hz, bb, bt, ty, tb, tt });
    }

    public Vector3D ConvertOrientation(Giorh profile, Vector3D beamOrientation, Vector3D beamVector)
    {
        return beamOrientation;
    }

    public bool IsOrderOfNodesReversed(Giorh profile)
    {
        return false;
    }

    /// <summary>
    /// A flange counts as absent when its width equals the web thickness within Epsilon (1e-5 by
    /// default), or when its width or its thickness is below Epsilon. The same test serves both the
    /// top and the bottom flange.
    /// </summary>
    private static bool IsFlangeZero(double topFlangeWidth, double topFlangeThickness, double webThickness, double Epsilon = 0.00001)
    {
        return System.Math.Abs(topFlangeWidth - webThickness) < Epsilon ||
            System.Math.Abs(topFlangeWidth) < Epsilon ||
            System.Math.Abs(topFlangeThickness) < Epsilon;
    }
}
