/*
 * Geometry part that adds a composite model as a child and keeps it in ScantlingsModel for direct
 * access.
 */
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
  public class GScantlingsPart : GGeometryPart
  {
    public GScantlingsPart(IGraphicsFactory factory) : base(factory)
    {

    }

    public void AddScantlings(CompositeModel model)
    {
      Add(model);
      ScantlingsModel = model;
    }

    public CompositeModel ScantlingsModel { get; private set; }
  }
}
