using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;

namespace GALDALOR.Sesam.Commons.ApplicationCore {
    /// <summary>
    ///     Contains extension methods for <see cref="Exception" /> class.
    /// </summary>
    public static class ExceptionExtensions {
        /// <summary>
        ///     Determines whether the specified exception is fatal.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>
        ///     <c>true</c> if the specified exception is fatal; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsFatal(this Exception exception) {
            // Fatal exceptions are rethrown by the handlers instead of being traced and swallowed.
            return
                exception is StackOverflowException ||
                exception is OutOfMemoryException ||
                exception is ThreadAbortException ||
                exception is SecurityException;
        }

        /// <summary>
        ///     Flattens the specified exception.
        /// </summary>
        /// <param name="exception"> The exception. </param>
        /// <param name="includeOriginalException">
        ///     A value indicating whether the specified
        ///     exception is included in the collection.
        /// </param>
        /// <returns> Collection of exceptions. </returns>
        public static IEnumerable<Exception> Flatten(this Exception exception, bool includeOriginalException = true) {
            var exceptions = new List<Exception>();
            // When includeOriginalException is false, the outer exception is skipped only if it
            // has an inner one; a lone exception is still returned.
            if (exception.InnerException != null && !includeOriginalException) {
                exception = exception.InnerException;
            }
            // Ordered outermost first, e.g. A wrapping B wrapping C gives [A, B, C], or [B, C]
            // when the original is excluded.
            while (exception != null) {
                exceptions.Add(exception);
                exception = exception.InnerException;
            }
            return exceptions;
        }
    }
}
