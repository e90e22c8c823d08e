using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Result values at the result points of one element: NFIELD, IRES, IIELNO, IRPALT, the
    /// result definition reference, then Nsp points of Lenrec values each. Complex values are
    /// stored as real, imaginary pairs.
    /// </summary>
    [Serializable]
    public abstract class RvPointValuesBase : RvValuesBase
    {
        protected bool realTransformedIsNotCreated = true;
        protected bool imagTransformedIsNotCreated = true;

        private List<double[]> _realTransformed;
        private List<double[]> _imagTransformed;

        protected RvPointValuesBase(string name) : base(name)
        {
        }

        [InputRef(typeof(Gelmnt1))]
        public int Iielno { get; set; }

        [OutputRef(typeof(Rdpoints))]
        public int Irpalt { get; set; }

        /// <summary>
        /// Reference to the component definition record (RDSTRESS, RDFORCES, ...).
        /// </summary>
        public int Idresult { get; set; }

        /// <summary>
        /// Number of result points.
        /// </summary>
        public int Nsp { get; set; }

        /// <summary>
        /// Number of values per result point.
        /// </summary>
        public int Lenrec { get; set; }

        public virtual int StartIndex => 5;

        /// <summary>
        /// Real values, one array of Lenrec values per result point.
        /// </summary>
        public List<double[]> Real { get; protected set; } = new List<double[]>();

        /// <summary>
        /// Imaginary values, filled for complex results only.
        /// </summary>
        public List<double[]> Imag { get; protected set; } = new List<double[]>();

        public void SetRealTransformed(int index, double[] values)
        {
            if (realTransformedIsNotCreated)
            {
                _realTransformed = new List<double[]>(Real);
                realTransformedIsNotCreated = false;
            }
            _realTransformed[index] = values;
        }

        public void SetImagTransformed(int index, double[] values)
        {
            if (imagTransformedIsNotCreated)
            {
                _imagTransformed = new List<double[]>(Imag);
                imagTransformedIsNotCreated = false;
            }
            _imagTransformed[index] = values;
        }

        public override double[] GetLfData()
        {
            var dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = Ires;
            dataArray[2] = Iielno;
            dataArray[3] = Irpalt;
            dataArray[4] = Idresult;
            FillDataArray(dataArray);
            return dataArray;
        }

        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Ires = (int)dataArray[1];
            Iielno = (int)dataArray[2];
            Irpalt = (int)dataArray[3];
            Idresult = (int)dataArray[4];
            FillRealAndComplex(dataArray);
        }

        protected void FillRealAndComplex(double[] dataArray)
        {
            Real = new List<double[]>(Nsp);
            Imag = new List<double[]>(Icompl == 1 ? Nsp : 0);
            var index = StartIndex;
            for (var i = 0; i < Nsp; i++)
            {
                var real = new double[Lenrec];
                var imag = Icompl == 1 ? new double[Lenrec] : null;
                for (var k = 0; k < Lenrec; k++)
                {
                    real[k] = dataArray[index++];
                    if (imag != null)
                        imag[k] = dataArray[index++];
                }
                Real.Add(real);
                if (imag != null)
                    Imag.Add(imag);
            }
            realTransformedIsNotCreated = true;
            imagTransformedIsNotCreated = true;
        }

        protected void FillDataArray(double[] dataArray)
        {
            Fill(dataArray, Real, Imag);
        }

        /// <summary>
        /// As FillDataArray, with the transformed values where they have been set.
        /// </summary>
        protected void FillDataArrayTransformed(double[] dataArray)
        {
            Fill(dataArray, realTransformedIsNotCreated ? Real : _realTransformed, imagTransformedIsNotCreated ? Imag : _imagTransformed);
        }

        private void Fill(double[] dataArray, List<double[]> real, List<double[]> imag)
        {
            var index = StartIndex;
            for (var i = 0; i < real.Count; i++)
                for (var k = 0; k < real[i].Length; k++)
                {
                    dataArray[index++] = real[i][k];
                    if (Icompl == 1)
                        dataArray[index++] = imag[i][k];
                }
        }
    }
}
