/*
 * Undoes and redoes add and remove changes to a stiffener's list of profile property entries. It
 * extends the generic collection-change action with one extra rule. When the add of an entry whose
 * position refers to the end panel is undone, the entry before it takes over that position. The
 * neighbour's old position is stored in the returned inverse action, so that running it restores
 * that position. Other actions, including Reset and Replace, throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.UndoRedo
{
    public class ProfilePropertyEntriesCollectionChangedUndoRedoAction: _CollectionChangeUndoRedoAction
    {
        /// <summary>
        /// The neighbour entry and its saved position are set together by SetTempPosition and read
        /// together when a Remove is undone.
        /// </summary>
        private ProfilePropertiesEntry _neighbourEntry;
        private Position _neighbourPosition;

        #region Methods

        public ProfilePropertyEntriesCollectionChangedUndoRedoAction(RelationalList<ProfilePropertiesEntry> target, NotifyCollectionChangedAction action,
            List<ProfilePropertiesEntry> newItems, List<ProfilePropertiesEntry> oldItems, int newStartingIndex, int oldStartingIndex, string command, Dictionary<string, object> oldVariableBindings)
            : base(target, action, newItems, oldItems, newStartingIndex, oldStartingIndex, command, oldVariableBindings)
        {
        }

        internal void SetTempPosition(ProfilePropertiesEntry entry, Position position)
        {
            _neighbourEntry = entry;
            // The position is copied into a new object, so the saved values stay separate from the
            // object the neighbour holds when SetPosition later gives it the removed entry's
            // position.
            _neighbourPosition = new Position();
            _neighbourPosition.CopyFrom(position, null, null);
        }

        public override UndoRedoActionBase Do(IScriptingService scriptingService)
        {
            switch (Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The inverse is a Remove that records the added items as old items at
                    // NewStartingIndex.
                    ProfilePropertyEntriesCollectionChangedUndoRedoAction action = new ProfilePropertyEntriesCollectionChangedUndoRedoAction(Target as RelationalList<ProfilePropertiesEntry>,
                        NotifyCollectionChangedAction.Remove, null, NewItems as List<ProfilePropertiesEntry>, -1, NewStartingIndex, Command, null);

                    foreach (var item in NewItems.Cast<ProfilePropertiesEntry>())
                    {
                        if (!(item.GetParent() is Stiffener))
                            break;

                        if (item.Position.StructureReference.ReferenceType == StructureReferenceType.EndPanel)
                        {
                            // The neighbour is the entry just before the removed one in the
                            // stiffener's list; for an entry at index 3 it is the entry at index
                            // 2.
                            int indexOfItem = ((Stiffener)item.GetParent()).ProfilePropertyEntries.IndexOf(item);
                            ProfilePropertiesEntry neighbour = ((Stiffener)item.GetParent()).ProfilePropertyEntries[indexOfItem - 1];
                            // The neighbour's position is saved into the returned action before it
                            // is overwritten, because that action's Remove branch uses it to put
                            // the neighbour back.
                            action.SetTempPosition(neighbour, neighbour.Position);

                            neighbour.SetPosition(item.Position);
                            DataFlowService.Service.BeginUpdate("Geometry");
                        }
                        else
                        {
                            // Clears this action's own neighbour fields, not those of the returned
                            // action.
                            _neighbourEntry = null;
                            _neighbourPosition = null;
                        }
                        Target.Remove(item);
                    }
                    return action;

                case NotifyCollectionChangedAction.Remove:
                {
                    ProfilePropertyEntriesCollectionChangedUndoRedoAction action1 = new ProfilePropertyEntriesCollectionChangedUndoRedoAction(Target as RelationalList<ProfilePropertiesEntry>,
                        NotifyCollectionChangedAction.Add, OldItems as List<ProfilePropertiesEntry>, null, OldStartingIndex, -1, Command, null);
                    int idx = OldStartingIndex;

                    foreach (ProfilePropertiesEntry item in OldItems.Cast<ProfilePropertiesEntry>())
                    {
                        // Items go back one after another from OldStartingIndex, before the
                        // neighbour is restored.
                        Target.InsertItem(idx++, item);

                        if (!(item.GetParent() is Stiffener))
                            break;

                        // These fields are set only when this action was produced by undoing the
                        // add of an end-panel entry.
                        if (_neighbourEntry != null && _neighbourPosition != null)
                        {
                            _neighbourEntry.SetPosition(_neighbourPosition);
                            DataFlowService.Service.BeginUpdate("Geometry");
                        }
                    }
                    return action1;
                }

                default:
                    throw new InvalidOperationException();
            }
        }
        #endregion
    }
}
