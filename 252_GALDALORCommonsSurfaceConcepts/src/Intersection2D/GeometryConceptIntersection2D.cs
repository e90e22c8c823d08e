/*
 * Describes where general panels meet one projection plane, identified by a plane and a position
 * along it, and holds its projection, reference curves and attachments. Equality and panel lookup
 * compare plane and position within the Snap1D tolerance. GetObjectData writes a version, the
 * plane data and a count, then each usable panel intersection under its index, then the
 * projection, curves and attachments. The deserializing constructor reads these back by name and
 * relinks curve points before rebuilding segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.SurfaceConcepts.Intersection2D
{
#nullable enable
	[Serializable]
	public class GeometryConceptIntersection2D : ISerializable
	{
		/// <summary>
		/// Starts as an empty list so the LINQ queries and GetObjectData can enumerate it on a
		/// newly constructed instance.
		/// </summary>
		private List<IGeneralPanelIntersection> _generalPanelIntersections = new List<IGeneralPanelIntersection>();

		[JsonIgnore]
		#nullable enable
		public List<IGeneralPanelIntersection> GeneralPanelIntersections
		{
			get => _generalPanelIntersections;
			set => _generalPanelIntersections = value;
		}

		#nullable disable

		/// <summary>
		/// Compared against a panel's LocationPlaneValue in metres, so the value is held in metres.
		/// </summary>
		public double ProjectionValue { get; set; }

		public EnumProjection LocationPlane { get; set; }

		private Projection2D _projection;

		public Projection2D Projection
		{
			get => _projection;
			set => _projection = value;
		}

		private List<GraphicsTrackableCurve> _referenceCurves;

		[JsonIgnore]
		public List<GraphicsTrackableCurve> ReferenceCurves
		{
			get => _referenceCurves;
			set => _referenceCurves = value;
		}

		private List<object> _attachments;

		[JsonIgnore]
		public List<object> Attachments
		{
			get => _attachments;
			set => _attachments = value;
		}
		#region Serialization

		/// <summary>
		/// Written as the first serialized value under the key "_classVersion".
		/// </summary>
		private const int _classVersion = 20170700;

		public GeometryConceptIntersection2D()
		{ }

		public void AddCurveReference(GraphicsTrackableCurve curve)
		{
			// The list is created on first use because it stays null until a curve is added or
			// deserialization supplies one.
			if (ReferenceCurves == null)
				ReferenceCurves = new List<GraphicsTrackableCurve>();

			ReferenceCurves.Add(curve);
		}
		public List<IDataFlowSource> GetDataFlowItems()
		{
			// Keeps only intersections whose panel is a GeneralPanel with a node surface. Other
			// panel kinds and null panels are dropped by the null-conditional check.
			return GeneralPanelIntersections.Select(proj => proj.GeneralPanel as GeneralPanel)
				.Where(gp => gp?.NodeSurface != null)
				.Select(gp => gp.NodeSurface).Cast<IDataFlowSource>().ToList();
		}

		public List<GeneralPanel> GetGeneralPanels()
		{
			return GeneralPanelIntersections.Select(x => x.GeneralPanel).OfType<GeneralPanel>().ToList();
		}

		private bool IsInIntersection(GeneralPanel genPan)
		{
			// Example: with ProjectionValue 2.0, a panel on the same plane at 2.0 plus half of
			// Snap1D counts as inside. A panel on a different plane never counts.
			return this.LocationPlane == genPan.LocationPlane &&
				   Math.Abs(this.ProjectionValue - genPan.LocationPlaneValue.ValueInMeter) < Tolerance.Snap1D;
		}

		internal List<GeneralPanel> GetGeneralPanelsOnSameLocation(GeometryPartConceptModel part)
		{
			var returnList = new List<GeneralPanel>();
			// Only descendants connected to a surface are tested, and the result keeps their
			// enumeration order.
			foreach (var panel in part.GetDescendantsOfTypeGeneralPanelConnectedToSurface())
			{
				if (IsInIntersection(panel))
				{
					returnList.Add(panel);
				}
			}
			return returnList;
		}

		/// <summary>
		/// The base implementation returns a new empty list on every call.
		/// </summary>
		public virtual List<Curve> GetReferenceCurves()
		{
			return new List<Curve>();
		}

		public bool IsEqualTo(EnumProjection plane, double value)
		{
			return this.LocationPlane == plane && Math.Abs(this.ProjectionValue - value) < Tolerance.Snap1D;
		}

		public bool IsEqualTo(GeometryConceptIntersection2D intersection)
		{
			// Matches on plane and position only. Panel intersections, curves and attachments are
			// ignored.
			return IsEqualTo(intersection.LocationPlane, intersection.ProjectionValue);
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("_classVersion", _classVersion, typeof(int));
			info.AddValue("ProjectionValue", ProjectionValue, typeof(double));
			info.AddValue("LocationPlane", LocationPlane, typeof(EnumProjection));

			// Only concrete GeneralPanelIntersection entries with at least two points are
			// candidates. Single-point entries and other implementations are not written.
			List<GeneralPanelIntersection> intersections = GeneralPanelIntersections.Where(e => e is GeneralPanelIntersection && e.Point2Ds.Count > 1)
				.Cast<GeneralPanelIntersection>().ToList();

			List<GeneralPanelIntersection> serializableIntersections = new List<GeneralPanelIntersection>();
			foreach (var intersection in intersections)
			{
				// The flag and the point list are set on the live intersection objects. Any
				// earlier SerializablePoint2Ds list is replaced on each serialization.
				intersection.SerializedUseNodesIn2DGraphics = true;

				intersection.SerializablePoint2Ds = new List<IPoint2D>();
				foreach (var point2D in intersection.Point2Ds)
				{
					// UV nodes are flattened to plain Point2D objects carrying coordinates,
					// editable mode and an IsUVNode marker. Other points are added unchanged.
					if (point2D is UVNode uv)
					{
						Point2D points = new Point2D();
						points.EditableMode = uv.EditableMode;
						points.X = uv.X;
						points.Y = uv.Y;
						points.IsUVNode = true;
						intersection.SerializablePoint2Ds.Add(points);

						// When the intersection has no curve yet, the first UV node that has one
						// supplies a copy. The copy is stripped of segments, projection segments
						// and intersection references.
						if (intersection.Curve == null && uv.CurvePoint.Curve != null)
						{
							// Use copy of curve made on intersection
							intersection.Curve = uv.CurvePoint.Curve.CreateCopy();

							// Remove redundant data
							intersection.Curve.Segments.Clear();
							intersection.Curve.ProjectionSegments.Clear();
							intersection.Curve.IntersectionReferences.Clear();
						}
					}
					else
					{
						intersection.SerializablePoint2Ds.Add(point2D);
					}
				}

				// Intersections still without a curve are skipped, so CountIntersects can be lower
				// than the number of candidates.
				if (intersection.Curve is not null)
				{
					serializableIntersections.Add(intersection);
				}
			}

			// The count is written before the entries. Each entry writes its data keyed by index
			// i, which the reader uses to find it.
			info.AddValue("CountIntersects", serializableIntersections.Count, typeof(int));
			for (int i = 0; i < serializableIntersections.Count; i++)
			{
				serializableIntersections[i].GetObjectData(info, context, i);
			}

			info.AddValue("Projection", Projection, typeof(Projection2D));
			info.AddValue("ReferenceCurves", ReferenceCurves, typeof(List<GraphicsTrackableCurve>));
			info.AddValue("Attachments", Attachments, typeof(List<object>));
		}

		public GeometryConceptIntersection2D(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The version key is not read here; values are fetched by their names.
			ProjectionValue = (double)info.GetValue("ProjectionValue", typeof(double));
			LocationPlane = (EnumProjection)info.GetValue("LocationPlane", typeof(EnumProjection));

			GeneralPanelIntersections = new List<IGeneralPanelIntersection>();
			int count = (int)info.GetValue("CountIntersects", typeof(int));
			for (int i = 0; i < count; i++)
			{
				GeneralPanelIntersection obj = new GeneralPanelIntersection();
				// An entry is kept only when GeneralPanelIntersectionRead returns true, so the
				// list can end up shorter than count.
				if (obj.GeneralPanelIntersectionRead(info, context, i))
					GeneralPanelIntersections.Add(obj);
			}

			Projection = (Projection2D)info.GetValue("Projection", typeof(Projection2D));
			this.ReferenceCurves = (List<GraphicsTrackableCurve>)info.GetValue("ReferenceCurves", typeof(List<GraphicsTrackableCurve>));
			if (this.ReferenceCurves != null)
			{
				foreach (var curve in this.ReferenceCurves)
				{
					foreach (var curvePoint in curve.CurvePoints)
					{
						// Each point is pointed back at its owning curve before
						// CreateCurveSegments rebuilds the segments from those points.
						curvePoint.Curve = curve;
					}
					curve.CreateCurveSegments();
				}
			}

			this.Attachments = (List<object>)info.GetValue("Attachments", typeof(List<object>));
		}

		#endregion
	}
}
