/*
 * Collects 2D polygons with pen thickness and colour, built either from PointF arrays or from 3D
 * polylines projected to X-Z, and keeps a bounding box that Add and Scale recompute. The profile
 * round-trips to XML through XmlSerializer, which writes the public fields. The private box is not
 * written, so it is rebuilt on the first read of BoundingBox after loading.
 */
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	[XmlRoot]
	public class ShipProfile
	{
		/// <summary>
		/// Empty doubles as "not computed", so a real box at the origin with zero size equals Empty
		/// and is recomputed on every read.
		/// </summary>
		RectangleF _boundingBox = RectangleF.Empty;
		public double SourceLbp;
		public double SourceD;
		public System.Collections.Generic.List<Polygon> PolygonList;
		public string Description = "";

		public ShipProfile()
		{
			PolygonList = new System.Collections.Generic.List<Polygon>();
		}

		public void Add(PointF[] points, Color color, float penThickness)
		{
			Polygon polygon = new Polygon();
			polygon.Points = points;
			polygon.PenThickness = penThickness;
			// Stored as "R;G;B" with alpha dropped; Color.Black gives "0;0;0".
			polygon.PenColorRGB = color.R + ";" + color.G + ";" + color.B;

			PolygonList.Add(polygon);

			UpdateBoundingBox();
		}

		/// <summary>
		/// Projects the polyline onto the X-Z plane and adds it as a new polygon
		/// to the polygon list.
		/// </summary>
		public void Add(PolyLine3D polyline, Color color, float penThickness)
		{
			Polygon polygon = new Polygon();
			// Needs a polyline with at least one point, because ToPolyLine2D returns null for an
			// empty one and ToArrayF is then called on that result.
			polygon.Points = polyline.ToPolyLine2D(Axis.Y).ToArrayF();
			polygon.PenThickness = penThickness;
			polygon.PenColorRGB = color.R + ";" + color.G + ";" + color.B;

			PolygonList.Add(polygon);

			UpdateBoundingBox();
		}

		/// <summary>
		///Method for adding polyline as polygon to the shipProfile
		/// </summary>
		public void Add(PolyLine3D polyline)
		{

			//Red=0 Green=0 Blue=0 Alpha=255 (0xFF).
			// Default parameters for adding polylines as polygons
			this.Add(polyline, Color.Black, 1.0f);
		}

		public void Scale(float fx, float fy)
		{
			foreach(Polygon poly in PolygonList)
			{
				for (int i = 0; i < poly.Points.Length; i++)
				{
					// PointF is a struct, so the element is copied, scaled and written back;
					// scaling pc alone would leave the array unchanged.
					PointF pc = poly.Points[i];
					pc.X *= fx;
					pc.Y *= fy;
					poly.Points[i] = pc;
				}
			}
			// The source dimensions use the same factors so they stay in step with the points.
			SourceLbp *= fx;
			SourceD *= fy;
			UpdateBoundingBox();
		}

		/// <summary>
		/// Gets the bounding box of the profile.
		/// </summary>
		public RectangleF BoundingBox
		{
			get
			{
				if (_boundingBox == RectangleF.Empty)
				{
					UpdateBoundingBox();
				}
				return _boundingBox;
			}
		}
		
		private void UpdateBoundingBox()
		{
			if (PolygonList.Count == 0)
			{
				_boundingBox = RectangleF.Empty;
				return;
			}
			float minX = float.MaxValue;
			float minY = float.MaxValue;
			float maxX = float.MinValue;
			float maxY = float.MinValue;

			foreach(Polygon poly in PolygonList)
			{
				foreach(PointF pc in poly.Points)
				{
					if (pc.X < minX) minX = pc.X;
					if (pc.Y < minY) minY = pc.Y;
					if (pc.X > maxX) maxX = pc.X;
					if (pc.Y > maxY) maxY = pc.Y;
				}
			}

			// Top is the smallest Y: points (0, 0) and (10, 5) give X 0, Y 0, Width 10, Height 5.
			_boundingBox = RectangleF.FromLTRB(minX, minY, maxX, maxY);
		}

		public void WriteXML(string file)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(ShipProfile));
			TextWriter writer = new StreamWriter(file);
			serializer.Serialize(writer, this);
			writer.Close();
		}

		public static ShipProfile ReadXML(string file)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(ShipProfile));
			TextReader reader = new StreamReader(file);
			ShipProfile result;
			result = (ShipProfile)serializer.Deserialize(reader);
			reader.Close();
			return result;

		}
	}
}
