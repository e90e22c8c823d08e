namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Shell thickness with its number of integration points.
    /// </summary>
    public class Thickness
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness"/> class.
        /// </summary>
        /// <param name="thickness">The thickness<see cref="double"/>.</param>
        /// <param name="nint">The nint<see cref="int"/>.</param>
        public Thickness(double thickness, int nint)
        {
            Value = thickness;
            NumberOfIntegrationPoints = nint;
        }

        /// <summary>
        /// Gets the NumberOfIntegrationPoints.
        /// </summary>
        public int NumberOfIntegrationPoints { get; private set; }

        /// <summary>
        /// Gets the TH.
        /// </summary>
        public double Value { get; private set; }

        /// <summary>
        /// The ToString.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            return string.Format("Thickness: {0}", Value);
        }

        /// <summary>
        /// Scale the thickness.
        /// </summary>
        /// <param name="lengthScaleFactor">The scale factor to apply.</param>
        public void Scale(double lengthScaleFactor)
        {
            // Only the thickness value scales; the integration point count is unchanged.
            Value *= lengthScaleFactor;
        }
    }
}
