/*
 * Snapshots UV nodes being deleted, recording each node's current parent panel and whether it was
 * that panel's first or last node. It also collects the affected panels. The constructor copies
 * the input once and takes the panel set and per-node map from UVNode.GetAffectedPanels. It then
 * adds each node's non-null 3D parent panel. Parent data is read during construction, so it
 * reflects the nodes' parenting at that moment.
 */
using GALDALOR.Commons.DataFlow;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Class to keep track of nodes that are deleted, and what panel parenting they had
    /// </summary>
    public class DeletedNodes : List<DeletedNode>
    {
        public HashSet<SurfaceConceptBase> AffectedPanels { get; }
        public Dictionary<UVNode, HashSet<SurfaceConceptBase>> AffectedPanelsForEachNode { get; }

        public IEnumerable<UVNode> GetNodes()
        {
            return this.Select(n => n.Node);
        }

        public DeletedNodes(IEnumerable<UVNode> nodes)
        {
            // Copied to an array so the input is enumerated only once, though the constructor
            // reads it three times.
            var arrayNodes = nodes.ToArray();
            AffectedPanels = UVNode.GetAffectedPanels(arrayNodes, false, out var panelMap);
            AffectedPanelsForEachNode = panelMap;
            // Merges the 3D parent panels into the set from GetAffectedPanels, and the HashSet
            // collapses duplicates.
            AffectedPanels.UnionWith(GetUniquePanelsFromNodes(arrayNodes));
            foreach (var n in arrayNodes)
            {
                this.Add(new DeletedNode(n,n.ParentPanel, IsNodeAtStartOrEnd(n)));
            }

        }

        private static HashSet<SurfaceConceptBase> GetUniquePanelsFromNodes(IEnumerable<UVNode> nodes)
        {
            var ret = new HashSet<SurfaceConceptBase>();
            foreach (var p in nodes.Select(n => n.ParentPanel3D))
            { 
                if(p != null)
                    ret.Add(p);
            }
            return ret;
        }


        private static bool IsNodeAtStartOrEnd(UVNode node)
        {
            var panel = node?.ParentPanel;
            if (panel == null)
                return false;
            // The count check keeps the index valid for an empty panel, and a one-node panel
            // counts as both start and end.
            return panel.UVNodes.Count > 0 &&
                (panel.UVNodes[0] == node || panel.UVNodes[panel.UVNodes.Count - 1] == node);
        }

    }

    /// <summary>
    /// Class to hold a deleted node, along with its previous parent
    /// </summary>
    public class DeletedNode
    {
        public UVNode Node { get; }
        public GeneralPanel PreviousParent { get; }

        public bool WasAtStartOrEndOfPanel { get; }

        public DeletedNode(UVNode node, GeneralPanel panel, bool atStartOrEnd)
        {
            Node = node;
            PreviousParent = panel;
            WasAtStartOrEndOfPanel = atStartOrEnd;
        }
    }
}
