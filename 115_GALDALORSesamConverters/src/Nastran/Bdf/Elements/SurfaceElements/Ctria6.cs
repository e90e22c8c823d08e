/*
 * Represents a six-grid triangular shell element with an optional trailing integer stored in Mcid.
 * G1 to G6 read and write the six slots of the inherited Nodes array. Initialize needs at least
 * eight entries (element id, property id and six grids) and takes Mcid only from a ninth entry
 * that is an int. GetFields always writes nine fields, ending with Mcid.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements
{
    public class Ctria6 : ElementWithProperty, INastranCard
    {
        /// <summary>
        /// Reserves the six node slots that the G1 to G6 properties index into.
        /// </summary>
        public Ctria6()
            : base(new int[6])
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

        public int G3
        {
            get { return Nodes[2]; }
            set { Nodes[2] = value; }
        }

        public int G4
        {
            get { return Nodes[3]; }
            set { Nodes[3] = value; }
        }

        public int G5
        {
            get { return Nodes[4]; }
            set { Nodes[4] = value; }
        }

        public int G6
        {
            get { return Nodes[5]; }
            set { Nodes[5] = value; }
        }


        #endregion

        #region INastranCard Members

        public string Name => "CTRIA6";

        public string AdditionalName { get; set; }

        public string Description => "Curved Triangular Shell Element Connection";

        public void Initialize(object[] data)
        {
            // The new array is in place before the G setters run, so they write into it.
            nodes = new int[6];
            Eid = (int)data[0];
            Pid = (int)data[1];
            G1 = (int)data[2];
            G2 = (int)data[3];
            G3 = (int)data[4];
            G4 = (int)data[5];
            G5 = (int)data[6];
            G6 = (int)data[7];
            // A ninth entry that is not an int, or no ninth entry at all, leaves Mcid as it was,
            // not reset.
            if (data.Length > 8 && data[8] is int matrixId) Mcid = matrixId;
        }

        /// <summary>
        /// Mcid is emitted even when the input had none, so whatever value it currently holds is
        /// written.
        /// </summary>
        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
                {
                    new IntField(Eid),
                    new IntField(Pid),
                    new IntField(G1),
                    new IntField(G2),
                    new IntField(G3),
                    new IntField(G4),
                    new IntField(G5),
                    new IntField(G6),
                    new IntField(Mcid)
                };
        }

        #endregion
    }
}
