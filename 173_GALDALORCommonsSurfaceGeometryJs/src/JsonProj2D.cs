/*
 * Plain data class exposing one settable JsonVector property, Normal, with no logic.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model
{
    public class JsonProj2D
    {
        public JsonVector Normal { get; set; }
    }
}
