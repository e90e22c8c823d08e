using System;
using System.Collections.Generic;
using System.Threading;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Scopes that hold back updates, undo records, validation or change notices while a batch of changes is made.
    /// </summary>
    public abstract partial class WorkspaceObject
    {
        private int propertyChangedSuspensionCount;

        /// <summary>
        /// True while property change notices are held back (see SuspendPropertyChangedNotifications).
        /// </summary>
        protected bool IsPropertyChangedSuspended => this.propertyChangedSuspensionCount > 0;

        /// <summary>
        /// True when the object or one of its properties has a validation error.
        /// </summary>
        public bool HasAnyErrors => HasErrors();

        /// <summary>
        /// Holds back the property change notices of this object until ResumePropertyChangedNotifications.
        /// </summary>
        public void SuspendPropertyChangedNotifications()
        {
            Interlocked.Increment(ref this.propertyChangedSuspensionCount);
        }

        /// <summary>
        /// Ends a SuspendPropertyChangedNotifications; when the last ends, one notice tells that every property may
        /// have changed.
        /// </summary>
        public void ResumePropertyChangedNotifications()
        {
            if (Interlocked.Decrement(ref this.propertyChangedSuspensionCount) == 0)
            {
                RaisePropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Runs the action with update requests held back, then requests one update.
        /// </summary>
        public void ExecuteWithChangeNotificationSuspended(Action action)
        {
            using (BeginBatchOperation())
            {
                action();
            }
        }

        /// <summary>
        /// Runs the action without recording undo steps.
        /// </summary>
        public void ExecuteWithUndoRedoSuspend(Action action)
        {
            using (SuspendUndo())
            {
                action();
            }
        }

        /// <summary>
        /// Runs the action as one undo step under the given command name.
        /// </summary>
        public void ExecuteWithUndoScope(Action action, string command = null)
        {
            using (var scope = BeginUndoScope(command))
            {
                action();
                scope.Complete();
            }
        }

        /// <summary>
        /// One undo step for a method run on the target (the command is the method name); it is recorded when the
        /// scope is completed.
        /// </summary>
        public UndoTransactionScope BeginInvokeMethodUndoScope(string description, object target, string methodName)
        {
            return BeginUndoScope(methodName, description);
        }

        /// <summary>
        /// Holds back update requests until the scope is disposed, then requests one update.
        /// </summary>
        public IDisposable BeginBatchOperation()
        {
            BeginSuspendRequestUpdate();
            return new DelegateScope(() =>
            {
                EndSuspendRequestUpdate();
                RequestUpdate();
            });
        }

        /// <summary>
        /// Holds back property change notices until the scope is disposed.
        /// </summary>
        public IDisposable BeginPropertyChangedScope()
        {
            SuspendPropertyChangedNotifications();
            return new DelegateScope(ResumePropertyChangedNotifications);
        }

        /// <summary>
        /// Validates the object once when the scope is disposed (after the changes made in it).
        /// </summary>
        public IDisposable BeginValidationScope()
        {
            return new DelegateScope(Validate);
        }

        /// <summary>
        /// The object this one is a child of, or null.
        /// </summary>
        public IRelationalObject GetParent()
        {
            return RelationalObjectExtensions.GetParent(this);
        }

        /// <summary>
        /// The nearest ancestor of the type (or this object, with includeSource), or null.
        /// </summary>
        public T GetAncestor<T>(bool includeSource = false) where T : IRelationalObject
        {
            return RelationalObjectExtensions.GetAncestor<T>(this, includeSource);
        }

        /// <summary>
        /// All objects of the type below this one (and this object, with includeSource).
        /// </summary>
        public IEnumerable<T> GetDescendants<T>(bool includeSource = false) where T : IRelationalObject
        {
            return RelationalObjectExtensions.GetDescendants<T>(this, includeSource);
        }

        /// <summary>
        /// Requests an update of the parent.
        /// </summary>
        protected void RequestParentUpdate()
        {
            (this.GetParent() as WorkspaceObject)?.RequestUpdate();
        }

        private sealed class DelegateScope : IDisposable
        {
            private Action onDispose;

            public DelegateScope(Action onDispose)
            {
                this.onDispose = onDispose;
            }

            public void Dispose()
            {
                var action = Interlocked.Exchange(ref this.onDispose, null);
                action?.Invoke();
            }
        }
    }
}
