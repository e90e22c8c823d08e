/*
 * Serves as the base for objects that live in a workspace tree and reach every service, such as
 * change notification, events, undo/redo, scripting and dialogs, through the root workspace,
 * getting null when no workspace is above them. Parent relation changes drive the lifecycle:
 * losing a parent runs OnDetaching, gaining a parent under an initialized workspace runs
 * OnAttached, and losing a parent target runs OnDetached. Property changes are raised, published
 * on the event aggregator, and then fed through HandleNotification, which decides whether to
 * request an update, a render or validation. Update requests can be held back by a nesting
 * counter, which BatchRequestUpdateScope wraps so that one request is made when the outermost
 * scope ends. Message subscriptions are kept as tokens so they can be dropped on detaching or
 * closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [ScriptableMode(ScriptableMode.All)]
    public abstract partial class WorkspaceObject : ScriptableObject, IWorkspaceObject, IModifiableObject, IDataErrorInfo, IChangeable
    {
        /// <summary>
        /// Tokens returned by Subscribe, kept so UnsubscribeAllMessages can remove them later; the
        /// list is cleared only when an aggregator was available to unsubscribe from.
        /// </summary>
        private readonly List<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();

        /// <summary>
        /// Nesting depth of update suspension: two nested scopes take it to 2, the first Dispose
        /// drops it to 1 and still suspends, and only the return to 0 lets RequestUpdate through.
        /// </summary>
        private int updateSuspensionCount;

        protected WorkspaceObject()
        {
        }

        protected WorkspaceObject(WorkspaceObject parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Both IDataErrorInfo members go through GetErrorsString and differ only in the property
        /// name they pass, null here.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get { return GetErrorsString(null); }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get { return GetErrorsString(columnName); }
        }

        protected bool IsRequestUpdateSuspended
        {
            get { return updateSuspensionCount > 0; }
        }

        /// <summary>
        /// False for an object with no workspace root, and HandleNotification and the attach step
        /// in OnParentRelationChanged both rely on this gate.
        /// </summary>
        public virtual bool AreServicesInitialized()
        {
            var workspace = GetWorkspace();
            return workspace != null && workspace.AreServicesInitialized();
        }

        public virtual void OnReferenceStateChanged(Concept source)
        {
            // The source must be a WorkspaceObject or null, otherwise the cast throws
            // InvalidCastException.
            OnReferenceStateChanged((WorkspaceObject)source);
        }

        /// <summary>
        /// Called when an object this one refers to has changed state (attached, detached or deleted).
        /// </summary>
        public virtual void OnReferenceStateChanged(WorkspaceObject source)
        {
        }

        /// <summary>
        /// Groups the changes made until the transaction is disposed into one undo step, with change
        /// notifications held until then.
        /// </summary>
        public ModelTransaction BeginTransaction(string scriptCommand = null)
        {
            // Outside a workspace both services come back null and are handed to the transaction
            // as they are.
            return new ModelTransaction(GetUndoRedoService(), GetChangeNotificationService(), scriptCommand);
        }

        public IEnumerable<Reference<T>> CreateReferenceList<T>(bool includeEmpty = true) where T : WorkspaceObject
        {
            // Wraps each matching descendant in a Reference; with includeEmpty one default
            // reference is appended last, so two matching descendants give three entries.
            return includeEmpty
                       ? this.GetDescendants<T>(false).Select(c => new Reference<T>(c))
                             .Concat(new[] { default(Reference<T>) })
                       : this.GetDescendants<T>(false).Select(c => new Reference<T>(c));
        }

        public IEnumerable<Reference<T>> CreateReferenceListByInterface<T>(bool includeEmpty = true)
            where T : class, IReferencableConcept
        {
            // Same shape as CreateReferenceList, but the descendants are matched by an interface
            // type instead of by WorkspaceObject subclass.
            return includeEmpty
                       ? this.GetDescendants<T>(false).Select(c => new Reference<T>(c))
                             .Concat(new[] { default(Reference<T>) })
                       : this.GetDescendants<T>(false).Select(c => new Reference<T>(c));
        }

        public WorkspaceBase GetWorkspace()
        {
            var root = this.GetRoot();
            // Null whenever the root is not a WorkspaceBase, for instance while the object is not
            // yet placed under a workspace; every service getter below inherits that null.
            return root as WorkspaceBase;
        }

        public virtual void OnClosing()
        {
            // Drops message subscriptions and, for an IUpdatable object, its dependency
            // registration with the change-notification service.
            UnsubscribeAllMessages();
            var updatableObject = this as IUpdatable;
            if (updatableObject != null)
            {
                this.GetChangeNotificationService().UnregisterDependencies(updatableObject);
            }
        }

        public virtual void UpdateForDeletion(WorkspaceObject deletedObject, IConcept parent)
        {
        }

        /// <summary>
        /// The explicit interface members forward to protected virtual methods, so subclasses
        /// override the hooks without exposing them publicly.
        /// </summary>
        void IWorkspaceObject.OnAttached()
        {
            OnAttached();
        }
        void IWorkspaceObject.OnDetached(IWorkspaceObject oldParent)
        {
            OnDetached(oldParent);
        }

        void IWorkspaceObject.OnDetaching()
        {
            OnDetaching();
        }

        bool IModifiableObject.IsModified
        {
            get
            {
                IWorkspace workspace = GetWorkspace();
                return workspace.IsModified;
            }
            set
            {
                // The setter does nothing when there is no workspace, since the modified flag is
                // kept on the workspace and not per object.
                IWorkspace workspace = GetWorkspace();
                if (workspace != null)
                    workspace.IsModified = value;
            }
        }

        IEnumerable<IUpdatable> IChangeable.GetDependents()
        {
            return GetDependents();
        }

        internal void InitializeObject()
        {
            // Internal entry point to the protected Initialize hook.
            Initialize();
        }

        protected void BeginSuspendRequestUpdate()
        {
            // Every call must be matched by EndSuspendRequestUpdate; an unmatched one leaves the
            // counter above zero and RequestUpdate ignored from then on.
            Interlocked.Increment(ref updateSuspensionCount);
        }

        protected void EndSuspendRequestUpdate()
        {
            Interlocked.Decrement(ref updateSuspensionCount);
        }

        protected void Subscribe<TMessage>(Action<TMessage> actionToPerform) where TMessage : class
        {
            var aggregator = this.GetEventAggregator();

            // Without an aggregator the action is not subscribed and no retry happens later.
            if (aggregator != null)
            {
                subscriptionTokens.Add(aggregator.Subscribe(actionToPerform));
            }
        }

        protected override void OnParentRelationChanging(Relation newRelation, Relation oldRelation)
        {
            base.OnParentRelationChanging(newRelation, oldRelation);
            // Only a removal of the parent (new relation null, old one set) runs OnDetaching, from
            // this hook, ahead of OnParentRelationChanged.
            if (newRelation == null && oldRelation != null)
            {
                ((IWorkspaceObject)this).OnDetaching();
            }
        }

        protected override void OnParentRelationChanged(Relation newRelation, Relation oldRelation)
        {
            base.OnParentRelationChanged(newRelation, oldRelation);

            // A relation replaced by one with the same target is a move within the same parent, so
            // neither attach nor detach hooks run.
            if (newRelation != null && oldRelation != null && ReferenceEquals(newRelation.Target, oldRelation.Target))
            {
                return;
            }

            if (newRelation != null && newRelation.Target != null)
            {
                // Attaching is skipped entirely when the workspace services are not yet
                // initialized.
                if (AreServicesInitialized())
                    ((IWorkspaceObject)this).OnAttached();
            }
            else if (oldRelation != null && oldRelation.Target != null)
            {
                ((IWorkspaceObject)this).OnDetached((IWorkspaceObject)oldRelation.Target);
            }
        }

        protected virtual void OnAttached()
        {
            // Validates first, so the attached message goes out after the error state has been
            // refreshed.
            Validate();
            var eventAggregator = this.GetEventAggregator();
            if (eventAggregator != null)
                eventAggregator.Publish(new WorkspaceObjectAttachedMessage(this));
        }

        protected virtual void OnDetached(IWorkspaceObject oldParent)
        {
            OnDetachedOverride(oldParent);
        }

        /// <summary>
        /// Called once the object and its children are attached to a workspace.
        /// </summary>
        protected virtual void OnAttachedOverride()
        {
        }

        /// <summary>
        /// Called once the object has been detached from its old parent.
        /// </summary>
        protected virtual void OnDetachedOverride(IWorkspaceObject oldParent)
        {
        }

        /// <summary>
        /// The objects whose changes this one updates on (see Update(CancellationToken)).
        /// </summary>
        protected virtual IEnumerable<object> GetDependencies()
        {
            // By default the object depends on nothing.
            yield break;
        }

        /// <summary>
        /// Called after a property change has been raised and published.
        /// </summary>
        protected virtual void RaisePropertyChangedOverride(PropertyChangedEventArgs e)
        {
        }

        protected virtual void OnDetaching()
        {
            // Own subscriptions are removed before the detaching message is published, so this
            // object's handlers do not receive it.
            UnsubscribeAllMessages();
            var eventAggregator = this.GetEventAggregator();
            if (eventAggregator != null)
                eventAggregator.Publish(new WorkspaceObjectDetachingMessage(this));
        }

        protected virtual void Initialize()
        {
        }

        protected virtual IEnumerable<IUpdatable> GetDependents()
        {
            // By default a change is passed up to the parent when the parent is IUpdatable.
            var updatableParent = this.GetParent() as IUpdatable;
            if (updatableParent != null)
            {
                yield return updatableParent;
            }
        }

        protected virtual IChangeNotificationService GetChangeNotificationService()
        {
            var workspace = this.GetWorkspace();
            // Each service getter below returns null when there is no workspace, so callers must
            // null-check.
            return workspace == null ? null : workspace.GetChangeNotificationService();
        }

        protected virtual IEventAggregator GetEventAggregator()
        {
            var workspace = this.GetWorkspace();
            return workspace == null ? null : workspace.GetEventAggregator();
        }

        protected virtual IMessageBoxService GetMessageBoxService()
        {
            var workspace = this.GetWorkspace();
            return workspace == null ? null : workspace.GetMessageBoxService();
        }

        protected virtual IOpenFileDialogService GetOpenFileDialogService()
        {
            var workspace = this.GetWorkspace();
            return workspace == null ? null : workspace.GetOpenFileDialogService();
        }

        protected override IJournalService GetJournalService()
        {
            IWorkspace workspace = this.GetWorkspace();
            return workspace == null ? null : workspace.GetJournalService();
        }

        protected override IScriptBuilder GetScriptBuilder()
        {
            IWorkspace workspace = this.GetWorkspace();
            return workspace == null ? null : workspace.GetScriptBuilder();
        }

        protected override IScriptingService GetScriptingService()
        {
            IWorkspace workspace = this.GetWorkspace();
            return workspace == null ? null : workspace.GetScriptingService();
        }

        protected override IUndoRedoService GetUndoRedoService()
        {
            var workspace = this.GetWorkspace();
            return workspace == null ? null : workspace.GetUndoRedoService();
        }

        protected override string GetVariableName()
        {
            return null;
        }

        protected virtual void HandleNotification(IRelationalObject source, object message)
        {
            // Nothing is updated, rendered or validated before the workspace services are ready.
            if (!AreServicesInitialized())
                return;

            var args = message as PropertyChangedEventArgs;
            if (args != null)
            {
                // The three checks are independent, so one property change can trigger an update,
                // a render request and validation together.
                if (args.AffectsResults())
                {
                    // ChangedPropertyName is visible only while RequestUpdate runs; the finally
                    // block resets it even if the request throws.
                    ChangedPropertyName = args.PropertyName;
                    try
                    {
                        RequestUpdate();
                    }
                    finally
                    {
                        ChangedPropertyName = null;
                    }
                }

                if (args.AffectsRender())
                {
                    RaiseRenderRequest();
                }

                if (args.ShouldValidate())
                {
                    Validate();
                }
            }
            else
            {
                // Any message that is not a PropertyChangedEventArgs only triggers validation.
                Validate();
            }
        }

        protected virtual void RaiseRenderRequest()
        {
            RaiseRenderRequest(false);
        }

        /// <summary>
        /// Requests visualization; <paramref name="isChildRequest"/> tells that the request comes from a child drawn by
        /// this object.
        /// </summary>
        protected virtual void RaiseRenderRequest(bool isChildRequest)
        {
            // Finds the nearest ancestor that is both IRenderable and a Concept; when that
            // ancestor is not this object, the request is passed on flagged as coming from a
            // child.
            var scene = this.GetAncestor(x => x is IRenderable && x is Concept, true) as Concept;
            if (scene != null)
            {
                scene.RaiseRenderRequest(scene != this);
            }
        }

        /// <summary>
        /// Should update this instance after one of its dependencies (see GetDependencies) has changed,
        /// or when it is updated directly.
        /// </summary>
        protected virtual void Update(System.Threading.CancellationToken cancellationToken)
        {
        }

        /// <summary>
        /// Whether a change of <paramref name="propertyName"/> on the dependency <paramref name="upstreamDependency"/>
        /// (see GetDependencies) is to leave this object without an update.
        /// </summary>
        protected virtual bool Ignore(object upstreamDependency, string propertyName)
        {
            // By default no dependency change is ignored.
            return false;
        }

        /// <summary>
        /// The property whose change is being passed to the dependents (null when an update is requested otherwise).
        /// </summary>
        internal string ChangedPropertyName { get; private set; }

        protected void RequestUpdate()
        {
            // A suspended request is dropped, not queued; BatchRequestUpdateScope makes up for it
            // with one request when it ends.
            if (IsRequestUpdateSuspended)
            {
                return;
            }

            var service = GetChangeNotificationService();
            if (service != null)
            {
                // The service, not this object, decides when Update runs.
                service.RequestUpdate(this);
            }
        }

        protected override void OnErrorsChanged(DataErrorsChangedEventArgs e)
        {
            base.OnErrorsChanged(e);
            // Publishes after the base handling so that subscribers see the new errors.
            var eventAggregator = this.GetEventAggregator();
            if (eventAggregator != null)
                eventAggregator.Publish(new ValidationErrorsChangedMessage(this));
        }

        protected string GetError<T>(System.Linq.Expressions.Expression<Func<T>> memberAccessExpression)
        {
            var name = ExpressionUtilities.GetName(memberAccessExpression);
            var errors = GetErrors();
            // Takes the errors for the member named by the expression and returns the message of
            // the first one, or null when there is none.
            var error = errors[name].FirstOrDefault();
            return error == null ? null : error.ErrorMessage;
        }

        protected string GetRelativePath(string filePath, string fileBasePath)
        {
            if(string.IsNullOrWhiteSpace(filePath) || string.IsNullOrWhiteSpace(fileBasePath))
            {
                // Null or blank input is returned unchanged.
                return filePath;
            }

            string absolutePath = filePath;
            // A relative path is resolved against the workspace startup directory when that is
            // set; otherwise it is compared with the base path as given, as it is for an object
            // outside a workspace.
            if (!Path.IsPathRooted(filePath) && GetWorkspace()?.StartupDirectory != null)
            {
                // For example, "a.txt" with the startup directory "C:\work" becomes
                // "C:\work\a.txt" through Path.Combine.
                absolutePath = Path.Combine(GetWorkspace().StartupDirectory, filePath);
            }

            // A file inside the base directory gets a path relative to it; any other file keeps
            // the absolute, or unresolved, path.
            string relativePath = PathUtilities.IsFileInDirectory(fileBasePath, absolutePath)
                ? PathUtilities.GetRelativePath(fileBasePath, absolutePath)
                : absolutePath;
            return relativePath;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            base.OnPropertyChanged(e);
            // Routes this object's own property changes into the update/render/validate decision.
            HandleNotification(this, e);
        }

        protected override void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            // While property notifications are suspended, the event is not raised, no message is
            // published and the override hook does not run.
            if (IsPropertyChangedSuspended)
            {
                return;
            }

            // Order: the base event first, then the aggregator message, then the subclass hook.
            base.RaisePropertyChanged(e);
            var eventAggregator = this.GetEventAggregator();
            if (eventAggregator != null)
                eventAggregator.Publish(new PropertyChangedMessage(this, e));
            RaisePropertyChangedOverride(e);
        }

        protected virtual void OnTablePropertyChanged(object sender, NotifyTableChangedEventArgs e)
        {
            ((IModifiableObject)this).IsModified = true;
            HandleNotification(this, e);
        }

        protected void UnsubscribeAllMessages()
        {
            var aggregator = this.GetEventAggregator();

            // Without an aggregator the tokens are kept, so a later call can still unsubscribe
            // them.
            if (aggregator == null)
                return;

            foreach (var subscriptionToken in subscriptionTokens)
            {
                aggregator.Unsubscribe(subscriptionToken);
            }

            subscriptionTokens.Clear();
        }

        private string GetErrorsString(string columnName)
        {
            var result = new StringBuilder();
            var errors = ((INotifyDataErrorInfo)this).GetErrors(columnName).Cast<object>().ToList();
            // A single error comes back as plain text; several come back as numbered lines, for
            // example "1. A" and "2. B", each followed by a line break.
            if (errors.Count == 1)
            {
                return errors[0].ToString();
            }

            var index = 1;
            foreach (var error in errors)
            {
                result.AppendFormat("{0}. {1}", index++, error);
                result.AppendLine();
            }

            // No errors at all gives null rather than an empty string.
            if (result.Length == 0)
                return null;

            return result.ToString();
        }

        /// <summary>
        /// Suspends update requests for its lifetime, typically in a using block; nested scopes on
        /// one owner produce a single RequestUpdate when the outermost is disposed.
        /// </summary>
        public class BatchRequestUpdateScope : IDisposable
        {
            private readonly WorkspaceObject owner;

            public BatchRequestUpdateScope(WorkspaceObject owner)
            {
                this.owner = owner;
                this.owner.BeginSuspendRequestUpdate();
            }

            public void Dispose()
            {
                owner.EndSuspendRequestUpdate();
                // Only the outermost scope requests the update, because inner scopes leave the
                // counter above zero.
                if (!owner.IsRequestUpdateSuspended)
                {
                    owner.RequestUpdate();
                }
            }
        }
    }
}
