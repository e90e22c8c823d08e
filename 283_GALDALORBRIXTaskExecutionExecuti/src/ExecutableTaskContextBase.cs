/*
 * Base for task context objects that need property-change notification. Each helper forwards to
 * Scope.Current, the thread-static scope of the calling thread. When that thread has no scope, the
 * getters return defaults and the setters and actions do nothing. So a context only reports
 * progress or honours suspend and abort on a thread where a Scope has been made current.
 */
using System;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml.Serialization;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    public abstract class ExecutableTaskContextBase:
        INotifyPropertyChanged
    {
        public class TaskContextPropertyChangedEventArgs : PropertyChangedEventArgs
        {
            /// <summary>
            /// The constructor is internal, so only this assembly can create these args, while
            /// handlers anywhere can still test for the type.
            /// </summary>
            internal TaskContextPropertyChangedEventArgs(string name) :
                base(name)
            { }
        }

        protected ExecutableTaskContextBase()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            var eventArgs = new TaskContextPropertyChangedEventArgs(propertyName);
            // Copying the delegate to a local before the null check keeps a handler that
            // unsubscribes in between from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }

        #region Various Helpers

        public double Progress
        {
            get
            {
                return Scope.Current == null ? 0 : Scope.Current.Progress;
            }

            set
            {
                // With no current scope the value is dropped, so a later read returns 0 rather
                // than what was written.
                if (Scope.Current != null) 
                    Scope.Current.Progress = value;
            }
        }

        public string Status
        {
            get { return Scope.Current == null ? string.Empty : Scope.Current.Status; }
            set { if (Scope.Current != null) Scope.Current.Status = value; }
        }

        public TaskProgressEventType State
        {
            // Without a scope the state reads as TaskSuspended, not a running or completed state.
            get { return Scope.Current == null ? TaskProgressEventType.TaskSuspended : Scope.Current.State; }
            set { if (Scope.Current != null) Scope.Current.State = value; }
        }

        public void Update()
        {
            if(Scope.Current != null)
                Scope.Current.Update();
        }

        public void PostProgress(double progress, string status)
        {
            if (Scope.Current != null)
            {
                // Setting Progress on Scope also sets its State to TaskProgress, so the Update
                // that follows aggregates from the root and posts a progress event.
                Scope.Current.Progress = progress;
                Scope.Current.Status = status;
                Scope.Current.Update();
            }
        }

        public bool IsAborted
        {
            get { return Scope.Current == null ? false : Scope.Current.IsAborted; }
        }

        public bool IsSuspended
        {
            get { return Scope.Current == null ? false : Scope.Current.IsSuspended;  }
        }

        /// <summary>
        /// Trigger a progress update
        /// </summary>
        public void UpdateProgressAndStatus()
        {
            if (Scope.Current != null)
                Scope.Current.Update();
        }

        /// <summary>
        /// Through the scope, this throws ExecutableTaskAbortException once the root scope is
        /// aborted, or blocks while the root is suspended.
        /// </summary>
        public void CheckIfSuspendOrAbort()
        {
            if (Scope.Current != null)
                Scope.Current.CheckIfSuspendOrAbort();
        }
        #endregion
    }
}
