/*
 * Groups a geometry part's child models (points, curves, surfaces, compartments and import
 * results) under one composite so each group can be reached directly. Each Add method passes the
 * model to the base Add and then records it in the matching property. The composite also carries a
 * settable color-code handler, which is how it serves as an IColorCodeHandlerProvider.
 */
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Model
{
    public class GGeometryPart : CompositeModel, IColorCodeHandlerProvider
    {
        public GGeometryPart(IGraphicsFactory factory) : base(factory)
        {
        }

        public CompositeModel PointsModel { get; private set; }

        public CompositeModel CurvesModel { get; private set; }

        public CompositeModel SurfacesModel { get; private set; }
        public CompositeModel CompartmentsModel { get; private set; }

        public CompositeModel ImportResultsModel { get; private set; }
        /// <summary>
        /// The child is added before the property is set. A second call adds another child, and the
        /// property then refers only to the newest one.
        /// </summary>
        public void AddPoints(CompositeModel model)
        {
            Add(model);
            PointsModel = model;
        }

        public void AddCurves(CompositeModel model)
        {
            Add(model);
            CurvesModel = model;
        }

        public void AddSurfaces(CompositeModel model)
        {
            Add(model);
            SurfacesModel = model;
        }

        public void AddCompartments(CompositeModel model)
        {
            Add(model);
            CompartmentsModel = model;
        }

        public void AddImportResultsSurfaces(CompositeModel model)
        {
            Add(model);
            ImportResultsModel = model;
        }

        public IColorCodeHandler ColorCodeHandler { get; set; }
    }
}
