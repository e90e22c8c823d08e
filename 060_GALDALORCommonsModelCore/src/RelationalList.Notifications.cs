using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Batches of changes to a relational list: the collection change notices (with their undo records) are held back
    /// and raised when the batch ends.
    /// </summary>
    public partial class RelationalList<T>
    {
        private readonly List<NotifyCollectionChangedEventArgs> heldChanges = new List<NotifyCollectionChangedEventArgs>();
        private int suppressionCount;

        /// <summary>
        /// Holds back the collection change notices until NotifyCollectionChanged.
        /// </summary>
        public void SuppressNotifications()
        {
            this.suppressionCount++;
        }

        /// <summary>
        /// Ends a SuppressNotifications; when the last ends, the changes held back are raised in order.
        /// </summary>
        public void NotifyCollectionChanged()
        {
            if (this.suppressionCount > 0 && --this.suppressionCount > 0)
            {
                return;
            }

            var changes = this.heldChanges.ToArray();
            this.heldChanges.Clear();
            foreach (var change in changes)
            {
                base.OnCollectionChanged(change);
            }
        }

        /// <summary>
        /// Holds back the collection change notices until the scope is disposed.
        /// </summary>
        public IDisposable BeginNotificationScope()
        {
            SuppressNotifications();
            return new Scope(NotifyCollectionChanged);
        }

        /// <summary>
        /// Holds back the collection change notices until the scope is disposed; then the parent also tells once that
        /// the list property changed.
        /// </summary>
        public IDisposable BeginContentNotificationScope()
        {
            SuppressNotifications();
            return new Scope(() =>
            {
                NotifyCollectionChanged();
                (Parent as Observable)?.RaisePropertyChanged(PropertyName);
            });
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (this.suppressionCount > 0)
            {
                this.heldChanges.Add(e);
                return;
            }

            base.OnCollectionChanged(e);
        }

        private sealed class Scope : IDisposable
        {
            private Action onDispose;

            public Scope(Action onDispose)
            {
                this.onDispose = onDispose;
            }

            public void Dispose()
            {
                var action = this.onDispose;
                this.onDispose = null;
                action?.Invoke();
            }
        }
    }

    /// <summary>
    /// Creates the relational list behind a list property when it is first read.
    /// </summary>
    public static class RelationalListHelper
    {
        /// <summary>
        /// Creates the list (named as the property, with the owner as parent) if the field holds none yet, and
        /// subscribes the handler to its changes.
        /// </summary>
        public static void InitializeRelationalList<T>(ref RelationalList<T> field, IRelationalObject owner, string propertyName, NotifyCollectionChangedEventHandler collectionChanged = null)
            where T : IRelationalObject
        {
            if (field != null)
            {
                return;
            }

            field = new RelationalList<T>(owner, propertyName);
            if (collectionChanged != null)
            {
                field.CollectionChanged += collectionChanged;
            }
        }
    }
}
