/*
 * Maps a Sesam surface element type to an object that evaluates the element's shape functions and
 * their derivatives at a point of its reference domain. Create picks the family: three-node
 * triangles, quadratic elements or quadrilaterals. Quadrilaterals read their node list from
 * CoreDefinitions.UnitDomain, so their values come out in that node order. N gives one value per
 * node, and DNr gives one pair of derivatives per node, with respect to the first and second local
 * coordinate.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement.Helper
{
    /// <summary>
    /// Shape functions for a surface element type; the groups follow CoreDefinitions.UnitDomain.
    /// </summary>
    public static class BasisFunctionFactory
    {
        public static IBasisFunctions Create(CoreDefinitions.SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case CoreDefinitions.SesamFiniteElementType.CSTA:
                case CoreDefinitions.SesamFiniteElementType.FTRS:
                case CoreDefinitions.SesamFiniteElementType.FTAS:
                case CoreDefinitions.SesamFiniteElementType.THTS:
                    return new LinearTriangleBasis(elementType);
                case CoreDefinitions.SesamFiniteElementType.ILST:
                case CoreDefinitions.SesamFiniteElementType.SCTS:
                    return new QuadraticBasis(elementType);
                case CoreDefinitions.SesamFiniteElementType.LQUA:
                case CoreDefinitions.SesamFiniteElementType.FQUS:
                case CoreDefinitions.SesamFiniteElementType.FQAS:
                case CoreDefinitions.SesamFiniteElementType.THQS:
                case CoreDefinitions.SesamFiniteElementType.IQQE:
                case CoreDefinitions.SesamFiniteElementType.SCQS:
                    return new QuadrilateralBasis(elementType);
                default:
                    // Any type not listed throws instead of returning a default basis.
                    throw new NotImplementedException("BasisFunctionFactory - unknown element type = " + elementType);
            }
        }
    }

    /// <summary>
    /// Three-node triangle in area coordinates: nodes (1,0), (0,1), (0,0).
    /// </summary>
    public class LinearTriangleBasis : BasisFunctions
    {
        public LinearTriangleBasis(CoreDefinitions.SesamFiniteElementType elementType) : base(elementType)
        {
        }

        public override void N(out List<double> basis, IPoint xi)
        {
            // Each function is one at its own node and zero at the other two; for example, at
            // (0.2, 0.3) the values are 0.2, 0.3 and 0.5, which sum to one.
            basis = new List<double> { xi.X, xi.Y, 1 - xi.X - xi.Y };
        }

        public override void DNr(out List<double[]> dbasis, IPoint xi)
        {
            // The functions are linear, so the derivatives are the same at every point and xi is
            // not read.
            dbasis = new List<double[]> { new[] { 1.0, 0.0 }, new[] { 0.0, 1.0 }, new[] { -1.0, -1.0 } };
        }
    }

    /// <summary>
    /// Four-node bilinear or eight-node serendipity quadrilateral on [-1,1]^2, nodes in the order of
    /// CoreDefinitions.UnitDomain.
    /// </summary>
    public class QuadrilateralBasis : BasisFunctions
    {
        private readonly List<IPoint> _nodes;

        public QuadrilateralBasis(CoreDefinitions.SesamFiniteElementType elementType) : base(elementType)
        {
            // The node count decides the family: four nodes give bilinear functions and eight give
            // the serendipity ones.
            _nodes = CoreDefinitions.UnitDomain(elementType);
        }

        private bool Serendipity => _nodes.Count == 8;

        public override void N(out List<double> basis, IPoint xi)
        {
            basis = new List<double>(_nodes.Count);
            foreach (var node in _nodes)
            {
                // a and b are the local coordinates times the node's signs, so 1 + a is 2 on the
                // node's side and 0 on the opposite side. Mid-side nodes are told apart by a zero
                // coordinate. At the centre (0,0) of an eight-node element, each corner gives
                // (1)(1)(-1)/4 = -0.25 and each mid-side node gives 0.5, and 4(-0.25) + 4(0.5) =
                // 1.
                double a = xi.X * node.X, b = xi.Y * node.Y;
                if (!Serendipity)
                    basis.Add((1 + a) * (1 + b) / 4);
                else if (node.X == 0)
                    basis.Add((1 - xi.X * xi.X) * (1 + b) / 2);
                else if (node.Y == 0)
                    basis.Add((1 + a) * (1 - xi.Y * xi.Y) / 2);
                else
                    basis.Add((1 + a) * (1 + b) * (a + b - 1) / 4);
            }
        }

        public override void DNr(out List<double[]> dbasis, IPoint xi)
        {
            dbasis = new List<double[]>(_nodes.Count);
            foreach (var node in _nodes)
            {
                // Each pair is the exact partial derivative of the matching N term. For a corner,
                // d/dxi of (1+a)(1+b)(a+b-1)/4 is x(1+b)(a+b-1)/4 + x(1+a)(1+b)/4, which equals
                // x(1+b)(2a+b)/4.
                double x = node.X, y = node.Y, a = xi.X * x, b = xi.Y * y;
                if (!Serendipity)
                    dbasis.Add(new[] { x * (1 + b) / 4, y * (1 + a) / 4 });
                else if (x == 0)
                    dbasis.Add(new[] { -xi.X * (1 + b), y * (1 - xi.X * xi.X) / 2 });
                else if (y == 0)
                    dbasis.Add(new[] { x * (1 - xi.Y * xi.Y) / 2, -xi.Y * (1 + a) });
                else
                    dbasis.Add(new[] { x * (1 + b) * (2 * a + b) / 4, y * (1 + a) * (a + 2 * b) / 4 });
            }
        }
    }
}
