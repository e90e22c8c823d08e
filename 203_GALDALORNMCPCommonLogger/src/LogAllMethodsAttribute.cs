using GALDALOR.NMCP.Common.Logger;
using MethodBoundaryAspect.Fody.Attributes;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace GALDALOR.NMCP.Common.Logger
{
    /// <summary>
    /// Custom logging aspect to log all method execution using MethodBoundaryAspect.
    /// Implements logging at method entry, exit, and exceptions.
    /// </summary>
    public class LogAllMethodsAttribute : OnMethodBoundaryAspect
    {
        /// <summary>
        /// Instance logger used internally. Replaced per-method by GetLogger when logging.
        /// </summary>
        private ILogger _log;

        // Added to avoid an exception getting a bogus logger
        private static ILogger logger;

        /// <summary>
        /// A public property that determines the type of logging behaviors
        /// that will happen for each method being aspected.  Uses a bit-mask
        /// enum so one or more items can be OR-ed together.
        ///
        /// Default = All;
        /// </summary>
        public LogAspectBehavior LogAspectBehavior { get; set; } = LogAspectBehavior.All;

        /// <summary>
        /// Optional regex namespace exclusion filter. If not empty, matching namespaces will be skipped.
        /// </summary>
        public string ExcludeNamespaceFilter { get; set; } = string.Empty;

        /// <summary>
        /// Optional regex type (class) exclusion filter. If not empty, matching types will be skipped.
        /// </summary>
        public string ExcludeTypeFilter { get; set; } = string.Empty;

        /// <summary>
        /// Optional regex method exclusion filter. If not empty, matching methods will be skipped.
        /// </summary>
        public string ExcludeMethodFilter { get; set; } = string.Empty;

        /// <summary>
        /// Const to truncate the string being logged for setters
        /// </summary>
        private const int TRUNCATELIMITION = 200;

        /// <summary>
        /// Executed at method entry. Logs method entry and pushes log context.
        /// </summary>
        /// <param name="arg">Method execution arguments provided by the aspect framework.</param>
        public override void OnEntry(MethodExecutionArgs arg)
        {
            MethodBase method = arg.Method;
            Type type = method.DeclaringType;
            string methodName = method.Name;

            if (SkipLog(arg))
            {
                return;
            }

            // All aspect instances share the one static logger returned here.
            _log = GetLogger();

            // A setter writes its name and value in place of the plain "Entry" line.
            if (!LogSetter(ref _log, ref arg))
            {
                _log.DebugFormat(type, "{0}: Entry", methodName);
            }

            // The method name stays on the context for everything logged until OnExit or OnException pops it.
            _log.PushContext(methodName); // context being the method name
        }

        /// <summary>
        /// Executed on method exit. Logs return value and pops log context.
        /// </summary>
        /// <param name="arg">Method execution arguments provided by the aspect framework.</param>
        public override void OnExit(MethodExecutionArgs arg)
        {
            MethodBase method = arg.Method;
            Type type = method.DeclaringType;
            string methodName = method.Name;
            // Substituting the text "null" makes a void or null result show up as "null" in the
            // log.
            object returnValueObj = arg.ReturnValue != null ? arg.ReturnValue : "null";

            if (SkipLog(arg))
            {
                return;
            }

            _log = GetLogger();
            // This pops the context pushed in OnEntry. Both hooks run the same SkipLog checks for
            // the same method, so a skipped entry also means a skipped exit and pushes and pops
            // stay paired.
            _log.PopContext();

            if (IsGetter(method))
            {
                // The first four characters are the "get_" prefix, so "get_Name" is logged as
                // "Name Property value: ...".
                _log.InfoFormat(type, "{0} Property value: {1}", methodName.Substring(4, methodName.Length - 4), returnValueObj);
                return;
            }
            else if (!IsSetter(method))
            {
                // Setters log nothing on exit because their value was already written at entry.
                // Getters returned above.
                _log.InfoFormat(type, "{0}() Returned: {1}", methodName, returnValueObj);
            }
        }

        /// <summary>
        /// Executed when an exception is thrown from the method. Logs the exception via the logger.
        /// </summary>
        /// <param name="arg">Method execution arguments provided by the aspect framework.</param>
        public override void OnException(MethodExecutionArgs arg)
        {
            if (SkipLog(arg))
            {
                return;
            }

            _log = GetLogger();

            // OnEntry pushed a context unless ExceptionOnly made it skip the entry.
            if ((this.LogAspectBehavior & LogAspectBehavior.ExceptionOnly) != LogAspectBehavior.ExceptionOnly)
            {
                _log.PopContext();
            }

            // DumpExceptionMessage is called without stack traces, so only the exception type and
            // message are logged.
            _log.Error(arg.Method.DeclaringType, DumpExceptionMessage(ref arg));
        }

        /// <summary>
        /// Decides whether to skip logging for a given method based on behavior flags and filters.
        /// Handles null method, exclusion filters, exceptions-only, async detection, and getter/setter filters.
        /// </summary>
        /// <param name="args">Method execution arguments provided by the aspect framework.</param>
        /// <returns>True if the method should be skipped from logging; otherwise, false.</returns>
        private bool SkipLog(MethodExecutionArgs args)
        {
            MethodBase method = args.Method;

            // With no method there is no declaring type or name to log, so nothing is written.
            if (method == null)
            {
                return true;
            }

            // Filters run before any behaviour flag. An excluded method is never logged, not even
            // for exceptions.
            if (ExcludedByFilters(method))
            {
                return true;
            }

            // At entry and on normal exit Exception is null, so with ExceptionOnly set only
            // OnException gets past this check.
            if ((this.LogAspectBehavior & LogAspectBehavior.ExceptionOnly) == LogAspectBehavior.ExceptionOnly && args.Exception == null)
            {
                return true;
            }

            // exclude async methods since we'll end up with non friendly method names; we're only enabling async against exceptions
            // see http://www.postsharp.net/blog/post/A-Free-Async-Method-Logging-Aspect
            if ((this.LogAspectBehavior & LogAspectBehavior.NonAsyncMethod) == LogAspectBehavior.NonAsyncMethod &&
                method.GetCustomAttributes(typeof(AsyncStateMachineAttribute), false).Any())
            {
                return true;
            }

            // MethodOnly and PropertyOnly are tested separately. If both flags are set, every
            // method is skipped.
            if ((this.LogAspectBehavior & LogAspectBehavior.MethodOnly) == LogAspectBehavior.MethodOnly)
            {
                if (IsGetter(method) || IsSetter(method))
                {
                    return true;
                }
            }

            if ((this.LogAspectBehavior & LogAspectBehavior.PropertyOnly) == LogAspectBehavior.PropertyOnly)
            {
                if (!IsGetter(method) && !IsSetter(method))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When the method is a property setter, logs formatted "{name}({value})" or "{name}()" when no args.
        /// Returns true if handled as a setter.
        /// </summary>
        /// <param name="log">Logger to write to.</param>
        /// <param name="arg">Method execution arguments provided by the aspect framework.</param>
        /// <returns>True if the method is a setter and handled.</returns>
        private bool LogSetter(ref ILogger log, ref MethodExecutionArgs arg)
        {
            // Log setters as "{methodName}({propertyValue})"
            if (IsSetter(arg.Method))
            {
                string argValue = string.Empty;

                // Get the value being set by the setter
                if (arg.Arguments.Any())
                {
                    // A null value is logged as an empty string, giving "set_X()".
                    argValue = arg.Arguments[0]?.ToString() ?? string.Empty;
                }

                // Reduce noise trunctuate really long strings
                if (!string.IsNullOrEmpty(argValue)
                    && argValue.Length > TRUNCATELIMITION)
                {
                    // A 250-character value keeps its first 200 characters followed by "...
                    // (truncated)". Values of 200 characters or fewer are logged whole.
                    argValue = argValue.Substring(0, TRUNCATELIMITION) + "... (truncated)";
                }

                log.DebugFormat(arg.Method.DeclaringType, "{0}({1})", arg.Method.Name, argValue);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a detailed exception message string containing method name, instance, arguments and exception info.
        /// Optionally can include stack trace (controlled by callers currently false).
        /// </summary>
        /// <param name="args">Method execution arguments provided by the aspect framework.</param>
        /// <param name="stackTrace">Whether to append the exception stack trace.</param>
        /// <returns>Formatted exception message string.</returns>
        private string DumpExceptionMessage(ref MethodExecutionArgs args, bool stackTrace = false)
        {
            // Utility method to extract information from the given method
            // arguments and output it as a string for exception logging

            StringBuilder retValue = new StringBuilder();

            // start with the method name
            retValue.Append(args.Method.Name);

            // get instance if it's a member method
            retValue.Append("(");
            object instance = args.Instance;
            // Static methods have no instance, so "this=" is left out for them.
            if (instance != null)
            {
                retValue.Append("this=");
                retValue.Append(instance);
                // "; " separates the instance from the arguments and is written only when
                // arguments follow.
                if (args.Arguments.Any())
                {
                    retValue.Append("; ");
                }
            }

            // iterate through the passed parameters
            retValue.Append(
                string.Join(", ", args.Arguments.Select(argument => argument ?? "null")));
            // The result looks like "Foo(this=X; 1, null): Exception InvalidOperationException:
            // message".
            retValue.AppendFormat("): Exception ");

            // now the exception info
            retValue.AppendFormat(args.Exception.GetType().Name);
            retValue.Append(": ");
            retValue.Append(args.Exception.Message);

            // When set, the stack trace goes on its own line after the message.
            if (stackTrace)
            {
                // Get stack trace for the exception with source file information
                retValue.Append('\n');
                retValue.Append(args.Exception.StackTrace);
            }

            return retValue.ToString();
        }

        /// <summary>
        /// Determines whether the provided method is a property setter based on reflection type info.
        /// </summary>
        /// <param name="method">MethodBase to check.</param>
        /// <returns>True if method represents a property setter.</returns>
        private bool IsSetter(MethodBase method)
        {
            // This is decided only by the "set_" name prefix. Any method with that prefix counts
            // as a setter, whether or not it belongs to a property.
            if (method.ReflectedType.MemberType == MemberTypes.TypeInfo
                && method.Name.StartsWith("set_"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the provided method is a property getter based on reflection type info.
        /// </summary>
        /// <param name="method">MethodBase to check.</param>
        /// <returns>True if method represents a property getter.</returns>
        private bool IsGetter(MethodBase method)
        {
            // As with IsSetter, only the "get_" name prefix decides this.
            if (method.ReflectedType.MemberType == MemberTypes.TypeInfo
                && method.Name.StartsWith("get_"))
            {
                return true;
            }

            return false;
        }

        private bool ExcludedByFilters(MethodBase method)
        {
            string methodName = method.Name;
            string typeName = method.DeclaringType.Name;
            string namespaceName = method.DeclaringType.Namespace ?? string.Empty;

            // Filters are tried in the order method, type, namespace, and the first match excludes
            // the method. Regex.IsMatch matches anywhere in the name unless the pattern is
            // anchored with ^ and $.
            if (!string.IsNullOrEmpty(ExcludeMethodFilter) && Regex.IsMatch(methodName, ExcludeMethodFilter))
            {
                return true;
            }
            if (!string.IsNullOrEmpty(ExcludeTypeFilter) && Regex.IsMatch(typeName, ExcludeTypeFilter))
            {
                return true;
            }
            if (!string.IsNullOrEmpty(ExcludeNamespaceFilter) && Regex.IsMatch(namespaceName, ExcludeNamespaceFilter))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a static logger instance, creating it on first use.
        /// </summary>
        /// <returns>An instance of <see cref="ILogger"/>.</returns>
        private static ILogger GetLogger()
        {
            // The logger is created on the first call and reused by every later call.
            if (logger == null)
            {
                logger = new Logger();
            }

            return logger;
        }
    }
}
