/*
 * Builds the selectable 3D mesh that shows a structural pillar, and chooses its material for each
 * view case. Generate clears earlier content and fills the per-view-case values first. It then
 * calls CreatePillarMeshVertexAndIndices, which reads the pillar's first path edge and web
 * orientation, and PreparePillarWebAndFlange, which hands the cross-section to the GrStiffener
 * builders by profile kind. GetMesh runs the same geometry steps but returns plain position and
 * index arrays, and lets exceptions reach its caller. An optional billboard name label is kept in
 * _textModel and added or removed by SetLabelVisibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using DataFlow = GALDALOR.Commons.DataFlow;
using IPluginViewCase = GALDALOR.Commons.Plugin.Interfaces.IViewCase;

namespace GALDALOR.Commons.StructuralModel.Graphics
{
    using Graphics = OBBEBEX.One.Graphics;

    public class GrPillar : Primitive3D
    {
        #region Init

        /// <summary>
        /// Billboard label added by SetLabelVisibility; null while no label is shown, and that null
        /// is what SetLabelVisibility tests to avoid adding a second label or removing one twice.
        /// </summary>
        private Graphics.Model _textModel;

        /// <summary>
        /// The pillar must not be null, because its Name is read to build the primitive name, e.g.
        /// "GrPillar_" followed by the pillar name.
        /// </summary>
        public GrPillar(DataFlow.IDataFlowTarget target, Graphics.IGraphicsFactory factory, Pillar pillar)
            : base(target, "GrPillar_" + pillar.Name, factory)
        {
            Pillar = pillar;
            // Flag held by the base class for regenerating on view-case changes, which matters
            // here because the material comes from the chosen view case.
            RegenOnViewcaseChanged = true;
        }

        public Pillar Pillar { get; }

        #endregion

        #region Model

        /// <summary>
        /// Rebuilds from scratch on every call, so repeated calls replace the mesh instead of
        /// stacking models; a pillar without a path leaves the primitive empty.
        /// </summary>
        public override void Generate(ICollection<IPluginViewCase> viewCases)
        {
            Clear();
            if (Pillar.Path == null) return;

            // Must run before the material lookup below, which indexes _viewCaseValues by the
            // chosen view case's Index.
            CreateViewCaseValues(viewCases, _factory);

            var viewCase = ViewCaseHelper.GetDefaultViewCase(viewCases, "Scantlings");

            var model = new Graphics.MeshGeometryModel(_factory)
            {
                Name = Pillar.Name,
                Tag = Pillar,
                IsSelectable = true
            };

            var mesh = new Graphics.MeshGeometry(_factory);

            var vertexList = new List<Point3D>();
            var meshNormals = new List<Vector3D>();
            var indices = new List<int>();

            // Fills the three lists in place; if the profile is missing or the geometry is
            // rejected, the lists are left as they were and an empty mesh model is still added.
            CreatePillarMeshVertexAndIndices(Pillar, vertexList, meshNormals, indices);

            // Copies each position element by element into a new list, so the vertex collection
            // gets its own list rather than the one filled above.
            var convertedVertexList = vertexList.Select(point => new Point3D(point.X, point.Y, point.Z)).ToList();

            var vertices = new Graphics.VertexCollection(_factory)
            {
                Positions = convertedVertexList,
                Normals = meshNormals.Select(vertex => new Vector3D(vertex.X, vertex.Y, vertex.Z)).ToList(),
                TextureCoordinates = null
            };

            mesh.Vertices = vertices;

            var triangleIndices = new Graphics.IndexCollection(_factory)
            {
                Indices = indices
            };

            mesh.TriangleIndices = triangleIndices;
            model.Geometry = mesh;
            model.Tag = Pillar;

            // Front and back faces get the materials stored for the default view case, so both
            // sides of each triangle are coloured the same way as set in CreateViewCaseValues.
            model.Material = _viewCaseValues[viewCase.Index].Material;
	        model.BackMaterial = _viewCaseValues[viewCase.Index].BackMaterial;

            Add(model);

            // Progress is reported only during a non-resource import.
            if (ImportOptions.IsImporting && !ImportOptions.IsResourceImporting)
                ImportOptions.UpdateProgress("Generating Pillar graphics", "");

            Tag = Pillar;

            // The graphic model's tag list holds just the pillar itself.
            Pillar.TagForGraphicModel = new List<object> { Pillar };
        }

        #endregion

        #region Material and ViewCases

        /// <summary>
        /// Sizes the value table to the number of view cases and walks them in enumeration order,
        /// so viewCaseIndex is the position of each case in the collection. Only the "Scantlings"
        /// category is shown; every other category is hidden.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IPluginViewCase> viewCases, Graphics.IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            var viewCaseIndex = 0;
            foreach (var viewCase in viewCases)
            {
                if (viewCase.Category == "Scantlings")
                {
                    if (viewCase.Name == "Scantlings")
                    {
                        var material = new Graphics.ColorMaterial(_factory) { Color = DisplayOptions.StiffenerColor };
                        // Plain scantling view: the stiffener display colour is used for both
                        // faces, with gray as the third value.
                        SetViewCaseValue(viewCaseIndex, material, material, Graphics.Colors.Gray);
                    }
                    else if (viewCase.Name == "SurfaceNormals")
                    {
                        // A "SurfaceNormals" case that is not a ViewCaseMinMax gets no material
                        // and is not hidden, so its slot keeps whatever ResizeViewCaseValues put
                        // there.
                        if (viewCase is ViewCaseMinMax viewCaseMinMax)
                        {
                            var material = viewCaseMinMax.GetMaterial(100, factory);
                            SetViewCaseValue(viewCaseIndex, material, material, Graphics.Colors.Black);
                            // Only this view case sets a label, using the pillar's ToString text.
                            SetViewCaseLabel(viewCaseIndex, Pillar.ToString(), true);
                        }
                    }
                    else if (viewCase.Name == "AnalysisResults")
                    {
                        // Light gray with 125 as the first colour component; the diagnostics case
                        // below differs only in using 75 there.
                        var material = new Graphics.ColorMaterial(_factory) { Color = new Graphics.Color(125, Graphics.Colors.LightGray.R, Graphics.Colors.LightGray.G, Graphics.Colors.LightGray.B) };
                        SetViewCaseValue(viewCaseIndex, material, material, Graphics.Colors.DarkGray);
                    }
                    else if (viewCase.Name == "ImportDiagnostics")
                    {
                        var material = new Graphics.ColorMaterial(_factory) { Color = new Graphics.Color(75, Graphics.Colors.LightGray.R, Graphics.Colors.LightGray.G, Graphics.Colors.LightGray.B) };
                        SetViewCaseValue(viewCaseIndex, material, material, Graphics.Colors.DarkGray);
                    }
                    else
                    {
                        SetViewCaseVisible(viewCaseIndex, false);
                    }
                }
                else
                {
                    SetViewCaseVisible(viewCaseIndex, false);
                }

                // Advanced for every case, including hidden ones, so indices stay aligned with the
                // collection order.
                viewCaseIndex++;
            }
        }

        #endregion

        #region ToolTip

        /// <summary>
        /// The pillar supplies no tooltip text of its own.
        /// </summary>
        public override string GetTooltipText()
        {
            return "";
        }

        #endregion

        #region Hover and Selection

        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            // Hover and selection styling is the base class's standard mesh style.
            AssignStandardHoverStyleMesh(isMouseOver, isSelected);
        }

        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            return base.ApplyViewFilter(viewFilterEntry);
        }

        public override void SetSelectability(bool isSelectable)
        {
            // Selectability is set through the base helper that leaves line models out.
            SetSelectabilityExcludeLineModels(isSelectable);
        }

        #endregion

        #region HelperFunctions

        /// <summary>
        /// Appends the pillar's mesh to the three caller-owned lists. Any exception is caught and
        /// logged, so callers get no error signal beyond lists that may be unchanged.
        /// </summary>
        public static void CreatePillarMeshVertexAndIndices(Pillar pillar, List<Point3D> vertexList, List<Vector3D> meshNormals, List<int> indices)
        {
            try
            {
                // A pillar without a profile is only warned about, and the lists stay untouched.
                if (pillar.PillarProperties == null)
                {
                    LogService.Warning(Constants.LogServiceModellingCategory, "Error on pillar " + pillar.Name + ": No profile defined.");
                    return;
                }
                // The web orientation defaults to +Y when none is set.
                var orientation = pillar.WebOrientation != null ? new Vector3D(pillar.WebOrientation.Point.X, pillar.WebOrientation.Point.Y, pillar.WebOrientation.Point.Z) : new Vector3D(0.0, 1.0, 0.0);

                // A near-zero orientation such as (0, 0, 0) is also replaced by +Y, because a zero
                // vector gives no direction for the cross-section.
                if (orientation.LengthSquared < Tolerance.SnapSquared)
                {
                    orientation = new Vector3D(0.0, 1.0, 0.0);
                }

                // Only the first co-edge of the path wire is used; any further edges are ignored.
                RefCoEdge edge = pillar.Path.Wire.CoEdges.Count > 0 ? pillar.Path.Wire.CoEdges[0] : null;

                if (edge == null)
                    throw new NotImplementedException("Pillar with invalid topology.");

                var meshCurvePoints = new List<CurvePoint>();
                var meshDirectionVectors = new List<Vector3D>();
                var meshNormalVectors = new List<Vector3D>();

                // Geometry is sampled only for a straight edge, asking for 2 points; a curved edge
                // leaves the point list empty and fails the count check below.
                if (edge.SurfaceEdge.IsEdgeStraight(null, null))
                {
                    edge.GetGeometry(meshCurvePoints, meshDirectionVectors, meshNormalVectors, 2, false, false);
                }

                // Exactly two curve points, the ends of the straight pillar, are required; the
                // exception is caught and logged by the handler at the end of this method.
                if (meshCurvePoints.Count != 2)
                    throw new NotImplementedException("Pillar with invalid geometry.");

                // One orientation per curve point, matching the two end points; it is passed in
                // the normal-vector slot of PreparePillarWebAndFlange.
                var meshOrientationVector = new List<Vector3D>() { orientation, orientation };

                PreparePillarWebAndFlange(pillar.PillarProperties.Properties, pillar.ProfileOffset, meshCurvePoints, meshDirectionVectors,
                    meshOrientationVector, vertexList, meshNormals, indices);
            }
            catch (Exception exc)
            {
                // Logs the failure with this method's reflection info and returns normally.
                LogService.Error("", MethodBase.GetCurrentMethod(), exc);
            }
        }

        /// <summary>
        /// Same geometry path as CreatePillarMeshVertexAndIndices, but with no catch: a missing
        /// profile, a missing edge or a non-straight edge throws to the caller. A zero-length
        /// orientation is not replaced here, and the normals that are built are dropped from the
        /// result.
        /// </summary>
        public static Tuple<Point3DS[], int[]> GetMesh(Pillar pillar)
        {
            var prof = pillar.PillarProperties.Properties;
            var orientation = pillar.WebOrientation != null ? new Vector3D(pillar.WebOrientation.Point.X, pillar.WebOrientation.Point.Y, pillar.WebOrientation.Point.Z) : new Vector3D(0.0, 1.0, 0.0);

            RefCoEdge edge = pillar.Path.Wire.CoEdges.Count > 0 ? pillar.Path.Wire.CoEdges[0] : null;

            if (edge == null)
                throw new NotImplementedException("Pillar with invalid topology.");

            var meshCurvePoints = new List<CurvePoint>();
            var meshDirectionVectors = new List<Vector3D>();
            var meshNormalVectors = new List<Vector3D>();

            if (edge.SurfaceEdge.IsEdgeStraight(null, null))
            {
                edge.GetGeometry(meshCurvePoints, meshDirectionVectors, meshNormalVectors, 2, false, false);
            }

            if (meshCurvePoints.Count != 2)
                throw new NotImplementedException("Pillar with invalid geometry.");

            var profProperties = pillar.PillarProperties.Properties;
            var vertexList = new List<Point3D>();
            var normals = new List<Vector3D>();
            var indices = new List<int>();

            var meshOrientationVector = new List<Vector3D>() { orientation, orientation };

            // Branches match PreparePillarWebAndFlange one for one, so both routes give the same
            // triangles for the same pillar.
            if (prof.IsCircularTube)
            {
                GrStiffener.PrepareStiffenerTube(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, meshCurvePoints, meshDirectionVectors,
                    meshOrientationVector, vertexList, normals, indices);
            }
            else if (profProperties.IsHollowBox)
            {
                GrStiffener.PrepareStiffenerWeb(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                                       meshCurvePoints, meshDirectionVectors, -1, meshOrientationVector, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerWeb(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                                       meshCurvePoints, meshDirectionVectors, 1, meshOrientationVector, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      meshCurvePoints, meshDirectionVectors, false, meshOrientationVector, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      meshCurvePoints, meshDirectionVectors, true, meshOrientationVector, vertexList, normals, indices);
            }
            else if (profProperties.IsChannelBar)
            {
                GrStiffener.PrepareStiffenerWeb(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                                       meshCurvePoints, meshDirectionVectors, -1, meshOrientationVector, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      meshCurvePoints, meshDirectionVectors, false, meshOrientationVector, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      meshCurvePoints, meshDirectionVectors, true, meshOrientationVector, vertexList, normals, indices);
            } else
            {
                GrStiffener.PrepareStiffenerWeb(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                       meshCurvePoints, meshDirectionVectors, 0, meshOrientationVector, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      meshCurvePoints, meshDirectionVectors, false, meshOrientationVector, vertexList, normals, indices);

                if (profProperties.IsIBar)
                {
                    GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, pillar.ProfileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      meshCurvePoints, meshDirectionVectors, true, meshOrientationVector, vertexList, normals, indices);
                }
            }

            // Returns positions as Point3DS and the flat triangle index list, where each three
            // indices form one triangle.
            return new Tuple<Point3DS[], int[]>(vertexList.Select(v => new Point3DS(v.X, v.Y, v.Z)).ToArray(), indices.ToArray());
        }

        /// <summary>
        /// Label text is the pillar name.
        /// </summary>
        private string LabelContent => Pillar.Name;

        /// <summary>
        /// Shows or hides the label with the pillar name.
        /// </summary>
        /// <param name="isVisible">Whether the label is shown.</param>
        private void SetLabelVisibility(bool isVisible)
        {
            // Placed at the centre of the pillar's bounding box; calling again with the same value
            // does nothing.
            if (isVisible && _textModel == null)
            {
                _textModel = CreateBillboardTextModel(_factory, Pillar.GetBoundingBox().GetCentre(), LabelContent);
                Add(_textModel);
            }
            else if (!isVisible && _textModel != null)
            {
                Remove(_textModel);
                _textModel = null;
            }
        }

        /// <summary>
        /// Appends triangles for the profile to the shared lists, delegating each part to
        /// GrStiffener with both panel sides and an undefined flange orientation. The checks run in
        /// order, so a profile flagged as both tube and box takes the tube branch.
        /// </summary>
        public static void PreparePillarWebAndFlange(ProfileProperties profProperties, ProfileOffset profileOffset, List<CurvePoint> curvePoints, List<Vector3D> directionVectors, List<Vector3D> normalVectors,
            List<Point3D> vertexList, List<Vector3D> normals, List<int> indices)
        {
            // With fewer than two curve points there is no length to sweep, so nothing is
            // appended.
            if (curvePoints.Count < 2)
                return;

            if (profProperties.IsCircularTube)
            {
                GrStiffener.PrepareStiffenerTube(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, curvePoints, directionVectors,
                    normalVectors, vertexList, normals, indices);
            }
            else if (profProperties.IsHollowBox)
            {
                // Hollow box: two webs, passed -1 and 1, plus both flanges, passed false and true,
                // giving four walls.
                GrStiffener.PrepareStiffenerWeb(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                                       curvePoints, directionVectors, -1, normalVectors, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerWeb(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                                       curvePoints, directionVectors, 1, normalVectors, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      curvePoints, directionVectors, false, normalVectors, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      curvePoints, directionVectors, true, normalVectors, vertexList, normals, indices);
            }
            else if (profProperties.IsChannelBar)
            {
                // Channel: one web, passed -1, and both flanges.
                GrStiffener.PrepareStiffenerWeb(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                                       curvePoints, directionVectors, -1, normalVectors, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      curvePoints, directionVectors, false, normalVectors, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      curvePoints, directionVectors, true, normalVectors, vertexList, normals, indices);
            } else
            {
                // Every other profile: one web, passed 0, and one flange, passed false.
                GrStiffener.PrepareStiffenerWeb(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                       curvePoints, directionVectors, 0, normalVectors, vertexList, normals, indices);
                GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      curvePoints, directionVectors, false, normalVectors, vertexList, normals, indices);

                // I-bars also get the second flange, passed true.
                if (profProperties.IsIBar)
                {
                    GrStiffener.PrepareStiffenerFlange(profProperties, PanelSides.BothSides, FlangeOrientations.Undefined, profileOffset, profProperties.FlangeBreadth.ValueInMeter,
                                                      curvePoints, directionVectors, true, normalVectors, vertexList, normals, indices);
                }
            }
        }

        #endregion
    }
}
