/*
 * Pairs one AnalysisResult with an ordered list of points, each carrying a direction and a normal
 * vector, appended one at a time through AddPlotPoint.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class ProfilePlotEntry
    {
        public AnalysisResult Result { get; set; }
        private List<PointVectorEntry> _plotPoints = new List<PointVectorEntry>();

        public List<PointVectorEntry> PlotPoints
        {
            get { return _plotPoints; }
        }

        public class PointVectorEntry
        {
            public Point3D   Point { get; set; }
            public Vector3D  Direction { get; set; }
            public Vector3D  Normal { get; set; }
        }

        public void AddPlotPoint(Point3D p, Vector3D v, Vector3D n)
        {
            var newPlotPoint = new PointVectorEntry {
                Point = p,
                Direction = v,
                Normal = n
            };
            // Points are kept in the order added; nothing checks or normalizes the vectors.
            _plotPoints.Add(newPlotPoint);
        }
    }
}
