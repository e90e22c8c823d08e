/*
 * Holds the run and debug state around one task in a task tree. This covers the task and its
 * identity, script and parameters, started and completed flags, context snapshots, break
 * conditions, rule breakpoints and timing. PushOrPop keeps a stack of rule Begin/End events, and
 * SetCurrentBreakPoint compares that stack with stored breakpoint paths. ProfilerStart and
 * ProfilerComplete sum time per instance. ProfilerGetResult walks the tree through a map from task
 * Oid to TaskReference, adds a report node per task and adds self time to static per-kind totals
 * shared by all instances. Fields marked NonSerialized are left out of binary serialization.
 */
using Weldetec.TaskExecution;
using GALDALOR.BRIX.TaskExecution;
using GALDALOR.Nauticus.Hull.Basis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using GALDALOR.BRIX.Rules.Tasks;
using System.Xml.Serialization;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Derives from EventArgs, so an instance can be handed on directly as event data.
    /// </summary>
    [Serializable]
    public class TaskReference : EventArgs
    {
        #region task
        /// <summary>
        /// Not serialized, so after deserialization Task stays null until it is assigned again, and
        /// ProfilerGetResult then returns without reporting anything.
        /// </summary>
        [NonSerialized]
        private ITask _task = null;

        private Guid _taskOid = Guid.Empty;
        private Type _taskType = null;
        private string _taskName = "";
        private string _variableType = "";
        [NonSerialized]
        private object _userObject = null;

        private List<DataObjectReference> _taskParameters = new List<DataObjectReference>();

        [NonSerialized]
        private string _script = "";
        [NonSerialized]
        private bool _doCompileLink = false;
        private string _className = "ClassName";
        private bool _doCollectRuleEvents = false;

        /// <summary>
        /// General condition that TryGetBreakCondition falls back to when no phase-specific break
        /// condition applies.
        /// </summary>
        private string _condition = "";

        public ITask Task
        {
            get { return _task; }
            set { _task = value; }
        }
        public Guid TaskOid
        {
            get { return _taskOid; }
            set { _taskOid = value; }
        }
        public Type TaskType
        {
            get { return _taskType; }
            set { _taskType = value; }
        }
        public String TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }
        public String VariableType
        {
            get { return _variableType; }
            set { _variableType = value; }
        }

        public object UserObject
        {
            get { return _userObject; }
            set { _userObject = value; }
        }
        public List<DataObjectReference> TaskParameters
        {
            get { return _taskParameters; }
            set { _taskParameters = value; }
        }
        public string Script
        {
            get { return _script; }
            set { _script = value; }
        }

        public bool DoCompileLink
        {
            get { return _doCompileLink; }
            set { _doCompileLink = value; }
        }
        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        public bool DoCollectRuleEvents
        {
            get { return _doCollectRuleEvents; }
            set { _doCollectRuleEvents = value; }
        }

        public string Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }

        private bool _isTaskLink = false;
        public bool IsTaskLink
        {
            get { return _isTaskLink; }
            set { _isTaskLink = value; }
        }
        /// <summary>
        /// Picks at most one condition by phase. After completion only BreakConditionComplete
        /// counts, and only if its flag is set. After start it takes BreakConditionStart when that
        /// is non-empty and flagged. Otherwise it takes Condition. A started task with an empty
        /// start condition falls through to Condition: with TaskStarted true, BreakConditionStart
        /// "" and Condition "x&gt;1", it returns true with "x&gt;1". A completed task never falls
        /// back to Condition.
        /// </summary>
        public bool TryGetBreakCondition(out string condition)
        {
            condition = null;
            if (TaskCompleted)
            {
                if (HasBreakConditionComplete && !string.IsNullOrEmpty(BreakConditionComplete))
                {
                    condition = BreakConditionComplete;
                }
            }
            else if (TaskStarted && !string.IsNullOrEmpty(BreakConditionStart))
            {
                if (HasBreakConditionStart)
                {
                    condition = BreakConditionStart;
                }
            }
            else if (!string.IsNullOrEmpty(Condition))
            {                
                condition = Condition;
            }
            if (condition != null)
                return true;
            return false;
        }

        public TaskReference TaskRefThen { get; set; } = null;
        public TaskReference TaskRefElse { get; set; } = null;

        public bool TaskStarted { get; set; } = false;

        public bool TaskCompleted { get; set; } = false;

        public bool CopyContextWhenStarted { get; set; } = true;
        public DataObjectReference ContextWhenStarted { get; set; } = null;

        public bool CopyContextWhenCompleted { get; set; } = true;
        public DataObjectReference ContextWhenCompleted { get; set; } = null;

        private TaskReference _parentTaskReference = null;
        public TaskReference ParentTaskReference 
        {
            get { return _parentTaskReference; }
            set
            {
                _parentTaskReference = value;
            }
        }
        /// <summary>
        /// Row range kept as text, not numbers.
        /// </summary>
        public string RowIndexStart = "";
        public string RowCount = "";

        private List<RuleEventReference> _ruleEventList = new List<RuleEventReference>();
        public List<RuleEventReference> RuleEventList
        {
            get { return _ruleEventList; }
            set { _ruleEventList = value; }
        }
        private Stack<RuleEventReference> _ruleEventStack = new Stack<RuleEventReference>();
        public Stack<RuleEventReference> RuleEventStack
        {
            get { return _ruleEventStack; }
            set { _ruleEventStack = value; }
        }
        private List<RuleBreakPoint> _breakPoints = new List<RuleBreakPoint>();
        public List<RuleBreakPoint> BreakPoints
        {
            get { return _breakPoints; }
            set { _breakPoints = value; }
        }
        public RuleBreakPoint CurrentBreakPoint { set; get; } = null;

        /// <summary>
        /// Set by an End event so the finished rule stays on the stack, still visible as the
        /// current path, until the next event pops it.
        /// </summary>
        private bool _popOnNextPush = false;

        /// <summary>
        /// Trace for Begin A, Begin B, End B, End A, Begin C. The stack goes [A], then [A,B], End B
        /// only sets the flag, End A pops B to leave [A] and sets the flag again, and Begin C pops
        /// A and pushes C, leaving [C]. ExecutionPoint is compared case-sensitively, and any other
        /// value is ignored.
        /// </summary>
        public void PushOrPop(RuleEventReference newEvent)
        {
            if (newEvent.ExecutionPoint == "Begin")
            {
                if (_popOnNextPush)
                {
                    _ruleEventStack.Pop(); // Same rule, pop away the last one
                    _popOnNextPush = false; // this time it was Pop'ed
                }
                _ruleEventStack.Push(newEvent);
            }
            else if (newEvent.ExecutionPoint == "End")
            {
                if (_popOnNextPush)
                {
                    _ruleEventStack.Pop(); // Same rule, pop away the last one
                }
                _popOnNextPush = true; // only pop if a new Begin is found!
            }
        }
        /// <summary>
        /// Returns the live list, not a copy, so the caller's changes affect this reference.
        /// </summary>
        public List<RuleEventReference> GetRuleEventList()
        {
            return _ruleEventList;
        }
        /// <summary>
        /// Stack enumeration starts at the top, so walking indices from the highest down yields the
        /// outermost rule first and the innermost last.
        /// </summary>
        public List<RuleEventReference> GetRuleEventStack()
        {
            List<RuleEventReference> stack = new List<RuleEventReference>();
            for (int i = _ruleEventStack.Count - 1; i >= 0; i--)
            {
                RuleEventReference e = _ruleEventStack.ElementAt(i);
                stack.Add(e);
            }
            return stack;
        }
        /// <summary>
        /// Appends a new breakpoint without checking for an existing one with the same rulebase,
        /// name or path.
        /// </summary>
        public void AddRuleBreakPoint(string rulebase, string ruleName, List<RuleEventReference> path)
        {
            RuleBreakPoint rbp = new RuleBreakPoint();
            rbp.Rulebase = rulebase;
            rbp.RuleName = ruleName;
            rbp.Path = path;
            BreakPoints.Add(rbp);
        }

        [XmlIgnore]
        public TaskExecutionBreakpoint BreakAtBegin
        {
            get { return _breakAtBegin; }
            set { _breakAtBegin = value; }
        }

        public TaskExecutionBreakpoint BreakAtComplete
        {
            get { return _breakAtComplete; }
            set { _breakAtComplete = value; }
        }
        /// <summary>
        /// When resuming, this clears CurrentBreakPoint and reports true without checking
        /// breakpoints. Otherwise the first breakpoint in list order whose path matches the current
        /// event stack becomes current. With no match it returns false and leaves CurrentBreakPoint
        /// as it was.
        /// </summary>
        public bool SetCurrentBreakPoint(RuleEventReference nextEvent, bool isResuming)
        {
            if (isResuming)
            {
                CurrentBreakPoint = null;
                return true;
            }
            foreach (var bp in BreakPoints)
            {
                if (bp.IsEqualPath(_ruleEventStack))
                {
                    CurrentBreakPoint = bp;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Backing fields for BreakAtBegin and BreakAtComplete, excluded from binary serialization.
        /// </summary>
        [NonSerialized]
        private TaskExecutionBreakpoint _breakAtBegin = null;
        [NonSerialized]
        private TaskExecutionBreakpoint _breakAtComplete = null;

        /// <summary>
        /// Only used by TryGetBreakCondition together with the matching Has flag; a condition text
        /// without its flag is ignored.
        /// </summary>
        private string _breakConditionStart = "";
        private string _breakConditionComplete = "";

        bool _hasBreakConditionStart = false;
        bool _hasBreakConditionComplete = false;

        /// <summary>
        /// Child run that ProfilerGetResult reports beneath an ExecuteScript task, since that task
        /// kind is not walked as a composite.
        /// </summary>
        private Run _originalChildren = null;

        public Run OriginalChildren
        {
            get { return _originalChildren; }
            set { _originalChildren = value; }
        }


        #endregion task
        #region profiling
        [NonSerialized]
        static private bool _doProfiling = false;

        static public bool DoProfiling
        {
            get { return TaskReference._doProfiling; }
            set { TaskReference._doProfiling = value; }
        }

        /// <summary>
        /// Per-instance timing: the start of the current interval and the sum of all finished
        /// intervals.
        /// </summary>
        DateTime _profilerStart = DateTime.MinValue;
        TimeSpan _ellapsedTime = TimeSpan.Zero;
        public TimeSpan EllapsedTime
        {
            get { return _ellapsedTime; }
            set { _ellapsedTime = value; }
        }

        /// <summary>
        /// Static self-time totals per task kind, summed over all instances and all
        /// ProfilerGetResult calls. They only grow here, so set them to zero through the setters
        /// before building a fresh report.
        /// </summary>
        static TimeSpan _ellapsedTimeConditional = TimeSpan.Zero;
        static public TimeSpan EllapsedTimeConditional
        {
            get { return _ellapsedTimeConditional; }
            set { _ellapsedTimeConditional = value; }
        }
        static TimeSpan _ellapsedTimeForEach = TimeSpan.Zero;
        static public TimeSpan EllapsedTimeForEach
        {
            get { return _ellapsedTimeForEach; }
            set { _ellapsedTimeForEach = value; }
        }
        static TimeSpan _ellapsedTimeRunScript = TimeSpan.Zero;
        static public TimeSpan EllapsedTimeRunScript
        {
            get { return _ellapsedTimeRunScript; }
            set { _ellapsedTimeRunScript = value; }
        }
        static TimeSpan _ellapsedTimeRun = TimeSpan.Zero;
        static public TimeSpan EllapsedTimeRun
        {
            get { return _ellapsedTimeRun; }
            set { _ellapsedTimeRun = value; }
        }
        static TimeSpan _ellapsedTimeWhile = TimeSpan.Zero;
        static public TimeSpan EllapsedTimeWhile
        {
            get { return _ellapsedTimeWhile; }
            set { _ellapsedTimeWhile = value; }
        }
        static TimeSpan _ellapsedTimeOther = TimeSpan.Zero;
        static public TimeSpan EllapsedTimeOther
        {
            get { return _ellapsedTimeOther; }
            set { _ellapsedTimeOther = value; }
        }
        /// <summary>
        /// Counts ProfilerStart calls and is shown in the report text.
        /// </summary>
        int _numCalls = 0;
        public bool HasBreakConditionStart
        {
            get { return _hasBreakConditionStart; }
            set { _hasBreakConditionStart = value; }
        }

        public bool HasBreakConditionComplete
        {
            get { return _hasBreakConditionComplete; }
            set { _hasBreakConditionComplete = value; }
        }

        public string BreakConditionStart
        {
            get { return _breakConditionStart; }
            set { _breakConditionStart = value; }
        }
        public string BreakConditionComplete
        {
            get { return _breakConditionComplete; }
            set { _breakConditionComplete = value; }
        }

        /// <summary>
        /// Each start should be followed by ProfilerComplete. A second start before that overwrites
        /// the start time, and the earlier interval is then not counted.
        /// </summary>
        internal void ProfilerStart()
        {
            _profilerStart = DateTime.Now;
            _numCalls++;
        }
        internal void ProfilerComplete()
        {
            // Sums every interval, so intervals of 2 s and 3 s leave EllapsedTime at 5 s.
            _ellapsedTime += DateTime.Now - _profilerStart;
        }
        /// <summary>
        /// Adds a report node for this task under parentRef. It then recurses into child
        /// TaskReferences found by Oid in taskReferenceList, passing this task's time as their
        /// parent time. Own time minus the children's time goes into the static total for the task
        /// kind. Children missing from the map are skipped, so their time counts as this task's
        /// own. Leaf tasks and ExecuteScript tasks add their time to taskTime.
        /// </summary>
        internal void ProfilerGetResult(DataObjectReference parentRef, TimeSpan totTime, TimeSpan parentTime, ref TimeSpan taskTime, ref TimeSpan wasteTime, Dictionary<Guid, TaskReference> taskReferenceList)
        {
            if (_task == null)
                return;

            DataObjectReference childRef = ProfilerAddReference(parentRef, totTime, parentTime, ref taskTime, ref wasteTime);
            ICompositeTask composite = _task as ICompositeTask;
            // The specific kinds are tested before the general composite case, so a task matching
            // one of them is never handled as a plain composite.
            if (_task is ForEach)
            {
                ForEach eachTask = _task as ForEach;
                TaskReference tr;
                if (taskReferenceList.TryGetValue(eachTask.Do.Oid, out tr) && tr != null)
                {
                    tr.ProfilerGetResult(childRef, totTime, _ellapsedTime, ref taskTime, ref wasteTime, taskReferenceList);
                    // Self time of the loop: a 10 s ForEach whose body took 8 s adds 2 s.
                    _ellapsedTimeForEach += _ellapsedTime - tr.EllapsedTime;
                }
            }
            else if (_task is While)
            {
                While whileTask = _task as While;
                TaskReference tr;
                if (taskReferenceList.TryGetValue(whileTask.Do.Oid, out tr) && tr != null)
                {
                    tr.ProfilerGetResult(childRef, totTime, _ellapsedTime, ref taskTime, ref wasteTime, taskReferenceList);
                    _ellapsedTimeWhile += _ellapsedTime - tr.EllapsedTime;
                }
            }
            else if (_task is Conditional)
            {
                Conditional conditional = _task as Conditional;
                TimeSpan ellapsedThenElse = TimeSpan.Zero;
                TaskReference tr;
                if (taskReferenceList.TryGetValue(conditional.Then.Oid, out tr) && tr != null)
                {
                    tr.ProfilerGetResult(childRef, totTime, _ellapsedTime, ref taskTime, ref wasteTime, taskReferenceList);
                    ellapsedThenElse += tr.EllapsedTime;
                }
                if (taskReferenceList.TryGetValue(conditional.Else.Oid, out tr) && tr != null)
                {
                    tr.ProfilerGetResult(childRef, totTime, _ellapsedTime, ref taskTime, ref wasteTime, taskReferenceList);
                    ellapsedThenElse += tr.EllapsedTime;
                }
                // Both branches are subtracted. For example, a 5 s Conditional whose Then took 3 s
                // and whose Else did not run adds 2 s.
                _ellapsedTimeConditional += _ellapsedTime - ellapsedThenElse;
            }
            else if (_task is GALDALOR.BRIX.Rules.Tasks.ExecuteScript)
            {
                // The whole script time counts as both script time and task time. Any
                // OriginalChildren are then also reported beneath this node.
                _ellapsedTimeRunScript += _ellapsedTime;
                taskTime += _ellapsedTime;

                if (OriginalChildren != null)
                {
                    composite = OriginalChildren;
                    LoopChildren(ref totTime, ref taskTime, ref wasteTime, taskReferenceList, childRef, composite);
                }
            }
            else if (composite != null) // Run has tasks
            {
                LoopChildren(ref totTime, ref taskTime, ref wasteTime, taskReferenceList, childRef, composite);
            }
            else
            {
                taskTime += _ellapsedTime;
                _ellapsedTimeOther += _ellapsedTime;
            }
        }

        /// <summary>
        /// Reports each child present in the map and adds this task's time minus the children's
        /// summed time to the static Run total.
        /// </summary>
        private void LoopChildren(ref TimeSpan totTime, ref TimeSpan taskTime, ref TimeSpan wasteTime, Dictionary<Guid, TaskReference> taskReferenceList, DataObjectReference childRef, ICompositeTask composite)
        {
            TimeSpan ellapsedChildren = TimeSpan.Zero;
            foreach (Task childTask in composite.Tasks)
            {
                TaskReference tr;
                if (taskReferenceList.TryGetValue(childTask.Oid, out tr) && tr != null)
                {
                    tr.ProfilerGetResult(childRef, totTime, _ellapsedTime, ref taskTime, ref wasteTime, taskReferenceList);
                    ellapsedChildren += tr.EllapsedTime;
                }
            }

            _ellapsedTimeRun += _ellapsedTime - ellapsedChildren;
        }

        internal DataObjectReference ProfilerAddReference(DataObjectReference parentRef, TimeSpan totTime, TimeSpan parentTime, ref TimeSpan taskTime, ref TimeSpan wasteTime)
        {
            // Whole percentages, truncated: 1.5 s of 6 s gives 100*15000000/60000000 = 25.
            // Negative results are clamped to 0.
            int percTot = (int)(100.0 * _ellapsedTime.Ticks / totTime.Ticks);
            if (percTot < 0) percTot = 0;
            int percParent = (int)(100.0 * _ellapsedTime.Ticks / parentTime.Ticks);
            if (percParent < 0) percParent = 0;
            DataObjectReference childRef = new DataObjectReference();
            parentRef.Children.Add(childRef);
            childRef.Name = _taskName;
            childRef.Value = String.Format("Tot: {0,6:D}%  - Child: {1,6:D}%", percTot, percParent);  // Normalized to totalTime
            // TimeSpan.Hours excludes whole days, so a time of a day or more shows only the
            // remainder.
            childRef.Type = "Number of calls: " + _numCalls.ToString() + ", Ellapsed time: " + _ellapsedTime.Hours.ToString("D2") + ":" + _ellapsedTime.Minutes.ToString("D2") + ":" + _ellapsedTime.Seconds.ToString("D2");
            return childRef;
        }
        #endregion Profiling

        #region members
        public TaskReference()
        {
            Init();
        }

        public TaskReference(ITask task, object userObject)
        {
            Init();
            _task = task;
            _userObject = userObject;
        }
        /// <summary>
        /// Restores only these four flags. Context snapshots, break conditions, the event stack,
        /// breakpoints and timings keep their values across Reset.
        /// </summary>
        private void Init()
        {
            TaskStarted = false;
            TaskCompleted = false;
            CopyContextWhenStarted = true;
            CopyContextWhenCompleted = true;
        }
        public void Reset()
        {
            Init();
        }
        #endregion members

        #region scripting
        /// <summary>
        /// Writes this reference's task as script text to writer, with the line prefix "Task = ".
        /// </summary>
        public void WriteScript(RuleServiceClient client, StreamWriter writer)
        {
            // The cast requires _task to be an Weldetec.TaskExecution.Task or null.
            TaskModelHelper.WriteTask(writer, client, (Weldetec.TaskExecution.Task)_task, "", "Task = ");
        }
        #endregion scripting


    }
}
