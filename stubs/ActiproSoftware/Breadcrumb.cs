// Stand-in for ActiproSoftware's WPF Navigation (not served by a registry): the breadcrumb bar, which shows the
// trail from its root item to the selected item and asks its owner, through ConvertItem, for the path of an item
// and the trail of a path. It draws the selected item's text; the drop-down of each trail step is left out.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Navigation
{
    /// <summary>What a ConvertItem handler is asked for.</summary>
    public enum BreadcrumbConvertItemTargetType
    {
        Path,
        Trail
    }

    /// <summary>A conversion request: Item or Path is given; the handler sets Path or Trail, as TargetType says.</summary>
    public class BreadcrumbConvertItemEventArgs : RoutedEventArgs
    {
        public BreadcrumbConvertItemEventArgs(BreadcrumbConvertItemTargetType targetType, object rootItem)
        {
            TargetType = targetType;
            RootItem = rootItem;
        }

        public BreadcrumbConvertItemTargetType TargetType { get; }

        public object RootItem { get; }

        public object Item { get; set; }

        public string Path { get; set; }

        /// <summary>The items from the root item down to the item, the root first.</summary>
        public IList Trail { get; set; }
    }

    /// <summary>A breadcrumb over a tree of data items, starting at RootItem.</summary>
    public class Breadcrumb : ContentControl
    {
        public static readonly DependencyProperty RootItemProperty = DependencyProperty.Register("RootItem", typeof(object), typeof(Breadcrumb));

        private object selectedItem;

        public event EventHandler<BreadcrumbConvertItemEventArgs> ConvertItem;

        public event EventHandler<ObjectPropertyChangedRoutedEventArgs> SelectedItemChanged;

        public object RootItem
        {
            get { return GetValue(RootItemProperty); }
            set { SetValue(RootItemProperty, value); }
        }

        /// <summary>The item at the end of the trail; setting another raises SelectedItemChanged.</summary>
        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }
                var oldItem = selectedItem;
                selectedItem = value;
                Content = SelectedPath;
                SelectedItemChanged?.Invoke(this, new ObjectPropertyChangedRoutedEventArgs(oldItem, value));
            }
        }

        /// <summary>The path of the selected item; setting a path selects the last item of its trail (none when no trail is found).</summary>
        public string SelectedPath
        {
            get
            {
                if (selectedItem == null)
                {
                    return null;
                }
                var e = new BreadcrumbConvertItemEventArgs(BreadcrumbConvertItemTargetType.Path, RootItem) { Item = selectedItem };
                ConvertItem?.Invoke(this, e);
                return e.Path;
            }
            set
            {
                var e = new BreadcrumbConvertItemEventArgs(BreadcrumbConvertItemTargetType.Trail, RootItem) { Path = value };
                ConvertItem?.Invoke(this, e);
                SelectedItem = e.Trail != null && e.Trail.Count != 0 ? e.Trail[e.Trail.Count - 1] : null;
            }
        }
    }
}
