using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements.ProfileConverters;

public class GusyiProfileConverter : IProfileConverter<Gusyi>
{
    public Pbeaml ConvertProfile(Gusyi profile, int propertyId, int materialId)
    {
        // copy information from GUSYI to GIORH. GIORH converter will be used to finish conversion

        Giorh giorh = GusyiToGiorh(profile, propertyId);

        var converter = new GiorhProfileConverter();
        return converter.ConvertProfile(giorh, propertyId, materialId);
    }

    public Vector3D ConvertOrientation(Gusyi profile, Vector3D beamOrientation, Vector3D beamVector)
    {
        return beamOrientation;
    }

    public bool IsOrderOfNodesReversed(Gusyi profile)
    {
        return false;
    }

    private static Giorh GusyiToGiorh(Gusyi profile, int propertyId)
    {
        double bb = profile.BB;
        double bt = profile.BT;
        double hz = profile.HZ;
        double tb = profile.TB;
        double tt = profile.TT;
        double ty = profile.TY;

        // Arguments follow the Giorh constructor's positional order: the id, then HZ, TY, BT, TT,
        // BB, TB. Reordering them would feed the wrong values into the flange tests.
        return new Giorh(propertyId, hz, ty, bt, tt, bb, tb);
    }
}
