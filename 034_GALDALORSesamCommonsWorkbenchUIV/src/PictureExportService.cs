/*
 * Renders a ViewSetting to a PNG stream. GetCurrentModel turns each visible IRenderable concept
 * into graphics models, split into an opaque group and a transparent group, and ExportPng puts
 * that model into a VisualizationView created for the call, sizes it, builds a camera from the
 * setting's position, look and up directions and projection, and writes the bitmap.
 */
using System.IO;
using System.Linq;
using System.Windows;
using GALDALOR.Sesam.Commons.ConceptCore;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Desktop.C3DC;
using OBBEBEX.One.Graphics.Shared.C3DC;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.C3DC
{
    public class PictureExportService : IPictureExportService
    {
        public void ExportPng(Stream stream, ViewSetting viewSettings, int width, int height, int resolution)
        {
            var graphicsFactory = new IxrivexGraphicsFactory();
            // The view exists only for this export and is disposed once the bitmap has been
            // written.
            using (var visualizationView = new VisualizationView())
            {
                // The cast throws if the composite model's implementor is not the Ixrivex
                // ModelImplementor.
                var implementor = (ModelImplementor)GetCurrentModel(viewSettings).Implementor;
                visualizationView.Model = implementor.Model;

                visualizationView.Height = height;
                visualizationView.Width = width;
                visualizationView.Arrange(new Rect(0, 0, visualizationView.DesiredSize.Width,
                    visualizationView.DesiredSize.Height));

                // Camera position and look direction are quantities; each component is turned into
                // a plain number of metres, so a position X of 2500 mm becomes 2.5. The up
                // direction is used as given, without conversion.
                var length = Length.Metre;

                var position = new Point3D(viewSettings.CameraPosition.X.ConvertTo(length),
                    viewSettings.CameraPosition.Y.ConvertTo(length),
                    viewSettings.CameraPosition.Z.ConvertTo(length));
                var direction = new Vector3D(viewSettings.LookDirection.X.ConvertTo(length),
                    viewSettings.LookDirection.Y.ConvertTo(length),
                    viewSettings.LookDirection.Z.ConvertTo(length));
                var upDirection = viewSettings.UpDirection;

                var camera = new Camera(graphicsFactory);
                camera.SetView(position, direction, upDirection);
                // The flag picks the projection: when set, OrthographicWidth gives the visible
                // width; otherwise FieldOfView sets a perspective camera. Near and far plane
                // distances are used in both cases.
                if (viewSettings.IsOrthographicWidthEnabled)
                {
                    camera.SetOrthographicProjection(viewSettings.OrthographicWidth.Value,
                        viewSettings.NearPlaneDistance.Value, viewSettings.FarPlaneDistance.Value);
                }
                else
                {
                    camera.SetPerspectiveProjection(viewSettings.FieldOfView.Value,
                        viewSettings.NearPlaneDistance.Value,
                        viewSettings.FarPlaneDistance.Value);
                }

                visualizationView.Camera = camera;

                visualizationView.OnApplyTemplate();

                visualizationView.ExportBitmap(stream);
            }
        }

        private CompositeModel GetCurrentModel(ViewSetting viewSettings)
        {
            var graphicsFactory = new IxrivexGraphicsFactory();
            var currentModel = new CompositeModel(graphicsFactory);

            // Opaque and transparent models must be sorted so that opaque models get rendered first
            var opaqueModels = new CompositeModel(graphicsFactory);
            var transparentModels = new CompositeModel(graphicsFactory);

            // The opaque group is added before the transparent one; this insertion order is what
            // puts opaque models first.
            currentModel.Add(opaqueModels);
            currentModel.Add(transparentModels);

            // Entries without a value are skipped; concepts that are not IRenderable are passed
            // over below.
            var visibleConcepts = viewSettings.VisibleConcepts
                .Where(c => c.HasValue)
                .Select(c => c.Value);
            foreach (var concept in visibleConcepts)
            {
                var renderable = concept as IRenderable;

                if (renderable != null)
                {
                    // Each concept gets its own options and context, so models from one concept
                    // never end up in another's lists.
                    var renderOptions = new RenderOptions(viewSettings);
                    var renderContext = new RenderContext();
                    renderable.Render(graphicsFactory, renderContext, renderOptions);
                    // Models the concept did not tag itself are tagged with the concept, keeping a
                    // link from each model back to its source.
                    foreach (var model in renderContext.Models.Where(m => m.Tag == null))
                    {
                        model.Tag = concept;
                    }

                    foreach (var model in renderContext.TransparentModels)
                    {
                        transparentModels.Add(model);
                    }
                    foreach (var model in renderContext.OpaqueModels)
                    {
                        opaqueModels.Add(model);
                    }
                }
            }

            return currentModel;
        }
    }
}
