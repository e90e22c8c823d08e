/*
 * Registers an undoable action for plate seams just created on a panel. CreateAndAdd takes the
 * panel and parent group from the first seam. It records either that the whole plate group was
 * added or that the seams were added to the group, then appends any related actions. It registers
 * the result with the undo/redo service and notifies the panel. Do replays the children newest
 * first into a new composite, which is the inverse, and then refreshes the panel's plate
 * relations.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.StructuralModel.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.UndoRedo
{
    public class NewPlateSeamInstanceUndoRedoAction : CustomCompositeUndoRedoAction
    {
        private readonly Panel _panel;

        private NewPlateSeamInstanceUndoRedoAction(Panel panel, string command) : base(command)
        {
            _panel = panel;
        }

        public static void CreateAndAdd(List<PlateSeam> newSeams, string command, string description, IEnumerable<UndoRedoActionBase> relatedActions = null)
        {
            // A null or empty list registers nothing.
            if (newSeams == null || newSeams.Count <= 0)
            {
                return;
            }

            // Every seam is treated as belonging to the first seam's panel and group.
            var panel = newSeams.FirstOrDefault()?.Panel;
            if (panel == null)
            {
                return;
            }

            var action = new NewPlateSeamInstanceUndoRedoAction(panel, command);
            var grp = newSeams.FirstOrDefault()?.ParentGroup;
            // With no parent group, nothing is registered.
            if (grp == null)
            {
                return;
            }

            // A group with no plates whose seams are all among the new ones is treated as new
            // itself, so its insertion into PlateGroups is recorded. For example, with seams
            // {s1,s2} and newSeams [s1,s2] the group is recorded; if the group already held s0,
            // only the seams are recorded.
            if (grp.Plates.Count == 0 && grp.Seams.All(newSeams.Contains))
            {
                action.AddAction(new CollectionChangeUndoRedoAction(action._panel?.PlateGroups, System.Collections.Specialized.NotifyCollectionChangedAction.Add, new List<PlateGroup> { grp }, null, panel.PlateGroups.IndexOf(grp), -1));
            }
            else
            {
                // The index of the first new seam is used as the start of the added range.
                action.AddAction(new CollectionChangeUndoRedoAction(grp.Seams, System.Collections.Specialized.NotifyCollectionChangedAction.Add, newSeams, null, grp.Seams.IndexOf(newSeams[0]), -1));
            }

            if (relatedActions != null)
            {
                foreach (var relatedAction in relatedActions)
                {
                    action.AddAction(relatedAction);
                }
            }

            // Registration happens only after all child actions, including the related ones, have
            // been added.
            action.AddToService();
            action._panel?.NotifyStructurePropertiesChanged();
        }

        public static void CreateAndAdd(PlateSeam newSeam, string command, string description, IEnumerable<UndoRedoActionBase> relatedActions = null)
        {
            CreateAndAdd(new List<PlateSeam> { newSeam }, command, description, relatedActions);
        }

        public override UndoRedoActionBase Do(IScriptingService scriptingService)
        {
            var result = new NewPlateSeamInstanceUndoRedoAction(_panel, GetCommand());
            foreach (var action in actions.AsEnumerable().Reverse())
            {
                result.AddAction(action.Do(scriptingService));
            }

            // Only plate scantlings are refreshed, since seams affect plates.
            _panel.UpdateRelations(false, ScantlingsChange.PlatesOnly, false);
            return result;
        }
    }
}
