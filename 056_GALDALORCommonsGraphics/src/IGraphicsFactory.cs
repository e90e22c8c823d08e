namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a graphics factory
    /// </summary>
    public interface IGraphicsFactory
    {
        /// <summary>
        /// Creates of type T, where T is an IImplementor primitive type
        /// </summary>
        /// <typeparam name="T">IImplementor primitive</typeparam>
        T Create<T>() where T : IImplementor;
    }
}
