using System;
using System.Reflection;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.DataFlow;
using log4net;
using System.Collections.Generic;
using Color = GALDALOR.Commons.Graphics.Color;
using Material = GALDALOR.Commons.Graphics.Material;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    /// <summary>
    /// Line model of one curve: one LineModel per edge when the curve has edges, otherwise one per
    /// segment.
    /// </summary>
    public class GCurve : Primitive3D
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public delegate void GenerateDelegate();

        #region local class variables

        public Curve _curve;

        #endregion

        public GCurve(IDataFlowTarget target, IGraphicsFactory factory, Curve curve)
            : base(target, "GCurve_" + curve.Name, factory)
        {
            _curve = curve;
            AddReference(curve);
        }

        /// <summary>
        /// Rebuilds all children from the current curve; any exception is logged and leaves
        /// whatever children were added before it.
        /// </summary>
        public override void Generate(IViewCase viewCase)
        {
            Clear();
            Tag = _curve;
            try
            {
                Color color = new Color();

                List<LineGeometry> lineGeometries = new List<LineGeometry>();

                if (_curve.Edges.Count > 0)
                {
                    color = Colors.DarkCyan;

                    // Geometries are created and added in order before the parallel pass, so each
                    // iteration writes only to its own slot and the list is never resized
                    // concurrently.
                    for (int i = 0; i < _curve.Edges.Count; ++i)
                    {
                        LineGeometry lineGeometry = new LineGeometry(_factory)
                        {
                            VertexBuffer = new VertexBuffer(_factory),
                            LineIndices = new IndexBuffer(_factory)
                        };
                        lineGeometries.Add(lineGeometry);
                    }
                    // Each index i touches only lineGeometries[i] and its own buffers, so
                    // iterations share no mutable state.
                    Parallel.For(0, _curve.Edges.Count, delegate(int i)
                        {
                            LineGeometry lineGeometry = lineGeometries[i];
                            int nVertices = GeometryHelper.GetPointList3D(_curve.Edges[i], lineGeometry.VertexBuffer);
                            List<int> indices = new List<int>();
                            // Consecutive vertex pairs form a strip: 4 vertices give indices 0,1,
                            // 1,2, 2,3. Fewer than 2 vertices give an empty index list.
                            for (int j = 1; j < nVertices; j++)
                            {
                                indices.Add(j - 1);
                                indices.Add(j);
                            }
                            IndexBuffer indexBuffer = new IndexBuffer(_factory)
                            {
                                Indices = indices
                            };
                            lineGeometry.LineIndices = indexBuffer;
                        }
                    );
                }
                else
                {
                    color = Colors.Blue;

                    // Segments are drawn only when the curve has no edges; edges take priority and
                    // are coloured differently.
                    for (int i = 0; i < _curve.Segments.Count; ++i)
                    {
                        LineGeometry lineGeometry = new LineGeometry(_factory)
                        {
                            VertexBuffer = new VertexBuffer(_factory),
                            LineIndices = new IndexBuffer(_factory)
                        };
                        lineGeometries.Add(lineGeometry);
                    }
                    Parallel.For(0, _curve.Segments.Count, delegate(int i)
                    {
                        LineGeometry lineGeometry = lineGeometries[i];
                        int nVertices = GeometryHelper.GetPointList3D(_curve.Segments[i], lineGeometry.VertexBuffer);
                        List<int> indices = new List<int>();
                        for (int j = 1; j < nVertices; j++)
                        {
                            indices.Add(j - 1);
                            indices.Add(j);
                        }
                        IndexBuffer indexBuffer = new IndexBuffer(_factory)
                        {
                            Indices = indices
                        };
                        lineGeometry.LineIndices = indexBuffer;
                    }
                    );
                }

                // Models are added sequentially after Parallel.For returns, so children keep edge
                // or segment order.
                foreach (LineGeometry lineGeometry in lineGeometries)
                {
                    LineModel lineModel = new LineModel(_factory);
                    lineModel.BeginInit();
                    lineModel.Color = color;
                    lineModel.Geometry = lineGeometry;
                    lineModel.Tag = _curve;
                    lineModel.EndInit();

                    Add(lineModel);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Log.Error(ex);
            }
        }
    }
}
