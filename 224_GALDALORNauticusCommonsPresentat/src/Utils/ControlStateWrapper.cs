/*
 * Wraps content in a ContentControl whose visibility, enabled state and first TextBlock's text
 * follow an IControlState. When a state is assigned, the property callback strips the state's
 * StateChanged subscribers and subscribes to its PropertyChanged, so later label changes rewrite
 * the text. On Loaded, the wrapper binds its own Visibility and IsEnabled to the state and writes
 * the current label. A label may carry a "<l text/>" segment, which is drawn as a small subscript
 * after the text before it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using GALDALOR.Commons.ModelCore;
using UserControl = System.Windows.Controls.Control;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class ControlStateWrapper : ContentControl
{
    public ControlStateWrapper()
    {
        // The bindings and the first label write wait for Loaded, because until then the content's
        // TextBlock may not yet be in the visual tree that SetLabelInControl searches.
        Loaded += ControlStateWrapper_Loaded;
    }

    public IControlState ControlState
    {
        get => GetValue(ControlStateProperty) as IControlState;
        set => SetValue(ControlStateProperty, value);
    }

    public static readonly DependencyProperty ControlStateProperty = DependencyProperty.Register("ControlState",
        typeof (IControlState),
        typeof (ControlStateWrapper),
        new FrameworkPropertyMetadata(OnControlStateChanged));

    private static void OnControlStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var wrapper = d as ControlStateWrapper;
        if (wrapper == null || wrapper.ControlState == null)
        {
            return;
        }

        // Remove the state change subscribers of the control state.
        wrapper.ControlState.ClearBindings();

        // Listen for property changes
        wrapper.ControlState.PropertyChanged += (sender, args) => ControlState_PropertyChanged(sender, args, wrapper);
    }

    private void ControlStateWrapper_Loaded(object sender, RoutedEventArgs e)
    {
        // RelativeSource.Self resolves the path against this wrapper, so assigning a new
        // ControlState later re-targets both bindings.
        var visibilityBinding = new Binding("ControlState.Visibility") { RelativeSource = RelativeSource.Self };

        SetBinding(VisibilityProperty, visibilityBinding);

        var enabledBendings = new Binding("ControlState.Enabled") { RelativeSource = RelativeSource.Self };

        SetBinding(IsEnabledProperty, enabledBendings);

        // A null or empty label leaves whatever text the content already shows.
        if (ControlState != null && !string.IsNullOrEmpty(ControlState.Label))
        {
            SetLabelInControl(this, ControlState);
        }
    }

    private static void ControlState_PropertyChanged(object sender, PropertyChangedEventArgs e, UserControl userControl)
    {
        var state = sender as IControlState;
        if (state == null)
            return;

        // Case-insensitive, so both "Label" and "label" match. Anything other than a label change,
        // or a change to a null label, returns here.
        if (!string.Equals(e.PropertyName, "label", StringComparison.InvariantCultureIgnoreCase) || e.GetNewValue(sender) == null)
            return;

        SetLabelInControl(userControl, state);
    }

    private static void SetLabelInControl(UserControl userControl, IControlState state)
    {
        
        // Only the first TextBlock found depth-first is changed, because every branch ends in the
        // break below.
        foreach (var textBlock in FindVisualChildren<TextBlock>(userControl))
        {
            if (state.Label.Contains("<l") && state.Label.Contains("/>") && textBlock != null)
            {
                // Code for parsing out a subscript l for length.
                var locationOfLengthSymbol = state.Label.IndexOf("<l ", StringComparison.Ordinal);
                var closeLengthSymbol = state.Label.IndexOf("/>", StringComparison.Ordinal);

                // If "/>" comes before "<l ", the TextBlock is left as it was and the search
                // stops.
                if (closeLengthSymbol <= locationOfLengthSymbol)
                    break;

                // Clearing first removes any runs left over from an earlier subscript label.
                textBlock.Inlines.Clear();
                textBlock.Inlines.Add(state.Label.Substring(0, locationOfLengthSymbol));

                // Example: for "Span <l x/>", "<l " is found at 5 and "/>" at 9. "Span " stays
                // normal, and the 9-point subscript run holds characters 8 to 9, which is "x".
                var run = new Run(state.Label.Substring(locationOfLengthSymbol + 3,
                    closeLengthSymbol - (locationOfLengthSymbol + 3)))
                {
                    BaselineAlignment = BaselineAlignment.Subscript,
                    FontSize = 9
                };

                textBlock.Inlines.Add(run);
            }
            else
            {
                textBlock.Text = state.Label;
            }

            break;
        }
    }

    /// <summary>
    /// Walks the visual tree lazily and depth-first, yielding each match before its descendants. A
    /// null root yields nothing.
    /// </summary>
    public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj)
        where T : DependencyObject
    {
        if (depObj != null)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);
                if (child is T)
                {
                    yield return (T)child;
                }

                foreach (var childOfChild in FindVisualChildren<T>(child))
                {
                    yield return childOfChild;
                }
            }
        }
    }
}
