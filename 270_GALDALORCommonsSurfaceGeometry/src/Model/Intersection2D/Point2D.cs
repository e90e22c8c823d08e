/*
 * A 2D point that can store a separate normal for each segment it belongs to, with static helpers
 * that intersect two lines or two segments. The helpers place the points on the z = 0 plane and
 * pass them to Poly3D using the snap tolerance. The + and - operators combine coordinates into a
 * Vector2D.
 */
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

[Serializable]
public class Point2D : IPoint2D
{
	private readonly Dictionary<ISegment2D, Vector2D> _normals = new Dictionary<ISegment2D, Vector2D>();

	public Point2D()
	{
		X = 0.0;
		Y = 0.0;
		EditableMode = EditModeEnum.EditOff;
	}

	public Point2D(double x, double y)
	{
		X = x;
		Y = y;
		EditableMode = EditModeEnum.EditOff;
	}
	public bool IsUVNode { get; set; }

	public double X { get; set; }

	public double Y { get; set; }

	/// <summary>The point on the local plane, z = 0.</summary>
	public Point3D Get3DPoint() => new Point3D(X, Y, 0.0);

	public EditModeEnum EditableMode { get; set; }

	public double Nx { get; set; }

	public double Ny { get; set; }

	internal IReadOnlyDictionary<ISegment2D, Vector2D> Normals => _normals;
	/// <summary>
	/// Nx/Ny are used only while no per-segment normal has been added; after that, asking for an
	/// unregistered segment throws KeyNotFoundException from the dictionary indexer.
	/// </summary>
	public Vector2D GetNormal(ISegment2D seg2D)
	{
		if (_normals.Keys.Count <= 0)
			return new Vector2D(Nx, Ny);

		return _normals[seg2D];


	}

	public void AddNormal(ISegment2D seg2D, double nx, double ny)
	{

		// A repeated segment is ignored, so the first normal added for a segment is kept.
		if (!_normals.ContainsKey(seg2D))
		{
			_normals.Add(seg2D, new Vector2D { X = nx, Y = ny });
		}
	}

	public override string ToString()
	{
		return $"Point2D({X};{Y})";
	}

	public static bool IntersectTwoLines(IPoint2D p11, IPoint2D p12, IPoint2D p21, IPoint2D p22,
		out IPoint2D intersectionPoint)
	{
		return IntersectTwoLines(p11, p12, p21, p22, true, out intersectionPoint);
	}

	public static bool IntersectTwoLineSegments(IPoint2D p11, IPoint2D p12, IPoint2D p21, IPoint2D p22,
		out IPoint2D intersectionPoint)
	{
		return IntersectTwoLines(p11, p12, p21, p22, false, out intersectionPoint);
	}

	/// <summary>
	/// On success the result is a new Point2D built from the X and Y of the 3D intersection; on
	/// failure the out value is null.
	/// </summary>
	private static bool IntersectTwoLines(IPoint2D p11, IPoint2D p12, IPoint2D p21, IPoint2D p22,
		bool intersectInfiniteLines, out IPoint2D intersectionPoint)
	{
		Point3D linePoint1A1 = new Point3D(p11.X, p11.Y, 0.0);
		Point3D linePoint1A2 = new Point3D(p12.X, p12.Y, 0.0);
		Point3D linePoint1B1 = new Point3D(p21.X, p21.Y, 0.0);
		Point3D linePoint1B2 = new Point3D(p22.X, p22.Y, 0.0);

		Point3D interceptionPoint;

		// Since && binds tighter than ||, only the Poly3D call chosen by the flag runs; the other
		// side is skipped by short-circuiting.
		if (intersectInfiniteLines &&
		    Poly3D.IntersectTwoInfiniteLines(linePoint1A1, linePoint1A2, linePoint1B1, linePoint1B2, Tolerance.Snap,
			    out interceptionPoint) ||
		    !intersectInfiniteLines && Poly3D.IntersectTwoLineSegments(linePoint1A1, linePoint1A2, linePoint1B1,
			    linePoint1B2, Tolerance.Snap, out interceptionPoint, double.Epsilon))
		{
			intersectionPoint = new Point2D(interceptionPoint.X, interceptionPoint.Y);
			return true;
		}

		intersectionPoint = null;
		return false;
	}
	public static Vector2D operator +(Point2D vector1, Point2D vector2)
	{
		return new Vector2D(vector1.X + vector2.X, vector1.Y + vector2.Y);


	}
	/// <summary>
	/// Gives the displacement from vector2 to vector1, e.g. (3,4) - (1,2) = (2,2).
	/// </summary>
	public static Vector2D operator -(Point2D vector1, Point2D vector2)
	{
		return new Vector2D(vector1.X - vector2.X, vector1.Y - vector2.Y);

	}



}
