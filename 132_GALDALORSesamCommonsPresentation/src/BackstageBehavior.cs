/*
 * Keeps a Backstage's Items in step with a BackstageViewModel found in its DataContext. When the
 * DataContext changes, the behavior stops listening to the old view model's Items, subscribes to
 * the new one's, and adds a control for each item already present. Later Add and Remove
 * notifications on that collection add or remove controls one at a time. Each ControlViewModel
 * creates its own control and receives the RibbonBehavior passed in at construction.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class BackstageBehavior : Behavior<Backstage>
    {
        /// <summary>
        /// Handed to each CreateControl and OnRemoving call made by this behavior.
        /// </summary>
        private readonly RibbonBehavior root;

        public BackstageBehavior(RibbonBehavior root)
        {
            this.root = root;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DataContextChanged += OnDataContextChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
        }

        /// <summary>
        /// Controls are appended after existing entries, in the order the view models are
        /// enumerated.
        /// </summary>
        private void AddControls(IEnumerable<ControlViewModel> controlViewModels)
        {
            foreach (ControlViewModel controlViewModel in controlViewModels)
            {
                AssociatedObject.Items.Add(controlViewModel.CreateControl(root));
            }
        }

        /// <summary>
        /// The old collection is unhooked first, so its later edits no longer reach this Backstage.
        /// A null value, or one that is not a BackstageViewModel, leaves the behavior unhooked.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldBackstageViewModel = e.OldValue as BackstageViewModel;
            if (oldBackstageViewModel != null)
            {
                oldBackstageViewModel.Items.CollectionChanged -= OnItemsCollectionChanged;
            }
            var backstageViewModel = e.NewValue as BackstageViewModel;
            if (backstageViewModel == null) return;
            backstageViewModel.Items.CollectionChanged += OnItemsCollectionChanged;
            AddControls(backstageViewModel.Items);
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; Replace, Move and Reset change nothing on the
            // Backstage.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddControls(e.NewItems.Cast<ControlViewModel>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveControls(e.OldItems.Cast<ControlViewModel>());
                    break;
            }
        }

        private void RemoveControls(IEnumerable<ControlViewModel> controlViewModels)
        {
            foreach (ControlViewModel controlViewModel in controlViewModels)
            {
                controlViewModel.OnRemoving(root);

                // Entries are found by their DataContext; if no item matches, only the OnRemoving
                // call takes effect.
                var control = AssociatedObject.Items.OfType<FrameworkElement>().FirstOrDefault(x => x.DataContext == controlViewModel);
                if (control != null)
                    AssociatedObject.Items.Remove(control);
            }
        }
    }
}
