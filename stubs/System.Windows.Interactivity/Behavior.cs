// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by a registry):
// behaviors attached to a dependency object, with only the members the callers use.
// Behaviors and their collection are freezables held by the element, so they take part in its inheritance context:
// bindings on a behavior (ElementName, DataContext) resolve through the element they are attached to.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>A behavior attached to one object; OnAttached/OnDetaching run on attach and detach.</summary>
    public abstract class Behavior : Freezable
    {
        protected DependencyObject AssociatedObjectBase { get; private set; }

        internal void Attach(DependencyObject dependencyObject)
        {
            if (AssociatedObjectBase == dependencyObject)
                return;
            if (AssociatedObjectBase != null)
                throw new InvalidOperationException("The behavior is already attached to another object.");
            AssociatedObjectBase = dependencyObject;
            OnAttached();
        }

        internal void Detach()
        {
            OnDetaching();
            AssociatedObjectBase = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>A behavior for objects of type T.</summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject
        {
            get { return (T)AssociatedObjectBase; }
        }
    }

    /// <summary>The behaviors of one object: adding attaches, removing detaches.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly DependencyObject owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (Behavior item in e.OldItems)
                    item.Detach();
            if (e.NewItems != null)
                foreach (Behavior item in e.NewItems)
                    item.Attach(owner);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection(owner);
        }
    }

    /// <summary>Holds the behaviors of each object in an attached property.</summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
