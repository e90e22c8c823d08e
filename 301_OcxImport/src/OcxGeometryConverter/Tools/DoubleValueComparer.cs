using System;
using System.Collections.Generic;

namespace OcxImport.OcxGeometryConverter.Tools
{
    /// <summary>
    /// Orders numbers, taking two that lie within the tolerance of each other as equal.
    /// </summary>
    public class DoubleValueComparer : IComparer<double>
    {
        public DoubleValueComparer(double tolerance)
        {
            Tolerance = tolerance;
        }

        private double Tolerance { get; }

        public int Compare(double x, double y)
        {
            return Math.Abs(x - y) <= Tolerance ? 0 : x.CompareTo(y);
        }
    }
}
