using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement.Helper
{
    /// <summary>
    /// Common part of the shape functions: an element type gives the counts, a subclass gives N
    /// and DNr, and the mapping to global coordinates is built here from those two.
    /// </summary>
    public abstract class BasisFunctions : IBasisFunctions
    {
        protected BasisFunctions(CoreDefinitions.SesamFiniteElementType elementType)
        {
            SesamFiniteElementType = elementType;
            CoreDefinitions.ElementNodeCountAndBasisDefinitions(elementType, out var nodes, out var functions, out var dimensions);
            NumberOfNodes = nodes;
            NumberOfBasisFunctions = functions;
            NumberOfSpaceDimensions = dimensions;
        }

        public CoreDefinitions.SesamFiniteElementType SesamFiniteElementType { get; set; }

        public int NumberOfBasisFunctions { get; }

        public int NumberOfSpaceDimensions { get; }

        public int NumberOfNodes { get; }

        public abstract void N(out List<double> basis, IPoint xi);

        public abstract void DNr(out List<double[]> dbasis, IPoint xi);

        /// <summary>
        /// Derivatives with respect to the global x and y of the element plane: {dNi/dx, dNi/dy}.
        /// </summary>
        public void DN(out List<double[]> dbasis, IPoint xi, List<IPoint> nodes)
        {
            DNr(out var dr, xi);
            DG(out var dg, dr, nodes);
            // Inverse of the 2x2 Jacobian [dx/dr dx/ds; dy/dr dy/ds].
            var det = dg[0] * dg[4] - dg[3] * dg[1];
            dbasis = new List<double[]>();
            foreach (var d in dr)
                dbasis.Add(new[] { (dg[4] * d[0] - dg[1] * d[1]) / det, (-dg[3] * d[0] + dg[0] * d[1]) / det });
        }

        public void GlobalPoints(out IPoint x, IPoint xi, List<IPoint> node_coor)
        {
            N(out var basis, xi);
            var xyz = new double[3];
            for (var i = 0; i < basis.Count; i++)
                for (var c = 0; c < 3; c++)
                    xyz[c] += basis[i] * node_coor[i].Xyz[c];
            x = PointFactory.Create(xyz[0], xyz[1], xyz[2]);
        }

        /// <summary>
        /// Dg holds the two tangents of the map, {dx/dr, dy/dr, dz/dr, dx/ds, dy/ds, dz/ds}.
        /// Only the first two entries of each derivative are read.
        /// </summary>
        public void DG(out double[] Dg, List<double[]> dbasis, List<IPoint> node_coor)
        {
            Dg = new double[6];
            for (var i = 0; i < dbasis.Count; i++)
                for (var k = 0; k < 2; k++)
                    for (var c = 0; c < 3; c++)
                        Dg[3 * k + c] += dbasis[i][k] * node_coor[i].Xyz[c];
        }

        public double detDG(double[] Dg)
        {
            return PointAlgorithms.Length(PointAlgorithms.CrossProduct(PointFactory.Create(Dg[0], Dg[1], Dg[2]),
                PointFactory.Create(Dg[3], Dg[4], Dg[5])));
        }

        public double detDG(IPoint xi, List<IPoint> node_coor)
        {
            DNr(out var dbasis, xi);
            DG(out var dg, dbasis, node_coor);
            return detDG(dg);
        }

        public void TangentVectors(out IPoint u, out IPoint v, IPoint xi, List<IPoint> node_coor)
        {
            DNr(out var dbasis, xi);
            DG(out var dg, dbasis, node_coor);
            u = PointFactory.Create(dg[0], dg[1], dg[2]);
            v = PointFactory.Create(dg[3], dg[4], dg[5]);
        }

        /// <summary>
        /// Writes u x v into w, negated when normal_dir is negative.
        /// </summary>
        public void Cross(IPoint w, int normal_dir, IPoint xi, List<IPoint> node_coor)
        {
            TangentVectors(out var u, out var v, xi, node_coor);
            var c = PointAlgorithms.CrossProduct(u, v);
            var sign = normal_dir < 0 ? -1.0 : 1.0;
            for (var i = 0; i < 3; i++)
                w.Xyz[i] = sign * c.Xyz[i];
        }

        public void UnitNormalVector(IPoint n, int normal_dir, IPoint xi, List<IPoint> node_coor)
        {
            Cross(n, normal_dir, xi, node_coor);
            var unit = PointAlgorithms.Normalize(n);
            Array.Copy(unit.Xyz, n.Xyz, 3);
        }

        public double normCross(IPoint xi, List<IPoint> node_coor)
        {
            return detDG(xi, node_coor);
        }

        public double EvaluateInUnitDomainPoint(IPoint xi, double[] nodalValues)
        {
            N(out var basis, xi);
            var value = 0.0;
            for (var i = 0; i < basis.Count; i++)
                value += basis[i] * nodalValues[i];
            return value;
        }
    }
}
