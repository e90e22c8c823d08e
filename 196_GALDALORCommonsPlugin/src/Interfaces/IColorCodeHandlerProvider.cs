namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Exposes a colour code handler.
    /// </summary>
    public interface IColorCodeHandlerProvider
    {
        /// <summary>
        /// Gets the color code handler.
        /// </summary>
        /// <value>The color code handler.</value>
        IColorCodeHandler ColorCodeHandler { get; }
    }
}
