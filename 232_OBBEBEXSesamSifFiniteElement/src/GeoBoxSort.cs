/*
 * Sorts nodes into a coarse grid for geometric search. The bounding box of the nodes is found
 * first. Each axis is then cut into cells a third of its span, and each node id is filed under the
 * integer cell triplet of its coordinates. Cell indices are measured from the minima, so the
 * extremes must come from the same nodes that are boxed. Element centres are computed separately
 * by averaging node coordinates. The factory returns the instance behind IGeoBoxSort, while the
 * working methods are static.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OBBEBEX.Sesam.SifApi.Core;


namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public static class GeoBoxSortFactory
    {
        public static IGeoBoxSort Create()
        {
            return new GeoBoxSort();
        }
    }

    public class GeoBoxSort : IGeoBoxSort
    {
        /// <summary>
        /// Computes the Element Centre by averaging the coordinates for the current element
        /// </summary>
        /// <param name="listOfSesamCoreElements"></param>
        /// <returns></returns>
        public static SortedDictionary<int, IPoint> ComputeTheElementCentreCoordinates(
            SortedDictionary<int, ISesamCoreElement> listOfSesamCoreElements)
        {
            // Both the output key and the point id are the element key, giving one entry per input
            // element in the same order.
            SortedDictionary<int, IPoint> listOfElementCentreCoordinates =  new SortedDictionary<int, IPoint>();

            foreach (KeyValuePair<int, ISesamCoreElement> item in listOfSesamCoreElements)
			{
                double px = 0;
                double py = 0;
                double pz = 0;

                // Loop over the nodes for the current element
                foreach (IPoint node in item.Value.NodeCoordinates)
                {
                    px += node.X;
                    py += node.Y;
                    pz += node.Z;
                }

                // Sums are divided by NumberOfNodes, not by the number of points iterated, and
                // inv_num_nodes holds that count itself. A two-node element at (0,0,0) and (2,4,6)
                // gets centre (1,2,3). With 1 or fewer nodes the raw sums are kept, so an element
                // with no coordinates lands at the origin.
                if (item.Value.NumberOfNodes > 1)
                {
                    double inv_num_nodes = item.Value.NumberOfNodes;
                    listOfElementCentreCoordinates.Add(item.Key, PointFactory.Create(item.Key, 
                        px/ inv_num_nodes, py/ inv_num_nodes, pz/ inv_num_nodes));
                }
                else
                {
                    listOfElementCentreCoordinates.Add(item.Key, PointFactory.Create(item.Key, px, py, pz));
                }
            }

            return listOfElementCentreCoordinates;
        }


        /// <summary>
        /// Computes the geometric search box.
        /// </summary>
        /// <param name="geometricExtremes"></param>
        /// <param name="listOfNodes"></param>
        /// <returns></returns>
        public static SortedDictionary<ISifIndex, List<int>> ComputeTheGeometricSearchBox(
            FiniteElement.Helper.IGeometricExtremes geometricExtremes, List<IPoint> listOfNodes)
        {
            // Three cells per axis, so a span of 9 gives cells 3 wide.
            double numberOfBoxCells = 3;    // Using 3 as in C/C++

            // Chooses block dimensions
            double dimX = GetCellDimension(geometricExtremes.DiffX, numberOfBoxCells);
            double dimY = GetCellDimension(geometricExtremes.DiffY, numberOfBoxCells);
            double dimZ = GetCellDimension(geometricExtremes.DiffZ, numberOfBoxCells);

            SortedDictionary<int, List<int>> NXYZ_XBOX = new SortedDictionary<int, List<int>>();
            SortedDictionary<int, List<int>> NXYZ_YBOX = new SortedDictionary<int, List<int>>();
            SortedDictionary<int, List<int>> NXYZ_ZBOX = new SortedDictionary<int, List<int>>();

            SortedDictionary<ISifIndex, List<int>> NXYZ_XYZBOX = new SortedDictionary<ISifIndex, List<int>>();

            foreach (IPoint node in listOfNodes)
            {
                AddCoordinate(node.Id, node.X, geometricExtremes.MinX, dimX, NXYZ_XBOX);
                AddCoordinate(node.Id, node.Y, geometricExtremes.MinY, dimY, NXYZ_YBOX);
                AddCoordinate(node.Id, node.Z, geometricExtremes.MinZ, dimZ, NXYZ_ZBOX);

                AddTriplet(node, geometricExtremes, NXYZ_XYZBOX, dimX, dimY, dimZ);
            }
            // Returns the triplet map, where a key absent from it means no node fell in that cell.
            return NXYZ_XYZBOX;

        }


        /// <summary>
        /// Computes the geometric search box.
        /// </summary>
        /// <param name="geometricExtremes"></param>
        /// <param name="listOfNodes"></param>
        public static void ComputeTheGeometricSearchBox(
            FiniteElement.Helper.IGeometricExtremes geometricExtremes, SortedDictionary<int, IPoint> listOfNodes)
        {
            double numberOfBoxCells = 3;    // Using 3 as in C/C++

            // Chooses block dimensions
            double dimX = GetCellDimension(geometricExtremes.DiffX, numberOfBoxCells);
            double dimY = GetCellDimension(geometricExtremes.DiffY, numberOfBoxCells);
            double dimZ = GetCellDimension(geometricExtremes.DiffZ, numberOfBoxCells);

            SortedDictionary<int, List<int>> NXYZ_XBOX = new SortedDictionary<int, List<int>>();
            SortedDictionary<int, List<int>> NXYZ_YBOX = new SortedDictionary<int, List<int>>();
            SortedDictionary<int, List<int>> NXYZ_ZBOX = new SortedDictionary<int, List<int>>();

            SortedDictionary<ISifIndex, List<int>> NXYZ_XYZBOX = new SortedDictionary<ISifIndex, List<int>>();

            // Nodes are filed under their dictionary key rather than the point's own Id.
            foreach (KeyValuePair<int, IPoint> node in listOfNodes)
            {
                AddCoordinate(node.Key, node.Value.X, geometricExtremes.MinX, dimX, NXYZ_XBOX);
                AddCoordinate(node.Key, node.Value.Y, geometricExtremes.MinY, dimY, NXYZ_YBOX);
                AddCoordinate(node.Key, node.Value.Z, geometricExtremes.MinZ, dimZ, NXYZ_ZBOX);

                AddTriplet(node, geometricExtremes, NXYZ_XYZBOX, dimX, dimY, dimZ);
            }
        }

        /// <summary>
        /// Determine the model's geometric extremes (min/max). 
        /// </summary>
        /// <param name="listOfNodes"></param>
        /// <returns></returns>
        public static FiniteElement.Helper.IGeometricExtremes ComputeTheGeometricExtremes(List<IPoint> listOfNodes)
        {
            double minX =0.0;
            double minY =0.0;
            double minZ =0.0;

            double maxX =0.0;
            double maxY =0.0;
            double maxZ = 0.0;

            // firstPoint seeds min and max from the first node, so the 0.0 starting values never
            // count; an empty list skips the loop and yields all zeros.
            bool firstPoint = true;

            foreach (IPoint tmpPoint in listOfNodes)
            {
                if (firstPoint)
                {
                    minX = tmpPoint.X;
                    minY = tmpPoint.Y;
                    minZ = tmpPoint.Z;

                    maxX = tmpPoint.X;
                    maxY = tmpPoint.Y;
                    maxZ = tmpPoint.Z;

                    firstPoint = false;
                }
                else
                {
                    minX = Math.Min(tmpPoint.X, minX);
                    minY = Math.Min(tmpPoint.Y, minY);
                    minZ = Math.Min(tmpPoint.Z, minZ);

                    maxX = Math.Max(tmpPoint.X, maxX);
                    maxY = Math.Max(tmpPoint.Y, maxY);
                    maxZ = Math.Max(tmpPoint.Z, maxZ);
                }
            }

            return FiniteElement.Helper.GeometricExtremesFactory.Create(
                minX, minY, minZ, 
                maxX, maxY, maxZ);
        }

        /// <summary>
        /// Determine the model's geometric extremes (min/max). 
        /// </summary>
        /// <param name="listOfNodes"></param>
        /// <returns></returns>
        public static FiniteElement.Helper.IGeometricExtremes ComputeTheGeometricExtremes(SortedDictionary<int, IPoint> listOfNodes)
        {
             // Values are taken in key order, giving the same extremes as the list overload on the
             // same points.
             return ComputeTheGeometricExtremes(listOfNodes.Select(kvp => kvp.Value).ToList());
        }

        /// <summary>
        /// Checks for a small section and copes with that. 
        /// </summary>
        /// <param name="diff"></param>
        /// <param name="numberOfBoxDim"></param>
        /// <returns></returns>
        private static double GetCellDimension(double diff, double numberOfBoxDim)
        {
            // A flat axis (span 0) would make the width zero and the later divisions infinite.
            // Widths of 1e-6 or less become 1, which puts every node at index 0 on that axis.
            double dim = diff / numberOfBoxDim;
            if (dim <= 1e-06)
            {
                dim = 1;
            }
            return dim;
        }

        private static void AddTriplet(IPoint node, FiniteElement.Helper.IGeometricExtremes geometricExtremes, 
            SortedDictionary<ISifIndex, List<int>> box,  double dimX, double dimY, double dimZ)
        {
            // Convert.ToInt32 rounds to nearest with ties to even, so an axis yields indices 0 to
            // 3. With min 0 and width 3, coordinates 4.4, 4.5, 7.5 and 9 give 1, 2, 2 and 3.
            int i = Convert.ToInt32(((node.X - geometricExtremes.MinX) / dimX));
            int j = Convert.ToInt32(((node.Y - geometricExtremes.MinY) / dimY));
            int k = Convert.ToInt32(((node.Z - geometricExtremes.MinZ) / dimZ));

            ISifIndex tripletIndex = SifIndexFactory.Create(i, j, k);

            List<int> boxContent;
            // A new cell gets an empty list before the id is added, and a repeated id is appended
            // again.
            if (!box.TryGetValue(tripletIndex, out boxContent))
            {
                boxContent = new List<int>();
                box.Add(tripletIndex, boxContent);
            }
            boxContent.Add(node.Id);
        }

        
        private static void AddTriplet(KeyValuePair<int, IPoint> node, FiniteElement.Helper.IGeometricExtremes geometricExtremes, 
            SortedDictionary<ISifIndex, List<int>> box,  double dimX, double dimY, double dimZ)
        {
            // Same as the IPoint overload, but the id comes from the dictionary key.
            int i = Convert.ToInt32(((node.Value.X - geometricExtremes.MinX)/dimX));
            int j = Convert.ToInt32(((node.Value.Y - geometricExtremes.MinY)/dimY));
            int k = Convert.ToInt32(((node.Value.Z - geometricExtremes.MinZ) / dimZ));

            ISifIndex tripletIndex = SifIndexFactory.Create(i, j, k);

            List<int> boxContent;
            if (!box.TryGetValue(tripletIndex, out boxContent))
            {
                boxContent = new List<int>();
                box.Add(tripletIndex, boxContent);
            }
            boxContent.Add(node.Key);
        }
        
        private static void AddCoordinate(int nodeNumber, double coordinateValue, 
            double minCoordinateValue, double dimension, SortedDictionary<int, List<int>> box)
        {

            // Per-axis index with the same rounding as AddTriplet; NaN or out-of-range quotients
            // make Convert.ToInt32 throw OverflowException.
            int idx = Convert.ToInt32((coordinateValue - minCoordinateValue) / dimension);
            List<int> boxContent;
            if (!box.TryGetValue(idx, out boxContent))
            {
                boxContent = new List<int>();
                box.Add(idx, boxContent);
            }
            boxContent.Add(nodeNumber);

        }
    }
}
