/*
 * Declares a 2D Trv plate intersect with a settable graphic and a read-only parent panel.
 */
namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface ITrvPlate2DIntersect
    {
        IModel2D Model2DGrafic { get; set; }

        IPanel ParentPanel { get; }
    }
}
