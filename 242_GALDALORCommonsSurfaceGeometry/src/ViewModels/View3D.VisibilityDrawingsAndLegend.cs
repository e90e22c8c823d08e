/*
 * Manages what the 3D view shows: filter visibility, the drawings overlay, and the colour-code
 * legend. A visibility-filter message from the selection panel is applied by walking the model
 * tree recursively. The working set is then refreshed, and colour coding and selection are
 * re-applied for the selected view case. Drawings are collected by name from workspace items
 * called "Drawings" into two dictionaries: all items, and the selected ones. They are shown by
 * hiding every item and then showing the selected ones. Legend entries are de-duplicated into
 * rows, paged through the colour-code handler, and built into a fresh 2D scene, while hover and
 * click hits are mapped back to those rows. Finite-element behaviour is forwarded to the static
 * Extension, including swapping the selection view model.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Commands;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.SurfaceGeometry.GraphicsModel;
using GALDALOR.Commons.SurfaceGeometry.UserControls;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Hull.CsisModel;

#region

using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service.Model;

#endregion

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    using Model = OBBEBEX.One.Graphics.Model;

    public partial class View3D : Observable, IDataFlowTarget, IMultiSelectViewModel
    {
        #region Fields & Properties

        /// <summary>
        /// Counts triangles across the mesh models now in the view. Only meshes tagged with a
        /// SurfaceTag whose owner geometry holds a MeshTriangles mesh count, so two such surfaces
        /// with 120 and 80 triangles give 200. The Where guard is what makes the cast in SelectMany
        /// succeed.
        /// </summary>
        private int GetNumberOfTrianglesInModel()
        {
            GetObjectsIn3DView(out List<object> meshModels, out List<object> _);

            int numTriangles =
                meshModels.OfType<MeshGeometryModel>()
                    .Select(m => m.Tag)
                    .OfType<SurfaceTag>()
                    .Where(st => (st.Owner?.Geometry)?.Mesh is MeshTriangles)
                    .SelectMany(st => ((MeshTriangles)(st.Owner?.Geometry)?.Mesh).Triangles)
                    .Count();
            return numTriangles;
        }

         /// <summary>
         /// Filters only the first list returned by GetObjectsIn3DView down to models of type T and
         /// returns them as a new list; the second list is ignored.
         /// </summary>
         private List<T> GetObjectsIn3DOfType<T>() where T : Model
        {
            this.GetObjectsIn3DView(out List<object> meshModels, out List<object> _);
            return meshModels.OfType<T>().ToList();
        }

        /// <summary>
        /// Messages from any sender other than a SelectionAndViewViewModel3D are ignored. A message
        /// carrying an entry applies just that entry. A message with no entry re-applies every
        /// filter. Both paths end with a redraw request.
        /// </summary>
        private void OnVisibilityFilterChanged(VisibilityFilterChanged visibilityFilter)
        {
            if (!(visibilityFilter.Sender is SelectionAndViewViewModel3D))
            {
                return;
            }

           
            if (visibilityFilter.FilterEntry != null)
            {
               ViewFilterEntry entry = visibilityFilter.FilterEntry;

               // The combined-surface entry is not applied as it stands when it becomes
               // selectable. The mode is switched on and a clone of the Structure entry, forced
               // selectable, is applied instead, so the stored Structure entry is left unchanged.
               // When it is not selectable, the mode turns off and the combined-surface entry
               // itself is applied.
               if(visibilityFilter.FilterEntry.ItemType == SelectionFilterEnum.CombinedSurface)
                {

                    IsCombinedSurfaceModeActive = visibilityFilter.FilterEntry.Selectable;
                    if(visibilityFilter.FilterEntry.Selectable)
                    {
                        entry = ViewFilterEntry.Clone(Workspace.FilterContext3D.Get(SelectionFilterEnum.Structure));
                        entry.Selectable = true;
                    }
                }

                // Making Structure selectable switches combined-surface mode off, so the two modes
                // are kept exclusive.
                if(visibilityFilter.FilterEntry.ItemType == SelectionFilterEnum.Structure &&
                    visibilityFilter.FilterEntry.Selectable)
                {
                    IsCombinedSurfaceModeActive = false;
                }
            

                // The working-set refresh and the colour and selection pass below run only after
                // this tree walk has settled each primitive's visibility.
                UpdateVisibility(Root,  entry);

                workingSet.UpdateModelVisibility(false);

                PostProcessUpdate(_selectedViewCase);
            }
            else
            {
                 ForceUpdateVisibilityAndReApplyColorCoding(Root);
            }
            RaiseRedrawRequest(false);
        }

        /// <summary>
        /// Re-applies the stored filter entries to the whole tree. The Structure entry is a clone,
        /// so forcing it selectable while combined-surface mode is on leaves the filter context
        /// untouched. The combined-surface entry itself is never walked here; it only affects the
        /// Structure clone and IsCombinedSurfaceModeActive.
        /// </summary>
        public void ForceUpdateVisibility(CompositeModel root)
        {
            ViewFilterEntry structureEntry =
                ViewFilterEntry.Clone(Workspace.FilterContext3D.Get(SelectionFilterEnum.Structure));

            ViewFilterEntry combinedSurfaceEntry =
                  Workspace.FilterContext3D.Get(SelectionFilterEnum.CombinedSurface);
            if (combinedSurfaceEntry.Selectable)
            {
               structureEntry.Selectable = true;
            }
            IsCombinedSurfaceModeActive = combinedSurfaceEntry.Selectable;

            // Each call walks the entire tree, so this method makes thirteen full passes in this
            // fixed order before a single working-set refresh.
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.StandardText3D));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.StandardText2D));
            UpdateVisibility(root, structureEntry);

            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.Plate));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.Stiffener));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.GirderLike));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.GirderUnit));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.Intersection));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.Weld));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.Local));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.Load));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.Hydrostatic));
            UpdateVisibility(root, Workspace.FilterContext3D.Get(SelectionFilterEnum.ShellGroupLCSys));

            workingSet.UpdateModelVisibility(false);
        }

        /// <summary>
        /// Same as ForceUpdateVisibility, plus colour coding and selection re-applied for the
        /// currently selected view case.
        /// </summary>
        public void ForceUpdateVisibilityAndReApplyColorCoding(CompositeModel root)
        {
            ForceUpdateVisibility(root);

            PostProcessUpdate(_selectedViewCase);
        }



    

        /// <summary>
        /// Recursive walk. A primitive hidden by the selected view case is hidden, and its children
        /// are not visited. A primitive whose ApplyViewFilter returns true also stops the descent.
        /// Otherwise a composite recurses into all its children, including a model that is both a
        /// primitive and a composite. With three ViewCaseValues and a view-case index of 3, the
        /// bounds test fails and the view-case check is skipped.
        /// </summary>
        private void UpdateVisibility(Model model, ViewFilterEntry viewFilterEntry)
        {
            if (model is Primitive3D primitive)
            {
                if (primitive.ViewCaseValues != null && _selectedViewCase != null &&
                   primitive.ViewCaseValues.Length > _selectedViewCase.Index &&
                   !primitive.ViewCaseValues[_selectedViewCase.Index].Visible)
                {
                    primitive.SetVisibility(false);
                    return;
                }

                if (primitive.ApplyViewFilter(viewFilterEntry))
                {
                    return;
                }
            }

            if (model is CompositeModel composite)
            {
                foreach (Model m in composite.Children)
                {
                    UpdateVisibility(m, viewFilterEntry);
                }
            }
        }







        /// <summary>
        /// Same steps as PostProcessUpdate, but it always uses the stored selected view case and
        /// sets selection through the dispatcher variant for the given root.
        /// </summary>
        private void PostProcessUpdateInDispatcher(CompositeModel root)
        {
             ReApplyColorCoding(_selectedViewCase, true);

            SetSelectedObjectsInDispatcher(root);
        }

        /// <summary>
        /// Colour coding runs before the selection is re-applied, for the view case passed in
        /// rather than the stored one.
        /// </summary>
        private void PostProcessUpdate(IViewCase selectedViewCase)
        {
             ReApplyColorCoding(selectedViewCase, true);

             SetSelectedObjects();
        }


        /// <summary>
        /// Undoes HighlightCombinedSurface. Each remembered primitive gets back the front and back
        /// materials stored for the display context's selected view case. The list is then emptied,
        /// so a second call does nothing.
        /// </summary>
        private void RestoreHighlightCombinedSurface()
        {
            foreach(var prim in _highlightedPrimitivesOfCombinedSurface)
            {
                var vc = prim.ViewCaseValues[DisplayContext.SelectedViewCase.Index];
                prim.AssignMeshMaterial(vc.Material, vc.BackMaterial);
            }
            _highlightedPrimitivesOfCombinedSurface.Clear();
        }

        /// <summary>
        /// For each selected primitive tagged with a surface concept that belongs to a combined
        /// surface, the other, unselected components of that combined surface are found. Every
        /// primitive whose SurfaceTag parent is one of those components is painted light yellow on
        /// both sides and remembered for RestoreHighlightCombinedSurface. The mesh list is gathered
        /// again for each such selected parent.
        /// </summary>
        private void HighlightCombinedSurface()
        {
            Color highlightColor = Colors.LightYellow;
            var parents = new List<ISurfaceConcept>();
            foreach(var selected in SelectionManager.GetSelectedModels())
            {
                if(selected is Primitive3D pr && pr.Tag is ISurfaceConcept p)
                {
                   parents.Add(p);
                }
            }
            IList<object> componentChildren;
            
            foreach(var parent in parents)
            {
               
               if(parent.IsPartOfCombined(out componentChildren))
                {
                    var meshes = GetMeshModels(Root).ToList();
                    foreach(var combChild in componentChildren)
                    {
                        // Components that are themselves selected are skipped, so they keep their
                        // selection appearance rather than the highlight.
                        if( !parents.Contains(combChild))
                        {
                            foreach(Model model in meshes)
                            {
                                // Meshes are matched through their parent primitive's tag, so the
                                // colour and the remembered entry belong to the primitive, not the
                                // mesh.
                                if(model.Parent is Primitive3D primitive && primitive.Tag is SurfaceTag tag)
                                {
                                
                                     if(tag.Parent == combChild)
                                     {
                                        primitive.AssignMeshColor(highlightColor, highlightColor);                                 
                                        _highlightedPrimitivesOfCombinedSurface.Add(primitive);
                                     }
                                }
                            
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Methods

       
        /// <summary>
        /// Returns null when no control is found or its DataContext is not a View3D.
        /// </summary>
        public static View3D GetCurrentInstance()
        {
            return GetCurrentView3DControl()?.DataContext as View3D;
        }

        public static View3DControl GetCurrentView3DControl()
        {
            // Needs the resolved service to be the concrete PluginService. It then looks in the
            // current category for the component type named "Surface geometry", whose component
            // must be a SurfaceGeometryPlugin. Any missing link yields null through the
            // null-conditional chain.
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;

            var p3d = pluginService?.CurrentCategory?.ComponentTypes.Find(p => p.Name == "Surface geometry")?.Component
                as SurfaceGeometryPlugin;
            return p3d?.MainView;
        }

        #endregion

        /// <summary>
        /// False when the plugin service or its current category is null, because a null category
        /// string fails the comparison below.
        /// </summary>
        public bool IsFiniteElementView
        {
            get
            {
                return IsFiniteElementCategory(pluginService?.CurrentCategory?.Category);
            }
        }

        /// <summary>
        /// Exact, case-sensitive string equality; a null category gives false.
        /// </summary>
        public static bool IsFiniteElementCategory(string category)
        {
            return category == "BDFAnalyses";
        }


        /// <summary>
        /// Static, so one extension is shared by every View3D. While it is null, the finite-element
        /// hooks in this class do nothing.
        /// </summary>
        public static IView3DExtension Extension { get; set; }

        /// <summary>
        /// Forwarded only while the finite-element category is current.
        /// </summary>
        private void PublishModelsChanged(bool resetAllVisibilities)
        {
            if (IsFiniteElementView)
            {
                Extension?.OnPublishModelsChanged(resetAllVisibilities);
            }
        }

        private void RestoreViewSpecificSettings(IViewSettings viewSettings)
        {
            if (IsFiniteElementView)
            {
                Extension?.OnRestoreViewSpecificSettings(viewSettings);
            }
        }

        /// <summary>
        /// Going to the finite-element view first remembers the current selection view model. It
        /// then installs the extension's view model and copies its Commands. Going back restores
        /// the remembered one. With no extension, the model is still remembered but nothing is
        /// swapped. With nothing remembered, going back does nothing.
        /// </summary>
        private void SwitchViewModels(bool toFiniteElementView)
        {
            View3DControl view3DControl = GetCurrentView3DControl();
            if (view3DControl == null)
            {
                return;
            }

            if (toFiniteElementView)
            {
                _selectionAndViewViewModel3D = view3DControl.SelectionAndViewViewModel;
                if (Extension != null)
                {
                    view3DControl.SelectionAndViewViewModel = Extension.GetViewModel();
                    Commands = view3DControl.SelectionAndViewViewModel.Commands;
                    // Notified after Commands is copied, so listeners see the new view model
                    // together with its commands.
                    view3DControl.SelectionAndViewViewModel.ViewModelChanged();
                }
            }
            else
            {
                if (_selectionAndViewViewModel3D != null)
                {
                    view3DControl.SelectionAndViewViewModel = _selectionAndViewViewModel3D;
                    Commands = _selectionAndViewViewModel3D.Commands;
                    view3DControl.SelectionAndViewViewModel.ViewModelChanged();
                }
            }
        }

        /// <summary>
        /// The delegate is bound to whichever Extension is set at the moment of the get. Callers
        /// holding an old delegate keep calling the old extension.
        /// </summary>
        public Action<IEnumerable<object>, SelectionModifier> PublishCustomHitTestSelectionAction
        {
            get
            {
                if (Extension == null)
                {
                    return null;
                }

                return Extension.OnCustomHitTestSelection;
            }
        }


        #region Drawings


        /// <summary>
        /// Raises a change notification only when the value actually changes.
        /// </summary>
        public bool IsDrawingControlVisible
        {
            get => _isDrawingControlVisible;

            set
            {
                if (_isDrawingControlVisible == value)
                {
                    return;
                }
                _isDrawingControlVisible = value;

                RaisePropertyChanged(nameof(IsDrawingControlVisible));
            }
        }

        /// <summary>
        /// Unlike IsDrawingControlVisible, this raises a notification on every assignment, even of
        /// the same dictionary.
        /// </summary>
        public Dictionary<string, IMultiSelectItem> IntersectionItems
        {
            get => _intersectionItems;

            set
            {
                _intersectionItems = value;

                RaisePropertyChanged(nameof(IntersectionItems));
            }
        }

        public Dictionary<string, IMultiSelectItem> SelectedIntersectionItems
        {
            get => _selectedIntersectionItems;

            set
            {
                _selectedIntersectionItems = value;

                RaisePropertyChanged(nameof(SelectedIntersectionItems));
            }
        }

        /// <summary>
        /// Hides every drawing item and then shows the selected ones, so a name in both
        /// dictionaries ends up visible. Values that are not View3DDrawingItem are skipped in both
        /// passes.
        /// </summary>
        public void PublishGraphicsFromDictionary(bool resetView)
        {
            if (IntersectionItems == null)
            {
                return;
            }

            // Setting all to not visible and then set selected to visible

            foreach (KeyValuePair<string, IMultiSelectItem> intersectionItem in
                IntersectionItems)
            {
                if (intersectionItem.Value is View3DDrawingItem drawingItem)
                {
                    SetVisibility(drawingItem.Model, false);
                }
            }

            foreach (KeyValuePair<string, IMultiSelectItem> intersectionItem in SelectedIntersectionItems)
            {
                if (intersectionItem.Value is View3DDrawingItem drawingItem)
                {
                    SetVisibility(drawingItem.Model, true);
                }
            }
            RaiseRedrawRequest(false);
        }

        public void UpdateDrawingsDictionary(bool forceUpdate = false)
        {
            // The drawing control is enabled only when the current help context equals this fixed
            // value; any other value disables it.
            UpdateDrawingsDictionary(Workspace.SelectionContext.CurrentHelpContext != "5" , forceUpdate);
        }

        /// <summary>
        /// The control's visibility and the all-visible flag are updated before the early return,
        /// so disabling still hides the control. Items are rebuilt from the children of every
        /// "Drawings" workspace item with a composite graphic model. Blank names and repeated names
        /// are skipped, so the first child with a given name wins.
        /// </summary>
        public void UpdateDrawingsDictionary(bool disable, bool forceUpdate)
        {
            IsDrawingControlVisible = !disable;

            _allDrawingsVisible = false;

            if (disable || Workspace.CurrentItem == null)
            {
                return;
            }

           Dictionary<string, IMultiSelectItem> newIntersectionItems = new Dictionary<string, IMultiSelectItem>();
            Dictionary<string, IMultiSelectItem> newSelectedItems = new Dictionary<string, IMultiSelectItem>();

            foreach (var workspaceItem in Workspace.Items)
            {
                if (workspaceItem.Name != "Drawings")
                {
                    continue;
                }
                var modelFacade = GetModel3DFacade(workspaceItem);

                if (modelFacade?.GraphicModel == null)
                {
                    continue;
                }

                if (!(modelFacade.GraphicModel is CompositeModel composite))
                {
                    continue;
                }

                foreach (Model drawing in composite.Children)
                {
                    if (string.IsNullOrWhiteSpace(drawing.Name) || newIntersectionItems.ContainsKey(drawing.Name))
                    {
                        continue;
                    }

                    newIntersectionItems.Add(drawing.Name, new View3DDrawingItem
                    {
                        Model = drawing
                    });

                    // Selection carries over by name, so a previously selected drawing stays
                    // selected when its model object is rebuilt.
                    if (SelectedIntersectionItems?.ContainsKey(drawing.Name) == true)
                    {
                        newSelectedItems.Add(newIntersectionItems.Last().Key, newIntersectionItems.Last().Value);
                    }
                }
            }

            // check if the dictionaries really need to be updated
            bool updateDictionaries = forceUpdate || IntersectionItems == null;

            // Only the key sets are compared. With old names {A,B} and new names {A,B,C}, C is
            // missing from the old set, so both dictionaries are replaced. With {A,B} against
            // {A,B}, nothing is replaced even if the models behind the names changed, unless
            // forceUpdate is set.
            if (!updateDictionaries)
            {
                foreach (var intersectionItem in IntersectionItems)
                {
                    if (!newIntersectionItems.ContainsKey(intersectionItem.Key))
                    {
                        updateDictionaries = true;
                        break;
                    }
                }
            }

            if (!updateDictionaries)
            {
                foreach (var intersectionItem in newIntersectionItems)
                {
                    if (!IntersectionItems.ContainsKey(intersectionItem.Key))
                    {
                        updateDictionaries = true;
                        break;
                    }
                }
            }

            if (!updateDictionaries)
            {
                return;
            }


            // Both dictionaries are swapped before republishing, so visibility is applied from the
            // new selection: names that were selected stay shown, and every other drawing is
            // hidden.
            IntersectionItems = newIntersectionItems;
            SelectedIntersectionItems = newSelectedItems;

            PublishGraphicsFromDictionary(false);
        }

        /// <summary>
        /// Shows every drawing but leaves SelectedIntersectionItems unchanged, so a later
        /// PublishGraphicsFromDictionary hides the unselected drawings again.
        /// </summary>
        public void SetAllDrawingsVisible(bool resetView)
        {
            if (IntersectionItems == null)
            {
                return;
            }

            foreach (KeyValuePair<string, IMultiSelectItem> intersectionItem in
                IntersectionItems)
            {
                if (intersectionItem.Value is View3DDrawingItem drawingItem)
                {
                    SetVisibility(drawingItem.Model, true);
                }
            }

            RaiseRedrawRequest(false);
            _allDrawingsVisible = true;
        }

        /// <summary>
        /// Composites pass the flag to their children; other models only set their own flag.
        /// </summary>
        private static void SetVisibility(Model model, bool isVisible)
        {
            if (model is CompositeModel compositeModel)
            {
                compositeModel.SetVisibilityIncludingChildren(isVisible);
            }
            else
            {
                model.IsVisible = isVisible;
            }
        }

        #endregion

        #region CurrentLegend

        /// <summary>
        /// The setter is private and skips the notification when the same reference is assigned.
        /// </summary>
        public CompositeModel Scene2D
        {
            get
            {
                return scene2D;
            }

            private set
            {
                if (value == scene2D)
                {
                    return;
                }

                scene2D = value;

                RaisePropertyChanged(nameof(Scene2D));
            }
        }

        /// <summary>
        /// The rows are replaced by a new collection rather than cleared, so any earlier reference
        /// to the old collection keeps its contents. The page count and the current page are not
        /// reset here.
        /// </summary>
        public void ResetLegend()
        {
            Scene2D = null;
            _currentLegendRows = new Collection<LegendItem>();
            _currentSelectedLegendItems.Clear();
            _currentHoverLegendItem = null;
            _currentHoverPageSelectModel = null;
            _selectedLegendName = string.Empty;
        }

        public void UpdateLegend(IColorCodeHandler colorCodeHandler, string selectedLegendName,
                                 List<ColorCodeLegendEntry> colorcodeLegend, bool canHighlight)
        {
            UpdateLegend(colorCodeHandler, selectedLegendName, colorcodeLegend, canHighlight, GetFactory());
        }

        /// <summary>
        /// Always resets first, so an empty name or a null or empty list leaves no legend and
        /// Scene2D null. The highlight flag is still stored in every case. White entries and blank
        /// names are dropped, and a repeated name keeps its first colour: (A red, B white, A blue,
        /// C green) gives rows A red and C green.
        /// </summary>
        private void UpdateLegend(IColorCodeHandler colorCodeHandler, string selectedLegendName,
                                  List<ColorCodeLegendEntry> colorcodeLegend, bool canHighlight, IGraphicsFactory factory)
        {            
            ResetLegend();

            if (selectedLegendName != string.Empty && colorcodeLegend != null && colorcodeLegend.Count > 0)
            {
                var existedEntries = new SortedSet<string>();
                foreach (var legend in colorcodeLegend)
                {
                    if (legend.Color == Colors.White || string.IsNullOrWhiteSpace(legend.Name))
                    {
                        continue;
                    }
                    if (!existedEntries.Contains(legend.Name)) 
                    {
                        existedEntries.Add(legend.Name);
                        _currentLegendRows.Add(new LegendItem(legend.Name, legend.Color));
                    }
                }
                _selectedLegendName = selectedLegendName;
                UpdateLegendCurrentLegendRows(colorCodeHandler, factory);
            }            
            _canHighlightLegend = canHighlight;
        }

        /// <summary>
        /// Does nothing when there are no rows. When the handler's page count differs from the
        /// stored one, the count is updated and the current page is reset. Only the current page's
        /// rows are drawn. With more than one page, the page-selector text is placed above the
        /// legend name in the heading. The legend then goes into a fresh 2D scene and the 2D models
        /// are refreshed.
        /// </summary>
        private void UpdateLegendCurrentLegendRows(IColorCodeHandler colorCodeHandler, IGraphicsFactory factory)
        {
            if (_currentLegendRows.Count > 0)
            {
                int numberOfPages = colorCodeHandler.GetNumberOfPages(_currentLegendRows);
                if (numberOfPages != _actualNoOfLegendPages)
                {
                    _actualNoOfLegendPages = numberOfPages;
                    ResetActualLegendPage();
                }
                var legendRows = colorCodeHandler.SelectPage(_actualLegendPage, _currentLegendRows);

                var legendModel = CreateLegendModel(factory, fontSizeInDIP,
                                                        DisplayOptions.LegendLocation,
                                                        DisplayOptions.LegendFrame,
                                                        DisplayOptions.LegendBackgroundColour,
                                                        _actualNoOfLegendPages > 1 ? GetLegendPageSelectorText() + "\n" + _selectedLegendName : _selectedLegendName,
                                                        legendRows,
                                                        _actualNoOfLegendPages,
                                                        _actualLegendPage);

                Scene2D = new CompositeModel(factory);

                Scene2D.Add(legendModel);
                
                VisualizationView.Refresh2DModels();
            }
        }

        /// <summary>
        /// Nearly transparent backgrounds, with alpha below 10 of 255, use the display mode
        /// instead: alpha 0 in dark mode gives white text. Any other background gets white or black
        /// by its own darkness.
        /// </summary>
        private static Color GetTextColor(Color backgroundColor)
        {
            if (backgroundColor.A < 10)
            {
                return Primitive3D.IsDarkMode() ? Colors.White : Colors.Black;
            }

            return Primitive3D.IsDark(backgroundColor) ? Colors.White : Colors.Black;
        }

        private Model CreateLegendModel(IGraphicsFactory factory, double textSize,
            string legendLocation, bool legendFrame, string legendBackgroundColor, string legendName, Collection<LegendItem> legendRows,
            int actualNoOfPages, int actualPage)
        {
            // The location string picks the corner: a location containing "Left" aligns left and
            // "Top" aligns to the top; any other string falls to right and bottom.
            var horizontalLayout = legendLocation.Contains("Left") ? LayoutHorizontal.Left : LayoutHorizontal.Right;
            var verticalLayout = legendLocation.Contains("Top")
                                     ? LayoutVertical.Top
                                     : LayoutVertical.Bottom;

            // The background string goes through the WPF ColorConverter, which throws on a string
            // it cannot parse. The parsed channels are then copied into the graphics Color.
            var wpfColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(legendBackgroundColor);
            var backgoundColor = new Color(wpfColor.A, wpfColor.R, wpfColor.G, wpfColor.B);
            var textColor = GetTextColor(backgoundColor);

            // The text colour is also used for the border, and the frame is drawn at thickness 1
            // only when the frame option is on.
            return new LegendWithPageSelectorModel(factory)
            {
                Padding = 5,
                TextSize = textSize,
                TextColor = textColor,
                Heading = legendName,
                HeadingSize = textSize,
                BorderColor = textColor,
                BorderThickness = 1,
                VerticalAlignment = verticalLayout,
                HorizontalAlignment = horizontalLayout,
                Rows = legendRows,
                FrameThickness = legendFrame ? 1 : 0,
                BackgroundColor = backgoundColor,
                ActualNoOfPages = actualNoOfPages,
                ActualPage = actualPage
            };
        }

        /// <summary>
        /// Takes the first 2D hit at the point and returns its model, or null when nothing in the
        /// 2D scene is hit.
        /// </summary>
        public static Model HittestWithLegend(IVisualizationView sender, OBBEBEX.One.Geometry.Point point)
        {
            var result = sender.HitTestWithModel2D(point).FirstOrDefault();
            if (result != null)
            {
                return result.Model;
            }
            
            return null;
        }

        /// <summary>
        /// Looks only at legend item models directly inside each LegendWithPageSelectorModel at the
        /// top of the 2D scene, matching rows by text and colour. Returns null when there is no
        /// scene or no match.
        /// </summary>
        private LegendItemModel GetLegendItemModel(LegendItem legendItem)
        {
            if (Scene2D?.Children == null)
            {
                return null;
            }
            foreach (var model in Scene2D?.Children)
            {
                if (model is LegendWithPageSelectorModel lwps)
                {
                    foreach (var legend in lwps.Children)
                    {
                        if (legend is LegendItemModel lim)
                        {
                            if (LegendItemsAreEqual(lim.Row, legendItem))
                            {
                                return lim;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only a hit on a Rectangle2DModel whose parent is a LegendItemModel counts. That model's
        /// row is then looked up by reference among the current rows, and every other hit gives
        /// null.
        /// </summary>
        private LegendItem GetLegendItem(Model model)
        {
            if (_currentLegendRows != null && _currentLegendRows.Count > 0 && model != null && model is Rectangle2DModel)
            {
                Model parent = model.Parent;
                if (parent is LegendItemModel legendItemModel)
                {
                    return _currentLegendRows.First(a => a == legendItemModel.Row);
                }
            }
            return null;
        }       

        public bool HandleClickOnLegend(Model model)
        {
            // Page selection is tried first; item selection runs only when the click did not
            // change the page.
            return TryLegendPageSelect(model) || TrySelectLegendItem(model);

        }
        /// <summary>
        /// Any earlier page-control hover is cleared first. If the model is a page control, it
        /// takes the hover style, any item hover is cleared, and true is returned. Otherwise, when
        /// highlighting is allowed, the hit is mapped to a legend row (null for non-legend hits)
        /// and that row's hover state is updated.
        /// </summary>
        public bool TryHoverOverLegend(Model model)
        {
            if (_currentHoverPageSelectModel != null)
            {
                LegendWithPageSelectorModel.AssignHoverStyle(_currentHoverPageSelectModel, _currentHoverPageSelectModel.Name, false, fontSizeInDIP);           
                _currentHoverPageSelectModel = null;
            }
            if (LegendWithPageSelectorModel.UpdateHoverStylePageControls(model, fontSizeInDIP))
            {
                if (_currentHoverLegendItem != null)
                {
                    AssignLegendHoverStyle(_currentHoverLegendItem, false);
                    _currentHoverLegendItem = null;
                }
                _currentHoverPageSelectModel = model;
                return true;
            }
            else if (_canHighlightLegend)
            {
                LegendItem legendItem = GetLegendItem(model);
                
                return UpdateHoverStyleOfLegendItem(legendItem, false);               
            }
            return false;
        }

        /// <summary>
        /// Rows match by value, with equal text and equal colour, not by reference, so rows rebuilt
        /// by UpdateLegend still find their models.
        /// </summary>
        private static bool LegendItemsAreEqual(LegendItem item1, LegendItem item2)
        {
            return item1.Text == item2.Text && item1.Color == item2.Color;
        }

        #endregion
    }
}
