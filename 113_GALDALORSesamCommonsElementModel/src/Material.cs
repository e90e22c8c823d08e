namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Material properties.
    /// </summary>
    public class Material
    {
        /// <summary>
        /// Gets or sets the YoungsModulus.
        /// </summary>
        public double YoungsModulus { get; set; }

        /// <summary>
        /// Gets or sets the PoissonsRatio.
        /// </summary>
        public double PoissonsRatio { get; set; }

        /// <summary>
        /// Gets or sets the Density.
        /// </summary>
        public double Density { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Number.
        /// </summary>
        public int MaterialNumber { get; set; }

        /// <summary>
        /// Returns a readable <see cref="string"/> describing the material.
        /// </summary>
        /// <returns>A <see cref="string"/> that represents the material. </returns>
        public override string ToString()
        {
            // Falls back to "Material" when Name is null.
            return string.Format("{0} ({1})", Name ?? "Material", Density);
        }
    }
}
