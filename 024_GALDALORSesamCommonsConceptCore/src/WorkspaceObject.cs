/*
 * Base class for objects in a workspace tree. It reaches every shared service (change
 * notification, event aggregator, undo/redo, scripting, dialogs) through the WorkspaceBase at the
 * root of its tree, and each service is null while the object is detached. Parent relation changes
 * drive an attach/detach cascade: the object registers with or leaves the change notification
 * service, notifies its referrers, recurses into its children and finally calls the subclass
 * hooks. Property and table changes are routed by their flags into update requests, validation and
 * render requests, and are also published as messages. A suspension counter, driven by
 * BatchRequestUpdateScope, collapses many update requests into one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [ScriptableMode(ScriptableMode.Variable)]
    public abstract class WorkspaceObject : ScriptableObject, IWorkspaceObject, IRelationalObject, IModifiableObject, IUpdatable, IDataErrorInfo
    {
        /// <summary>
        /// Nesting depth of update-request suspension; RequestUpdate does nothing while it is above
        /// zero. It is changed with Interlocked so concurrent begin and end calls do not lose
        /// counts.
        /// </summary>
        private int updateSuspensionCount;
        /// <summary>
        /// Tokens returned by Subscribe, kept so UnsubscribeAllMessages can release each
        /// subscription when the object is detaching or closing.
        /// </summary>
        private readonly List<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();

        protected WorkspaceObject()
        {
        }

        protected WorkspaceObject(WorkspaceObject parent, string name)
            : base(parent, name)
        {
        }
        
        string IDataErrorInfo.Error
        {
            get
            {
                return this.GetErrorsString(null);
            }
        }

        /// <summary>
        /// The modified flag lives on the workspace, not on each object. A detached object reports
        /// false and ignores a set.
        /// </summary>
        bool IModifiableObject.IsModified
        {
            get
            {
                IWorkspace workspace = this.GetWorkspace();
                return workspace != null && ((IModifiableObject)workspace).IsModified;
            }
            set
            {
                IWorkspace workspace = this.GetWorkspace();
                if (workspace != null)
                {
                    ((IModifiableObject)workspace).IsModified = value;
                }
            }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                return this.GetErrorsString(columnName);
            }
        }

        protected bool IsRequestUpdateSuspended
        {
            get
            {
                return this.updateSuspensionCount > 0;
            }
        }

        [Browsable(false)]
        [Scriptable(false, true)]
        public bool HasAnyErrors
        {
            get
            {
                // A result counts as an error when its exact type is ValidationResult, or when it
                // is a ValidationResultEx with Error severity. Warnings and other subclasses of
                // ValidationResult do not count.
                return this.GetDescendants().OfType<WorkspaceObject>().Any(x => x.GetErrors().Cast<ValidationResult>().Any(e => e.GetType().Equals(typeof(ValidationResult))) || x.GetErrors().Cast<ValidationResult>().Any(e => e.GetType().Equals(typeof(ValidationResultEx)) && ((ValidationResultEx)e).Severity.Equals(Severity.Error)));
            }
        }

        [Browsable(false)]
        [Scriptable(false, true)]
        public bool HasAnyWarnings
        {
            get
            {
                // Only ValidationResultEx entries with Warning severity count; plain
                // ValidationResult entries are treated as errors by HasAnyErrors instead.
                return this.GetDescendants().OfType<WorkspaceObject>().Any(x => x.GetErrors().Cast<ValidationResult>().Any(e => e.GetType().Equals(typeof(ValidationResultEx)) && ((ValidationResultEx)e).Severity.Equals(Severity.Warning)));
            }
        }

        public ModelTransaction BeginTransaction(string scriptCommand = null)
        {
            // The change service is passed only if it also implements
            // IChangeNotificationServiceControl; otherwise the as cast passes null. While the
            // object is detached, both services are null.
            return new ModelTransaction(this.GetUndoRedoService(), this.GetChangeNotificationService() as IChangeNotificationServiceControl, null, scriptCommand);
        }

        public virtual bool AreServicesInitialized()
        {
            var workspace = this.GetWorkspace();
            return workspace != null && workspace.AreServicesInitialized();
        }

        public virtual void OnReferenceStateChanged(WorkspaceObject source)
        {            
        }

        /// <summary>
        /// With includeEmpty, a single null reference is appended after the descendants. For
        /// example, two matching descendants give three entries, and the last one is null.
        /// </summary>
        public IEnumerable<Reference<T>> CreateReferenceList<T>(bool includeEmpty = true)
            where T : WorkspaceObject
        {
            if (includeEmpty)
            {
                return this.GetDescendants<T>()
                       .Select(c => new Reference<T>(c))
                       .Concat(new Reference<T>[] { null });
            }

            return this.GetDescendants<T>()
                       .Select(c => new Reference<T>(c));
        }

        public IEnumerable<Reference<T>> CreateReferenceListByInterface<T>(bool includeEmpty = true) where T : class, IReferencableConcept
        {
            if (includeEmpty)
            {
                return this.GetDescendants<T>()
                       .Select(c => new Reference<T>(c))
                       .Concat(new Reference<T>[] { null });
            }

            return this.GetDescendants<T>()
                       .Select(c => new Reference<T>(c));
        }

        public WorkspaceBase GetWorkspace()
        {
            // Null whenever the root of this object's tree is not a WorkspaceBase, which makes
            // each service getter below return null.
            return this.GetRoot() as WorkspaceBase;
        }

        public virtual IExceptionService GetExceptionService()
        {
            return ((IWorkspace)this.GetWorkspace())?.GetExceptionService();
        }

        public virtual void OnClosing()
        {
            this.UnsubscribeAllMessages();
        }

        public virtual void UpdateForDeletion(WorkspaceObject deletedObject, IConcept parent)
        {
        }

        void IWorkspaceObject.OnAttached()
        {
            this.OnAttached();
        }

        void IWorkspaceObject.OnDetached(IWorkspaceObject oldParent)
        {
            this.OnDetached(oldParent);
        }

        void IWorkspaceObject.OnDetaching()
        {
            this.OnDetaching();
        }

        internal void InitializeObject()
        {
            this.Initialize();
        }

        protected void BeginSuspendRequestUpdate()
        {
            Interlocked.Increment(ref this.updateSuspensionCount);
        }

        protected void EndSuspendRequestUpdate()
        {
            Interlocked.Decrement(ref this.updateSuspensionCount);
        }

        protected void Subscribe<TMessage>(Action<TMessage> actionToPerform)
            where TMessage : class
        {
            // If no event aggregator is reachable, the subscription is dropped silently and no
            // token is kept, so a later unsubscribe has nothing to release.
            var eventAggregator = this.GetEventAggregator();
            if (eventAggregator != null)
            {
                this.subscriptionTokens.Add(eventAggregator.Subscribe(actionToPerform));
            }
        }

        /// <summary>
        /// Sealed, so the detaching step runs for every subclass. It fires only when the object
        /// leaves a parent, not when it first gets one or moves between parents.
        /// </summary>
        protected sealed override void OnParentRelationChanging(Relation newRelation, Relation oldRelation)
        {
            base.OnParentRelationChanging(newRelation, oldRelation);
            if (newRelation == null && oldRelation != null)
            {
                this.OnDetaching();
            }
        }

        protected override void OnParentRelationChanged(Relation newRelation, Relation oldRelation)
        {
            base.OnParentRelationChanged(newRelation, oldRelation);
            // A relation change that keeps the same target is treated as neither attach nor
            // detach.
            if (newRelation != null
                && oldRelation != null
                && newRelation.Target == oldRelation.Target)
            {
                return;
            }

            if (newRelation != null && newRelation.Target != null)
            {
                // Attachment is skipped until the workspace reports that its services are
                // initialized.
                if (this.AreServicesInitialized())
                {
                    this.OnAttached();
                }
            }
            else if (oldRelation != null && oldRelation.Target != null)
            {
                // Detach runs when the new relation is null or has no target and the old relation
                // had one.
                this.OnDetached((IWorkspaceObject)oldRelation.Target);
            }
        }

        protected virtual void OnAttachedOverride()
        {
        }

        protected virtual void OnDetachedOverride(IWorkspaceObject oldParent)
        {
        }

        /// <summary>
        /// Order: register with the change service, tell referrers this object's state changed,
        /// attach the children recursively, then call the subclass hook. The hook therefore sees
        /// its children already attached.
        /// </summary>
        private void OnAttached()
        {
            var changeNotificationService = this.GetChangeNotificationService();
            if (changeNotificationService == null)
            {
            }
            else
            {
                changeNotificationService.WorkspaceObjectAttached(this);
            }

            WorkspaceObject.NotifyReferrers(this);
            
            this.AttachChildren();

            this.OnAttachedOverride();
        }

        private void AttachChildren()
        {
            foreach (var child in this.GetChildren().OfType<IWorkspaceObject>())
            {
                child.OnAttached();
            }
        }

        private static void NotifyReferrers(WorkspaceObject source)
        {
            // ToList takes a snapshot of the referrers, so handlers may change referrer relations
            // without breaking the loop.
            foreach (var referrer in source.GetReferrers().ToList().OfType<WorkspaceObject>())
            {
                referrer.OnReferenceStateChanged(source);
            }
        }

        private void OnDetached(IWorkspaceObject oldParent)
        {
            // The change service is found through oldParent's WorkspaceBase ancestor instead of
            // GetWorkspace, which walks this object's own root.
            var changeNotificationService = oldParent.GetAncestor<WorkspaceBase>()?.GetChangeNotificationService();
            if (changeNotificationService == null)
            {
            }
            else
            {
                changeNotificationService.WorkspaceObjectDetached(this);
            }

            // Children are detached before referrers are notified, the reverse of the attach
            // order, and the subclass hook still runs last.
            this.DetachChildren(oldParent);

            WorkspaceObject.NotifyReferrers(this);

            this.OnDetachedOverride(oldParent);
        }

        private void DetachChildren(IWorkspaceObject oldParent)
        {
            foreach (var child in this.GetChildren().OfType<IWorkspaceObject>())
            {
                child.OnDetached(oldParent);
            }
        }

        /// <summary>
        /// Unsubscribing first means this object's own handlers do not receive the detaching
        /// message it publishes.
        /// </summary>
        protected virtual void OnDetaching()
        {
            this.UnsubscribeAllMessages();
            this.GetEventAggregator()?.Publish(new WorkspaceObjectDetachingMessage(this));
        }

        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Like every service getter here, this returns null while detached, and callers guard with
        /// null checks or the ?. operator.
        /// </summary>
        protected virtual IChangeNotificationService GetChangeNotificationService()
        {
            var workspaceRoot = this.GetWorkspace();
            if (workspaceRoot == null)
            {
                return null;
            }

            return workspaceRoot.GetChangeNotificationService();
        }

        protected virtual IEventAggregator GetEventAggregator()
        {
            var workspaceRoot = this.GetWorkspace();
            if (workspaceRoot == null)
            {
                return null;
            }

            return workspaceRoot.GetEventAggregator();
        }

        protected virtual IMessageBoxService GetMessageBoxService()
        {
            var workspaceRoot = this.GetWorkspace();
            if (workspaceRoot == null)
            {
                return null;
            }

            return workspaceRoot.GetMessageBoxService();
        }

        protected virtual IOpenFileDialogService GetOpenFileDialogService()
        {
            var workspaceRoot = this.GetWorkspace();
            if (workspaceRoot == null)
            {
                return null;
            }

            return workspaceRoot.GetOpenFileDialogService();
        }

        protected override IJournalService GetJournalService()
        {
            IWorkspace workspace = this.GetWorkspace();
            if (workspace == null)
            {
                return null;
            }

            return workspace.GetJournalService();
        }

        protected override IScriptBuilder GetScriptBuilder()
        {
            IWorkspace workspace = this.GetWorkspace();
            if (workspace == null)
            {
                return null;
            }

            return workspace.GetScriptBuilder();
        }

        protected override IScriptingService GetScriptingService()
        {
            IWorkspace workspace = this.GetWorkspace();
            if (workspace == null)
            {
                return null;
            }

            return workspace.GetScriptingService();
        }

        protected override IUndoRedoService GetUndoRedoService()
        {
            var workspaceRoot = this.GetWorkspace();
            if (workspaceRoot == null)
            {
                return null;
            }

            return workspaceRoot.GetUndoRedoService();
        }

        protected override string GetVariableName()
        {
            return null;
        }

        /// <summary>
        /// All notifications are ignored until services are initialized. For property changes,
        /// AffectsResults requests a recomputation; otherwise ShouldValidate triggers validation
        /// only. AffectsRender asks for a redraw independently of both. Any other message only
        /// validates.
        /// </summary>
        private void HandleNotification(IRelationalObject source, object message)
        {
            if (!this.AreServicesInitialized())
            {
                return;
            }

            var args = message as PropertyChangedEventArgs;
            if (args != null)
            {
                if (args.AffectsResults())
                {
                    this.RequestUpdate();
                }
                else if (args.ShouldValidate())
                {
                    this.Validate();
                }

                if (args.AffectsRender())
                {
                    this.RaiseRenderRequest();
                }
            }
            else
            {
                this.Validate();
            }
        }

        /// <summary>
        /// Forwards to the ancestor that GetAncestor finds being both IRenderable and a Concept;
        /// nothing happens when there is none.
        /// </summary>
        protected virtual void RaiseRenderRequest()
        {
            (this.GetAncestor(x => x is IRenderable && x is Concept) as Concept)?.RaiseRenderRequest();
        }

        [Obsolete("You should not need to call this method.")]
        protected void RequestUpdate()
        {
            // Inside a BatchRequestUpdateScope the request is dropped. The scope's Dispose issues
            // a single request once the count returns to zero.
            if (this.IsRequestUpdateSuspended)
            {
                return;
            }

            this.GetChangeNotificationService()?.RequestUpdate(this);
        }

        public void WaitForUpdate()
        {
            this.GetChangeNotificationService()?.WaitOnUpdate();
        }

        public bool IsUpdatePending()
        {
            // False when no change service is reachable.
            return this.GetChangeNotificationService()?.IsUpdateRequested(this) ?? false;
        }

        IEnumerable<object> IUpdatable.GetDependencies()
        {
            return this.GetDependencies();
        }

        void IUpdatable.Invalidate()
        {
            this.Invalidate();
        }

        /// <summary>
        /// Validation and the render request follow Update, so both see the freshly computed state.
        /// </summary>
        void IUpdatable.Update(CancellationToken cancellationToken)
        {
            this.Update(cancellationToken);
            this.Validate();
            this.RaiseRenderRequest();
        }

        protected virtual IEnumerable<object> GetDependencies()
        {
            yield break;
        }

        protected virtual void Invalidate()
        {
        }

        protected virtual void Update(CancellationToken cancellationToken)
        {
        }

        protected override void OnErrorsChanged(DataErrorsChangedEventArgs e)
        {
            base.OnErrorsChanged(e);
            // Publishing lets subscribers elsewhere in the workspace learn that this object's
            // errors changed.
            this.GetEventAggregator()?.Publish(new ValidationErrorsChangedMessage(this));
        }

        [Obsolete]
        protected string GetError<T>(System.Linq.Expressions.Expression<Func<T>> memberAccessExpression)
        {
            var propertyName = ExpressionUtilities.GetName(memberAccessExpression);
            // Gives the first error message recorded for the property named by the expression, or
            // null when it has none.
            var firstErrorsOrDefault = this.GetErrors()[propertyName].FirstOrDefault();
            return firstErrorsOrDefault == null ? null : firstErrorsOrDefault.ErrorMessage;
        }

        /// <summary>
        /// Example: with StartupDirectory C:\run, filePath data\a.txt becomes C:\run\data\a.txt.
        /// Against base D:\other, where IsFileInDirectory is false, that absolute path is returned;
        /// otherwise PathUtilities makes it relative to the base. A blank filePath or base returns
        /// filePath unchanged.
        /// </summary>
        protected string GetRelativePath(string filePath, string fileBasePath)
        {
            if (string.IsNullOrWhiteSpace(filePath) || string.IsNullOrWhiteSpace(fileBasePath))
            {
                return filePath;
            }

            var absoluteFilePath = filePath;

            // convert relative path to absolute path
            if (!Path.IsPathRooted(filePath) && this.GetWorkspace()?.StartupDirectory != null)
            {
                absoluteFilePath = Path.Combine(this.GetWorkspace().StartupDirectory, filePath);
            }

            // if file is not in the base path, use absoulte instead of relative path
            if (!PathUtilities.IsFileInDirectory(fileBasePath, absoluteFilePath))
            {
                return absoluteFilePath;
            }

            return PathUtilities.GetRelativePath(fileBasePath, absoluteFilePath);
        }

        protected void TraceException(Exception ex)
        {
            this.GetExceptionService()?.Trace(ex);
        }

        /// <summary>
        /// Sealed: the base handling runs first, then the update, validate and render routing, then
        /// the legacy hook.
        /// </summary>
        protected sealed override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);
            this.HandleNotification(this, e);

            this.OnPropertyChangedOverride(e);
        }

        [Obsolete("This should be removed.")]
        protected virtual void OnPropertyChangedOverride(PropertyChangedEventArgsEx e)
        {
        }

        /// <summary>
        /// Also publishes a PropertyChangedMessage, carrying the flags when e is the extended args
        /// type, so event-aggregator subscribers see the change.
        /// </summary>
        protected sealed override void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            base.RaisePropertyChanged(e);

            var eventAggregator = this.GetEventAggregator();
            if (eventAggregator != null)
            {
                var e2 = e as PropertyChangedEventArgsEx;
                if (e2 != null)
                {
                    eventAggregator.Publish(new PropertyChangedMessage(this, e.PropertyName, e2.Flags));
                }
                else
                {
                    eventAggregator.Publish(new PropertyChangedMessage(this, e.PropertyName));
                }
            }

            this.RaisePropertyChangedOverride(e);
        }

        [Obsolete("This should be removed.")]
        protected virtual void RaisePropertyChangedOverride(PropertyChangedEventArgs e)
        {
        }

        protected virtual void OnTablePropertyChanged(object sender, NotifyTableChangedEventArgs e)
        {
            ((IModifiableObject)this).IsModified = true;
            // Any table change marks the whole workspace modified before e is routed through
            // HandleNotification.
            this.HandleNotification(this, e);
        }

        private void UnsubscribeAllMessages()
        {
            var eventAggregator = this.GetEventAggregator();
            if (eventAggregator == null)
            {
                // Without an event aggregator the method returns early, and the token list is left
                // unchanged.
                return;
            }

            foreach (var token in this.subscriptionTokens)
            {
                eventAggregator.Unsubscribe(token);
            }

            this.subscriptionTokens.Clear();
        }

        /// <summary>
        /// Zero errors give null, and one error gives its text alone. Several errors are numbered
        /// one per line, e.g. two give "1. a" and "2. b", each followed by a line break.
        /// </summary>
        private string GetErrorsString(string columnName)
        {
            var sb = new StringBuilder();
            var errorList = ((INotifyDataErrorInfo)this).GetErrors(columnName).Cast<object>().ToList();
            if (errorList.Count == 1)
            {
                return errorList[0].ToString();
            }
            else
            {
                int number = 1;
                foreach (var item in errorList)
                {
                    sb.AppendFormat("{0}. {1}", number++, item);
                    sb.AppendLine();
                }
            }

            if (sb.Length == 0)
            {
                return null;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Suspends update requests for its owner from construction to Dispose. Nested scopes share
        /// the counter: with two nested scopes, disposing the inner one takes the count from 2 to 1
        /// and requests nothing, while disposing the outer one takes it to 0 and sends a single
        /// RequestUpdate.
        /// </summary>
        public class BatchRequestUpdateScope : IDisposable
        {
            private readonly WorkspaceObject owner;

            public BatchRequestUpdateScope(WorkspaceObject owner)
            {
                this.owner = owner;
                // Suspension starts in the constructor, so each scope must be disposed exactly
                // once. A second Dispose would decrement the shared count again.
                this.owner.BeginSuspendRequestUpdate();
            }

            public void Dispose()
            {
                this.owner.EndSuspendRequestUpdate();

                if (!this.owner.IsRequestUpdateSuspended)
                {
                    this.owner.RequestUpdate();
                }
            }
        }
    }
}
