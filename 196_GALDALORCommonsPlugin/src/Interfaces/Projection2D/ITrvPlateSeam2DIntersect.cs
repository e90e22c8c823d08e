/*
 * Declares a 2D Trv plate seam intersect with a settable Model2DGraphics property and a read-only
 * parent panel.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface ITrvPlateSeam2DIntersect 
    {
       IModel2D Model2DGraphics { get; set; }

       IPanel ParentPanel { get; }
    }
}
