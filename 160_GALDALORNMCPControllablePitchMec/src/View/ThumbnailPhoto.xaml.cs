/*
 * A thumbnail whose radio button marks selection. When the button becomes checked, the control
 * raises ThumbnailClick carrying the image last given to ImageSource, which is kept in Tag for
 * that purpose. ImageName is a dependency property that defaults to an empty string.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View 
{
    /// <summary>
    /// Interaction logic for ThumbnailPhoto.xaml
    /// </summary>
    public partial class ThumbnailPhoto : UserControl
    {
        public ThumbnailPhoto()
        {
            InitializeComponent();
        }
        public ImageSource ImageSource
        {
            set
            {
                // ImageSource is write-only, so Tag holds the value for the checked handler to
                // read back.
                img.Source = value; this.Tag = value;
            }
        }
        public double ImageWidth
        {
            set { this.Width = value; }
        }
        public double ImageHeight
        {
            set { this.Height = value;}
        }
        public event EventHandler<ThumbnailEventArgs> ThumbnailClick;

        /// <summary>
        /// Raised only on checking, not on unchecking; the sender is the radio button, not this
        /// control.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (ThumbnailClick != null)
            {
                ThumbnailClick(sender, new ThumbnailEventArgs { ImageSource = Tag as ImageSource });
            }
        }

        public bool IsSelected
        {
            // An indeterminate (null) radio state reads as not selected.
            get { return rdo.IsChecked ?? false; }
            set { rdo.IsChecked = value; }
        }

        public string ImageName
        {
            get { return (string)GetValue(ImageNameProperty); }
            set { SetValue(ImageNameProperty, value); }
        }

        public static readonly DependencyProperty ImageNameProperty =
           DependencyProperty.Register("ImageName", typeof(string),
            typeof(ThumbnailPhoto), new PropertyMetadata(string.Empty));

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }

    public class ThumbnailEventArgs : EventArgs
    {
        public ImageSource ImageSource { get; set; }
    }
}
