/*
 * Copies changes made to Items onto a ribbon window's InputBindings collection. Each Add, Remove
 * or Reset notification on Items is applied to the window.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Input;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class InputBindings
    {
        private readonly RibbonWindow ribbonWindow;

        public InputBindings(RibbonWindow ribbonWindow)
        {
            this.ribbonWindow = ribbonWindow;
            Items = new ObservableCollection<InputBinding>();
            Items.CollectionChanged += OnItemsCollectionChanged;
        }

        public ObservableCollection<InputBinding> Items { get; private set; }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Without a window, changes stay only in Items and are not copied to any window later.
            if (ribbonWindow == null)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var added = e.NewItems.Cast<InputBinding>().ToArray();
                    // All bindings from one Add notification go into the window in a single
                    // AddRange call.
                    ribbonWindow.InputBindings.AddRange(added);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var removed = e.OldItems.Cast<InputBinding>();
                    foreach (var binding in removed)
                    {
                        // Each removed binding is located by its position in the window's
                        // collection before being removed.
                        var index = ribbonWindow.InputBindings.IndexOf(binding);
                        ribbonWindow.InputBindings.RemoveAt(index);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset clears the whole window collection, including bindings that were not
                    // added through Items.
                    ribbonWindow.InputBindings.Clear();
                    break;
            }
        }
    }
}
