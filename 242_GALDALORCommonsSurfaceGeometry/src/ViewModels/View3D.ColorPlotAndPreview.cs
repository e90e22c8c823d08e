/*
 * Handles the colour-plot legend and the temporary preview geometry of the 3D view. Clicks and
 * hovers on legend entries change their look and the set of selected entries, and the colours of
 * that set are sent to the first colour-code handler found among Root's children. Colour-plot
 * change notifications decide whether colour coding runs at all, which legend is built and which
 * settings are stored for the view case. The preview methods build composite models from points,
 * grids, polygons and pipes and pass them through AddPreview. Between BeginPreviewBuild and
 * EndPreviewBuild, previews pile up and only one redraw happens at the end.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.SurfaceGeometry.GraphicsModel;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using log4net;
using Point = OBBEBEX.One.Geometry.Point;
using Color = OBBEBEX.One.Graphics.Color;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    public partial class View3D : Plugin.Model.Observable, IDataFlowTarget, IMultiSelectViewModel
    {
        /// <summary>
        /// Toggles the selection of the legend entry under the clicked model and re-highlights the
        /// plot. The return value is true only when the click was used by a selectable legend
        /// entry, and false when legend highlighting is off or the model maps to no selectable
        /// entry.
        /// </summary>
        private bool TrySelectLegendItem(OBBEBEX.One.Graphics.Model model)
        {
            if (!_canHighlightLegend)
                return false;

            var legendItem = GetLegendItem(model);
            if (legendItem == null)
                return false;

            if (!IsSelectable(legendItem))
                return false;

            // Entries are matched with LegendItemsAreEqual rather than by reference, so the stored
            // instance may differ from the clicked one. That is why the found instance is the one
            // removed below.
            var selectedLegendItem = _currentSelectedLegendItems.FirstOrDefault(a => LegendItemsAreEqual(a, legendItem));
            if (selectedLegendItem != null)
            {
                // Deselect path: clears the checkmark, then forces the hover style back on, since
                // the pointer is still over this entry.
                AssignLegendSelectedStyle(legendItem, select: false);
                _currentSelectedLegendItems.Remove(selectedLegendItem);
                UpdateHoverStyleOfLegendItem(legendItem, force: true);
                _currentHoverLegendItem = legendItem;
            }
            else
            {
                // Select path: the hover style is dropped first so the checkbox background goes
                // back to the row colour before the checkmark is drawn.
                if (_currentHoverLegendItem == legendItem)
                {
                    AssignLegendHoverStyle(legendItem, isMouseOver: false);
                    _currentHoverLegendItem = null;
                }

                AssignLegendSelectedStyle(legendItem, select: true);
                _currentSelectedLegendItems.Add(legendItem);
            }

            // Sends the colours of every selected entry, in selection order, to the handler. After
            // the last entry is deselected this is an empty list.
            DoColorPlotLegendChanged(_currentSelectedLegendItems.Select(a => a.Color).ToList());

            return true;
        }

        /// <summary>
        /// Re-sends the current legend selection to the colour-code handler. With nothing selected
        /// it does nothing, so any existing highlight stays as it is.
        /// </summary>
        public void RefreshColorPlotForSelectedLegends()
        {
            if (_currentSelectedLegendItems.Any())
            {
                DoColorPlotLegendChanged(_currentSelectedLegendItems.Select(a => a.Color).ToList());    
            }
        }

        /// <summary>
        /// Draws or clears the checkmark of one legend entry by replacing the items of its checkbox
        /// text child. Entries that are not selectable, or that have no model, are left unchanged.
        /// </summary>
        private void AssignLegendSelectedStyle(LegendItem legendItem, bool select)
        {
            if (!IsSelectable(legendItem))
                return;

            var legendItemModel = GetLegendItemModel(legendItem);
            if (legendItemModel == null)
                return;

            foreach (var model in legendItemModel.Children)
            {
                var textModel = model as TextModel2D;
                if (textModel != null && textModel.Name == NameOfCheckboxModel)
                {
                    // The checkmark is anchored at the entry's lower edge (Position.Y plus Height)
                    // and aligned to the bottom, so it sits inside the row.
                    textModel.Items = new[] { new TextItem2D((select ? "✓" : string.Empty), new Point(legendItemModel.Position.X, legendItemModel.Position.Y + legendItemModel.Height)) { VerticalAlignment = VerticalAlignment.Bottom } };
                }
            }
        }

        /// <summary>
        /// The placeholder row whose text equals NoResultsText can never be hovered or selected.
        /// </summary>
        private bool IsSelectable(LegendItem legendItem)
            => legendItem?.Text != NoResultsText;

        /// <summary>
        /// Moves the hover highlight to legendItem and returns true only when the hover style was
        /// applied. Any other item that is still highlighted is reset first, so at most one entry
        /// carries the hover style.
        /// </summary>
        private bool UpdateHoverStyleOfLegendItem(LegendItem legendItem, bool force = false)
        {
            if (!_canHighlightLegend)
                return false;

            if (!IsSelectable(legendItem))
                return false;

            if (_currentHoverLegendItem != null && _currentHoverLegendItem != legendItem)
            {
                AssignLegendHoverStyle(_currentHoverLegendItem, isMouseOver: false);
                _currentHoverLegendItem = null;
            }

            if (legendItem != null)
            {
                // Without force, hovering the same entry again does nothing and returns false. The
                // toggle code passes force so the style is drawn again after the checkmark
                // changes.
                if (force || _currentHoverLegendItem != legendItem)
                {
                    AssignLegendHoverStyle(legendItem, isMouseOver: true);
                    _currentHoverLegendItem = legendItem;

                    return true;
                }
            }


            return false;
        }


        /// <summary>
        /// Applies or removes the hover look. The checkbox background turns WhiteSmoke, and every
        /// other text child gets a larger fixed size. On leave the row colour and fontSizeInDIP
        /// come back.
        /// </summary>
        private void AssignLegendHoverStyle(LegendItem legendItem, bool isMouseOver)
        {
            if (!IsSelectable(legendItem))
                return;

            var legendItemModel = GetLegendItemModel(legendItem);
            if (legendItemModel == null)
                return;

            foreach (var model in legendItemModel.Children)
            {
                var textModel = model as TextModel2D;
                if (textModel != null)
                {
                    if (isMouseOver)
                    {
                        if (textModel.Name == NameOfCheckboxModel)
                        {
                            // The background of a selected entry is left alone, so hovering never
                            // hides the selected state.
                            if (!_currentSelectedLegendItems.Any(a => LegendItemsAreEqual(a, legendItem)))
                                textModel.Background = Colors.WhiteSmoke;
                        }
                        else
                            textModel.Size = 17.77777777777778;
                    }
                    else
                    {
                        if (textModel.Name == NameOfCheckboxModel)
                        {
                            if (!_currentSelectedLegendItems.Any(a => LegendItemsAreEqual(a, legendItem)))
                                textModel.Background = legendItemModel.Row.Color;
                        }
                        else
                            textModel.Size = fontSizeInDIP;
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at Root's direct children that expose a non-null ColorCodeHandler, and
        /// returns an empty list when Root or its children are null. Callers use only the first
        /// handler, except UpdateColorCodeSettings.
        /// </summary>
        private List<IColorCodeHandler> GetColorCodeHandlers()
        {
            if (Root == null || Root.Children == null)
                return new List<IColorCodeHandler>();

            return Root.Children.Where(child => child is IColorCodeHandlerProvider colorCodeHandlerProvider && colorCodeHandlerProvider.ColorCodeHandler != null)
                .Select(child => ((IColorCodeHandlerProvider)child).ColorCodeHandler)
                .ToList();
        }

        /// <summary>
        /// Result colour cases are the four utilisation or failure-based cases. Every other
        /// ElementColorCase counts as plain property colouring.
        /// </summary>
        private bool IsResultColorcoding(ColorPlotDataChanged colorPlotDataChanged)
            => colorPlotDataChanged.ElementColorCase == ElementColorCase.Utilization
            || colorPlotDataChanged.ElementColorCase == ElementColorCase.MaxUtilization
            || colorPlotDataChanged.ElementColorCase == ElementColorCase.FailureMode
            || colorPlotDataChanged.ElementColorCase == ElementColorCase.DistanceToUtilization;

        /// <summary>
        /// Result colouring cannot be shown when there is no workspace, or when the workspace's
        /// current item is its 3D model itself.
        /// </summary>
        private bool IsResultColorcodingNotAvailable =>
            this.workspaceService.CurrentWorkspace == null ||
            this.workspaceService.CurrentWorkspace.CurrentItem == this.workspaceService.CurrentWorkspace.Current3DModel;

        /// <summary>
        /// Decides whether a colour-plot change is applied and how the legend is refreshed. It
        /// returns early when no view case is selected.
        /// </summary>
        private void DoColorPlotDataChanged(IColorPlotDataChanged dataChanged, bool legendUpdated)
        {
            if (_selectedViewCase == null)
                return;

            var colorCodeHandlers = GetColorCodeHandlers();
            var plotValue = dataChanged.PlottedPropertyName;
            if (dataChanged is ColorPlotDataChanged colorPlotDataChanged)
            {
                // ImportDiagnostics is the only view case that may show result colouring while it
                // is unavailable.
                if (_selectedViewCase.Name != "ImportDiagnostics" && IsResultColorcodingNotAvailable && IsResultColorcoding(colorPlotDataChanged))
                    return;

                //if result colorcoding selected, and not in 3d, and color coding is not supported then
                //simply do nothing.
                if ((!colorPlotDataChanged.Is3d)
                    && (_selectedViewCase.Name != "AnalysisResults" || colorCodeHandlers.Count <= 0))
                {
                    //save if number of entries etc.
                    if(IsResultColorcoding(colorPlotDataChanged))
                    {
                        // In this 2D case nothing is drawn, but result-case settings are still
                        // stored under PostProcessing2d so they can be used later. For example, a
                        // 2D Utilization change in any view case other than AnalysisResults ends
                        // here.
                        StoreViewCaseDependentSettings(PanelViewModeEnum.PostProcessing2d, colorPlotDataChanged);
                    }

                    return;
                }

                // Reached only when the change is 3D, or the view case is AnalysisResults with a
                // handler. In that second case, 2D changes go on only for result colour cases.
                if (!colorPlotDataChanged.Is3d && !IsResultColorcoding(colorPlotDataChanged))
                    return;

                if (colorPlotDataChanged.ElementColorCase == ElementColorCase.MaxUtilization)
                {
                    // MaxUtilization gets a second line on the legend title, so a plotted name
                    // such as "Utilization" is shown as "Utilization" followed by "% compliance".
                    plotValue += "\n% compliance";
                }
            }

            if (colorCodeHandlers.Count > 0)
            {
                // Handler settings are refreshed before coding, so the legend is built with the
                // current entry count, font size and window height.
                UpdateColorCodeSettings();
                var colorCodeHandler = colorCodeHandlers.First();
                
                colorCodeHandler.PerformColorCoding(dataChanged, DisplayContext.SelectedViewCase.Index, out var LegendItems);

                // When the notification says the legend was not updated and the view case is not
                // FiniteElements, the existing legend is kept and only the selection highlight is
                // re-applied. Otherwise the legend is rebuilt from the LegendItems the handler
                // returned.
                if(legendUpdated == false && DisplayContext.SelectedViewCase.Category != "FiniteElements")
                {
                    RefreshColorPlotForSelectedLegends();
                }
                else
                {
                    UpdateLegend(colorCodeHandler, plotValue, LegendItems, colorCodeHandler.CanHighlight);    
                }
                
                // Settings are stored under the panel mode of the selected view case, not the
                // fixed 2D mode used in the early-return branch above.
                StoreViewCaseDependentSettings(ViewCaseHelper.GetPanelMode(_selectedViewCase), dataChanged);
            }
            else
            {
                // With no handler among Root's children, the legend, its page and the view case
                // settings are reset instead.
                ResetColorCoding(_selectedViewCase);
            }

            SetSelectedObjects();
        }

        /// <summary>
        /// Public entry point for notifications. It passes on the notification's own LegendUpdated
        /// flag.
        /// </summary>
        public void OnColorPlotDataChanged(IColorPlotDataChanged dataChanged)
        {
            this.DoColorPlotDataChanged(dataChanged, dataChanged.LegendUpdated);
        }

        /// <summary>
        /// Sends the highlight colours to the first handler only, for the index of the selected
        /// view case. With no handler it does nothing.
        /// </summary>
        public void DoColorPlotLegendChanged(List<Color> colors)
        {
            var colorCodeHandlers = GetColorCodeHandlers();
            if (colorCodeHandlers.Count > 0)
            {
                colorCodeHandlers.First().PerformHighLighting(colors, DisplayContext.SelectedViewCase.Index);
            }
        }

        /// <summary>
        /// Clears the legend, returns it to page 1 and resets the view case specific settings.
        /// </summary>
        private void ResetColorCoding(IViewCase viewCase)
        {
            ResetLegend();
            ResetActualLegendPage();
            ResetSpecificSettingsForViewCase(viewCase);
        }

        /// <summary>
        /// Re-runs colour coding from the colouring stored for the view case. Without stored
        /// colouring it clears the legend and resets to page 1, but unlike ResetColorCoding it
        /// leaves the view case settings alone.
        /// </summary>
        private void ReApplyColorCoding(IViewCase viewCase, bool updateLegend)
        {
            var colorPlotDataChanged = GetColorCoding(viewCase);
            if (colorPlotDataChanged != null)
                DoColorPlotDataChanged(colorPlotDataChanged, updateLegend);
            else
            {
                ResetLegend();
                ResetActualLegendPage();
            }
        }

        /// <summary>
        /// Pushes the current display options into every handler: entry count, percent steps, a
        /// text height computed from fontSizeInDIP, a padding of 5, and a maximum height taken from
        /// the visualisation window.
        /// </summary>
        public void UpdateColorCodeSettings()
        {
            var colorCodeHandlers = GetColorCodeHandlers();
            foreach (var handler in colorCodeHandlers)
            {
                handler.UpdateNumberOfEntries(DisplayOptions.LegendNumberOFEntries);
                handler.LegendFontSize = LegendWithPageSelectorModel.GetTextHeight(this.GetFactory(), fontSizeInDIP);
                handler.LegendPadding = 5;
                handler.SetMaxHeightFromWindow(VisualizationView.Height);
                handler.UpdateLegendPercentSteps(DisplayOptions.LegendPercentSteps);
            }
        }

        /// <summary>
        /// The legend's maximum height depends on the window height, so a resize refreshes the
        /// settings and then redraws the colouring while keeping the selection.
        /// </summary>
        public void DoSizeChanged()
        {
            UpdateColorCodeSettings();
            ReApplyColorCodingAndRestoreSelectedItems();
        }

        private void ResetActualLegendPage()
        {
            // Legend pages are numbered from 1.
            _actualLegendPage = 1;
        }

        private string GetLegendPageSelectorText()
        {
            return LegendWithPageSelectorModel.GetLegendPageSelectorText(_actualNoOfLegendPages, _actualLegendPage);
        }

        /// <summary>
        /// Handles clicks on the legend's page controls and returns true for either control, even
        /// when already on the first or last page. For example, with 3 pages and page 3 shown, page
        /// down changes nothing but still uses the click.
        /// </summary>
        private bool TryLegendPageSelect(OBBEBEX.One.Graphics.Model model)
        {
            if(LegendWithPageSelectorModel.IsPageUpControl(model))
            {
                //page up
                if (_actualNoOfLegendPages > 1 && _actualLegendPage > 1)
                {
                    _actualLegendPage--;
                    ReApplyColorCodingAndRestoreSelectedItems();
                }

                return true;
            }
            else if (LegendWithPageSelectorModel.IsPageDownControl(model))
            {
                //page down
                if (_actualNoOfLegendPages > 1 && _actualLegendPage < _actualNoOfLegendPages)
                {
                    _actualLegendPage++;
                    ReApplyColorCodingAndRestoreSelectedItems();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies the selection before re-applying, in case re-applying changes
        /// _currentSelectedLegendItems. The copy then replaces the list, checkmarks are redrawn on
        /// the new legend, and the highlight is sent again.
        /// </summary>
        public void ReApplyColorCodingAndRestoreSelectedItems()
        {
            var currentSelectedLegendItems = new List<LegendItem>(_currentSelectedLegendItems);
            ReApplyColorCoding(_selectedViewCase, updateLegend: true);
            if (currentSelectedLegendItems.Any())
            {
                _currentSelectedLegendItems = currentSelectedLegendItems;
                foreach (var currentSelectedLegendItem in _currentSelectedLegendItems)
                {
                    AssignLegendSelectedStyle(currentSelectedLegendItem, select: true);
                }

                RefreshColorPlotForSelectedLegends();
            }
        }

        /// <summary>
        /// Previews a grid of points as one quad per cell. A grid of l1 by l2 points gives
        /// (l1-1)*(l2-1) quads; for example, a 3 by 4 grid gives 6. Grids with fewer than 2 rows or
        /// columns are ignored.
        /// </summary>
        public void PreviewFacet(Point3D[,] pts, string name = "Preview")
        {
            var l1 = pts.GetLength(0);
            var l2 = pts.GetLength(1);
            if (l1 < 2 || l2 < 2)
                return;

            var factory = this.GetFactory();
            var model = new CompositeModel(factory);

            var material = new ColorMaterial(factory, normalColor);
            var errorMaterial = new ColorMaterial(factory, errorColor);

            for (var i = 1; i < l1; i++)
            {
                for (var j = 1; j < l2; j++)
                {
                    // Corners are taken around the cell in order (i-1,j-1), (i-1,j), (i,j),
                    // (i,j-1), so the polygon does not cross itself.
                    var pts2 = new List<Point3D>() { pts[i-1, j-1], pts[i-1,j], pts[i,j], pts[i,j-1]};
                    var mb = new OBBEBEX.One.Graphics.MeshGeometryBuilder();
                    mb.AddPolygon(pts2);

                    // Each quad is coloured on its own, so only the non-planar cells show in
                    // errorColor. Facet meshes are never selectable.
                    var mat = IsTwisted(pts2) ? errorMaterial : material;
                    var m = new MeshGeometryModel(factory)
                    {
                        Name = name,
                        IsSelectable = false,
                        Material = mat,
                        BackMaterial = mat,
                        Geometry = mb.ToMeshGeometry(factory) 
                    };

                    model.Add(m);
                }
            }

            AddPoints(model, factory, pts, normalColor);

            AddPreview(model);
        }

        /// <summary>
        /// Previews one polygon in errorColor if its points are not coplanar, and in normalColor
        /// otherwise. Fewer than 3 points are ignored. Markers come from alternativePointsToShow
        /// when given, otherwise from pts, and skipAllPoints suppresses them.
        /// </summary>
        public void PreviewPolygon(IList<Point3D> pts, IList<PointInput> alternativePointsToShow = null, string name = "Preview", bool? isPointsSelectable = null, bool skipAllPoints = false)
        {
            if (pts.Count < 3)
                return;

            var factory = this.GetFactory();
            var model = new CompositeModel(factory);

            var material = new ColorMaterial(factory, IsTwisted(pts) ? errorColor : normalColor);

            var mb = new OBBEBEX.One.Graphics.MeshGeometryBuilder();
            mb.AddPolygon(pts);

            var m = new MeshGeometryModel(factory)
            {
                Name = name,
                IsSelectable = true,
                Material = material,
                BackMaterial = material,
                Geometry = mb.ToMeshGeometry(factory)
            };

            model.Add(m);

            if (!skipAllPoints)
            {
                if (alternativePointsToShow != null)
                {
                    AddPoints(model, factory, alternativePointsToShow, isPointsSelectable);
                }
                else
                {
                    AddPoints(model, factory, pts, normalColor, isPointsSelectable);
                }
            }

            AddPreview(model);
        }

        /// <summary>
        /// Previews a polygon given as input points. The mesh comes from the geometry service when
        /// one is available and returns usable data, and from a simple polygon triangulation
        /// otherwise.
        /// </summary>
        public void PreviewPolygon(IList<PointInput> pts, string name = "Preview polygon", bool? isPointsSelectable = null)
        {
            if (pts.Count < 3)
                return;

            var ptsSet = new List<Point3D>();
            foreach (var pt in pts)
            {
                var pnt3d = (Point3D)pt;
                // Points within 0.0001 of an earlier point on every axis are dropped. The check
                // runs again after removal, since duplicates can leave fewer than 3 distinct
                // points.
                if (!ptsSet.Any(pt => Math.Abs(pt.X - pnt3d.X) < 0.0001 && Math.Abs(pt.Y - pnt3d.Y) < 0.0001 && Math.Abs(pt.Z - pnt3d.Z) < 0.0001))
                    ptsSet.Add(pnt3d);
            }

            if (ptsSet.Count < 3)
                return;

            var factory = this.GetFactory();
            var model = new CompositeModel(factory);
            var material = new ColorMaterial(factory, IsTwisted(ptsSet) ? errorColor : normalColor);

            MeshGeometry geometry = null;

            var service = GeometryAsyncService.Service;
            if (service != null)
            {
                // The points are wrapped in a plane patch with one face and one edge, so the
                // geometry service can mesh them like any other surface patch.
                var surfacePatch = new SurfacePlanePatch();
                surfacePatch.Face = new Face();
                surfacePatch.Face.Edges.Add(new Edge());
                surfacePatch.Face.Name = name;
                
                var setOfPts = new List<Point3DS>();
                foreach (var point in ptsSet)
                {
                    setOfPts.Add(point);
                    surfacePatch.PointList3D.Add(point);
                }

                surfacePatch.CreateFromPointsAndMesh(setOfPts, null);
                var surfacePatches = new List<SurfacePatch> { surfacePatch };

                service.CreateGraphicsMesh(surfacePatches);

                // The service mesh is used only if it is a triangle mesh with one normal per
                // vertex. Otherwise geometry stays null and the fallback below builds it.
                if (surfacePatch.Mesh is MeshTriangles mesh && mesh.VertexList.Count == mesh.Normals.Count)
                {
                    var pts3D = new List<Point3D>();
                    var normals = new List<Vector3D>();
                    var triangleIndecies = new List<int>();

                    foreach (var p in mesh.VertexList)
                    {
                        var p3D = p;
                        pts3D.Add(p3D);
                        normals.Add(mesh.Normals[1]);
                    }

                    // Each triangle adds its three vertex indices, so triangle k occupies entries
                    // 3k to 3k+2 of the index list.
                    foreach (var n in mesh.Triangles)
                    {
                        triangleIndecies.Add(n.V0);
                        triangleIndecies.Add(n.V1);
                        triangleIndecies.Add(n.V2);
                    }
                    var vertexBuilder = new OBBEBEX.One.Graphics.VertexCollection(factory) { Positions = pts3D, Normals = normals };
                    var triangleIndiciesBuilder = new OBBEBEX.One.Graphics.IndexCollection(factory) { Indices = triangleIndecies };

                    geometry = new MeshGeometry(factory);
                    geometry.Vertices = vertexBuilder;
                    geometry.TriangleIndices = triangleIndiciesBuilder;
                }
            }
      
            if (geometry == null)
            {
                var mb = new OBBEBEX.One.Graphics.MeshGeometryBuilder();
                mb.AddPolygon(ptsSet);
                geometry = mb.ToMeshGeometry(factory);
            }

            var meshModel = new MeshGeometryModel(factory)
            {
                Name = name,
                IsSelectable = true,
                Material = material,
                BackMaterial = material,
                Geometry = geometry,
            };

            model.Add(meshModel);

            // The point markers are drawn from the original input points, with their selected
            // state and concept filter, rather than from the de-duplicated set.
            AddPoints(model, factory, pts, isPointsSelectable);

            AddPreview(model);
        }

        /// <summary>
        /// Previews a polyline as pipe segments. It must run between BeginPreviewBuild and
        /// EndPreviewBuild, and throws ApplicationException otherwise.
        /// </summary>
        public void PreviewPipe(IEnumerable<Point3D> pts, string name = "Preview", bool? isPointsSelectable = null, bool skipAllPoints = false, double outDia = 0.95, double innDia = 0.1)
        {
            if (pts == null)
                return;

            if (!_previewInProgress)
                throw new ApplicationException();

            var factory = this.GetFactory();
            var ptsList = pts.ToList();
            var material = new ColorMaterial(factory, magentaColor);
            Point3D prevPt = ptsList.FirstOrDefault();
            foreach (var pt in ptsList.Skip(1))
            {
                // Segments shorter than the snap tolerance are skipped without moving prevPt, so
                // the next segment starts from the last accepted point.
                if (prevPt.DistanceToSquared(pt) < Tolerance.SnapSquared)
                    continue;

                var arrow = new List<OBBEBEX.One.Graphics.Model>();
                arrow.Add(new PipeModel(factory) { Start = prevPt, End = pt, OuterDiameter = outDia, InnerDiameter = innDia, Material = material, IsSelectable = false });
                // Each segment becomes its own composite model, and unless skipAllPoints is set,
                // every such model also carries markers for all the points.
                var model = new CompositeModel(factory, arrow);

                if (!skipAllPoints)
                {
                    AddPoints(model, factory, ptsList, magentaColor, isPointsSelectable);
                }

                AddPreview(model);

                prevPt = pt;
            }
        }

        /// <summary>
        /// Returns true when four or more points do not lie in one plane. The reference plane is
        /// taken from the first three consecutive points that are not collinear, and every point
        /// outside that triple is then tested against it.
        /// </summary>
        private bool IsTwisted(IList<Point3D> points)
        {
            if (points.Count > 3)
            {
                var ind = 0;
                var plane = new Plane(points[ind], points[1], points[2]);
                while (plane.Normal.Length <= Tolerance.Snap)
                {
                    ind++;
                    // If no non-degenerate triple is found, the points are treated as not twisted.
                    // For example, with 4 points the triples starting at 0 and 1 are tried; if
                    // both are degenerate, ind reaches 2 and the method returns false.
                    if (ind >= points.Count - 2)
                        return false;

                    plane = new Plane(points[ind], points[ind + 1], points[ind + 2]);
                }

                for (var i = 0; i < ind; i++)
                {
                    if (!plane.IsPointInPlane(points[i], Tolerance.Snap))
                        return true;
                }

                for (var i = ind + 3; i < points.Count; i++)
                {
                    if (!plane.IsPointInPlane(points[i], Tolerance.Snap))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Outside a preview build, each call replaces all earlier preview models and redraws at
        /// once. Inside a build, models are added to the existing ones and the redraw waits for
        /// EndPreviewBuild. Adding the same model instance twice has no effect.
        /// </summary>
        public void AddPreview(OBBEBEX.One.Graphics.Model model)
        {
            if (!_previewInProgress)
            {
                foreach (var m in previewModels)
                    Root.Remove(m);

                previewModels.Clear();
            }

            if (!previewModels.Contains(model))
            {
                previewModels.Add(model);
                Root.Add(model);
            }

            if (!_previewInProgress)
            {
                RaiseRedrawRequest(false);
            }
        }

        /// <summary>
        /// Removes every preview model from Root. The redraw is skipped during a build, since
        /// EndPreviewBuild redraws anyway.
        /// </summary>
        public void ClearPreview()
        {
            foreach (var m in previewModels)
                Root.Remove(m);

            previewModels.Clear();


            if (!_previewInProgress)
            {
                RaiseRedrawRequest(false);
            }
        }

        /// <summary>
        /// Starts collecting previews. Calls to AddPreview then add to the earlier models instead
        /// of replacing them.
        /// </summary>
        internal void BeginPreviewBuild()
        {
            _previewInProgress = true;
        }

        /// <summary>
        /// Ends the collection and makes the single redraw for everything added during the build.
        /// </summary>
        internal void EndPreviewBuild()
        {
            _previewInProgress = false;
            RaiseRedrawRequest(false);
        }

        /// <summary>
        /// Uses the array's lower and upper bounds rather than 0 and Length-1, so arrays that do
        /// not start at index 0 are also walked completely.
        /// </summary>
        private static void AddPoints(CompositeModel model, IGraphicsFactory factory, Point3D[,] points, Color color, bool? isSelectable = null)
        {
            var source = points;
            var upperBoundOfDimension = source.GetUpperBound(0);
            var upperBoundOfDimension1 = source.GetUpperBound(1);
            for (var i = source.GetLowerBound(0); i <= upperBoundOfDimension; i++)
            {
                for (var j = source.GetLowerBound(1); j <= upperBoundOfDimension1; j++)
                {
                    var pt = points[i, j];
                    AddPoint(model, factory, pt, color, isSelectable);
                }
            }
        }

        private static void AddPoints(CompositeModel model, IGraphicsFactory factory, IEnumerable<Point3D> points, Color color, bool? isSelectable = null)
        {
            foreach (var point in points)
            {
                AddPoint(model, factory, point, color, isSelectable);
            }
        }

        /// <summary>
        /// Draws markers only for input points without a PointConcept, coloured by their IsSelected
        /// flag. The coordinates are read in metres.
        /// </summary>
        private static void AddPoints(CompositeModel model, IGraphicsFactory factory, IEnumerable<PointInput> points, bool? isSelectable = null)
        {
            foreach (var point in points)
            {
                if (point.PointConcept == null)
                    AddPoint(model, factory, new Point3D(point.XinMeter, point.YinMeter, point.ZinMeter), point.IsSelected ? selectedPointColor : pointColor, isSelectable);
            }
        }
    }
}
