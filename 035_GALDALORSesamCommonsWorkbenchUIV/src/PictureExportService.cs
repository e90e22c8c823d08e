using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Desktop.Wpf;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Wpf
{
    /// <summary>
    /// Implementation of the IPictureExportService interface.
    /// Uses a pretty dodgy technique to export the models to a png file: it creates a Viewport3D
    /// control that it renders in a bitmap. The major advantage with this approach is that
    /// the export procedure below can access all model types just like the Viewport3D.
    /// </summary>
    public class PictureExportService : IPictureExportService
    {
        /// <summary>
        /// Renders the visible models of a view setting into a PNG written to the stream. The
        /// stream must be writable and seekable, since it is rewound after the save. Width and
        /// height set the bitmap size in pixels.
        /// </summary>
        public void ExportPng(Stream stream, ViewSetting viewSettings, int width, int height, int resolution)
        {
            ProjectionCamera camera = null;

            // Construct the camera based on the view settings.
            Position3D p = viewSettings.CameraPosition;
            Length length = Length.Metre;
            // Camera position components are converted to metres, so the scene coordinates are
            // taken to be in metres.
            var cameraPosition = new OBBEBEX.One.Geometry.Point3D(p.X.ConvertTo(length), p.Y.ConvertTo(length), p.Z.ConvertTo(length));
            Direction3D d = viewSettings.LookDirection;
            // The look direction goes through the same metre conversion, which keeps its
            // components in the same unit as the position.
            var cameraLookDirection = new OBBEBEX.One.Geometry.Vector3D(d.X.ConvertTo(length), d.Y.ConvertTo(length), d.Z.ConvertTo(length));
            // Only perspective and orthographic types build a camera. Any other value leaves the
            // camera null, and the viewport then renders with no camera and no directional light.
            switch (viewSettings.CameraType)
            {
                case CameraType.Perspective:
                    camera = new PerspectiveCamera
                    {
                        Position = cameraPosition.ToMedia3D(),
                        LookDirection = cameraLookDirection.ToMedia3D(),
                        UpDirection = viewSettings.UpDirection.ToMedia3D(),
                        FarPlaneDistance = viewSettings.FarPlaneDistance.Value,
                        NearPlaneDistance = viewSettings.NearPlaneDistance.Value,
                        FieldOfView = viewSettings.FieldOfView.ConvertTo(Angle.Degree)
                    };
                    break;

                case CameraType.Orthographic:
                    camera = new OrthographicCamera
                    {
                        Position = cameraPosition.ToMedia3D(),
                        LookDirection = cameraLookDirection.ToMedia3D(),
                        UpDirection = viewSettings.UpDirection.ToMedia3D(),
                        FarPlaneDistance = viewSettings.FarPlaneDistance.Value,
                        NearPlaneDistance = viewSettings.NearPlaneDistance.Value,
                        Width = viewSettings.OrthographicWidth.Value
                    };
                    break;
            }

            // Construct the viewport with the new camera and put it in a fixed size. It will not actually *display*
            // on the screen, but that is not needed.
            Viewport3D viewport = new Viewport3D { Camera = camera };
            // The viewport is measured and arranged at a fixed 800 by 800 even though the output
            // size comes from width and height. The layout pass is needed before rendering can
            // work.
            viewport.Measure(new System.Windows.Size(800, 800));
            viewport.Arrange(new System.Windows.Rect(0, 0, 800, 800));

            // The viewport also needs an active light to be able to paint the 3d shapes.
            var lights = new Model3DGroup();
            if (camera != null)
            {
                // The directional light shines along the camera look direction, so faces turned
                // toward the camera are lit.
                var light = new DirectionalLight { Color = Colors.White, Direction = camera.LookDirection };
                lights.Children.Add(light);
            }

            // Add the light to the viewport.
            var lightsVisual = new ModelVisual3D { Content = lights };
            viewport.Children.Add(lightsVisual);

            // Also add a white ambient light, which will make the models appear less flat and more realistic.
            var ambientLights = new Model3DGroup();
            ambientLights.Children.Add(new AmbientLight(Colors.White));
            viewport.Children.Add(new ModelVisual3D { Content = ambientLights });

            // Finally add the models to the viewport itself. This will render the whole scene.
            Visual3D visual = ((ModelImplementor)GetCurrentModel(viewSettings).Implementor).VisualElement;
            // A Visual3D can belong to only one parent. The Contains check avoids adding the same
            // visual to this viewport twice.
            if (visual != null && !viewport.Children.Contains(visual))
            {
                viewport.Children.Add(visual);
            }
            // An empty delegate is invoked at background priority. Higher-priority dispatcher
            // work, such as layout and render updates, runs before this call returns, so the scene
            // is built before it is captured.
            viewport.Dispatcher.Invoke(delegate {}, DispatcherPriority.Background);

            // The last argument passed to RenderBitmap is 1.
            var outputBitmap = viewport.RenderBitmap(width, height, GetBackground(viewSettings),1);
        
            //The bitmap is saved directly to a png file.
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(outputBitmap));
            encoder.Save(stream);

            // The stream is rewound after encoding so the caller can read the PNG from the start.
            stream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Copies the alpha, red, green and blue channels one to one into a WPF color.
        /// </summary>
        private static System.Windows.Media.Color Convert(OBBEBEX.One.Graphics.Color c)
        {
            return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }


        /// <summary>
        /// Compose the currently visible models to one composite model. 
        /// </summary>
        private CompositeModel GetCurrentModel(ViewSetting viewSettings)
        {
            // The split into opaque models and transparent models is needed for correct rendering by the 3d graphics.
            var graphicsFactory = new WpfGraphicsFactory();
            // Opaque models are added to the composite before transparent ones, so transparent
            // geometry is drawn after the opaque geometry behind it.
            CompositeModel composite = new CompositeModel(graphicsFactory);
            CompositeModel transparentModels = new CompositeModel(graphicsFactory);
            CompositeModel opaqueModels = new CompositeModel(graphicsFactory);
            composite.Add(opaqueModels);
            composite.Add(transparentModels);

            // For all visible concepts, request those that can give a drawable model for the current view settings.
            // Each drawable concept can provide both opaque and transparent graphics. Furthermore, it can annotate
            // the returned models with a tag value: we set the tag of those models in the returned result to
            // the concept providing them.
            foreach (Concept concept in viewSettings.VisibleConcepts.Where(c => c.HasValue).Select(c => c.Value))
            {
                // Concepts that do not implement IRenderable are skipped without drawing anything.
                IRenderable drawable = concept as IRenderable;
                if (drawable != null)
                {
                    GALDALOR.Sesam.Commons.ConceptCore.RenderOptions options = new GALDALOR.Sesam.Commons.ConceptCore.RenderOptions(viewSettings);
                    RenderContext models = new RenderContext();
                    drawable.Render(graphicsFactory, models, options);

                    // Only models without a tag are tagged, so a tag the concept set itself is
                    // kept.
                    foreach (Model m in models.Models.Where(m => m.Tag == null))
                    {
                        m.Tag = concept;
                    }
                    // Models are sorted into the two groups by the lists the render context
                    // exposes, not by the tag.
                    foreach (Model model in models.TransparentModels)
                    {
                        transparentModels.Add(model);
                    }
                    foreach (Model model in models.OpaqueModels)
                    {
                        opaqueModels.Add(model);
                    }
                }
            }

            return composite;
        }

        private Brush GetBackground(ViewSetting viewSettings)
        {
            if (viewSettings.BackgroundGradient)
            {
                var gradientBrush = new LinearGradientBrush();
                gradientBrush.StartPoint = new System.Windows.Point(0, 0);
                // The gradient runs from (0,0) to (0,1), which makes it vertical. The top color is
                // at offset 0 and the bottom color at offset 1.
                gradientBrush.EndPoint = new System.Windows.Point(0, 1);
                gradientBrush.GradientStops.Add(new GradientStop(
                    Convert(viewSettings.BackgroundTopColor), 0));
                gradientBrush.GradientStops.Add(new GradientStop(
                    Convert(viewSettings.BackgroundBottomColor), 1));
                return gradientBrush;
            }
            else
            {
                return new SolidColorBrush(Convert(viewSettings.BackgroundColor));
            }
        }
    }
}
