namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
    using System;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Represents a <see cref="T:TreeViewItem"/> that can be switched into an editing mode.
    /// </summary>
    /// <QualityAttributes>
    ///     <QualityAttribute name="Code size" value="Small"/>
    ///     <QualityAttribute name="Cohesion" value="Functional"/>
    ///     <QualityAttribute name="Agility" value="Isolated"/>
    /// </QualityAttributes>
    public class EditableTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// Defines the <see cref="P:HasOneItemInFirstLevel"/> property.
        /// </summary>
        public static readonly DependencyProperty HasOneItemInFirstLevelProperty = DependencyProperty.Register("HasOneItemInFirstLevel", typeof (bool), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Defines the <see cref="P:IsCollapsable"/> property.
        /// </summary>
        public static readonly DependencyProperty IsCollapsableProperty = DependencyProperty.Register("IsCollapsable", typeof (bool), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(BooleanBoxes.TrueBox, (s, e) => s.CoerceValue(TreeViewItem.IsExpandedProperty)));

        /// <summary>
        /// Defines the <see cref="P:IsEditable"/> property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof (bool), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(BooleanBoxes.TrueBox, (sender, e) => sender.CoerceValue(IsInEditingModeProperty)));

        /// <summary>
        /// Defines the <see cref="P:IsFirstItemInFirstLevel"/> property.
        /// </summary>
        public static readonly DependencyProperty IsFirstItemInFirstLevelProperty = DependencyProperty.Register("IsFirstItemInFirstLevel", typeof (bool), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Defines the <see cref="P:IsInEditingMode"/> property.
        /// </summary>
        public static readonly DependencyProperty IsInEditingModeProperty = DependencyProperty.Register("IsInEditingMode", typeof(bool), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox, FrameworkPropertyMetadataOptions.None, null, CoerceIsInEditingMode));

        /// <summary>
        /// Defines the <see cref="P:IsInFirstLevel"/> property.
        /// </summary>
        public static readonly DependencyProperty IsInFirstLevelProperty = DependencyProperty.Register("IsInFirstLevel", typeof (bool), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Defines the <see cref="P:IsLastItemInAnyLevel"/> property.
        /// </summary>
        public static readonly DependencyProperty IsLastItemInAnyLevelProperty = DependencyProperty.Register("IsLastItemInAnyLevel", typeof (bool), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Defines the <see cref="P:LeftIcon"/> property.
        /// </summary>
        public static readonly DependencyProperty LeftIconProperty = DependencyProperty.Register("LeftIcon", typeof (object), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Defines the <see cref="P:LeftIconTemplate"/> property.
        /// </summary>
        public static readonly DependencyProperty LeftIconTemplateProperty = DependencyProperty.Register("LeftIconTemplate", typeof (DataTemplate), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Defines the <see cref="P:RightIcon"/> property.
        /// </summary>
        public static readonly DependencyProperty RightIconProperty = DependencyProperty.Register("RightIcon", typeof (object), typeof (EditableTreeViewItem), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Defines the <see cref="P:RightIconTemplate"/> property.
        /// </summary>
        public static readonly DependencyProperty RightIconTemplateProperty =
            DependencyProperty.Register("RightIconTemplate", typeof(DataTemplate), typeof(EditableTreeViewItem), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Defines the routed event raised when the layout of the selected item has been arranged.
        /// </summary>
        internal static readonly RoutedEvent SelectedItemLayoutUpdatedEvent = EventManager.RegisterRoutedEvent("SelectedItemLayoutUpdated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EditableTreeViewItem));

#region Fields

        /// <summary>
        /// Runs one double-click interval after a single left click; when it fires while the item
        /// is still ready, the item enters editing mode. It is created lazily on the first
        /// qualifying click and then reused.
        /// </summary>
        private DispatcherTimer doubleClickTimer;

        /// <summary>
        /// Set when the mouse enters or is pressed on an item that is already selected and not
        /// editing. A click on an unselected item only selects it, so editing starts on a second,
        /// separate click. Every cancelling path clears it.
        /// </summary>
        private bool isReadyToEnterEditingMode;

#endregion Fields

#region Constructors

        /// <summary>
        /// Static constructor to override the default style key and the expansion metadata.
        /// </summary>
        static EditableTreeViewItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditableTreeViewItem), new FrameworkPropertyMetadata(typeof(EditableTreeViewItem)));
            // Expansion is coerced so that an item with IsCollapsable set to false always stays
            // open. The callback on IsCollapsable re-runs this coercion whenever that flag
            // changes.
            IsExpandedProperty.OverrideMetadata(typeof(EditableTreeViewItem), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox, null, CoerceIsExpanded));
        }
        #endregion Constructors

#region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [has one item in first level].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has one item in first level]; otherwise, <c>false</c>.
        /// </value>
        public bool HasOneItemInFirstLevel
        {
            get { return (bool)GetValue(HasOneItemInFirstLevelProperty); }
            set { SetValue(HasOneItemInFirstLevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is collapsable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is collapsable; otherwise, <c>false</c>.
        /// </value>
        public bool IsCollapsable
        {
            get { return (bool)GetValue(IsCollapsableProperty); }
            set { SetValue(IsCollapsableProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is first item in first level.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is first item in first level; otherwise, <c>false</c>.
        /// </value>
        public bool IsFirstItemInFirstLevel
        {
            get { return (bool)GetValue(IsFirstItemInFirstLevelProperty); }
            set { SetValue(IsFirstItemInFirstLevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in editing mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is in editing mode; otherwise, <c>false</c>.
        /// </value>
        /// <QualityAttributes>
        ///     <QualityAttribute name="Code size" value="Small"/>
        ///     <QualityAttribute name="Cohesion" value="Functional"/>
        ///     <QualityAttribute name="Agility" value="Isolated"/>
        /// </QualityAttributes>
        public bool IsInEditingMode
        {
            get { return (bool)GetValue(IsInEditingModeProperty); }
            set { SetValue(IsInEditingModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in first level.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is in first level; otherwise, <c>false</c>.
        /// </value>
        public bool IsInFirstLevel
        {
            get { return (bool)GetValue(IsInFirstLevelProperty); }
            set { SetValue(IsInFirstLevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is last item in any level.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is last item in any level; otherwise, <c>false</c>.
        /// </value>
        public bool IsLastItemInAnyLevel
        {
            get { return (bool)GetValue(IsLastItemInAnyLevelProperty); }
            set { SetValue(IsLastItemInAnyLevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the left icon.
        /// </summary>
        /// <value>
        ///   The left icon.
        /// </value>
        public object LeftIcon
        {
            get { return GetValue(LeftIconProperty); }
            set { SetValue(LeftIconProperty, value); }
        }

        /// <summary>
        /// Gets or sets the left icon template.
        /// </summary>
        /// <value>
        /// The left icon template.
        /// </value>
        public DataTemplate LeftIconTemplate
        {
            get { return (DataTemplate)GetValue(LeftIconTemplateProperty); }
            set { SetValue(LeftIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the right icon.
        /// </summary>
        /// <value>
        ///   The right icon.
        /// </value>
        public object RightIcon
        {
            get { return GetValue(RightIconProperty); }
            set { SetValue(RightIconProperty, value); }
        }

        /// <summary>
        /// Gets or sets the right icon template.
        /// </summary>
        /// <value>
        /// The right icon template.
        /// </value>
        public DataTemplate RightIconTemplate
        {
            get { return (DataTemplate)GetValue(RightIconTemplateProperty); }
            set { SetValue(RightIconTemplateProperty, value); }
        }

        #endregion Properties

#region Methods

        /// <see cref="M:FrameworkElement.OnApplyTemplate"/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The handlers are registered with handledEventsToo set to true, so they still cancel
            // a pending edit when a child has already handled the event. Because this runs on each
            // template application, a second application adds the same handlers again.
            AddHandler(ContextMenuOpeningEvent, new ContextMenuEventHandler(OnContextMenuOpening), true);
            AddHandler(LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(OnLostKeyboardFocus), true);
            AddHandler(LostFocusEvent, new RoutedEventHandler(OnLostFocus), true);
        }

        /// <see cref="M:ItemsControl.ArrangeOverride"/>
        protected override Size ArrangeOverride(Size constraint)
        {
            Size result = base.ArrangeOverride(constraint);

            if (IsSelected)
            {
                // Raised on every arrange pass of the selected item, not only when it is first
                // selected. The event bubbles, so an ancestor can react to the selected item's
                // final layout.
                RaiseEvent(new RoutedEventArgs(SelectedItemLayoutUpdatedEvent, this));
            }

            return result;
        }

        /// <see cref="M:ItemsControl.GetContainerForItemOverride"/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new EditableTreeViewItem();
        }

        /// <see cref="M:ItemsControl.IsItemItsOwnContainerOverride"/>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is EditableTreeViewItem;
        }

        /// <see cref="M:ItemsControl.OnItemsChanged"/>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            // The check on OldStartingIndex being greater than 0 makes sure a previous sibling
            // exists. When the first child is removed, neither the selection nor the last-item
            // flag is moved.
            if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex > 0)
            {
                EditableTreeViewItem previousItem = ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex - 1) as EditableTreeViewItem;
                if (previousItem != null)
                {
                    // Selection moves to the sibling just before the removed item. For example,
                    // removing index 3 selects the item at index 2.
                    previousItem.IsSelected = true;

                    // After a removal, Items.Count already excludes the removed item. When the old
                    // index equals the count, the removed item was the last one, so its
                    // predecessor becomes the last. For example, with 4 items, removing index 3
                    // leaves a count of 3.
                    if (e.OldStartingIndex == Items.Count)
                    {
                        previousItem.IsLastItemInAnyLevel = true;
                    }
                }
            }
        }

        /// <see cref="Control.OnMouseDoubleClick"/>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            // A real double-click is not a rename gesture. Stopping the timer here prevents the
            // edit that the first click of the pair had scheduled.
            DisableTimer();
        }

        /// <see cref="UIElement.OnMouseEnter"/>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // Editing is armed only for an item that is already selected and not already editing.
            if (!IsInEditingMode && IsSelected)
            {
                isReadyToEnterEditingMode = true;
            }
        }

        /// <see cref="UIElement.OnMouseLeave"/>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            DisableTimer();
        }

        /// <see cref="UIElement.OnMouseUp"/>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            // Only a plain single left click can schedule an edit. A second click, with a
            // ClickCount of 2, falls through, and OnMouseDoubleClick cancels the edit.
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 1)
            {
                if (!e.Handled && isReadyToEnterEditingMode)
                {
                    if (doubleClickTimer == null)
                    {
                        // The interval is the system double-click time, so editing starts only
                        // once a double-click can no longer follow the click.
                        doubleClickTimer = new DispatcherTimer(
                            TimeSpan.FromMilliseconds(NativeMethods.GetDoubleClickTime()),
                            DispatcherPriority.Input,
                            (s, a) =>
                            {
                                // This is checked again when the timer fires, because a
                                // double-click, leaving the item, losing focus or opening a
                                // context menu may have cleared the flag in the meantime.
                                if (isReadyToEnterEditingMode)
                                {
                                    IsInEditingMode = true;

                                    doubleClickTimer.IsEnabled = false;
                                    doubleClickTimer.Stop();
                                }
                            },
                            Dispatcher);
                    }

                    // The timer is stopped and started again, so every new qualifying click
                    // restarts the full interval instead of keeping the time already counted.
                    doubleClickTimer.IsEnabled = false;
                    doubleClickTimer.Stop();

                    doubleClickTimer.IsEnabled = true;
                    doubleClickTimer.Start();
                }
                else if (doubleClickTimer != null)
                {
                    // A click that is not ready, or that was already handled, cancels any edit
                    // still pending from an earlier click.
                    doubleClickTimer.IsEnabled = false;
                    doubleClickTimer.Stop();
                }
            }
        }

        /// <see cref="UIElement.OnPreviewMouseDown"/>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsInEditingMode && IsSelected)
                {
                    isReadyToEnterEditingMode = true;
                }
            }
        }

        /// <see cref="M:ItemsControl.PrepareContainerForItemOverride"/>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // This runs on the parent for each child container and recomputes which child is last.
            // Only the newly prepared child and the child at index count minus 2 are updated.
            int itemCount = Items.Count;
            if (itemCount > 0)
            {
                EditableTreeViewItem treeViewItem = element as EditableTreeViewItem;
                if (treeViewItem != null)
                {
                    int index = ItemContainerGenerator.IndexFromContainer(element);

                    // For example, with 3 items, only the container at index 2 gets true. A
                    // container that is not found returns an index of -1, so it gets false.
                    treeViewItem.IsLastItemInAnyLevel = index == itemCount - 1;

                    // When a new last item appears, the previous last item at count minus 2 loses
                    // the flag, so only one sibling carries it.
                    if (treeViewItem.IsLastItemInAnyLevel && itemCount > 1)
                    {
                        EditableTreeViewItem previousItem = ItemContainerGenerator.ContainerFromIndex(itemCount - 2) as EditableTreeViewItem;
                        if (previousItem != null)
                        {
                            previousItem.IsLastItemInAnyLevel = false;
                        }
                    }
                }
            }
        }

        /// <see cref="TreeViewItem.IsExpandedProperty"/>
        private static object CoerceIsExpanded(DependencyObject element, object value)
        {
            var treeViewItem = (EditableTreeViewItem)element;

            if (!treeViewItem.IsCollapsable)
            {
                return BooleanBoxes.TrueBox;
            }

            return value;
        }

        /// <see cref="EditableTreeViewItem.IsInEditingModeProperty"/>
        private static object CoerceIsInEditingMode(DependencyObject element, object value)
        {
            var treeViewItem = (EditableTreeViewItem)element;
            // A non-editable item never reports that it is editing. The callback on IsEditable
            // re-runs this coercion, so turning editing off also leaves edit mode.
            if (!treeViewItem.IsEditable)
            {
                return BooleanBoxes.FalseBox;
            }

            bool isInEditingMode = (bool)value;
            // Editing cannot start before the item is loaded. The request is turned into false and
            // re-applied on Loaded. Each such request adds another Loaded handler that is never
            // removed.
            if (isInEditingMode && !treeViewItem.IsLoaded)
            {
                treeViewItem.Loaded += (s, a) => treeViewItem.CoerceValue(IsInEditingModeProperty);

                return BooleanBoxes.FalseBox;
            }

            return isInEditingMode;
        }

        private void DisableTimer()
        {
            isReadyToEnterEditingMode = false;
            if (doubleClickTimer != null)
            {
                doubleClickTimer.IsEnabled = false;
                doubleClickTimer.Stop();
            }
        }

        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            DisableTimer();
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            DisableTimer();
        }

        private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The timer is disabled only when focus moves onto this item itself.
            if (e.NewFocus == this)
            {
                DisableTimer();
            }
        }

#endregion Methods
    }
}
