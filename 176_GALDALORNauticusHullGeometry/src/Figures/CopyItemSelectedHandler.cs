/*
 * Callback receiving a ClickData point, a GrUVNode, another figure and a resolve flag.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void CopyItemSelectedHandler(GALDALOR.Commons.StructuralModel.ClickData point,
        GrUVNode grNode,
        DynamicGeometry.IFigure anyOtherFigure,  bool resolve);
}
