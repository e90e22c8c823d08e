/*
 * CQUAD4 card: four corner grid ids kept in the inherited node array through G1..G4, plus Eid, Pid
 * and an optional Mcid. Initialize fills it from a parsed field array, and GetFields writes the
 * same values back, in the same order, as integer fields for BdfFormatter.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements
{
    public class Cquad4 : ElementWithProperty, INastranCard
    {
        public Cquad4()
            : base(new int[4])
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

        public string Name
        {
            get { return "CQUAD4"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Quadrilateral Plate Element Connection"; }
        }

        /// <summary>
        /// Expects data as EID, PID, G1..G4 and an optional seventh entry. The first six must be
        /// boxed ints: a missing one throws IndexOutOfRangeException and null throws
        /// NullReferenceException. nodes is replaced first so the G setters write into a fresh
        /// four-slot array.
        /// </summary>
        public void Initialize(object[] data)
        {
            nodes = new int[4];
            Eid = (int) data[0];
            Pid = (int) data[1];
            G1 = (int) data[2];
            G2 = (int) data[3];
            G3 = (int) data[4];
            G4 = (int) data[5];
            // Mcid is taken only when a seventh entry exists and is an int; otherwise it keeps its
            // current value, which is 0 for a new card.
            if (data.Length > 6 && data[6] is int)
            {
                Mcid = (int) data[6];
            }
        }

        /// <summary>
        /// Seven fields fit one row of the small layout. An Mcid of 0 prints as a blank field, and
        /// any id of 10000000 or more moves the card to the 16-character layout.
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
                new IntField(Mcid)
            };
        }
    }
}
