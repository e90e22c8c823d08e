namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Marks a renderer-side object that a <see cref="GraphicsFactory"/> creates for a graphics object.
    /// </summary>
    public interface IImplementor
    {
    }
}
