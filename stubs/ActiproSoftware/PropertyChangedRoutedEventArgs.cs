// Stand-in for ActiproSoftware's shared WPF library (not served by a registry): the event data of a property change,
// with the old and the new value.
using System.Windows;

namespace ActiproSoftware.Windows
{
    public class PropertyChangedRoutedEventArgs<T> : RoutedEventArgs
    {
        public PropertyChangedRoutedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }
    }
}
