/*
 * Models a rudder as a workspace concept with an origin, an area and a lift coefficient, tied by a
 * required reference to a RudderCharacteristic, and draws it in the 3D view. Render reads the area
 * and the characteristic's MaxAngle, builds two flat meshes and five polylines around the origin,
 * and hands each to the render context under its own integer key. The characteristic is resolved
 * on every read of RudderCharacteristic and is reported by GetDependencies.
 * OnReferenceStateChanged rebinds the reference when a characteristic notifies. Every value setter
 * goes through SetValue with the AffectsResults flag.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using QuantityTypes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using GALDALOR.Sesam.Commons;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(Rudders))]
    [ConceptIndex(15)]
    public class Rudder : CompositeConcept, IRenderable
    {
        /// <summary>
        /// Resolved lazily in the RudderCharacteristic getter, so read the property rather than
        /// this field to get a resolved reference.
        /// </summary>
        private Reference<RudderCharacteristic> rudderCharacteristic;

        Length originX;
        Length originY;
        Length originZ;
        Area rudderArea;
        double liftCoefficient;

        public Rudder()
        {
            SetInitialValue();
        }

        public Rudder(CompositeConcept parent, string name) : base(parent, name)
        {
            SetInitialValue();
        }

        /// <summary>
        /// Both constructors set the same defaults: the origin at zero, an area of 100 m² (which
        /// Render turns into a scale factor of 1) and a lift coefficient of 4.5.
        /// </summary>
        private void SetInitialValue()
        {
            originX = 0.0 * Length.Metre;
            originY = 0.0 * Length.Metre;
            originZ = 0.0 * Length.Metre;

            rudderArea = 100.0 * Area.SquareMetre;

            liftCoefficient = 4.5;
        }

        public void Render(GALDALOR.Commons.Graphics.IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            // Every size scales with the square root of the area. For the default 100 m², a = 1,
            // so the depth b is about 6.667 and the width c is about 3.333.
            double a = System.Math.Sqrt(rudderArea.Value) / 10.0;
            double b = 20.0 / 3.0 * a;
            double c = 10.0 / 3.0 * a;
            // Without a resolved characteristic there is no sweep angle, so nothing is drawn;
            // CreateCurvePath relies on this check having passed.
            if (RudderCharacteristic.Value is null) return;
            var angle = RudderCharacteristic.Value.MaxAngle;

            // alpha and beta are the x and y reach of a point at radius c turned by MaxAngle. At
            // the default 35° with c ≈ 3.333, alpha ≈ 2.730 and beta ≈ 1.912. They place the
            // corners of the wedge and the ends of the arc.
            double alpha = System.Math.Cos(angle.ToRadians()) * c;
            double beta = System.Math.Sin(angle.ToRadians()) * c;

            // Cylinder model
            MeshGeometryBuilder builder = new MeshGeometryBuilder(hasTextureCoordinates: false, hasNormals: false);
            // Numeric origin coordinates, each taken as the Value of the product with
            // Length.Metre, anchor every point that follows.
            double x0 = (OriginX * Length.Metre).Value;
            double y0 = (OriginY * Length.Metre).Value;
            double z0 = (OriginZ * Length.Metre).Value;
            // A 2×2 grid forms one flat quad in the plane y = y0: it is c wide at the top (z0) and
            // narrows to c/2 at depth b below.
            OBBEBEX.One.Geometry.Point3D[,] cylinderPoints = new Point3D[2, 2];
            cylinderPoints[0, 0] = new Point3D(x0, y0, z0);
            cylinderPoints[0, 1] = new Point3D(x0 - c, y0, z0);
            cylinderPoints[1, 0] = new Point3D(x0, y0, z0 - b);
            cylinderPoints[1, 1] = new Point3D(x0 - (c * 0.5), y0, z0 - b);
            builder.AddRegularMesh(cylinderPoints);
            MeshGeometry cylinderGeometry = builder.ToMeshGeometry(factory);
            // Each model gets its own integer key: 1 and 2 for the meshes, then 5 to 9 for the
            // lines.
            RegularMeshModel cylinderModel = context.Create<RegularMeshModel>(factory, 1);
            cylinderModel.Geometry = cylinderGeometry;
            cylinderModel.Material = new ColorMaterial(factory, new GALDALOR.Commons.Graphics.Color(255, 255, 253, 175));
            context.AddModel(cylinderModel);

            // Triangle model
            MeshGeometryBuilder builder2 = new MeshGeometryBuilder(hasTextureCoordinates: false, hasNormals: false);
            // A 2×3 grid forms a V-shaped surface. The top row runs from the point at -MaxAngle
            // (y0 - beta) through the origin to +MaxAngle (y0 + beta) at radius c. The bottom row
            // repeats it at half the reach, a depth b lower.
            OBBEBEX.One.Geometry.Point3D[,] trianglePoint = new Point3D[2, 3];
            trianglePoint[0, 0] = new Point3D(x0 - alpha, y0 - beta, z0);
            trianglePoint[0, 1] = new Point3D(x0, y0, z0);
            trianglePoint[0, 2] = new Point3D(x0 - alpha, y0 + beta, z0);
            trianglePoint[1, 0] = new Point3D(x0 - (0.5 * alpha), y0 - (0.5 * beta), z0 - b);
            trianglePoint[1, 1] = new Point3D(x0, y0, z0 - b);
            trianglePoint[1, 2] = new Point3D(x0 - (0.5 * alpha), y0 + (0.5 * beta), z0 - b);
            builder2.AddRegularMesh(trianglePoint);
            MeshGeometry meshGeometry2 = builder2.ToMeshGeometry(factory);

            RegularMeshModel meshModel2 = context.Create<RegularMeshModel>(factory, 2);
            meshModel2.Geometry = meshGeometry2;
            // Same color as the quad except for the first component.
            meshModel2.Material = new ColorMaterial(factory, new GALDALOR.Commons.Graphics.Color(150, 255, 253, 175));
            context.AddModel(meshModel2);

            GALDALOR.Commons.Graphics.Color color = new GALDALOR.Commons.Graphics.Color(255, 255, 253, 175);
            // The raw numeric angle goes to Math.Sin and Math.Cos in the arrow builders, which
            // read it as radians.
            double maxAngle = RudderCharacteristic.Value.MaxAngle.Value;

            // The arc of radius c ends exactly at the wedge's outer top corners, where the two
            // pairs of arrowheads are drawn: -MaxAngle at trianglePoint[0, 0] and +MaxAngle at
            // trianglePoint[0, 2].
            context.AddModel(CreateLineModel(5, color, CreateCurvePath(c), factory, context));
            context.AddModel(CreateLineModel(6, color, CreateArrowVertical(-maxAngle, trianglePoint[0, 0]), factory, context));
            context.AddModel(CreateLineModel(7, color, CreateArrowHorizontal(-maxAngle, trianglePoint[0, 0]), factory, context));

            context.AddModel(CreateLineModel(8, color, CreateArrowVertical(maxAngle, trianglePoint[0, 2]), factory, context));
            context.AddModel(CreateLineModel(9, color, CreateArrowHorizontal(maxAngle, trianglePoint[0, 2]), factory, context));
        }

        /// <summary>
        /// Wraps one polyline in a LineModel of thickness 1 and the given color; the caller still
        /// has to add it to the context.
        /// </summary>
        private LineModel CreateLineModel(int key, GALDALOR.Commons.Graphics.Color color, List<Point3D> points, GALDALOR.Commons.Graphics.IGraphicsFactory factory, RenderContext context)
        {
            var curveModel = context.Create<LineModel>(factory, key);
            curveModel.Color = color;
            LineGeometryBuilder lineGeometry = new LineGeometryBuilder();
            lineGeometry.AddPolyline(points.ToArray());
            curveModel.Thickness = 1;
            curveModel.Geometry = lineGeometry.ToLineGeometry(factory);
            return curveModel;
        }

        /// <summary>
        /// Builds a three-point arrowhead with its tip at point and its two barbs 0.2 above and
        /// below in z, pulled back 0.2 along (sin, cos) of the angle. The sign flip mirrors the
        /// barbs in y for negative angles, so the two arc ends get symmetric heads. For angle ≈
        /// 0.611 (35°), the barbs sit at x - 0.115, y - 0.164. The 0.2 size doesn't scale with the
        /// area.
        /// </summary>
        private List<Point3D> CreateArrowVertical(double angle, Point3D point)
        {
            double point1X = point.X - (angle > 0 ? 1 : -1) * 0.2 * System.Math.Sin(angle);
            double point1Y = point.Y - (angle > 0 ? 1 : -1) * 0.2 * System.Math.Cos(angle);
            List<Point3D> points = new List<Point3D>()
            {
                new Point3D(point1X, point1Y, point.Z + 0.2),
                point,
                new Point3D(point1X, point1Y, point.Z - 0.2)
            };
            return points;
        }

        /// <summary>
        /// Horizontal counterpart of CreateArrowVertical. Both barbs stay at point.Z, each 0.2 away
        /// along a direction turned ±45° (π/4) from the angle. The same sign flip mirrors them in y
        /// for negative angles.
        /// </summary>
        private List<Point3D> CreateArrowHorizontal(double angle, Point3D point)
        {
            var length = 0.2;
            double point1X = point.X - (angle > 0 ? 1 : -1) * length * System.Math.Sin(angle + System.Math.PI / 4);
            double point1Y = point.Y - (angle > 0 ? 1 : -1) * length * System.Math.Cos(angle + System.Math.PI / 4);
            double point2X = point.X - (angle > 0 ? 1 : -1) * length * System.Math.Sin(angle - System.Math.PI / 4);
            double point2Y = point.Y - (angle > 0 ? 1 : -1) * length * System.Math.Cos(angle - System.Math.PI / 4);
            List<Point3D> points = new List<Point3D>()
            {
                new Point3D(point1X, point1Y, point.Z),
                point,
                new Point3D(point2X, point2Y, point.Z)
            };
            return points;
        }

        /// <summary>
        /// Samples an arc of radius width around the origin in the z0 plane, from -MaxAngle to
        /// +MaxAngle. Because i runs from -10 to 10, there are 21 points spaced MaxAngle/10 apart
        /// (3.5° for the default 35°). It reads RudderCharacteristic.Value without a null check, so
        /// it may only run after Render's check.
        /// </summary>
        private List<Point3D> CreateCurvePath(double width)
        {
            double x0 = (OriginX * Length.Metre).Value;
            double y0 = (OriginY * Length.Metre).Value;
            double z0 = (OriginZ * Length.Metre).Value;
            List<Point3D> points = new List<Point3D>();
            int numOfpoints = 20;
            Angle step = RudderCharacteristic.Value.MaxAngle * 2 / numOfpoints;
            for (int i = -(numOfpoints / 2); i <= numOfpoints / 2; i++)
            {
                double angle = i * step.Value;
                var point = new Point3D(
                    x0 - width * System.Math.Cos(angle),
                    y0 + width * System.Math.Sin(angle),
                    z0);
                points.Add(point);
            }
            return points;
        }

        [DataMember]
        [RequiredReference]
        [Scriptable]
        public Reference<RudderCharacteristic> RudderCharacteristic
        {
            // Resolves the stored reference on every read before returning it.
            get 
            { 
                this.ResolveReference(ref rudderCharacteristic); 
                return rudderCharacteristic; 
            }
            set 
            { 
                SetReference(ref rudderCharacteristic, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(this.RudderCharacteristic)); 
            }
        }

        /// <summary>
        /// The characteristic is this rudder's only dependency.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return RudderCharacteristic;
        }

        /// <summary>
        /// After the base handling, a notifying RudderCharacteristic replaces the reference: a new
        /// reference is parsed from its Id and assigned through the setter, so SetReference and its
        /// flags run again.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);
            if (source is RudderCharacteristic changedCharacteristic)
            {
                this.RudderCharacteristic = Reference<RudderCharacteristic>.Parse(changedCharacteristic.Id);
            }
        }

        [DataMember]
        [Required]
        [Scriptable]
        public Length OriginX
        {
            get
            {
                return originX;
            }
            set
            {
                SetValue(ref originX, value, PropertyChangedFlags.AffectsResults, nameof(this.OriginX));
            }
        }

        [DataMember]
        [Required]
        [Scriptable]
        public Length OriginY
        {
            get
            {
                return originY;
            }
            set
            {
                SetValue(ref originY, value, PropertyChangedFlags.AffectsResults, nameof(this.OriginY));
            }
        }

        [DataMember]
        [Required]
        [Scriptable]
        public Length OriginZ
        {
            get
            {
                return originZ;
            }
            set
            {
                SetValue(ref originZ, value, PropertyChangedFlags.AffectsResults, nameof(this.OriginZ));
            }
        }

        /// <summary>
        /// Must be greater than zero; Render takes its square root to size the drawing.
        /// </summary>
        [DataMember]
        [GreaterThanZero]
        [Required]
        [Scriptable]
        public Area RudderArea
        {
            get
            {
                return rudderArea;
            }
            set
            {
                SetValue(ref rudderArea, value, PropertyChangedFlags.AffectsResults, nameof(this.RudderArea));
            }
        }

        [DataMember]
        [GreaterThanZero]
        [Required]
        [Scriptable]
        public double LiftCoefficient
        {
            get
            {
                return liftCoefficient;
            }
            set
            {
                SetValue(ref liftCoefficient, value, PropertyChangedFlags.AffectsResults, nameof(this.LiftCoefficient));
            }
        }

    }
}
