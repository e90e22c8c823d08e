using System;
using System.Linq;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Superelement transformation. LF layout: NFIELD, ITREF, then the 4x4 matrix T column by
    /// column; the SIF layout is the same without NFIELD.
    /// </summary>
    [Serializable]
    public class Hsuptran : Card
    {
        public Hsuptran() : this("HSUPTRAN")
        {
        }

        protected Hsuptran(string name) : base(name)
        {
            Nfield = 18;
        }

        public int Itref { get; set; }

        public double[] T { get; set; } = new double[16];

        public override double[] GetLfData() => new double[] { Nfield, Itref }.Concat(T).ToArray();

        public override double[] GetSifDataArray() => new double[] { Itref }.Concat(T).ToArray();

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            InitializeSif(dataArray.Skip(1).ToArray());
        }

        public override void InitializeSif(double[] dataArray)
        {
            Itref = (int)dataArray[0];
            T = dataArray.Skip(1).Take(16).ToArray();
        }
    }
}
