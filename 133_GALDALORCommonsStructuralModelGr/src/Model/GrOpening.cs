/*
 * Shows an opening cut out of a plate as a selectable flat mesh. The base class records the
 * cut-out, tags it, snapshots its properties and sets view case values. Those values make the
 * opening visible only in the Scantlings category. The derived class then fills the cut-out's
 * outline with a mesh. The snapshot lets callers check whether the drawn opening still matches the
 * cut-out, and related primitives are found through the parent panel plate.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using System.Text;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
	public class GrOpeningBase : Primitive3D, IColorCodeToApply, IReferencable<Guid>
	{

		protected readonly CutOut _cutOut;
		/// <summary>
		/// A new Guid for each instance, so two primitives built for the same cut-out return
		/// different references.
		/// </summary>
		private readonly Guid _id;
		private OpeningModelProperties _openingProperties;

		public GrOpeningBase(DataFlow.IDataFlowTarget target, IGraphicsFactory factory, CutOut cutOut, string name)
			: base(target, name + cutOut.Name, factory)
		{
			_cutOut = cutOut;
			_id = Guid.NewGuid();
		}

		public override void Generate(ICollection<IViewCase> viewCases)
		{
			Clear();
			Tag = _cutOut;
			_cutOut.TagForGraphicModel = new List<object>() { Tag };

			// Snapshot compared later by IsInSyncWithCutOutModel.
			_openingProperties = new OpeningModelProperties(_cutOut);
			CreateViewCaseValues(viewCases, _factory);
		}

		/// <summary>
		/// Undefined here; subclasses override it to set the color used in every Scantlings view
		/// case.
		/// </summary>
		protected virtual Color GetDefaultColor()
		{
			return Colors.Undefined;
		}
		protected ColorMaterial DefaultMaterialColor
		{
			get { return new ColorMaterial(_factory, GetDefaultColor()); }
		}

		public Guid GetReference()
		{
			return _id;
		}

		protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
		{
			ResizeViewCaseValues(viewCases.Count);
			int i = 0;
			foreach (IViewCase viewCase in viewCases)
			{
				if (viewCase.Category == "Scantlings")
				{
					SetViewCaseValue(i, DefaultMaterialColor, DefaultMaterialColor, GetDefaultColor());
					SetViewCaseVisible(i, true);
				}
				else
				{
					SetViewCaseVisible(i, false);
				}
				++i;
			}
		}

		/// <summary>
		/// Only a GeneralCutOut supplies tooltip text; any other cut-out gives an empty string.
		/// </summary>
		public override string GetTooltipText()
		{
			GeneralCutOut generalCutOut = _cutOut as GeneralCutOut;
			if (generalCutOut != null)
			{
				StringBuilder sb = new StringBuilder();
				generalCutOut.GetTooltipContent(sb, null);
				return sb.ToString();
			}

			return "";
		}
		public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
		{
			AssignStandardHoverStyleMesh(isMouseOver, isSelected);
		}

		public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
		{
			if (_cutOut == null)
				return base.ApplyViewFilter(viewFilterEntry);

			if (viewFilterEntry.ItemType == SelectionFilterEnum.Opening)
			{
				SetVisibility(viewFilterEntry.Visible);
				SetSelectability(viewFilterEntry.Selectable);
				return true;
			}

			return base.ApplyViewFilter(viewFilterEntry);
		}

		internal bool IsInSyncWithCutOutModel()
		{
			// False before the first Generate, when no snapshot exists; afterwards true only while
			// a freshly built properties object equals the snapshot.
			return _openingProperties?.Equals(new OpeningModelProperties(_cutOut)) ?? false;
		}

		public override List<Primitive3D> GetRelatedPrimitives()
		{
			// Only a GrPanelPlate parent can supply related openings; any other parent gives null.
			if (Parent is GrPanelPlate pl)
				return pl.GetRelatedPrimitives<GrOpeningBase>();

			return null; // Should not happen.
		}
	}

	public class GrOpening: GrOpeningBase
	{
		public GrOpening(DataFlow.IDataFlowTarget target, IGraphicsFactory factory, CutOut cutOut)
			: base(target, factory, cutOut, "GrOpening_")
		{
		}

		public override void Generate(ICollection<IViewCase> viewCases)
		{
			// The base call clears children and sets view case values, so it must come before the
			// mesh is added; calling it later would remove the mesh.
			base.Generate(viewCases);

			try
			{
				MeshGeometryBuilder meshBuilder = new MeshGeometryBuilder(false, false);
				List<Point3D> meshPolygonPointsArray = new List<Point3D>();

				// Each curve segment contributes 50 sampled points, all joined in order into one
				// polygon.
				foreach (var seg in _cutOut.GetCurve().Segments)
				{
					foreach (var point in seg.GetPointList3D(50, false))
					{
						meshPolygonPointsArray.Add(point);
					}
				}
				meshBuilder.AddPolygon(meshPolygonPointsArray.ToArray());
				MeshGeometryModel openingMesh = new MeshGeometryModel(_factory)
				{
					Tag = _cutOut,
					Name = _cutOut.Name,
					IsSelectable = true,
					Geometry = meshBuilder.ToMeshGeometry(_factory),
					Material = DefaultMaterialColor,
					BackMaterial = DefaultMaterialColor
				};
				Add(openingMesh);
			}
			catch (Exception e)
			{
				// Failures while meshing are logged and leave the primitive without a mesh, but
				// the tag, snapshot and view case values from the base call remain.
				LogService.Error(e, true, false);
			}
		}

		/// <summary>
		/// The opening is filled with a transparent color in every Scantlings view case.
		/// </summary>
		protected override Color GetDefaultColor()
		{
			return Colors.Transparent;
		}
	}


}
