/*
 * Represents a named mass at a centre of gravity; the + operator merges two masses into one at
 * their combined centre, and Transform moves the centre through a matrix.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Belvara.Commons.Hydro.ExecutionModel
{
    public class MassInfo
    {
        public Mass Mass { get; set; }
        public string Name { get; set; }
        public Position3D CenterOfGravity { get; set; }

        public static MassInfo operator +(MassInfo a, MassInfo b)
        {
            var mass = a.Mass + b.Mass;
            // The weight is b's share of the total mass. For example, a=2 at x=0 and b=6 at x=4
            // give w=0.75, so the merged x is 0+4*0.75=3.
            var w = b.Mass / mass;
            Point3D p = a.CenterOfGravity.ToPoint3D(), q = b.CenterOfGravity.ToPoint3D();
            return new MassInfo { Mass = mass, Name = a.Name, CenterOfGravity = new Position3D(p.X + (q.X - p.X) * w, p.Y + (q.Y - p.Y) * w, p.Z + (q.Z - p.Z) * w) };
        }

        public void Transform(Matrix3D transform)
        {
            var p = transform.Transform(CenterOfGravity.ToPoint3D());
            CenterOfGravity = new Position3D(p.X, p.Y, p.Z);
        }

        public override string ToString()
        {
            return $"{Name}: {Mass} at {CenterOfGravity}";
        }
    }
}
