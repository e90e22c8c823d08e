/*
 * Turns caller-supplied mesh arrays (points, normals, triangle indices and optional per-vertex
 * values) into a MeshGeometry. Each property stores its value through SetValue, and UpdateGeometry
 * builds the geometry from whatever is set at that moment. ElementModel.CreateMeshModel fills the
 * arrays and the back reference, and the explicit ISelectableModel members forward to the
 * inherited selection flag and material.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.NMCP.Common.Graphics.Materials;
using GALDALOR.NMCP.Common.Graphics.Interface;

namespace GALDALOR.NMCP.Common.Graphics.Models
{
    public class MeshModel : MeshGeometryModel, IElementModelHost, ISelectableModel
    {
        private double[] values;
        private IList<Point3D> points;
        private int[] index;
        private IList<Vector3D> normals;
        private Point3D startPosition;

        public MeshModel(IGraphicsFactory factory)
           : base(factory)
        {
        }

        public double[] Values
        {
            get { return this.values; }
            set { this.SetValue(ref this.values, value, "Values"); }
        }
        public IList<Point3D> Points
        {
            get { return this.points; }
            set { this.SetValue(ref this.points, value, "Points"); }
        }
        public int[] Index
        {
            get { return this.index; }
            set { this.SetValue(ref this.index, value, "Index"); }
        }
        public IList<Vector3D> Normals
        {
            get { return this.normals; }
            set { this.SetValue(ref this.normals, value, "Normals"); }
        }
        public Point3D StartPosition
        {
            get { return this.startPosition; }
            set { this.SetValue(ref this.startPosition, value, "StartPosition"); }
        }
        public ElementModel ElementModel { get; set; }
        public BaseMaterials Materials { get; set; }

        
        private bool _isSelected;
        public bool IsSelected
        {
            get { return this._isSelected; }
            set { this.SetValue(ref this._isSelected, value, "IsSelected"); }
        }

        /// <summary>
        /// Updates the model.
        /// </summary>
        protected override void UpdateGeometry()
        {
            // With no points the geometry is cleared; Index and Normals are not checked here.
            if (this.Points == null)
            {
                this.Geometry = null;
                return;
            }

            Point[] textureCoordinates = null;
            // Values, when present, should have one entry per point, since each entry becomes that
            // vertex's texture coordinate.
            if (this.Values != null)
            {
                textureCoordinates = new Point[this.Values.Length];
                for(int i=0; i<textureCoordinates.Length; i++)
                {
                    // Both texture axes carry the same value. Example: Values {0.2, 0.8} give
                    // (0.2,0.2) and (0.8,0.8).
                    textureCoordinates[i] = new Point(this.Values[i], this.Values[i]);
                }
            }

            var mesh = new MeshGeometry(Factory)
            {
                Vertices = new VertexCollection(Factory) { Positions = this.Points, Normals = this.Normals, TextureCoordinates = textureCoordinates },
                TriangleIndices = new IndexCollection(Factory) { Indices = this.Index }
            };

            this.Geometry = mesh;
        }

        bool ISelectableModel.IsSelectable
        {
            get { return this.IsSelectable; }
            set { this.IsSelectable = value; }
        }
        Material ISelectableModel.Material
        {
            get { return this.Material; }
            set { this.Material = value; }
        }
    }
}
