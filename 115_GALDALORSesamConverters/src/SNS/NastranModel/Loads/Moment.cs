/*
 * Holds a MOMENT card: set id, grid id, coordinate system id, magnitude and a direction vector.
 * Initialize and GetFields share one order.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Loads
{
    public class Moment : IReferencingLoad, INastranCard
    {
        public int CID { get; set; }

        public int G { get; set; }

        public double M { get; set; }

        public double N1 { get; set; }

        public double N2 { get; set; }

        public double N3 { get; set; }

        public int Sid { get; set; }

        public string Name
        {
            get { return "MOMENT"; }
        }

        public string Description
        {
            get { return "Static Moment"; }
        }

        public void Initialize(object[] data)
        {
            // Reads seven elements by position: Sid, G, CID, M, then N1 to N3. The direct unboxing
            // casts require the exact boxed types.
            Sid = (int) data[0];
            G = (int) data[1];
            CID = (int) data[2];
            M = (double) data[3];
            N1 = (double) data[4];
            N2 = (double) data[5];
            N3 = (double) data[6];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
            {
                new IntField(Sid),
                new IntField(G),
                new IntField(CID),
                new DoubleField(M),
                new DoubleField(N1),
                new DoubleField(N2),
                new DoubleField(N3)
            };
        }
    }
}
