/*
 * Tracks an object's place in a graph of parents, children and referrers, and keeps both ends of
 * each link in step. Each object holds one parent relation and two relation sets: its children and
 * the objects that refer to it. Setting a parent relation moves the object from the old parent's
 * children to the new parent's children. Reference fields are resolved against this object, and
 * once a reference has a value this object is added as a referrer on the target. SetReference and
 * SetReferenceWithDependencies move that registration when a field changes, then raise an extended
 * property-changed event that the undoable base records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Represent an object in a GALDALOR relational hierarchy
    /// </summary>
    [DataContract]
    public abstract class RelationalObject : UndoableObject, IRelationalObject, IReferencable<Guid>
    {
        /// <summary>
        /// Used by OnDeserialized to select properties whose type is assignable to IReference.
        /// </summary>
        static readonly Type ReferenceType = typeof(IReference);

        /// <summary>
        /// Each relation's Target is a child, added when the child's parent relation points at this
        /// object.
        /// </summary>
        private readonly ReferentialRelations childRelations;
        /// <summary>
        /// Each relation's Target is an object that refers to this one; GetReferrers reads it and
        /// ReferentialList.ResolveAll checks it before adding.
        /// </summary>
        private readonly ReferentialRelations referentialRelations;
        /// <summary>
        /// Null while the object has no parent; otherwise its Target is the parent.
        /// </summary>
        private Relation parentRelation;

        /// <summary>
        /// <see cref="T:GALDALOR.Commons.ModelCore.RelationalObject"/> default constructor.
        /// </summary>
        protected RelationalObject()
        {
            // A new Guid per instance; it is also the value handed out by
            // IReferencable<Guid>.GetReference.
            Id = Guid.NewGuid();
            referentialRelations = new ReferentialRelations();
            childRelations = new ReferentialRelations();
        }

        /// <summary>
        /// Gets or sets this RelationalObject's Id
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Returns all children of this element.
        /// </summary>
        /// <returns>
        /// Returns all children of this element.
        /// </returns>
        public IEnumerable<IRelationalObject> GetChildren()
        {
            // Lazy projection, so each enumeration reflects the set as it is at that moment.
            return childRelations.Select(r => r.Target);
        }

        /// <summary>
        /// Returns all referrers of this element ()
        /// </summary>
        /// <returns>
        /// Returns all referrers of this element ()
        /// </returns>
        public IEnumerable<IRelationalObject> GetReferrers()
        {
            return referentialRelations.Select(r => r.Target);
        }

        /// <summary>
        /// Gets the reference.
        /// </summary>
        /// <returns></returns>
        Guid IReferencable<Guid>.GetReference()
        {
            // The Id is the key that references use to identify this object.
            return Id;
        }

        /// <summary>
        /// Adds the specified child.
        /// </summary>
        /// <param name="child">The child.</param>
        void IRelationalObject.AddChild(IRelationalObject child)
        {
            // Called by a child's SetParentRelation, not by user code, so the child's
            // parentRelation and this set change together.
            childRelations.AddRelation(new Relation(child));
        }

        /// <summary>
        /// Adds the referrer.
        /// </summary>
        /// <param name="referrer">The referrer.</param>
        void IRelationalObject.AddReferrer(IRelationalObject referrer)
        {
            // Adds a relation on every call; callers that must not register twice, such as
            // ReferentialList.ResolveAll, test GetReferrers first.
            referentialRelations.AddRelation(new Relation(referrer));
        }

        /// <summary>
        /// Null when the object has no parent.
        /// </summary>
        Relation IRelationalObject.GetParentRelation()
        {
            return parentRelation;
        }

        /// <summary>
        /// Removes the child.
        /// </summary>
        /// <param name="child">The child.</param>
        void IRelationalObject.RemoveChild(IRelationalObject child)
        {
            // Targets are compared with ==, and only the first match is removed.
            Relation relation = childRelations.FirstOrDefault(r => r.Target == child);
            childRelations.RemoveRelation(relation);
        }

        /// <summary>
        /// Removes the referrer.
        /// </summary>
        /// <param name="referrer">The referrer.</param>
        void IRelationalObject.RemoveReferrer(IRelationalObject referrer)
        {
            // Same lookup as RemoveChild, applied to the referrer set.
            Relation relation = referentialRelations.FirstOrDefault(r => r.Target == referrer);
            referentialRelations.RemoveRelation(relation);
        }

        /// <summary>
        /// Sets the parent relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        void IRelationalObject.SetParentRelation(Relation relation)
        {
            // The old relation is captured so that both hooks receive the previous and the new
            // value.
            Relation oldRelation = parentRelation;
            // Runs before anything changes, so an override still sees the old parent in place.
            OnParentRelationChanging(relation, oldRelation);
            // Detach must precede attach. For example, when RelationalList.UpdateItemRelations
            // gives an item a new ItemRelation on the same list, the item leaves that parent's
            // child set and then joins it again.
            if (parentRelation != null)
            {
                parentRelation.Target.RemoveChild(this);
            }
            parentRelation = relation;
            if (relation != null)
            {
                relation.Target.AddChild(this);
            }
            // Runs after both parents' child sets are updated.
            OnParentRelationChanged(relation, oldRelation);
        }

        void IRelationalObject.OnDeserialized()
        {
            OnDeserialized();
        }

        void IRelationalObject.OnSerializing()
        {
            OnSerializing();
            
        }

        /// <summary>
        /// Delegates to the root when the root exists and is a different object; a root, or an
        /// object without one, returns null unless a subclass overrides this.
        /// </summary>
        public virtual IRelationalObject Find(string path)
        {
            IRelationalObject root = this.GetRoot();
            if (root != null && root != this)
            {
                return root.Find(path);
            }

            return null;
        }

        /// <summary>
        /// Resolves the reference.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field">The field.</param>
        protected void ResolveReference<T>(ref Reference<T> field) where T : class, IReferencable<Guid>
        {
            // Resolves the field against this object; when a value is found, this object is
            // recorded as a referrer on the target.
            field.Resolve(this);
            if (field.HasValue)
            {
                ((IRelationalObject) (IReferencable<Guid>) field.Value).AddReferrer(this);
            }
        }

        /// <summary>
        /// Sets the reference and reports the change with the flags given first (the property name defaults to the caller).
        /// </summary>
        protected bool SetReference<T>(ref Reference<T> field, Reference<T> value, PropertyChangedFlags flags, [CallerMemberName] string propertyName = null)
            where T : class, IReferencable<Guid>
        {
            // Reorders the arguments and forwards to the string-named overload below.
            return SetReference(ref field, value, propertyName, flags);
        }

        /// <summary>
        /// Sets the reference.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="flags">The flags.</param>
        /// <returns></returns>
        protected bool SetReference<T>(ref Reference<T> field, Reference<T> value, [CallerMemberName] string propertyName = null, PropertyChangedFlags flags = PropertyChangedFlags.None)
            where T : class, IReferencable<Guid>
        {
            // The new reference is resolved first, so its HasValue can be compared with the old
            // one.
            value.Resolve(this);
            var oldValue = field;
            // A case of the same non-empty Id with different HasValue is a reference that has just
            // become resolved or unresolved. For example, the old value has Id G with no target
            // and the new value has Id G with a target. In that case only the field is swapped and
            // the event is raised, without touching referrers.
            if (oldValue.Id != Guid.Empty && oldValue.Id == value.Id && value.HasValue != oldValue.HasValue)
            {
                field = value;
                // The event is raised inside an undo suspension scope, so that
                // UndoableObject.OnPropertyChanged runs under suspension.
                using (SuspendUndo())
                {
                    OnPropertyChanged(new PropertyChangedEventArgsEx(propertyName, oldValue, value, flags));
                }
                return true;
            }

            // Equal references end the call with no event and a false result.
            if (Equals(field, value))
            {
                return false;
            }

            field = value;

            // This object is removed from the old target's referrers before it is registered with
            // the new target.
            if (oldValue.HasValue)
            {
                ((IRelationalObject) (IReferencable<Guid>) oldValue.Value).RemoveReferrer(this);
            }

            // Resolves again after assignment, so the stored field is the one whose target
            // receives the referrer.
            field.Resolve(this);
            if (field.HasValue)
            {
                ((IRelationalObject) (IReferencable<Guid>) field.Value).AddReferrer(this);
            }

            // The event carries both the old and the new reference.
            var e = new PropertyChangedEventArgsEx(propertyName, oldValue, value, flags);
            OnPropertyChanged(e);
            return true;
        }

        /// <summary>
        /// Sets the reference.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyExpression">The property expression.</param>
        /// <param name="flags">The flags.</param>
        /// <returns></returns>
        protected bool SetReference<T>(ref Reference<T> field, Reference<T> value, Expression<Func<Reference<T>>> propertyExpression, PropertyChangedFlags flags = PropertyChangedFlags.None)
            where T : class, IReferencable<Guid>
        {
            // The property name comes from the member expression.
            return SetReference(ref field, value, ExpressionUtilities.GetName(propertyExpression), flags);
        }

        /// <summary>
        /// Sets the reference with dependencies.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="onValueChanged">The on value changed.</param>
        /// <returns></returns>
        protected bool SetReferenceWithDependencies<T>(ref Reference<T> field, Reference<T> value, Expression<Func<Reference<T>>> propertyExpression, PropertyChangedFlags flags = PropertyChangedFlags.None, Action<Reference<T>, Reference<T>> onValueChanged = null)
            where T : class, IReferencable<Guid>
        {
            return SetReferenceWithDependencies(ref field, value, ExpressionUtilities.GetName(propertyExpression), flags, onValueChanged);
        }

        protected bool SetReferenceWithDependencies<T>(ref Reference<T> field, Reference<T> value, string propertyName, PropertyChangedFlags flags = PropertyChangedFlags.None, Action<Reference<T>, Reference<T>> onValueChanged = null)
            where T : class, IReferencable<Guid>
        {
            // Follows SetReference step by step, except that the change and the onValueChanged
            // callback are grouped in a single undo transaction.
            value.Resolve(this);
            IUndoRedoService undoRedoService = GetUndoRedoService();
            var oldValue = field;
            if (oldValue.Id != Guid.Empty && oldValue.Id == value.Id && value.HasValue != oldValue.HasValue)
            {
                field = value;
                // With no undo service, or while an undo or redo is being replayed, the event is
                // raised without a transaction and onValueChanged is not called.
                if (undoRedoService == null || undoRedoService.IsInUndoScope || undoRedoService.IsInRedoScope)
                {
                    OnPropertyChanged(new PropertyChangedEventArgsEx(propertyName, oldValue, value, flags));
                    return true;
                }
                // Outside replay, the resolution-only change and its dependent work are grouped in
                // one undo transaction.
                using (UndoTransactionScope undoScope = BeginUndoScope())
                {
                    OnPropertyChanged(new PropertyChangedEventArgsEx(propertyName, oldValue, value, flags));
                    if (onValueChanged != null)
                    {
                        onValueChanged(oldValue, value);
                    }
                    undoScope.Complete();
                }
                return true;
            }

            if (Equals(field, value))
            {
                return false;
            }

            // With no service, or during replay, the plain SetReference path runs and
            // onValueChanged is skipped.
            if (undoRedoService == null || undoRedoService.IsInUndoScope || undoRedoService.IsInRedoScope)
            {
                return SetReference(ref field, value, propertyName, flags);
            }

            // The field swap, the referrer moves, the event and onValueChanged all run in one
            // transaction.
            using (UndoTransactionScope undoScope = BeginUndoScope())
            {
                field = value;

                if (oldValue.HasValue)
                {
                    ((IRelationalObject) (IReferencable<Guid>) oldValue.Value).RemoveReferrer(this);
                }

                field.Resolve(this);
                if (field.HasValue)
                {
                    ((IRelationalObject) (IReferencable<Guid>) field.Value).AddReferrer(this);
                }

                var e = new PropertyChangedEventArgsEx(propertyName, oldValue, value, flags);
                OnPropertyChanged(e);
                if (onValueChanged != null)
                {
                    onValueChanged(oldValue, value);
                }

                // Complete is reached only if every earlier step, including the callback, returns
                // without throwing.
                undoScope.Complete();
            }
            return true;
        }

        protected virtual void OnParentRelationChanged(Relation newRelation, Relation oldRelation)
        {
        }

        protected virtual void OnParentRelationChanging(Relation newRelation, Relation oldRelation)
        {
        }

        /// <summary>
        /// Called when [serializing].
        /// </summary>
        protected virtual void OnSerializing()
        {
        }

        /// <summary>
        /// Runs the same resolution for each property whose type is assignable to IReference.
        /// Unlike ResolveReference, this adds no referrer.
        /// </summary>
        protected virtual void OnDeserialized()
        {
            var references = from pi in GetType().GetRuntimeProperties()
                             where ReferenceType.GetTypeInfo().IsAssignableFrom(pi.PropertyType.GetTypeInfo())
                             select pi;
            foreach (PropertyInfo referenceProp in references)
            {
                // The reference is read through reflection and cast to IReference so it can be
                // resolved against this object.
                var reference = (IReference) referenceProp.GetValue(this, null);
                reference.Resolve(this);
            }
        }
    }
}
