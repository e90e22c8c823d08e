namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines a cutting mode
    /// </summary>
    public enum CuttingMode
    {
        /// <summary>
        /// Intersect
        /// </summary>
        Intersect,
        /// <summary>
        /// Subtract
        /// </summary>
        Subtract
    }
}
