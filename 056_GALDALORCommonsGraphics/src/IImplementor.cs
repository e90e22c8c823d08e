namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Marks a renderer-side object that a <see cref="GraphicsFactory"/> creates for a model,
    /// geometry, buffer or material.
    /// </summary>
    public interface IImplementor
    {
    }
}
