/*
 * Reads the relative deflections of every mode from the raw byte data of the result folder and
 * exposes them as one flat array and as one list per mode. The constructor copies the data once
 * into RelativeDeflections, and GetAllRelativeDeflections slices that cached array, while
 * GetRelativeDeflections and the visibility check build a fresh copy.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;
using ChartFX.WinForms;
using System.Drawing.Drawing2D;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Relative deflection result
    /// </summary>
    public class RelativeDeflectionResult : Result
    {
        /// <summary>
        /// For performance
        /// </summary>
        public double[] RelativeDeflections { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultFolder"></param>
        public RelativeDeflectionResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {
            this.RelativeDeflections = GetRelativeDeflections();
        }

        /// <summary>
        /// Get relativeDeflection data
        /// </summary>
        /// <returns></returns>
        public double[] GetRelativeDeflections()
        {
            int nf = GetNf();
            int mass = GetMass();
            if (nf == 0 || mass == 0)
            {
                return null;
            }
            // Holds nf - 1 modes of mass values each; e.g. nf 4 and mass 10 give 30 doubles.
            double[] data = new double[(nf - 1) * mass];
            // BlockCopy counts in bytes, so each 8 bytes of RelativeDeflectionByte become one
            // double, filled from the start of the array.
            Buffer.BlockCopy(RelativeDeflectionByte, 0, data, 0, RelativeDeflectionByte.Length);
            return data;
        }

        /// <summary>
        /// Get relativeDeflection result (includes all nf-1)
        /// </summary>
        /// <returns>relativeDeflection result</returns>
        public List<List<double>> GetAllRelativeDeflections()
        {
            List<List<double>> sourceList = new List<List<double>>();

            // nf - 1 rows, matching the size used in GetRelativeDeflections.
            int nf = GetNf() - 1;
            int mass = GetMass();
            // An empty list, not null, is returned when the cached array is empty, so callers can
            // iterate the result directly.
            if (IsArrayEmpty(RelativeDeflections))
            {
                sourceList.Clear();
                return sourceList;
            }
            for (int n = 0; n < nf; n++)
            {
                List<double> subList = new List<double>(mass);
                // Row n takes the n-th run of mass values; e.g. with mass 10, row 1 holds elements
                // 10 to 19.
                for (int m = n * mass; m < (n + 1) * mass; m++)
                {
                    subList.Add(RelativeDeflections[m]);
                }
                sourceList.Add(subList);
            }
            return sourceList;
        }

        #region Overrides of Result

        public override bool IsResultVisiable()
        {
            return !IsArrayEmpty(GetRelativeDeflections());
        }

        #endregion

        #region Overrides of Result

        public override string GetResultName()
        {
            return "Relative deflections";
        }
        #endregion
    }
}
