/*
 * Delegate type for a callback receiving a Panel, the selected UVNode and an index string.
 */
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void NodeSelectedHandler(Panel panel, UVNode nodeSelected, string index);
}
