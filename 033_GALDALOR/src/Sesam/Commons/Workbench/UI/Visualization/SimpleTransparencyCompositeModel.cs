using OBBEBEX.One.Graphics;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
    /// <summary>
    /// Provides  composite model  capable of dividing the children models into  opaque and  transparent models.
    /// </summary>
    /// <seealso cref="OBBEBEX.One.Graphics.CompositeModel" />
    public class SimpleTransparencyCompositeModel : CompositeModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleTransparencyCompositeModel"/> class.
        /// </summary>
        /// <param name="factory">The Graphics factory.</param>
        public SimpleTransparencyCompositeModel(IGraphicsFactory factory)
            : base(factory)
        {
            // Both sub-groups are built with the same factory as this model, so every part is
            // created through one graphics factory.
            OpaqueModels = new CompositeModel(factory);
            TransparentModels = new CompositeModel(factory);
            // The opaque group is added before the transparent one, so it comes first among the
            // children. Both are always present, even when empty, and the properties are never
            // reassigned after construction.
            Add(OpaqueModels);
            Add(TransparentModels);
        }

        /// <summary>
        /// Gets  the opaque models.
        /// </summary>
        /// <value>
        /// The opaque models.
        /// </value>
        public CompositeModel OpaqueModels { get; private set; }

        /// <summary>
        /// Gets  the transparent models.
        /// </summary>
        /// <value>
        /// The transparent models.
        /// </value>
        public CompositeModel TransparentModels { get; private set; }
    }
}
