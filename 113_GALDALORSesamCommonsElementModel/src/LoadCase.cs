namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Defines the <see cref="LoadCase" />.
    /// </summary>
    public class LoadCase
    {
        /// <summary>
        /// Gets or sets the Number.
        /// </summary>
        public int LoadCaseNumber { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }
    }
}
