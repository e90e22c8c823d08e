namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    internal static class Constants
    {
        /// <summary>Side in pixels of the square handles drawn on a selection frame.</summary>
        public const float SQUARESIZE = 6;
    }
}
