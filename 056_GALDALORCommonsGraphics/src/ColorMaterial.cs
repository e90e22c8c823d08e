/*
 * Keeps one color and writes every assigned value through to the implementor's Color, so the field
 * and the implementor hold the same value.
 */
namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A material of one plain color.
    /// </summary>
    public class ColorMaterial : Material<IColorMaterialImplementor>
    {
        private Color color;

        public ColorMaterial(IGraphicsFactory factory, Color color)
            : base(factory)
        {
            this.Color = color;
        }

        public ColorMaterial(IGraphicsFactory factory)
            : base(factory)
        {
        }

        public Color Color
        {
            get { return color; }
            // The chained assignment updates the field and the implementor in one step; the
            // constructor that takes no color never runs this setter, so the field keeps its
            // default value.
            set { Implementor.Color = color = value; }
        }
    }
}
