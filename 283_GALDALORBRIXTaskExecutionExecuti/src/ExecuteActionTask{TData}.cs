using System;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// A delegate-based task that will execute the specified action on the
    /// data provided upon execution.
    /// </summary>
    /// <typeparam name="TData">The type of data passed to the event.</typeparam>
    public class ExecuteActionTask<TData> : ExecutableTaskBase<TData>
    {
        // Required for posting the execution upon the same thread if requested.
        private SynchronizationContext _syncContext;
        /// <summary>
        /// When true, the action runs through the SynchronizationContext captured in the setter,
        /// not on the thread calling ExecuteTask.
        /// </summary>
        private bool _invokeOnCurrentThread;

        [XmlIgnore]
        public Action<IScope, TData> ScopedActionToExecute { private get; set; }

        [XmlIgnore]
        public Action<TData> ActionToExecute { private get; set; }

        /// <summary>
        /// The parameterless constructor sets no action, so ExecuteTask does nothing until an
        /// action is assigned.
        /// </summary>
        public ExecuteActionTask()
        {
            // The default execution behaviour is to invoke the action on
            // a dedicated thread.
            InvokeActionOnCurrentThread = false;
        }

        public ExecuteActionTask(Action<TData> exec)
        {
            ActionToExecute = exec;
            InvokeActionOnCurrentThread = false;
        }

        public ExecuteActionTask(Action<IScope, TData> exec)
        {
            ScopedActionToExecute = exec;
            InvokeActionOnCurrentThread = false;
        }

        public ExecuteActionTask(Action<TData> exec, bool invokeActionOnCurrentThread)
        {
            ActionToExecute = exec;
            InvokeActionOnCurrentThread = invokeActionOnCurrentThread;
        }

        public ExecuteActionTask(Action<IScope, TData> exec, bool invokeActionOnCurrentThread)
        {
            ScopedActionToExecute = exec;
            InvokeActionOnCurrentThread = invokeActionOnCurrentThread;
        }

        // If Action needs to be executed on the same thread which created the
        // task (e.g. for COM events) then this option should be set to true.
        public bool InvokeActionOnCurrentThread
        {
            get
            {
                return _invokeOnCurrentThread;
            }
            // The context is captured when this property is assigned, so the value set in a
            // constructor comes from the thread that built the task.
            set
            {
                _invokeOnCurrentThread = value;

                // SynchronizationContext.Current can be null, for example on a plain thread. The
                // action then runs directly on the executing thread.
                if (_invokeOnCurrentThread)
                {
                    // Keep track of the current calling thread.
                    _syncContext = SynchronizationContext.Current;
                }
            }
        }

        /// <summary>
        /// Executes the task in the scope specified using the context specified.
        /// </summary>
        /// <param name="scope">The scope in which to execute the task.</param>
        /// <param name="context">The context of the task.</param>
        protected override void ExecuteTask(IScope scope, TData context)
        {
            // The scoped action takes precedence. When both actions are set, ActionToExecute is
            // never called.
            if (ScopedActionToExecute != null)
            {
                if (_syncContext == null)
                {
                    ScopedActionToExecute(scope, context);
                }
                else
                {
                    // Send blocks until the delegate has run on the context's thread, so the task
                    // still completes synchronously with respect to its caller.
                    _syncContext.Send(
                        o =>
                        {
                            if (o is Scope)
                            {
                                ScopedActionToExecute(o as IScope, context);
                            }
                        }, scope);
                }
            }
            else if (ActionToExecute != null)
            {
                if (_syncContext == null)
                {
                    ActionToExecute(context);
                }
                else
                {
                    // The context is passed as the state object and cast back inside the delegate.
                    _syncContext.Send(
                        o =>
                        {
                            if (o is TData)
                            {
                                ActionToExecute((TData) o);
                            }
                        }, context);
                }
            }
        }
    }
}
