/*
 * Rforce is a mutable record of one RFORCE load entry. Initialize fills its ten values from a
 * positional object array, and GetFields turns them back into an ordered list of integer and
 * double card fields. Both methods use the same order: Sid, G, CID, VelocityScale, R1X, R2Y, R3Z,
 * Method, Accelrscale, Mb. A value read at index i is therefore written back as field i, and the
 * two methods must be changed together.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Loads
{
    using System.Collections.Generic;

    using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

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

        public int Sid { get; set; }

        public string Name
        {
            get { return "RFORCE"; }
        }

        public string Description
        {
            get { return "Rotational Force"; }
        }

        /// <summary>
        /// Each element is unboxed to the exact type of its property, so data needs at least ten
        /// elements, with a boxed int wherever an int is read and a boxed double wherever a double
        /// is read. A boxed int at index 3, for example, throws InvalidCastException, and a shorter
        /// array throws IndexOutOfRangeException.
        /// </summary>
        public void Initialize(object[] data)
        {
            this.Sid = (int)data[0];
            this.G = (int)data[1];
            this.CID = (int)data[2];
            this.VelocityScale = (double)data[3];
            this.R1X = (double)data[4];
            this.R2Y = (double)data[5];
            this.R3Z = (double)data[6];
            this.Method = (int)data[7];
            this.Accelrscale = (double)data[8];
            this.Mb = (int)data[9];
        }

        /// <summary>
        /// A new list is built on each call: IntField wraps each of the five integer properties and
        /// DoubleField each of the five doubles.
        /// </summary>
        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
                       {
                           new IntField(this.Sid),
                           new IntField(this.G),
                           new IntField(this.CID),
                           new DoubleField(this.VelocityScale),
                           new DoubleField(this.R1X),
                           new DoubleField(this.R2Y),
                           new DoubleField(this.R3Z),
                           new IntField(this.Method),
                           new DoubleField(this.Accelrscale),
                           new IntField(this.Mb)
                       };
        }
    }
}
