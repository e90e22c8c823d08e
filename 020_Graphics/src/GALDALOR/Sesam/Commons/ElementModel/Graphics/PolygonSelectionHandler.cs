/*
 * Tracks selection on polygon meshes in two ways: part selection shows chosen faces on hidden
 * overlay polygon models, and point selection snaps a hit to a nearest point and marks it with a
 * small cuboid. The handler owns one dictionary from each overlay model to an int-keyed map of
 * face index arrays, and both nested selections read it through their back-reference. AddPart must
 * register an overlay before hits on it are resolved, because point lookup and face adjustment
 * index that dictionary directly. Clearing a selected point also clears the part selection.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Mathematics;
using OBBEBEX.Sesam.Commons.ElementModel.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    public class PolygonSelectionHandler : ISelectionHandler
    {
        readonly PartSelectionPolygonModel partSelection;
        readonly PointSelectionPolygonModel pointSelection;
        /// <summary>
        /// Keyed by the overlay models that AddPart creates, not by the models passed into it; hit
        /// results are keys of the inner map, and each key expands to one or more face index
        /// arrays.
        /// </summary>
        readonly IDictionary<PolygonModel, IDictionary<int, IList<int[]>>> polygonModelToAllElementFaceIndicesDict;

        public PolygonSelectionHandler(ElementModel elementModel, IGraphicsFactory factory)
        {
            polygonModelToAllElementFaceIndicesDict = new Dictionary<PolygonModel, IDictionary<int, IList<int[]>>>();
            partSelection = new PartSelectionPolygonModel(elementModel, this);
            pointSelection = new PointSelectionPolygonModel(elementModel, factory, this);
        }

        public IPartSelection PartSelection
        {
            get { return partSelection; }
        }

        public IPointSelection PointSelection
        {
            get { return pointSelection; }
        }

        /// <summary>
        /// A selected point's own clear also clears parts again, so parts may be cleared twice; the
        /// second pass finds an empty list.
        /// </summary>
        public void ClearSelection()
        {
            partSelection.ClearSelection();
            pointSelection.ClearSelection();
        }

        internal void AddPart(PolygonModel model, IGraphicsFactory factory, PanelStyle style,
            IDictionary<int, IList<int[]>> allElementFaceIndices)
        {
            // The overlay's starting faces are built from the parts already added, one flattened
            // array per existing part.
            var partModel = partSelection.AddPart(model, factory, style);

            // Dictionary.Add throws if the same model is already registered.
            polygonModelToAllElementFaceIndicesDict.Add(partModel, allElementFaceIndices);
        }

        private class PointSelectionPolygonModel : IPointSelection
        {
            readonly PolygonSelectionHandler handler;
            private readonly IGraphicsFactory factory;

            /// <summary>
            /// Plain description of the current snapped point; it exists for both previewed and
            /// selected points.
            /// </summary>
            private CuboidModel pointModel;
            /// <summary>
            /// Rendered model made by the factory, set only when a point was requested with select
            /// true.
            /// </summary>
            private CuboidModel selectedCuboidModel;

            public PointSelectionPolygonModel(ElementModel host, IGraphicsFactory factory, PolygonSelectionHandler handler)
            {
                this.factory = factory;
                this.handler = handler;
            }

            /// <summary>
            /// Polygon hits resolve to a cuboid at the nearest point; cuboid or point hits pass
            /// through unchanged, and anything else, including null, gives null.
            /// </summary>
            public Model GetNearestPointModel(Point3D hitPoint, Model hitModel, bool select = false)
            {
                if (hitModel is PolygonModel)
                {
                    var faceIndices = ModelGeometryUtils.GetPointHitFaceIndices(hitPoint, hitModel, handler.polygonModelToAllElementFaceIndicesDict);
                    // The indexer throws KeyNotFoundException if the hit model was never
                    // registered through AddPart.
                    var allElementFaceIndices = handler.polygonModelToAllElementFaceIndicesDict[(PolygonModel)hitModel];
                    var nearestPoint = ModelGeometryUtils.GetNearestPoint(hitPoint, faceIndices, allElementFaceIndices);
                    return GetPointModel(nearestPoint, select);
                }
                else if (hitModel is CuboidModel || hitModel is Point3DModel)
                {
                    return hitModel;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// A previewed point, created without select, yields null here because no rendered
            /// cuboid exists; the result is a new point copied from the stored position.
            /// </summary>
            public Point3D GetSelectedPoint()
            {
                if (selectedCuboidModel == null)
                {
                    return null;
                }

                if (pointModel == null)
                {
                    return null;
                }

                return new Point3D(pointModel.Position.X, pointModel.Position.Y, pointModel.Position.Z);
            }

            /// <summary>
            /// Unlike GetSelectedPoint, this needs only pointModel, so a previewed point is enough;
            /// the element is the first part model, or null when there is none.
            /// </summary>
            public object GetSelectedInformation()
            {
                if (pointModel == null)
                {
                    return null;
                }

                var element = handler.partSelection.GetSelectedPartModels().FirstOrDefault();

                return GetSelectedElementInformation.GetInformation(element, pointModel.Position);
            }

            /// <summary>
            /// Does nothing unless a rendered cuboid exists, so a preview-only pointModel survives
            /// this call.
            /// </summary>
            public void ClearSelection()
            {
                if (selectedCuboidModel != null)
                {
                    selectedCuboidModel.Style = null;
                    this.selectedCuboidModel = null;
                    pointModel = null;

                    this.handler.partSelection.ClearSelection();
                }
            }

            private Model GetPointModel(Point3D point, bool select = false)
            {
                // Exact coordinate equality reuses the current cuboid when a selected point is
                // snapped to again, so repeated hits on one vertex do not rebuild it.
                if (pointModel != null && selectedCuboidModel != null && pointModel.Position.X == point.X && pointModel.Position.Y == point.Y && pointModel.Position.Z == point.Z)
                {
                    return selectedCuboidModel;
                }

                // Clears any earlier selected cuboid, and with it the part selection, before the
                // new point replaces it.
                ClearSelection();

                // Each half-size of 40 gives a box 80 units across on every axis, centered on the
                // point.
                this.pointModel = new CuboidModel()
                {
                    Position = new Point3D() { X = point.X, Y = point.Y, Z = point.Z },
                    SizeXPositive = 40,
                    SizeXNegative = 40,
                    SizeYPositive = 40,
                    SizeYNegative = 40,
                    SizeZPositive = 40,
                    SizeZNegative = 40
                };

                // Without select the plain description is returned and nothing is created through
                // the factory.
                if (select)
                {
                    selectedCuboidModel = this.factory.CreateCuboidModel(this.pointModel);
                    selectedCuboidModel.StyleSelect = new CuboidStyle() { ColorRGBA = new ColorRGBA(0, 1, 0, 0.2f), Shading = ShadingHint.Flat, ConstantScale = new Point3D(0.02, 0.02, 0.02) };

                    return this.selectedCuboidModel;
                }

                return this.pointModel;
            }
        }

        private class PartSelectionPolygonModel : IPartSelection
        {
            readonly PolygonSelectionHandler handler;
            /// <summary>
            /// Holds every overlay AddPart has made, not just those with selected faces; visibility
            /// shows whether an overlay currently has any.
            /// </summary>
            readonly IList<PolygonModel> selectedParts;

            public PartSelectionPolygonModel(ElementModel host, PolygonSelectionHandler handler)
            {
                this.handler = handler;
                this.selectedParts = new List<PolygonModel>();
            }

            IList<PolygonModel> SelectedParts
            {
                get { return this.selectedParts; }
            }

            public IEnumerable<Model> GetSelectedPartModels()
            {
                return from part in SelectedParts
                       select part as Model;
            }

            /// <summary>
            /// A null or non-polygon hit clears the selection only under Set and is otherwise
            /// ignored; a polygon hit becomes face keys applied to every overlay.
            /// </summary>
            public void HandleHits(PointHitTestResult hitTestResult, SelectionModifier modifier)
            {
                var model = hitTestResult.HitModel as Model;

                if (model == null)
                {
                    if (modifier == SelectionModifier.Set)
                    {
                        ClearSelection();
                    }
                    return;
                }

                if (!(model is PolygonModel))
                {
                    if (modifier == SelectionModifier.Set)
                    {
                        ClearSelection();
                    }
                    return;
                }

                var hitPoint = new Point3D();

                // Builds a fresh point from the default point plus the hit coordinates instead of
                // keeping the hit result's own object.
                hitPoint = hitPoint.Add(hitTestResult.PointHit);

                var faceIndices = GetPointHitFaceIndices(hitPoint, model);

                // The same hit keys are applied to all overlays, not only to the model that was
                // hit.
                AdjustAllPartsFaceIndices(faceIndices, modifier);
            }

            public object GetSelectedInformation()
            {
                var element = GetSelectedPartModels().FirstOrDefault();

                // The center is taken over the keys of every registered map, not only the faces
                // currently selected.
                var center = ModelGeometryUtils.GetGeometryCenter(element, GetSelectedElementNumbers());

                return GetSelectedElementInformation.GetInformation(element, center);
            }

            /// <summary>
            /// Overlays are hidden and forgotten, but their entries stay in the handler's
            /// dictionary.
            /// </summary>
            public void ClearSelection()
            {
                foreach (var selectionPart in selectedParts)
                {
                    selectionPart.Visible = false;
                }

                selectedParts.Clear();
            }

            internal PolygonModel AddPart(PolygonModel model, IGraphicsFactory factory, PanelStyle style)
            {
                var partModel = factory.CreatePolygonModel(model.Points, GetSelectedPartsFaceIndices(), null, null, cullBack: false, smoothFaces: true, twoSided: false, refineFaces: true, renderReverse: true, selectable: true);
                partModel.Style = style;
                // The selection fill reuses the source model's alpha, so the source model must
                // already have a style.
                partModel.StyleSelect = new PanelStyle { FillColor = new ColorRGBA(50, 0, 255, model.Style.FillColor.Alpha), FaceLine = new LineStyle { Color = ColorRGBA.Black, Width = 10d }, IsLightable = false, Integrity = PanelFace.Solid };
                partModel.Visible = false;

                SelectedParts.Add(partModel);

                return partModel;
            }

            private IEnumerable<int> GetSelectedElementNumbers()
            {
                return this.handler.polygonModelToAllElementFaceIndicesDict.SelectMany(x => x.Value.Keys);
            }

            void AdjustAllPartsFaceIndices(int[] faceIndices, SelectionModifier modifier)
            {
                foreach (var selectionPart in selectedParts)
                {
                    AdjustModelFaceIndices(selectionPart, faceIndices, modifier);
                }
            }

            IList<int[]> GetSelectedPartsFaceIndices()
            {
                return (from p in selectedParts
                        select p.FaceIndices.SelectMany(x => x).ToArray()).ToArray();
            }

            /// <summary>
            /// Add and Remove start from the overlay's current indices and Set starts empty; Remove
            /// deletes the first match of each hit key, while other modifiers toggle it. With
            /// current [3,5] and hit [5,7], Add gives [3,7], Remove gives [3], Set gives [5,7].
            /// </summary>
            void AdjustModelFaceIndices(PolygonModel partModel, int[] faceIndices, SelectionModifier modifier)
            {
                var indicesList = new List<int>();
                var indices = partModel.GetFaceIndices();

                if (modifier == SelectionModifier.Add || modifier == SelectionModifier.Remove)
                {
                    if (indices != null)
                    {
                        indicesList.AddRange(indices);
                    }
                }

                foreach (var i in faceIndices)
                {
                    if (modifier == SelectionModifier.Remove)
                    {
                        indicesList.Remove(i);
                    }
                    else
                    {
                        // Toggling means a key that appears twice in one hit is added and then
                        // removed again.
                        var index = indicesList.IndexOf(i);

                        if (index == -1)
                        {
                            indicesList.Add(i);
                        }
                        else
                        {
                            indicesList.RemoveAt(index);
                        }
                    }
                }

                var faceArray = indicesList.Select(x => x).ToArray();

                // An empty result only hides the overlay and leaves its stored faces as they were.
                if (faceArray.Length == 0)
                {
                    partModel.Visible = false;
                }
                else
                {
                    partModel.Visible = true;
                    var allElementFaceIndices = this.handler.polygonModelToAllElementFaceIndicesDict[partModel];
                    // Each kept key is looked up in this overlay's map and its arrays are joined:
                    // keys [3,7] with 3 mapping to [a,b] and 7 to [c] give [a,b,c]; a key missing
                    // from the map throws.
                    AdjustModelFaceIndicesImpl(partModel, faceArray.Select(i => allElementFaceIndices[i]).SelectMany(x => x).ToList());
                }
            }

            int[] GetPointHitFaceIndices(Point3D hitPoint, Model geometryModel)
            {
                return ModelGeometryUtils.GetPointHitFaceIndices(hitPoint, geometryModel, this.handler.polygonModelToAllElementFaceIndicesDict);
            }

            private void AdjustModelFaceIndicesImpl(PolygonModel polygonModel, IList<int[]> faceIndices)
            {
                polygonModel.FaceIndices = null;

                polygonModel.SetFaceIndices(faceIndices);
            }
        }
    }
}
