/*
 * Holds an upper and a lower node, each with its master node. It marks one pair while unmarking
 * the other, or unmarks all four. Null entries are skipped.
 */
using GALDALOR.Nauticus.HullGeometry.Figures;

namespace GALDALOR.Nauticus.HullGeometry.ViewModel
{
    public class MoveEndNodesEntry
    {
        public GrUVNode UpperNode;
        public GrUVNode UpperNodeMaster;
        public GrUVNode LowerNode;
        public GrUVNode LowerNodeMaster;

        public void MarkUpper()
        {
            UpperNode?.MarkNode();
            UpperNodeMaster?.MarkNode();
            LowerNode?.UnmarkNode();
            LowerNodeMaster?.UnmarkNode();
        }

        public void MarkLower()
        {
            UpperNode?.UnmarkNode();
            UpperNodeMaster?.UnmarkNode();
            LowerNode?.MarkNode();
            LowerNodeMaster?.MarkNode();
        }

        public void UnmarkNodes()
        {
            UpperNode?.UnmarkNode();
            UpperNodeMaster?.UnmarkNode();
            LowerNode?.UnmarkNode();
            LowerNodeMaster?.UnmarkNode();
        }
    }
}
