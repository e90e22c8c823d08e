/*
 * Bundles the three record objects needed to read element stress results: the result point
 * definition, its coordinates and the stress component definition. The factory forwards them to
 * the constructor, which stores each reference without any checks, and the read-only properties
 * return them unchanged.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    public static class ElementStressResultSpecificationFactory
    {
        public static IElementStressResultSpecification Create(IElementResultPointDefinition rdpoints,
            IElementResultPointCoordinates rdielcor, IStressComponentDefinition rdstress)
        {
            return new ElementStressResultSpecification(rdpoints, rdielcor, rdstress);
        }
    }

    public class ElementStressResultSpecification : IElementStressResultSpecification

    {
        /// <summary>
        /// Nothing here ties the three records to the same element, so callers must pair them
        /// correctly.
        /// </summary>
        public ElementStressResultSpecification(IElementResultPointDefinition rdpoints,
            IElementResultPointCoordinates rdielcor, IStressComponentDefinition rdstress)
        {
            Rdpoints = rdpoints;
            Rdielcor = rdielcor;
            Rdstress = rdstress;
        }

        #region Public properties

        /// <inheritdoc />
        public IElementResultPointDefinition Rdpoints {get;}

        /// <inheritdoc />
        public IElementResultPointCoordinates Rdielcor { get; }

        /// <inheritdoc />
        public IStressComponentDefinition Rdstress { get;} 
        #endregion
    }
}
