namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A model drawn from a <see cref="Geometry"/> with a front and a back material. A change
    /// flagged <see cref="PropertyChangeFlags.AffectsGeometry"/> rebuilds the geometry.
    /// </summary>
    public class GeometryModel : Model<IGeometryModelImplementor>
    {
        private Geometry geometry;
        private Material material;
        private Material backMaterial;

        public GeometryModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        public Geometry Geometry
        {
            get { return geometry; }
            set { Implementor.Geometry = geometry = value; }
        }

        public Material Material
        {
            get { return material; }
            set { Implementor.Material = material = value; }
        }

        public Material BackMaterial
        {
            get { return backMaterial; }
            set { Implementor.BackMaterial = backMaterial = value; }
        }

        protected override void UpdateModel(UpdateModelArgs args)
        {
            if (args.AffectsGeometry())
            {
                UpdateGeometry();
            }
        }

        protected virtual void UpdateGeometry()
        {
        }
    }
}
