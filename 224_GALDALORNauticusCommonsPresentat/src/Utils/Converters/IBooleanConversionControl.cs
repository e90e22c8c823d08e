using System.Windows;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    /// <summary>
    /// A toggle control whose checked state BooleanConversionHandler maps to and from IsCheckedSource.
    /// </summary>
    public interface IBooleanConversionControl
    {
        event RoutedEventHandler Checked;

        event RoutedEventHandler Unchecked;

        event RoutedEventHandler Loaded;

        event RoutedEventHandler Click;

        bool RememberPreviousSelection { get; }

        object InitialValue { get; }

        bool IsEditing { get; set; }

        object IsCheckedSource { get; set; }
    }
}
