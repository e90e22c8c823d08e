namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A text model of <see cref="BillboardTextItem"/>s, which always face the viewer.
    /// </summary>
    public class BillboardTextModel : TextModel
    {
        public BillboardTextModel(IGraphicsFactory factory)
            : base(factory)
        {
        }
    }

    /// <summary>
    /// A text model of <see cref="OrientedTextItem"/>s, which lie in the model.
    /// </summary>
    public class OrientedTextModel : TextModel
    {
        public OrientedTextModel(IGraphicsFactory factory)
            : base(factory)
        {
        }
    }
}
