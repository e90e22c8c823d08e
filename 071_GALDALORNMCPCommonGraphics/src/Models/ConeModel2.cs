/*
 * Builds a cone or truncated cone as a triangle mesh by revolving a flat outline around the axis
 * that runs from Bottom to Top. Each property setter stores its value through SetValue.
 * UpdateGeometry turns the current diameters, angles and Divisions into a point list with one
 * value per point. It passes these to SaMeshGeometryBuilder, which sweeps them into a mesh that
 * becomes Geometry. ElementModel fills these properties and keeps a back reference in
 * ElementModel. The explicit ISelectableModel members forward to the inherited selection flag and
 * material.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.NMCP.Common.Graphics.Materials;
using GALDALOR.NMCP.Common.Graphics.Interface;

namespace GALDALOR.NMCP.Common.Graphics.Models
{
    public class ConeModel2 : MeshGeometryModel, IElementModelHost, ISelectableModel
    {
        /// <summary>
        /// Bottom is the origin of the revolution and Top minus Bottom is its axis. In the outline,
        /// X runs from 0 at Bottom to the Bottom-to-Top distance at Top, and each diameter is
        /// halved into a radius that serves as outline Y.
        /// </summary>
        private Point3D bottom;
        private double bottomOuterDiameter;
        private double bottomInnerDiameter;
        /// <summary>
        /// BottomValue and TopValue become the first texture coordinate of the outline points at
        /// each end, so a material can shade the two ends differently.
        /// </summary>
        private double bottomValue;
        private int divisions;
        private Point3D top;
        private double topOuterDiameter;
        private double topInnerDiameter;
        private double topValue;
        /// <summary>
        /// StartAngle and ArcAngle are in degrees, and GetArcs converts them to radians. The
        /// defaults of 0 and 360 sweep a full circle, while any ArcAngle whose magnitude is under
        /// 360 leaves an open sector.
        /// </summary>
        private double startAngle;
        private double arcAngle;
        public ConeModel2(IGraphicsFactory factory)
            : base(factory)
        {
            // Thirty segments around the circumference unless Divisions is set; CreateConeModel in
            // ElementModel leaves it at this value.
            this.divisions = 30;
            this.startAngle = 0;
            this.arcAngle = 360;
        }

        public ElementModel ElementModel { get; set; }

        public bool IsEyeLiftSet { get; set; }

        /// <summary>
        /// Gets or sets the center of the bottom ellipse.
        /// </summary>
        public Point3D Bottom
        {
            get { return this.bottom; }
            set { this.SetValue(ref this.bottom, value, "Bottom"); }
        }

        public double BottomOuterDiameter
        {
            get { return this.bottomOuterDiameter; }
            set { this.SetValue(ref this.bottomOuterDiameter, value, "BottomOuterDiameter"); }
        }
        public double BottomInnerDiameter
        {
            get { return this.bottomInnerDiameter; }
            set { this.SetValue(ref this.bottomInnerDiameter, value, "BottomInnerDiameter"); }
        }
        /// <summary>
        /// Gets or sets the value for the bottom.
        /// </summary>
        public double BottomValue
        {
            get { return this.bottomValue; }
            set { this.SetValue(ref this.bottomValue, value, "BottomValue"); }
        }
        /// <summary>
        /// Gets or sets the divisions.
        /// </summary>
        public int Divisions
        {
            get { return this.divisions; }
            set { this.SetValue(ref this.divisions, value, "Divisions"); }
        }
        
        /// <summary>
        /// Gets or sets the center of the top ellipse.
        /// </summary>
        public Point3D Top
        {
            get { return this.top; }
            set { this.SetValue(ref this.top, value, "Top"); }
        }

        public double TopOuterDiameter
        {
            get { return this.topOuterDiameter; }
            set { this.SetValue(ref this.topOuterDiameter, value, "TopOuterDiameter"); }
        }

        public double TopInnerDiameter
        {
            get { return this.topInnerDiameter; }
            set { this.SetValue(ref this.topInnerDiameter, value, "TopInnerDiameter"); }
        }
        /// <summary>
        /// Gets or sets the value for the top.
        /// </summary>
        public double TopValue
        {
            get { return this.topValue; }
            set { this.SetValue(ref this.topValue, value, "TopValue"); }
        }

        public double StartAngle
        {
            get { return this.startAngle; }
            set { this.SetValue(ref this.startAngle, value, "StartAngle"); }
        }

        public double ArcAngle
        {
            get { return this.arcAngle; }
            set { this.SetValue(ref  this.arcAngle, value, "ArcAngle"); }
        }

        /// <summary>
        /// Gets or sets the material manager
        /// </summary>
        public BaseMaterials Materials { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return this._isSelected; }
            set { this.SetValue(ref this._isSelected, value, "IsSelected"); }
        }

        protected override void UpdateGeometry()
        {
            // Geometry is cleared only when both outer diameters are zero or negative; a cone with
            // a positive outer diameter at only one end is still built.
            if (this.bottomOuterDiameter <= 0 && this.topOuterDiameter <= 0)
            {
                this.Geometry = null;
                return;
            }

            SaMeshGeometryBuilder builder = new SaMeshGeometryBuilder(true, true);
            double length = this.bottom.DistanceTo(this.top);
            // Example: Bottom (0,0,0), Top (10,0,0), BottomOuterDiameter 4 and TopOuterDiameter 2
            // give length 10 and outer outline points (0,2) and (10,1).
            Point shapeForInnerCircumference = new Point(0, this.bottomInnerDiameter/2);
            Point shapeForOuterCircumference = new Point(0, this.bottomOuterDiameter / 2);
            Point shapeForOuterCircumferenceTop = new Point(length, this.topOuterDiameter / 2);
            Point shapeForInnerCircumferenceTop = new Point(length, this.topInnerDiameter / 2);
            
            Point[] shapeForCircumference;
            double[] values;
            // With a top outer diameter the outline is three point pairs: the top face from inner
            // to outer top radius, the outer side from top to bottom, and the bottom face from
            // outer to inner bottom radius. Corner points are repeated so that each pair gets its
            // own normal in segmented mode.
            if (this.topOuterDiameter > 0)
            {
                shapeForCircumference = new Point[]
                {
                    shapeForInnerCircumferenceTop,
                    shapeForOuterCircumferenceTop,
                    shapeForOuterCircumferenceTop,
                    shapeForOuterCircumference,
                    shapeForOuterCircumference,
                    shapeForInnerCircumference
                };
                // This labels the top-face points with topValue and the other points with
                // bottomValue, since each entry lines up with the profile point at the same index.
                values = new double[] { this.topValue, this.topValue, this.topValue, this.bottomValue, this.bottomValue, this.bottomValue };
            }
            else
            {
                // Without a top outer diameter the side runs from the top inner radius straight to
                // the bottom outer edge, ending in a point when TopInnerDiameter is 0. The bottom
                // face follows, so only two bands are built.
                shapeForCircumference = new Point[]
                {
                    shapeForInnerCircumferenceTop,
                    shapeForOuterCircumference,
                    shapeForOuterCircumference,
                    shapeForInnerCircumference
                };
                values = new double[] { this.topValue, this.bottomValue, this.bottomValue, this.bottomValue };
            }

            // isSegmented is true, so the builder treats the outline as separate pairs and
            // connects only the two points of each pair. That needs the even point counts of six
            // and four above.
            builder.AddSurfaceOfRevolution(shapeForCircumference, this.bottom, this.top - this.bottom, values, this.divisions, true, this.startAngle, this.arcAngle);
            this.Geometry = builder.ToMeshGeometry(this.Factory);
        }
        /// <summary>
        /// ISelectableModel is implemented explicitly here and below so that its members route to
        /// the inherited IsSelectable and Material.
        /// </summary>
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
