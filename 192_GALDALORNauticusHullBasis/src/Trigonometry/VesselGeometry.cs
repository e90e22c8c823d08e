/*
 * Holds a vessel outline as a list of 2D sections, each with a plane, a position along that
 * plane's axis and drawable polygons. Sections come from hull geometry queries or from a generated
 * simple ship. The Get methods look a section up by plane within ±10 of a position. When none
 * matches, AddIntersection builds one and appends it. For symmetric use, they either drop a second
 * polygon or clip a single outline to Y above zero. Scale rescales every section from the stored
 * source dimensions to a target ship, and WriteXML/ReadXML persist the public fields with
 * XmlSerializer.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	#region VesselGeometry
	/// <summary>
	/// XmlSerializer needs the public parameterless constructor. It only writes public fields, so
	/// cached bounding boxes inside sections are not persisted.
	/// </summary>
	[XmlRoot]
	public class VesselGeometry
	{
		/// <summary>
		/// Representation of the geometry of a vessel. This could be 2D or 3D and might need to be scaled in order to fit a specific vessel profile.
		/// </summary>
		public VesselGeometry()
		{
			// Capacity two matches the buttock and deck that both factory methods add first.
			Sections = new List<VesselSection>(2);
		}

		/// <summary>
		/// Source dimensions that the stored coordinates correspond to. Scale divides the target
		/// dimensions by these and then overwrites them. The factory methods store them as given,
		/// while the point coordinates are 1000 times larger.
		/// </summary>
		public double SourceLbp;    // Length between perpendiculars
		public double SourceD;      // Depth
		public double SourceB;      // Beem
		public string Description = "";

		/// <summary>
		/// Key passed to HullGeometry by AddIntersection; within this code only ReadHullGeometry
		/// sets it.
		/// </summary>
		public string vesselID;

		/// <summary>
		/// By the factory methods' convention, index 0 is the buttock at centre line and index 1 is
		/// the deck. AddIntersection appends further sections after these.
		/// </summary>
		public List<VesselSection> Sections;

		public void Add(VesselSection section)
		{
			Sections.Add(section);
		}

		public VesselSection GetButtockAtCL()
		{
			// Relies on the convention that index 0 holds the buttock.
			if (Sections.Count < 1)
				throw new ApplicationException("Buttock at CL is not defined in vessel geometry.");

			return Sections[0];
		}

		public VesselSection GetDeckCorner( bool isSymmetric)
		{
			if (Sections.Count < 2)
				throw new ApplicationException("Deck lines are not defined in vessel geometry.");

			// Returns the stored deck section itself, so the symmetric reduction below changes
			// Sections[1] permanently and later calls see the reduced outline.
			VesselSection s = Sections[1];
			if (isSymmetric)
			{
				// With two deck curves, the second is discarded and the first is closed by
				// repeating its first point.
				if (s.PolygonList.Count == 2)
				{
					s.PolygonList.RemoveAt(1);
					Color col = s.PolygonList[0].PenColor;
					Single thickness = s.PolygonList[0].PenThickness;
					List<PointF> points = new List<PointF>();

					points.AddRange(s.PolygonList[0].Points);
					points.Add(new PointF((float)points[0].X,(float)points[0].Y));

					s.PolygonList.Clear();
					s.Add(points.ToArray(), col, thickness);
					s.UpdateBoundingBox();
				}
				else if (s.PolygonList.Count == 1)
				{
					// A single outline is clipped so only points with Y above -0.0001 remain.
					// Crossing points on Y = 0 are inserted where the outline passes between
					// clearly negative and clearly positive Y.
					Color col = s.PolygonList[0].PenColor;
					Single thickness = s.PolygonList[0].PenThickness;
					List<PointF> points = new List<PointF>();

					PointF first = s.PolygonList[0].Points[0];
					bool first_outside = true;
					if (first.Y > -0.0001)
					{
						points.Add(new PointF(first.X, first.Y));
						first_outside = false;
					}
					PointF last = first;
					bool last_outside = first_outside;
					// first_outside tracks whether the previous point lay below the cut, so each
					// segment is classified from its two end states.
					for (int idx = 1; idx < s.PolygonList[0].Points.GetLength(0); idx ++)
					{
						PointF p = s.PolygonList[0].Points[idx];
						if (p.Y > -0.0001)
						{
							// Entering from outside: the crossing is found by linear
							// interpolation. For example, last (0,-10) and p (10,30) give t =
							// |-10/40| = 0.25, so the crossing is (2.5, 0).
							if (first_outside && p.Y > 1.0)
								points.Add(new PointF((float) (Math.Abs(last.Y/ (p.Y - last.Y)) * (p.X - last.X) + last.X),(float)0.0));
							points.Add(new PointF(p.X, p.Y));
							first_outside = false;
						}
						else
						{
							// Leaving to outside adds a crossing only when the segment runs from Y
							// above 1 to Y below -1; shallower crossings are not interpolated.
							if (!first_outside && p.Y < -1.0 && last.Y > 1.0)
								points.Add(new PointF((float) (Math.Abs(last.Y/(p.Y - last.Y)) * (p.X - last.X) + last.X),(float)0.0));
							first_outside = true;
						}
						last = p;
					}
					// last_outside still holds the first point's state. This block treats the
					// closing segment from the last point back to the first, interpolating from
					// the first point.
					if (last.Y > -0.0001) // gresser feilen om det forekommer her
					{
						if (last_outside && last.Y > 1.0)
							points.Add(new PointF((float) (Math.Abs(first.Y/(last.Y - first.Y)) * (last.X - first.X) + first.X),(float)0.0));
					}
					else if (!last_outside && last.Y < -1.0 && first.Y > 1.0)
						points.Add(new PointF((float) (Math.Abs(first.Y/(last.Y - first.Y)) * (last.X - first.X) + first.X),(float)0.0));
					// Closes the clipped polygon by repeating its first kept point.
					points.Add(new PointF(points[0].X, points[0].Y));
					s.PolygonList.Clear();
					s.Add(points.ToArray(), col, thickness);
					s.UpdateBoundingBox();
				}
			}
			return s;
		}
	
		/// <summary>
		/// Matches a Y-plane section whose position lies strictly within ±10 of the request.
		/// Otherwise it builds one via AddIntersection, which can return null.
		/// </summary>
		public VesselSection GetButtock(double position)
		{
			VesselSection buttock = null;
			foreach (VesselSection s in Sections)
			{
				// section with same CL coordinate
				if (s.Plane == Axis.Y && s.Position > position - 10.0 && s.Position < position + 10.0)
				{
					buttock = s;
					break;
				}
			}

			if (buttock == null) // find it from corresponding points
			{
				buttock = AddIntersection(Axis.Y, position);
			}

			return buttock;
		}

		/// <summary>
		/// Same lookup as GetButtock for the Z plane, followed by the same symmetric reduction as
		/// GetDeckCorner.
		/// </summary>
		public VesselSection GetWaterplate(double position, bool isSymmetric)
		{
			VesselSection wp = null;
			foreach (VesselSection s in Sections)
			{
				// section with same CL coordinate
				if (s.Plane == Axis.Z && s.Position > position - 10.0 && s.Position < position + 10.0)
				{
					wp = s;
					break;
				}
			}

			if (wp == null) // find it from corresponding points
			{
				wp = AddIntersection(Axis.Z, position);
			}

			if (isSymmetric && wp != null)
			{
				// With two polygons, the stored section is reduced and closed in place.
				if (wp.PolygonList.Count == 2)
				{
					wp.PolygonList.RemoveAt(1);
					Color col = wp.PolygonList[0].PenColor;
					Single thickness = wp.PolygonList[0].PenThickness;
					List<PointF> points = new List<PointF>();

					points.AddRange(wp.PolygonList[0].Points);
					points.Add(new PointF((float)points[0].X,(float)points[0].Y));

					wp.PolygonList.Clear();
					wp.Add(points.ToArray(), col, thickness);
					wp.UpdateBoundingBox();
				}
				else if (wp.PolygonList.Count == 1 && wp.PolygonList.Count > 0)
				{
					// With one polygon, a new clipped section is returned instead. It is not added
					// to Sections, so the stored waterplate keeps its full outline.
					VesselSection halfWp = new VesselSection();
					halfWp.Plane = wp.Plane;
					halfWp.Position = wp.Position;
					Sections[1].Description = wp.Description;
					List<PointF> points = new List<PointF>();
					PointF first = wp.PolygonList[0].Points[0];
					bool first_outside = true;
					if (first.Y > -0.0001)
					{
						points.Add(new PointF(first.X, first.Y));
						first_outside = false;
					}
					PointF last = first;
					bool last_outside = first_outside;
					// Same clipping and Y = 0 interpolation as in GetDeckCorner.
					for (int idx = 1; idx < wp.PolygonList[0].Points.GetLength(0); idx ++)
					{
						PointF p = wp.PolygonList[0].Points[idx];
						if (p.Y > -0.0001)
						{
							if (first_outside && p.Y > 1.0)
								points.Add(new PointF((float) (Math.Abs(last.Y/ (p.Y - last.Y)) * (p.X - last.X) + last.X),(float)0.0));
							points.Add(new PointF(p.X, p.Y));
							first_outside = false;
						}
						else
						{
							if (!first_outside && p.Y < -1.0 && last.Y > 1.0)
								points.Add(new PointF((float) (Math.Abs(last.Y/(p.Y - last.Y)) * (p.X - last.X) + last.X),(float)0.0));
							first_outside = true;
						}
						last = p;
					}
					if (last.Y > -0.0001) // gresser feilen om det forekommer her
					{
						if (last_outside && last.Y > 1.0)
							points.Add(new PointF((float) (Math.Abs(first.Y/(last.Y - first.Y)) * (last.X - first.X) + first.X),(float)0.0));
					}
					else if (!last_outside && last.Y < -1.0 && first.Y > 1.0)
						points.Add(new PointF((float) (Math.Abs(first.Y/(last.Y - first.Y)) * (last.X - first.X) + first.X),(float)0.0));
					points.Add(new PointF(points[0].X, points[0].Y));
					halfWp.Add(points.ToArray(), wp.PolygonList[0].PenColor, wp.PolygonList[0].PenThickness);
					halfWp.UpdateBoundingBox();
					return halfWp;

				}
			}
			return wp;
		}

		/// <summary>
		/// Looks up an X-plane section within ±10, or builds one, and for symmetric use removes the
		/// second polygon in place without adding a closing point.
		/// </summary>
		public VesselSection GetSection(double position, bool isSymmetric)
		{
			VesselSection s = null;
			foreach (VesselSection sx in Sections)
			{
				// section with same CL coordinate
				if (sx.Plane == Axis.X && sx.Position > position - 10.0 && sx.Position < position + 10.0)
				{					
					s = sx;
					if (isSymmetric && s.PolygonList.Count == 2)
					{
						s.PolygonList.RemoveAt(1);
						s.UpdateBoundingBox();
					}

					break;
				}
			}

			if (s == null) // find it from corresponding points sections
			{
				s = AddIntersection(Axis.X, position);
				// For sections built by AddIntersection from two polylines, index 1 holds the
				// polygon from pl[0], so pl[1]'s polygon is the one kept.
				if (isSymmetric && s != null && s.PolygonList.Count == 2)
				{
					s.PolygonList.RemoveAt(1);
					s.UpdateBoundingBox();
				}

			}

			return s;
		}

		/// <summary>
		/// Factors are target over source. For example, SourceLbp 100 and shipLbp 200 give an X
		/// factor of 2. A zero source dimension yields an infinite or NaN factor.
		/// </summary>
		public void Scale(double shipLbp, double shipB, double shipD)
		{
			float xScaleFactor = (float)(shipLbp/SourceLbp);    // scalefactor in x direction
			float yScaleFactor = (float)(shipB/SourceB);       // scalefactor in y direction
			float zScaleFactor = (float)(shipD/SourceD);     // scalefactor in z direction

			if (Sections != null)
			{
				foreach (VesselSection s in Sections)
				{
					// A section whose Plane is not X, Y or Z throws here, leaving the sections
					// already processed scaled.
					s.Scale(xScaleFactor,yScaleFactor,zScaleFactor);
				}
			}

			// Storing the new dimensions makes a repeat call with the same target use factors of
			// 1.
			SourceLbp = shipLbp;
			SourceD = shipD;
			SourceB = shipB;
		}


		/// <summary>
		/// Serializes the public fields, including every section's polygons, to the given path.
		/// </summary>
		public void WriteXML(string file)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(VesselGeometry));
			TextWriter writer = new StreamWriter(file);
			serializer.Serialize(writer, this);
			writer.Close();
		}

		/// <summary>
		/// Deserialized sections start with an empty bounding box, which the BoundingBox getter
		/// computes on first use.
		/// </summary>
		public static VesselGeometry ReadXML(string file)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(VesselGeometry));
			TextReader reader = new StreamReader(file);
			VesselGeometry g = (VesselGeometry)serializer.Deserialize(reader);
			reader.Close();
			return g;
		}


		/// <summary>
		/// Queries HullGeometry for the given plane and position, converts the result to 2D
		/// polygons and appends the new section so later lookups within ±10 find it.
		/// </summary>
		public VesselSection AddIntersection(Axis plane, double position)
		{
			try
			{
				VesselSection v = new VesselSection();
				v.Plane = plane;
				v.Position = position;

				if (plane == Axis.X)
				{
					v.Description = "Section at " + position.ToString();
					string errorText;
					PolyLine3DList pl = HullGeometry.GetSection(this.vesselID, position, out errorText);
					// A reported error, no polylines, or a first polyline with fewer than 4 points
					// counts as failure.
					if (errorText.Length > 0 || pl.Count < 1 || pl[0].Count < 4)
						throw new ApplicationException("Failed to create section from vessel geometry.");

					List<PointF> points = new List<PointF>();
					// When two polylines come back, the one from pl[1] is added first and becomes
					// polygon 0.
					if (pl.Count == 2)
					{
						points.AddRange(pl[1].ToPolyLine2D(Axis.X).ToArrayF());
						v.Add(points.ToArray(),Color.Gray,0.3f);
						points = new List<PointF>();
					}

					points.AddRange(pl[0].ToPolyLine2D(Axis.X).ToArrayF());
					v.Add(points.ToArray(), Color.Gray, 0.3f);
			
					Add(v);
				}
				else if (plane == Axis.Y)
				{
					v.Description = "Buttock at " + position.ToString();
					string errorText;
					PolyLine3DList pl = HullGeometry.GetButtock(this.vesselID, position, double.MinValue, double.MaxValue, out errorText);
					if (errorText.Length > 0 || pl.Count < 1 || pl[0].Count < 4)
						throw new ApplicationException("Failed to create buttock from vessel geometry.");

					// This Add overload projects with Axis.Y to get the 2D points.
					v.Add(pl[0], Color.Gray, 0.3f);
			
					Add(v);
				}
				else if (plane == Axis.Z)
				{
					v.Description = "Deck at " + position.ToString();
					string errorText;
					PolyLine3DList pl = HullGeometry.GetWaterplate(this.vesselID, position, double.MinValue, double.MaxValue, out errorText);
					// The waterplate query must return exactly one polyline.
					if (errorText.Length > 0 || pl.Count != 1 || pl[0].Count < 4)
						throw new ApplicationException("Failed to create water plate from vessel geometry.");

					List<PointF>	points = new List<PointF>();
					points.AddRange(pl[0].ToPolyLine2D(Axis.Z).ToArrayF());
					v.Add(points.ToArray(), Color.Gray, 0.3f);

					if (pl.Count == 2)
					{
						points = new List<PointF>();
						for (int i= pl[1].Count-1;i >= 0; i--)
						{
							points.Add(new PointF((float) pl[1][i].X, (float) pl[1][i].Y));
						}
						v.Add(points.ToArray(), Color.Gray, 0.3f);
					}

					Add(v);
				}
				// For planes other than X, Y or Z, an empty section is returned and not added.
				return v;
			}
			catch 
			{
				// Any exception, including the validation failures above, yields null.
				return null;
			}
		}

		/// <summary>
		/// Returns null when the vessel is unknown or when the centre-line buttock or deck corner
		/// curves fail the same validation as AddIntersection. Otherwise it builds the two
		/// conventional sections.
		/// </summary>
		public static VesselGeometry ReadHullGeometry(string vesselID, double lbp, double b, double d)
		{

			if (!HullGeometry.Exist(vesselID))
				return null;

			string errorText;
			PolyLine3DList pl = HullGeometry.GetButtock(vesselID, 0.0, double.MinValue, double.MaxValue,out errorText);
			if (errorText.Length > 0 || pl.Count != 1 || pl[0].Count < 4)
				return null;

			PolyLine3DList plDecks = HullGeometry.CreateDeckCornerCurves(vesselID, out errorText);
			if (errorText.Length > 0 || plDecks.Count < 1 || plDecks[0].Count < 4)
				return null;

			VesselGeometry vg = new VesselGeometry();
			
			VesselSection buttockAt0 = new VesselSection();
			VesselSection deck = new VesselSection();

			vg.vesselID = vesselID;
			vg.SourceLbp= lbp;
			vg.SourceD	= d;
			vg.SourceB	= b;

			vg.Description = "From hull geometry (NHM) " 
							+ System.DateTime.Now.ToString();
					
			// The sections are referenced from the list before they are filled, so the additions
			// below are visible through Sections.
			vg.Add(buttockAt0);
			vg.Add(deck);

			// buttock
			buttockAt0.Plane = Axis.Y;
			buttockAt0.Position = 0.0;
			buttockAt0.Description = "Buttock at 0";
			buttockAt0.Add(pl[0],Color.Black,0.3f);	
			
			// deck
			deck.Plane = Axis.Z;
			deck.Position = 0.0;
			deck.Description = "Deck";

			// Main deck curve at deck
			List<PointF>	points = new List<PointF>();
			points.AddRange(plDecks[0].ToPolyLine2D(Axis.Z).ToArrayF());
			deck.Add(points.ToArray(), Color.Black, 0.3f);

			if (plDecks.Count == 2)
			{
				points = new List<PointF>();
				// The second deck curve is added with its points reversed, keeping only X and Y.
				for (int i=plDecks[1].Count-1;i >= 0; i--)
				{
					points.Add(new PointF((float) plDecks[1][i].X, (float) plDecks[1][i].Y));
				}
				deck.Add(points.ToArray(), Color.Black, 0.3f);
			}

			return vg;
		}

		/// <summary>
		/// Builds a simple outline scaled by 1000 from the given dimensions. For example, lbp 100
		/// and d 20 give a buttock through (0,20000), (0,2500), (2500,0), (87500,0), (90000,2500),
		/// (100000,20000) and back to the start.
		/// </summary>
		public static VesselGeometry MakeDummyShip(double lbp, double b, double d)
		{
			VesselGeometry vg = new VesselGeometry();

			VesselSection buttockAt0 = new VesselSection();
			VesselSection deck = new VesselSection();

			vg.SourceLbp= lbp;
			vg.SourceD	= d;
			vg.SourceB	= b;

			vg.Description = "Autogenerated " + System.DateTime.Now.ToString();
					
			vg.Add(buttockAt0);
			vg.Add(deck);

			// buttock
			float hullLbp	= (float) lbp*1000.0f;
			float hullD  = (float)d*1000.0f;
			// The bend offset is one eighth of the scaled depth and is reused for the deck
			// corners.
			float ofs = hullD/8.0f;

		
			// some noodles near the fantail
			PointF[] buttock = new PointF[7] 
						{new PointF(0.0f, hullD), // keel at aftm
						new PointF(0.0f, ofs), // just above
						new PointF(ofs, 0.0f), // at first bend
						new PointF(hullLbp - hullD/2.0f - ofs, 0.0f), // just before next bend
						new PointF(hullLbp - hullD/2.0f, ofs), // at next bend
						new PointF(hullLbp, hullD), // at stem
						new PointF(0.0f, hullD)}; // close the polyline

			buttockAt0.Plane = Axis.Y;
			buttockAt0.Position = 0.0;
			buttockAt0.Description = "Buttock at 0";
			buttockAt0.Add(buttock, Color.Black,0.4f);	
			
			// deck
			float hullB	= (float) b*1000.0f;
			// With b 30 the deck outline spans Y from -15000 to 15000 and narrows to the stem at
			// (hullLbp, 0).
			float	half		= hullB/2.0f;

			PointF[] deckOfs = new PointF[8] 
							   {  new PointF(0.0f,        half-ofs),  // press with the fantail
								  new PointF(0.0f,        -half+ofs), // wake up!
								  new PointF(ofs,         -half),      // bend down
								  new PointF(hullLbp-half/2.0f , -half),      // by the parallel
								  new PointF(hullLbp,     0.0f),       // at stem
								  new PointF(hullLbp -half/2.0f, half),       // in at forecastle
								  new PointF(ofs , half),               // by the fantail
								  new PointF(0.0f,        half-ofs) };  // close it

			deck.Plane = Axis.Z;
			deck.Position = 0.0;
			deck.Description = "Deck";

			deck.Add(deckOfs, Color.Black, 0.4f);

			return vg;
		}
	}

	#endregion VesselGeometry

	#region VesselSection
	/// <summary>
	/// A 2D cut through the vessel. Plane names the axis normal to the cut and Position the cut's
	/// coordinate along that axis.
	/// </summary>
	public class VesselSection
	{
		/// <summary>
		/// Scale multiplies this by the factor for the Plane axis.
		/// </summary>
		public double Position;
		public string Description = "";
		public List<Polygon> PolygonList;
		/// <summary>
		/// Must be X, Y or Z before Scale is called, and lookups match sections by this value.
		/// </summary>
		public Axis Plane = Axis.Undefined;
		/// <summary>
		/// RectangleF.Empty marks the box as not yet computed.
		/// </summary>
		private RectangleF _boundingBox = RectangleF.Empty;

		/// <summary>
		/// Representation of a section of geometry
		/// </summary>
		/// <remarks>
		/// Implemented in 2D
		/// </remarks>
		public VesselSection()
		{
			PolygonList = new List<Polygon>();
			Position = 0;
		}

		/// <summary>
		/// Add a polygon with a given color and a given line thickness for drawing.
		/// </summary>
		/// <param name="points"></param>
		/// <param name="color"></param>
		/// <param name="penThickness"></param>
		/// <remarks></remarks>
		public void Add(PointF[] points, Color color, float penThickness)
		{
			// The polygon keeps the passed array itself, so Scale later changes the caller's
			// points too. Only R, G and B go into PenColorRGB.
			Polygon p = new Polygon();
			p.Points = points;
			p.PenThickness = penThickness;
			p.PenColorRGB = color.R.ToString() + ";" + color.G.ToString() + ";" + color.B.ToString();
			PolygonList.Add(p);
			this.UpdateBoundingBox();
		}

		public void Add(PolyLine3D polyline, Color color, float penThickness)
		{
			Polygon p = new Polygon();
			// Projects with Axis.Y whatever this section's Plane is.
			p.Points = polyline.ToPolyLine2D(Axis.Y).ToArrayF();
			p.PenThickness = penThickness;
			p.PenColorRGB = color.R.ToString() + ";" + color.G.ToString() + ";" + color.B.ToString();
			PolygonList.Add(p);
			this.UpdateBoundingBox();
		}

		public void Add(PolyLine3D polyline)
		{
			Add(polyline, Color.Black, 1.0f);
		}

		/// <summary>
		/// Scale the polyline.
		/// Coordinates in X, Y, Z
		/// </summary>
		/// <param name="fx">Scalefactor in x-direction</param>
		/// <param name="fy">Scalefactor in y-direction</param>
		/// <param name="fz">Scalefactor in z-direction</param>
		public void Scale(float fx, float fy, float fz)
		{
			// i tilde coordinates (the plane translated to xy plane aka. top view)
			float tx, ty, tp;

			// translate to xy plane
			if (this.Plane == Axis.X)
			{
				// y-z => x-y
				tx = fy;
				ty = fz;
				tp = fx;
			}
			else if (this.Plane == Axis.Y)
			{
				// x-z => x-y
				tx = fx;
				ty = fz;
				tp = fy;
			}
			else if (this.Plane == Axis.Z)
			{
				// x-y => x-y
				tx = fx;
				ty = fy;
				tp = fz;
			}
			else
				throw new ApplicationException("Can't scale vessel section when the plane is undefined.");

			// scale all the polygons on plane
			foreach (Polygon p in PolygonList)
			{
				// Only the two in-plane coordinates are multiplied. With Plane X, fx 2, fy 1.5 and
				// fz 1, each point's X is multiplied by 1.5, Y by 1, and Position by 2. An
				// undefined plane throws before anything changes.
				for (int i=0; i<p.Points.Length; i++)
				{
					p.Points[i].X *= tx;
					p.Points[i].Y *= ty;
				}
			}

			// position of section
			Position *= tp;
			this.UpdateBoundingBox();
		}

		public RectangleF BoundingBox
		{
			get
			{
				// A section with no polygons stays Empty, so it is recomputed on every read.
				if (this._boundingBox == RectangleF.Empty)
					this.UpdateBoundingBox();

				return this._boundingBox;
			}
		}

		/// <summary>
		/// Must be called after PolygonList or its points are edited directly, because the getter
		/// only recomputes an Empty box.
		/// </summary>
		public void UpdateBoundingBox()
		{
			if (PolygonList.Count == 0)
			{
				this._boundingBox = RectangleF.Empty;
				return;
			}

			float minX=Single.MaxValue, minY=Single.MaxValue, maxX=Single.MinValue, maxY=Single.MinValue;

			foreach (Polygon p in PolygonList)
			{
				foreach(PointF fp in p.Points)
				{
					if (fp.X < minX) minX = fp.X;
					if (fp.Y < minY) minY = fp.Y;
					if (fp.X > maxX) maxX = fp.X;
					if (fp.Y > maxY) maxY = fp.Y;
				}
			}
			// The box covers every point of every polygon.
			this._boundingBox = RectangleF.FromLTRB(minX, minY, maxX, maxY);
		}

	}

	#endregion VesselSection
}
