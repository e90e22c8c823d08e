using System;
using System.Collections.Generic;
using SyteLio.GUI.DataAccess.FileAccess;

namespace SyteLio.GUI.Model.Mesh
{
    /// <summary>
    /// A boundary element: triangle (T, 6 nodes) or quadrilateral (Q, 8 or 9 nodes), with one
    /// boundary flux per node.
    /// </summary>
    public class Element
    {
        public int ID { get; set; }

        /// <summary>
        /// The element's reference number in the source FEM model.
        /// </summary>
        public int RefID { get; set; }

        /// <summary>
        /// "T" or "Q", as the elementType names.
        /// </summary>
        public string Type { get; set; }

        public int NumberOfNodes { get; set; }

        public List<int> NodeIDs { get; set; } = new List<int>();

        public List<double> BoundaryFluxes { get; set; } = new List<double>();

        public bool IsValid
        {
            get
            {
                bool typeFits = (Type == elementType.T.ToString() && NumberOfNodes == 6)
                    || (Type == elementType.Q.ToString() && (NumberOfNodes == 8 || NumberOfNodes == 9));
                return ID > 0 && typeFits && NodeIDs.Count == NumberOfNodes;
            }
        }

        /// <summary>
        /// Reads an "ELEMENTS" line: type and node count run together ("Q8"), the element ID,
        /// then the node IDs. Any other line gives null.
        /// </summary>
        public static Element ExtractElementFromDataLine(string line)
        {
            string[] items = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length < 3 || items[0].Length != 2)
                return null;
            int? numberOfNodes = FileAccessUtilities.GetIntFromString(items[0].Substring(1));
            int? id = FileAccessUtilities.GetIntFromString(items[1]);
            if (!numberOfNodes.HasValue || !id.HasValue || items.Length != numberOfNodes.Value + 2)
                return null;
            var element = new Element { ID = id.Value, Type = items[0].Substring(0, 1), NumberOfNodes = numberOfNodes.Value };
            for (int i = 2; i < items.Length; i++)
            {
                int? nodeID = FileAccessUtilities.GetIntFromString(items[i]);
                if (!nodeID.HasValue)
                    return null;
                element.NodeIDs.Add(nodeID.Value);
            }
            return element.IsValid ? element : null;
        }
    }
}
