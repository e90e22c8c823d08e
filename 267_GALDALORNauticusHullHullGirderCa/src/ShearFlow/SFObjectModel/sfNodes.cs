/*
 * Keeps nodes in insertion order in a list, with an add that skips a node at an already listed
 * position and a membership test by reference.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfNodes : IEnumerable
    {
        private List<SfNode> nodes = new List<SfNode>();

        public IEnumerator GetEnumerator()
        {
            return nodes.GetEnumerator();
        }
        public int Count()
        {
            return nodes.Count;
        }
        public void AddAtTail(SfNode node)
        {
            this.nodes.Add(node);
        }
        /// <summary>
        /// Positions are compared with exact double equality in meters and no tolerance, so nodes
        /// 1e-9 apart are both added. A node at a listed position is dropped silently even when it
        /// is a different object.
        /// </summary>
        public void AddIfUniquePosition(SfNode node)
        {
            double posY = node.GetY;
            double posZ = node.GetZ;
            bool uniqueNode = !nodes.Any(existingNode => existingNode.GetY == posY && existingNode.GetZ == posZ);

            if (!uniqueNode)
            {
                return;
            }

            this.nodes.Add(node);
        }
        public bool NodeIsInList(SfNode node)
        {
            bool found = nodes.Any(existingNode => existingNode == node);

            return found;
        }
        /// <summary>
        /// An index at or past Count returns null.
        /// </summary>
        public SfNode Item(int index)
        {
            if (nodes.Count >= 0 && nodes.Count > index)
            {
                return nodes[index];
            }
            return null;
        }
        public void Remove(SfNode node)
        {
            this.nodes.Remove(node);
        }
        public override string ToString()
        {
            return "SfNodes, count = " + Count().ToString();
        }
    }
}
