/*
 * Backs a toggle-button control with five bindable values: an image plus checked, visible, labels
 * and labels-visibility flags. The control's markup reads these values through the registered
 * dependency properties. The CLR properties are thin `GetValue`/`SetValue` wrappers over those
 * registrations.
 */
using System.Windows;
using System.Windows.Media;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CustomToggleButton.xaml
    /// </summary>
    public partial class CustomToggleButton 
    {
        public CustomToggleButton()
        {
            InitializeComponent();
        }

        public ImageSource ButtonImageProperty
        {
            // Bindings, styles and XAML write through `ButtonImagePropertyProperty` directly, not
            // through this wrapper, so logic added to these accessors would not run for them.
            get { return (ImageSource)GetValue(ButtonImagePropertyProperty); }
            set { SetValue(ButtonImagePropertyProperty, value); }
        }

       public bool IsCheckedProperty
       {
           // The cast cannot fail on an unset value, because a `bool` registration without
           // metadata defaults to `false` rather than null.
           get { return (bool) GetValue(IsCheckedPropertyProperty); }
           set { SetValue(IsCheckedPropertyProperty, value); }
       }

       public bool VisibleProperty
       {
           get { return (bool)GetValue(VisiblePropertyProperty); }
           set { SetValue(VisiblePropertyProperty, value); }
       }

       public bool LabelsProperty
       {
           get { return (bool)GetValue(LabelsPropertyProperty); }
           set { SetValue(LabelsPropertyProperty, value); }
       }

       public bool LabelsVisibilityProperty
       {
           get { return (bool)GetValue(LabelsVisibilityPropertyProperty); }
           set
           {
               // Keep this setter a plain `SetValue`, because WPF bindings bypass it and any extra
               // work here would only happen for code-side assignments.
               SetValue(LabelsVisibilityPropertyProperty, value);
           }
        }

        /// <summary>
        /// No metadata is given, so the default image is null and no change callback or coercion
        /// runs.
        /// </summary>
        public static readonly DependencyProperty ButtonImagePropertyProperty =
            DependencyProperty.Register("ButtonImageProperty", typeof(ImageSource), typeof(CustomToggleButton));

        /// <summary>
        /// Each bool registration below likewise defaults to `false` with no callbacks.
        /// </summary>
        public static readonly DependencyProperty IsCheckedPropertyProperty =
            DependencyProperty.Register("IsCheckedProperty", typeof(bool), typeof(CustomToggleButton));

        public static readonly DependencyProperty VisiblePropertyProperty =
            DependencyProperty.Register("VisibleProperty", typeof(bool), typeof(CustomToggleButton));

        public static readonly DependencyProperty LabelsPropertyProperty =
            DependencyProperty.Register("LabelsProperty", typeof(bool), typeof(CustomToggleButton));

        public static readonly DependencyProperty LabelsVisibilityPropertyProperty =
            DependencyProperty.Register("LabelsVisibilityProperty", typeof(bool), typeof(CustomToggleButton));

    }
}
