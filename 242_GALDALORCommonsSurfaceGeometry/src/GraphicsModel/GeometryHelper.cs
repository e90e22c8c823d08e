using System;
using System.Collections.Generic;
using System.Reflection;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using log4net;
using DataFlow = GALDALOR.Commons.DataFlow.IDataFlowTarget;
using View = GALDALOR.Commons.Plugin.Interfaces.IViewCase;
using GALDALOR.Commons.Graphics;
using ViewCases = GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using Color = GALDALOR.Commons.Graphics.Color;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    /// <summary>
    /// Static switches here are shared by every surface generated afterwards; changing them affects
    /// only later Generate calls.
    /// </summary>
    public class GeometryHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static bool _doColorPlot;
        private static bool _doPlotTransparent;
        public static Color _defaultColor = Colors.SteelBlue;

        public static bool DoColorPlot
        {
            get { return _doColorPlot; }
            set { _doColorPlot = value; }
        }

        public static bool DoPlotTransparent
        {
            get { return _doPlotTransparent; }
            set { _doPlotTransparent = value; }
        }

        public static Color DefaultColor
        {
            get{ return _defaultColor; }
            set { _defaultColor = value; }
        }

        /// <summary>
        /// Only curves flagged IncludeInGraphics are drawn. A failure stops the loop but still
        /// returns the models built so far.
        /// </summary>
        public static Model CreateCurveGraphics(DataFlow target, IGraphicsFactory factory, GeometryPart part, ICollection<View> viewCases)
        {
            CompositeModel curveModels = new CompositeModel(factory, false);

            try
            {
                ViewCases.ViewCase viewCase = ViewCases.ViewCase.GetViewCase(viewCases, "Geometry") as ViewCases.ViewCase;
                foreach (Curve curve in part.Curves)
                {
                    if (!curve.IncludeInGraphics) continue;
                    // The model is added before Generate, so it stays in the composite even if its
                    // generation fails.
                    GCurve model = new GCurve(target, factory, curve);
                    curveModels.Add(model);
                    model.Generate(viewCase);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + " createcurvegraphics error");
            }
            return curveModels;
        }

        /// <summary>
        /// Same pattern as curves: excluded surfaces are skipped and a failure returns a partial
        /// composite.
        /// </summary>
        public static Model CreateSurfaceGraphics(DataFlow target, IGraphicsFactory factory, GeometryPart part, ICollection<View> viewCases)
        {
            CompositeModel surfaceModels = new CompositeModel(factory, false);

            try
            {
                ViewCases.ViewCase viewCase = ViewCases.ViewCase.GetViewCase(viewCases, "Geometry") as ViewCases.ViewCase;
                foreach (Surface surface in part.Surfaces)
                {
                    if (!surface.IncludeInGraphics) continue;
                    GSurface model = new GSurface(target, factory, surface);
                    surfaceModels.Add(model);
                    model.Generate(viewCase);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + " createsurfacegraphics error");
                Log.Error(ex);
            }
            return surfaceModels;
        }
        
        public static int GetPointList3D(Edge edge, VertexBuffer vertexBuffer)
        {
            MeshLine edgeLine = edge.GetMeshLineGeometry();
            vertexBuffer.Positions = edgeLine.GetListPoint3D();
            // The point list is fetched again for the count; the count matches the positions only
            // if both calls return the same number of points.
            return edgeLine.GetListPoint3D().Count;
        }

        public static int GetPointList3D(CurveSegment segment, VertexBuffer vertexBuffer)
        {
            List<Vector3D> tangents = new List<Vector3D>();
            List<Point3D> points = new List<Point3D>();
            double length = segment.Spline3D.Length;
            // Samples from 0 to the full spline length in steps of length/50, e.g. length 100
            // gives step 2.
            segment.GetPointList3D(points, tangents, true, 0, length, length / 50);
            vertexBuffer.Positions = points;
            return points.Count;
        }
    }
}
