using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Transformations of a node's degrees of freedom: NFIELD, NODENO, TRANSNOD, TRANSNOR.
    /// TRANSNOD numbers the BNTRCOS of the translations, TRANSNOR that of the rotations.
    /// </summary>
    [Serializable]
    public class Bndof : Card
    {
        public Bndof() : base("BNDOF   ")
        {
        }

        public int Nodeno { get; private set; }

        public int Transnod { get; private set; }

        public int Transnor { get; private set; }

        public override double[] GetLfData() => new double[] { 4, Nodeno, Transnod, Transnor };

        public override double[] GetSifDataArray() => new double[] { Nodeno, Transnod, Transnor };

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Nodeno = (int)dataArray[1];
            Transnod = (int)dataArray[2];
            Transnor = (int)dataArray[3];
        }

        public override void InitializeSif(double[] dataArray)
        {
            Nfield = 4;
            Nodeno = (int)dataArray[0];
            Transnod = (int)dataArray[1];
            Transnor = (int)dataArray[2];
        }
    }
}
