namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Denote a curve
    /// </summary>
    public interface ICurve
    {
        /// <summary>
        /// Get the name of the curve
        /// </summary>
        string Name { get; }
    }
}
