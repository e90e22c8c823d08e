/*
 * Represents a GRAV card: Initialize casts six positional values in the order Sid, Cid, Scale,
 * N1X, N2Y, N3Z, and GetFields writes them back in that same order.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Loads
{
    public class Grav : IReferencingLoad, INastranCard
    {
        public int Cid { get; set; }
        public double Mb { get; set; }
        public double N1X { get; set; }
        public double N2Y { get; set; }
        public double N3Z { get; set; }
        public double Scale { get; set; }

        public string Name => "GRAV";
        public string AdditionalName { get; set; }
        public string Description => "Acceleration or Gravity Load";


        public void Initialize(object[] data)
        {
            // Each slot must already hold a boxed value of the exact cast type. A boxed int in
            // slot 2 cast to double throws InvalidCastException, and an array shorter than six
            // throws on indexing.
            Sid = (int)data[0];
            Cid = (int)data[1];
            Scale = (double)data[2];
            N1X = (double)data[3];
            N2Y = (double)data[4];
            N3Z = (double)data[5];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(Sid),
                new IntField(Cid),
                new DoubleField(Scale),
                new DoubleField(N1X),
                new DoubleField(N2Y),
                new DoubleField(N3Z)
            };
        }

        #region IReferencingLoad

        public int Sid { get; set; }
        #endregion
    }
}
