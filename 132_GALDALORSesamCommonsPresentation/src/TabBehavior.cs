/*
 * Fills a ribbon tab with one Group per GroupViewModel of the TabViewModel set as its DataContext.
 * On a DataContext change it unhooks the old model's Groups collection, hooks the new one and
 * creates a group through each model's CreateControl, passing the shared RibbonBehavior. Later Add
 * and Remove notifications add or drop groups, and other actions are ignored.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Extensions;
using System.Windows;
using System.Windows.Interactivity;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class TabBehavior : Behavior<Tab>
    {
        private readonly RibbonBehavior root;

        public TabBehavior(RibbonBehavior root)
        {
            this.root = root;
        }

        public bool Matches(TabViewModel viewModel)
        {
            // DataContext is typed object, so only the same model instance matches.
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

        private void AddGroups(IEnumerable<GroupViewModel> items)
        {
            foreach (var viewModel in items)
            {
                AssociatedObject.Items.Add((Group)viewModel.CreateControl(root));
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as TabViewModel;
            if (oldValue != null)
            {
                // Unhooking first stops the previous model's group changes from reaching this tab.
                oldValue.Groups.CollectionChanged -= OnGroupsCollectionChanged;
            }

            var newValue = e.NewValue as TabViewModel;
            if (newValue == null)
            {
                return;
            }

            newValue.Groups.CollectionChanged += OnGroupsCollectionChanged;
            AddGroups(newValue.Groups);
        }

        private void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset, Replace and Move fall through with no effect on the tab's groups.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddGroups(e.NewItems.Cast<GroupViewModel>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveGroups(e.OldItems.Cast<GroupViewModel>());
                    break;
            }
        }

        private void RemoveGroups(IEnumerable<GroupViewModel> items)
        {
            foreach (var item in items)
            {
                // OnRemoving runs before the group is removed, even if no group carries that Id.
                item.OnRemoving(root);
                var id = item.Id;
                // The Id is captured in a local, and every group item whose Id equals it is
                // removed.
                AssociatedObject.Items.RemoveAll(x => x.Id == id);
            }
        }
    }
}
