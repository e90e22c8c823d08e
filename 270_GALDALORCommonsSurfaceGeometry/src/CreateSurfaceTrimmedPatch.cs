/*
 * Groups a two-dimensional grid of points to interpolate, a boundary wire list that starts empty
 * and can only be filled, and a settable trimmed surface patch.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;

namespace GALDALOR.Commons.SurfaceGeometry {
    public class CreateSurfaceTrimmedPatch {
        #region Properties

        public Point3D[,] PointsToInterpolate { get; set; }
        public List<RefWire> Boundaries { get; } = new List<RefWire>();
        public SurfaceTrimmedPatch SurfacePatch { get; set; }

        #endregion //Properties
    }
}
