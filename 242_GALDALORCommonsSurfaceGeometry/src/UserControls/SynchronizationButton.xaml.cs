/*
 * A WPF user control that wraps an inner element named FilterSynchronizationButton. It exposes a
 * size and a checked state as dependency properties that can be bound from XAML, and it forwards
 * the inner element's Checked and Unchecked events.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for SynchronizationButton.xaml
    /// </summary>
    public partial class SynchronizationButton : UserControl
    {
        public SynchronizationButton()
        {
            InitializeComponent();
        }

        public double SizeProperty
        {
            get => (double) GetValue(SizePropertyProperty);
            set => SetValue(SizePropertyProperty, value);
        }

        public bool IsCheckedProperty
        {
            get => (bool) GetValue(IsCheckedPropertyProperty);
            set => SetValue(IsCheckedPropertyProperty, value);
        }

        /// <summary>
        /// No metadata is given, so the size defaults to 0.0.
        /// </summary>
        public static readonly DependencyProperty SizePropertyProperty =
            DependencyProperty.Register("SizeProperty", typeof(double), typeof(SynchronizationButton));

        /// <summary>
        /// The checked state defaults to true.
        /// </summary>
        public static readonly DependencyProperty IsCheckedPropertyProperty =
            DependencyProperty.Register("IsCheckedProperty", typeof(bool), typeof(SynchronizationButton), new PropertyMetadata(true));

        /// <summary>
        /// Handlers are attached to the inner element, so the sender they receive is that element
        /// rather than this control.
        /// </summary>
        public event RoutedEventHandler Checked
        {
            add => FilterSynchronizationButton.Checked += value;
            remove => FilterSynchronizationButton.Checked -= value;
        }

        public event RoutedEventHandler Unchecked
        {
            add => FilterSynchronizationButton.Unchecked += value;
            remove => FilterSynchronizationButton.Unchecked -= value;
        }
    }
}
