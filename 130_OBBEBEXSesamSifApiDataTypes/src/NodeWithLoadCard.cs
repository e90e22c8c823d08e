/*
 * Load card base that adds a node number, which only subclasses can set.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    public class NodeWithLoadCard : LoadCard
    {
        public NodeWithLoadCard(string name)
            : base(name)
        {
        }

        public int Nodeno { get; protected set; }
    }
}
