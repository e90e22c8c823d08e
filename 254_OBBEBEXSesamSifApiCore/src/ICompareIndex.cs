namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Compare two indices to each other.
    /// </summary>
    public interface ICompareIndex
    {
        /// <summary>
        /// Comparison operations between two index values.
        /// </summary>
        bool Equal(ICompareIndex idx);
        bool NotEqual(ICompareIndex idx);
        bool LessThan(ICompareIndex idx);
        bool LessThanOrEqual(ICompareIndex idx);
        bool GreaterThan(ICompareIndex idx);
        bool GreaterThanOrEqual(ICompareIndex idx);
    }
}
