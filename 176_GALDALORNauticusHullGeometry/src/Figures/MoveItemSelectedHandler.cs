/*
 * Delegate type for a callback receiving a temporary ClickData point, a GrUVNode and another
 * figure.
 */
using GALDALOR.Commons.StructuralModel;
using DynamicGeometry;


namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void MoveItemSelectedHandler(GALDALOR.Commons.StructuralModel.ClickData tempPoint,
        GrUVNode grNode,
        IFigure anyOtherFigure);
}
