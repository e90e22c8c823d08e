/*
 * Composite activity whose single difference from ParallelActivity is that IsParallel returns
 * false. Its RequiredParent attribute names IActivityContainer and CompositeActivity as its parent
 * types. Both constructors only defer to the base.
 */
using System.Threading;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [RequiredParent(typeof(IActivityContainer), typeof(CompositeActivity))]
    public class SequentialActivity : CompositeActivity
    {
        #region Localization

        internal enum LocalizationKeys
        {
            ExecutionStarted,
            ExecutionCompleted,
            ExecutionFaulted,
            ExecutionFaultedMessage
        }

        #endregion

        #region Activity Nesting

        public SequentialActivity()
        {
            // nothing to initialize here, this is needed for deserialization.
        }

        public SequentialActivity(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // nothing to initialize here, this is simply preserving base behavior.
        }

        #endregion

        #region IExecutionContext implementation

        /// <summary>
        /// Returning false is the one point where this class differs from ParallelActivity, which
        /// returns true.
        /// </summary>
        protected override bool IsParallel()
        {
            return false;
        }

        /// <summary>
        /// Adds no update work of its own, and the cancellation token goes unread.
        /// </summary>
        protected override void UpdateCore(CancellationToken ct) { }

        #endregion
    }
}
