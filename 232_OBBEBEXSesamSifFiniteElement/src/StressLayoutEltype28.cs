using OBBEBEX.Sesam.Sif.FiniteElement.Data;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// StressLayoutEltype28: stress layout class for fatigue elements with eltype=28.
    /// </summary>
    public abstract class StressLayoutEltype28 : StressLayout
    {
        #region Construction

        /// <summary>
        /// Protected and abstract: a concrete layout for eltype=28 elements must derive from this
        /// class.
        /// </summary>
        protected StressLayoutEltype28()
        {
        }
        #endregion
    }
}
