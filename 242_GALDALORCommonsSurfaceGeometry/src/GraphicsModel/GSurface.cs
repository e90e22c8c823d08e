using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.Geometry;
using MarkerPoint = GALDALOR.Commons.Geometry.Point;
using Material = GALDALOR.Commons.Graphics.Material;
using Color = GALDALOR.Commons.Graphics.Color;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    /// <summary>
    /// Triangle meshes for every face of a surface, with optional colour plot material and mesh
    /// grid lines.
    /// </summary>
    public class GSurface : Primitive3D
    {
        public delegate void GenerateDelegate();

        #region local class variables

        public Surface _surface;

        #endregion

        public GSurface(IDataFlowTarget target, IGraphicsFactory factory, Surface surface)
            : base(target, "GSurface_" + surface.Name, factory)
        {
            _surface = surface;
            AddReference(_surface);
        }

        public override void Generate(IViewCase viewCase)
        {
            Clear();

            // Faces with no geometry are skipped; each remaining face becomes its own
            // GeometryModel.
            foreach (var faceCollection in _surface.Faces)
            {
                if (faceCollection.Geometry == null) continue;
                var patch = faceCollection.Geometry;
                MeshBase mesh = patch.Mesh;
                var geometryModel = new GeometryModel(_factory) { Name = faceCollection.Name };
                var meshGeometry = new MeshGeometry(_factory);

                List<Point3D> vertexList = new List<Point3D>();
                List<Vector3D> normals = new List<Vector3D>();
                List<int> indices = new List<int>();
                CreateMeshVertexAndIndices(mesh, vertexList, normals, indices);

                RangeColorMap rc = null;
                List<MarkerPoint> textureCoordinates = null;
                if (GeometryHelper.DoColorPlot)
                {
                    rc = new RangeColorMap(ColorScheme.Rainbow, true);
                    rc.BelowMinimumColor = new Color(0.2, 0.5, 0.5, 0.8);
                    // The colour map spans 0 to 20; values below the minimum get
                    // BelowMinimumColor.
                    rc.Initialize(new List<double>() { 0, 5, 10, 15, 20 });
                    textureCoordinates = new List<MarkerPoint>();

                    // One texture coordinate is added per vertex, keeping the list aligned with
                    // vertexList.
                    foreach (var position in vertexList)
                    {
                        if (position.X > 96 && position.X < 100)
                        {
                            // Maps Z into the colour range: Z = 8 gives (8 + 2) / 20 = 0.5.
                            double tc = (position.Z + 2) / 20.0;
                            textureCoordinates.Add(new MarkerPoint(0, tc));
                        }
                        else if (position.X > 50 && position.X < 62)
                        {
                            double tc = (position.Z + 2) / 20.0;
                            textureCoordinates.Add(new MarkerPoint(0, tc));
                        }
                        else
                        {
                            // Vertices outside both X bands get a coordinate far below the range,
                            // so they show the below-minimum colour.
                            textureCoordinates.Add(new MarkerPoint(0, -20));
                        }
                    }
                }

                meshGeometry.VertexBuffer = new VertexBuffer(_factory)
                {
                    Positions = vertexList,
                    Normals = normals
                };
                // Texture coordinates are attached only in colour plot mode; otherwise
                // textureCoordinates is null.
                if (GeometryHelper.DoColorPlot)
                {
                    meshGeometry.VertexBuffer.TextureCoordinates = textureCoordinates;
                }

                var indexData = new IndexBuffer(_factory);
                indexData.Indices = indices;
                meshGeometry.TriangleIndices = indexData;
                geometryModel.Geometry = meshGeometry;

                if (!GeometryHelper.DoColorPlot)
                {
                    ColorMaterial material = null;
                    if (GeometryHelper.DoPlotTransparent)
                    {
                        material = new ColorMaterial(_factory)
                        {
                            Color = new GALDALOR.Commons.Graphics.Color(0.2, 0.6, 0.6, 0.6)
                        };
                    }
                    else
                    {
                        material = new ColorMaterial(_factory)
                        {
                            Color = GeometryHelper.DefaultColor
                        };
                    }
                    // The same material is used on both sides so faces stay visible whichever way
                    // their normals point.
                    geometryModel.Material = geometryModel.BackMaterial = material;
                }
                else
                {
                    geometryModel.Material = geometryModel.BackMaterial = rc.GetMaterial(_factory);
                }
                geometryModel.Tag = faceCollection;
                Add(geometryModel);
                // Grid lines are added to this surface directly, next to the face models.
                if (GALDALOR.Commons.Plugin.Model.DisplayOptions.ShowGraphicsMeshLines)
                    CreateMeshLines(_factory, this, mesh);
            }
            Tag = _surface;
        }
        
        /// <summary>
        /// Appends to the given lists; vertices and indices from both mesh kinds share one
        /// numbering.
        /// </summary>
        private void CreateMeshVertexAndIndices(MeshBase mesh, List<Point3D> vertexList, List<Vector3D> normals, List<int> indices)
        {
            var triangles = mesh as MeshTriangles;
            if (triangles != null)
            {
                // A triangle mesh has one normal, which every vertex receives.
                var normal = triangles.Normal;
                foreach (var pos in triangles.VertexList)
                {
                    vertexList.Add(pos);
                    normals.Add(normal);
                }

                foreach (var triangle in triangles.Triangles)
                {
                    indices.Add(triangle.V0);
                    indices.Add(triangle.V1);
                    indices.Add(triangle.V2);
                }
            }

            {
                var mesh2D = mesh as MeshUV;//将第一组网格当作矩形网格计算相应三角形索引
                {
                    if (mesh2D != null)
                    {
                        for (int i = 0; i < mesh2D.MeshLinesUDir.Count; i++)
                        {
                            MeshLine meshLine = mesh2D.MeshLinesUDir[i];
                            for (int j = 0; j < meshLine.Points.Count(); j++)
                            {
                                MeshPoint meshPoint = meshLine.Points[j];
                                vertexList.Add(new Point3D(meshPoint.Point.X, meshPoint.Point.Y, meshPoint.Point.Z));
                                // Vertex normal is DirU × DirV, normalized, so its side follows
                                // the parameter directions.
                                Vector3D normal = Vector3D.CrossProduct(meshPoint.DirU, meshPoint.DirV);
                                normal.Normalize();
                                normals.Add(normal);
                            }
                        }

                        // With no U lines there are no vertices and no triangles.
                        if (mesh2D.MeshLinesUDir.Count <= 0)
                        {
                            return;
                        }

                        // Assumes every U line has as many points as the first; vertex k of line i
                        // is at index n * i + k.
                        MeshLine temp = mesh2D.MeshLinesUDir[0];

                        for (int i = 1; i < mesh2D.MeshLinesUDir.Count; ++i)
                        {
                            for (int j = 1; j < temp.Points.Count(); ++j)
                            {
                                // Quad between lines i-1 and i and points j-1 and j, e.g. n = 5, i
                                // = 1, j = 1 gives a=0, b=1, c=5, d=6, split into triangles
                                // (a,b,c) and (c,b,d).
                                int a = temp.Points.Count() * (i - 1) + j - 1;
                                int b = temp.Points.Count() * (i - 1) + j;
                                int c = temp.Points.Count() * i + j - 1;
                                int d = temp.Points.Count() * i + j;
                                indices.Add(a);
                                indices.Add(b);
                                indices.Add(c);

                                indices.Add(c);
                                indices.Add(b);
                                indices.Add(d);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Only MeshUV meshes get grid lines: U lines in tan, V lines in indian red, each one a
        /// polyline.
        /// </summary>
        private void CreateMeshLines(IGraphicsFactory factory, CompositeModel model, MeshBase mesh)
        {
            var mesh2D = mesh as MeshUV;
            if (mesh2D != null)
            {
                for (int i = 0; i < mesh2D.MeshLinesUDir.Count; i++)
                {
                    MeshLine meshLine = mesh2D.MeshLinesUDir[i];
                    List<Point3D> vertices = new List<Point3D>();
                    for (int j = 0; j < meshLine.Points.Count(); j++)
                    {
                        MeshPoint meshPoint = meshLine.Points[j];
                        vertices.Add(meshPoint.Point);
                    }

                    LineGeometry lineGeometry = new LineGeometry(factory)
                    {
                        VertexBuffer = new VertexBuffer(factory),
                        LineIndices = new IndexBuffer(factory)
                    };

                    lineGeometry.VertexBuffer.Positions = vertices;
                    int nVertices = meshLine.Points.Count;
                    List<int> indices = new List<int>();
                    // Each line is a strip of consecutive point pairs; a line with one point gets
                    // no segments.
                    for (int j = 1; j < nVertices; j++)
                    {
                        indices.Add(j - 1);
                        indices.Add(j);
                    }
                    IndexBuffer indexBuffer = new IndexBuffer(factory)
                    {
                        Indices = indices
                    };
                    lineGeometry.LineIndices = indexBuffer;

                    LineModel lineModel = new LineModel(factory)
                    {
                        Color = Colors.Tan,
                        Thickness = 1.5,
                        Geometry = lineGeometry,
                        Tag = meshLine
                    };
                    model.Add(lineModel);
                }
                for (int i = 0; i < mesh2D.MeshLinesVDir.Count; i++)
                {
                    MeshLine meshLine = mesh2D.MeshLinesVDir[i];
                    List<Point3D> vertices = new List<Point3D>();
                    for (int j = 0; j < meshLine.Points.Count(); j++)
                    {
                        MeshPoint meshPoint = meshLine.Points[j];
                        vertices.Add(meshPoint.Point);
                    }

                    LineGeometry lineGeometry = new LineGeometry(factory)
                    {
                        VertexBuffer = new VertexBuffer(factory),
                        LineIndices = new IndexBuffer(factory)
                    };

                    lineGeometry.VertexBuffer.Positions = vertices;
                    int nVertices = meshLine.Points.Count;
                    List<int> indices = new List<int>();
                    for (int j = 1; j < nVertices; j++)
                    {
                        indices.Add(j - 1);
                        indices.Add(j);
                    }
                    IndexBuffer indexBuffer = new IndexBuffer(factory)
                    {
                        Indices = indices
                    };
                    lineGeometry.LineIndices = indexBuffer;

                    LineModel lineModel = new LineModel(factory)
                    {
                        Color = Colors.IndianRed,
                        Thickness = 1.5,
                        Geometry = lineGeometry,
                        Tag = meshLine
                    };
                    model.Add(lineModel);
                }
            }
        }
    }
}
