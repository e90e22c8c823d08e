/*
 * Draws a stiffener connection as a small box mesh around its logical position. The box is colored
 * by the connection's state and shown only in Scantlings view cases other than ImportDiagnostics.
 * Generate first builds the mesh through PrepareMeshGeometryBuilder, which can set an error flag
 * while falling back to directions from the stiffener curve. That flag must be set before the
 * materials are read, because DefaultColor checks it first. When no usable directions exist,
 * nothing is added. After the mesh, Generate fills the view case values and links the connection
 * and this primitive through the tag.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
	public class GrConnectionPrimitive3D : Primitive3D, IColorCodeToApply, IReferencable<Guid>
	{
		private StiffenerConnectionConcept _stiffenerConnectionConcept;
		private Stiffener _stiffener;

		private StiffenerSpan _stiffenerSpan;

		public GrConnectionPrimitive3D(GALDALOR.Commons.DataFlow.IDataFlowTarget target, string dataFlowName, IGraphicsFactory factory, StiffenerConnectionConcept connectionConcept, StiffenerSpan stiffenerSpan, Stiffener stiffener)
			: base(target, dataFlowName, factory)
		{
			_stiffenerConnectionConcept = connectionConcept;
			_stiffener = stiffener;
			_stiffenerSpan = stiffenerSpan;
		}
		public StiffenerConnectionConcept StiffenerConnectionConcept
		{
			get { return _stiffenerConnectionConcept; }
		}
		public Stiffener Stiffener
		{
			get { return _stiffener; }
		}

		/// <summary>
		/// Set only on the fallback path for imported connections and never cleared in this class;
		/// once true, every later color read gives red.
		/// </summary>
		private bool hasError;
		protected Color DefaultColor
		{
			// Colors are chosen by priority: the error flag first, then imported, terminated and
			// penetration, with dark blue for every other connection. For example, an imported
			// connection that is also terminated is dark green.
			get {
				// Red.
				if (hasError)
					return Colors.Red;
				if (_stiffenerConnectionConcept.IsImportedOcx)
					return Colors.DarkGreen;

				if (_stiffenerConnectionConcept.IsTerminated)
					return Color.FromRgb(0, 148, 200); // Light blue.

				if (_stiffenerConnectionConcept.IsPenetration)
					return Color.FromRgb(163,128,0); // Dark yellow.

				return Color.FromRgb(67,42,158); // Dark blue.
			}
		}
		
		/// <summary>
		/// Each read builds a new material from the current DefaultColor, so it reflects the state
		/// at the moment it is read.
		/// </summary>
		protected ColorMaterial DefaultMaterialColor
		{
			get { return new ColorMaterial(_factory, DefaultColor); }
		}
		/// <summary>
		/// Identifies the primitive by the connection's Id rather than by an id of its own.
		/// </summary>
		public Guid GetReference()
		{
			return StiffenerConnectionConcept.Id;
		}
		public override void Generate(ICollection<IViewCase> viewCases)
		{
			MeshGeometryBuilder meshBuilder = PrepareMeshGeometryBuilder();

			if (meshBuilder == null)
				return;

			MeshGeometryModel stiffenerConnectionMesh = new MeshGeometryModel(_factory)
			{
				Tag = _stiffenerConnectionConcept,
				Name = _stiffenerConnectionConcept.Name,
				IsSelectable = true,
				Geometry = meshBuilder.ToMeshGeometry(_factory),
				Material = DefaultMaterialColor,
				BackMaterial = DefaultMaterialColor
			};
			Add(stiffenerConnectionMesh);

			CreateViewCaseValues(viewCases, _factory);

			Name = ToString();

			Tag = _stiffenerConnectionConcept;
			// Replaces any earlier list, so the connection refers only to the tag set here.
			_stiffenerConnectionConcept.TagForGraphicModel = new List<object>() {Tag};
		}

		private MeshGeometryBuilder PrepareMeshGeometryBuilder()
		{


			Point3D meshPoint = _stiffenerConnectionConcept.LogicalPosition;
			Vector3D faceNormal = _stiffenerConnectionConcept.GetStiffenerDirection();
			Vector3D webDir = _stiffenerConnectionConcept.GetStiffenerWebDirection();

			// Both directions must be defined and at least the snap tolerance long. Otherwise only
			// an imported connection gets a second try, from the start of the stiffener curve. The
			// box is built only if that try succeeds, and it is then marked as an error.
			if (Vector3D.IsUndefined(faceNormal) || faceNormal.LengthSquared < Tolerance.SnapSquared ||
				Vector3D.IsUndefined(webDir) || webDir.LengthSquared < Tolerance.SnapSquared)
			{
				// When the built vectors do have issues, it might be due to okay ocf data.
				// Actually during a rebuild of a previously, okay GA file, this code will be called to prepare visualization, it actually means re-testing.
				if (!_stiffenerConnectionConcept.IsImportedOcx)
					return null;

				// Fall back position: Take the ocf-okay directions.
				faceNormal = _stiffener.GetCurve().GetDirectionAtStartPoint();
				if (Vector3D.IsUndefined(faceNormal) || faceNormal.LengthSquared < Tolerance.SnapSquared)
					return null;

				// The web direction is taken near the curve point at T = 0, the same place the
				// fallback direction was read.
				webDir = StiffenerConnectionConcept.GetStiffenerWebDirectionNearPoint(_stiffenerConnectionConcept.ParentStiffener, _stiffener.GetCurve().GetPointAtT(0d));

				if (Vector3D.IsUndefined(webDir) || webDir.LengthSquared < Tolerance.SnapSquared)
					return null;

				hasError = true;
			}

			faceNormal = faceNormal.Normalized();
			webDir = webDir.Normalized();

			// Builds a frame from the unit vectors: zDir is normal to both, and yDir is normal to
			// faceNormal and zDir. Both have a length equal to the sine of the angle between
			// faceNormal and webDir, so the cross-section is a full 0.2 square only when the two
			// are perpendicular.
			Vector3D zDir = Vector3D.CrossProduct(faceNormal, webDir);
			Vector3D yDir = Vector3D.CrossProduct(faceNormal, zDir);

			// The box reaches 0.4 each way along faceNormal, 0.8 in total. Width and height are
			// half-sizes, giving ±0.1 around the axis.
			double length = 0.4, width = length / 4, height = length / 4;

			// Four corners of the cap at +length along faceNormal; the next four mirror them at
			// -length.
			Point3D RightUp = meshPoint + faceNormal * length + yDir * width + zDir * height;
			Point3D RightDown = meshPoint + faceNormal * length + yDir * width - zDir * height;
			Point3D LeftUp = meshPoint + faceNormal * length - yDir * width + zDir * height;
			Point3D LeftDown = meshPoint + faceNormal * length - yDir * width - zDir * height;

			Point3D RightUpEnd = meshPoint - faceNormal * length + yDir * width + zDir * height;
			Point3D RightDownEnd = meshPoint - faceNormal * length + yDir * width - zDir * height;
			Point3D LeftUpEnd = meshPoint - faceNormal * length - yDir * width + zDir * height;
			Point3D LeftDownEnd = meshPoint - faceNormal * length - yDir * width - zDir * height;
			// Polygons have to be defined with points in ccw-order.

			MeshGeometryBuilder actualMesh = new MeshGeometryBuilder(false, false);

			// One list is reused for all six faces; ToArray hands AddPolygon a separate array, so
			// clearing the list does not change faces already added.
			List<Point3D> meshPolygonPointsArray = new List<Point3D>();
			meshPolygonPointsArray.Add(RightUp);
			meshPolygonPointsArray.Add(RightDown);
			meshPolygonPointsArray.Add(LeftDown);
			meshPolygonPointsArray.Add(LeftUp);
			actualMesh.AddPolygon(meshPolygonPointsArray.ToArray());


			meshPolygonPointsArray.Clear();
			meshPolygonPointsArray.Add(RightUpEnd);
			meshPolygonPointsArray.Add(RightDownEnd);
			meshPolygonPointsArray.Add(LeftDownEnd);
			meshPolygonPointsArray.Add(LeftUpEnd);
			actualMesh.AddPolygon(meshPolygonPointsArray.ToArray());


			// The remaining four polygons join the two caps: right, left, top and bottom sides.
			meshPolygonPointsArray.Clear();
			meshPolygonPointsArray.Add(RightUp);
			meshPolygonPointsArray.Add(RightDown);
			meshPolygonPointsArray.Add(RightDownEnd);
			meshPolygonPointsArray.Add(RightUpEnd);
			actualMesh.AddPolygon(meshPolygonPointsArray.ToArray());

			meshPolygonPointsArray.Clear();
			meshPolygonPointsArray.Add(LeftUp);
			meshPolygonPointsArray.Add(LeftDown);
			meshPolygonPointsArray.Add(LeftDownEnd);
			meshPolygonPointsArray.Add(LeftUpEnd);
			actualMesh.AddPolygon(meshPolygonPointsArray.ToArray());

			meshPolygonPointsArray.Clear();
			meshPolygonPointsArray.Add(LeftUp);
			meshPolygonPointsArray.Add(RightUp);
			meshPolygonPointsArray.Add(RightUpEnd);
			meshPolygonPointsArray.Add(LeftUpEnd);
			actualMesh.AddPolygon(meshPolygonPointsArray.ToArray());

			meshPolygonPointsArray.Clear();
			meshPolygonPointsArray.Add(LeftDown);
			meshPolygonPointsArray.Add(RightDown);
			meshPolygonPointsArray.Add(RightDownEnd);
			meshPolygonPointsArray.Add(LeftDownEnd);
			actualMesh.AddPolygon(meshPolygonPointsArray.ToArray());


			return actualMesh;
		}

		protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
		{
			// Values are indexed by position in the collection, so the counter must advance for
			// every view case, hidden ones included.
			ResizeViewCaseValues(viewCases.Count);
			int i = 0;
			foreach (IViewCase viewCase in viewCases)
			{
				// Hidden in every category but Scantlings, and in the ImportDiagnostics view case
				// as well.
				if (viewCase.Category != "Scantlings" || viewCase.Name == "ImportDiagnostics")
				{
					SetViewCaseVisible(i, false);
				}
				else
				{
					SetViewCaseValue(i, DefaultMaterialColor, DefaultMaterialColor, DefaultColor);
					SetViewCaseVisible(i, true);
				}
				++i;
			}
		}

		public override string GetTooltipText()
		{
			return _stiffenerConnectionConcept.ToolTipInfo(); 
		}

		public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
		{
			AssignStandardHoverStyleMesh(isMouseOver, isSelected);
		}

		public override void SetSelectability(bool isSelectable)
		{
			SetSelectabilityExcludeLineModels(isSelectable);
		}

		/// <summary>
		/// Only the Connections filter entry is handled here; other entries, and a primitive
		/// without a connection, go to the base filter.
		/// </summary>
		public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
		{
			if (StiffenerConnectionConcept == null)
				return base.ApplyViewFilter(viewFilterEntry);

			if (viewFilterEntry.ItemType == SelectionFilterEnum.Connections)
			{
				SetVisibility(viewFilterEntry.Visible);
				SetSelectability(viewFilterEntry.Selectable);
				return true;
			}

			return base.ApplyViewFilter(viewFilterEntry);
		}
	}
}
