namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Mass matrix of a single-node element.
    /// </summary>
    public class OneNodedElementMassMatrix : ElementMassMatrix
    {
        public MassMatrix MassMatrix { get; internal set; }

        /// <summary>
        /// Scale the Mass and Moment of inertia.
        /// </summary>
        /// <param name="lengthScaleFactor">Length factor. Fx fm -> mm is 1000.</param>
        /// <param name="densityScaleFactor">Density factor. g/cm^3 -> kg/m^3 is 1000.</param>
        public override void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            // Applies the same mass and inertia scaling as MassMatrix.Scale in ExtensionMethods.
            MassMatrix.Scale(lengthScaleFactor, densityScaleFactor);
        }
    }
}
