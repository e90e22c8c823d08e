namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Interface for the frame table
    /// </summary>
    public interface IFrameTable
    {
        /// <summary>
        /// Gets frameno at xPos
        /// </summary>
        /// <param name="xPos"></param>
        /// <returns></returns>
        string GetFrameNoAtPos( double xPos);

        /// <summary>
        /// Get X position of frame
        /// </summary>
        /// <param name="frame">Frame name</param>
        /// <returns>X position represented as double</returns>
        double GetPosOfFrameNo( string frame);

        /// <summary>
        /// Evaluates an x position string
        /// </summary>
        /// <param name="proposedXPos">The x position string</param>
        /// <param name="frame">The frame</param>
        /// <param name="xPos">The x position</param>
        /// <param name="error">Error string</param>
        /// <returns>True if the evaluation succeeds</returns>
        bool TryEvaluateXPosString(string proposedXPos,
            out string frame, out double xPos,
            out string error);
    }
}
