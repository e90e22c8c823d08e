using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Local axes of a curved (thick) shell at each unit point of T, one per node, from the shape
    /// function derivatives on the mid-surface: x along the first natural direction, z normal to
    /// the surface, y = z cross x. Each matrix is 3x3 stored by columns, one column per local axis,
    /// as Base.Transformation gives it for flat elements.
    /// </summary>
    public class CurvedShellTransformation<T> where T : ShapeFunctions, new()
    {
        private readonly T _shapeFunctions = new T();
        private readonly List<Gcoord> _nodeCoordinates;
        private readonly StreamWriter _logFile;

        /// <param name="icodir">Thickness direction; only the default (0), the surface normal, is known.</param>
        /// <param name="nodeCoordinates">Node coordinates in element node order.</param>
        /// <param name="nodeThickness">One thickness per node.</param>
        /// <param name="logFile">Optional; gets the normal at each point.</param>
        public CurvedShellTransformation(int icodir, List<Gcoord> nodeCoordinates, List<Gelth> nodeThickness, StreamWriter logFile = null)
        {
            if (icodir != 0)
                throw new NotSupportedException("CurvedShellTransformation -- unsupported thickness direction -- icodir = " + icodir.ToString(CultureInfo.InvariantCulture));
            if (nodeCoordinates.Count != _shapeFunctions.NumberOfUnitPoints || nodeThickness.Count != nodeCoordinates.Count)
                throw new ArgumentException("CurvedShellTransformation -- expected " + _shapeFunctions.NumberOfUnitPoints.ToString(CultureInfo.InvariantCulture) +
                                            " node coordinates and thicknesses, got " + nodeCoordinates.Count.ToString(CultureInfo.InvariantCulture) +
                                            " and " + nodeThickness.Count.ToString(CultureInfo.InvariantCulture));
            _nodeCoordinates = nodeCoordinates;
            _logFile = logFile;
        }

        public List<double[]> ComputeTheStressPointTransformationMatrices()
        {
            var matrices = new List<double[]>(_shapeFunctions.NumberOfUnitPoints);
            for (var k = 0; k < _shapeFunctions.NumberOfUnitPoints; k++)
            {
                var a1 = new double[3];
                var a2 = new double[3];
                foreach (var shapeFunction in _shapeFunctions.Get(_shapeFunctions.UnitPointsX[k], _shapeFunctions.UnitPointsY[k]))
                {
                    var node = _nodeCoordinates[shapeFunction.n - 1];
                    double[] p = { node.Xcoord, node.Ycoord, node.Zcoord };
                    for (var i = 0; i < 3; i++)
                    {
                        a1[i] += shapeFunction.dx * p[i];
                        a2[i] += shapeFunction.dy * p[i];
                    }
                }
                var x = Unit(a1);
                var z = Unit(Cross(a1, a2));
                var y = Cross(z, x);
                _logFile?.WriteLine("Point " + (k + 1).ToString(CultureInfo.InvariantCulture) + " normal " +
                                    string.Join(" ", Array.ConvertAll(z, v => v.ToString("G6", CultureInfo.InvariantCulture))));
                matrices.Add(new[] { x[0], x[1], x[2], y[0], y[1], y[2], z[0], z[1], z[2] });
            }
            return matrices;
        }

        private static double[] Cross(double[] a, double[] b) =>
            new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };

        private static double[] Unit(double[] v)
        {
            var length = Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
            if (length == 0)
                throw new InvalidOperationException("CurvedShellTransformation -- degenerate element geometry");
            return new[] { v[0] / length, v[1] / length, v[2] / length };
        }
    }
}
