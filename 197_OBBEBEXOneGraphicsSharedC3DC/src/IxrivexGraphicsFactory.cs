/*
 * Maps every graphics interface to the Ixrivex implementor class that backs it, all in the
 * constructor. The GraphicsFactory base then hands out these classes when the graphics layer asks
 * for an interface. The mappings are grouped into 3D implementors and 2D implementors for overlays
 * in window coordinates.
 */
namespace OBBEBEX.One.Graphics.Shared.C3DC
{
    /// <summary>
    /// The program's renderer binding: creates the implementors that hand the graphics objects over
    /// to the Ixrivex toolkit (engine arrays, colours, markup parts).
    /// </summary>
    public class IxrivexGraphicsFactory : GraphicsFactory
    {
        /// <summary>
        /// Every Register call pairs an interface with its implementor class. A graphics interface
        /// that is not registered here has no Ixrivex implementor.
        /// </summary>
        public IxrivexGraphicsFactory()
        {
            // 3D rendering
            Register<ICameraImplementor, CameraImplementor>();
            Register<ICompositeModelImplementor, CompositeModelImplementor>();
            Register<ICutPlanesImplementor, CutPlanesImplementor>();
            Register<IVertexCollectionImplementor, VertexCollectionImplementor>();
            Register<IIndexCollectionImplementor, IndexCollectionImplementor>();
            Register<IMeshGeometryImplementor, MeshGeometryImplementor>();
            Register<ILineGeometryImplementor, LineGeometryImplementor>();
            Register<IMeshGeometryModelImplementor, MeshGeometryModelImplementor>();
            Register<ILineModelImplementor, LineModelImplementor>();
            // The billboard text model is registered alongside the 3D models.
            Register<IBillboardTextModelImplementor, BillboardTextModelImplementor>();
            Register<IColorMaterialImplementor, ColorMaterialImplementor>();
            Register<IPhongMaterialImplementor, PhongMaterialImplementor>();
            Register<IContourMaterialImplementor, ContourMaterialImplementor>();
            Register<IImageMaterialImplementor, ImageMaterialImplementor>();

            // 2D rendering, in window coordinates over the view
            Register<IVertexCollection2DImplementor, VertexCollection2DImplementor>();
            Register<ILineGeometry2DImplementor, LineGeometry2DImplementor>();
            Register<IMeshGeometry2DImplementor, MeshGeometry2DImplementor>();
            Register<ILineModel2DImplementor, LineModel2DImplementor>();
            Register<IMeshGeometryModel2DImplementor, MeshGeometryModel2DImplementor>();
            // The 2D text model is the last mapping in the constructor.
            Register<ITextModel2DImplementor, TextModel2DImplementor>();
        }
    }
}
