using System.Collections.Generic;
using System.Linq;

namespace SyteLio.GUI.Model.Mesh
{
    /// <summary>
    /// Nodes, elements by ID, and for each node ID the IDs of the elements that use it.
    /// </summary>
    public class MeshData
    {
        public List<Node> Nodes { get; } = new List<Node>();

        public Dictionary<int, Element> Elements { get; } = new Dictionary<int, Element>();

        public Dictionary<int, List<int>> ElementsWithNodeX { get; } = new Dictionary<int, List<int>>();

        public Symmetry Symmetry { get; set; } = new Symmetry();

        public void AddNode(Node node)
        {
            Nodes.Add(node);
        }

        /// <summary>
        /// A second element with the same ID replaces the first.
        /// </summary>
        public void AddElement(Element element)
        {
            Elements[element.ID] = element;
            foreach (int nodeID in element.NodeIDs.Distinct())
            {
                if (!ElementsWithNodeX.TryGetValue(nodeID, out List<int> elementIDs))
                    ElementsWithNodeX[nodeID] = elementIDs = new List<int>();
                if (!elementIDs.Contains(element.ID))
                    elementIDs.Add(element.ID);
            }
        }

        /// <summary>
        /// Elements without one flux per node get zero flux at every node.
        /// </summary>
        public void AssignDefaultFluxValues()
        {
            foreach (Element element in Elements.Values)
            {
                if (element.BoundaryFluxes == null || element.BoundaryFluxes.Count != element.NumberOfNodes)
                    element.BoundaryFluxes = Enumerable.Repeat(0d, element.NumberOfNodes).ToList();
            }
        }
    }
}
