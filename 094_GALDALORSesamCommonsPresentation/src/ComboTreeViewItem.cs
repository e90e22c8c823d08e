namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// Represents an item in the combo tree control.
    /// </summary>
    public class ComboTreeViewItem : EditableTreeViewItem
    {
#region Fields

        /// <summary>
        /// Identifies the <see cref="IsSelectable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectableProperty =
            DependencyProperty.Register("IsSelectable", typeof(bool), typeof(ComboTreeViewItem), new UIPropertyMetadata(BooleanBoxes.TrueBox));

        /// <summary>
        /// Identifies the <see cref="IsSelectionActivated"/> dependency property key.
        /// </summary>
        public static readonly DependencyPropertyKey IsSelectionActivatedPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "IsSelectionActivated", typeof(bool), typeof(ComboTreeViewItem),
                new UIPropertyMetadata(
                    BooleanBoxes.FalseBox,
                    OnIsSelectionActivcatedChanged));

        /// <summary>
        /// Identifies the <see cref="IsSelectionActivated"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectionActivatedProperty =
            IsSelectionActivatedPropertyKey.DependencyProperty;

#endregion Fields

#region Constructors

        static ComboTreeViewItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ComboTreeViewItem),
                new FrameworkPropertyMetadata(typeof(ComboTreeViewItem)));

            // Combo tree items are expanded by default, unlike the base item, which defaults to
            // collapsed.
            IsExpandedProperty.OverrideMetadata(typeof(ComboTreeViewItem), new FrameworkPropertyMetadata(BooleanBoxes.TrueBox));
            // IsSelected binds two-way by default here, so a binding on it writes the selection
            // back to the source without having to say so.
            IsSelectedProperty.OverrideMetadata(typeof(ComboTreeViewItem), 
                new FrameworkPropertyMetadata(
                    BooleanBoxes.FalseBox, 
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, 
                    null, 
                    CoerceIsSelected));
        }

#endregion Constructors

#region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ComboTreeViewItem"/> is selectable.
        /// </summary>
        public bool IsSelectable
        {
            get { return (bool)GetValue(IsSelectableProperty); }
            set { SetValue(IsSelectableProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is selection activated.
        /// </summary>
        public bool IsSelectionActivated
        {
            get { return (bool)GetValue(IsSelectionActivatedProperty); }
            internal set { SetValue(IsSelectionActivatedPropertyKey, value); }
        }

        /// <summary>
        /// Gets the <see cref="ComboTreeView"/> that contains this <see cref="ComboTreeViewItem"/>.
        /// </summary>
        internal ComboTreeView ComboTreeView { get; set; }

        #endregion Properties

#region Methods

        /// <see cref="M:ItemsControl.GetContainerForItemOverride"/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ComboTreeViewItem();
        }

        /// <see cref="M:ItemsControl.IsItemItsOwnContainerOverride"/>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ComboTreeViewItem;
        }

        /// <see cref="M:UIElement.OnMouseEnter"/>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // The base hover logic is not called, so in a combo tree hovering never arms in-place
            // editing. Entering and leaving are both handled alike, by looking at what is actually
            // under the mouse.
            OnMouseTransition();
        }

        /// <see cref="M:UIElement.OnMouseLeave"/>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            OnMouseTransition();
        }

        /// <see cref="M:ItemsControl.PrepareContainerForItemOverride"/>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            ComboTreeViewItem comboTreeViewItem = element as ComboTreeViewItem;
            if (comboTreeViewItem != null)
            {
                // Child containers inherit the owning combo tree. This must happen before the
                // selection check and before any mouse transition, because OnMouseTransition
                // dereferences ComboTreeView without a null check.
                comboTreeViewItem.ComboTreeView = ComboTreeView;
                if (ComboTreeView != null)
                {
                    // Selection is restored when the container matches the tree's selected item.
                    // The item argument must not be null here.
                    comboTreeViewItem.IsSelected = item.Equals(ComboTreeView.SelectedItem);
                }
            }
        }

        /// <see cref="ComboTreeViewItem.IsSelectedProperty"/>
        private static object CoerceIsSelected(DependencyObject target, object value)
        {
            var comboTreeViewItem = (ComboTreeViewItem)target;

            // Selecting an item that is not yet loaded is postponed. It reports false now and is
            // coerced again after Loaded, at input priority. The loaded check comes before the
            // selectable check, so a postponed request is still evaluated against IsSelectable
            // later.
            if ((bool)value && !comboTreeViewItem.IsLoaded)
            {
                comboTreeViewItem.RegisterToOpenOnLoad();
                return BooleanBoxes.FalseBox;
            }
            if (!comboTreeViewItem.IsSelectable)
            {
                return BooleanBoxes.FalseBox;
            }
            return value;
        }

        /// <summary>
        /// Finds the closest <see cref="ComboTreeViewItem"/> in the visual tree above the element under the mouse.
        /// </summary>
        /// <param name="directlyOverElement">The element directly hit testable under the mouse.</param>
        /// <returns>The <see cref="ComboTreeViewItem"/> that is the closest container for the highlighted object (if there is one).</returns>
        private static ComboTreeViewItem GetTreeViewItem(IInputElement directlyOverElement)
        {
            DependencyObject current = directlyOverElement as DependencyObject;
            while (current != null)
            {
                ComboTreeViewItem treeViewItem = current as ComboTreeViewItem;
                if (treeViewItem != null)
                {
                    return treeViewItem;
                }
                // The search walks up the visual tree, starting from the element under the mouse,
                // until it reaches the nearest combo item. It returns null when the mouse is over
                // no item.
                current = VisualTreeHelper.GetParent(current);
            }

            return null;
        }


        /// <summary>
        /// Highlights the selection of a specific item because the mouse is just over it. 
        /// </summary>
        /// <param name="currentItem">The current item.</param>
        private static void HighlightMouseOverElement(ComboTreeViewItem currentItem)
        {
            if (currentItem != null)
            {
                if (currentItem.IsSelectable)
                {
                    // Highlighting takes over from the real selection. The selected item and the
                    // previous hover item are both deselected and deactivated, and the hovered
                    // item is activated but not selected.
                    ComboTreeViewItem selected = currentItem.ComboTreeView.SelectedTreeViewItem;
                    if (selected != null)
                    {
                        selected.IsSelectionActivated = false;
                        selected.IsSelected = false;
                    }
                    ComboTreeViewItem mouseOverTreeViewItem = currentItem.ComboTreeView.MouseOverTreeViewItem;
                    if (mouseOverTreeViewItem != null)
                    {
                        mouseOverTreeViewItem.IsSelected = false;
                        mouseOverTreeViewItem.IsSelectionActivated = false;
                    }

                    currentItem.IsSelectionActivated = true;
                    currentItem.IsSelected = false;
                    currentItem.ComboTreeView.MouseOverTreeViewItem = currentItem;
                }
            }
        }

        /// <see cref="IsSelectionActivatedProperty"/>
        private static void OnIsSelectionActivcatedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var comboTreeViewItem = (ComboTreeViewItem)sender;
            if ((bool)e.NewValue)
            {
                // Only one item per tree stays activated. Activating this item deactivates the
                // previous hover item and records this one.
                if (comboTreeViewItem.ComboTreeView != null)
                {
                    if (comboTreeViewItem.ComboTreeView.MouseOverTreeViewItem != null)
                    {
                        comboTreeViewItem.ComboTreeView.MouseOverTreeViewItem.IsSelectionActivated = false;
                    }
                    comboTreeViewItem.ComboTreeView.MouseOverTreeViewItem = comboTreeViewItem;
                }
            }
        }

        /// <summary>
        /// Called when the mouse moves onto or off the tree view item.
        /// </summary>
        private void OnMouseTransition()
        {
            ComboTreeViewItem directlyOverTreeViewItem = GetTreeViewItem(Mouse.DirectlyOver);
            ComboTreeViewItem mouseOverTreeViewItem = ComboTreeView.MouseOverTreeViewItem;
            // Nothing changes when the mouse is outside every item or is still over the item that
            // is already highlighted.
            if (directlyOverTreeViewItem != null && directlyOverTreeViewItem != mouseOverTreeViewItem)
            {
                HighlightMouseOverElement(directlyOverTreeViewItem);
            }
        }

        /// <summary>
        /// Re-evaluates the selection of the tree view item after it is loaded.
        /// </summary>
        private void OpenOnLoad(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => this.CoerceValue(IsSelectedProperty)));
        }

        /// <summary>
        /// Registers to open on the load event.
        /// </summary>
        private void RegisterToOpenOnLoad()
        {
            // Each call adds one more Loaded handler, and none is ever removed.
            Loaded += OpenOnLoad;
        }

#endregion Methods
    }
}
