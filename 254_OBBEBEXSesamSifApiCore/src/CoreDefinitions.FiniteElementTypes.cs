using System;
using System.Collections.Generic;
using System.Globalization;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// This class defines constant values and methods used in this namespace.
    /// </summary>
    public partial class CoreDefinitions
    {
        // -----------------------------------------------------------
        // Methods
        // 
        /// <summary>
        /// GetNodalPointUnitDomainCornerNodeCoordinates -- gets nodal points in unit domain, corner nodes
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static List<IPoint> GetNodalPointUnitDomainCornerNodeCoordinates(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.TESS:
                case SesamFiniteElementType.BEAS:
                    // For 1D-elements as bars (membranes) and beams:
                    return new List<IPoint>(2) { PointFactory.Create(  1 , -1, 0, 0),
                                                 PointFactory.Create(  2 ,  1, 0, 0) };

                // BTSS numbers its end nodes 1 and 3. Node 2 is the mid node, which
                // GetNodalPointUnitDomainMidSideCoordinates returns at the centre, 0.
                case SesamFiniteElementType.BTSS:
                    // For 1D-elements as beams:
                    // Note that node 2 is not defined here. It is defined below, GetNodalPoints only defines values at corner nodes.
                    return new List<IPoint>(2) { PointFactory.Create(  1 , -1, 0, 0),
                                                 PointFactory.Create(  3 ,  1, 0, 0) };

                // Every triangle here uses the -1..1 triangle with its apex at (0, 1). UnitDomain
                // instead returns area-style 0..1 coordinates for some of these types, so the two
                // methods must not be mixed for one element.
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.THTS:
                    // For this element the unit domain is a triangle:
                    return new List<IPoint>(3) { PointFactory.Create(  1 ,  -1,  -1, 0),
                                                 PointFactory.Create(  2 ,    1,  -1, 0),
                                                 PointFactory.Create(  3 ,    0,    1, 0)  };

                // These two types number their nodes around the perimeter, so corners take the odd
                // ids 1, 3, 5, 7. The even ids 2, 4, 6, 8 go to the midside points in
                // GetNodalPointUnitDomainMidSideCoordinates.
                case SesamFiniteElementType.IQQE:
                case SesamFiniteElementType.SCQS:
                    // For this one element the unit domain is a square:
                    return new List<IPoint>(4) { PointFactory.Create(  1 , -1, -1, 0),
                                                 PointFactory.Create(  3 ,  1, -1, 0),
                                                 PointFactory.Create(  5 ,  1,  1, 0),
                                                 PointFactory.Create(  7 , -1,  1, 0) };

                // These four-node types number their corners 1 to 4 counterclockwise, starting at
                // (-1, -1).
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THQS:
                    // For this element the unit domain is a square:
                    return new List<IPoint>(4) { PointFactory.Create(  1 , -1, -1, 0),
                                                 PointFactory.Create(  2 ,  1, -1, 0),
                                                 PointFactory.Create(  3 ,  1,  1, 0),
                                                 PointFactory.Create(  4 , -1,  1, 0) };

                // The bottom face lies at z = -1 and the top face at z = 1, both counterclockwise.
                // IHEX and LHEX share these corner positions: IHEX numbers them 1, 3, 5, 7 and 13, 15,
                // 17, 19, LHEX 1 to 8.
                case SesamFiniteElementType.IHEX:
                    // For this element the unit domain is a cube:
                    return new List<IPoint>(8) { PointFactory.Create(  1 , -1, -1, -1),
                                                 PointFactory.Create(  3 ,  1, -1, -1),
                                                 PointFactory.Create(  5 ,  1,  1, -1),
                                                 PointFactory.Create(  7 , -1,  1, -1),
                                                 PointFactory.Create( 13 , -1, -1,  1),
                                                 PointFactory.Create( 15 ,  1, -1,  1),
                                                 PointFactory.Create( 17 ,  1,  1,  1),
                                                 PointFactory.Create( 19 , -1,  1,  1) };

                case SesamFiniteElementType.LHEX:
                    // For this element the unit domain is a cube:
                    return new List<IPoint>(8) { PointFactory.Create(  1 , -1, -1, -1),
                                                 PointFactory.Create(  2 ,  1, -1, -1),
                                                 PointFactory.Create(  3 ,  1,  1, -1),
                                                 PointFactory.Create(  4 , -1,  1, -1),
                                                 PointFactory.Create(  5 , -1, -1,  1),
                                                 PointFactory.Create(  6 ,  1, -1,  1),
                                                 PointFactory.Create(  7 ,  1,  1,  1),
                                                 PointFactory.Create(  8 , -1,  1,  1) };

                // The triangle from the corner table is placed at z = -1 and at z = 1: IPRI numbers
                // its corners 1, 3, 5 and 10, 12, 14, TPRI 1 to 6.
                case SesamFiniteElementType.IPRI:
                    // For this element the unit domain is a prism:
                    return new List<IPoint>(6) { PointFactory.Create(  1 , -1, -1, -1),
                                                 PointFactory.Create(  3 ,  1, -1, -1),
                                                 PointFactory.Create(  5 ,  0,  1, -1),
                                                 PointFactory.Create( 10 , -1, -1,  1),
                                                 PointFactory.Create( 12 ,  1, -1,  1),
                                                 PointFactory.Create( 14 ,  0,  1,  1) };

                case SesamFiniteElementType.TPRI:
                    // For this element the unit domain is a prism:
                    return new List<IPoint>(6) { PointFactory.Create(  1 , -1, -1, -1),
                                                 PointFactory.Create(  2 ,  1, -1, -1),
                                                 PointFactory.Create(  3 ,  0,  1, -1),
                                                 PointFactory.Create(  4 , -1, -1,  1),
                                                 PointFactory.Create(  5 ,  1, -1,  1),
                                                 PointFactory.Create(  6 ,  0,  1,  1) };

                case SesamFiniteElementType.ITET:
                    // For this element the unit domain is a tetrahedron:
                    return new List<IPoint>(4) { PointFactory.Create(  1 , -1, -1, -1),
                                                 PointFactory.Create(  2 ,  1, -1, -1),
                                                 PointFactory.Create(  3 ,  0,  1, -1),
                                                 PointFactory.Create(  4 ,  0,  -1.0/3.0, 1) };

                // TETR lists the same four points as ITET, but nodes 3 and 4 are swapped: here the
                // apex (0, -1/3, 1) is node 3 and the base vertex (0, 1, -1) is node 4. Code that
                // maps node ids to positions must therefore not share one table between the two
                // tetrahedra.
                case SesamFiniteElementType.TETR:
                    // For this element the unit domain is a tetrahedron:
                    return new List<IPoint>(4) { PointFactory.Create(  1 , -1, -1, -1),
                                                 PointFactory.Create(  2 ,  1, -1, -1),
                                                 PointFactory.Create(  3 ,  0,  -1.0/3.0, 1),
                                                 PointFactory.Create(  4 ,  0,  1, -1) };

                // Any type without a case, including new enum members, throws rather than
                // returning an empty list.
                default:
                    throw new NotImplementedException("CoreDefinitions.GetNodalPointUnitDomainCoordinates -- Illegal element type -- elementType = " + elementType.ToString());
            }
        }

        /// <summary>
        /// GetNodalPointUnitDomainMidSideCoordinates -- gets nodal points in unit domain, mid side nodes
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static List<IPoint> GetNodalPointUnitDomainMidSideCoordinates(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.BTSS:
                    // For 1D-elements as beams:
                    return new List<IPoint>(1) { PointFactory.Create(  2 , 0, 0, 0 ) };

                // The midpoints follow the corner order (-1,-1), (1,-1), (0,1): node 4 lies
                // between corners 1 and 2, node 5 between 2 and 3, and node 6 between 3 and 1. For
                // example, node 5 = ((1 + 0)/2, (-1 + 1)/2) = (0.5, 0).
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.SCTS:
                    // For this element the unit domain is a triangle:
                    return new List<IPoint>(3) { PointFactory.Create(  4 , 0 , -1  , 0),
                                                 PointFactory.Create(  5 ,  0.5,  0  , 0),
                                                 PointFactory.Create(  6 , -0.5,  0  , 0) };

                case SesamFiniteElementType.IQQE:
                case SesamFiniteElementType.SCQS:
                    // For this element the unit domain is a square:
                    return new List<IPoint>(4) { PointFactory.Create(  2 ,  0, -1, 0),
                                                 PointFactory.Create(  4 ,  1,  0, 0),
                                                 PointFactory.Create(  6 ,  0,  1, 0),
                                                 PointFactory.Create(  8 , -1,  0, 0) };

                // Ids 2, 4 and 6 are the edge midpoints of the bottom triangle at z = -1, and ids
                // 11, 13 and 15 are those of the top triangle at z = 1. These ids do not overlap
                // the corner ids used for IPRI in the corner table.
                case SesamFiniteElementType.IPRI:
                    // For this element the unit domain is a prism:
                    return new List<IPoint>(6) { PointFactory.Create(  2 ,  0, -1, -1),
                                                 PointFactory.Create(  4 ,  0.5,  0, -1),
                                                 PointFactory.Create(  6 , -0.5,  0, -1),
                                                 PointFactory.Create( 11 ,  0, -1,  1),
                                                 PointFactory.Create( 13 ,  0.5,  0,  1),
                                                 PointFactory.Create( 15 , -0.5,  0,  1) };

                // The midpoints of the bottom face edges take ids 2 to 8 at z = -1, and those of
                // the top face take ids 14 to 20 at z = 1. Each one lies halfway between two
                // adjacent corners, e.g. (0, -1, -1) between (-1, -1, -1) and (1, -1, -1).
                case SesamFiniteElementType.IHEX:
                    // For this element the unit domain is a cube:
                    return new List<IPoint>(8) { PointFactory.Create(  2 ,  0, -1, -1),
                                                 PointFactory.Create(  4 ,  1,  0, -1),
                                                 PointFactory.Create(  6 ,  0,  1, -1),
                                                 PointFactory.Create(  8 , -1,  0, -1),
                                                 PointFactory.Create( 14 ,  0, -1,  1),
                                                 PointFactory.Create( 16 ,  1,  0,  1),
                                                 PointFactory.Create( 18 ,  0,  1,  1),
                                                 PointFactory.Create( 20 , -1,  0,  1) };

                // Types with only corner nodes, such as LQUA or TESS, are not handled here and
                // throw. Callers must ask for midside points only for types that have them.
                default:
                    throw new NotImplementedException("CoreDefinitions.GetNodalPointUnitDomainMidSideCoordinates -- Illegal element type -- elementType = " + elementType.ToString());
            }
        }

        /// <summary>
        /// UnitDomain
        /// This method returns the unit domain points, that is with corner points and midside points (if any).
        /// </summary>
        /// <returns></returns>
        public static List<IPoint> UnitDomain(SesamFiniteElementType elementType)
        {
            // This method orders the points differently from the corner and midside tables for the
            // same type, so results from the two APIs cannot be matched by position.
            switch (elementType)
            {
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.THTS:
                    // For this element the unit domain is a triangle:
                    return UnitDomainTriangle();

                // For these quads the corner table already holds every node, so it is reused as
                // is.
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THQS:
                    // For this element the unit domain is a square:
                    return GetNodalPointUnitDomainCornerNodeCoordinates(elementType);

                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.SCTS:
                    // For this element the unit domain is a triangle:
                    return UnitDomainTriangle2();

                // IQQE starts at (1, 1) and lists the corners counterclockwise, then the midsides:
                // node 5 lies between nodes 1 and 2, and node 8 between 4 and 1. SCQS below
                // instead interleaves corners and midsides around the perimeter from (-1, -1).
                case SesamFiniteElementType.IQQE:
                    // For this element the unit domain is a square:
                    return new List<IPoint>(8) { PointFactory.Create(  1 ,  1,  1, 0),
                                                 PointFactory.Create(  2 ,  -1,  1, 0),
                                                 PointFactory.Create(  3 ,  -1, -1, 0),
                                                 PointFactory.Create(  4 ,  1, -1, 0),
                                                 PointFactory.Create(  5 ,  0,  1, 0),
                                                 PointFactory.Create(  6 ,  -1, 0, 0),
                                                 PointFactory.Create(  7 ,  0, -1, 0),
                                                 PointFactory.Create(  8 ,  1, 0, 0)  };

                case SesamFiniteElementType.SCQS:
                    // For this element the unit domain is a square:
                    return new List<IPoint>(8) { PointFactory.Create(  1 ,  -1,  -1, 0),
                                                 PointFactory.Create(  2 ,   0,  -1, 0),
                                                 PointFactory.Create(  3 ,   1,  -1, 0),
                                                 PointFactory.Create(  4 ,   1,   0, 0),
                                                 PointFactory.Create(  5 ,   1,   1, 0),
                                                 PointFactory.Create(  6 ,   0,   1, 0),
                                                 PointFactory.Create(  7 ,  -1,   1, 0),
                                                 PointFactory.Create(  8 ,  -1,   0, 0)  };

                // Only 2D surface types are handled. 1D and 3D types throw.
                default:
                    throw new NotImplementedException("CoreDefinitions.UnitDomain - unknown element type = " + elementType.ToString());
            }
        }

        /// <summary>
        /// UnitDomainTriangle -- this method returns the unit domain point of a triangle
        /// According to the spec documents, this element names the unit triangle as the "2D triangle element Ese Coordinates" = {
        /// ( 1D0, 0D0, 0D0 ),
        /// ( 0D0, 1D0, 0D0 ),
        /// ( 0D0, 0D0, 0D0 )
        /// }
        /// This means that this element has 3D coordinates, not 2 as described in the element transformation documentation.
        /// </summary>
        /// <returns></returns>
        public static List<IPoint> UnitDomainTriangle()
        {
            // The three-argument Create carries no node id, unlike the tables above. The points
            // are the area-coordinate triangle (1,0), (0,1), (0,0), not the -1..1 triangle.
            return new List<IPoint>(3) { PointFactory.Create( 1D,  0D,  0D),
                                         PointFactory.Create( 0D,  1D,  0D),
                                         PointFactory.Create( 0D,  0D,  0D)  };

        }

        /// <summary>
        /// UnitDomainTriangle -- this method returns the unit domain point of a triangle 2, that is a triangle with 6 nodes
        /// </summary>
        /// <returns></returns>
        public static List<IPoint> UnitDomainTriangle2()
        {
            // The result is the three corners followed by three midpoints, six points in all. The
            // corners come first so that indices 0 to 2 match UnitDomainTriangle.
            List<IPoint> local = new List<IPoint>(2 * 3);
            local.AddRange(UnitDomainTriangle());
            // (0.5, 0.5) lies between corners 1 and 2, (0, 0.5) between corners 2 and 3, and (0.5,
            // 0) between corners 3 and 1.
            local.Add(PointFactory.Create(0.5D, 0.5D, 0.0D)); // Add the midside nodes.
            local.Add(PointFactory.Create(0.0D, 0.5D, 0.0D));
            local.Add(PointFactory.Create(0.5D, 0.0D, 0.0D));
            return local;
        }

#pragma warning disable RCS1163, IDE0060
        /// <summary>
        /// ElementNodeCountAndBasisDefinitions
        /// This function describes how to interpret different element types
        /// 
        /// Some element types (solid) have different mid side nodes and basis functions.
        /// This is not supported in SIF. The basis function count is used instead.
        /// 
        /// These functions does not yet support customer specific elements of type 200 and greater.
        /// </summary>
        /// <param name="elementType">Element type as defined in SesamAbstractFormat</param>
        /// <param name="NumberOfNodes">Number of element nodes (referred to by the elment connectivity) of this element</param>
        /// <param name="NumberOfBasisFunctions">Number of primary unknowns in the element (same as number of element nodes but can be possibly lower)</param>
        /// <param name="NumberOfSpaceDimensions">Number of space dimensions (x, y, z) needed to describe the element in a result dataset</param>
        public static void ElementNodeCountAndBasisDefinitions(SesamFiniteElementType elementType
        , out int NumberOfNodes
        , out int NumberOfBasisFunctions
        , out int NumberOfSpaceDimensions)
        {
            // Each case assigns all three out values before break. The default throws, so a caller
            // never receives unassigned counts.
            switch (elementType)
            {
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.THTS:
                    NumberOfBasisFunctions = 3;
                    NumberOfSpaceDimensions = 2;
                    NumberOfNodes = 3;
                    break;

                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THQS:
                    NumberOfBasisFunctions = 4;
                    NumberOfSpaceDimensions = 2;
                    NumberOfNodes = 4;
                    break;

                case SesamFiniteElementType.ILST:
                    NumberOfBasisFunctions = 6;
                    NumberOfSpaceDimensions = 2;
                    NumberOfNodes = 6;
                    break;

                // SCTS and SCQS report 3 space dimensions, because these shells use 3D nodal
                // points as noted in Is2DElementThickShell. The other 2D types here report 2.
                case SesamFiniteElementType.SCTS:
                    NumberOfBasisFunctions = 6;
                    NumberOfSpaceDimensions = 3;
                    NumberOfNodes = 6;
                    break;

                case SesamFiniteElementType.IQQE:
                    NumberOfBasisFunctions = 8;
                    NumberOfSpaceDimensions = 2;
                    NumberOfNodes = 8;
                    break;

                case SesamFiniteElementType.SCQS:
                    NumberOfBasisFunctions = 8;
                    NumberOfSpaceDimensions = 3;
                    NumberOfNodes = 8;
                    break;

                // 1D and 3D types have no case here and throw.
                default:
                    throw new NotImplementedException("CoreDefinitions.ElementNodeCountAndBasisDefinitions - unknown element type = " + elementType.ToString());
            }

        }
#pragma warning restore RCS1163, IDE0060

        /// <summary>
        /// Divide elements in 1D, 2D and 3D, this function classifies an element type into these types.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is1DElement(SesamFiniteElementType elementType)
        {
            // TESS appears in both this check and Is1DElementTruss, and BEAS and BTSS appear in
            // Is1DElementBeam. Together the two sub-checks cover every 1D type.
            switch (elementType)
            {
                case SesamFiniteElementType.TESS:
                case SesamFiniteElementType.BEAS:
                case SesamFiniteElementType.BTSS:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if element is 1D and is a beam.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is1DElementBeam(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.BEAS:
                case SesamFiniteElementType.BTSS:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if element is 1D and is a truss.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is1DElementTruss(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.TESS:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Divide elements in 1D, 2D and 3D, this function classifies an element type into these types.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is2DElement(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.CSTA:
                case SesamFiniteElementType.ILST:
                case SesamFiniteElementType.IQQE:
                case SesamFiniteElementType.LQUA:
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THTS:
                case SesamFiniteElementType.THQS:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Divide elements in 1D, 2D and 3D, this function classifies an element type into these types.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is2DElementMembrane(SesamFiniteElementType elementType)
        {
            // The membrane set is exactly CSTA, LQUA, ILST and IQQE, taken from the four
            // node-count checks. Adding a membrane type requires updating one of those checks.
            return Is3NodedMembrane(elementType)
                || Is4NodedMembrane(elementType)
                || Is6NodedMembrane(elementType)
                || Is8NodedMembrane(elementType);
        }

        /// <summary>
        /// Divide elements in 1D, 2D and 3D, this function classifies an element type into these types.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is2DElementShell(SesamFiniteElementType elementType)
        {
            // This set and the membrane set together cover every type in Is2DElement.
            switch (elementType)
            {
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.SCTS:
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THTS:
                case SesamFiniteElementType.THQS:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Divide elements in 1D, 2D and 3D, this function classifies an element type into these types.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is2DElementThickShell(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                // From spec: A shell of class 2 (like SCTS and SCQS) typically uses 3D nodal points and the elements are in general warped.
                case SesamFiniteElementType.SCTS:
                // FQAS and THQS are also counted as thick shells here, although they are not class
                // 2 shells like SCTS and SCQS.
                case SesamFiniteElementType.SCQS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THQS:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Divide elements in 1D, 2D and 3D, this function classifies an element type into these types.
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is3DElement(SesamFiniteElementType elementType)
        {
            // The solid node-count checks below split this set one type each: TETR 4, TPRI 6, LHEX
            // 8, ITET 10, IPRI 15, IHEX 20.
            switch (elementType)
            {
                case SesamFiniteElementType.TETR:
                case SesamFiniteElementType.LHEX:
                case SesamFiniteElementType.TPRI:
                case SesamFiniteElementType.IPRI:
                case SesamFiniteElementType.ITET:
                case SesamFiniteElementType.IHEX:
                    return true;

                default:
                    return false;
            }
        }

        // 3 NODED Shells
        /// <summary>
        /// Check if this element is a 3-node shell element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is3NodedShell(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.FTRS:
                case SesamFiniteElementType.FTAS:
                case SesamFiniteElementType.THTS:
                    return true;

                default:
                    return false;
            }
        }

        // 4 NODED Shells
        /// <summary>
        /// Check if this element is a 4-node quadrilateral shell element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is4NodedShell(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.FQUS:
                case SesamFiniteElementType.FQAS:
                case SesamFiniteElementType.THQS:
                    return true;

                default:
                    return false;
            }
        }

        // 6 NODED Shells
        /// <summary>
        /// Check if this element is a 6-node shell element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is6NodedShell(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.SCTS:
                    return true;

                default:
                    return false;
            }
        }

        // 8 NODED Shells
        /// <summary>
        /// Check if this element is a 8-node quadrilateral shell element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is8NodedShell(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.SCQS:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if this element is a 3-node membrane element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is3NodedMembrane(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.CSTA:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if this element is a 4-node quadrilateral membrane element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is4NodedMembrane(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.LQUA:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if this element is a 6-node membrane element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is6NodedMembrane(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.ILST:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if this element is a 8-node quadrilateral membrane element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is8NodedMembrane(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.IQQE:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check for 4-noded tetrehedronal element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is4NodedSolid(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.TETR:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check for 6-noded triongular prismatic (wedge-shaped) element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is6NodedSolid(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.TPRI:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check for 8-noded hexahedron element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is8NodedSolid(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.LHEX:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check for 10-noded tetrehedronal element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is10NodedSolid(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.ITET:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check for 15-noded triangular prismatic (wedge-shaped) element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is15NodedSolid(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.IPRI:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Check for 20-noded hexahedron element
        /// </summary>
        /// <param name="elementType"></param>
        /// <returns></returns>
        public static bool Is20NodedSolid(SesamFiniteElementType elementType)
        {
            switch (elementType)
            {
                case SesamFiniteElementType.IHEX:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets a SIF array/list line as a string.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string GetString<T>(string name, IReadOnlyCollection<T> t)
        {
            // The name is padded to 8 characters, so a short name gives an aligned column; for
            // example "ABC" becomes "ABC      = [". Longer names are not truncated.
            string tmp = name.PadRight(8) + " = [";
            int i = 0;
            // Floating point values are written in fixed scientific form with invariant culture,
            // so the decimal separator is always '.'. For example, 1.5 becomes "1.50000000E+00",
            // right aligned in 16 characters.
            if (typeof(T) == typeof(float) || typeof(T) == typeof(double))
            {
                foreach (T o in t)
                {
                    tmp += string.Format(CultureInfo.InvariantCulture,"{0:0.00000000E+00}", o).PadLeft(16);
                    // The post-increment compares the old index, so ", " is written after every
                    // item but the last. For a collection of 3 items, separators follow items 0
                    // and 1.
                    if (i++ < t.Count - 1)
                    {
                        tmp += ", ";
                    }
                }
            }
            else
            {
                foreach (T o in t)
                {
                    // Other types use the "0" format, so a decimal value is rounded to an integer.
                    // Integer types print unchanged.
                    tmp += string.Format(CultureInfo.InvariantCulture, "{0:0}", o).PadLeft(16);
                    if (i++ < t.Count - 1)
                    {
                        tmp += ", ";
                    }
                }
            }
            // An empty collection gives "name     = [ ]" followed by a newline. Every line ends
            // with Environment.NewLine, so the line ending depends on the platform.
            tmp = tmp + " ]" + Environment.NewLine;

            return tmp;
        }

        /// <summary>
        /// Returns if a data type is among the data types with their SIF index set order that differs from the default index order assumptions,
        /// Note that index set order SIF interpretations, can differ from the Sesam Abstract Format (SAF), the reverse is not true.
        /// </summary>
        /// <param name="name">Value of the Format Repeated name attribute</param>
        /// <returns></returns>
        public static bool IsSifDataTypeWithReversedIndexSetOrder(string name)
        {
            // The name is upper-cased and padded to 8 characters before matching, so the constants
            // only match if they are stored in that same upper-case, 8-wide form. A null name
            // throws here.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                // SIF index set order deviates from SAF for these data types:
                case NAMEACFD:
                case NAMEBEWAKIN:
                case NAMEBEWALO1:
                case NAMEBNWALO:
                case NAMEBSELL:
                case NAMEBEISTE:
                case NAMEBELLAX:
                case NAMEBELLO2:
                case NAMEBELOAD1:
                case NAMEBEUSLO:
                case NAMEBEUVLO:
                case NAMEBNACCLO:
                case NAMEBNDISPL:
                case NAMEBNINCO:
                case NAMEBNLOAD:
                case NAMEBNLOAX:
                case NAMEBNTEMP:
                case NAMEPVFATDAM:
                case NAMEPVSTRESS:
                case NAMERDFATDMG:
                case NAMERDPOINTS:
                case NAMERDSOIDSP:
                case NAMERDSOILDI:
                case NAMERVABSCIS:
                case NAMERVELNFOR:
                case NAMERVFATDAM:
                case NAMERVFATDMG:
                case NAMERVFORCES:
                case NAMERVMPCCR:
                case NAMERVMPFOR:
                case NAMERVNODACC:
                case NAMERVNODDIS:
                case NAMERVNODREA:
                case NAMERVNODVEL:
                case NAMERVORDINA:
                case NAMERVSOILAY:
                case NAMERVSTRAIN:
                case NAMERVSTRESS:
                case NAMEW1ACCELE:
                case NAMEW1EXFORC:
                case NAMEW1MOTION:
                case NAMEW1PANEL:
                case NAMEW1POINT:
                case NAMEW1VELOCI:
                case NAMEW2EXFDIF:
                case NAMEW2FLUDIF:
                case NAMEW2FLUSUM:
                case NAMEW2HDRIFT:
                case NAMEW2MDRIFT:
                case NAMEW2WDDMAT:
                case NAMEWFLUIDKN:
                case NAMEWSCATTER:
                case NAMEWSECTION:
                case NAMEWSURFACE:
                    return true;

                // Any name not listed, including an unknown one, uses the default order.
                default:
                    return false;
            }
        }

        /// <summary>
        /// GetSifIndexSetOrder (see explanation above at IsSifDataTypeWithReversedIndexSetOrder).
        /// </summary>
        /// <param name="reversed"></param>
        /// <param name="name"></param>
        /// <param name="defaultSifIndexSetOrder"></param>
        /// <param name="infoAboutIndexOrder"></param>
        /// <returns></returns>
        public static int[] GetSifIndexSetOrder(bool reversed, string name, int[] defaultSifIndexSetOrder, int infoAboutIndexOrder)
        {
            int[] sifIndexSetOrder;
            if (reversed)
            {
                // Reversal only changes the result for 2 or 3 indices. With 1 index both branches
                // return the same single element. For example, default {10, 20, 30} with 3 indices
                // gives {30, 20, 10} when reversed.
                switch (infoAboutIndexOrder)
                {
                    case 1:
                        // defaultSifIndexSetOrder must hold at least infoAboutIndexOrder entries,
                        // or indexing throws IndexOutOfRangeException. Any extra entries are
                        // ignored.
                        sifIndexSetOrder = new int[] { defaultSifIndexSetOrder[0] };
                        break;
                    case 2:
                        sifIndexSetOrder = new int[] { defaultSifIndexSetOrder[1], defaultSifIndexSetOrder[0] };
                        break;
                    case 3:
                        sifIndexSetOrder = new int[] { defaultSifIndexSetOrder[2], defaultSifIndexSetOrder[1], defaultSifIndexSetOrder[0] };
                        break;
                    // Only 1 to 3 indices are supported, and 0 or a negative count also throws.
                    default:
                        throw new ApplicationException("CoreDefinitions.GetSifIndexOrder -- For data type = " + name + ": Not legal number of indices -- number of indices = " + infoAboutIndexOrder.ToString(CultureInfo.InvariantCulture));
                }
            }
            else
            {
                // A new array is always built, even when not reversed, so the caller's default
                // array is never returned or aliased.
                switch (infoAboutIndexOrder)
                {
                    case 1:
                        sifIndexSetOrder = new int[] { defaultSifIndexSetOrder[0] };
                        break;
                    case 2:
                        sifIndexSetOrder = new int[] { defaultSifIndexSetOrder[0], defaultSifIndexSetOrder[1] };
                        break;
                    case 3:
                        sifIndexSetOrder = new int[] { defaultSifIndexSetOrder[0], defaultSifIndexSetOrder[1], defaultSifIndexSetOrder[2] };
                        break;
                    default:
                        throw new ApplicationException("CoreDefinitions.GetSifIndexOrder -- For data type = " + name + ": Not legal number of indices -- number of indices = " + infoAboutIndexOrder.ToString(CultureInfo.InvariantCulture));
                }
            }
            return sifIndexSetOrder;
        }


        /// <summary>
        /// Return a list on element properties that is finite references..
        /// </summary>
        /// <returns></returns>
        public static List<string> GetFiniteElementNodeProperties()
        {
            // A new list is built on every call, so a caller may change it without affecting later
            // calls.
            List<string> nodeElementProperties = new List<string> {
                NAMEBNBCD, // Boundary condition
                NAMEBNDOF // Degree of freedom
            };
            return nodeElementProperties;
        }
    }
}
