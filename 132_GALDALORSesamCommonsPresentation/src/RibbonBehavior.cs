/*
 * Builds a ribbon from the RibbonViewModel set as its DataContext, then keeps tabs, tab panel
 * items and contextual tab groups in step with the model's collections. Each child control comes
 * from its model's CreateControl, which receives this behavior. Each removed model first gets
 * OnRemoving with this behavior before its control is dropped. Setting RibbonWindow creates the
 * InputBindings and CommandBindings wrappers for that window. controlIds holds the set of ids
 * registered through AddControlId.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Extensions;
using System.Windows;
using System.Windows.Interactivity;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class RibbonBehavior : Behavior<Ribbon>
    {
        /// <summary>
        /// Defaults to null. OnRibbonWindowChanged runs whenever a new value is set.
        /// </summary>
        public static readonly DependencyProperty RibbonWindowProperty =
            DependencyProperty.Register("RibbonWindow", typeof(RibbonWindow), typeof(RibbonBehavior),
                new PropertyMetadata(null, OnRibbonWindowChanged));

        /// <summary>
        /// A set of strings, so each id is held at most once.
        /// </summary>
        private readonly HashSet<string> controlIds = new HashSet<string>();

        public RibbonWindow RibbonWindow
        {
            get { return (RibbonWindow)GetValue(RibbonWindowProperty); }
            set { SetValue(RibbonWindowProperty, value); }
        }

        /// <summary>
        /// Both wrappers stay null until RibbonWindow is set to a non-null window.
        /// </summary>
        public CommandBindings CommandBindings { get; private set; }
        public InputBindings InputBindings { get; private set; }

        public void AddControlId(string id)
        {
            // Adding an id that is already present does nothing.
            if (!controlIds.Contains(id))
            {
                controlIds.Add(id);
            }
        }

        public void RemoveControlId(string id)
        {
            // Removing an id that was never added does nothing.
            controlIds.Remove(id);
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

        private static void OnRibbonWindowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as RibbonBehavior;
            if (behavior == null)
            {
                return;
            }

            // Setting the window to null returns early and keeps the wrappers made for the
            // previous window.
            var window = e.NewValue as RibbonWindow;
            if (window == null)
            {
                return;
            }

            // A new window gets fresh wrappers with empty Items. Bindings held by the old
            // InputBindings wrapper are not carried over.
            behavior.InputBindings = new InputBindings(window);
            behavior.CommandBindings = new CommandBindings(window);
        }

        private void OnContextualTabGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddContextualTabGroups(e.NewItems.Cast<ContextualTabGroupViewModel>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveContextualTabGroups(e.OldItems.Cast<ContextualTabGroupViewModel>());
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetContextualTabGroups();
                    break;
                // Replace and Move throw here, so the model should change this collection only by
                // adding, removing or clearing.
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    throw new System.NotImplementedException();
            }
        }

        private void RemoveContextualTabGroups(IEnumerable<ContextualTabGroupViewModel> items)
        {
            foreach (var item in items)
            {
                item.OnRemoving(this);
                // Groups are matched by Id, and only the first match is removed.
                var group = AssociatedObject.ContextualTabGroups.FirstOrDefault(x => x.Id == item.Id);
                if (group != null)
                {
                    AssociatedObject.ContextualTabGroups.Remove(group);
                }
            }
        }

        private void ResetContextualTabGroups()
        {
            // OnRemoving has to run for every group before Clear, because after Clear the groups
            // and their models can no longer be reached. The cast assumes each group's DataContext
            // is a ContextualTabGroupViewModel.
            foreach (var contextualTabGroup in AssociatedObject.ContextualTabGroups)
            {
                var viewModel = (ContextualTabGroupViewModel)contextualTabGroup.DataContext;
                viewModel.OnRemoving(this);
            }

            AssociatedObject.ContextualTabGroups.Clear();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as RibbonViewModel;
            if (oldValue != null)
            {
                // Clearing Ribbon and unhooking all three handlers means the old model neither
                // points at this ribbon nor drives it any more.
                oldValue.Ribbon = null;
                oldValue.Tabs.CollectionChanged -= OnTabsCollectionChanged;
                oldValue.TabPanelItems.CollectionChanged -= OnTabPanelItemsCollectionChanged;
                oldValue.ContextualTabGroups.CollectionChanged -= OnContextualTabGroupsChanged;
            }

            var newValue = e.NewValue as RibbonViewModel;
            if (newValue == null)
            {
                return;
            }

            // The model gets its Ribbon reference before any child control is built.
            newValue.Ribbon = AssociatedObject;
            newValue.Tabs.CollectionChanged += OnTabsCollectionChanged;
            newValue.TabPanelItems.CollectionChanged += OnTabPanelItemsCollectionChanged;
            newValue.ContextualTabGroups.CollectionChanged += OnContextualTabGroupsChanged;

            // Children are built in this order: backstage, tabs, tab panel items, contextual tab
            // groups, then quick access toolbar items. Only the three collections hooked above are
            // followed afterwards. Backstage and quick access items are built only here, once per
            // DataContext.
            AddBackstage(newValue.Backstage);
            AddTabs(newValue.Tabs);
            AddTabPanelItems(newValue.TabPanelItems);
            AddContextualTabGroups(newValue.ContextualTabGroups);
            AddQuickAccessToolBarCommonItems(newValue.QuickAccessToolBarCommonItems);
        }

        private void OnTabPanelItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddTabPanelItems(e.NewItems.Cast<ControlViewModel>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveTabPanelItems(e.OldItems.Cast<ControlViewModel>());
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetTabPanelItems();
                    break;
                case NotifyCollectionChangedAction.Replace:
                // As with the other collections, Replace and Move on TabPanelItems throw.
                case NotifyCollectionChangedAction.Move:
                    throw new System.NotImplementedException();
            }
        }

        private void RemoveTabPanelItems(IEnumerable<ControlViewModel> items)
        {
            foreach (var item in items)
            {
                item.OnRemoving(this);
                // The tab panel item is looked up by its DataContext.
                var tabPanelItem = AssociatedObject.TabPanelItems.OfType<FrameworkElement>().FirstOrDefault(x => x.DataContext == item);
                // Only FrameworkElement items are searched, and only the first one whose
                // DataContext is the model is removed.
                if (tabPanelItem != null)
                {
                    AssociatedObject.TabPanelItems.Remove(tabPanelItem);
                }
            }
        }

        private void ResetTabPanelItems()
        {
            foreach (var element in AssociatedObject.TabPanelItems)
            {
                // Each cast assumes every tab panel item is a FrameworkElement whose DataContext
                // is a ControlViewModel.
                var fe = (FrameworkElement)element;
                var viewModel = (ControlViewModel)fe.DataContext;
                viewModel.OnRemoving(this);
            }

            AssociatedObject.TabPanelItems.Clear();
        }

        private void OnTabsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddTabs(e.NewItems.Cast<TabViewModel>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var items = e.OldItems.Cast<TabViewModel>();
                    RemoveTabs(items);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetTabs();
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    throw new System.NotImplementedException();
            }
        }

        private void RemoveTabs(IEnumerable<TabViewModel> items)
        {
            foreach (var item in items)
            {
                item.OnRemoving(this);
                // The Id is read once into a local. Every tab whose Id equals it is then removed.
                var id = item.Id;
                AssociatedObject.Tabs.RemoveAll(x => x.Id == id);
            }
        }

        private void ResetTabs()
        {
            foreach (var tab in AssociatedObject.Tabs)
            {
                // The cast assumes every tab's DataContext is a TabViewModel.
                var viewModel = (TabViewModel)tab.DataContext;
                viewModel.OnRemoving(this);
            }

            AssociatedObject.Tabs.Clear();
        }

        private void AddBackstage(BackstageViewModel backstageViewModel)
        {
            // The backstage control replaces whatever ApplicationMenu the ribbon had.
            AssociatedObject.ApplicationMenu = (FrameworkElement)backstageViewModel.CreateControl(this);
        }

        private void AddContextualTabGroups(IEnumerable<ContextualTabGroupViewModel> items)
        {
            foreach (var viewModel in items)
            {
                AssociatedObject.ContextualTabGroups.Add((ContextualTabGroup)viewModel.CreateControl(this));
            }
        }

        private void AddTabs(IEnumerable<TabViewModel> items)
        {
            foreach (var viewModel in items)
            {
                AssociatedObject.Tabs.Add((Tab)viewModel.CreateControl(this));
            }
        }

        private void AddTabPanelItems(IEnumerable<ControlViewModel> items)
        {
            foreach (var viewModel in items)
            {
                // Each created control must be a UIElement, or this cast throws.
                AssociatedObject.TabPanelItems.Add((UIElement)viewModel.CreateControl(this));
            }
        }

        private void AddQuickAccessToolBarCommonItems(IEnumerable<ControlViewModel> items)
        {
            foreach (var viewModel in items)
            {
                AssociatedObject.QuickAccessToolBarCommonItems.Add((UIElement)viewModel.CreateControl(this));
            }
        }
    }
}
