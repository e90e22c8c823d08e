/*
 * Holds one face of a surface concept together with its 2D projection, the 2D model used to draw
 * it, and display texts. The two subclasses add nothing, but they let callers tell a geometry
 * result from a scantling result by its type.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel
{
    /// <summary>
    /// For surface plugins. Response type used in SurfaceConceptBase.GetIntersection2DOverlay(...)
    /// </summary>
    public class TrvSurface2DIntersect : ITrvSurface2DIntersect
    {
        /// <summary>
        /// Label and ToolTip keep these fixed default texts unless a caller assigns new ones.
        /// </summary>
        public string Label { get; set; } = "Label";
        public string ToolTip { get; set; } = "Tooltip";

        public Face Face;

        public SurfaceConceptBase ParentSurface;

        private Projection2D projection;

        public TrvSurface2DIntersect(Face face, Projection2D projection, SurfaceConceptBase parentSurface)
        {
            Face = face;
            // The projection is stored in the public Projection2D property from the interface.
            Projection2D = projection;
            ParentSurface = parentSurface;
        }

        #region ITrvSurface2DIntersect

        public Projection2D Projection2D { get; set; }

        /// <summary>
        /// The constructor does not set this, so callers assign it after construction.
        /// </summary>
        public IModel2D Model2DGrafic { get; set; }
        #endregion
    }

    /// <summary>
    /// Adds no members; the type alone marks the result as coming from surface geometry.
    /// </summary>
    public class TrvSurfaceGeometry2DIntersect : TrvSurface2DIntersect
    {
        public TrvSurfaceGeometry2DIntersect(Face face, Projection2D projection, SurfaceConceptBase parentSurface) : base(face, projection, parentSurface)
        {
        }
    }

    /// <summary>
    /// Adds no members; the type alone marks the result as a scantlings intersection.
    /// </summary>
    public class TrvSurfaceScantling2DIntersect : TrvSurface2DIntersect
    {
        public TrvSurfaceScantling2DIntersect(Face face, Projection2D projection, SurfaceConceptBase parentSurface) : base(face, projection, parentSurface)
        {
        }
    }
}
