/*
 * Builds an element-to-node adjacency from element definition cards. Each card is parsed, and its
 * node list is stored under its element number. Element types with midside nodes keep only a
 * chosen subset of their node entries, so the adjacency describes the first-order (corner)
 * topology.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System;
    using System.Collections.Generic;
    using SifApi.Core;
    using SifApi.DataTypes;
    using Adjacency = OBBEBEX.Sesam.Sif.Graph.Adjacency;
    using CoreDefinitions = SifApi.Core.CoreDefinitions;
    using Vertex = OBBEBEX.Sesam.Sif.Graph.Vertex;

    /// <summary>
    /// Helper functions for both Sesam planar core elements and common nonlinear Sif files
    /// </summary>
    public static class SesamCoreElementHelpers
    {
        /// <summary>
        /// Gets the first topological order. For some elements there may be two orders, viz. for TRIA-6 and TRIC-15.
        /// </summary>
        /// <param name="listOfGelmnt1">The element definition cards</param>
        /// <returns>The element to node connectivity</returns>
        public static Adjacency GetElementNodeConnectivityFirstOrder(List<ISifCard> listOfGelmnt1)
        {
            // One adjacency collects a vertex for each card, keyed by the element number.
            var adjacency = new Adjacency();
            foreach (var sifcard in listOfGelmnt1)
            {
                var elementV = new Gelmnt1(sifcard.Data, false);
                // Midside-node elements are cut down to selected node positions; all other
                // elements fall through to the full list below.
                if (CoreDefinitions.GetElementHasMidsideNodes(elementV.SesamFiniteElementType))
                {
                    switch (elementV.SesamFiniteElementType)
                    {
                        // Keeps positions 0 and 2 and skips position 1.
                        case CoreDefinitions.SesamFiniteElementType.Beam3Curved:
                            adjacency.Add(elementV.Elno,
                                new Vertex(elementV.Elno,
                                    new[] {elementV.Nodin[0], elementV.Nodin[2]}));
                            break;
                        // Takes the first three entries, so the corner nodes are expected to come
                        // first in the node list.
                        case CoreDefinitions.SesamFiniteElementType.ILST:
                            adjacency.Add(elementV.Elno,
                                new Vertex(elementV.Elno,
                                    new[] {elementV.Nodin[0], elementV.Nodin[1], elementV.Nodin[2]}));
                            break;
                        // Takes the first four entries, on the same first-corners assumption as
                        // ILST.
                        case CoreDefinitions.SesamFiniteElementType.IQQE:
                            adjacency.Add(elementV.Elno,
                                new Vertex(elementV.Elno,
                                    new[] {elementV.Nodin[0], elementV.Nodin[1], elementV.Nodin[2], elementV.Nodin[3]}));
                            break;
                        // Takes positions 0, 2, 4, 6 and 12, 14, 16, 18, skipping the odd
                        // positions and positions 8 to 11.
                        case CoreDefinitions.SesamFiniteElementType.Hex20Isoparametric:
                            adjacency.Add(elementV.Elno,
                                new Vertex(elementV.Elno,
                                    new[]
                                    {
                                        elementV.Nodin[0], elementV.Nodin[2], elementV.Nodin[4], elementV.Nodin[6],
                                        elementV.Nodin[12], elementV.Nodin[14],
                                        elementV.Nodin[16], elementV.Nodin[18]
                                    }));
                            break;
                        // Same selection as ILST: the first three entries.
                        case CoreDefinitions.SesamFiniteElementType.SCTS:
                            adjacency.Add(elementV.Elno,
                                new Vertex(elementV.Elno,
                                    new[] {elementV.Nodin[0], elementV.Nodin[1], elementV.Nodin[2]}));
                            break;
                        // Takes every other entry, so for eight nodes n0..n7 the vertex becomes
                        // {n0, n2, n4, n6}. This differs from IQQE, which takes the first four
                        // entries.
                        case CoreDefinitions.SesamFiniteElementType.SCQS:
                            adjacency.Add(elementV.Elno,
                                new Vertex(elementV.Elno,
                                    new[] {elementV.Nodin[0], elementV.Nodin[2], elementV.Nodin[4], elementV.Nodin[6]}));
                            break;
                        // Takes positions 0, 2, 4 and 9, 11, 13.
                        case CoreDefinitions.SesamFiniteElementType.Prism15Isoparametric:
                            adjacency.Add(elementV.Elno,
                                new Vertex(elementV.Elno,
                                    new[]
                                    {
                                        elementV.Nodin[0], elementV.Nodin[2], elementV.Nodin[4],
                                        elementV.Nodin[9], elementV.Nodin[11], elementV.Nodin[13]
                                    }));
                            break;
                        // Takes positions 0, 2, 4 and 9.
                        case CoreDefinitions.SesamFiniteElementType.Tetra10Isoparametric:
                            adjacency.Add(elementV.Elno,
                                new Vertex(elementV.Elno,
                                    new[]
                                    {elementV.Nodin[0], elementV.Nodin[2], elementV.Nodin[4], elementV.Nodin[9]}));
                            break;
                        // Any other element type with midside nodes stops the whole build with an
                        // exception. A new midside-node type therefore needs its own case here.
                        default:
                            throw new ApplicationException("Element type not implemented: " +
                                                           elementV.SesamFiniteElementType.ToString());
                    }
                }
                else
                {
                    // Elements without midside nodes keep their complete node list.
                    adjacency.Add(elementV.Elno, new Vertex(elementV.Elno, elementV.Nodin));
                }
            }

            return adjacency;
        }
    }
}
