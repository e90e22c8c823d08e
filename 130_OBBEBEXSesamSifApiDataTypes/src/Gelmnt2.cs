/*
 * Holds one record with a sub-number, a level, a type, an additional number, twelve values in T
 * and a variable node list. It loads only from the LF layout, since InitializeSif throws.
 * Initialize keeps the field count read at index 0 instead of recomputing it. Both getters size
 * their arrays from that stored count, so the count must cover 18 + NumberOfNodes entries.
 */
using System;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Subno = {Subno}   Slevel = {Slevel}   Seltyp = {Seltyp}   Addno = {Addno}   Nnod = {NumberOfNodes}")]
    public class Gelmnt2 : Card
    {
        public Gelmnt2() : base("GELMNT2 ")
        {
        }

        public int Subno {get; protected set;}
        public int Slevel {get; protected set;}
        public int Seltyp { get; private set; }
        public int Addno { get; private set; }
        public int NumberOfNodes { get; private set; }
        public double[] T { get; private set; }
        private int[] Nodes { get; set; }

        public override double[] GetLfData()
        {
            // Needs Initialize to have run, because T and Nodes are null after the default
            // constructor. T goes at 5..16, the node count at 17 and the nodes from 18 on; with 4
            // nodes, Nfield must be at least 22.
            double[] d = new double[Nfield];

            d[0] = Nfield;
            d[1] = Subno;
            d[2] = Slevel;
            d[3] = Seltyp;
            d[4] = Addno;
            for (int i = 0; (i < T.Length); i++)
            {
                d[5 + i] = T[i];
            }
            d[17] = NumberOfNodes;
            int lastIndex = 18;
            for (int i = 0; (i < NumberOfNodes); i++)
            {
                d[lastIndex++] = Nodes[i];
            }
            return d;
        }

        public override double[] GetSifDataArray()
        {
            // Same order, one slot lower and without the leading count: T at 4..15, the node count
            // at 16 and the nodes from 17 on.
            double[] d = new double[Nfield - 1];

            d[0] = Subno;
            d[1] = Slevel;
            d[2] = Seltyp;
            d[3] = Addno;
            for (int i = 0; (i < T.Length); i++)
            {
                d[4 + i] = T[i];
            }
            d[16] = NumberOfNodes;
            int lastIndex = 17;
            for (int i = 0; (i < NumberOfNodes); i++)
            {
                d[lastIndex++] = Nodes[i];
            }
            return d;
        }

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int) dataArray[0];
            // Store the actual data as given in the data array
            Subno = (int) dataArray[1];
            Slevel = (int) dataArray[2];
            Seltyp = (int) dataArray[3];
            Addno = (int) dataArray[4];
            T = new double[12];
            T[0] = dataArray[5];
            T[1] = dataArray[6];
            T[2] = dataArray[7];
            T[3] = dataArray[8];
            T[4] = dataArray[9];
            T[5] = dataArray[10];
            T[6] = dataArray[11];
            T[7] = dataArray[12];
            T[8] = dataArray[13];
            T[9] = dataArray[14];
            T[10] = dataArray[15];
            T[11] = dataArray[16];
            NumberOfNodes = (int) dataArray[17];
            Nodes = new int[NumberOfNodes];
            int k = 0;
            for (int i = 18; ( i < 18 + NumberOfNodes); i++)
            {
                Nodes[k++] = (int)dataArray[i];
            }
        }

        public override void InitializeSif(double[] dataArray)
        {
            throw new NotImplementedException("Gelmnt2.InitializeSif()");
        }

        public double[] Transformation 
        { 
            // The first nine of the twelve T values, read as a 3×3 matrix; T[9] to T[11] are left
            // out.
            get { return new double[] {T[0], T[1], T[2], T[3], T[4], T[5], T[6], T[7], T[8] }; }
        }

        public double[] TransformationTransposed
        {
            // The same nine values with rows and columns swapped, e.g. position 1 takes T[3]
            // instead of T[1].
            get { return new double[] { T[0], T[3], T[6], T[1], T[4], T[7], T[2], T[5], T[8] }; }
        }
    }
}
