/*
 * Node figure for knuckle nodes: a square marker with the knuckle style as its fallback style.
 */
using GALDALOR.Commons.SurfaceConcepts;
using DynamicGeometry;
using System.Windows.Shapes;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{

    public class GrUVKnuckleNode : GrUVNode
    {

        protected override Shape CreateShape()
        {
            return Factory.CreateSquareShape();
        }

        public GrUVKnuckleNode(UVNode node)
            : base(node)
        {

        }
        /// <summary>
        /// Used only as the last fallback in ResolveStyle. Marked, invalid, snap and
        /// unconnected-end styles still take priority over the knuckle style.
        /// </summary>
        protected override IFigureStyle ResolveDefaultStyle()
        {
            return GrUVNodeFactory.KnucklePointStyle;
        }

    }
}
