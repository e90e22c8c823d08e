/*
 * Holds one static point-force card. Initialize fills the seven values from a parsed field array,
 * and GetFields writes them back in the same order, so a round trip keeps both values and order.
 * GetForceVector gives other code in the assembly the N1–N3 components as a vector, with neither
 * Intensity nor Cid applied.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Loads
{
    public class Force : ILoadComponent, IReferencingLoad, INastranCard
    {
        #region Implementation of INastranCard

        public string Name
        {
            get { return "FORCE"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "Static Force"; }
        }

        public int Cid { get; set; }

        public double Intensity { get; set; }

        public int G { get; set; }

        public double N1 { get; set; }

        public double N2 { get; set; }

        public double N3 { get; set; }

        public int Sid { get; set; }

        public void Initialize(object[] data)
        {
            // Each cast unboxes, so data[0] to data[2] must be boxed ints and data[3] to data[6]
            // boxed doubles; any other boxed type throws InvalidCastException.
            this.Sid = (int)data[0];
            this.G = (int)data[1];
            this.Cid = (int)data[2];
            this.Intensity = (double)data[3];
            this.N1 = (double)data[4];
            this.N2 = (double)data[5];
            this.N3 = (double)data[6];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
            {
                new IntField(this.Sid),
                new IntField(this.G),
                new IntField(this.Cid),
                new DoubleField(this.Intensity),
                new DoubleField(this.N1),
                new DoubleField(this.N2),
                new DoubleField(this.N3)
            };
        }

        #endregion

        internal Vector3D GetForceVector()
        {
            return new Vector3D(N1, N2, N3);
        }
    }
}
