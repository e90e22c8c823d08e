
/*
 * Subclasses SurfacePlanePatch without new members, constructing through its parameterless base
 * constructor.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Services.Helpers
{
    public class SurfacePlanePatchTemp: SurfacePlanePatch
    {
        public SurfacePlanePatchTemp() : base()
        {
        }
    }
}
