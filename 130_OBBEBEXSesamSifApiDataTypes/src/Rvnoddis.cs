using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Nodal displacements (RVNODDIS): NFIELD, IRES, IINOD, IRDVA, ITRANS, then the values.
    /// </summary>
    [Serializable]
    public class Rvnoddis : RvNodalValuesBase
    {
        public Rvnoddis() : this(0)
        {
        }

        /// <param name="icompl">1 when the values are complex (real, imaginary pairs).</param>
        public Rvnoddis(int icompl) : base("RVNODDIS")
        {
            Icompl = icompl;
        }

        /// <summary>Reference to the component definition (RDNODRES); the shared Ref1 slot.</summary>
        public int Irdva
        {
            get => Ref1;
            set => Ref1 = value;
        }

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Ires = (int)dataArray[1];
            Iinod = (int)dataArray[2];
            Ref1 = (int)dataArray[3];
            Itrans = (int)dataArray[4];
            FillRealAndComplex(dataArray);
        }

        public override double[] GetLfData()
        {
            var data = new double[Nfield];
            data[0] = Nfield;
            data[1] = Ires;
            data[2] = Iinod;
            data[3] = Ref1;
            data[4] = Itrans;
            FillDataArray(data);
            return data;
        }
    }
}
