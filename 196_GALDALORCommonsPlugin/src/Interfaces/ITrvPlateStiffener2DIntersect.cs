/*
 * Declares a Trv plate stiffener 2D intersect with a settable 2D graphic and a read-only parent
 * panel.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ITrvPlateStiffener2DIntersect 
    {
       IModel2D Model2DGrafic { get; set; }

       IPanel ParentPanel { get; }
    }
}
