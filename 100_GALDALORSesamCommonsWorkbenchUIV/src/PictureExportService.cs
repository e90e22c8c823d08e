/*
 * Renders the concepts visible in a ViewSetting off-screen and writes the picture as a PNG into a
 * stream supplied by the caller. ExportPng builds a WPF camera from the settings and places it in
 * a Viewport3D with a directional light and an ambient light. It then adds the visual produced by
 * GetCurrentModel, which renders each IRenderable concept into nested composite models split into
 * opaque and transparent groups. After the dispatcher has drained pending work, the viewport is
 * rasterized at the requested size over the brush from GetBackground, encoded, and the stream is
 * rewound.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.Graphics.Wpf;
using GALDALOR.Sesam.Commons.ConceptCore;
using HelixToolkit.Wpf;
using QuantityTypes;
using Color = GALDALOR.Commons.Graphics.Color;
using Colors = System.Windows.Media.Colors;
using PerspectiveCamera = System.Windows.Media.Media3D.PerspectiveCamera;
using RenderOptions = GALDALOR.Sesam.Commons.ConceptCore.RenderOptions;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Wpf
{
    /// <summary>
    /// This class renders a ViewSetting into a PNG image.
    /// </summary>
    public class PictureExportService : IPictureExportService
    {
        public void ExportPng(Stream stream, ViewSetting viewSettings, int width, int height, int resolution)
        {
            // Stays null when CameraType matches neither case; the viewport then has no camera and
            // the directional light below is skipped.
            ProjectionCamera camera = null;
            switch (viewSettings.CameraType)
            {
                case CameraType.Orthographic:
                    // Points and vectors are converted from the settings' geometry types into
                    // Media3D types, and Width sets the span of the orthographic view box.
                    camera = new OrthographicCamera
                    {
                        Position = viewSettings.CameraPosition.ToPoint3D().ToMedia3D(),
                        LookDirection = viewSettings.LookDirection.ToVector3D().ToMedia3D(),
                        UpDirection = viewSettings.UpDirection.ToMedia3D(),
                        FarPlaneDistance = viewSettings.FarPlaneDistance.Value,
                        Width = viewSettings.OrthographicWidth.Value,
                        NearPlaneDistance = viewSettings.NearPlaneDistance.Value
                    };
                    break;
                case CameraType.Perspective:
                    // FieldOfView is converted to degrees because WPF's PerspectiveCamera takes
                    // its field of view in degrees.
                    camera = new PerspectiveCamera
                    {
                        Position = viewSettings.CameraPosition.ToPoint3D().ToMedia3D(),
                        LookDirection = viewSettings.LookDirection.ToVector3D().ToMedia3D(),
                        UpDirection = viewSettings.UpDirection.ToMedia3D(),
                        FarPlaneDistance = viewSettings.FarPlaneDistance.Value,
                        FieldOfView = viewSettings.FieldOfView.ConvertTo(Angle.Degree),
                        NearPlaneDistance = viewSettings.NearPlaneDistance.Value,
                    };
                    break;
            }

            var viewport = new Viewport3D
            {
                Camera = camera,
            };
            // Layout always uses a fixed 800 by 800 size; the output pixel size is decided later
            // by RenderBitmap from width and height.
            viewport.Measure(new Size(800, 800));
            viewport.Arrange(new Rect(0, 0, 800, 800));

            var directionalLightModel = new Model3DGroup();
            if (camera != null)
            {
                // The light shines along the camera's look direction, so surfaces facing the
                // viewer are lit.
                var directionalLight = new DirectionalLight
                {
                    Color = Colors.White,
                    Direction = camera.LookDirection
                };
                directionalLightModel.Children.Add(directionalLight);
            }

            var directionalLightModelVisual3D = new ModelVisual3D
            {
                Content = directionalLightModel
            };

            viewport.Children.Add(directionalLightModelVisual3D);

            // add ambient light to see things that is hidden from directional light, e.g. inside visualization
            var ambientLightModel = new Model3DGroup();
            ambientLightModel.Children.Add(new AmbientLight(Colors.White));
            viewport.Children.Add(new ModelVisual3D
                {
                    Content = ambientLightModel
                });

            // The visual is added only if it is not already a child, so the same element is never
            // inserted twice.
            var visual = (GetCurrentModel(viewSettings).Implementor as ModelImplementor).VisualElement;
            if (visual != null && !viewport.Children.Contains(visual))
            {
                viewport.Children.Add(visual);
            }

            //IT0733: Force the viewport to finish Rendering before creating the screenshot.
            viewport.Dispatcher.Invoke(new Action(() => { }), System.Windows.Threading.DispatcherPriority.Background);

            // The empty Background-priority invoke before this line returns only after
            // higher-priority dispatcher work has run, so the scene is current when it is
            // rasterized here.
            var bitmapSource = viewport.RenderBitmap(width, height, GetBackground(viewSettings));

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            encoder.Save(stream);
            // Rewinding lets the caller read the PNG from its first byte; the stream must support
            // seeking.
            stream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Copies each channel one to one, keeping alpha, so (A=128, R=255, G=0, B=0) becomes a
        /// half-transparent red.
        /// </summary>
        private static System.Windows.Media.Color Convert(Color c)
        {
            return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        private CompositeModel GetCurrentModel(ViewSetting viewSettings)
        {

            var gf = new WpfGraphicsFactory();
            // The returned root holds drawComposite first and transparentComposite second, so
            // opaque models precede transparent ones in child order.
            var opaqueComposite = new CompositeModel(gf);
            var transparentComposite = new CompositeModel(gf, true);
            var drawComposite = new CompositeModel(gf);
            
            opaqueComposite.Add(drawComposite);
            opaqueComposite.Add(transparentComposite);

            // Entries without a value and concepts that are not IRenderable are skipped; each
            // renderable gets fresh options and a fresh context, so nothing carries over between
            // concepts.
            foreach (var renderable in viewSettings.VisibleConcepts.Where(c => c.HasValue).Select(c => c.Value).OfType<IRenderable>())
            {
                var renderOptions = new RenderOptions(viewSettings);
                var context = new RenderContext();
                renderable.Render(gf, context, renderOptions);

                // Untagged models are tagged with the concept that produced them, while tags
                // already set by the renderable are kept.
                foreach (var m in context.Models.Where(m => m.Tag == null))
                {
                    m.Tag = renderable;
                }

                foreach (var model in context.TransparentModels)
                {
                    transparentComposite.Add(model);
                }

                foreach (var model in context.OpaqueModels)
                {
                    drawComposite.Add(model);
                }

            }

            return opaqueComposite;
        }

        private Brush GetBackground(ViewSetting viewSettings)
        {
            // Relative coordinates from (0,0) to (0,1) make the gradient run vertically, from the
            // top color at the image's top edge to the bottom color at its bottom edge.
            if (viewSettings.BackgroundGradient)
            {
                var mm = new LinearGradientBrush
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(0, 1),
                };

                mm.GradientStops.Add(new GradientStop(Convert(viewSettings.BackgroundTopColor), 0.0));
                mm.GradientStops.Add(new GradientStop(Convert(viewSettings.BackgroundBottomColor), 1.0));
                return mm;
            }
            else
            {
                return new SolidColorBrush(Convert(viewSettings.BackgroundColor));
            }
        }

    }

}
