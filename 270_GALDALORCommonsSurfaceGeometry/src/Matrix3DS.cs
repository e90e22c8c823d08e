using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
	/// <summary>
	/// A serialisable value copy of Matrix3D that converts implicitly in both directions.
	/// Built from axis vectors, its rows are the axes, so local (1, 0, 0) maps to the first one.
	/// </summary>
	[Serializable]
	public struct Matrix3DS
	{
		private Matrix3D matrix;

		public static Matrix3DS Identity => new Matrix3DS { matrix = Matrix3D.Identity };

		/// <summary>
		/// Rotation by angle (radians) about the axis through centre.
		/// </summary>
		public static Matrix3DS Rotation(Vector3D axis, double angle, Point3D centre)
		{
			var rotation = Matrix3D.Rotation(new Quaternion(axis, angle * 180.0 / Math.PI));
			return new Matrix3DS { matrix = Matrix3D.Translation(-centre.X, -centre.Y, -centre.Z) * rotation * Matrix3D.Translation(centre.X, centre.Y, centre.Z) };
		}

		public Matrix3DS(Vector3D u, Vector3D v) : this(u, v, Vector3D.CrossProduct(u, v))
		{
		}

		public Matrix3DS(Vector3D u, Vector3D v, Vector3D w)
		{
			matrix = Matrix3D.FromVectorsAndOffset(u, v, w, new Vector3D(0, 0, 0));
		}

		public double OffsetX { get => matrix.OffsetX; set => matrix.OffsetX = value; }
		public double OffsetY { get => matrix.OffsetY; set => matrix.OffsetY = value; }
		public double OffsetZ { get => matrix.OffsetZ; set => matrix.OffsetZ = value; }

		public double M11 => matrix.M11;
		public double M12 => matrix.M12;
		public double M13 => matrix.M13;
		public double M21 => matrix.M21;
		public double M22 => matrix.M22;
		public double M23 => matrix.M23;

		public void Invert() => matrix.Invert();

		/// <summary>
		/// Appends the rotation, as Matrix3D.Rotate does.
		/// </summary>
		public void Rotate(Quaternion quaternion) => matrix = matrix * Matrix3D.Rotation(quaternion);

		public Point3D Transform(Point3D p) => matrix.Transform(p);

		public Vector3D Transform(Vector3D v) => matrix.Transform(v);

		public Matrix3DS Inverse() => new Matrix3DS { matrix = matrix.Inverse() };

		public static implicit operator Matrix3D(Matrix3DS m) => m.matrix;

		public static implicit operator Matrix3DS(Matrix3D m) => new Matrix3DS { matrix = m };
	}
}
