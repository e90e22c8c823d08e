/*
 * Holds the stress values at one point as an immutable object. The factory forwards its arguments
 * to the constructor, which stores them as given and builds an index from the point's Id. The real
 * and imaginary result arrays are kept separately, next to the complex flag and the stress
 * component references.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using OBBEBEX.Sesam.SifApi.Core;
    using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

    public static class ElementStressFactory
    {
        public static IElementStress Create(IPoint point, bool complex, RdstressCompRef[] stressComponents, double[] elementResultsReal, double[] elementResultsImag)
        {
            return new ElementStress(point, complex, stressComponents, elementResultsReal, elementResultsImag);
        }
    }

    public class ElementStress : IElementStress
    {
        public ElementStress(IPoint point, bool complex, RdstressCompRef[] stressComponents,
            double[] elementResultsReal, double[] elementResultsImag)
        {
            Point = point;
            Complex = complex;
            // The result type is not a parameter, and the property has no setter, so every
            // instance keeps None.
            ElementResultType = ElementResultType.None;
            StressComponents = stressComponents;
            ElementResultsReal = elementResultsReal;
            ElementResultsImag = elementResultsImag;

            // Point must not be null here, since its Id is read to derive the index through
            // SifIndexFactory.
            Id = SifIndexFactory.Create(Point.Id);

        }

        #region Public Properties

        /// <inheritdoc/>
        public ISifIndex Id { get; }

        /// <inheritdoc />
        public bool Complex { get; }

        /// <inheritdoc />
        public ElementResultType ElementResultType { get; }

        /// <inheritdoc />
        public IPoint Point { get; }

        /// <inheritdoc />
        public RdstressCompRef[] StressComponents { get; }

        /// <inheritdoc />
        public double[] ElementResultsReal { get; }

        /// <inheritdoc />
        public double[] ElementResultsImag { get; }
        #endregion
    }
}
