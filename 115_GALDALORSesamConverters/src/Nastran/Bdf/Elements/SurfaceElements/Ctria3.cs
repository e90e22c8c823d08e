/*
 * CTRIA3 card: three grid ids G1..G3 in the inherited node array, with Eid, Pid and an optional
 * Mcid. Initialize reads them from a parsed field array, and GetFields writes them back in the
 * same order.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements
{
    public class Ctria3 : ElementWithProperty, INastranCard
    {
        public Ctria3()
            : base(new int[3])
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

        public string Name
        {
            get { return "CTRIA3"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Triangular Plate Element Connection"; }
        }

        /// <summary>
        /// Needs at least five entries, EID, PID and G1..G3, each a boxed int. nodes is rebuilt
        /// with three slots first so the G setters write into a fresh array.
        /// </summary>
        public void Initialize(object[] data)
        {
            nodes = new int[3];
            Eid = (int) data[0];
            Pid = (int) data[1];
            G1 = (int) data[2];
            G2 = (int) data[3];
            G3 = (int) data[4];
            // A sixth entry is used as Mcid only when it is an int; otherwise Mcid keeps its
            // value.
            if (data.Length > 5 && data[5] is int)
            {
                Mcid = (int) data[5];
            }
        }

        /// <summary>
        /// Six integer fields make one row in the small layout. An Mcid of 0 is written as a blank
        /// field.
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
                new IntField(Mcid)
            };
        }
    }
}
