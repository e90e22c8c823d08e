using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Holds where a debug session should stop: the break direction, the task being debugged and,
    /// optionally, the rule event to stop at.
    /// </summary>
    public class TaskDiagramDebugBreak
    {
        /// <summary>
        /// Defines if the debugger is currently looking to break on the first RuleEvent or on the last RuleEvent (for reverse stepping)
        /// </summary>
        public EnumDebugBreakState State { get; set; }

        /// <summary>
        /// Holds the RuleEvent in which the user has called for a break
        /// </summary>
        public RuleEventReference RuleBreak { get; set; }

        /// <summary>
        /// Holds the task reference that is being debugged
        /// </summary>
        public TaskReference TaskReference { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public TaskDiagramDebugBreak()
        {
            State = EnumDebugBreakState.None;
            RuleBreak = null;
            TaskReference = null;
        }

        /// <summary>
        /// Clears all three fields together so no stale task or rule event survives a cleared
        /// break.
        /// </summary>
        public void SetNoBreak()
        {
            State = EnumDebugBreakState.None;
            RuleBreak = null;
            TaskReference = null;
        }

        /// <summary>
        /// Sets a break on the task without a specific rule event; RuleBreak is reset to null.
        /// </summary>
        public void SetBreak(EnumDebugBreakState state,
                             TaskReference taskRef)
        {
            SetBreak(state, taskRef, null);
        }

        public void SetBreak(EnumDebugBreakState state,
                             TaskReference taskRef,
                             RuleEventReference ruleBreak)
        {
            State = state;
            TaskReference = taskRef;
            RuleBreak = ruleBreak;
        }
    }
}
