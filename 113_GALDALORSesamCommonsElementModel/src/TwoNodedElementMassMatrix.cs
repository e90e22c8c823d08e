namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Two-noded mass matrices; scaling leaves MassMatrix1 and MassMatrix2 unchanged.
    /// </summary>
    public class TwoNodedElementMassMatrix : ElementMassMatrix
    {
        public double[,] MassMatrix1 { get; internal set; }

        public double[,] MassMatrix2 { get; internal set; }

        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            base.Scale(lengthScaleFactor, densityScaleFactor);
        }
    }
}
