namespace GALDALOR.NMCP.Common.Logger
{
    /// <summary>
    /// Controls what methods get logged by the LogAllMethodsAttribute aspect.
    /// </summary>
    public enum LogAspectBehavior
    {
        /// <summary>
        /// Log all methods.
        /// </summary>
        All = 1,

        /// <summary>
        /// Log only methods (skip property getters/setters).
        /// </summary>
        MethodOnly = 2,

        /// <summary>
        /// Log only property getters and setters.
        /// </summary>
        PropertyOnly = 4,

        /// <summary>
        /// Log only non-async methods (skip async state machines).
        /// </summary>
        NonAsyncMethod = 8,

        /// <summary>
        /// Log only when exception is thrown.
        /// </summary>
        ExceptionOnly = 16,

        /// <summary>
        /// Do not log any methods.
        /// </summary>
        None = 0
    }
}
