/*
 * Represents a scalar spring connection between two grid points with a component number for each.
 * G1 and G2 are views onto the two slots of the inherited Nodes array, so node-based code in the
 * base class sees the same ids. Initialize reads six entries in the same order that GetFields
 * writes them, so a card round-trips unchanged.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.ScalarBushingElements
{
    public class Celas1 : ElementWithProperty, INastranCard
    {
        /// <summary>
        /// Passes a two-slot node array to the base, which backs G1 and G2.
        /// </summary>
        public Celas1()
            : base(new int[2])
        {
        }

        #region Attributes

        public int G1
        {
            get { return Nodes[0]; }
            set { Nodes[0] = value; }
        }

        public int G2
        {
            get { return Nodes[1]; }
            set { Nodes[1] = value; }
        }

        public int C1 { get; set; }

        public int C2 { get; set; }

        #endregion

        #region INastranCard Members

        public string Name => "CELAS1";

        public string AdditionalName { get; set; }

        public string Description => "Scalar Spring Connection";

        public void Initialize(object[] data)
        {
            // The fresh array is assigned before G1/G2 are set, so those setters write into it
            // rather than into any previously held nodes.
            nodes = new int[2];
            Eid = (int)data[0];
            Pid = (int)data[1];
            G1 = (int)data[2];
            C1 = (int)data[3];
            G2 = (int)data[4];
            C2 = (int)data[5];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
                {
                    new IntField(Eid),
                    new IntField(Pid),
                    new IntField(G1),
                    new IntField(C1),
                    new IntField(G2),
                    new IntField(C2)
                };
        }

        #endregion
    }
}
