namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    /// <summary>
    /// Struct to hold V Coordinates of left and right and Start in millimeter
    /// </summary>
    internal struct CorrugationVCoordinates
    {
        /// <summary>
        /// All three values are in millimetres, so convert other units before assigning them.
        /// </summary>
        internal double StartInMillimeter;
        internal double LeftInMillimeter;
        internal double RightInMillimeter;
    }
}
