/*
 * Stores one ResultEntry per combination of parameter values in a flat array whose length is the
 * product of each parameter's Count. Assigning Parameters reallocates the array and so drops every
 * stored entry. SetResult and GetResult map an index vector, one index per parameter, to a flat
 * position with the first parameter varying fastest. GetResultRange scans the whole array for the
 * smallest and largest Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.ShipRules.Common
{
    [Serializable]
    public class FunctionResultSet
    {
        private ResultEntry[] _array = null;
        private List<FunctionParameter> _parameters = new List<FunctionParameter>();
        public List<FunctionParameter> Parameters
        {
            get { return _parameters; }
            set
            {
                _parameters = value;
                ReallocateArray();
            }
        }
        public double ResultFactor { get; set; }

        public FunctionResultSet()
        {
            ResultFactor = 1.0;
        }


        /// <summary>
        /// Only the Parameters setter calls this, so changing the list in place needs an explicit
        /// call afterwards. A null or empty list leaves no array, and later Set, Get or range calls
        /// then throw.
        /// </summary>
        public void ReallocateArray()
        {
            if (_parameters == null || _parameters.Count <= 0)
            {
                _array = null;
                return;
            }
            int totSize = 1;
            foreach (var p in _parameters)
            {
                totSize *= p.Count;
            }
            _array = new ResultEntry[totSize];
        }
        public void SetResult(int[] indexVect, ResultEntry entry)
        {
            // The first index counts singly and each later index is weighted by the product of the
            // earlier parameters' counts. For example, with counts 3 and 4 the vector {2,1} maps
            // to 2 + 3*1 = 5. Vectors shorter than the parameter list throw, and out-of-range
            // indices can land on another cell or throw.
            int index1D = 0;
            int multiply = 1;
            index1D += indexVect[0];
            for (int i = 1; i < _parameters.Count; i++)
            {
                var p = _parameters[i-1];
                multiply *= p.Count;
                index1D += multiply * indexVect[i];
            }
            _array[index1D] = entry;
        }
        public ResultEntry GetResult(int[] indexVect)
        {
            int index1D = 0;
            int multiply = 1;
            index1D += indexVect[0];
            for (int i = 1; i < _parameters.Count; i++)
            {
                var p = _parameters[i - 1];
                multiply *= p.Count;
                index1D += multiply * indexVect[i];
            }
            return _array[index1D];
        }

        public void GetResultRange(out double minVal, out double maxVal)
        {
            // The starting values are the opposite extremes, so the first entry replaces both.
            // double.MinValue is the most negative double, so all-negative results still give a
            // correct maximum.
            minVal = double.MaxValue;
            maxVal = double.MinValue;
            foreach(var entry in _array)
            {
                if (entry.Result < minVal)
                    minVal = entry.Result;
                if (entry.Result > maxVal)
                    maxVal = entry.Result;
            }
        }

    }
}
