/*
 * Represents an RFORCE card: Initialize reads ten positional values with direct casts, in the
 * order Sid, G, CID, VelocityScale, R1X, R2Y, R3Z, Method, Accelrscale, Mb. GetFields writes them
 * back in that same order, so its output lines up slot for slot with what Initialize expects.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Loads
{
    public class Rforce : IReferencingLoad, INastranCard
    {
        public double Accelrscale { get; set; }
        public int G { get; set; }
        public int Mb { get; set; }
        public int Method { get; set; }
        public double R1X { get; set; }
        public double R2Y { get; set; }
        public double R3Z { get; set; }
        public double VelocityScale { get; set; }

        public int CID { get; set; }

        public string Name => "RFORCE";
        public string AdditionalName { get; set; }
        public string Description => "Rotational Force";


        public void Initialize(object[] data)
        {
            // Every index from 0 to 9 must be present and hold a boxed value of the exact cast
            // type. Method and Mb are ints, so a boxed double in slot 7 or 9 throws
            // InvalidCastException.
            Sid = (int)data[0];
            G = (int)data[1];
            CID = (int)data[2];
            VelocityScale = (double)data[3];
            R1X = (double)data[4];
            R2Y = (double)data[5];
            R3Z = (double)data[6];
            Method = (int)data[7];
            Accelrscale = (double)data[8];
            Mb = (int)data[9];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(Sid),
                new IntField(G),
                new IntField(CID),
                new DoubleField(VelocityScale),
                new DoubleField(R1X),
                new DoubleField(R2Y),
                new DoubleField(R3Z),
                new IntField(Method),
                new DoubleField(Accelrscale),
                new IntField(Mb)
            };
        }

        #region IReferencingLoad

        public int Sid { get; set; }
        #endregion
    }
}
