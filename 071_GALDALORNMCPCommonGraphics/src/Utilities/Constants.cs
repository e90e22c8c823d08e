namespace GALDALOR.NMCP.Common.Graphics.Utilities
{
    public static class Constants
    {
        /// <summary>
        /// The default spacerring will still be minimum half of a flange radius so that it can be used to anchor it.
        /// Spacerrings with lengths smaller then this will not show the line that indicates the length of it. 
        /// </summary>
        public static double MinimumLengthForSpacerringToBeShown = 0.000001D;
    }
}
