namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Renderer side of a <see cref="Material"/>.
    /// </summary>
    public interface IMaterialImplementor : IImplementor
    {
    }
}
