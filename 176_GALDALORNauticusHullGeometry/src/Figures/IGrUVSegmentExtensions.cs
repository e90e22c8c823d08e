/*
 * Keeps the non-watertight symbol of a UV segment figure in step with its segment's IsWaterTight
 * value. The other two methods read the start and end nodes from the figure's dependencies.
 */
using GALDALOR.Commons.StructuralModelConcept;
using DynamicGeometry;
using GuiLabs.Undo;
using System.Linq;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public static class IGrUVSegmentExtensions
    {
        /// <summary>
        /// If the segment is watertight, an existing symbol is removed from the drawing and
        /// cleared. If it is not watertight and has no symbol, one is created, added to the
        /// dependencies and added through Actions. Otherwise the symbol stays and its visibility is
        /// refreshed. A watertight segment with no symbol is left unchanged.
        /// </summary>
        public static void SetSymbol(this IGrUVSegment grSegment)
        {
            if (grSegment.Segment.IsWaterTight.Value && grSegment.GrSymbol != null)
            {
                Actions.RemoveMany(grSegment.Drawing, new System.Collections.Generic.List<IFigure>() { grSegment.GrSymbol });
                grSegment.GrSymbol = null;
            }
            else if (!grSegment.Segment.IsWaterTight.Value && grSegment.GrSymbol == null)
            {
                grSegment.GrSymbol = new GrNonWatertightSymbol(grSegment as FigureBase, grSegment.Segment, 0.05, 0.2, grSegment.Style, grSegment.Drawing);
                grSegment.Dependencies.Add(grSegment.GrSymbol);
                Actions.Add(grSegment.Drawing, grSegment.GrSymbol);
                grSegment.GrSymbol.Visible = !grSegment.Segment.IsWaterTight.Value;
            }
            else if (grSegment.GrSymbol != null)
            {
                grSegment.GrSymbol.Visible = !grSegment.Segment.IsWaterTight.Value;
            }
        }

        /// <summary>
        /// First GrUVNode dependency, or null if there is none; with only one node, this and
        /// GetEndNode return the same node.
        /// </summary>
        public static GrUVNode GetStartNode(this IGrUVSegment grSegment)
        {
            return grSegment.Dependencies.OfType<GrUVNode>().FirstOrDefault();
        }

        public static GrUVNode GetEndNode(this IGrUVSegment grSegment)
        {
            return grSegment.Dependencies.OfType<GrUVNode>().LastOrDefault();
        }
    }
}
