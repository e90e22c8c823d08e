/*
 * Stores one numeric result with an output array of fixed size, which the constructor allocates
 * and SetOutput fills one index at a time.
 */
using System;

namespace GALDALOR.ShipRules.Common
{
    [Serializable]
    public class ResultEntry
    {
        #region Fields (1) 

        private double[] _output;

        #endregion Fields 

        #region Properties (2) 
        public double Result { get; set; }

        public double[] Output
        {
            get { return _output; }
            set { _output = value; }
        } 

        #endregion Properties 

        public void SetOutput(int i, double outVal)
        {
            // The Output setter can replace the array with null, so the constructor's allocation
            // alone does not guarantee one.
            if (_output == null)
            { throw new Exception("ResulEntry: Output == null!"); }
            if (i >= _output.Length)
            { throw new Exception("ResulEntry: index out of range!"); }
            _output[i] = outVal;
        }

        /// <summary>
        /// With length 0, every later SetOutput call fails the range check.
        /// </summary>
        public ResultEntry(int length)
        {
            _output = new double[length];
        } 
    }
}
