namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Two-noded mass matrices in the degrees of freedom x, y, z, rx, ry, rz of each node.
    /// </summary>
    public class TwoNodedElementMassMatrix : ElementMassMatrix
    {
        public double[,] MassMatrix1 { get; internal set; }

        public double[,] MassMatrix2 { get; internal set; }

        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            base.Scale(lengthScaleFactor, densityScaleFactor);
            // Mass scales with density times length cubed, and each rotational degree of freedom
            // of a term adds one length factor, as in MassMatrix.Scale for the inertia.
            var f = densityScaleFactor * lengthScaleFactor * lengthScaleFactor * lengthScaleFactor;
            foreach (var m in new[] { MassMatrix1, MassMatrix2 })
            {
                for (int i = 0; i < m.GetLength(0); i++)
                {
                    for (int j = 0; j < m.GetLength(1); j++)
                    {
                        m[i, j] *= f * (i % 6 < 3 ? 1 : lengthScaleFactor) * (j % 6 < 3 ? 1 : lengthScaleFactor);
                    }
                }
            }
        }
    }
}
