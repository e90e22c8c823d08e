/*
 * Composite activity whose single difference from SequentialActivity is that IsParallel returns
 * true. Its RequiredParent attribute names IActivityContainer and CompositeActivity as its parent
 * types. Both constructors only defer to the base.
 */
using System.Threading;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [RequiredParent(typeof(IActivityContainer), typeof(CompositeActivity))]
    public class ParallelActivity : CompositeActivity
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

        public ParallelActivity()
        {
            // nothing to initialize here, this is needed for deserialization.
        }

        public ParallelActivity(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // nothing to initialize here, this is simply preserving base behavior.
        }

        #endregion

        #region IExecutionContext implementation

        /// <summary>
        /// Returning true is the one point where this class differs from SequentialActivity, which
        /// returns false.
        /// </summary>
        protected override bool IsParallel()
        {
            return true;
        }

        /// <summary>
        /// Adds no update work of its own, and the cancellation token goes unread.
        /// </summary>
        protected override void UpdateCore(CancellationToken ct) { }

        #endregion
    }
}
