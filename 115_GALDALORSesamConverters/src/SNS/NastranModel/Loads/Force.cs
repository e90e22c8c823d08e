/*
 * Holds a FORCE card: set id, grid id, coordinate system id, magnitude and a three-component
 * direction. Initialize and GetFields use one shared field order.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Loads
{
    public class Force : IReferencingLoad, INastranCard
    {
        public int Cid { get; set; }

        public double F { get; set; }

        public int G { get; set; }

        public double N1 { get; set; }

        public double N2 { get; set; }

        public double N3 { get; set; }

        public int Sid { get; set; }

        public string Name
        {
            get { return "FORCE"; }
        }

        public string Description
        {
            get { return "Static Force"; }
        }

        public void Initialize(object[] data)
        {
            // Each element is unboxed with a direct cast, so the boxed types must match exactly; a
            // boxed int in a double slot throws InvalidCastException.
            Sid = (int)data[0];
            G = (int)data[1];
            Cid = (int)data[2];
            F = (double)data[3];
            N1 = (double)data[4];
            N2 = (double)data[5];
            N3 = (double)data[6];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
            {
                new IntField(Sid),
                new IntField(G),
                new IntField(Cid),
                new DoubleField(F),
                new DoubleField(N1),
                new DoubleField(N2),
                new DoubleField(N3)
            };
        }

        /// <summary>
        /// The vector is built from N1..N3 alone, so the magnitude F is not applied to it.
        /// </summary>
        internal Vector3D GetForceVector()
        {
            return new Vector3D(N1,N2,N3);
        }
    }
}
