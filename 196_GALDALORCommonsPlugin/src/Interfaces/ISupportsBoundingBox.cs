/*
 * Declares a single query returning the object's bounding box.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ISupportsBoundingBox
    {
        IBoundingBox GetBoundingBox();
    }
}
