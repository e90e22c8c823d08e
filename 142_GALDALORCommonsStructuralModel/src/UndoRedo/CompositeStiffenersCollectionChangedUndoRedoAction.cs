/*
 * Records the stiffeners and stiffener groups added and removed by one edit, with the positions
 * the removed ones held, and reverts them all in one step. Do first builds the opposite action,
 * reading the current indexes of the added items before they are deleted. With the data flow
 * suspended, it then deletes the added groups and stiffeners and puts the removed ones back at
 * their stored indexes. It rebuilds the topology of the affected panels and, for transverse
 * stiffeners, selects the last stiffener it restored. Callers fill the action through
 * AddStiffeners and AddStiffenerGroups, which store removed entries with the highest index first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.StructuralModel.UndoRedo
{
    public class CompositeStiffenersCollectionChangedUndoRedoAction : UndoRedoActionBase
    {
        private readonly List<Stiffener> _addedStiffeners = new List<Stiffener>();
        /// <summary>
        /// Each value holds the index the stiffener had and the list it was in; Do reinserts using
        /// the index only.
        /// </summary>
        private readonly Dictionary<Stiffener, Tuple<int, RelationalList<Stiffener>>> _removedStiffeners = new Dictionary<Stiffener, Tuple<int, RelationalList<Stiffener>>>();
        private readonly List<StiffenerGroup> _addedStiffenerGroups = new List<StiffenerGroup>();
        /// <summary>
        /// Each value is the index the group had in its panel's StiffenerGroups.
        /// </summary>
        private readonly Dictionary<StiffenerGroup, int> _removedStiffenerGroups = new Dictionary<StiffenerGroup, int>();

        public CompositeStiffenersCollectionChangedUndoRedoAction(string command, Dictionary<string, object> oldVariableBindings) : base(command, oldVariableBindings)
        {
        }

        public override UndoRedoActionBase Do()
        {
            // The container is reached with a null check, so with no current container a null
            // scripting service is passed on.
            return Do(ServiceContainer.Current?.TryResolve<IScriptingService>());
        }

        public override UndoRedoActionBase Do(IScriptingService scriptingService)
        {
            // The inverse swaps roles: what this call restores becomes its removed set, and what
            // this call deletes becomes its added set.
            var action = new CompositeStiffenersCollectionChangedUndoRedoAction(Command, OldVariableBindings);
            // The indexes must be read here, before the deletions below take these stiffeners out
            // of their lists.
            var addedS = _addedStiffeners.ToDictionary(stiff => stiff, stiff => new Tuple<int, RelationalList<Stiffener>>(stiff.ParentGroup.Stiffeners.IndexOf(stiff), stiff.ParentGroup.Stiffeners));
            var removedSg = _addedStiffenerGroups.ToDictionary(stiff => stiff, stiff => stiff.ParentPanel.StiffenerGroups.IndexOf(stiff));
            action.AddStiffeners(_removedStiffeners.Keys.Reverse().ToList(), addedS);
            // The groups this call is about to delete become the inverse's removed groups, each
            // with its current index in the panel.
            action.AddStiffenerGroups(_removedStiffenerGroups.Keys.Reverse().ToList(), removedSg);

            // All deletions and insertions run inside one suspended data-flow scope, which ends
            // when the using block disposes it.
            using (new SuspendDataFlowServiceScope())
            {
                foreach (var sg in _addedStiffenerGroups.AsEnumerable().Reverse())
                {
                    DeleteStiffenerHelper.DeleteGroup(sg.ParentPanel, sg, true);
                }

                foreach (var stiff in _addedStiffeners.AsEnumerable().Reverse())
                {
                    DeleteStiffenerHelper.DeleteOneStiffener(stiff.Panel, stiff, true);
                }

                // Entries were stored highest index first, so reversing inserts the lowest first.
                // For example, if b and d were removed from [a,b,c,d] at 1 and 3, the list [a,c]
                // becomes [a,b,c] and then [a,b,c,d].
                foreach (var stiff in _removedStiffeners.Reverse())
                {
                    DeleteStiffenerHelper.InsertOneStiffener(stiff.Key.Panel, stiff.Key, stiff.Value.Item1);
                }

                foreach (var sg in _removedStiffenerGroups.Reverse())
                {
                    DeleteStiffenerHelper.InsertGroup(sg.Key.ParentPanel, sg.Key, sg.Value);
                }
            }

            var panels = GetPanelsInTransaction();
            // Failing objects are kept rather than deleted, and the rebuild is limited to
            // stiffener scantlings.
            var options = new BuildTopologyOptions { DeleteFailingObjects = false };
            options.ScantlingsChange = ScantlingsChange.StiffenersOnly;
            panels.UpdateTopologies(options);

            // Selection is changed only when stiffeners were restored and the first one is
            // transverse; the last restored stiffener is selected and announced.
            if (_removedStiffeners.Any() && _removedStiffeners.First().Key.Type == StiffenerType.Transverse)
            {
                var sw = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
                sw?.SelectionContext.SetSelected(_removedStiffeners.Last().Key);
                ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new SelectionChanged()
                {
                    Sender = this,
                    Selected = new List<Stiffener> { _removedStiffeners.Last().Key },
                    Item = sw?.CurrentItem
                });
            }

            return action;
        }

        /// <summary>
        /// Only the first non-empty set is read, in this order: added stiffeners, added groups,
        /// removed stiffeners, removed groups. Items with no parent panel are skipped, and the
        /// HashSet keeps each panel once.
        /// </summary>
        private List<Panel> GetPanelsInTransaction()
        {
            var panels = new HashSet<Panel>();
            if (_addedStiffeners.Count > 0)
            {
                panels.UnionWith(_addedStiffeners.Select(s => s.ParentGroup?.ParentPanel).Where(p => p != null));
            }
            else if (_addedStiffenerGroups.Count > 0)
            {
                panels.UnionWith(_addedStiffenerGroups.Select(s => s.ParentPanel).Where(p => p != null));
            }
            else if (_removedStiffeners.Count > 0)
            {
                panels.UnionWith(_removedStiffeners.Select(s => s.Key.ParentGroup?.ParentPanel).Where(p => p != null));
            }
            else if (_removedStiffenerGroups.Count > 0)
            {
                panels.UnionWith(_removedStiffenerGroups.Select(s => s.Key.ParentPanel).Where(p => p != null));
            }

            return panels.ToList();
        }

        /// <summary>
        /// Null or empty arguments add nothing. Removed entries are stored with the highest index
        /// first, which Do relies on. A stiffener already present makes Dictionary.Add throw.
        /// </summary>
        public void AddStiffeners(List<Stiffener> addedStiffeners, Dictionary<Stiffener, Tuple<int, RelationalList<Stiffener>>> removedStiffeners)
        {
            if (addedStiffeners != null && addedStiffeners.Count > 0)
            {
                _addedStiffeners.AddRange(addedStiffeners);
            }

            if (removedStiffeners != null && removedStiffeners.Count > 0)
            {
                foreach (var stiff in removedStiffeners.OrderByDescending(s => s.Value.Item1))
                {
                    _removedStiffeners.Add(stiff.Key, stiff.Value);
                }
            }
        }

        /// <summary>
        /// Follows the same rules as AddStiffeners: null or empty input is ignored, removed groups
        /// are stored highest index first, and a duplicate key throws.
        /// </summary>
        public void AddStiffenerGroups(List<StiffenerGroup> addedStiffenerGroups, Dictionary<StiffenerGroup, int> removedStiffenerGroups)
        {
            if (addedStiffenerGroups != null && addedStiffenerGroups.Count > 0)
            {
                _addedStiffenerGroups.AddRange(addedStiffenerGroups);
            }

            if (removedStiffenerGroups != null && removedStiffenerGroups.Count > 0)
            {
                foreach (var group in removedStiffenerGroups.OrderByDescending(g => g.Value))
                {
                    _removedStiffenerGroups.Add(group.Key, group.Value);
                }
            }
        }
    }
}
