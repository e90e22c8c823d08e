using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    [ExcludeFromCodeCoverage]
    public class ShapeFunctionsEltype28 : ShapeFunctions
    {
        // shell-element type 28
        // Based on SIF2K version 8 - Query routine IP030F
        // -------------------- Reference: ----------------------
        // Element theory report 6211 R1
        // Serendipity-family shape functions (Xi * Xii * Xiii)

        const double FRAC14 = 1.0 / 4.0;
        readonly double[] xiarr;
        readonly double[] etarr;

        public ShapeFunctionsEltype28()
        {
            // The eight nodes run counter-clockwise from (-1,-1). Even indices are corners and odd
            // indices are mid-sides.
            xiarr = new[] { -1.0, 0.0, 1.0, 1.0, 1.0, 0.0, -1.0, -1.0 };
            etarr = new[] { -1.0, -1.0, -1.0, 0.0, 1.0, 1.0, 1.0, 0.0 };
        }

        public override int NumberOfUnitPoints => 8;

        public override double[] UnitPointsX => xiarr;

        public override double[] UnitPointsY => etarr;

        public override List<IShapeFunctionData> Get(double xi, double et)
        {
            var theList = new List<IShapeFunctionData>(8);

            // For all shape functions
            for (var i = 0; i < 8; i++)
            {
                // Load the corner coordinates
                switch (i)
                {
                    // Shape functions for serendipity corner nodes

                    case 0:
                    case 2:
                    case 4:
                    case 6:
                        // At a corner (xi, et) = (1, 1), f = 1/4 · 2 · 2 · 1 = 1.
                        var dx = xiarr[i] * (2 * xiarr[i] * xi + etarr[i] * et) * (FRAC14 * (1 + etarr[i] * et));
                        var dy = etarr[i] * (FRAC14 * (1 + xiarr[i] * xi)) * (2 * etarr[i] * et + xiarr[i] * xi);
                        var f = FRAC14 * (1 + xiarr[i] * xi) * (1 + etarr[i] * et) * ((xiarr[i] * xi) + (etarr[i] * et) - 1);
                        theList.Add(new ShapeFunctionData(i + 1, f, dx, dy));
                        break;

                    // Shape functions for quadratic edge nodes along et == -1 or et == 1
                    case 1:
                    case 5:

                        // The values are named dy1 and dx1, but dy1 is passed in the dx slot and
                        // dx1 in the dy slot.
                        var dy1 = -xi * (1 + etarr[i] * et);
                        var dx1 = etarr[i] * (0.5 * (1 - xi * xi));
                        var f1 = (1 + etarr[i] * et) * (0.5 * (1 - xi * xi));
                        theList.Add(new ShapeFunctionData(i + 1, f1, dy1, dx1));
                        break;

                    // Shape functions for quadratic edge nodes along xi==-1 and xi ==1

                    case 3:
                    case 7:
                        // For the side nodes, xiarr is ±1 and et varies, so f equals 1 at the node
                        // and 0 at the other nodes.
                        var dx2 = xiarr[i] * ((1 - et * et) * 0.5);
                        var dy2 = -(1 + xiarr[i] * xi) * et;
                        var f2 = (1 + xiarr[i] * xi) * ((1 - et * et) * 0.5);
                        theList.Add(new ShapeFunctionData(i + 1, f2, dx2, dy2));
                        break;
                }
            }

            return theList;
        }
    }
}
