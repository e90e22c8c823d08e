using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Result values of one node: NFIELD, IRES, IINOD, REF1, ITRANS, then the values from
    /// StartIndex on. Complex values are stored as real, imaginary pairs.
    /// </summary>
    [Serializable]
    public abstract class RvNodalValuesBase : RvValuesBase
    {
        protected RvNodalValuesBase(string name) : base(name)
        {
        }

        [InputRef(typeof(Gnode))]
        public int Iinod { get; set; }

        public int Ref1 { get; set; }

        public int Itrans { get; protected set; }

        /// <summary>
        /// Clearing the flag drops the transformation number, so the values count as global.
        /// </summary>
        public bool HasLocalTransformation
        {
            get => Itrans != 0;
            set { if (!value) Itrans = 0; }
        }

        public virtual int StartIndex => 5;

        public double[] Real { get; protected set; } = new double[0];

        public double[] Imag { get; protected set; } = new double[0];

        protected void FillRealAndComplex(double[] dataArray)
        {
            var step = Icompl == 1 ? 2 : 1;
            var count = (Nfield - StartIndex) / step;
            Real = new double[count];
            Imag = new double[Icompl == 1 ? count : 0];
            for (var i = 0; i < count; i++)
            {
                Real[i] = dataArray[StartIndex + i * step];
                if (Icompl == 1)
                    Imag[i] = dataArray[StartIndex + i * step + 1];
            }
        }

        protected void FillDataArray(double[] dataArray)
        {
            var step = Icompl == 1 ? 2 : 1;
            for (var i = 0; i < Real.Length; i++)
            {
                dataArray[StartIndex + i * step] = Real[i];
                if (Icompl == 1)
                    dataArray[StartIndex + i * step + 1] = Imag[i];
            }
        }
    }
}
