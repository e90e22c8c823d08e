using System.Collections.Generic;
using System.Linq;

namespace Weldetec.Mathlib
{
    /// <summary>
    /// Container to store the results of solving a parameterized problem
    /// </summary>
    /// <typeparam name="T">Type of the computed data</typeparam>
    public class ParametricResultset<T> : IParametricResultset<T>
    {
        List<T> _data;
        List<double[]> _parameters;

        public ParametricResultset()
        {
            _data = new List<T>();
            _parameters = new List<double[]>();
        }

        /// <summary>
        /// Method to add a new data tabulation
        /// </summary>
        /// <param name="p">the named parameter</param>
        /// <param name="data">the result arrays</param>
        public void AddData(double[] p, T data)
        {
            // Entries are added in pairs, so Data[i] belongs to Parameters[i]; the parameter array
            // is stored by reference.
            _data.Add(data);
            _parameters.Add(p);
        }

        /// <summary>
        /// Number of recorded results
        /// </summary>
        public int Length
        {
            get { return _data.Count; }
        }

        public double[][] Parameters
        {
            // Each access builds a new outer array; the inner parameter arrays are the stored
            // ones.
            get { return _parameters.ToArray(); }
        }

        public T[] Data
        {
            get { return _data.ToArray(); }
        }
    }
}
