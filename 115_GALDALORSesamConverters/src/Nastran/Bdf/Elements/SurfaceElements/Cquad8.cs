/*
 * CQUAD8 card: eight grid ids G1..G8 kept in the inherited node array, with Eid, Pid and an
 * optional Mcid. Initialize reads them from a parsed field array, and GetFields returns them in
 * the same order as integer fields, which BdfFormatter spreads over continuation lines.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements
{
    public class Cquad8 : ElementWithProperty, INastranCard
    {
        public Cquad8()
            : base(new int[8])
        {
        }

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

        public int G7
        {
            get { return Nodes[6]; }
            set { Nodes[6] = value; }
        }

        public int G8
        {
            get { return Nodes[7]; }
            set { Nodes[7] = value; }
        }

        public string Name
        {
            get { return "CQUAD8"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Curved Quadrilateral Shell Element Connection"; }
        }

        /// <summary>
        /// Data layout is EID, PID, G1..G8, then an optional eleventh entry. The first ten must be
        /// boxed ints or the casts throw. nodes is rebuilt with eight slots before the G setters
        /// write into it.
        /// </summary>
        public void Initialize(object[] data)
        {
            nodes = new int[8];
            Eid = (int) data[0];
            Pid = (int) data[1];
            G1 = (int) data[2];
            G2 = (int) data[3];
            G3 = (int) data[4];
            G4 = (int) data[5];
            G5 = (int) data[6];
            G6 = (int) data[7];
            G7 = (int) data[8];
            G8 = (int) data[9];
            // A non-int or absent eleventh entry leaves Mcid unchanged, so a second Initialize
            // without it keeps the earlier Mcid.
            if (data.Length > 10 && data[10] is int)
            {
                Mcid = (int) data[10];
            }
        }

        /// <summary>
        /// Eleven fields. In the small layout Eid, Pid and G1..G6 fill the first line, and G7, G8
        /// and Mcid go on the continuation. In the 16-character layout, at four per row, they take
        /// three lines. An Mcid of 0 is written blank.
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
                new IntField(G7),
                new IntField(G8),
                new IntField(Mcid)
            };
        }
    }
}
