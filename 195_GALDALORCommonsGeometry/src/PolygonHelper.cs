/*
 * Computes measures of polygons given as point lists: the shoelace signed area and centroid in 2D,
 * plain vertex averages, and a 3D normal summed over a fan from the first vertex. It also turns a
 * ring of vertex indices into triangle index triples. GetArea and GetCentroid pair only entries i
 * and i + 1 with no wrap to the start. The closing edge therefore counts only if the list repeats
 * its first vertex at the end.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.Geometry
{
	public static class PolygonHelper
	{
		/// <summary>
		/// The result is signed, positive for counterclockwise order with Y up. Example: the closed
		/// unit square (0,0),(1,0),(1,1),(0,1),(0,0) gives terms 0, 1, 1, 0, which sum to 2 and
		/// halve to 1.
		/// </summary>
		public static double GetArea(IList<Point> polygon)
		{
			double area = 0.0;
			var N = polygon.Count;
			for (int i = 0; i + 1 < N; i++)
			{
				area += polygon[i].X * polygon[i + 1].Y - polygon[i + 1].X * polygon[i].Y;
			}
			return area * 0.5;
		}

		/// <summary>
		/// Uses the same cross term as GetArea, weighted by each edge's coordinate sums, with the
		/// same no-wrap rule.
		/// </summary>
		public static Point GetCentroid(IList<Point> polygon)
		{
			double area = 0.0;
			double cx = 0.0;
			double cy = 0.0;
			var N = polygon.Count;
			for (int i = 0; i + 1 < N; i++)
			{
				cx += (polygon[i].X + polygon[i + 1].X) * (polygon[i].X * polygon[i + 1].Y - polygon[i + 1].X * polygon[i].Y);
				cy += (polygon[i].Y + polygon[i + 1].Y) * (polygon[i].X * polygon[i + 1].Y - polygon[i + 1].X * polygon[i].Y);
				area += (polygon[i].X * polygon[i + 1].Y - polygon[i + 1].X * polygon[i].Y);
			}
			// Here area holds twice the signed area, so 6 * (area / 2) reduces to dividing
			// by 3 * area; a degenerate polygon yields infinity or NaN.
			return new Point(cx/3.0/area, cy/3.0/area);
		}

		/// <summary>
		/// Returns a vertex average, not an area centroid; an empty list skips the division and
		/// returns the origin.
		/// </summary>
		public static Point3D GetCenter(IList<Point3D> polygon)
		{
			double x = 0.0;
			double y = 0.0;
			double z = 0.0;
			foreach (var p in polygon)
			{
				x += p.X;
				y += p.Y;
				z += p.Z;
			}
			var N = polygon.Count;
			if (N != 0)
			{
				x /= N;
				y /= N;
				z /= N;
			}
			return new Point3D(x, y, z);
		}

		public static Point GetCenter(IList<Point> polygon)
		{
			double x = 0.0;
			double y = 0.0;
			foreach (var p in polygon)
			{
				x += p.X;
				y += p.Y;
			}
			var N = polygon.Count;
			if (N != 0)
			{
				x /= N;
				y /= N;
			}
			return new Point(x, y);
		}

		/// <summary>
		/// Fans out from polygon[0], so an empty list fails at the first index. The result's
		/// direction follows the vertex winding by the right-hand rule.
		/// </summary>
		public static Vector3D GetNormal(IList<Point3D> polygon)
		{
			double nx = 0.0;
			double ny = 0.0;
			double nz = 0.0;
			var p0 = polygon[0];
			for (int i = 1; i + 1 < polygon.Count; i++)
			{
				var p1 = polygon[i];
				var p2 = polygon[i + 1];
				var u = Vector3D.CrossProduct(p1 - p0, p2 - p0);
				// Cross products are summed unnormalized, so each fan triangle counts by its signed
				// area and degenerate triangles add nothing.
				nx += u.X;
				ny += u.Y;
				nz += u.Z;
			}
			var normal = new Vector3D(nx, ny, nz);
			normal.Normalize();
			return normal;
		}

		public static int TriangulatePolygon(IList<int> polygon, IList<int> indices)
		{
			return TriangulatePolygon(polygon, indices, false);
		}

		/// <summary>
		/// Appends the values stored in polygon, not their positions, to indices and returns the
		/// number of triangles added. With reverse set, the first and third corners swap, which
		/// flips the winding.
		/// </summary>
		public static int TriangulatePolygon(IList<int> polygon, IList<int> indices, bool reverse)
		{
			Action<int, int, int> AddTriangle =
				(a, b, c) => {
				indices.Add(polygon[reverse ? c : a]);
				indices.Add(polygon[b]);
				indices.Add(polygon[reverse ? a : c]);
			};

			var nv = polygon.Count;
			// Octagons and hexagons use fixed patterns of corner triangles plus an inner fill
			// instead of a fan. For example, the hexagon cuts 0-1-5, 1-2-3 and 3-4-5, then adds
			// 1-3-5.
			if (nv == 8)
			{
				AddTriangle(0, 1, 7);
				AddTriangle(1, 2, 3);
				AddTriangle(3, 4, 5);
				AddTriangle(5, 6, 7);
				AddTriangle(7, 1, 5);
				AddTriangle(3, 5, 1);
				return 6;
			}
			if (nv == 6)
			{
				AddTriangle(0, 1, 5);
				AddTriangle(1, 2, 3);
				AddTriangle(3, 4, 5);
				AddTriangle(1, 3, 5);
				return 4;
			}
			if (nv == 4)
			{
				AddTriangle(0, 1, 2);
				AddTriangle(2, 3, 0);
				return 2;
			}
			if (nv == 3)
			{
				AddTriangle(0, 1, 2);
				return 1;
			}
			{
				// Any other count fans from vertex 0 and yields nv - 2 triangles; below 3 vertices
				// the loop never runs and 0 is returned. The modulo never wraps, since i + 2 < nv.
				int count = 0;
				for (int i = 0; i + 2 < nv; i++)
				{
					var i1 = (i + 1) % nv;
					var i2 = (i + 2) % nv;
					AddTriangle(0, i1, i2);
					count++;
				}
				return count;
			}
		}
	}
}
