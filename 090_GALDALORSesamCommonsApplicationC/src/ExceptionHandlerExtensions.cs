using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore {
    /// <summary>
    /// Lets callers run actions through an optional handler; with a null handler, exceptions
    /// propagate unchanged.
    /// </summary>
    public static class ExceptionHandlerExtensions {
        /// <summary>
        ///     Processes exceptions in the specified action.
        /// </summary>
        /// <param name="handler"> The exception handler. </param>
        /// <param name="action"> The action. </param>
        /// <returns> true if an exception was not thrown, otherwise false. </returns>
        public static bool Handle(this IExceptionHandler handler, Action action) {
            if (handler != null) {
                return handler.HandleException(action);
            }
            // Without a handler nothing is caught, so true is returned only when the action
            // completes.
            action();
            return true;
        }

        /// <summary>
        ///     Processes exceptions in the action that relates to working with files.
        /// </summary>
        /// <param name="handler"> The exception handler. </param>
        /// <param name="fileName">The file name.</param>
        /// <param name="action"> The action. </param>
        /// <returns> true if an exception was not thrown, otherwise false. </returns>
        public static bool Handle(this IExceptionHandler handler, string fileName, Action action) {
            if (handler != null) {
                return handler.HandleFileException(fileName, action);
            }
            // The file name is only used by a handler; without one it is ignored and any exception
            // escapes.
            action();
            return true;
        }
    }
}
