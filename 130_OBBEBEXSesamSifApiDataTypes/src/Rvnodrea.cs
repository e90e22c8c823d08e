using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Nodal reactions (RVNODREA): NFIELD, IRES, IINOD, IRREA, IRBOC, ITRANS, then the values.
    /// </summary>
    [Serializable]
    public class Rvnodrea : RvNodalValuesBase
    {
        public Rvnodrea() : this(0)
        {
        }

        /// <param name="icompl">1 when the values are complex (real, imaginary pairs).</param>
        public Rvnodrea(int icompl) : base("RVNODREA")
        {
            Icompl = icompl;
        }

        /// <summary>Reference to the reaction component definition (RDNODREA).</summary>
        public int Irrea { get; set; }

        /// <summary>Reference to the boundary condition definition (RDNODBOC).</summary>
        public int Irboc { get; set; }

        public override int StartIndex => 6;

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Ires = (int)dataArray[1];
            Iinod = (int)dataArray[2];
            Irrea = (int)dataArray[3];
            Irboc = (int)dataArray[4];
            Itrans = (int)dataArray[5];
            FillRealAndComplex(dataArray);
        }

        public override double[] GetLfData()
        {
            var data = new double[Nfield];
            data[0] = Nfield;
            data[1] = Ires;
            data[2] = Iinod;
            data[3] = Irrea;
            data[4] = Irboc;
            data[5] = Itrans;
            FillDataArray(data);
            return data;
        }
    }
}
