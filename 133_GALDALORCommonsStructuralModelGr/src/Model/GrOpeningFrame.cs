/*
 * Draws the outline of a cut-out as blue line models, one per segment of the cut-out's curve.
 * After the base generation, it creates an empty line geometry for each segment and then fills
 * them in parallel with 3D points and consecutive-pair line indices. Only after that are the line
 * models added to this primitive, one at a time. Any exception is logged and not rethrown.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
    public class GrOpeningFrame : GrOpeningBase
    {
        public GrOpeningFrame(IDataFlowTarget target, IGraphicsFactory factory, CutOut cutOut) 
            : base(target, factory, cutOut, nameof(GrOpeningFrame) + '_'){}

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            base.Generate(viewCases);
            try
            {
                var lineGeometries = new List<LineGeometry>();
                var frameCurve = _cutOut.GetCurve();

                // Create geometry objects
                for (var i = 0; i < frameCurve.Segments.Count; i++)
                {
                    // Every geometry is created before the parallel loop, so the loop only indexes
                    // the list and never adds to it concurrently.
                    var lineGeom = new LineGeometry(_factory) {Vertices = new VertexCollection(_factory), LineIndices = new IndexCollection(_factory)};
                    lineGeometries.Add(lineGeom);
                }

                // Fill geometry objects in parallel
                SurfaceGeometryParallelOptions po = new SurfaceGeometryParallelOptions();
                // Each iteration touches only its own list element, so the segments can be filled
                // independently.
                Parallel.For(0, frameCurve.Segments.Count, po, i =>
                {
                    var lineGeom = lineGeometries[i];

                    var points = GeometryHelper.GetPointList3D(frameCurve.Segments[i], lineGeom.Vertices);

                    var lineInd = new List<int>();
                    // This builds a line strip. For example, 3 points give the indices 0,1,1,2,
                    // which is two line pieces. Fewer than 2 points give no indices.
                    for (var j = 1; j < points; j++)
                    {
                        lineInd.Add(j - 1);
                        lineInd.Add(j);
                    }
                    lineGeom.LineIndices = new IndexCollection(_factory) { Indices = lineInd };
                });

                // Create models
                foreach (var lineGeom in lineGeometries)
                {
                    // Models are added sequentially after the parallel work. If the parallel loop
                    // throws, none are added.
                    Add(GeometryHelper.CreateLineModel(_factory, lineGeom, false, Tag, "Frame_of_" + _cutOut.Name, Colors.Blue, 2));
                }
            }
            // ReSharper disable once CatchAllClause
            catch (System.Exception e)
            {
                LogService.Error(e);
            }
        }

        protected override Color GetDefaultColor()
        {
            return Colors.Blue;
        }
    }
}
