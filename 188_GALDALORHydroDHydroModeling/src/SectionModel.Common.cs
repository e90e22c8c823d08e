namespace GALDALOR.HydroD.HydroModeling
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.ElementModel;
    using GALDALOR.HydroD.Core;
    using GALDALOR.Sesam.Commons.Hydro.Analysis;

    public partial class SectionModel : CompositeFileModel<GALDALOR.Sesam.Commons.ElementModel.SectionModel>,
        IRenderable
    {
        #region Sigma

        /// <summary>
        /// Registers the context menu actions of the section model.
        /// </summary>
        static SectionModel()
        {
            // The action callbacks ignore their first argument and call the static helpers with
            // the context.
            ConceptAction.Register<SectionModel>(
                LocalizationKeys.CreatePatchesFromFile,
                (_, c) => CreatePatchesAndSections(c),
                (_, c) => CanCreatePatchesAndSections(c),
                true,
                null,
                true,
                false);

            // This action runs on the section instance it is invoked for.
            ConceptAction.Register<SectionModel>(
                LocalizationKeys.ReverseSectionPoints,
                (x, c) => x.ReverseSectionPoints(c),
                (_, c) => CanReverseSectionPoints(c),
                true,
                null,
                true,
                false);
        }

        /// <summary>
        /// Responsibility: UI - Handles changes to the children collection to detect when PatchesFolder is added or removed.
        /// When a PatchesFolder is added, subscribes to its collection changes and syncs patches.
        /// When a PatchesFolder is removed, unsubscribes and removes associated patch selections.
        /// </summary>
        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (item is PatchesFolder folder)
                            {
                                SubscribeToPatchesFolder(folder);
                                AddPatchSelectionsForFolder(folder);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            if (item is PatchesFolder folder)
                            {
                                // Selections are matched by the names of the patches the removed
                                // folder still holds, so the folder's Children must still be
                                // populated when this runs.
                                RemovePatchSelectionsForFolder(folder);
                                UnsubscribeFromPatchesFolder(folder);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Unsubscribe from all patches folders and clear patch selections
                    foreach (var kvp in patchesFolderSubscriptions.ToList())
                    {
                        UnsubscribeFromPatchesFolder(kvp.Key);
                    }
                    // Clearing raises Reset on patchSelections. That handler drops every per-item
                    // PropertyChanged handler, and the collection is empty afterwards.
                    patchSelections?.Clear();
                    break;
            }

            // Trigger debounce to refresh patches in views (skip during syncing to prevent feedback loop)
            if (!isSuppressingAutoSync && !isSyncingPatches)
            {
                // The refresh is debounced so a burst of child changes causes one update. It is
                // skipped while syncing or suppressed, because the refresh itself can change
                // children and would re-trigger this handler.
                updatePatchesDebouncer?.Trigger();
            }
        }

        /// <summary>
        /// Responsibility: UI - Ensures the section has a subscription to patches folder changes.
        /// Handles: model loading after property is set, Sigma deserialization objects.
        /// Called when PatchSelections is accessed - the model is guaranteed to be loaded by then.
        /// </summary>
        private void EnsurePatchesSubscription()
        {
            // Subscribe to any PatchesFolder classes found in section model
            foreach (PatchesFolder section in GetDescendants<PatchesFolder>(false).ToList())
            {
                // The lookup avoids a second CollectionChanged handler on a folder found again on
                // a later call.
                if (!patchesFolderSubscriptions.ContainsKey(section))
                {
                    SubscribeToPatchesFolder(section);
                }
            }

            // Subscribe to all existing patches' Name property changes for sync
            foreach (var patch in Patches)
            {
                // Patches already in patchNameChangeSubscriptions are skipped, so calling this
                // repeatedly attaches one Name handler per patch.
                SubscribeToPatchNameChanged(patch);
            }
        }

        /// <summary>
        /// Responsibility: UI - Subscribes to a single PatchesFolder's CollectionChanged event.
        /// Tracks the subscription in patchesFolderSubscriptions for cleanup.
        /// </summary>
        private void SubscribeToPatchesFolder(PatchesFolder patchesFolder)
        {
            // Adding a folder twice is ignored. A folder whose Children is null is not recorded,
            // so a later call can subscribe to it.
            if (patchesFolder == null || patchesFolderSubscriptions.ContainsKey(patchesFolder))
            {
                return;
            }

            var collection = patchesFolder.Children;
            if (collection != null)
            {
                collection.CollectionChanged += OnPatchesCollectionChanged;
                // The collection instance is stored with the folder so unsubscribing detaches from
                // the same instance that was subscribed.
                patchesFolderSubscriptions[patchesFolder] = collection;
            }
        }

        /// <summary>
        /// Responsibility: UI - Unsubscribes from a single PatchesFolder's CollectionChanged event.
        /// Removes the subscription from patchesFolderSubscriptions.
        /// </summary>
        private void UnsubscribeFromPatchesFolder(PatchesFolder patchesFolder)
        {
            if (patchesFolder == null)
            {
                return;
            }

            // A folder that was never tracked is ignored. The entry is removed even when its
            // stored collection is null.
            if (patchesFolderSubscriptions.TryGetValue(patchesFolder, out var collection))
            {
                if (collection != null)
                {
                    collection.CollectionChanged -= OnPatchesCollectionChanged;
                }
                patchesFolderSubscriptions.Remove(patchesFolder);
            }
        }

        /// <summary>
        /// Responsibility: UI - Adds PatchSelection objects for the patches in a newly added PatchesFolder.
        /// New patches default to Selected = true. Uses index from PLN file or existing selection.
        /// </summary>
        private void AddPatchSelectionsForFolder(PatchesFolder folder)
        {
            // Nothing is added while patchSelections has not been created or the folder has no
            // children.
            if (patchSelections == null || folder?.Children == null)
            {
                return;
            }

            var patchesInFolder = folder.Children.OfType<SectionModelPatch>().ToList();
            // A folder without patches leaves the existing list and its order unchanged.
            if (patchesInFolder.Count == 0)
            {
                return;
            }

            // Get existing selection state by name
            var existingSelections = patchSelections.ToDictionary(ps => ps.PatchName, ps => (ps.Selected, ps.Index));

            // Add selections for new patches (default Selected = true)
            foreach (var patch in patchesInFolder)
            {
                // TryAdd leaves an existing entry alone. A patch whose name is already listed
                // keeps its earlier Selected flag and Index. Only names not seen before get (true,
                // patch.Index). Two patches with the same name end up as one selection.
                existingSelections.TryAdd(patch.Name, (true, patch.Index));
            }

            // Sort by index and rebuild
            var sortedSelections = existingSelections
                .OrderBy(kvp => kvp.Value.Index)
                .Select(kvp => new PatchSelection { PatchName = kvp.Key, Selected = kvp.Value.Item1, Index = kvp.Value.Item2 })
                .ToList();

            // Clear raises Reset and each Add raises Add. OnPatchSelectionsCollectionChanged
            // therefore drops the old per-item handlers and attaches handlers to the rebuilt
            // items.
            patchSelections.Clear();
            foreach (var selection in sortedSelections)
            {
                patchSelections.Add(selection);
            }
        }

        /// <summary>
        /// Responsibility: UI - Removes PatchSelection objects for the patches in a removed PatchesFolder.
        /// </summary>
        private void RemovePatchSelectionsForFolder(PatchesFolder folder)
        {
            if (patchSelections == null || folder?.Children == null)
            {
                return;
            }

            // Get patch names from the folder being removed
            var patchNamesToRemove = folder.Children.OfType<SectionModelPatch>()
                .Select(p => p.Name)
                .ToHashSet();

            // A folder without patches removes nothing and raises no collection events.
            if (patchNamesToRemove.Count == 0)
            {
                return;
            }

            // Remove selections for patches that were in the removed folder
            var selectionsToRemove = patchSelections.Where(ps => patchNamesToRemove.Contains(ps.PatchName)).ToList();
            foreach (var selection in selectionsToRemove)
            {
                patchSelections.Remove(selection);
            }
        }

        /// <summary>
        /// Responsibility: UI - Cleans up PatchesFolder subscriptions when the section model is unloading.
        /// Unsubscribes from all tracked PatchesFolder CollectionChanged events and the Children CollectionChanged.
        /// Also cleans up patch name change subscriptions.
        /// </summary>
        private void CleanupPatchesSubscriptions()
        {
            // Unsubscribe from the section children collection
            (Children as ObservableCollection<GALDALOR.Sesam.Commons.ConceptCore.Concept>).CollectionChanged -= OnChildrenCollectionChanged;

            // Unsubscribe from all PatchesFolder classes
            foreach (var kvp in patchesFolderSubscriptions)
            {
                // Entries with a null collection are skipped, and the whole dictionary is cleared
                // after the loop.
                if (kvp.Value != null)
                {
                    kvp.Value.CollectionChanged -= OnPatchesCollectionChanged;
                }
            }
            patchesFolderSubscriptions.Clear();

            // Cleanup patch name change subscriptions
            CleanupPatchNameChangeSubscriptions();
        }

        /// <summary>
        /// Responsibility: UI - Cleans up CurvePoints collection subscription when the section model is unloading.
        /// </summary>
        private void CleanupCurvePointsSubscription()
        {
            // The flag shows whether OnCurvePointsCollectionChanged was attached. It is reset even
            // when CurvePoints is no longer an ObservableCollection<CurvePoint>.
            if (curvePointsCollectionHandlerAttached)
            {
                var curvePoints = CurvePoints as ObservableCollection<CurvePoint>;
                if (curvePoints != null)
                {
                    curvePoints.CollectionChanged -= OnCurvePointsCollectionChanged;
                }
                curvePointsCollectionHandlerAttached = false;
            }
        }

        /// <summary>
        /// Responsibility: UI - Subscribes to Name PropertyChanged for a single patch to sync PatchSelection names.
        /// Tracks subscriptions in patchNameChangeSubscriptions to avoid duplicates and enable cleanup.
        /// </summary>
        private void SubscribeToPatchNameChanged(SectionModelPatch patch)
        {
            // HashSet.Add returns false for a patch already tracked, which blocks a second
            // handler.
            if (patch == null || !patchNameChangeSubscriptions.Add(patch))
            {
                return;
            }

            patch.PropertyChanged += OnPatchPropertyChanged;
        }

        /// <summary>
        /// Responsibility: UI - Unsubscribes from Name PropertyChanged for a single patch.
        /// Removes from tracking collection to keep state consistent.
        /// </summary>
        private void UnsubscribeFromPatchNameChanged(SectionModelPatch patch)
        {
            // Remove returns false for an untracked patch, so -= only runs for patches that were
            // subscribed here.
            if (patch == null || !patchNameChangeSubscriptions.Remove(patch))
            {
                return;
            }

            patch.PropertyChanged -= OnPatchPropertyChanged;
        }

        /// <summary>
        /// Responsibility: UI - Handles patch property changes to sync PatchSelection.PatchName.
        /// </summary>
        private void OnPatchPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(SectionModelPatch.Name) || patchSelections == null)
            {
                return;
            }

            // A rename can only be matched when the event carries both the old and new name as
            // strings, which only PropertyChangedEventArgsEx provides here. Plain
            // PropertyChangedEventArgs leave the selection name unchanged.
            if (e is PropertyChangedEventArgsEx valueChanged && valueChanged.OldValue is string oldName &&
                valueChanged.NewValue is string newName)
            {
                // Only the first selection with the old name is renamed. A patch without a
                // selection entry is ignored.
                var selection = patchSelections.FirstOrDefault(ps => ps.PatchName == oldName);
                if (selection == null)
                {
                    return;
                }

                selection.PatchName = newName;
            }
        }

        /// <summary>
        /// Responsibility: UI - Cleans up all patch name change subscriptions.
        /// Unsubscribes from all tracked SectionModelPatch Name PropertyChanged events.
        /// </summary>
        private void CleanupPatchNameChangeSubscriptions()
        {
            // The set is only enumerated here and cleared afterwards, so it is not modified during
            // the loop.
            foreach (var patch in patchNameChangeSubscriptions)
            {
                patch.PropertyChanged -= OnPatchPropertyChanged;
            }
            patchNameChangeSubscriptions.Clear();
        }

        /// <summary>
        /// Responsibility: UI - Re-subscribes to Name PropertyChanged for all patches.
        /// Called after unsubscribing from root to refresh subscriptions (e.g., after undo).
        /// </summary>
        private void ResubscribeAllPatchNameChanges()
        {
            // Dropping every handler first and then subscribing to the current Patches drops the
            // handlers of patches that are no longer present.
            CleanupPatchNameChangeSubscriptions();
            foreach (var patch in Patches)
            {
                SubscribeToPatchNameChanged(patch);
            }
        }

        /// <summary>
        /// Responsibility: UI - Subscribes to PatchSelection collection and individual item property changes.
        /// Called when PatchSelections is accessed to trigger messages when selection changes.
        /// </summary>
        private void SubscribeToPatchSelectionChanges()
        {
            // Always unsubscribe first to prevent duplicate subscriptions on undo operations
            // where the collection may be modified without creating a new instance
            PatchSelections.CollectionChanged -= OnPatchSelectionsCollectionChanged;
            // Removing before adding leaves exactly one handler attached, however often this runs.
            // Removing a handler that is not attached has no effect.
            PatchSelections.CollectionChanged += OnPatchSelectionsCollectionChanged;

            // Subscribe to existing patch selections
            foreach (var patchSelection in PatchSelections)
            {
                SubscribeToPatchSelectionPropertyChanged(patchSelection);
            }
        }

        /// <summary>
        /// Responsibility: UI - Handles changes to the PatchSelections collection to subscribe/unsubscribe to new/old items.
        /// </summary>
        private void OnPatchSelectionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (PatchSelection newItem in e.NewItems)
                {
                    SubscribeToPatchSelectionPropertyChanged(newItem);
                }
            }

            if (e.OldItems != null)
            {
                foreach (PatchSelection oldItem in e.OldItems)
                {
                    UnsubscribeFromPatchSelectionPropertyChanged(oldItem);
                }
            }

            // A Reset carries no OldItems. The tracked handlers are detached from the dictionary's
            // keys, then the items now in the collection are subscribed again.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Unsubscribe from all and resubscribe
                foreach (var kvp in patchSelectionSubscriptions.ToList())
                {
                    kvp.Key.PropertyChanged -= kvp.Value;
                }
                patchSelectionSubscriptions.Clear();

                // Subscribe to all items
                foreach (var item in PatchSelections)
                {
                    SubscribeToPatchSelectionPropertyChanged(item);
                }
            }
        }

        /// <summary>
        /// Responsibility: UI - Subscribes to property changes of a single PatchSelection item.
        /// </summary>
        private void SubscribeToPatchSelectionPropertyChanged(PatchSelection patchSelection)
        {
            // A selection already in the dictionary keeps its single handler, so repeated Add or
            // Reset events never stack handlers.
            if (patchSelectionSubscriptions.ContainsKey(patchSelection))
            {
                return; // Already subscribed
            }

            // The lambda is stored in patchSelectionSubscriptions because only the same delegate
            // instance can later be removed with -=. Only changes to Selected reach
            // OnPatchSelectionChanged.
            PropertyChangedEventHandler handler = (_, e) =>
            {
                if (e.PropertyName == nameof(PatchSelection.Selected))
                {
                    OnPatchSelectionChanged();
                }
            };

            patchSelection.PropertyChanged += handler;
            patchSelectionSubscriptions[patchSelection] = handler;
        }

        /// <summary>
        /// Responsibility: UI - Unsubscribes from property changes of a single PatchSelection item.
        /// </summary>
        private void UnsubscribeFromPatchSelectionPropertyChanged(PatchSelection patchSelection)
        {
            if (patchSelectionSubscriptions.TryGetValue(patchSelection, out var handler))
            {
                patchSelection.PropertyChanged -= handler;
                patchSelectionSubscriptions.Remove(patchSelection);
            }
        }

        /// <summary>
        /// Responsibility: UI - Handles PatchSelection.Selected property changes.
        /// Publishes SetSelectedModelsMessage to keep 3D view in sync.
        /// </summary>
        private void OnPatchSelectionChanged()
        {
            // Don't publish messages if we're updating from a message (avoid circular updates)
            if (suppressSelectionIn3DView)
            {
                return;
            }

            PublishSelectionMessage();
        }

        /// <summary>
        /// Responsibility: UI - Publishes SetSelectedModelsMessage based on current PatchSelection state.
        /// Always publishes for each patch - empty selection when Selected=false to clear 3D view selection.
        /// </summary>
        private void PublishSelectionMessage()
        {
            var selectedPatches = GetSelectedPatches();
            var eventAggregator = this.GetEventAggregator();

            // Without an event aggregator no message is published and the 3D view is left as it
            // is.
            if (eventAggregator == null)
            {
                return;
            }

            // Publish message for each patch - selected patches and non-selected patches.
            var allPatches = Patches;

            // First, clear selection for non-selected patches
            foreach (var patch in allPatches)
            {
                // Deselecting messages go out before selecting ones, so the final message for each
                // selected patch is the one that sets it. Contains is a linear scan of the
                // selected patches.
                if (!selectedPatches.Contains(patch))
                {
                    // An empty array clears the 3D selection for this patch.
                    var message = new SetSelectedModelsMessage(patch, Array.Empty<WorkspaceObject>());
                    eventAggregator.Publish(message);
                }
            }

            // Then, set selection for selected patches
            foreach (var patch in selectedPatches)
            {
                // Each selected patch is published as the only selected object for itself.
                var message = new SetSelectedModelsMessage(patch, new[] { (WorkspaceObject)patch });
                eventAggregator.Publish(message);
            }
        }

        /// <summary>
        /// Responsibility: UI - Handles SelectedModelsChangedMessage from the 3D view.
        /// Updates PatchSelection.Selected to match selection in the 3D view.
        /// </summary>
        /// <param name="message">The selection changed message from the 3D view.</param>
        private void HandleSelectedModelsChanged(SelectedModelsChangedMessage message)
        {
            // Nothing is synced until the message, the patches and the selection list all exist.
            if (message?.Parts == null || Patches == null || patchSelections == null)
            {
                return;
            }

            // Collect all PatchNames from the selection message that belong to this section
            var selectedPatchNames = message.Parts.OfType<SectionModelPatch>()
                .Where(p => p.Name != null && Patches.Any(thisPatch => thisPatch?.Name == p.Name))
                .Select(p => p.Name)
                .ToHashSet();

            // Empty list = selection cleared
            // Explicitly deselect ALL patches to reset to initial state
            if (selectedPatchNames.Count == 0)
            {
                // An empty selection only clears the list when this section is visible in the
                // active view setting. With no active view setting, or when the section is hidden,
                // the current selection is kept.
                if (!(GetActiveViewSetting()?.IsConceptVisible(this) ?? false))
                {
                    return;
                }

                // This loop runs without suppressSelectionIn3DView. Each Selected change that
                // raises a property change publishes selection messages back to the 3D view.
                foreach (var patchSelection in PatchSelections)
                {
                    patchSelection.Selected = false;
                }

                return;
            }

            // Suppress 3D view update to avoid circular updates when syncing from 3D view
            suppressSelectionIn3DView = true;
            try
            {
                foreach (var patchSelection in PatchSelections)
                {
                    // Patches are matched by name only. A selection whose name is not in the
                    // message is deselected.
                    var isSelected = selectedPatchNames.Contains(patchSelection.PatchName);
                    patchSelection.Selected = isSelected;
                }
            }
            finally
            {
                suppressSelectionIn3DView = false;
            }
        }

        /// <summary>
        /// Responsibility: UI - Handles ConceptModelsAttachedMessage to restore patch selection.
        /// When this SectionModel is attached (e.g., undo operation that re-adds patches),
        /// checks if any PatchSelections were selected and restores the selection state.
        /// </summary>
        /// <param name="message">The concept models attached message.</param>
        private void HandleConceptModelsAttached(ConceptModelsAttachedMessage message)
        {
            // Check if this SectionModel was attached or if a descendant patch was attached
            var isThisSection = message.Concept == this;
            // A patch raised in the message counts only when its own section model is this
            // instance.
            var isDescendantPatch = message.Concept is SectionModelPatch patch && patch.GetSectionModel() == this;

            if ((isThisSection == true || isDescendantPatch == true) && patchSelections != null)
            {
                // Check if any patches were previously selected
                var hasSelectedPatches = patchSelections.Any(ps => ps.Selected);

                // The restore is debounced and only requested when at least one selection was
                // marked Selected.
                if (hasSelectedPatches)
                {
                    // Trigger the restore debouncer
                    selectionRestoreDebouncer?.Trigger();
                }
            }
        }

        /// <summary>
        /// Responsibility: UI - Cleans up PatchSelection subscriptions when the section model is unloading.
        /// </summary>
        private void CleanupPatchSelectionSubscriptions()
        {
            // The pending restore is cancelled so it cannot run after the model has unloaded. The
            // field is cleared so later attach messages trigger nothing.
            selectionRestoreDebouncer?.Cancel();
            selectionRestoreDebouncer = null;

            if (patchSelections != null)
            {
                patchSelections.CollectionChanged -= OnPatchSelectionsCollectionChanged;
            }

            // Unsubscribe from all PatchSelection property changes
            foreach (var kvp in patchSelectionSubscriptions.ToList())
            {
                // ToList copies the entries before they are detached. The dictionary is cleared
                // afterwards.
                kvp.Key.PropertyChanged -= kvp.Value;
            }
            patchSelectionSubscriptions.Clear();
        }

        /// <summary>
        /// Responsibility: UI - Ensures the CutPlanesSlicer collection and all its items are subscribed to
        /// for triggering AddPlanesToGrid() when properties change.
        /// </summary>
        private void EnsureCutPlanesSlicerSubscription()
        {
            // Subscribe to collection changes if not already subscribed
            if (!cutPlanesSlicerCollectionHandlerAttached)
            {
                // The attached flag is only set once the collection exists. A call made while
                // CutPlanesSlicer is null leaves the flag false, so a later call subscribes.
                if (CutPlanesSlicer != null)
                {
                    CutPlanesSlicer.CollectionChanged += OnCutPlanesSlicerCollectionChanged;
                    cutPlanesSlicerCollectionHandlerAttached = true;

                    // Subscribe to all existing items
                    foreach (var slicerInfo in CutPlanesSlicer)
                    {
                        SubscribeToSlicerInfoChanges(slicerInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Responsibility: UI - Subscribes to property changes for a single CutPlanesSlicerInfo.
        /// </summary>
        private void SubscribeToSlicerInfoChanges(CutPlanesSlicerInfo slicerInfo)
        {
            if (slicerInfo == null || slicerInfoSubscriptions.Contains(slicerInfo))
            {
                return;
            }

            slicerInfo.PropertyChanged += OnSlicerInfoPropertyChanged;
            slicerInfoSubscriptions.Add(slicerInfo);
        }

        /// <summary>
        /// Responsibility: UI - Unsubscribes from property changes for a single CutPlanesSlicerInfo.
        /// </summary>
        private void UnsubscribeFromSlicerInfoChanges(CutPlanesSlicerInfo slicerInfo)
        {
            if (slicerInfo == null || !slicerInfoSubscriptions.Contains(slicerInfo))
            {
                return;
            }

            slicerInfo.PropertyChanged -= OnSlicerInfoPropertyChanged;
            slicerInfoSubscriptions.Remove(slicerInfo);
        }

        /// <summary>
        /// Responsibility: UI - Handles property changes on CutPlanesSlicerInfo objects.
        /// Triggers AddPlanesToGrid() when relevant properties change.
        /// </summary>
        private void OnSlicerInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only trigger AddPlanesToGrid() for properties that affect the grid visualization
            switch (e.PropertyName)
            {
                case nameof(CutPlanesSlicerInfo.StartPosition):
                case nameof(CutPlanesSlicerInfo.EndPosition):
                case nameof(CutPlanesSlicerInfo.Step):
                case nameof(CutPlanesSlicerInfo.PlaneOrientation):
                case nameof(CutPlanesSlicerInfo.NormalOfPlane):
                    // Only these properties rebuild the plane grid. Every other property change on
                    // a slicer is ignored.
                    AddPlanesToGrid();
                    break;
            }
        }

        /// <summary>
        /// Responsibility: UI - Handles changes to the CutPlanesSlicer collection to subscribe/unsubscribe
        /// slicer info items and trigger AddPlanesToGrid().
        /// </summary>
        private void OnCutPlanesSlicerCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        // The foreach casts every added item to CutPlanesSlicerInfo. An item of
                        // another type throws InvalidCastException.
                        foreach (CutPlanesSlicerInfo newItem in e.NewItems)
                        {
                            SubscribeToSlicerInfoChanges(newItem);
                        }
                    }
                    // The grid is rebuilt after the subscriptions are updated, for every action
                    // except Move.
                    AddPlanesToGrid();
                    break;

                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (CutPlanesSlicerInfo oldItem in e.OldItems)
                        {
                            UnsubscribeFromSlicerInfoChanges(oldItem);
                        }
                    }
                    AddPlanesToGrid();
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Unsubscribe from all tracked items
                    foreach (var item in slicerInfoSubscriptions.ToList())
                    {
                        UnsubscribeFromSlicerInfoChanges(item);
                    }
                    AddPlanesToGrid();
                    break;

                case NotifyCollectionChangedAction.Replace:
                    // Unsubscribe from old items and subscribe to new items
                    if (e.OldItems != null)
                    {
                        foreach (CutPlanesSlicerInfo oldItem in e.OldItems)
                        {
                            UnsubscribeFromSlicerInfoChanges(oldItem);
                        }
                    }
                    if (e.NewItems != null)
                    {
                        foreach (CutPlanesSlicerInfo newItem in e.NewItems)
                        {
                            SubscribeToSlicerInfoChanges(newItem);
                        }
                    }
                    AddPlanesToGrid();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Responsibility: UI - Ensures the RadialPlanesSlicer collection and all its items are subscribed to
        /// for triggering AddPlanesToGrid() when properties change.
        /// </summary>
        private void EnsureRadialPlanesSlicerSubscription()
        {
            // Subscribe to collection changes if not already subscribed
            if (!radialPlanesSlicerCollectionHandlerAttached)
            {
                // The flag is only set when RadialPlanesSlicer exists, so a later call can still
                // attach.
                if (RadialPlanesSlicer != null)
                {
                    RadialPlanesSlicer.CollectionChanged += OnRadialPlanesSlicerCollectionChanged;
                    radialPlanesSlicerCollectionHandlerAttached = true;

                    // Subscribe to all existing items
                    foreach (var slicerInfo in RadialPlanesSlicer)
                    {
                        SubscribeToRadialSlicerInfoChanges(slicerInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Responsibility: UI - Subscribes to property changes for a single RadialPlanesSlicerInfo.
        /// </summary>
        private void SubscribeToRadialSlicerInfoChanges(RadialPlanesSlicerInfo slicerInfo)
        {
            if (slicerInfo == null || radialSlicerInfoSubscriptions.Contains(slicerInfo))
            {
                return;
            }

            slicerInfo.PropertyChanged += OnRadialSlicerInfoPropertyChanged;
            radialSlicerInfoSubscriptions.Add(slicerInfo);
        }

        /// <summary>
        /// Responsibility: UI - Unsubscribes from property changes for a single RadialPlanesSlicerInfo.
        /// </summary>
        private void UnsubscribeFromRadialSlicerInfoChanges(RadialPlanesSlicerInfo slicerInfo)
        {
            if (slicerInfo == null || !radialSlicerInfoSubscriptions.Contains(slicerInfo))
            {
                return;
            }

            slicerInfo.PropertyChanged -= OnRadialSlicerInfoPropertyChanged;
            radialSlicerInfoSubscriptions.Remove(slicerInfo);
        }

        /// <summary>
        /// Responsibility: UI - Handles property changes on RadialPlanesSlicerInfo objects.
        /// Triggers AddPlanesToGrid() when relevant properties change.
        /// </summary>
        private void OnRadialSlicerInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only trigger AddPlanesToGrid() for properties that affect the grid visualization
            switch (e.PropertyName)
            {
                case nameof(RadialPlanesSlicerInfo.CenterPoint):
                case nameof(RadialPlanesSlicerInfo.RotationAxisVector):
                case nameof(RadialPlanesSlicerInfo.RotationAngle):
                case nameof(RadialPlanesSlicerInfo.RotationAngleStep):
                    // Only centre, axis, angle and angle step rebuild the grid. Other radial
                    // properties are ignored.
                    AddPlanesToGrid();
                    break;
            }
        }

        /// <summary>
        /// Responsibility: UI - Handles changes to the RadialPlanesSlicer collection to subscribe/unsubscribe
        /// slicer info items and trigger AddPlanesToGrid().
        /// </summary>
        private void OnRadialPlanesSlicerCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        // Items are cast to RadialPlanesSlicerInfo. Other types throw
                        // InvalidCastException.
                        foreach (RadialPlanesSlicerInfo newItem in e.NewItems)
                        {
                            SubscribeToRadialSlicerInfoChanges(newItem);
                        }
                    }
                    AddPlanesToGrid();
                    break;

                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (RadialPlanesSlicerInfo oldItem in e.OldItems)
                        {
                            UnsubscribeFromRadialSlicerInfoChanges(oldItem);
                        }
                    }
                    AddPlanesToGrid();
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Unsubscribe from all tracked items
                    foreach (var item in radialSlicerInfoSubscriptions.ToList())
                    {
                        UnsubscribeFromRadialSlicerInfoChanges(item);
                    }
                    AddPlanesToGrid();
                    break;

                case NotifyCollectionChangedAction.Replace:
                    // Unsubscribe from old items and subscribe to new items
                    if (e.OldItems != null)
                    {
                        foreach (RadialPlanesSlicerInfo oldItem in e.OldItems)
                        {
                            UnsubscribeFromRadialSlicerInfoChanges(oldItem);
                        }
                    }
                    if (e.NewItems != null)
                    {
                        foreach (RadialPlanesSlicerInfo newItem in e.NewItems)
                        {
                            SubscribeToRadialSlicerInfoChanges(newItem);
                        }
                    }
                    AddPlanesToGrid();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Responsibility: UI - Cleans up all slicer info collection subscriptions and property change handlers.
        /// Should be called when the model is unloading.
        /// </summary>
        private void CleanupSlicerSubscriptions()
        {
            // The collection handler and the item handlers are only removed when the attached flag
            // is set. Resetting the flag lets a later Ensure call subscribe again.
            if (cutPlanesSlicerCollectionHandlerAttached)
            {
                if (CutPlanesSlicer != null)
                {
                    // The null check covers a collection that was removed after the handler was
                    // attached. In that case only the per-item handlers are detached.
                    CutPlanesSlicer.CollectionChanged -= OnCutPlanesSlicerCollectionChanged;
                }

                foreach (var item in slicerInfoSubscriptions.ToList())
                {
                    UnsubscribeFromSlicerInfoChanges(item);
                }

                cutPlanesSlicerCollectionHandlerAttached = false;
            }

            if (radialPlanesSlicerCollectionHandlerAttached)
            {
                if (RadialPlanesSlicer != null)
                {
                    RadialPlanesSlicer.CollectionChanged -= OnRadialPlanesSlicerCollectionChanged;
                }

                foreach (var item in radialSlicerInfoSubscriptions.ToList())
                {
                    UnsubscribeFromRadialSlicerInfoChanges(item);
                }

                radialPlanesSlicerCollectionHandlerAttached = false;
            }
        }
        #endregion
    }
}
