/*
 * Mirrors an observable list of WPF CommandBinding objects onto a RibbonWindow's CommandBindings
 * collection. Each Add, Remove or Reset on Items is applied to the window as it happens, so a
 * binding takes effect on the window once it is added to Items.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class CommandBindings
    {
        private readonly RibbonWindow ribbonWindow;
        public CommandBindings(RibbonWindow ribbonWindow)
        {
            this.ribbonWindow = ribbonWindow;
            Items = new ObservableCollection<CommandBinding>();
            Items.CollectionChanged += OnItemsCollectionChanged;
        }

        public ObservableCollection<CommandBinding> Items { get; private set; }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With no window, changes are only kept in Items, and this class never copies them to
            // a window later.
            if (ribbonWindow == null) return;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var added = e.NewItems.Cast<CommandBinding>();
                    ribbonWindow.CommandBindings.AddRange(added.ToArray());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var removed = e.OldItems.Cast<CommandBinding>();
                    foreach (CommandBinding commandBinding in removed)
                    {
                        // Each removed binding is found by reference in the window's collection
                        // and removed at that position.
                        int i = ribbonWindow.CommandBindings.IndexOf(commandBinding);
                        ribbonWindow.CommandBindings.RemoveAt(i);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset empties the window's entire CommandBindings collection.
                    ribbonWindow.CommandBindings.Clear();
                    break;
            }
        }
    }
}
