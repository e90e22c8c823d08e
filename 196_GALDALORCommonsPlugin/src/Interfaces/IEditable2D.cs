/*
 * Lets an item carry a settable 2D intersection for editing.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

    public interface IEditable2D
    {
        IIntersection2D Intersection { get; set; }
    }
}
