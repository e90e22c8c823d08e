namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// This enum defines how a node should be drawn in diagram: simple or
    /// advanced
    /// </summary>
    public enum LinkStyle
    {
        /// <summary>Simple style</summary>
        Simple = 0,
        /// <summary>Advanced style</summary>
        Advanced = 1
    }
}
