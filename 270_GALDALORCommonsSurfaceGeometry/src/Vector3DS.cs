/*
 * Serializable value-type 3D vector with plain double fields. Implicit conversions in both
 * directions let it stand in for the geometry library's Vector3D. Arithmetic and normalization are
 * either done directly on the fields or passed through a temporary Vector3D. Addition and
 * subtraction of two vectors return a Vector3D, not a Vector3DS.
 */
using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
	[Serializable]
	public struct Vector3DS
	{
		private double x;
		private double y;
		private double z;

		public Vector3DS(double x, double y, double z)
		{
			// Zeroes every field first, so the struct is fully assigned before the property
			// setters run.
			this = new Vector3DS();
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public double X
		{
			get { return this.x; }
			set { this.x = value; }
		}

		public double Y
		{
			get { return this.y; }
			set { this.y = value; }
		}

		public double Z
		{
			get { return this.z; }
			set { this.z = value; }
		}

		public OBBEBEX.One.Geometry.Vector3D ToVector3D()
		{
			return new Vector3D(x, y, z);
		}

		public static implicit operator OBBEBEX.One.Geometry.Vector3D(Vector3DS a)
		{
			return new Vector3D(a.x, a.y, a.z);
		}

		public static implicit operator Vector3DS(OBBEBEX.One.Geometry.Vector3D a)
		{
			return new Vector3DS
			{
				x = a.X,
				y = a.Y,
				z = a.Z
			};
		}

		public Double LengthSquared
		{
			get { return x * x + y * y + z * z; }
		}

		public double Length
		{
			get
			{
				return Math.Sqrt(LengthSquared);
			}
		}

		public static Vector3DS operator *(Vector3DS vector, double scalar)
		{
			return new Vector3DS
			{
				x = vector.x * scalar,
				y = vector.y * scalar,
				z = vector.z * scalar
			};
		}

		public static Vector3DS operator *(double scalar, Vector3DS vector)
		{
			return new Vector3DS
			{
				x = vector.x * scalar,
				y = vector.y * scalar,
				z = vector.z * scalar
			};
		}

		/// <summary>
		/// The result is the library Vector3D type; it only becomes a Vector3DS again if assigned
		/// through the implicit conversion.
		/// </summary>
		public static Vector3D operator +(Vector3DS vector1, Vector3DS vector2)
		{
			return new Vector3D(vector1.x + vector2.x, vector1.y + vector2.y, vector1.z + vector2.z);
		}

		public static Vector3D operator -(Vector3DS vector1, Vector3DS vector2)
		{
			return new Vector3D(vector1.x - vector2.x, vector1.y - vector2.y, vector1.z - vector2.z);
		}

		public static Point3D operator +(Vector3DS vector, Point3D point)
		{
			return new Point3D(vector.x + point.X, vector.y + point.Y, vector.z + point.Z);
		}

		public void Normalize()
		{
			Vector3D vector = new Vector3D(x, y, z);
			// Normalizes through the library type and writes the result back into this struct
			// through the implicit conversion.
			this = vector.Normalized();
		}

		public void Negate()
		{
			this = this * -1;
		}

		public double GetCoordinate(EnumCoordinate coordinate)
		{
			switch (coordinate)
			{
				case EnumCoordinate.X:
					return this.x;
				case EnumCoordinate.Y:
					return this.y;
				case EnumCoordinate.Z:
					return this.z;
				default:
					// Any coordinate other than X, Y or Z gives -1.0, which callers cannot tell
					// apart from a real component of -1.
					return -1.0d;
			}
		}

		public EnumCoordinate GetBiggestComponent()
		{	
			return Vector3DHelper.GetBiggestComponent(new Vector3D(X, Y, Z));
		}

		public static Vector3DS operator /(Vector3DS vector, double scalar)
		{
			// Only an exact zero is rejected; very small divisors still divide and can overflow to
			// infinity.
			if (scalar == 0)
			{
				throw new ArgumentOutOfRangeException("scalar");
			}
			return new Vector3DS
			{
				x = vector.x / scalar,
				y = vector.y / scalar,
				z = vector.z / scalar
			};
		}

		public static bool operator ==(Vector3DS a, Vector3DS b)
		{
			// Exact comparison, no epsilon is used here.
			return a.Equals(b);
		}

		public static bool operator !=(Vector3DS a, Vector3DS b)
		{
			return !a.Equals(b);
		}

		public bool Equals(Vector3DS vector)
		{
			// Uses double.Equals per component, so unlike the == operator on double, NaN is equal
			// to NaN here.
			return x.Equals(vector.x) && y.Equals(vector.y) && z.Equals(vector.z);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3DS ? Equals((Vector3DS)obj) : false;
		}

		public override int GetHashCode()
		{
			// XOR of the component hashes, so vectors with the same components in a different
			// order, like (1,2,3) and (3,2,1), hash the same.
			return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
		}

		public override string ToString()
		{
			return new Vector3D(x, y, z).ToString();
		}

        public string ToString(IFormatProvider provider)
        {
            return new Vector3D(x, y, z).ToString(provider);
        }

	}
}
