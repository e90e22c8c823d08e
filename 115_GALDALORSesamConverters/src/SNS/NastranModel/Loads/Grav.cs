/*
 * Holds a GRAV card: set id, coordinate system id, scale and an acceleration direction. Initialize
 * reads a six-element object array, and GetFields emits the same six values in the same order.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Loads
{
    public class Grav : IReferencingLoad, INastranCard
    {
        public int Cid { get; set; }

        public double Mb { get; set; }

        public double N1X { get; set; }

        public double N2Y { get; set; }

        public double N3Z { get; set; }

        public double Scale { get; set; }

        public int Sid { get; set; }

        public string Name
        {
            get { return "GRAV"; }
        }

        public string Description
        {
            get { return "Acceleration or Gravity Load"; }
        }

        public void Initialize(object[] data)
        {
            // Expects Sid, Cid, Scale, then the X, Y and Z components. The casts are unboxing
            // casts, so each slot must already hold exactly an int or a double.
            Sid = (int) data[0];
            Cid = (int) data[1];
            Scale = (double) data[2];
            N1X = (double) data[3];
            N2Y = (double) data[4];
            N3Z = (double) data[5];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
            {
                new IntField(Sid),
                new IntField(Cid),
                new DoubleField(Scale),
                new DoubleField(N1X),
                new DoubleField(N2Y),
                new DoubleField(N3Z)
            };
        }
    }
}
