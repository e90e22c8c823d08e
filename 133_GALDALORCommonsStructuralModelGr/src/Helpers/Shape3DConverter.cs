/*
 * Turns a bounding box and 2D WPF shapes (polylines, lines, rectangles, polygons and paths) into
 * 3D rectangle, line and mesh models, and appends them to the caller's CompositeModel. Each shape
 * method maps its pixel points through the caller's pixToModel function. Most then pass the
 * resulting vertex list to LineModelFromPointList, which builds one LineModel with the given color
 * and thickness; polygons become filled meshes instead. The bounding-box method picks one
 * axis-aligned plane from the box's thin extent and adds a single rectangle there. No state is
 * kept between calls; each call only adds children to parentModel.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Color = OBBEBEX.One.Graphics.Color;
using Point = System.Windows.Point;

namespace GALDALOR.Commons.StructuralModel.Graphics.Helpers
{
    public static class Shape3DConverter
    {
        /// <summary>
        /// Checks the X, Y and Z extents against 0.5 in that order, and the first extent below it
        /// picks the plane. If no extent is below 0.5, nothing is added. Example: X 10..10.2, Y
        /// -3..3, Z 0..4 gives an X range of 0.2, so a section rectangle is added with Length 6,
        /// Width 4 and center (10.1, 0, 2). A null or whitespace name falls back to a default name
        /// for that plane.
        /// </summary>
        public static void AddBoundingboxRectangle(CompositeModel parentModel,
                                                   IGraphicsFactory factory,
                                                   IBoundingBox boundingBox,
                                                   string name,
                                                   bool isSelectable = false)
        {
            // One fixed color is used for every bounding-box rectangle, set as both front and back
            // material.
            Color materialColor = new Color(100, 255, 255, 255);
            ColorMaterial material = new ColorMaterial(factory, materialColor);
            // Math.Abs keeps the ranges positive even when MaxPoint lies below MinPoint, as in the
            // mirrored case tested further down.
            double lengthDirectionRange = Math.Abs(boundingBox.MaxPoint.X - boundingBox.MinPoint.X);
            double widthDirectionRange = Math.Abs(boundingBox.MaxPoint.Y - boundingBox.MinPoint.Y);
            double heightDirectionRange = Math.Abs(boundingBox.MaxPoint.Z - boundingBox.MinPoint.Z);
            // section rectangle
            if (lengthDirectionRange < 0.5)
            {
                // Section plane across X: LengthDirection is Y, so Length takes the Y range and
                // Width the Z range.
                parentModel.Add(new RectangleModel(factory)
                {
                    Name = string.IsNullOrWhiteSpace(name) ? "ImageSection" : name,
                    UpDirection = new Vector3D(1.0, 0.0, 0.0),
                    LengthDirection = new Vector3D(0.0, 1.0, 0.0),
                
                    Center = new Point3D((boundingBox.MaxPoint.X + boundingBox.MinPoint.X) / 2.0, (boundingBox.MaxPoint.Y + boundingBox.MinPoint.Y) / 2.0, (boundingBox.MaxPoint.Z + boundingBox.MinPoint.Z) / 2.0),
                    Length = widthDirectionRange,
                    Width = heightDirectionRange,
                    Material = material,
                    BackMaterial = material,
                    IsSelectable = isSelectable
                });
            }
            // buttock rectangle
            else if (widthDirectionRange < 0.5)
            {
                // The sign of the X length direction is -1 by default and +1 when max X lies below
                // min X. Length still uses the absolute range, so only the direction flips.
                double orientation = -1.0;
                if (boundingBox.MaxPoint.X < boundingBox.MinPoint.X)  // If the file was mirrored
                    orientation = 1.0;
                parentModel.Add(new RectangleModel(factory)
                {
                    Name = string.IsNullOrWhiteSpace(name) ? "ImageButtock" : name,
                    UpDirection = new Vector3D(0.0, 1.0, 0.0),
                    LengthDirection = new Vector3D(orientation, 0.0, 0.0),
                
                    Center = new Point3D((boundingBox.MaxPoint.X + boundingBox.MinPoint.X) / 2.0, (boundingBox.MaxPoint.Y + boundingBox.MinPoint.Y) / 2.0, (boundingBox.MaxPoint.Z + boundingBox.MinPoint.Z) / 2.0),
                    Length = lengthDirectionRange,
                    Width = heightDirectionRange,
                    Material = material,
                    BackMaterial = material,
                    IsSelectable = isSelectable
                }); 
            }
            // waterplane rectangle
            else if (heightDirectionRange < 0.5)
            {
                // Waterplane across Z: up is -Z and LengthDirection is -X, so Length takes the X
                // range and Width the Y range.
                parentModel.Add(new RectangleModel(factory)
                {
                    Name = string.IsNullOrWhiteSpace(name) ? "ImageWaterplane" : name,
                    UpDirection = new Vector3D(0.0, 0.0, -1.0),
                    LengthDirection = new Vector3D(-1.0, 0.0, 0.0),
                
                    Center = new Point3D((boundingBox.MaxPoint.X + boundingBox.MinPoint.X) / 2.0, (boundingBox.MaxPoint.Y + boundingBox.MinPoint.Y) / 2.0, (boundingBox.MaxPoint.Z + boundingBox.MinPoint.Z) / 2.0),
                    Length = lengthDirectionRange,
                    Width = widthDirectionRange,
                    Material = material,
                    BackMaterial = material,
                    IsSelectable = isSelectable
                });
            }
        }
        /// <summary>
        /// Maps every point in order and emits one continuous LineModel for the whole polyline,
        /// rather than one model per segment.
        /// </summary>
        public static void AddPolyline(CompositeModel parentModel,
                                       IGraphicsFactory factory,
                                       Func<Point, Point3D> pixToModel,
                                       Polyline polyLine,
                                       Color lineColor,
                                       double lineThickness,
                                       bool isSelectable = false)
        {
            List<Point3D> vertexList = new List<Point3D>();
            foreach (Point point in polyLine.Points)
            {
                Point3D point3D = pixToModel(point);
                vertexList.Add(point3D);
            }
            parentModel.Add(LineModelFromPointList(factory, vertexList, lineColor, lineThickness, isSelectable));
        }
        public static void AddLine(CompositeModel parentModel,
                                   IGraphicsFactory factory,
                                   Func<Point, Point3D> pixToModel,
                                   Line line,
                                   Color lineColor,
                                   double lineThickness,
                                   bool isSelectable = false)
        {
            // Only the two endpoints are mapped, giving a single two-vertex line.
            List<Point3D> vertexList = new List<Point3D>() { pixToModel(new Point(line.X1, line.Y1)), pixToModel(new Point(line.X2, line.Y2)) };
            parentModel.Add(LineModelFromPointList(factory, vertexList, lineColor, lineThickness, isSelectable));
        }
        public static void AddRectangle(CompositeModel parentModel,
                                        IGraphicsFactory factory,
                                        Func<Point, Point3D> pixToModel,
                                        System.Windows.Shapes.Rectangle rectangle,
                                        Color lineColor,
                                        double lineThickness,
                                        bool isSelectable = false)
        {
            // Uses only Width and Height measured from pixel (0,0), not the rectangle's position.
            // The outline runs (0,0), (0,H), (W,H), (W,0) and back to (0,0), so the repeated fifth
            // point closes it.
            List<Point3D> vertexList = new List<Point3D>() { pixToModel(new Point(0, 0)), pixToModel(new Point(0, rectangle.Height)), pixToModel(new Point(rectangle.Width, rectangle.Height)), pixToModel(new Point(rectangle.Width, 0)), pixToModel(new Point(0, 0)) };
            parentModel.Add(LineModelFromPointList(factory, vertexList, lineColor, lineThickness, isSelectable));
        }
        /// <summary>
        /// Shared by the polyline, line, rectangle and path methods. The whole vertex array is
        /// added as one polyline, and the geometry is built before the LineModel is created.
        /// </summary>
        static LineModel LineModelFromPointList(IGraphicsFactory factory, List<Point3D> vertexList, Color lineColor, double lineThickness, bool isSelectable = false)
        {
            LineGeometryBuilder lineGeometryBuilder = new LineGeometryBuilder();
            lineGeometryBuilder.AddPolyline(vertexList.ToArray());
            return GeometryHelper.CreateLineModel(factory, lineGeometryBuilder.ToLineGeometry(factory), isSelectable, null, "", lineColor, lineThickness);
        }
        public static void AddPolygon(CompositeModel parentModel,
                                      IGraphicsFactory factory,
                                      Func<Point, Point3D> pixToModel,
                                      Polygon polygon,
                                      Color color,
                                      bool isSelectable = false)
        {
            // A polygon without a Fill adds nothing. When a Fill is present, only its presence
            // matters, because the mesh is colored with the color argument.
            if (polygon.Fill is null)
                return;
            // Vertices keep the polygon's point order, and that order is passed to the mesh
            // builder.
            List<Point3D> vertexList = new List<Point3D>();
            foreach (Point point in polygon.Points)
            {
                Point3D point3D = pixToModel(point);
                vertexList.Add(point3D);
            }
            MeshGeometryBuilder meshBuilder = new MeshGeometryBuilder(false, false);
            meshBuilder.AddPolygon(vertexList.ToArray());
            // Front and back get separate ColorMaterial instances of the same color, so the fill
            // shows from either side.
            parentModel.Add(new MeshGeometryModel(factory)
            {
                Material = new ColorMaterial(factory, color),
                BackMaterial = new ColorMaterial(factory, color),
                Geometry = meshBuilder.ToMeshGeometry(factory),
                IsSelectable = isSelectable
            });
        }
        public static void AddPath(CompositeModel parentModel,
                                   IGraphicsFactory factory,
                                   Func<Point, Point3D> pixToModel,
                                   Path path,
                                   Color lineColor,
                                   double lineThickness,
                                   bool isSelectable = false)
        {
            // Flattening turns curves into line and polyline segments, so only those two segment
            // kinds are converted below. startPoint tracks the current pen position within each
            // figure.
            foreach (var figure in path.Data.GetFlattenedPathGeometry().Figures)
            {
                Point startPoint = figure.StartPoint;
                foreach (PathSegment seg in figure.Segments)
                {
                    // Each LineSegment becomes its own two-vertex LineModel, and the pen then
                    // moves to its end point.
                    if (seg is LineSegment)
                    {
                        Point endPoint = ((LineSegment)seg).Point;
                        List<Point3D> vertexList = new List<Point3D>() { pixToModel(startPoint), pixToModel(endPoint) };
                        parentModel.Add(LineModelFromPointList(factory, vertexList, lineColor, lineThickness, isSelectable));
                        startPoint = endPoint;
                    }
                    else if (seg is PolyLineSegment)
                    {
                        // A PolyLineSegment becomes one LineModel that starts at the pen and then
                        // runs through all its points, leaving the pen on the last point. Example:
                        // pen (0,0) with points (1,0),(1,1) gives vertices (0,0),(1,0),(1,1), and
                        // the pen ends at (1,1).
                        List<Point3D> vertexList = new List<Point3D>() { pixToModel(startPoint) };
                        foreach (var point in ((PolyLineSegment)seg).Points)
                        {
                            vertexList.Add(pixToModel(point));
                            startPoint = point;
                        }

                        parentModel.Add(LineModelFromPointList(factory, vertexList, lineColor, lineThickness, isSelectable));
                    }
                    else
                    {
                        // Any other segment type is logged and skipped without moving the pen, so
                        // the next segment starts from the earlier pen position.
                        LogService.Error($"Segement ({seg.GetType()?.ToString()}) in path shape not implemented in 3d view.", true, false);
                    }
                }
                // A closed figure also gets its closing edge back to the start point.
                if (figure.IsClosed && startPoint != figure.StartPoint)
                {
                    // The inequality check above skips the closing edge when the pen already sits
                    // on the figure's start point, which would otherwise add a zero-length line.
                    parentModel.Add(LineModelFromPointList(factory, new List<Point3D>() { pixToModel(startPoint), pixToModel(figure.StartPoint) }, lineColor, lineThickness, isSelectable));
                }
            }
        }
    }
}
