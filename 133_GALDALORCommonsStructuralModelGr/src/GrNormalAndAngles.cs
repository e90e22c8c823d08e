/*
 * Draws one surface normal as a 3D composite: a line from the normal's position out to twice the
 * normal vector, an empty mesh that carries the view case material and the normal entry as its
 * tag, and a text label placed just past the line's far end. Generate drives everything. It first
 * fills the per-view-case values, then reads the default "Scantlings" view case's material from
 * them, sets the label anchor and direction, and calls UpdateLabels and the line builder. Only the
 * "Scantlings"/"SurfaceNormals" view case is styled and labelled; every other view case is hidden.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;

namespace GALDALOR.Commons.StructuralModel.Graphics
{
    public class GrNormalAndAngles : Primitive3D
    {
        #region Fields

        public SurfaceNormalEntry SurfaceNormal;
        /// <summary>
        /// Generate feeds it only one point, Position + Normal * 2.1, so the box shrinks to that
        /// point and acts as the label anchor; it is reset only in the constructor.
        /// </summary>
        private readonly BoundingBox _boundingBox;
        private IList<IViewCase> _viewCases;
        /// <summary>
        /// Text model from the latest UpdateLabels call, hidden before a new one is built.
        /// </summary>
        private OBBEBEX.One.Graphics.Model _textModel;
        /// <summary>
        /// Direction handed to CreateTextModel; stays Null until Generate copies the normal into
        /// it.
        /// </summary>
        private Vector3D _averageNormal = Vector3D.Null;

        #endregion

        #region Constructor

        public GrNormalAndAngles(IDataFlowTarget target, IGraphicsFactory factory, SurfaceNormalEntry normalEntry, string id)
            : base(target, "GrNormalAndAngles_" + id, factory)
        {
            SurfaceNormal = normalEntry;

            _boundingBox = new BoundingBox();
            _boundingBox.Reset();
        }

        #endregion

        #region Methods

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            Clear();

            _viewCases = viewCases as IList<IViewCase>;

            ViewCaseHelper.GetDefaultViewCase(viewCases, "Scantlings");

            // Must run before the _viewCaseValues lookups below and in UpdateLabels, because it
            // sizes that table to the number of view cases.
            CreateViewCaseValues(viewCases, _factory);

            var v = ViewCaseHelper.GetDefaultViewCase(viewCases, "Scantlings");

            var models = new List<object>();

            var positions = new List<Point3D>();
            var normals = new List<Vector3D>();
            var indices = new List<int>();

            // Its position, normal and index lists stay empty, so the mesh draws no triangles; it
            // holds the view case materials and, through Tag, the normal entry.
            var aModel = new MeshGeometryModel(_factory)
            {
                Name = "Alfa",
                Tag = null,
                IsSelectable = true
            };

            var alfa = new MeshGeometry(_factory);

            // position + normal vector in geometry position
            var opacityPoint = (SurfaceNormal.Position) + ((SurfaceNormal.Normal) * 2.1);

            // add scantling tag to boundingbox
            _boundingBox.Update(opacityPoint.X, opacityPoint.Y, opacityPoint.Z);

            alfa.Vertices = new VertexCollection(_factory)
            {
                Positions = positions,
                Normals = normals,
                TextureCoordinates = null
            };
            alfa.TriangleIndices = new IndexCollection(_factory)
            {
                Indices = indices
            };
            aModel.Geometry = alfa;
            aModel.Material = _viewCaseValues[v.Index].Material;
            aModel.BackMaterial = _viewCaseValues[v.Index].BackMaterial;
            aModel.Tag = SurfaceNormal;

            models.Add(aModel);
            Add(aModel);

            // Set before UpdateLabels, which passes it to CreateTextModel together with the box.
            _averageNormal = SurfaceNormal.Normal;

            UpdateLabels(v.Index);

            CreateLinesGraphics(_factory, this, SurfaceNormal);
        }

        /// <summary>
        /// Builds a two-point line with indices 0 and 1 from Position to Position + Normal * 2; a
        /// normal (0, 0, 1) at the origin gives a line to (0, 0, 2), while the label anchor sits at
        /// (0, 0, 2.1).
        /// </summary>
        private void CreateLinesGraphics(IGraphicsFactory factory, CompositeModel model, SurfaceNormalEntry surfaceNormal)
        {
            var vertexPositions = new List<Point3D>();
            var vertexIndices = new List<int>();

            var positionAuxPoint1 = SurfaceNormal.Position;
            vertexPositions.Add(new Point3D(positionAuxPoint1.X, positionAuxPoint1.Y, positionAuxPoint1.Z));

            var positionAuxPoint2 = SurfaceNormal.Position + (SurfaceNormal.Normal * 2);
            vertexPositions.Add(new Point3D(positionAuxPoint2.X, positionAuxPoint2.Y, positionAuxPoint2.Z));

            vertexIndices.Add(0);
            vertexIndices.Add(1);

            var ldGeo = GeometryHelper.CreateLineGeometry(factory, vertexPositions, vertexIndices);

            model.Add(GeometryHelper.CreateLineModel(factory, ldGeo, false, null, string.Empty, null, null));
        }

        /// <summary>
        /// Values are stored by enumeration position i, so each slot matches the order in which
        /// viewCases yields its items.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            var i = 0;
            foreach (var viewCase in viewCases)
            {
                if (viewCase.Category == "Scantlings")
                {
                    if (viewCase.Name == "SurfaceNormals")
                    {
                        // One grey material is used as both front and back material.
                        var eyeTrisMaterial = new ColorMaterial(_factory) { Color = Color.FromRgb(120, 120, 120) };
                        SetViewCaseValue(i, eyeTrisMaterial, eyeTrisMaterial, Colors.DarkGray);
                        var xVal = (SurfaceNormal.Normal).X;
                        var yVal = (SurfaceNormal.Normal).Y;
                        var zVal = (SurfaceNormal.Normal).Z;

                        // Invariant culture keeps a decimal point on any locale; normal (0, 0.6,
                        // 0.8) gives "(0.000, 0.600, 0.800)".
                        var messageLabel = string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.000}, {1:0.000}, {2:0.000})", xVal, yVal, zVal);

                        // the viewCase message
                        SetViewCaseLabel(i, messageLabel, true);

                    }
                    else
                    {
                        SetViewCaseVisible(i, false);
                    }
                }
                else
                {
                    SetViewCaseVisible(i, false);
                }
                i++;
            }
        }

        public override Material GetResultBackMaterial(int iViewCase)
        {
            return base.GetResultBackMaterial(iViewCase);
        }

        public override Material GetResultMaterial(int iViewCase)
        {
            return base.GetResultMaterial(iViewCase);
        }

        /// <summary>
        /// iViewCase must index an existing slot in _viewCaseValues, so CreateViewCaseValues has to
        /// run first.
        /// </summary>
        public override void UpdateLabels(int iViewCase)
        {
            if (_textModel != null)
            {
                _textModel.IsVisible = false;
            }

            var xVal = SurfaceNormal.Normal.X;
            var yVal = SurfaceNormal.Normal.Y;
            var zVal = SurfaceNormal.Normal.Z;

            var messageLabel = string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.000}, {1:0.000}, {2:0.000})", xVal, yVal, zVal);

            // the viewCase message
            if (_viewCaseValues[iViewCase].Label != null)
            {
                messageLabel = _viewCaseValues[iViewCase].Label;
            }

            _textModel = CreateTextModel(_factory, _boundingBox, _averageNormal, messageLabel, false);
            Add(_textModel);
        }

        #endregion
    }
}
