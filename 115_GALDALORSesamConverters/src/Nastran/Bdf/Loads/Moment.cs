/*
 * Represents a MOMENT card: seven positional values in the order Sid, G, Cid, Intensity, N1, N2,
 * N3, read by Initialize with direct casts and emitted in the same order by GetFields.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Loads
{
    public class Moment : ILoadComponent, IReferencingLoad, INastranCard
    {
        public int Cid { get; set; }
        public int G { get; set; }
        public double Intensity { get; set; }
        public double N1 { get; set; }
        public double N2 { get; set; }
        public double N3 { get; set; }

        public string Name => "MOMENT";
        public string AdditionalName { get; set; }
        public string Description => "Static Moment";


        public void Initialize(object[] data)
        {
            // G sits at index 1 and Cid at index 2. Each slot must hold a boxed int or double
            // exactly as cast, and seven values must be present or indexing throws.
            Sid = (int)data[0];
            G = (int)data[1];
            Cid = (int)data[2];
            Intensity = (double)data[3];
            N1 = (double)data[4];
            N2 = (double)data[5];
            N3 = (double)data[6];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(Sid),
                new IntField(G),
                new IntField(Cid),
                new DoubleField(Intensity),
                new DoubleField(N1),
                new DoubleField(N2),
                new DoubleField(N3)
            };
        }

        #region IReferencingLoad

        public int Sid { get; set; }
        #endregion
    }
}
