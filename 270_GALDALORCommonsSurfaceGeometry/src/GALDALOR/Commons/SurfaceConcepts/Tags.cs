using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;

// The tags are how we store our concept data on our 3d models

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Tag for Panels
    /// </summary>
    public class PanelTag : GraphicTag<Face, IGraphicModelProvider>
    {
        /// <summary>
        /// Returns null when the parent is not an IPanel.
        /// </summary>
        public IPanel GetPanel()
        {
            return Parent as IPanel;
        }

        /// <summary>
        /// The parent is passed as an IPanel but held under the IGraphicModelProvider type, so
        /// GetPanel casts back.
        /// </summary>
        public PanelTag(Face owner, IPanel parent) : base(owner, parent) { }
    }

    /// <summary>
    /// Tag for Surfaces
    /// </summary>
    public class SurfaceTag : GraphicTag<Face, ISurfaceConcept>
    {
        public SurfaceTag(Face owner, ISurfaceConcept parent = null) : base(owner, parent) { }
    }

    /// <summary>
    /// Tag for Limit Surfaces
    /// </summary>
    public class LimitSurfaceTag : GraphicTag<Face, ISurfaceLimitConcept>
    {
        public LimitSurfaceTag(Face owner, ISurfaceLimitConcept parent) : base(owner, parent) { }
    }

    /// <summary>
    /// Marks a face tied to an error; the parent is the reporting model provider.
    /// </summary>
    public class ErrorFaceTag : GraphicTag<Face, IGraphicModelProvider>
    {
        public ErrorFaceTag(Face owner, IGraphicModelProvider parent) : base(owner, parent) { }
    }

    /// <summary>
    /// Same as ErrorFaceTag, but the tag is set on a curve instead of a face.
    /// </summary>
    public class ErrorEdgeTag : GraphicTag<Curve, IGraphicModelProvider>
    {
        public ErrorEdgeTag(Curve owner, IGraphicModelProvider parent) : base(owner, parent) { }
    }
}
