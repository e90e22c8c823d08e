using System;
using System.Windows.Threading;

using OBBEBEX.One.Graphics;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    /// <summary>
    /// An implementation of <see cref="GraphicsFactory"/> that instantiates
    /// implementing objects that uses the WPF framework for the implementation.
    /// </summary>
    /// <seealso cref="GraphicsFactory" />
    public class WpfGraphicsFactory : GraphicsFactory
    {
        /// <summary>
        /// Captured from the thread that constructs the factory, so the factory must be created on
        /// the user interface thread that will own every WPF object it makes.
        /// </summary>
        private readonly Dispatcher dispatcher;

        /// <summary>
        /// Initializes a new instance of the <see cref="WpfGraphicsFactory"/> class.
        /// </summary>
        public WpfGraphicsFactory()
        {
            // Rendering
            Register<IIndexCollectionImplementor, IndexCollectionImplementor>();
            // Each interface maps to exactly one concrete type, and registering a new implementor
            // here is the only way the factory can create it.
            Register<IVertexCollectionImplementor, VertexCollectionImplementor>();
            Register<ILineGeometryImplementor, LineGeometryImplementor>();
            Register<IPointGeometryImplementor, PointGeometryImplementor>();
            Register<IMeshGeometryImplementor, MeshGeometryImplementor>();
            Register<IColorMaterialImplementor, ColorMaterialImplementor>();
            Register<IContourMaterialImplementor, ContourMaterialImplementor>();
            Register<IImageMaterialImplementor, ImageMaterialImplementor>();
            Register<IPhongMaterialImplementor, PhongMaterialImplementor>();
            Register<ICompositeModelImplementor, CompositeModelImplementor>();
            Register<IMeshGeometryModelImplementor, MeshGeometryModelImplementor>();
            Register<ILineModelImplementor, LineModelImplementor>();
            Register<IPointModelImplementor, PointModelImplementor>();
            Register<IBillboardTextModelImplementor, BillboardTextModelImplementor>();
            Register<IOrientedTextModelImplementor, OrientedTextModelImplementor>();
            Register<IPipeSetModelImplementor, PipeSetModelImplementor>();
            Register<IExtrusionSetModelImplementor, ExtrusionSetModelImplementor>();
            Register<ICameraImplementor, CameraImplementor>();
            Register<ICutPlanesImplementor, CutPlanesImplementor>();

            // 2D Rendering
            Register<IVertexCollection2DImplementor, VertexCollection2DImplementor>();

            Register<ILineGeometry2DImplementor, LineGeometry2DImplementor>();
            Register<IPointGeometry2DImplementor, PointGeometry2DImplementor>();
            Register<IMeshGeometry2DImplementor, MeshGeometry2DImplementor>();

            Register<IPointModel2DImplementor, PointModel2DImplementor>();
            Register<ILineModel2DImplementor, LineModel2DImplementor>();
            Register<IMeshGeometryModel2DImplementor, MeshGeometryModel2DImplementor>();
            Register<ITextModel2DImplementor, TextModel2DImplementor>();

            // Assigned after registration, so nothing created during registration could see this
            // field yet.
            dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Create an instance of a concrete implementor object based on the type of the corresponding
        /// interface.
        /// </summary>
        /// <param name="implementorType">Type of the implementor object to create.</param>
        /// <returns>
        /// An instance of a concrete implementor object.
        /// </returns>
        protected override IImplementor CreateOverride(Type implementorType)
        {
            // Every registered implementor type must have a public constructor taking a single
            // Dispatcher, or CreateInstance throws MissingMethodException at creation time.
            return (IImplementor)Activator.CreateInstance(implementorType, dispatcher);
        }
    }
}
