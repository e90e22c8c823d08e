using System;
using System.Xml.Serialization;
using GALDALOR.ShipRules.Common;
using Guid=System.Runtime.InteropServices.GuidAttribute;
using ClassInterface=System.Runtime.InteropServices.ClassInterfaceAttribute;
using ClassInterfaceType=System.Runtime.InteropServices.ClassInterfaceType;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	/// <summary>
	/// Summary description for MPoint.
	/// </summary>
	[Guid("84BD27A1-FA70-4d6c-B76E-D9DAF5897509")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[RuleInterfaceVisible("Point", "object", false, "Point")]
	public class MPoint : MPilotObject
	{
		// Instance fields

		/// <summary>
		/// This field is the <see cref="Y"/> property.
		/// </summary>
		private double _y;
		/// <summary>
		/// This field is the <see cref="Z"/> property.
		/// </summary>
		private double _z;
			

		// Constructors

		public MPoint()
		{
		}
    /// <summary>
    /// Sets the coordinates through the Y and Z properties.
    /// </summary>
    public MPoint(double y, double z)
    {
      Y = y;
      Z = z;
    }

		/// <summary>
		/// p must be non-null. The coordinates are copied, so later changes to p do not affect this
		/// point.
		/// </summary>
		public MPoint(MPoint p)
		{
			Y = p.Y;
			Z = p.Z;
		}

		// Public methods
		public void SetCoordinates(MPoint p)
		{			
			Y = p.Y;
			Z = p.Z;
		}
		public void SetCoordinates(double y, double z)
		{
			Y = y;
			Z = z;
		}

		/// <summary>
		/// Distance between 2 points
		/// </summary>
		/// <param name="p">Point to measure distance to.</param>
    /// <returns>
    /// Distance to the given point.
    /// </returns>
		public double Distance(MPoint p)
		{
			// p must be non-null.
			return Distance(p.Y, p.Z);
		}

		/// <summary>
		/// Distance to the point given by its coordinates.
		/// </summary>
		/// <param name="y">y-coordinate.</param>
		/// <param name="z">z-coordinate.</param>
		/// <returns>Distance.</returns>
		public double Distance(double y, double z)
		{
			double dY = Y - y;
			double dZ = Z - z;
			// Plain Euclidean distance in the y-z plane, e.g. from (0, 0) to (3, 4) it is 5.
			return Math.Sqrt(dY * dY + dZ * dZ);
		}

		/// <summary>
		/// Vector angle.
		/// </summary>
		/// <param name="p1">p1.</param>
		/// <param name="p3">p3.</param>
		/// <returns>Angle</returns>
		public double VectorAng(MPoint p1, MPoint p3)
		{
			// This point is the middle point, between p1 and p3.
			return MCurLib.vectorAng(p1, this, p3);
		}

    /// <summary>
    /// Returns a point at a vector sum of pt1 and pt2
    /// </summary>
    /// <param name="pt1">Point 1</param>
    /// <param name="pt2">Point 2</param>
    /// <returns>New point at calculated vector position.</returns>
    public static MPoint operator +(MPoint pt1, MPoint pt2)
    {
      // Adds the coordinates pairwise into a new point, leaving both operands unchanged.
      return new MPoint(pt1.Y + pt2.Y, pt1.Z + pt2.Z);
    }

    /// <summary>
    /// Returns the position vector of pt scaled by scalar.
    /// </summary>
    /// <param name="pt">Point</param>
    /// <param name="scalar">Vector scalar</param>
    /// <returns>new position vector</returns>
    public static MPoint operator *(MPoint pt, double scalar)
    {
      // Scales about the origin, e.g. (2, -3) x 1.5 gives (3, -4.5).
      return new MPoint(pt.Y * scalar, pt.Z * scalar);
    }

    // Properties

    /// <summary>
    /// Y-coordinate. (Old name: y).
    /// </summary>
    [XmlElement("y")]
	[RuleInterfaceVisible("Y", "double", false, "y-coordinate")]
    public double Y
    {
      // Serialized under the element name "y".
      get { return _y; }
      set { _y = value; }
    }

    /// <summary>
    /// Z-coordinate. (Old name: z).
    /// </summary>
    [XmlElement("z")]
	[RuleInterfaceVisible("Z", "double", false, "z-coordinate")]
	public double Z
    {
      // Serialized under the element name "z".
      get { return _z; }
      set { _z = value; }
    }

		public override string ToString()
		{
			return "MPoint: " + _y.ToString() + " / " + _z.ToString();
		}
	}
}
