/*
 * Builds a CompositeModel that plots a function result set with two parameters as a normalized 3D
 * surface. It adds XY, XZ and YZ reference grids, a red plane at the height where the result
 * equals 1, a white meshed surface of the results, and blue polylines along every row and column
 * of samples. GetPoint3DFromResultSet samples the result at each index pair and maps X to 0..1, Y
 * to 0..1/ResultFactor and Z to 0..1. The grids, the plane and the lines all use these same scaled
 * extents, so they line up with the surface.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.Graphics;
using OBBEBEX.One.Geometry;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// The DiagramModel3D class.
    /// </summary>
    public class DiagramModel3D
    {
        /// <summary>
        /// Creates the model with the specified factory.
        /// </summary>
        /// <param name="factory">The factory.</param>
        /// <param name="color">The color.</param>
        /// <param name="resultSet">The result set.</param>
        /// <returns>GALDALOR.Commons.Graphics.CompositeModel.</returns>
        public static CompositeModel CreateModel(IGraphicsFactory factory, Color color, FunctionResultSet resultSet)
        {
            CompositeModel model = new CompositeModel(factory, false);
            model.Name = "DemoModel";
            // group is the same object as model, so every part is added directly to the returned
            // root.
            CompositeModel group = model;

            ColorMaterial material = new ColorMaterial(factory) { Color = color };
            ColorMaterial material2 = new ColorMaterial(factory) { Color = color.Complementary() };
            ColorMaterial white = new ColorMaterial(factory) { Color = Colors.White };
            ColorMaterial black = new ColorMaterial(factory) { Color = Colors.Black };
            ColorMaterial red = new ColorMaterial(factory) { Color = Colors.Red };

            // Return if the resultSet contains less than 2 parameters.
            if (resultSet.Parameters.Count < 2)
                return group;

            // Retrieve the min and max values of the resultSet.
            double minZ, maxZ;
            // Z is normalized by the full result range. If every result is equal, diffZ is 0 and
            // the double divisions give infinity or NaN rather than throwing.
            resultSet.GetResultRange(out minZ, out maxZ);
            double diffZ = maxZ - minZ;
            double factorZ = 1 / diffZ;
            // This is the normalized height of result value 1. For example, minZ 0.5 and maxZ 1.5
            // give (1 - 0.5) / 1 = 0.5, the middle of the Z range.
            double normalZ = ((1 - minZ) / diffZ);              // Normalize

            // Retrieve the min and max values of the parameters.
            double minX = resultSet.Parameters[0].MinValue;
            double minY = resultSet.Parameters[1].MinValue;

            // Normalize the factors
            double diffX = resultSet.Parameters[0].MaxValue - minX;
            // ResultFactor stretches the Y range before inverting it, so plotted Y spans
            // 0..1/ResultFactor. For example, a factor of 2 gives 0..0.5, which matches the grid
            // Width and Center below.
            double diffY = (resultSet.Parameters[1].MaxValue - minY) * resultSet.ResultFactor;
            double factorX = 1 / diffX;
            double factorY = 1 / diffY;

            // Draw main grid
            GridModel grid = new GridModel(factory) { Name = "GridXY" };
            grid.UpDirection = new Vector3D(0, 0, 1.0);
            grid.LengthDirection = new Vector3D(1.0, 0, 0);
            // Centers the floor grid over the scaled X and Y extents at z = 0.
            grid.Center = new Point3D(0.5f, 0.5f / resultSet.ResultFactor, 0.0f);
            grid.Length = 1.0f;
            grid.Width = 1.0f / resultSet.ResultFactor;
            grid.Material = black;
            grid.BackMaterial = black;
            grid.MinorDistance = 0.1;
            grid.MajorDistance = 0.5f;

            group.Add(grid);

            // Draw end	points
            if (resultSet.ResultFactor == 1)
            {
                // With a factor of 1, the rectangle faces up along Z and lies flat at height
                // normalZ across the whole floor.
                RectangleModel et1 = new RectangleModel(factory) { Name = "Eta=1.0" };
                et1.UpDirection = new Vector3D(0, 0, 1.0);
                et1.LengthDirection = new Vector3D(1.0, 0, 0);
                et1.Center = new Point3D(0.5f, 0.5f / resultSet.ResultFactor, normalZ);
                et1.Length = 1.0f;
                et1.Width = 1.0f / resultSet.ResultFactor;
                et1.Material = red;
                et1.BackMaterial = red;

                group.Add(et1);
            }
            else
            {
                RectangleModel et1 = new RectangleModel(factory) { Name = "Eta=1.0" };
                // For any other factor, the same rectangle at the same center and size is built
                // with Y as its up direction, so it is oriented differently.
                et1.UpDirection = new Vector3D(0, 1.0, 0);
                et1.LengthDirection = new Vector3D(1.0, 0, 0);
                et1.Center = new Point3D(0.5f, 0.5f / resultSet.ResultFactor, normalZ);
                et1.Length = 1.0f;
                et1.Width = 1.0f / resultSet.ResultFactor;
                et1.Material = red;
                et1.BackMaterial = red;

                group.Add(et1);
            }

            // Draw sub grids
            GridModel grid2 = new GridModel(factory) { Name = "GridXZ" };
            // This back wall lies at y = 0 and spans the unit X and Z ranges.
            grid2.UpDirection = new Vector3D(0, 1.0, 0);
            grid2.LengthDirection = new Vector3D(0, 0, 1.0);
            grid2.Center = new Point3D(0.5f, 0, 0.5f);
            grid2.Length = 1.0f;
            grid2.Width = 1.0f;
            grid2.Material = black;
            grid2.BackMaterial = black;
            grid2.MinorDistance = 0.1;
            grid2.MajorDistance = 0.5f;

            group.Add(grid2);

            GridModel grid3 = new GridModel(factory) { Name = "GridYZ" };
            grid3.UpDirection = new Vector3D(1, 0, 0);
            grid3.LengthDirection = new Vector3D(0, 0, 1.0);
            // This side wall lies at x = 0, and its width follows the scaled Y extent.
            grid3.Center = new Point3D(0, 0.5f / resultSet.ResultFactor, 0.5f);
            grid3.Length = 1.0f;
            grid3.Width = 1.0f / resultSet.ResultFactor;
            grid3.Material = black;
            grid3.BackMaterial = black;
            grid3.MinorDistance = 0.1;
            grid3.MajorDistance = 0.5f;

            group.Add(grid3);

            // Draw trace
            string maxStr = maxZ.ToString(), minStr = minZ.ToString();
            // The layer name embeds the result range, formatted with the current culture.
            GeometryModel surface = new GeometryModel(factory) { Name = "Eta(h_w,t_f): ("+minStr+" , "+maxStr + ")" };

            MeshGeometryBuilder builder = new MeshGeometryBuilder(false, false);
            // Rows follow parameter 0 and columns follow parameter 1. The same grid feeds the mesh
            // and both line loops below.
            Point3D[,] positions = GetPoint3DFromResultSet(resultSet, factorX, factorY, factorZ, minZ);
            builder.AddRegularMesh(positions, null, false, false);
            surface.Geometry = builder.ToMeshGeometry(factory);
            surface.Material = surface.BackMaterial = white;

            group.Add(surface);

            // Draw line x axias
            for (int i = 0; i < resultSet.Parameters[0].Count; ++i)
            {
                // Draws one polyline per X sample, running through all of its Y samples. The index
                // pairs (k-1, k) form segments, so 3 points give indices 0,1,1,2.
                LineGeometry geometry = new LineGeometry(factory);
                geometry.VertexBuffer = new VertexBuffer(factory);
                geometry.LineIndices = new IndexBuffer(factory);

                List<Point3D> points = new List<Point3D>();
                List<int> indice = new List<int>();

                points.Add(positions[i, 0]);
                for (int k = 1; k < resultSet.Parameters[1].Count; ++k)
                {
                    points.Add(positions[i, k]);
                    indice.Add(k - 1);
                    indice.Add(k);
                }

                geometry.VertexBuffer.Positions = points;
                IndexBuffer indexBuffer = new IndexBuffer(factory);
                indexBuffer.Indices = indice;
                geometry.LineIndices = indexBuffer;

                LineModel lineModel = new LineModel(factory) { Color = Colors.Blue, Thickness = 1.5, Geometry = geometry};

                group.Add(lineModel);
            }

            // Draw line y axias
            for (int i = 0; i < resultSet.Parameters[1].Count; ++i)
            {
                // Draws one polyline per Y sample, running across all of its X samples, with the
                // same segment indexing.
                LineGeometry geometry = new LineGeometry(factory);
                geometry.VertexBuffer = new VertexBuffer(factory);
                geometry.LineIndices = new IndexBuffer(factory);

                List<Point3D> points = new List<Point3D>();
                List<int> indice = new List<int>();

                points.Add(positions[0, i]);
                for (int k = 1; k < resultSet.Parameters[0].Count; ++k)
                {
                    points.Add(positions[k, i]);
                    indice.Add(k - 1);
                    indice.Add(k);
                }

                geometry.VertexBuffer.Positions = points;
                IndexBuffer indexBuffer = new IndexBuffer(factory);
                indexBuffer.Indices = indice;
                geometry.LineIndices = indexBuffer;

                LineModel lineModel = new LineModel(factory) { Color = Colors.Blue, Thickness = 1.5, Geometry = geometry };

                group.Add(lineModel);
            }

            return group;
        }

        #region Private Helpers

        /// <summary>
        /// Gets the point3 d from result set.
        /// </summary>
        /// <param name="resultSet">The result set.</param>
        /// <param name="factorX">The factor x.</param>
        /// <param name="factorY">The factor y.</param>
        /// <param name="factorZ">The factor z.</param>
        /// <param name="minZ">The min z.</param>
        /// <returns>GALDALOR.Commons.Geometry.Point3D[].</returns>
        private static Point3D[,] GetPoint3DFromResultSet(FunctionResultSet resultSet, double factorX, double factorY, double factorZ, double minZ)
        {
            // The index array is sized to the parameter count, but only the first two slots are
            // set. With more parameters, the surface is the slice where every other parameter
            // stays at index 0.
            int[] index = new int[resultSet.Parameters.Count];

            int row = resultSet.Parameters[0].Count;
            int column = resultSet.Parameters[1].Count;	

            Point3D[,] points = new Point3D[row, column];

            // Calculate the spacing of x and y
            double minX = resultSet.Parameters[0].MinValue;
            // Samples are evenly spaced. For example, min 0, max 10 and Count 6 give a spacing of
            // 2, so x = 0, 2, …, 10.
            double spacingX = (resultSet.Parameters[0].MaxValue - minX) / (resultSet.Parameters[0].Count - 1);

            double minY = resultSet.Parameters[1].MinValue;
            double spacingY = (resultSet.Parameters[1].MaxValue - minY) / (resultSet.Parameters[1].Count - 1);

			// Management Calibration all the point in 3D Graph
            for (int i = 0; i < row; ++i)
            {
                double x = minX + spacingX * i;
                index[0] = i;

                for (int j = 0; j < column; ++j)
                {
                    double y = minY + spacingY * j;
                    index[1] = j;

                    ResultEntry entry = resultSet.GetResult(index);
                    Point3D point = default(Point3D);
                    // With factorX = 1/10 and minX = 0, the sample x = 4 maps to 0.4.
                    point.X = (x - minX) * factorX;
                    point.Y = (y - minY) * factorY;
                    // With minZ 0.5 and a range of 1, a result of 1.2 maps to height 0.7.
                    point.Z = (entry.Result - minZ) * factorZ;

                    points[i, j] = point;
                }
            }
            return points;
        }
        #endregion
    }
}
