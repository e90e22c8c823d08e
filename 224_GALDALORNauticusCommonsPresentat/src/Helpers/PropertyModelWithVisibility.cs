/*
 * Extends the property grid's property model with a Visibility dependency property, so a row's
 * visibility can be set, styled or bound like any other WPF property. Rows are visible by default.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Helpers
{
    public class PropertyModelWithVisibility : PropertyModel
    {
        public PropertyModelWithVisibility()
        {

        }

        /// <summary>
        /// Registered with Visible as the default, so a row that never sets this value stays shown.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(PropertyModelWithVisibility), new PropertyMetadata(Visibility.Visible, VisibilityPropertyChanged));

        private static void VisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Defines the visibility of the row.
        /// </summary>
        /// <remarks>Use <see cref="VisibilityProperty"/>.</remarks>
        public Visibility Visibility
        {
            // The wrapper goes through GetValue and SetValue, so values set in code and values
            // from bindings or styles share one store.
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }


    }

}
