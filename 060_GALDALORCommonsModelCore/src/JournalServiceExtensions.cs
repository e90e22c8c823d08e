namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Provides extension methods for the <see cref="IJournalService"/> interface.
    /// </summary>
    public static class JournalServiceExtensions
    {
        /// <summary>
        /// Suspends the specified journal service.
        /// </summary>
        /// <param name="journalService">The journal service.</param>
        /// <returns>A disposable object which will notify the journal service to resume journal when disposed.</returns>
        public static JournalSuspensionScope Suspend(this IJournalService journalService)
        {
            // Disposing the returned scope resumes journaling, so wrap the setup code in a using
            // block.
            return new JournalSuspensionScope(journalService);
        }

        /// <summary>
        /// Appends <see cref="IScriptableObject"/> method invocation.
        /// </summary>
        /// <param name="journalService">The journal service.</param>
        /// <param name="target">The target instance.</param>
        /// <param name="methodExpression">The expression represents the name of the method to be invoke on the target instance.</param>
        public static void AppendMethodInvocation(
            this IJournalService journalService, IScriptableObject target, Expression<Action> methodExpression)
        {
            // Only the method name is taken from the expression. Any arguments written inside the
            // expression are not recorded.
            journalService.Append(
                target.GetScriptBuilder().InvokeMethod(null, target, methodExpression.GetName()));
        }

        /// <summary>
        /// Appends <see cref="IScriptableObject"/> method invocation.
        /// </summary>
        /// <param name="journalService">The journal service.</param>
        /// <param name="target">The target instance.</param>
        /// <param name="methodName">Name of the method to be invoke on the target instance.</param>
        /// <param name="arguments">The arguments needed for invoking the specified method.</param>
        public static void AppendMethodInvocation(
            this IJournalService journalService, IScriptableObject target, string methodName, params object[] arguments)
        {
            journalService.Append(target.GetScriptBuilder().InvokeMethod(null, target, methodName, arguments));
        }

        /// <summary>
        /// Appends <see cref="IScriptableObject"/> method invocation.
        /// </summary>
        /// <param name="journalService">The journal service.</param>
        /// <param name="scriptBuilder">The script builder.</param>
        /// <param name="methodName">Name of the method to be invoke on the target instance.</param>
        /// <param name="arguments">The arguments needed for invoking the specified method.</param>
        public static void AppendMethodInvocation(
            this IJournalService journalService, IScriptBuilder scriptBuilder, string methodName, params object[] arguments)
        {
            // No target is passed, so the builder produces a call that is not tied to any
            // instance.
            journalService.Append(scriptBuilder.InvokeMethod(null, null, methodName, arguments));
        }

        /// <summary>
        /// Appends the JavaScript comment.
        /// </summary>
        /// <param name="journalService">The journal service.</param>
        /// <param name="comment">The comment.</param>
        public static void AppendJavaScriptComment(this IJournalService journalService, string comment)
        {
            // Each line is split on both CR and LF, and empty lines are dropped. Leading slashes
            // are removed so that existing // markers are not doubled. For example, "a\r\n//b"
            // becomes "// a" and "// b".
            var commentList = comment.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                                     .Select(x => "// " + x.TrimStart('/'));
            journalService.Append(string.Join(Environment.NewLine, commentList));
        }
    }
}
