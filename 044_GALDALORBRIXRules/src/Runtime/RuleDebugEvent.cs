using System;


namespace GALDALOR.BRIX.Rules.Runtime
{
    /// <summary>
    /// A rule debug event provided as 'args' when raising the RuleDebugHandler.
    /// </summary>
    [Serializable]
    public class RuleDebugEvent : EventArgs
    {
        /// <summary>
        /// Only library code can raise this event; both values are fixed once it is built.
        /// </summary>
        internal RuleDebugEvent(RuleExecutionState state, RuleExecutionEvent executionEvent)
        {
            this.State = state;
            this.ExecutionEvent = executionEvent;
        }

        /// <summary>
        /// The debugged rule's state.
        /// </summary>
        public RuleExecutionState State
        {
            get;
            private set;
        }

        /// <summary>
        /// The debugged rule's next execution event.
        /// </summary>
        public RuleExecutionEvent ExecutionEvent
        {
            get;
            private set;
        }
    }
}
