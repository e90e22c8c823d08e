namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A model whose implementor of type <typeparamref name="T"/> comes from the factory.
    /// </summary>
    public abstract class Model<T> : Model
        where T : IModelImplementor
    {
        protected Model(IGraphicsFactory factory)
            : base(factory.Create<T>())
        {
            Factory = factory;
        }

        public new T Implementor
        {
            get { return (T)base.Implementor; }
        }

        protected IGraphicsFactory Factory { get; private set; }
    }
}
