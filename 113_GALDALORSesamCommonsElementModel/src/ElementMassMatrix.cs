namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Base mass matrix data; by default scaling does nothing.
    /// </summary>
    public abstract class ElementMassMatrix
    {
        /// <summary>
        /// Scale all parameters with the given factor(s).
        /// </summary>
        /// <param name="lengthScaleFactor">Scale factor of the element length.</param>
        /// <param name="densityScaleFactor">Scale factor of the density.</param>
        public virtual void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
        }
    }
}
