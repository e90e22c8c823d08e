namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Surface look of a <see cref="GeometryModel"/>, held by its implementor.
    /// </summary>
    public abstract class Material
    {
        protected Material(IMaterialImplementor implementor)
        {
            this.Implementor = implementor;
        }

        public IMaterialImplementor Implementor { get; private set; }
    }
}
