/*
 * Draws mesh data as lines. It keeps points, normals and indices through SetValue and, in
 * UpdateGeometry, puts them into one LineGeometry that becomes Geometry. ElementModel creates it
 * beside a MeshModel and passes the same arrays.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.Common.Graphics.Materials;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Geometry;
using GALDALOR.NMCP.Common.Graphics.Interface;

namespace GALDALOR.NMCP.Common.Graphics.Models
{
    public class GridLineModel: LineModel, ISelectableModel, IElementModelHost
    {
        public BaseMaterials Materials{get;set;}
        private IList<Point3D> points;
        private IList<int> indices;
        private IList<Vector3D> normals;
        /// <summary>
        /// A plain auto-property, unlike the data properties below that go through SetValue.
        /// </summary>
        public bool IsSelected {get;set;}

        /// <summary>
        /// This declaration hides the inherited Material; the ElementModel code fills it, and it
        /// forwards to the inherited Material used when drawing the line.
        /// </summary>
        public Material Material
        {
            get { return base.Material; }
            set { base.Material = value; }
        }
        public ElementModel ElementModel { get;set;}
        /// <summary>
        /// Kept because the collections built in UpdateGeometry all need the factory.
        /// </summary>
        protected IGraphicsFactory Factory;
        public IList<Point3D> Points
        {
            get { return this.points; }
            set { this.SetValue(ref this.points, value, "Points"); }
        }
        public IList<int> Indices
        {
            get { return this.indices; }
            set { this.SetValue(ref this.indices, value, "Indices"); }
        }
        public IList<Vector3D> Normals
        {
            get { return this.normals; }
            set { this.SetValue(ref this.normals, value, "Normals"); }
        }
        public GridLineModel(IGraphicsFactory factory)
            : base(factory)
        {
            this.Factory = factory;
        }
        protected override void UpdateGeometry()
        {
            // A null point or index list leaves any earlier Geometry in place rather than clearing
            // it.
            if (this.Points == null || this.Indices == null)
            {
                return;
            }
            
            var line = new LineGeometry(this.Factory)
            {
                Vertices = new VertexCollection(Factory) { Positions = this.Points, Normals = this.Normals, },
                LineIndices = new IndexCollection(Factory) { Indices = this.Indices },                
            };
            this.Geometry = line;
        }
        bool ISelectableModel.IsSelectable
        {
            get { return base.IsSelectable; }
            set { base.IsSelectable = value; }
        }
    }
}
