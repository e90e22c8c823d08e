/*
 * Builds the 3D graphics for one plate: filled meshes, an outline, a text label, a tooltip and
 * view-filter handling. Generate is the entry point: it snapshots the plate's properties, rebuilds
 * the view-case materials, draws error markers, and then takes one of two paths chosen by
 * DisplayOptions.ShowDetailedGraphics. The detailed path re-meshes the outer contour as one plane
 * patch when the plate lies near the detailed-view centre and every face is planar; otherwise it
 * falls back to the scarce path, which reuses each face's existing mesh. Both paths share
 * _boundingBox and the _viewCaseValues that CreateViewCaseValues fills, so materials are looked up
 * only after that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
    public class GrPlate : Primitive3D, IColorCodeToApply, IReferencable<Guid>
    {
        /// <summary>
        /// Model plate drawn by this primitive; it is also the tag on meshes and outline lines,
        /// which AssignLineColorTypeSpecific uses to tell plate lines from other lines.
        /// </summary>
        public Plate Plate;

        /// <summary>
        /// Union of the mesh bounds added since the last reset; it is reset at construction and at
        /// each Generate, so the label position and the tooltip reflect only the latest meshes.
        /// </summary>
        private readonly BoundingBox _boundingBox;

        /// <summary>
        /// Average of the face mesh normals, set only by the scarce path and used to orient the
        /// label.
        /// </summary>
        private Vector3D _averageNormal;

        /// <summary>
        /// Snapshot of the plate's properties taken at the start of each Generate; it stays null
        /// until the first Generate runs.
        /// </summary>
        private PlateModelProperties plateProperties;

        /// <summary>
        /// Current label model, kept so that UpdateLabels can hide or replace it instead of
        /// stacking labels.
        /// </summary>
        private OBBEBEX.One.Graphics.Model _textModel;

        public GrPlate(IDataFlowTarget target, IGraphicsFactory factory, Plate plate, string id) : base(target, "GrPlate_" + id, factory)
        {
            Plate = plate;
            _boundingBox = new BoundingBox();
            _boundingBox.Reset();
        }

        /// <summary>
        /// Compares the snapshot from the last Generate with a fresh one, so false means the plate
        /// changed after its graphics were built.
        /// </summary>
        public bool IsInSyncWithPlateModel()
        {
            return plateProperties.Equals(new PlateModelProperties(Plate));
        }

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            // Clearing the child models and resetting the box makes repeated Generate calls
            // rebuild the graphics rather than add to them.
            Clear();
            _boundingBox.Reset();

            plateProperties = new PlateModelProperties(Plate);
            // The same default view case is fetched twice: once cast to ViewCaseMinMax, which
            // gives null for any other type, and once as the plain IViewCase that both paths use
            // for material lookups.
            var viewCaseMinMax = ViewCaseHelper.GetDefaultViewCase(viewCases, "Scantlings") as ViewCaseMinMax;
            // Check if we are in an import/load situation
            if (ImportOptions.IsImporting && !ImportOptions.IsResourceImporting)
            {
                ImportOptions.UpdateProgress("Generating Plate graphics", string.Empty);
            }

            // Materials must exist before either drawing path indexes _viewCaseValues.
            CreateViewCaseValues(viewCases, _factory);
            var viewCase = ViewCaseHelper.GetDefaultViewCase(viewCases, "Scantlings");

            // Error markers are drawn before the empty-face check, so a plate with no faces still
            // shows its plate-level error.
            if (Plate.ErrorInfo != null)
            {
                GenerateErrorInfo(_factory, this, viewCases, Plate.ErrorInfo);
            }

            // With no faces there is nothing to mesh, and Tag is left unchanged.
            if (!Plate.Faces.Any())
            {
                return;
            }

            foreach (var refFace in Plate.Faces)
            {
                // Only the first face of each reference face is checked for errors.
                if (refFace.Faces[0].ErrorInfoList != null)
                {
                    foreach (var errorInfo in refFace.Faces[0].ErrorInfoList)
                    {
                        GenerateErrorInfo(_factory, this, viewCases, errorInfo);
                    }
                }
            }

            if (DisplayOptions.ShowDetailedGraphics)
            {
                GenerateDetailed(viewCase, viewCaseMinMax);
            }
            else
            {
                GenerateScarce(viewCase, viewCaseMinMax);
            }
            Tag = Plate;
        }

        /// <summary>
        /// Draws the plate as one re-meshed plane patch built from the outer contour; nothing is
        /// drawn when there is no default view case or when the plate is far from the detailed-view
        /// centre.
        /// </summary>
        private void GenerateDetailed(IViewCase defaultViewCase, ViewCaseMinMax viewCase)
        {
            if (defaultViewCase == null)
            {
                return;
            }

            IBoundingBox box = Plate.GetBoundingBox();
            Point3D cp = DisplayOptions.CenterDetailedView;
            // The plate is kept when its max corner or its min corner lies within
            // SizeOfDetailedViewInM of the centre, or when its box includes the centre. Example:
            // size 10, centre at the origin, box from (20,0,0) to (30,0,0): both corners are more
            // than 10 away and the box excludes the centre, so the method returns.
            if (cp.DistanceTo(box.MaxPoint) > DisplayOptions.SizeOfDetailedViewInM)
            {
                cp = DisplayOptions.CenterDetailedView;
                if (cp.DistanceTo(box.MinPoint) > DisplayOptions.SizeOfDetailedViewInM && !box.Includes(DisplayOptions.CenterDetailedView, Tolerance.Snap))
                {
                    return;
                }
            }

            foreach (var refFace in Plate.Faces)
            {
                // A single non-planar face sends the whole plate to the scarce path, because the
                // patch below is planar and is built on the first face only.
                if (!refFace.Faces[0].IsFacePlane())
                {
                    GenerateScarce(defaultViewCase, viewCase);
                    return;
                }
            }

            var geometryService = GeometryAsyncService.Service;
            List<SurfacePatch> surfaces = new List<SurfacePatch>();
            SurfacePlanePatch surface = new SurfacePlanePatch();
            surface.CountU = 10;
            surface.CountV = 10;
            var face = Plate.Faces[0].Faces[0];
            surface.Face = face;
            var contourCurves = Plate.OuterContour.Get();
            var points = new List<Point3D>();
            Point3DS v1 = default(Point3DS);
            // The tolerance is compared against squared lengths, so a point closer than about
            // 0.0316 (the square root of 0.001) to the last kept point counts as a duplicate.
            const double tolerance = 0.001;
            foreach (var contourCurve in contourCurves)
            {
                points.Clear();
                points = contourCurve.GetPoints();
                v1 = (Point3DS)points[0];
                surface.PointList3D.Add(v1);
                // The loop stops before each curve's last point. Each curve's first point is
                // always added, and a later point is added only if it lies beyond the tolerance
                // from the point kept before it.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    Point3D point3D = points[i];
                    if ((point3D - v1).LengthSquared > tolerance)
                    {
                        surface.PointList3D.Add((Point3DS)point3D);
                        v1 = (Point3DS)point3D;
                    }
                }
            }

            // After the loop, points holds only the last contour curve, so only that curve's end
            // point is reconsidered here. It is added unless it coincides with the last kept point
            // or with the polygon's first point, since matching the first point would repeat the
            // closing vertex.
            Point3D lastPoint = points.Count > 0 ? points[points.Count - 1] : default(Point3D);
            if ((lastPoint - v1).LengthSquared > tolerance)
            {
                v1 = surface.PointList3D[0];
                if ((lastPoint - v1).LengthSquared > tolerance)
                {
                    surface.PointList3D.Add((Point3DS)lastPoint);
                }
            }
            else if (surface.PointList3D.Count > 0)
            {
                // The last kept point lies close to the end point, so it is removed and is
                // replaced by the exact end point, unless the end point closes onto the first
                // vertex.
                surface.PointList3D.RemoveAt(surface.PointList3D.Count - 1);
                v1 = surface.PointList3D[0];
                if ((lastPoint - v1).LengthSquared > tolerance)
                {
                    surface.PointList3D.Add((Point3DS)lastPoint);
                }
            }

            surface.CreateFromPointsAndMesh(surface.PointList3D, null);

            surfaces.Add(surface);

            // CreateGraphicsMesh is expected to fill surface.Mesh; if the mesh stays null, only
            // the outline is drawn.
            geometryService.CreateGraphicsMesh(surfaces);
            if (surface.Mesh != null)
            {
                CreateContourMesh(surface.Mesh, defaultViewCase, viewCase);
            }

            if (surface.PointList3D.Count > 0)
            {
                // The outline uses the filtered polygon, so its vertices match the patch boundary.
                CreateContourLineModel(surface.PointList3D);
            }
        }

        /// <summary>
        /// Turns a mesh into a selectable triangle model that uses the default view case's
        /// materials, and grows _boundingBox. A null box from MeshHelper means there is no usable
        /// geometry, so nothing is added.
        /// </summary>
        private void CreateContourMesh(MeshBase mesh, IViewCase defaultViewCase, ViewCaseMinMax viewCase)
        {
            // Use local variables to collect the contour mesh data
            var positions = new List<Point3D>();
            var normals = new List<Vector3D>();
            var indices = new List<int>();

            MeshGeometryModel geoModel = new MeshGeometryModel(_factory)
            {
                Name = Plate.Faces[0].Faces[0].Name,
                Tag = Plate,
                IsSelectable = true
            };

            MeshGeometry geometry = new MeshGeometry(_factory);
            var boundingBox = MeshHelper.CreateMeshVertexAndIndices(mesh, positions, normals, indices);
            if (boundingBox == null)
            {
                return;
            }

            _boundingBox.Update(boundingBox);

            var vertices = new VertexCollection(_factory)
            {
                Positions = positions,
                Normals = normals,
                TextureCoordinates = null
            };
            geometry.Vertices = vertices;

            var triangleCollection = new IndexCollection(_factory)
            {
                Indices = indices
            };
            geometry.TriangleIndices = triangleCollection;

            geoModel.Geometry = geometry;
            // Lookups by defaultViewCase.Index assume that this index matches the slot order that
            // CreateViewCaseValues set up.
            geoModel.Material = _viewCaseValues[defaultViewCase.Index].Material;
            geoModel.BackMaterial = _viewCaseValues[defaultViewCase.Index].BackMaterial;
            geoModel.Tag = this.Plate;

            Add(geoModel);

            Plate.TagForGraphicModel = new List<object> {Plate};
        }

        /// <summary>
        /// Builds a closed red outline as a line list in which each pair of indices is one segment.
        /// For three points the indices are 0,1,1,2,2,0, giving the segments 0-1, 1-2 and 2-0 back
        /// to the start. The caller passes only non-empty lists.
        /// </summary>
        private void CreateContourLineModel(List<Point3DS> points)
        {
            var positions = new List<Point3D>();
            var indices = new List<int>();
            var v1 = points[0];
            positions.Add((Point3D)v1);
            indices.Add(0);
            for (int i = 1; i < points.Count; i++)
            {
                var v2 = points[i];
                positions.Add((Point3D)v2);
                indices.Add(i);
                indices.Add(i);
            }
            indices.Add(0);

            var lineGeometry = GeometryHelper.CreateLineGeometry(_factory, positions, indices);
            Add(GeometryHelper.CreateLineModel(_factory, lineGeometry, false, Plate, String.Empty, Colors.Red, 3));
        }

        /// <summary>
        /// Draws each face from its existing mesh, skipping cut-out faces and faces without
        /// geometry, then adds the label and the boundary and internal edge lines.
        /// </summary>
        private void GenerateScarce(IViewCase defaultViewCase, ViewCaseMinMax viewCase)
        {
            if (defaultViewCase == null)
            {
                return;
            }

            var allVertices = new List<Vector3D>();
            foreach (var refFace in Plate.Faces)
            {
                // The lists are new for each face because each face becomes its own model.
                var normals = new List<Vector3D>();
                var positions = new List<Point3D>();
                var indices = new List<int>();
                if (refFace.IsCutCutoutFace || refFace.Geometry == null)
                {
                    continue;
                }

                var mesh = refFace.Geometry.Mesh;
                MeshGeometryModel geoModel = new MeshGeometryModel(_factory)
                {
                    Name = refFace.Faces[0].Name,
                    Tag = this.Plate,
                    IsSelectable = true
                };
                MeshGeometry geometry = new MeshGeometry(_factory);
                var boundingBox = MeshHelper.CreateMeshVertexAndIndices(mesh, positions, normals, indices);
                if (boundingBox == null)
                {
                    continue;
                }

                _boundingBox.Update(boundingBox);

                var vertices = new VertexCollection(_factory)
                {
                    Positions = positions,
                    Normals = normals,
                    TextureCoordinates = null
                };
                geometry.Vertices = vertices;

                var ic = new IndexCollection(_factory)
                {
                    Indices = indices
                };
                geometry.TriangleIndices = ic;

                geoModel.Geometry = geometry;
                geoModel.Material = _viewCaseValues[defaultViewCase.Index].Material;
                geoModel.BackMaterial = _viewCaseValues[defaultViewCase.Index].BackMaterial;
                geoModel.Tag = this.Plate;

                Add(geoModel);

                // The optional mesh-line overlay reuses the positions and indices just built for
                // this face.
                if (DisplayOptions.ShowGraphicsMeshLines)
                {
                    MeshHelper.CreateMeshLines(_factory, this, mesh, positions, indices);
                }

                // Normals from every drawn face feed the average that orients the label.
                allVertices.AddRange(normals);
            }

            _averageNormal = base.GetNormalAverage(allVertices);

            Plate.TagForGraphicModel = new List<object> { Plate };
            // This runs after _averageNormal and _boundingBox are final, because the label is
            // placed from both.
            UpdateLabels(defaultViewCase.Index);

            CreateLinesBoundaryEdgesOfFaceList(_factory, this, Plate.Faces, false, this.Plate, _viewCaseValues[defaultViewCase.Index].LineColor, DisplayOptions.BoundaryCurveLineThickness);
            CreateLinesInternalEdgesOfFaceList(_factory, this, Plate.Faces, false, "GeometryLine", DisplayOptions.LineColor, DisplayOptions.BoundaryCurveLineThickness);
        }

        /// <summary>
        /// Fills one value slot per view case, in enumeration order. Inside the Scantlings category
        /// the four named cases get the same material on both sides; only the three non-default
        /// named cases are made visible explicitly, and every other case, inside or outside the
        /// category, is hidden.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);
            var i = 0;
            foreach (var viewCase in viewCases)
            {
                if (viewCase.Category == "Scantlings")
                {
                    if (viewCase.Name == "Scantlings")
                    {
                        ColorMaterial colorMaterial = new ColorMaterial(_factory)
                        {
                            Color = DisplayOptions.PlateColor,
                        };
                        SetViewCaseValue(i, colorMaterial, colorMaterial, DisplayOptions.BoundaryCurveLineColor);
                    }
                    else if (viewCase.Name == "SurfaceNormals")
                    {
                        ColorMaterial colorMaterial = new ColorMaterial(_factory)
                        {
                            Color = new Color(70, 250, 250, 250),
                        };

                        SetViewCaseValue(i, colorMaterial, colorMaterial, Colors.DarkGray);
                        SetViewCaseVisible(i, true);
                    }
                    else if (viewCase.Name == "AnalysisResults")
                    {
                        ColorMaterial colorMaterial = new ColorMaterial(_factory)
                        {
                            Color = new Color(125, Colors.LightGray.R, Colors.LightGray.G, Colors.LightGray.B),
                        };

                        SetViewCaseValue(i, colorMaterial, colorMaterial, Colors.DarkGray);
                        SetViewCaseVisible(i, true);
                    }
                    else if (viewCase.Name == "ImportDiagnostics")
                    {
                        ColorMaterial colorMaterial = new ColorMaterial(_factory)
                        {
                            Color = new Color(75, Colors.LightGray.R, Colors.LightGray.G, Colors.LightGray.B),
                        };

                        SetViewCaseValue(i, colorMaterial, colorMaterial, Colors.DarkGray);
                        SetViewCaseVisible(i, true);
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

        /// <summary>
        /// Hides the label when the view case turns labels off; otherwise it rebuilds the label
        /// from the view case's Label text if that is set, or else from Plate.T in millimetres with
        /// one decimal, so 12.456 becomes "12.5".
        /// </summary>
        public override void UpdateLabels(int iViewCase)
        {
            if (!_viewCaseValues[iViewCase].LabelVisible)
            {
                // The hidden model is kept, so the next visible call removes it before adding a
                // new one.
                if (_textModel != null && _textModel.IsVisible) _textModel.IsVisible = false;
                return;
            }

            if (_textModel != null)
            {
                Remove(_textModel);
            }

            var text = Plate.T.ValueInMillimeter.ToString("F1");
            if (_viewCaseValues[iViewCase].Label != null)
            {
                text = _viewCaseValues[iViewCase].Label;
            }

            _textModel = CreateTextModel(_factory, _boundingBox, _averageNormal, text);
            Add(_textModel);
        }

        public override string GetTooltipText()
        {
            var thickness = Plate.T.ValueInMillimeter;
            var materialName = Materials.GetNameFromId(Plate.MaterialId);
            var tooltip =  $"Name: {Plate.GetCrossSectionNameIfApplicable()}";
            // The scriptable name is shown only for plates whose parent part is the global model.
            if (Plate.ParentPart.IsGlobalModel)
            {
                tooltip += $"\nScriptable name: {Plate.ScriptableName}";
            }
            // The thickness uses one decimal place, so 12 is shown as 12.0.
            return tooltip + $"\nThickness: {thickness:0.0}\nMaterial: {materialName}\n{GetBoundingBoxTooltip(_boundingBox)}";
        }

        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            base.AssignStandardHoverStyleMesh(isMouseOver, isSelected);
        }

        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            // Plate entries are handled here and always report a change; other entry types go to
            // the base class.
            if (viewFilterEntry.ItemType == SelectionFilterEnum.Plate)
            {
                SetVisibility(viewFilterEntry.Visible);
                SetSelectability(viewFilterEntry.Selectable);
                return true;
            }

            return base.ApplyViewFilter(viewFilterEntry);
        }

        public override void SetSelectability(bool isSelectable)
        {
            base.SetSelectabilityExcludeLineModels(isSelectable);
        }

        public Guid GetReference()
        {
            return Plate.Id;
        }

        public override void AssignLineColorTypeSpecific(LineModel lineMode, Color color)
        {
            // Only line models tagged with this plate get the requested colour; every other line
            // reverts to DisplayOptions.LineColor.
            lineMode.Color = lineMode.Tag == Plate ? color : DisplayOptions.LineColor;
        }

        public override List<Primitive3D> GetRelatedPrimitives()
        {
            // Related plates come only from a GrPanelPlate parent; otherwise the result is null,
            // not an empty list.
            if (Parent is GrPanelPlate grPanelPlate)
            {
                return grPanelPlate.GetRelatedPrimitives<GrPlate>();
            }

            return null;
        }
    }
}
