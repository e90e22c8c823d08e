/*
 * Holds the registered entries and the pending changed sources, and prepares one update pass over
 * them. TryGetLevels resets every entry, marks what lies downstream of the changes and sorts the
 * entries reachable from a root into levels by longest path. PrepareForUpdate then builds the
 * Dataflow blocks level by level and returns the root entries whose SendAsync starts the flow. An
 * exception during preparation yields false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.DataFlow
{
    public class DataFlowGroup
    {
        /// <summary>
        /// Level -1 marks an entry not yet reached; Init clears the include flags, so this must run
        /// before propagation.
        /// </summary>
        private void ResetLevels()
        {
            foreach (var e in Entries)
            {
                if (e.Key != null)
                {
                    e.Key.Level = -1;
                    e.Key.MessageLog.Clear();
                    e.Key.Init();
                }
            }
        }

        /// <summary>
        /// With explicit sources, true when any of them belongs to this group and has targets;
        /// otherwise updates whose entry is gone are first pruned from Updates, then the same
        /// target test runs on the rest.
        /// </summary>
        internal bool ContainsValidUpdates(ICollection<IDataFlowSource> sources = null)
        {
            if (sources != null && sources.Count > 0)
            {
                return sources.Any(s => ContainsObject(s) && (s.DataFlowEntry?.HasTargets ?? false));
            }

            Updates.RemoveWhere(u => u?.DataFlowEntry == null);
            return Updates.Any(u => u?.DataFlowEntry?.HasTargets ?? false);
        }

        private bool ContainsObject(IDataFlowObject source)
        {
            return (source?.DataFlowEntry as DataFlowEntry) is DataFlowEntry entry && Entries.ContainsKey(entry);
        }

        private static void PropagateIncludeInGraphFlag(IEnumerable<IDataFlowSource> initialSources)
        {
            foreach (var s in initialSources)
            {
                (s.DataFlowEntry as DataFlowEntry)?.PropagateDoIncludeInGraph();
            }
        }

        /// <summary>
        /// Falls back to the queued Updates when no changed objects are given. Blocks are built in
        /// ascending level order, so an included entry reached from an earlier root is already
        /// IsInGraph and is not started itself; the remaining changed entries are returned as
        /// starting points.
        /// </summary>
        internal bool PrepareForUpdate(out List<DataFlowEntry> initialSources, ICollection<IDataFlowSource> changedObjects = null)
        {
            initialSources = null;

            try
            {
                if (changedObjects == null || changedObjects.Count <= 0)
                {
                    changedObjects = Updates;
                }

                if (!TryGetLevels(changedObjects, out var levels))
                {
                    return false;
                }

                PropagateIncludeInGraphFlag(changedObjects, levels, true);

                initialSources = levels.SelectMany((l) => l).Where(e => e.DoIncludeInGraph && !e.IsInGraph && changedObjects.Contains(e.Source)).ToList();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Order matters: reset, then mark downstream entries, then assign levels and bucket them.
        /// A cycle reachable from a root makes SetLevelRecursive throw, which is caught here and
        /// reported as false.
        /// </summary>
        internal bool TryGetLevels(IEnumerable<IDataFlowSource> changedObjects, out List<List<DataFlowEntry>> levels)
        {
            levels = null;
            try
            {
                _maxLevel = -1;
                ResetLevels();
                PropagateIncludeInGraphFlag(changedObjects);

                if (!SetLevels())
                {
                    return false;
                }

                levels = GetLevels();
            }
            catch (Exception)
            {
                return false;
            }

            return levels != null;
        }

        /// <summary>
        /// With buildDataFlowGraph false, entries are only marked as in graph and no blocks are
        /// created.
        /// </summary>
        internal static void PropagateIncludeInGraphFlag(IEnumerable<IDataFlowSource> initialSources, List<List<DataFlowEntry>> levels, bool buildDataFlowGraph)
        {
            PropagateIncludeInGraphFlag(initialSources);

            foreach (var level in levels)
            {
                foreach (var p in level)
                {
                    if (!p.DoIncludeInGraph || p.IsInGraph)
                    {
                        continue;
                    }

                    if (buildDataFlowGraph)
                    {
                        p.BuildGraph();
                    }
                    else
                    {
                        p.IsInGraph = true;
                    }
                }
            }
        }

        /// <summary>
        /// Roots are entries without sources, and each starts a recursive level pass at 0;
        /// execution states are reset to Normal on the way. Returns false when there is no root,
        /// for example when every entry lies on a cycle.
        /// </summary>
        private bool SetLevels()
        {
            foreach (var e in Entries)
            {
                if (e.Key != null)
                {
                    e.Key.ExecutionState = EnumExecutionState.Normal;

                    if (e.Key.Sources.Count <= 0)
                    {
                        e.Key.SetLevelRecursive(0, ref _maxLevel);
                    }
                }
            }

            return _maxLevel > -1;
        }

        /// <summary>
        /// Alternative level assignment: an entry is queued once all its sources have a level, the
        /// counter advances per processed entry, and the loop stops after at most Entries.Count
        /// entries.
        /// </summary>
        private bool SetLevelsIterative()
        {
            _maxLevel = -1;
            if (Entries.Count <= 0)
            {
                return false;
            }

            var zeroDegreeEntries = new HashSet<DataFlowEntry>();

            foreach (var e in Entries)
            {
                if (e.Key != null)
                {
                    e.Key.ExecutionState = EnumExecutionState.Normal;

                    if (e.Key.Sources.Count <= 0)
                    {
                        zeroDegreeEntries.Add(e.Key);
                        e.Key.Level = 0;
                    }
                }
            }

            var level = 1;
            for (var count = 0; zeroDegreeEntries.Count > 0 && count < Entries.Count; count++)
            {
                var source = zeroDegreeEntries.First();
                zeroDegreeEntries.Remove(source);

                foreach (var t in source.Targets)
                {
                    if (!(t.DataFlowEntry is DataFlowEntry target))
                    {
                        continue;
                    }

                    if (target.Sources.All(s => s.DataFlowEntry is DataFlowEntry entry && entry.Level > -1))
                    {
                        target.Level = level;
                        zeroDegreeEntries.Add(target);
                    }
                }

                level++;
            }

            _maxLevel = level;
            return true;
        }

        /// <summary>
        /// Used as a concurrent set; the byte value carries nothing.
        /// </summary>
        internal ConcurrentDictionary<DataFlowEntry, byte> Entries { get; } = new ConcurrentDictionary<DataFlowEntry, byte>();

        internal HashSet<IDataFlowSource> Updates { get; } = new HashSet<IDataFlowSource>();

        /// <summary>
        /// One bucket per level from 0 to the highest; entries left at -1, such as those only on a
        /// cycle without a root, go into no bucket.
        /// </summary>
        private List<List<DataFlowEntry>> GetLevels()
        {
            var levels = new List<List<DataFlowEntry>>();
            for (var i = 0; i <= _maxLevel; i++)
            {
                levels.Add(new List<DataFlowEntry>());
            }

            foreach (var e in Entries)
            {
                if (e.Key != null && e.Key.Level >= 0)
                {
                    levels[e.Key.Level].Add(e.Key);
                }
            }

            return levels;
        }

        /// <summary>
        /// -1 means no level has been set yet.
        /// </summary>
        private int _maxLevel = -1;
    }
}
