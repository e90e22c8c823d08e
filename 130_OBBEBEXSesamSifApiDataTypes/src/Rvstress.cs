using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// The results of a stress calculation for a single element. RVSTRESS result files record.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Ires = {Ires}   Iielno = {Iielno}   Irpalt = {Irpalt}   Irstrs = {" + nameof(Irstrs) + "}   Icompl = {Icompl}   Nsp = {Nsp}   Lenrec = {Lenrec}")]
    public class Rvstress : RvElementResults
    {
        /// <inheritdoc />
        public Rvstress() : base("RVSTRESS")
        {
        }

        /// <inheritdoc />
        public Rvstress(int nsp, int lenrec) : base(nsp, lenrec, "RVSTRESS")
        {
        }

        /// <inheritdoc />
        public Rvstress(Rdpoints rdpoints, Rdstress rdstress, bool complx = false)
            : base(rdpoints, rdstress, "RVSTRESS", complx)
        {
        }

        /// <inheritdoc />
        /// <param name="dataArray"> The data array</param>
        public Rvstress(double[] dataArray)
            : base(dataArray, "RVSTRESS")
        {
        }
        
        /// <inheritdoc />
        /// <param name="complex"> The complex</param>
        /// <param name="dataArray"> The data array</param>
        /// <param name="rdpoints"> The rdpoints</param>
        /// <param name="rdielcor">The rdielcor</param>
        /// <param name="rdstress">The rdstress</param>
        public Rvstress(bool complex, double[] dataArray, Rdpoints rdpoints, Rdielcor rdielcor, Rdstress rdstress)
            : base(complex, dataArray, rdpoints, rdielcor, rdstress, "RVSTRESS")
        {
        }
        
        /// <summary>
        /// Stress record number
        /// </summary>
        [OutputRef(typeof(Rdstress))]
        public int Irstrs
        {
            // The stress record number is stored as Idresult in the base and only exposed here, so
            // it cannot be set directly.
            get => Idresult;
        }

        /// <summary>
        /// Creates a data array with the key values filled in
        /// </summary>
        /// <param name="startIndex">After use, the start index of a possible following values</param>
        /// <returns>A data array with the first 5 values filled in</returns>
        public double[] GetDataArrayWithKeysFilledIn(out int startIndex)
        {
            // Nfield must already count keys plus all values, since the array is sized from it
            // before any value is written.
            double[] dataArray = new double[Nfield];
            dataArray[0] = Nfield;
            dataArray[1] = Ires;
            dataArray[2] = Iielno;
            dataArray[3] = Irpalt;
            dataArray[4] = Irstrs;

            // Five key slots, 0 to 4, so result values begin at index 5.
            startIndex = 5;
            return dataArray;
        }

        /// <inheritdoc />
        public override double[] GetLfData()
        {
            // startIndex is not passed on; the fill relies on the same fixed offset of 5.
            double[] dataArray = GetDataArrayWithKeysFilledIn(out var startIndex);
            FillDataArray(dataArray);
            return dataArray;
        }
        
        /// <inheritdoc cref="Rvstress.GetLfData" />
        public double[] GetTransformedData()
        {
            double[] dataArray = GetDataArrayWithKeysFilledIn(out var startIndex);
            FillDataArrayTransformed(dataArray);
            return dataArray;
        }

        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }

        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }
        
        /// <summary>
        /// Will make a Rvstress data array from a result case number, a specification and a list of element stresses
        /// </summary>
        /// <param name="resultCaseNumber"></param>
        /// <param name="specification"></param>
        /// <param name="stresses"></param>
        /// <param name="rvstressArray"></param>
        public static void CreateRvstressArray(int resultCaseNumber, IElementStressResultSpecification specification, List<IElementStress> stresses, out double[] rvstressArray)
        {
            // Slot 0 holds a placeholder until the final count is known.
            List<double> result = new List<double> {0, resultCaseNumber, specification.Rdpoints.ElementNumber, specification.Rdpoints.ResultPointAlternative, specification.Rdstress.StressComponentDefinitionNumber};
            
            
            foreach (var elementStress in stresses)
            {
                // Complex results are interleaved as real, imaginary pairs, so a point with 3
                // components takes 6 slots; the imaginary array must be at least as long as the
                // real one.
                if (elementStress.Complex)
                {
                    for (int i = 0; i < elementStress.ElementResultsReal.Length; i++)
                    {
                        result.Add(elementStress.ElementResultsReal[i]);
                        result.Add(elementStress.ElementResultsImag[i]);
                    }

                }
                else
                {
                    result.AddRange(elementStress.ElementResultsReal);
                }
            }
            // The count includes slot 0 itself, e.g. 5 keys plus 12 values gives 17.
            result[0] = result.Count;
            rvstressArray = result.ToArray();
        }
    } // Rvstress
}
