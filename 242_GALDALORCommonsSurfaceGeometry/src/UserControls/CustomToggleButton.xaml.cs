/*
 * Code-behind for a toggle-button control that loads its XAML and defines the dependency
 * properties it exposes for binding. These are an image, two strings for a label and a header, and
 * bool flags for checked state, visibility, labels, label names and their visibility. The class
 * holds no other logic, so values pass between the XAML and its bindings only through these
 * dependency properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for CustomToggleButton.xaml
    /// </summary>
    public partial class CustomToggleButton : UserControl
    {
        /// <summary>
        /// Registered with no metadata, so the image, like ButtonLabel, stays null until it is set
        /// or bound.
        /// </summary>
        public static readonly DependencyProperty ButtonImagePropertyProperty = DependencyProperty.Register("ButtonImageProperty", typeof(ImageSource), typeof(CustomToggleButton));
        public static readonly DependencyProperty ButtonLabelProperty = DependencyProperty.Register("ButtonLabelProperty", typeof(string), typeof(CustomToggleButton));
        /// <summary>
        /// The bool properties registered without PropertyMetadata default to false, so a new
        /// button starts with these flags off until bindings supply values.
        /// </summary>
        public static readonly DependencyProperty IsCheckedPropertyProperty = DependencyProperty.Register("IsCheckedProperty", typeof(bool), typeof(CustomToggleButton));
        public static readonly DependencyProperty VisiblePropertyProperty = DependencyProperty.Register("VisibleProperty", typeof(bool), typeof(CustomToggleButton));
        public static readonly DependencyProperty LabelsPropertyProperty = DependencyProperty.Register("LabelsProperty", typeof(bool), typeof(CustomToggleButton));
        public static readonly DependencyProperty LabelsVisibilityPropertyProperty = DependencyProperty.Register("LabelsVisibilityProperty", typeof(bool), typeof(CustomToggleButton));
        public static readonly DependencyProperty LabelNamesPropertyProperty = DependencyProperty.Register("LabelNamesProperty", typeof(bool), typeof(CustomToggleButton));
        public static readonly DependencyProperty LabelNamesVisibilityPropertyProperty = DependencyProperty.Register("LabelNamesVisibilityProperty", typeof(bool), typeof(CustomToggleButton));
        /// <summary>
        /// Given explicit metadata so that VisibleEnabled starts true, unlike the other bool flags.
        /// </summary>
        public static readonly DependencyProperty VisibleEnabledPropertyProperty = DependencyProperty.Register("VisibleEnabledProperty", typeof(bool), typeof(CustomToggleButton), new PropertyMetadata(true));
        /// <summary>
        /// VisibleHeader starts as the text "Visible" when nothing else is set.
        /// </summary>
        public static readonly DependencyProperty VisibleHeaderPropertyProperty = DependencyProperty.Register("VisibleHeaderProperty", typeof(string), typeof(CustomToggleButton), new PropertyMetadata("Visible"));

        public CustomToggleButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The wrappers only call GetValue and SetValue. WPF sets values from XAML and bindings
        /// directly through the dependency property, so extra logic placed in these setters would
        /// not run for those values.
        /// </summary>
        public ImageSource ButtonImageProperty
        {
            get { return (ImageSource)GetValue(ButtonImagePropertyProperty); }
            set { SetValue(ButtonImagePropertyProperty, value); }
        }

        public string ButtonLabel
        {
            get { return(string)GetValue(ButtonLabelProperty); }
            set { SetValue(ButtonLabelProperty, value); }
        }
        public bool IsCheckedProperty
        {
            // The cast to bool cannot meet null because the registration supplies a false default.
            get { return (bool)GetValue(IsCheckedPropertyProperty); }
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
            set { SetValue(LabelsVisibilityPropertyProperty, value); }
        }

        public bool LabelNamesProperty
        {
            get { return (bool)GetValue(LabelNamesPropertyProperty); }
            set { SetValue(LabelNamesPropertyProperty, value); }
        }
        public bool LabelNamesVisibilityProperty
        {
            get { return (bool)GetValue(LabelNamesVisibilityPropertyProperty); }
            set { SetValue(LabelNamesVisibilityPropertyProperty, value); }
        }

        public bool VisibleEnabledProperty
        {
            get { return (bool)GetValue(VisibleEnabledPropertyProperty); }
            set { SetValue(VisibleEnabledPropertyProperty, value); }
        }

        public string VisibleHeaderProperty
        {
            get { return (string)GetValue(VisibleHeaderPropertyProperty); }
            set { SetValue(VisibleHeaderPropertyProperty, value); }
        }
    }
}
