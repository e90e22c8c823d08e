using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public class ShapeFunctionsC0Quad : ShapeFunctions
    {
        // shell-element type 4-
        // Based on SIF2K version 8 - Query routine IP021F
        // -------------------- Reference: ----------------------
        // GT9406 - Document - Appendix F.5
        // -------------------- Comment: ------------------------
        // node_sf = node_factor * (1 + local_node_xi * Xi) *
        //           (1 + local_node_eta * eta)

        private const double FRAC14 = 1.0 / 4.0;
        private readonly double[] xiarr;
        private readonly double[] etarr;

        public ShapeFunctionsC0Quad()
        {
            // Corners run counter-clockwise from (-1,-1).
            xiarr = new[] { -1.0, 1.0, 1.0, -1.0 };
            etarr = new[] { -1.0, -1.0, 1.0, 1.0 };
        }

        public override int NumberOfUnitPoints => 4;

        public override double[] UnitPointsX => xiarr;

        public override double[] UnitPointsY => etarr;

        public override List<IShapeFunctionData> Get(double xi, double et)
        {
            var theList = new List<IShapeFunctionData>(4);

            // For each of the four 4-noded corners (xi = -1 or xi = 1 etc)
            for (var i = 0; i < 4; i++)
            {
                // Load the corner coordinates

                var OnePlusXIXIITimesOnePlusEtaETA = 1 + xiarr[i] * xi;
                var OnePlusEtaETATimesOnePLUSXiXII = 1 + etarr[i] * et;

                // Bilinear function. Example: at the element centre (0,0) every node's f is 0.25.
                var f = FRAC14 * OnePlusXIXIITimesOnePlusEtaETA * OnePlusEtaETATimesOnePLUSXiXII;
                // Each derivative depends only on the other coordinate, so dx is constant along
                // xi.
                var dx = FRAC14 * xiarr[i] * OnePlusEtaETATimesOnePLUSXiXII;
                var dy = FRAC14 * etarr[i] * OnePlusXIXIITimesOnePlusEtaETA;

                theList.Add(new ShapeFunctionData(i + 1, f, dx, dy));
            }

            return theList; // No shear correction factor for IP021F

        }
    }
}
