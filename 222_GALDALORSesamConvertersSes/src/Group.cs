/*
 * Group holds a named group and the node and element id ranges added to it. Each range is split
 * across two lists, start in Node1/Eid1 and end in Node2/Eid2. Matching indexes form one range, so
 * the paired lists must grow together.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Ses {
    public class Group {
        public string Name { get; set; }
        public List<int> Eid1 { get; set; }
        public List<int> Eid2 { get; set; }
        public List<int> Node1 { get; set; }
        public List<int> Node2 { get; set; }

        public Group() {
            this.Name = string.Empty;
            this.Eid1 = new List<int>();
            this.Eid2 = new List<int>();
            this.Node1 = new List<int>();
            this.Node2 = new List<int>();
        }

        public Group(string name)
            : this() {
            this.Name = name;
        }

        /// <summary>
        /// A single id is stored as the one-item range (nodeId, nodeId), keeping Node1 and Node2
        /// the same length.
        /// </summary>
        public void AddNode(int nodeId) {
            this.AddNode(nodeId, nodeId);
        }

        public void AddNode(int nodeId1, int nodeId2) {
            this.Node1.Add(nodeId1);
            this.Node2.Add(nodeId2);
        }

        /// <summary>
        /// A single id becomes the range (elementId, elementId), as with nodes.
        /// </summary>
        public void AddElement(int elementId) {
            this.AddElement(elementId, elementId);
        }

        public void AddElement(int elementId1, int elementId2) {
            this.Eid1.Add(elementId1);
            this.Eid2.Add(elementId2);
        }

    }
}
