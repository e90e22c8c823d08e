/*
 * Callback receiving a ClickData point, a GrUVNode, a GrStiffener2D and a panel figure.
 */
using GALDALOR.Commons.StructuralModel;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void ItemSelectedHandler(ClickData point, GrUVNode node, GrStiffener2D stiffener, IFigure panel);
}
