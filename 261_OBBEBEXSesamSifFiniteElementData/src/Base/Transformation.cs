using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace OBBEBEX.Sesam.Sif.FiniteElement.Base
{
    /// <summary>
    /// Local axes of a flat element from its node coordinates: x from the first to the second node,
    /// z normal to x and the edge from the first to the last node, y = z cross x.
    /// T is the 3x3 matrix stored by columns, one column per local axis.
    /// </summary>
    public class Transformation
    {
        public Transformation(List<Gcoord> nodes)
        {
            var p0 = nodes[0];
            var x = Unit(new[] { nodes[1].Xcoord - p0.Xcoord, nodes[1].Ycoord - p0.Ycoord, nodes[1].Zcoord - p0.Zcoord });
            var last = nodes[nodes.Count - 1];
            var z = Unit(Cross(x, new[] { last.Xcoord - p0.Xcoord, last.Ycoord - p0.Ycoord, last.Zcoord - p0.Zcoord }));
            var y = Cross(z, x);
            T = new[] { x[0], x[1], x[2], y[0], y[1], y[2], z[0], z[1], z[2] };
        }

        public double[] T { get; }

        private static double[] Cross(double[] a, double[] b) =>
            new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };

        private static double[] Unit(double[] v)
        {
            var length = Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
            if (length == 0)
                throw new ArgumentException("Transformation -- coincident or collinear element nodes");
            return new[] { v[0] / length, v[1] / length, v[2] / length };
        }
    }
}
