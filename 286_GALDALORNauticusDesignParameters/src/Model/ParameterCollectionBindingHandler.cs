/*
 * Keeps a grid's ParameterEntryCollection and the model's groups in step in both directions. Grid
 * adds and removes go to DesignParameterGroupFacade, and entry edits go through
 * NotifyElementChanged. Adds and removes in a group's Children are copied back to the grid. A
 * shared _changingCollection flag, together with detaching the group handlers while a collection
 * change is synced, stops a change from echoing back to where it came from. Dispose unhooks the
 * handlers.
 */
using System;
using System.Collections.Specialized;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;
using GALDALOR.Nauticus.DesignParameters.Plugin.ViewModels;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Model
{
    public class ParameterCollectionBindingHandler : IDisposable
    {
        private readonly DesignParameterGroupFacade _designParameterGroupFacade;
        private readonly ParameterEntryCollection _parameterEntryCollection;
        /// <summary>
        /// True while one side is being updated from the other. Every handler returns at once while
        /// it is set.
        /// </summary>
        private bool _changingCollection;

        public ParameterCollectionBindingHandler(ParameterEntryCollection parameterEntryCollection, 
            DesignParameterGroupFacade designParameterGroupFacade)
        {
            _parameterEntryCollection = parameterEntryCollection;
            _designParameterGroupFacade = designParameterGroupFacade;
            AttachEvents();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void _parameterEntryCollection_ElementChanged(object sender, ParameterGridEntry parameterGridEntry, string previousGroup)
        {
            NotifyElementChanged(parameterGridEntry, previousGroup);
        }

        private void AttachEvents()
        {
            _parameterEntryCollection.CollectionChanged += ParameterEntryCollection_CollectionChanged;
            _parameterEntryCollection.ElementChanged += _parameterEntryCollection_ElementChanged;
            // Only the groups present now are hooked. Handlers are attached again after each
            // collection sync, which also covers groups created during it.
            AttachGroupEvents(_parameterEntryCollection.DesignParameters);
        }

        private void AttachGroupEvents(Model.DesignParameters designParameterRoot)
        {
            foreach (var parameterGroup in designParameterRoot.Children)
            {
                parameterGroup.Children.CollectionChanged += Parameters_CollectionChanged;
            }
        }

        private void DetachGroupEvents(Model.DesignParameters designParameterRoot)
        {
            foreach (var parameterGroup in designParameterRoot.Children)
            {
                parameterGroup.Children.CollectionChanged -= Parameters_CollectionChanged;
            }
        }

        private void ParameterEntryCollection_CollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            if (_changingCollection)
            {
                return;
            }
            _changingCollection = true;
            // Group handlers are detached so the facade's edits to group Children do not flow back
            // to the grid. Groups removed during the change were detached here and stay unhooked.
            DetachGroupEvents(_parameterEntryCollection.DesignParameters);

            try
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var designParameterObj in e.NewItems)
                        {
                            var entryValue = designParameterObj as ParameterGridEntry;
                            // Entries that are not yet valid stay out of the model. They reach it
                            // later through NotifyElementChanged once they become valid.
                            if (entryValue != null && entryValue.IsValid())
                            {
                                _designParameterGroupFacade.AddParameterToGroupOrCreate(entryValue);
                            }
                        }
                        break;
                    // Removal uses the entry's group and parameter names. Replace, Move and Reset
                    // actions are not synced.
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var designParameterObj in e.OldItems)
                        {
                            var entryValue = designParameterObj as ParameterGridEntry;
                            if (entryValue != null)
                            {
                                _designParameterGroupFacade.RemoveParameter(entryValue.GroupName,
                                    entryValue.ParameterName);
                            }
                        }
                        break;
                }
            }
            finally
            {
                // Runs even if the facade throws (e.g. on a duplicate parameter name), so later
                // events are still synced.
                AttachGroupEvents(_parameterEntryCollection.DesignParameters);
                _changingCollection = false;
            }
        }

        private void Parameters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_changingCollection)
            {
                return;
            }
            _changingCollection = true;
            DetachGroupEvents(_parameterEntryCollection.DesignParameters);
            try
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // The foreach casts each item, so every item must be a DesignParameter or
                        // an InvalidCastException is thrown.
                        foreach (DesignParameter designParameterObj in e.NewItems)
                        {
                            _parameterEntryCollection.AddParameter(designParameterObj);
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (DesignParameter designParameterObj in e.OldItems)
                        {
                            _parameterEntryCollection.RemoveParameter(designParameterObj);
                        }
                        break;
                }
            }
            finally
            {
                AttachGroupEvents(_parameterEntryCollection.DesignParameters);
                _changingCollection = false;
            }
        }


        private void DetachEvents()
        {
            _parameterEntryCollection.CollectionChanged -= ParameterEntryCollection_CollectionChanged;
            _parameterEntryCollection.ElementChanged -= _parameterEntryCollection_ElementChanged;
            DetachGroupEvents(_parameterEntryCollection.DesignParameters);
        }

        /// <summary>
        /// Handles an entry edit. A changed group name moves the parameter, and an entry with no
        /// model parameter gets one created.
        /// </summary>
        private void NotifyElementChanged(ParameterGridEntry parameterGridEntry, string previousGroup)
        {
            if (_changingCollection)
            {
                return;
            }

            // An invalid entry is ignored until it becomes valid.
            if (!parameterGridEntry.IsValid())
            {
                return;
            }

            _changingCollection = true;
            try
            {
                // A move needs a previous group. For example, an entry changed from "A" to "B"
                // calls MoveParameterToGroup(entry, "A").
                if (parameterGridEntry.GroupName != previousGroup && !string.IsNullOrEmpty(previousGroup))
                {
                    _designParameterGroupFacade.MoveParameterToGroup(parameterGridEntry, previousGroup);
                }

                // A move through remove and re-add already links a new parameter, so this creates
                // one only for an entry that still has none.
                if (parameterGridEntry.DesignParameter == null)
                {
                    _designParameterGroupFacade.AddParameterToGroupOrCreate(parameterGridEntry);
                }
            }
            finally
            {
                _changingCollection = false;
            }
        }

        /// <summary>
        /// A second call does nothing. When disposing is false, no handlers are touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                DetachEvents();
            }
            _disposed = true;
        }

        private bool _disposed;
    }
}
