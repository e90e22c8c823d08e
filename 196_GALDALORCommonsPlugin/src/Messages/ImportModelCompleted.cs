namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces;

    /// <summary>
    /// Message sent when a new model import has been completed.
    /// </summary>
    public class ImportModelCompleted
    {
        /// <summary>
        /// Construct with the imported part.
        /// </summary>
        /// <param name="part">The imported (root) geometry part.</param>
        public ImportModelCompleted(IGeometryPart part)
        {
            // Stores the part as given; null is not rejected, so receivers should not assume a
            // root part is present.
            this.Part = part;
        }

        /// <summary>
        /// The imported (root) geometry part.
        /// </summary>
        public IGeometryPart Part { get; set; }
    }
}
