namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using System.Collections.Generic;
    using OBBEBEX.Sesam.SifApi.Core;
    using SifApi.DataTypes;
    using CoreDefinitions = SifApi.Core.CoreDefinitions;

    /// <summary>
    /// Finite element creation based on finite element types
    /// </summary>
    public static class SesamCoreElementFactory
    {
        /// <summary>
        /// Creates a finite element instance that implements the ISesamCoreElement interface.
        /// This is the general, as opposed to the specific, creator.
        /// Some finite element types are not implemented in an analytical way.
        /// </summary>
        /// <param name="elementType">Sesam finite element type</param>
        /// <param name="nodeCoordinates">Nodal coordinates in a plane layout</param>
        /// <param name="nodeThicknesses">Some finite elements have thickness as input</param>
        /// <returns>A new instance</returns>
        public static ISesamCoreElement Create(CoreDefinitions.SesamFiniteElementType elementType,
            List<IPoint> nodeCoordinates, List<double> nodeThicknesses)
        {
            // Every supported type maps to the generic SesamCoreElement with false as the last
            // argument, while the 2D flat classes pass true. Any type not listed here throws.
            switch (elementType)
            {
                case CoreDefinitions.SesamFiniteElementType.CSTA:
                case CoreDefinitions.SesamFiniteElementType.Tria3SAxisymmetric:
                case CoreDefinitions.SesamFiniteElementType.LQUA:
                case CoreDefinitions.SesamFiniteElementType.Quad4IsoparametricWarped:
                case CoreDefinitions.SesamFiniteElementType.IQQE:
                case CoreDefinitions.SesamFiniteElementType.FQUS:
                case CoreDefinitions.SesamFiniteElementType.SCTS:
                case CoreDefinitions.SesamFiniteElementType.SCQS:
                case CoreDefinitions.SesamFiniteElementType.ILST:
                case CoreDefinitions.SesamFiniteElementType.Tria6SAxisymmetric:
                case CoreDefinitions.SesamFiniteElementType.FTRS:
                case CoreDefinitions.SesamFiniteElementType.Quad8SAxisymmetricWarped:
                    return new SesamCoreElement(elementType, nodeCoordinates, nodeThicknesses, false);
                default:
                    throw new NotImplementedException("SesamCoreElementFactory - unknown element type " +
                                                      elementType.ToString());
            }
        }

        /// <summary>
        /// Creates a finite element instance that implements the ISesamCoreElement interface.
        /// Specific finite element types are implemented in an analytical way, i.e. are not snoopy.
        /// </summary>
        /// <param name="elementType">Sesam finite element type</param>
        /// <param name="nodeCoordinates">Nodal coordinates in a plane layout</param>
        /// <param name="nodeThicknesses">Some finite elements have thickness as input</param>
        /// <returns>A new SesamCore... instance</returns>
        public static ISesamCoreElement CreateSpecific(CoreDefinitions.SesamFiniteElementType elementType,
            List<IPoint> nodeCoordinates,
            List<double> nodeThicknesses)
        {
            switch (elementType)
            {
                // The Ftrs type gets its own class, while the general Create method puts it in the
                // generic element.
                case CoreDefinitions.SesamFiniteElementType.FTRS:
                    return new Ftrs(elementType, nodeCoordinates, nodeThicknesses);
                case CoreDefinitions.SesamFiniteElementType.CSTA:
                case CoreDefinitions.SesamFiniteElementType.Tria3SAxisymmetric:
                case CoreDefinitions.SesamFiniteElementType.ILST:
                case CoreDefinitions.SesamFiniteElementType.Tria6SAxisymmetric:
                    return new SesamCoreElementTria(elementType, nodeCoordinates, nodeThicknesses);
                case CoreDefinitions.SesamFiniteElementType.LQUA:
                case CoreDefinitions.SesamFiniteElementType.IQQE:
                    return new SesamCoreElementQuad(elementType, nodeCoordinates, nodeThicknesses);
                // Warped types go to the warp subclass. Quad8IsoparametricWarped is the exception
                // and goes to Fqus.
                case CoreDefinitions.SesamFiniteElementType.Quad4IsoparametricWarped:
                case CoreDefinitions.SesamFiniteElementType.Quad8SAxisymmetricWarped:
                    return new SesamCoreElementQuadWarp(elementType, nodeCoordinates, nodeThicknesses);
                case CoreDefinitions.SesamFiniteElementType.FQUS:
                    return new Fqus(elementType, nodeCoordinates, nodeThicknesses);
                // Scts and Scqs need node coordinates, because their coordinate-free constructors
                // always throw.
                case CoreDefinitions.SesamFiniteElementType.SCTS:
                    return new Scts(elementType, nodeCoordinates, nodeThicknesses);
                case CoreDefinitions.SesamFiniteElementType.SCQS:
                    return new Scqs(elementType, nodeCoordinates, nodeThicknesses);
                default:
                    throw new NotImplementedException("SesamCoreElementFactory - unknown element type " +
                                                      elementType.ToString());
            }
        }

        /// <summary>
        /// This creator will give stresses at mid surface so far as shells and plates are concerned.
        /// Some finite element types are not implemented in an analytical way.
        /// To test an element use unit coordinates.
        /// </summary>
        /// <param name="elementType">Sesam finite element type.</param>
        /// <param name="nodeThicknesses">Nodal thicknesses.</param>
        /// <returns>A new instance</returns>
        public static ISesamCoreElement Create(CoreDefinitions.SesamFiniteElementType elementType,
            List<double> nodeThicknesses)
        {
            // This set of types is the same as in the coordinate-based Create method, so both
            // overloads accept exactly the same element types.
            switch (elementType)
            {
                case CoreDefinitions.SesamFiniteElementType.CSTA:
                case CoreDefinitions.SesamFiniteElementType.Tria3SAxisymmetric:
                case CoreDefinitions.SesamFiniteElementType.LQUA:
                case CoreDefinitions.SesamFiniteElementType.Quad4IsoparametricWarped:
                case CoreDefinitions.SesamFiniteElementType.IQQE:
                case CoreDefinitions.SesamFiniteElementType.FQUS:
                case CoreDefinitions.SesamFiniteElementType.SCTS:
                case CoreDefinitions.SesamFiniteElementType.SCQS:
                case CoreDefinitions.SesamFiniteElementType.ILST:
                case CoreDefinitions.SesamFiniteElementType.Tria6SAxisymmetric:
                case CoreDefinitions.SesamFiniteElementType.FTRS:
                case CoreDefinitions.SesamFiniteElementType.Quad8SAxisymmetricWarped:
                    return new SesamCoreElement(elementType, nodeThicknesses, false);
                default:
                    throw new NotImplementedException("SesamCoreElementFactory - unknown element type " +
                                                      elementType.ToString());
            }
        }

        /// <summary>
        /// This creator will give stresses at mid surface so far as shells and plates are concerned.
        /// Specific finite element types are implemented in an analytical way, i.e. are not snoopy.
        /// To test an element use unit coordinates.
        /// </summary>
        /// <param name="elementType">Sesam finite element type.</param>
        /// <param name="nodeThicknesses">Nodal thicknesses</param>
        /// <returns>A new SesamCore... instance. </returns>
        public static ISesamCoreElement CreateSpecific(CoreDefinitions.SesamFiniteElementType elementType,
            List<double> nodeThicknesses)
        {
            // Without coordinates the type grouping differs from the coordinate-based overload.
            // SnoopyFtrs becomes a plain triangle, the warped quads become plain quads, and Tria6
            // and Quad8 go to the Tria2 and Quad2 classes.
            switch (elementType)
            {
                case CoreDefinitions.SesamFiniteElementType.CSTA:
                case CoreDefinitions.SesamFiniteElementType.FTRS:
                case CoreDefinitions.SesamFiniteElementType.Tria3SAxisymmetric:
                case CoreDefinitions.SesamFiniteElementType.Tria6SAxisymmetric:
                    return new SesamCoreElementTria(elementType, nodeThicknesses);
                case CoreDefinitions.SesamFiniteElementType.LQUA:
                case CoreDefinitions.SesamFiniteElementType.FQUS:
                case CoreDefinitions.SesamFiniteElementType.Quad4IsoparametricWarped:
                case CoreDefinitions.SesamFiniteElementType.Quad8SAxisymmetricWarped:
                    return new SesamCoreElementQuad(elementType, nodeThicknesses);
                case CoreDefinitions.SesamFiniteElementType.ILST:
                case CoreDefinitions.SesamFiniteElementType.SCTS:
                    // Scts and Scqs map to their base classes here, because the Scts and Scqs
                    // coordinate-free constructors always throw.
                    return new SesamCoreElementTria2(elementType, nodeThicknesses);
                case CoreDefinitions.SesamFiniteElementType.IQQE:
                case CoreDefinitions.SesamFiniteElementType.SCQS:
                    return new SesamCoreElementQuad2(elementType, nodeThicknesses);
                default:
                    throw new NotImplementedException("SesamCoreElementFactory - unknown element type " +
                                                      elementType.ToString());
            }
        }
    }
}
