/*
 * Draws the faces of a plate intersection as meshes with boundary edges and a text label, and
 * gives each instance its own color for the AnalysisResults view case. Generate clears children
 * and fills the view case values. It then meshes each usable face while growing one bounding box
 * and collecting normals. Finally it places the label from that box and the average normal and
 * adds the edges. Face meshes are added only when the default Scantlings view case is of min-max
 * type. GetResultMaterial indexes the view cases kept by Generate, so it depends on Generate
 * having run with a list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;

using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;


namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
	public class GrEppPlateIntersection : Primitive3D
	{
		public EppPlateIntersection EppPlateIntersection;		
		private readonly BoundingBox _boundingBox;
		/// <summary>
		/// Shared by all instances and advanced by 0.1 in each constructor. Starting at -0.1, the
		/// first instance gets 0, the next 0.1, then 0.2 and so on. Once the sum passes 1 it resets
		/// to 0, so colors repeat after about eleven instances.
		/// </summary>
		private static double _currentColorValue = -1 * _colorStep;
		private const double _colorStep = 0.1;		
		/// <summary>
		/// This instance's position in the color table, fixed at construction.
		/// </summary>
		private double _colorValue;		
		private Vector3D _averageNormal;
		private IList<IViewCase> _viewCases;
		private OBBEBEX.One.Graphics.Model _textModel;
		
		public GrEppPlateIntersection
			(
			DataFlow.IDataFlowTarget target, IGraphicsFactory factory,
			EppPlateIntersection eppPlateIntersection, string id
			)
			: base(target, "GrEppPlateIntersection_" + id, factory)
		{
			EppPlateIntersection = eppPlateIntersection;
			_boundingBox = new BoundingBox();
			_boundingBox.Reset();
			RegenOnViewcaseChanged = true;
			_currentColorValue += _colorStep;
			if (_currentColorValue > 1)
			{
				_currentColorValue = 0;
			}
			_colorValue = _currentColorValue;
		}

		public override bool IsResultVisible(OBBEBEX.One.Graphics.Model model)
		{
			return true;
		}

		private static ColorTable _debugColorTable = new ColorTable(ColorTableStyle.Rainbow_Blue2Red);		

		public override void Generate(ICollection<IViewCase> viewCases)
		{
			// Null when the collection is not a list; GetResultMaterial reads view cases by index
			// from this field.
			_viewCases = viewCases as IList<IViewCase>;
			Clear();

			ViewCaseMinMax viewCase = ViewCaseHelper.GetDefaultViewCase(viewCases, "Scantlings") as ViewCaseMinMax;
			
			// With no faces the primitive stays empty: no view case values, label or edges are
			// made.
			if (!EppPlateIntersection.Faces.Any()) return;

			CreateViewCaseValues(viewCases, _factory);

			IViewCase defaultViewCase = ViewCaseHelper.GetDefaultViewCase(viewCases, "Scantlings");
		
			List<Vector3D> faceNormals = new List<Vector3D>();
			foreach (RefFace face in  EppPlateIntersection.Faces)
			{
				// Cut-out faces and faces without geometry add no mesh, bounds or normals.
				if (face.IsCutCutoutFace || face.Geometry == null) { continue; }

				List<Point3D> meshPositions = new List<Point3D>();
				List<Vector3D> meshNormals = new List<Vector3D>();
				List<int> meshTriangleIndices = new List<int>();
				BoundingBox boundingBox = MeshHelper.CreateMeshVertexAndIndices(face.Geometry.Mesh, meshPositions, meshNormals, meshTriangleIndices);
				// A face for which the helper returns no bounding box is skipped entirely.
				if (boundingBox == null) continue;

				_boundingBox.Update(boundingBox);
				if (viewCase != null)
				{
					VertexCollection vertexCollection = new VertexCollection(_factory)
					{
						Positions = meshPositions,
						Normals = meshNormals,
						TextureCoordinates = null
					};

					IndexCollection indexCollection = new IndexCollection(_factory) { Indices = meshTriangleIndices };

					MeshGeometry meshGeometry = new MeshGeometry(_factory) {Vertices = vertexCollection, TriangleIndices = indexCollection};
					
					MeshGeometryModel stiffenerConnectionMesh = new MeshGeometryModel(_factory)
					{
						Name = face.Faces[0].Name,
						Tag = EppPlateIntersection,
						Geometry = meshGeometry,
						Material = _viewCaseValues[defaultViewCase.Index].Material,
						BackMaterial = _viewCaseValues[defaultViewCase.Index].BackMaterial,
					};
					Add(stiffenerConnectionMesh);
				}

				// Normals are gathered even when no mesh is added, so the label direction does not
				// depend on the view case type.
				faceNormals.AddRange(meshNormals);
			}
			_averageNormal = GetNormalAverage(faceNormals);
			
			UpdateLabels(defaultViewCase.Index); 

			CreateLinesBoundaryEdges(_factory, this, EppPlateIntersection.Faces, true);

		}


		public override void UpdateLabels(int iViewCase)
		{
			if (!_viewCaseValues[iViewCase].LabelVisible)
			{
				if (_textModel != null) _textModel.IsVisible = false;
				return;
			}
			// An existing label is removed and rebuilt, so its position follows the current
			// bounding box and average normal.
			if (_textModel != null) Remove(_textModel);

			string text = "EppPlateIntersection";
			_textModel = CreateTextModel(_factory, _boundingBox, _averageNormal, text);
			Add(_textModel);
		}

		protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
		{
			ResizeViewCaseValues(viewCases.Count);
			int index = 0;
			foreach (IViewCase viewCase in viewCases)
			{
				// Within Scantlings, only AnalysisResults receives values here: the per-instance
				// result color, hidden by default. Other categories get hidden white materials.
				if (viewCase.Category == "Scantlings")
				{
					if (viewCase.Name == "AnalysisResults")
					{
						Material resultMaterial = GetResultMaterial(index);						
						SetViewCaseValue(index, resultMaterial, resultMaterial, Colors.Red);
						SetViewCaseVisible(index, false);
					}
				}
				else
				{
					ColorMaterial mat = new ColorMaterial(_factory) { Color = Colors.White };
					SetViewCaseValue(index, mat, mat, Colors.Red);
					SetViewCaseVisible(index, false);					
				}

				++index;
			}
		}

		public override Material GetResultMaterial(int iViewCase)
		{
			// The color table value is copied into a new Color channel by channel.
			if (_viewCases[iViewCase].Name == "AnalysisResults")
			{
				var c = _debugColorTable.GetColor(_colorValue);

				return new ColorMaterial(_factory)
				{
					Color = new Color(c.A, c.R, c.G, c.B)
				};
			}
			else
			{
				return _viewCaseValues[iViewCase].Material;
			}

		}

		public override Material GetResultBackMaterial(int iViewCase)
		{
			return GetResultMaterial(iViewCase);
		}

	}
}
