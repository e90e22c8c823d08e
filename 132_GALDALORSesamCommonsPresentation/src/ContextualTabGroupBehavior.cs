/*
 * Keeps the tabs of a ribbon contextual tab group in step with the TabViewModel items of the
 * ContextualTabGroupViewModel set as the group's DataContext. When the DataContext changes, the
 * behavior unhooks the old model's Tabs collection, hooks the new one and builds a Tab for each
 * model through the model's CreateControl. Later Add, Remove and Reset notifications add or drop
 * tabs. The tabViewModels list records which models currently have a tab, so a Reset can tear all
 * of them down.
 */
using System.Collections.Specialized;
using System.Linq;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows;
using System.Windows.Interactivity;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class ContextualTabGroupBehavior : Behavior<ContextualTabGroup>
    {
        /// <summary>
        /// Passed to every model's CreateControl and OnRemoving call made here.
        /// </summary>
        private readonly RibbonBehavior root;
        /// <summary>
        /// Models whose tabs this behavior added, in add order. Reset reads it to know which tabs
        /// to remove.
        /// </summary>
        private readonly System.Collections.Generic.List<TabViewModel> tabViewModels = new System.Collections.Generic.List<TabViewModel>();

        public ContextualTabGroupBehavior(RibbonBehavior root)
        {
            this.root = root;
        }

        public bool Matches(ContextualTabGroupViewModel viewModel)
        {
            // DataContext is typed object, so this is a reference comparison: only the very same
            // model instance matches.
            return AssociatedObject.DataContext == viewModel;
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

        private Tab CreateTab(TabViewModel tabViewModel)
        {
            var tab = (Tab)tabViewModel.CreateControl(root);
            return tab;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as ContextualTabGroupViewModel;
            if (oldValue != null)
            {
                // Unhooking first stops notifications from the previous model from changing this
                // group's tabs.
                oldValue.Tabs.CollectionChanged -= OnTabsCollectionChanged;
            }

            var newValue = e.NewValue as ContextualTabGroupViewModel;
            if (newValue == null)
            {
                return;
            }

            newValue.Tabs.CollectionChanged += OnTabsCollectionChanged;
            AddTabs(newValue.Tabs);
        }

        private void OnTabsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add, Remove and Reset are mirrored; Replace and Move are ignored here.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddTabs(e.NewItems.Cast<TabViewModel>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveTabs(e.OldItems.Cast<TabViewModel>());
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // RemoveTabs removes entries from tabViewModels while iterating, so it gets a
                    // copy. Enumerating the live list while it shrinks would throw
                    // InvalidOperationException.
                    RemoveTabs(tabViewModels.ToList());
                    // The sender is the model's Tabs collection read after the reset. After a
                    // Clear on three tabs, three tabs are removed and zero are re-added.
                    AddTabs(((System.Collections.IEnumerable)sender).Cast<TabViewModel>());
                    break;
            }
        }

        private void AddTabs(System.Collections.Generic.IEnumerable<TabViewModel> items)
        {
            foreach (var viewModel in items)
            {
                AssociatedObject.Items.Add(CreateTab(viewModel));
                tabViewModels.Add(viewModel);
            }
        }

        private void RemoveTabs(System.Collections.Generic.IEnumerable<TabViewModel> items)
        {
            foreach (var item in items)
            {
                // The model is told about its removal first, even if no tab with its Id is found
                // below.
                item.OnRemoving(root);
                tabViewModels.Remove(item);
                // Tabs are matched by Id, not by reference. Only the first tab with that Id is
                // removed.
                var tab = AssociatedObject.Items.Cast<Tab>().FirstOrDefault(x => x.Id == item.Id);
                if (tab != null)
                {
                    AssociatedObject.Items.Remove(tab);
                }
            }
        }
    }
}
