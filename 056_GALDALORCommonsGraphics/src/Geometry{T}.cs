/*
 * Typed base for shapes: the constructor asks the factory for an implementor of T, and Implementor
 * returns that same object cast to T.
 */
namespace GALDALOR.Commons.Graphics
{
    public abstract class Geometry<T> : Geometry
        where T : IGeometryImplementor
    {
        public Geometry(IGraphicsFactory factory)
            : base(factory.Create<T>())
        {
            Factory = factory;
        }

        public new T Implementor
        {
            get
            {
                return (T)base.Implementor;
            }
        }

        protected IGraphicsFactory Factory { get; private set; }
    }
}
