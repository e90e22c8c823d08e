namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces
{
    /// <summary>
    /// Supplies the elements and the length, zero point and direction of each axis to an axis
    /// generator.
    /// </summary>
    public interface IAxisGeneratorSource
    {
        IListObserver<IAxisElement> ListObserver { get; }
        /// <summary>
        /// Total length of a vertical or horizontal grid
        /// </summary>
        /// <param name="axisType">Vertical or horizontal</param>
        /// <returns>Total length. Used to be the value where all lines should end at the given coordinate</returns>
        double GetTotalLength(AxisType axisType);
        int ScaleZeroValue(AxisType axisType);
        bool IsReversed(AxisType axisType);
    }
}
