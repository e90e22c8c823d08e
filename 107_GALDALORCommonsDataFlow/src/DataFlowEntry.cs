/*
 * Represents one node of a dependency graph of data-flow objects and turns the part of that graph
 * affected by a change into a TPL Dataflow pipeline. Register binds the node to its service, group
 * and object, and AddReference and the Clear methods keep the source and target lists of linked
 * nodes in step. SetLevelRecursive gives each node its longest distance from a root, and
 * PropagateDoIncludeInGraph marks what lies downstream of a change. BuildGraph wires broadcast,
 * batch and transform blocks so that PerformAction runs only after every included source has
 * posted, and SendAsync on a root starts the flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using GALDALOR.Common;

namespace GALDALOR.Commons.DataFlow
{
    public class DataFlowEntry : IDataFlowEntry
    {
        public string Name { get; set; }

        public EnumExecutionState ExecutionState { get; set; }

        public MessageLog MessageLog { get; } = new MessageLog();

        /// <summary>
        /// Longest path length from a root in the current pass; the group resets it to -1 before
        /// levels are computed, and entries left at -1 are placed in no level.
        /// </summary>
        internal int Level { get; set; }

        /// <summary>
        /// Set for entries downstream of a changed source; only such entries get Dataflow blocks.
        /// </summary>
        internal bool DoIncludeInGraph { get; set; }

        /// <summary>
        /// Set once a block chain has been built for this entry as a target, so the group does not
        /// also start it as a root.
        /// </summary>
        public bool IsInGraph { get; set; }

        /// <summary>
        /// The registered object seen as a source; null when the object does not implement
        /// IDataFlowSource.
        /// </summary>
        internal IDataFlowSource Source
        {
            get;
            private set;
        }

        public IList<IDataFlowSource> Sources
        {
            get
            {
                return _sources;
            }
        }

        public IList<IDataFlowTarget> Targets
        {
            get
            {
                return _targets;
            }
        }

        public IDataFlowObject DataFlowObject
        {
            get
            {
                return GetDataFlowObject();
            }
        }

        /// <summary>
        /// Prefers the source view and falls back to the target view, so an object that is both is
        /// returned as its source.
        /// </summary>
        internal IDataFlowObject GetDataFlowObject()
        {
            return Source ?? (IDataFlowObject)_target;
        }

        public bool HasTargets
        {
            get
            {
                return _targets.Count > 0;
            }
        }

        /// <summary>
        /// Depth-first walk that only ever raises a level, so each entry ends at its longest
        /// distance from any root. For A→C, B→C, C→D and A→D, walking from A gives A=0, C=1, D=2;
        /// the later visit to D straight from A (level 1) is skipped, and walking from B leaves C
        /// at 1. maxLevel collects the highest level for the caller. Past the depth limit a cycle
        /// is assumed: the error is logged, with the cycle's names if one is found, and an
        /// exception ends the whole pass.
        /// </summary>
        public void SetLevelRecursive(int level, ref int maxLevel)
        {
            if (level > _maxRecursiveLevel)
            {
                var message = Message.NewError("DatFlowEntry->SetLevelRecursive: Recursive limit reached.");
                var cycle = new List<DataFlowEntry>();
                if (TryGetGraphCycle(out cycle))
                {
                    message.ReferenceObject = cycle;
                    message.Description = "Cycle detected: ";
                    foreach (var c in cycle)
                    {
                        message.Description += $"{'\n'}{c.Name}";
                    }
                }
                MessageLog.Add(message);
                throw new Exception();
            }

            // Level <= 0 admits entries still at the reset value -1; otherwise a subtree is walked
            // again only when a longer path reaches it.
            if (Level <= 0 || level > Level)
            {
                Level = level;
                if (level > maxLevel)
                {
                    maxLevel = level;
                }

                foreach (var target in _targets)
                {
                    (target.DataFlowEntry as DataFlowEntry)?.SetLevelRecursive(level + 1, ref maxLevel);
                }
            }
        }

        /// <summary>
        /// Depth-first search from this entry that records popped entries in order and returns true
        /// once this entry is popped again. Reaching a leaf clears the recorded list, and entries
        /// already visited are skipped, except this one.
        /// </summary>
        private bool TryGetGraphCycle(out List<DataFlowEntry> cycle)
        {
            var list = new Stack<DataFlowEntry>();
            list.Push(this);
            cycle = new List<DataFlowEntry>();
            var visited = new HashSet<DataFlowEntry>();
            // Lets the start entry be processed on the first pop without counting as the close of
            // a cycle.
            bool first = true;
            while (list.Count > 0)
            {
                var entry = list.Pop();
                if (entry != this && !visited.Add(entry))
                {
                    continue;
                }

                cycle.Add(entry);

                if (!first && entry == this)
                {
                    return true;
                }

                if (entry._targets.Count == 0)
                {
                    cycle.Clear();
                    continue;
                }

                foreach (var t in entry._targets)
                {
                    if (t.DataFlowEntry is DataFlowEntry target)
                    {
                        list.Push(target);
                    }
                }

                first = false;
            }
            return false;
        }

        private readonly List<IDataFlowSource> _sources = new List<IDataFlowSource>();
        private readonly List<IDataFlowTarget> _targets = new List<IDataFlowTarget>();

        /// <summary>
        /// Built by BuildGraph: the batch block collects one item from each included source before
        /// this entry runs, and the broadcast block hands this entry's output to all its targets.
        /// </summary>
        private BatchBlock<IDataFlowSource> _batchBlock;
        private BroadcastBlock<IDataFlowSource> _broadcastBlock;

        public DataFlowEntry()
        {
            Source = null;
            Level = 0;
        }

        /// <summary>
        /// Service and group must both be the concrete types and non-null, or ArgumentException is
        /// thrown; the object is stored as source and as target by casts, so either may stay null.
        /// </summary>
        public void Register(IDataFlowService service, DataFlowGroup group, IDataFlowObject dataFlowObject)
        {
            _service = service as DataFlowService;
            if (_service == null)
            {
                throw new ArgumentException("\"service\" argument not valid in DataFlowService.Register(...);");
            }

            _group = group;
            if (_group == null)
            {
                throw new ArgumentException("\"group\" argument not valid in DataFlowService.Register(...);");
            }

            Source = dataFlowObject as IDataFlowSource;
            _target = dataFlowObject as IDataFlowTarget;
        }

        /// <summary>
        /// Links both directions: this entry's target object goes into the source entry's target
        /// list and the source goes into this entry's source list, each only once. A source without
        /// a DataFlowEntry of this type is ignored.
        /// </summary>
        public void AddReference(IDataFlowSource source)
        {
            if (source?.DataFlowEntry is DataFlowEntry entry)
            {
                if (!entry._targets.Contains(_target))
                {
                    entry._targets.Add(_target);
                }

                if (!_sources.Contains(source))
                {
                    _sources.Add(source);
                }
            }
        }

        /// <summary>
        /// Removes this entry's target from every upstream entry's target list before forgetting
        /// the upstream sources, so both sides of each link stay consistent.
        /// </summary>
        public void ClearReferences()
        {
            if (_sources.Count <= 0)
            {
                return;
            }

            foreach (var s in _sources)
            {
                (s?.DataFlowEntry as DataFlowEntry)?._targets.Remove(_target);
            }
            _sources.Clear();
        }

        public void ClearReference(IDataFlowSource source)
        {
            (source?.DataFlowEntry as DataFlowEntry)?._targets.Remove(_target);
            _sources.Remove(source);
        }

        /// <summary>
        /// Mirror of ClearReferences for the downstream side: removes this entry's source object
        /// from each target entry's source list.
        /// </summary>
        public void ClearTargetReferences()
        {
            foreach (var t in _targets)
            {
                (t?.DataFlowEntry as DataFlowEntry)?._sources.Remove(Source);
            }

            _targets.Clear();
        }

        /// <summary>
        /// Drops the flags and blocks of a previous run so the next BuildGraph creates fresh
        /// blocks; the group calls it while resetting levels.
        /// </summary>
        public void Init()
        {
            DoIncludeInGraph = false;
            IsInGraph = false;
            _broadcastBlock = null;
            _batchBlock = null;
        }

        /// <summary>
        /// Queues the changed source in the group's update set when the service allows it; the set
        /// ignores duplicates.
        /// </summary>
        public void NotifyChanged(IDataFlowSource source)
        {
            if (!_service.CanMarkForUpdate(source, true))
            {
                return;
            }

            _group.Updates.Add(source);
        }

        /// <summary>
        /// Iterative walk that marks every entry reachable downstream; entries already marked are
        /// not pushed again, which also ends the walk on cycles.
        /// </summary>
        internal void PropagateDoIncludeInGraph()
        {
            var list = new Stack<DataFlowEntry>();
            list.Push(this);
            while (list.Count > 0)
            {
                var entry = list.Pop();
                entry.DoIncludeInGraph = true;
                foreach (var t in entry.Targets)
                {
                    if (!(t?.DataFlowEntry is DataFlowEntry target) || target.DoIncludeInGraph)
                    {
                        continue;
                    }

                    list.Push(target);
                }
            }
        }

        /// <summary>
        /// Posts this entry's source object into its broadcast block, starting the pipeline for
        /// everything downstream; returns false when no graph was built for this entry.
        /// </summary>
        internal async Task<bool> SendAsync()
        {
            var result = false;
            if (_broadcastBlock != null)
            {
                result = await _broadcastBlock.SendAsync(Source);
            }
            return result;
        }

        /// <summary>
        /// Entry point for a root of the update: creates the broadcast block this entry feeds and
        /// builds each target's chain from it. With a null clone function the broadcast block
        /// passes the same object to every target.
        /// </summary>
        internal void BuildGraph()
        {
            if (!DoIncludeInGraph)
            {
                return;
            }

            if (_broadcastBlock == null)
            {
                _broadcastBlock = new BroadcastBlock<IDataFlowSource>(null);
            }

            foreach (var target in Targets)
            {
                (target.DataFlowEntry as DataFlowEntry)?.BuildGraph(target, _broadcastBlock);
            }
        }

        /// <summary>
        /// Counts upstream entries marked for the current update, which is the number of items the
        /// batch block must wait for.
        /// </summary>
        private int GetNumberOfSourcesInGraph()
        {
            var count = 0;
            foreach (var s in _sources)
            {
                var entry = (DataFlowEntry)s?.DataFlowEntry;
                if (entry != null && entry.DoIncludeInGraph)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Builds the blocks for one target entry reached from sourceBlock. The first visit creates
        /// a batch sized to the included sources, a transform running PerformAction and, if there
        /// are targets, a cast and broadcast stage passed on downstream; later visits from other
        /// sources only link to the existing batch. Example: with included sources A and B, C's
        /// batch has size 2, so C runs only after both A and B have posted.
        /// </summary>
        private void BuildGraph(IDataFlowTarget target, ISourceBlock<IDataFlowSource> sourceBlock)
        {
            var sourceBlockTmp = sourceBlock;

            if (target != null)
            {
                if (_batchBlock != null)
                {
                    sourceBlock.LinkTo(_batchBlock);
                    // Returning here keeps the chain from being built twice and the downstream
                    // entries from being walked again.
                    return;
                }

                // Marked before the source count check so the group does not start this entry as a
                // root.
                IsInGraph = true;
                var n = GetNumberOfSourcesInGraph();
                if (n <= 0)
                {
                    return;
                }

                _batchBlock = new BatchBlock<IDataFlowSource>(n);
                var transformBlockTarget = new TransformBlock<IDataFlowSource[], IDataFlowTarget>((sourceArray) => PerformAction(sourceArray));

                sourceBlock.LinkTo(_batchBlock);
                _batchBlock.LinkTo(transformBlockTarget);

                // Reports the entry to the service as pending; PerformAction reports it complete.
                _service?.SetEntryInComplete(this);

                // A leaf stops here; its transform output gets no further link.
                if (_targets.Count <= 0)
                {
                    return;
                }

                // The target object returned by PerformAction is passed on as a source, which
                // needs the object to implement both interfaces.
                var transformBlockSource = new TransformBlock<IDataFlowTarget, IDataFlowSource>((t) => { return (IDataFlowSource)t; });

                _broadcastBlock = new BroadcastBlock<IDataFlowSource>(null);
                sourceBlockTmp = _broadcastBlock;

                transformBlockTarget.LinkTo(transformBlockSource);
                transformBlockSource.LinkTo(_broadcastBlock);
            }

            // Reached with a null target, the incoming block is handed unchanged to this entry's
            // targets.
            foreach (var target1 in _targets)
            {
                (target1.DataFlowEntry as DataFlowEntry)?.BuildGraph(target1, sourceBlockTmp);
            }
        }

        /// <summary>
        /// Depth beyond which SetLevelRecursive treats the graph as cyclic.
        /// </summary>
        static readonly double _maxRecursiveLevel = 1000;
        DataFlowService _service;
        DataFlowGroup _group;
        IDataFlowTarget _target;

        /// <summary>
        /// Runs when the batch delivers one source per included upstream entry. Upstream messages
        /// are copied into this log once each, with those whose description holds the marked
        /// substring copied only if they are errors. A missing upstream entry, a critical upstream
        /// state or an upstream error switches this entry to the exception path. Exceptions are
        /// logged, not rethrown, and completion is reported before the target is returned.
        /// </summary>
        private IDataFlowTarget PerformAction(IDataFlowSource[] sourceArray)
        {
            try
            {
                if (DataFlowService.DoLogResults)
                {
                    Console.WriteLine("DataFlowEntry visited: " + Name);
                }

                foreach (var s in sourceArray)
                {
                    var entry = s.DataFlowEntry as DataFlowEntry;
                    if (entry == null || entry.ExecutionState == EnumExecutionState.CriticalErrorDetected)
                    {
                        ExecutionState = EnumExecutionState.CriticalErrorDetected;
                    }

                    if (entry != null)
                    {
                        foreach (var message in (List<Message>)entry.MessageLog)
                        {
                            if (!MessageLog.Contains(message))
                            {
                                if (!message.Description.Contains("RUNAVAL_Pt"))
                                {
                                    MessageLog.Add(message);
                                }
                                else if (message.Type == MessageType.Error)
                                {
                                    MessageLog.Add(message);
                                }
                            }

                            if (message.Type == MessageType.Error)
                            {
                                ExecutionState = EnumExecutionState.CriticalErrorDetected;
                            }
                        }
                    }
                }

                if (ExecutionState == EnumExecutionState.CriticalErrorDetected)
                {
                    _target.PerformActionOnException(sourceArray);
                }
                else
                {
                    _target.PerformAction(sourceArray);
                }
            }
            catch (AggregateException a)
            {
                // The generic aggregate message adds nothing beyond the inner exceptions, which
                // are logged one by one below.
                if (a.Message != "One or more errors occurred.")
                {
                    MessageLog.Add(
                        new Message(a.Message, string.Empty, MessageType.Error, null)
                        {
                            ReferenceObject = a.Source + " " + a.TargetSite
                        });
                }

                foreach (var e in a.InnerExceptions)
                {
                    MessageLog.Add(
                        new Message(e.Message, string.Empty, MessageType.Error, e)
                        {
                            ReferenceObject = e.Source + " " + e.TargetSite
                        });
                }

                ExecutionState = EnumExecutionState.CriticalErrorDetected;
            }
            catch (Exception e)
            {
                MessageLog.Add(
                    new Message(e.Message, string.Empty, MessageType.Error, e)
                    {
                        ReferenceObject = e.Source + " " + e.TargetSite
                    });

                ExecutionState = EnumExecutionState.CriticalErrorDetected;
            }

            _service?.SetEntryCompleted(this);
            return _target;
        }
        public override string ToString()
        {
            return Name;
        }
    }
}
