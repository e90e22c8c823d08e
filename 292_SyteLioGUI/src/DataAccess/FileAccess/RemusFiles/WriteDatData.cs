/*
 * Writes a mesh and its conductivity to a text file in the section layout that ReadDatData parses.
 * The layout is a title, node coordinates, fixed symmetry and domain headers, element
 * connectivity, per-element boundary fluxes and a properties block. FormatElement formats each
 * element and FormatElementFlux its fluxes; both accept only 6-, 8- and 9-node elements. The title
 * and the symmetry flags come from the shared DataStore rather than from the meshData argument.
 */
using System;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Mesh;

namespace SyteLio.GUI.DataAccess.FileAccess.RemusFiles
{
    internal static class WriteDatData
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(WriteDatData));

        /// <summary>
        /// Method to write file from model data.
        /// </summary>
        public static bool WriteDataToDatFile(MeshData meshData, double conductivity, string fileName)
        {
            if (meshData.Elements.Count == 0 || meshData.Nodes.Count == 0)
            {
                logger.Info("Model mesh data missing.  Unable to write file {0}", fileName);
                return false;
            }

            using (var file = new System.IO.StreamWriter(fileName))
            {
                //Headers
                file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "SyteLio mesh data file {0}", DateTime.Now));
                file.WriteLine("TITLE");
                // ReadDatData does not treat TITLE as a header, so this line and the title after
                // it are skipped when the file is read back.
                file.WriteLine(DataStore.Instance.ControlData.Title);

                //Node data
                file.WriteLine("MESH POINT COORDINATES");
                foreach (var node in meshData.Nodes)
                {
                    // Each node line holds the ID right-aligned in 8 characters, then X, Y and Z
                    // each in 18 characters in scientific notation with nine decimals.
                    file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "{0,8}{1,18:E9}{2,18:E9}{3,18:E9}", node.ID, node.X, node.Y, node.Z));
                }

                //StaticData
                file.WriteLine("THREE DIMENSIONAL");  //assumed always 3D

                //Symmetry data
                file.WriteLine("SYMMETRY");
                // The spaced layout splits into exactly the four tokens ExtractSymmetry requires,
                // with 1 for true and 0 for false.
                file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "PLANES123     {0}     {1}     {2}",
                    DataStore.Instance.MeshData.Symmetry.X ? "1" : "0",
                    DataStore.Instance.MeshData.Symmetry.Y ? "1" : "0",
                    DataStore.Instance.MeshData.Symmetry.Z ? "1" : "0"));

                file.WriteLine("SEMI INFINITE DOMAIN");  // assumed always semi-infinite

                //Elements
                file.WriteLine("ELEMENTS");
                foreach (var element in meshData.Elements.Values)
                {
                    if (!FormatElement(element, out string editedElement))
                    {
                        return false;
                    }
                    file.WriteLine(editedElement);
                }

                //Boundary conditions
                file.WriteLine("BOUNDARY CONDITIONS");
                foreach (var element in meshData.Elements.Values)
                {
                    if (!FormatElementFlux(element, out string fluxLine1, out string fluxLine2))
                    {
                        return false;
                    }

                    // Each element gets exactly two lines: four fluxes on the NORMALFLUX line and
                    // the rest on the continuation line. The reader reassembles these into a
                    // record of NumberOfNodes values.
                    file.WriteLine(fluxLine1);
                    file.WriteLine(fluxLine2);
                }

                //Static data
                file.WriteLine("PROPERTIES");
                // The value shares the header line because the reader expects CONDUCTIVITY lines
                // to have exactly two tokens. The padding from the width specifier disappears when
                // the reader drops empty entries.
                file.WriteLine(string.Format(GlobalConstants.DefaultCulture, "CONDUCTIVITY {0,12:E5}", conductivity));
                file.WriteLine("END");
                logger.Info("Model data successfully written to file {0}", fileName);
            }

            return true;
        }

        /// <summary>
        /// Builds one connectivity line: element type and node count written together with no space
        /// between them, then the element ID in 10 characters and each node ID in 6. An invalid
        /// element, or a node count other than 6, 8 or 9, returns false with line holding
        /// placeholder text.
        /// </summary>
        private static bool FormatElement(Element element, out string line)
        {
            line = "Error in data";
            if (!element.IsValid) { return false; }

            if (element.NumberOfNodes == 9)
            {
                line = string.Format(GlobalConstants.DefaultCulture, "{0,1}{1,1} {2,10} {3,6} {4,6} {5,6} {6,6} {7,6} {8,6} {9,6} {10,6} {11,6}",
                                     element.Type, element.NumberOfNodes,
                                     element.ID, element.NodeIDs[0], element.NodeIDs[1], element.NodeIDs[2],
                                     element.NodeIDs[3], element.NodeIDs[4], element.NodeIDs[5],
                                     element.NodeIDs[6], element.NodeIDs[7], element.NodeIDs[8]);
                return true;
            }

            if (element.NumberOfNodes == 8)
            {
                line = string.Format(GlobalConstants.DefaultCulture, "{0,1}{1,1} {2,10} {3,6} {4,6} {5,6} {6,6} {7,6} {8,6} {9,6} {10,6}",
                                     element.Type, element.NumberOfNodes,
                                     element.ID, element.NodeIDs[0], element.NodeIDs[1], element.NodeIDs[2],
                                     element.NodeIDs[3], element.NodeIDs[4], element.NodeIDs[5],
                                     element.NodeIDs[6], element.NodeIDs[7]);
                return true;
            }

            if (element.NumberOfNodes == 6)
            {
                line = string.Format(GlobalConstants.DefaultCulture, "{0,1}{1,1} {2,10} {3,6} {4,6} {5,6} {6,6} {7,6} {8,6}",
                                     element.Type, element.NumberOfNodes,
                                     element.ID, element.NodeIDs[0], element.NodeIDs[1], element.NodeIDs[2],
                                     element.NodeIDs[3], element.NodeIDs[4], element.NodeIDs[5]);
                return true;
            }

            logger.Error("Cannot create an element with {0} nodes.", element.NumberOfNodes);
            line = "Error in data";
            return false;
        }

        /// <summary>
        /// Splits an element's BoundaryFluxes across two lines. The first holds NORMALFLUX, the ID
        /// and values 0 to 3; the second holds the remaining five, four or two values for 9-, 8- or
        /// 6-node elements. Example: an 8-node element writes values 0 to 3 on line1 and 4 to 7 on
        /// line2.
        /// </summary>
        private static bool FormatElementFlux(Element element, out string line1, out string line2)
        {
            line1 = string.Format(GlobalConstants.DefaultCulture, "NORMALFLUX {0,5} {1,8:F4} {2,12:F4} {3,12:F4} {4,12:F4}",
                                  element.ID, element.BoundaryFluxes[0], element.BoundaryFluxes[1], element.BoundaryFluxes[2], element.BoundaryFluxes[3]);

            if (element.NumberOfNodes == 9)
            {
                line2 = string.Format(GlobalConstants.DefaultCulture, "{0,9:F4} {1,12:F4} {2,12:F4} {3,12:F4} {4,12:F4}",
                                     element.BoundaryFluxes[4], element.BoundaryFluxes[5], element.BoundaryFluxes[6], element.BoundaryFluxes[7], element.BoundaryFluxes[8]);
                return true;
            }

            if (element.NumberOfNodes == 8)
            {
                line2 = string.Format(GlobalConstants.DefaultCulture, "{0,9:F4} {1,12:F4} {2,12:F4} {3,12:F4}",
                                     element.BoundaryFluxes[4], element.BoundaryFluxes[5], element.BoundaryFluxes[6], element.BoundaryFluxes[7]);
                return true;
            }

            if (element.NumberOfNodes == 6)
            {
                line2 = string.Format(GlobalConstants.DefaultCulture, "{0,9:F4} {1,12:F4}",
                                     element.BoundaryFluxes[4], element.BoundaryFluxes[5]);
                return true;
            }

            logger.Error("Cannot create a flux record for an element with {0} nodes.", element.NumberOfNodes);
            line2 = "Error in data";
            return false;
        }
    }
}
