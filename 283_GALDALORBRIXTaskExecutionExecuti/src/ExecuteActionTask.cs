using System;

using System.Xml.Serialization;
using System.Threading;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    public class ExecuteActionTask : ExecutableTaskBase
    {
        public ExecuteActionTask()
        {
            InvokeActionOnCurrentThread = false;
        }

        public ExecuteActionTask(Action exec)
        {
            ActionToExecute = exec;
            InvokeActionOnCurrentThread = false;
        }

        public ExecuteActionTask(Action exec, bool invokeActionOnCurrentThread)
        {
            InvokeActionOnCurrentThread = invokeActionOnCurrentThread;
            ActionToExecute = exec;
        }

        private SynchronizationContext _syncContext;
        private bool _invokeOnCurrentThread;

        [XmlIgnore]
        public Action ActionToExecute 
        {
            private get;
            set;
        }

        /// <summary>
        /// Setting this to true captures the setter's synchronization context; setting it back to
        /// false keeps the captured context, which is still used.
        /// </summary>
        public bool InvokeActionOnCurrentThread
        {
            get
            {
                return _invokeOnCurrentThread;
            }
            set
            {
                _invokeOnCurrentThread = value;

                // If we are being asigned with the intention of invoking the action on the current thread,
                // we remember its the synchronization context at the time of being asigned.
                if (_invokeOnCurrentThread)
                {
                    _syncContext = SynchronizationContext.Current;
                }
            }
        }

        protected override void ExecuteTask(IScope scope, object context)
        {
            if (ActionToExecute != null)
            {
                // If we did not bother to store a synchronization context, 
                // simply call the method
                if (_syncContext == null)
                {
                    ActionToExecute();
                }
                else
                {
                    // If we did remember the context, then we use it.
                    SendOrPostCallback cb = (o) =>
                    {
                        ActionToExecute();
                    };

                    // Send blocks the worker thread until the action has run on the captured
                    // context, so an exception from the action reaches this task and is reported
                    // as a fault.
                    _syncContext.Send(cb, context);
                }
            }
        }
    }
}
