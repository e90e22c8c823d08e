/*
 * Declares a facade over a 3D graphic model, exposing the current Model and its ViewContext.
 * Get3DGraphics builds a Model from a data-flow target, a graphics factory and view cases. Other
 * members destroy the model, add view cases, and report a bounding box, geometry parts and
 * structural parts. CreateContextMenu receives its menu as a plain object.
 */
using System.Collections.Generic;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IModel3DFacade
    {
        OBBEBEX.One.Graphics.Model GraphicModel { get; }

        void DestroyGraphicModel();

        void AddViewCases(ICollection<IViewCase> viewCases);

        OBBEBEX.One.Graphics.Model Get3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases);

        IBoundingBox GetBoundingBox();

        ICollection<IGeometryPart> GetGeometryParts();

        ICollection<IStructuralPart> GetStructuralParts();

        ViewContext ViewContext { get; }

        void CreateContextMenu(object contextMenu);
    }
}
