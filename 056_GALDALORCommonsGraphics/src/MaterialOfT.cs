namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A material whose implementor of type <typeparamref name="T"/> comes from the factory.
    /// </summary>
    public abstract class Material<T> : Material
        where T : IMaterialImplementor
    {
        protected Material(IGraphicsFactory factory)
            : base(factory.Create<T>())
        {
        }

        public new T Implementor
        {
            get { return (T)base.Implementor; }
        }
    }
}
