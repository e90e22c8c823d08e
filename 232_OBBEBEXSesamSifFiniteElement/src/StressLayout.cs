using OBBEBEX.Sesam.Sif.FiniteElement.Data;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// StressLayout: base class for a stress layout of a group of elements
    /// </summary>
    public abstract class StressLayout
    {
        #region Construction

        /// <summary>
        /// Protected so only subclasses can construct it; the abstract class itself is never
        /// instantiated directly.
        /// </summary>
        protected StressLayout()
        {
        }
        #endregion
    }
}
