/*
 * Declares a 2D Epp item with a settable 2D graphic and a longitudinal flag.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface IEpp2D
    {
        IModel2D Model2DGrafic { get; set; }
        bool IsLongitudinal { get; }
    }
}
