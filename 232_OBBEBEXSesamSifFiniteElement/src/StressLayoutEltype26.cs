using OBBEBEX.Sesam.Sif.FiniteElement.Data;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// StressLayoutEltype26: stress layout for fatigue elements with eltype=26.
    /// </summary>
    public abstract class StressLayoutEltype26 : StressLayout
    {

        #region Construction

        /// <summary>
        /// Protected and abstract: a concrete layout for eltype=26 elements must derive from this
        /// class.
        /// </summary>
        protected StressLayoutEltype26()
        {
        }
        #endregion
    }
}
