/*
 * WPF control that shows a profile picture and passes its size, axis start offsets and data source
 * to a ProfileControlViewModel it creates as its own DataContext. Setting DataSource builds
 * AxisViewParameters and hands them, with the source, to the view model through SetAxisSource.
 * Later size changes call Resize, but only once the view model has an AxisGeneratorSource. A width
 * or height of 0 means the size is taken from the control's actual size, less a margin and with a
 * minimum.
 */
namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    using System.Windows;
    using System.Windows.Controls;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

    /// <summary>
    /// Interaction logic for ProfileControl.xaml
    /// </summary>
    public partial class ProfileControl : IUserControl
    {
        #region Xaml properties

        public static readonly DependencyProperty ProfileViewTemplateProperty =
            DependencyProperty.Register(
                nameof(ProfileViewTemplate),
                typeof(DataTemplate),
                typeof(ProfileControl));
    
        /// <summary>
        /// This is the only property here with a change callback. ProfileXAxisStart and
        /// ProfileYAxisStart take effect only when DataSource is next set, while width and height
        /// are also re-read on every resize.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register(
                nameof(DataSource), 
                typeof(IAxisGeneratorSource), 
                typeof(ProfileControl),
                new PropertyMetadata(DataSourceProperty_ValueChanged));

        public static readonly DependencyProperty ProfileUnavailableContentProperty =
            DependencyProperty.Register(
                nameof(ProfileUnavailableContent), 
                typeof(ContentControl),
                typeof(ProfileControl), 
                new PropertyMetadata());

        public static readonly DependencyProperty ProfileImageContentProperty =
            DependencyProperty.Register(
                nameof(ProfileImageContent), 
                typeof(ContentControl), 
                typeof(ProfileControl), 
                new PropertyMetadata());

        public static readonly DependencyProperty ProfileUnavailableProperty =
            DependencyProperty.Register(
                nameof(ProfileUnavailable), 
                typeof(bool), 
                typeof(ProfileControl), 
                new PropertyMetadata(false));

        /// <summary>
        /// No default is given, so the width defaults to 0 for int, which selects the automatic
        /// width in GetProfileSize.
        /// </summary>
        public static readonly DependencyProperty ProfileWidthProperty =
            DependencyProperty.Register(
                nameof(ProfileWidth), 
                typeof(int), 
                typeof(ProfileControl),
                new PropertyMetadata());

        /// <summary>
        /// Defaults to 100, so the height is fixed unless it is set to 0 to follow the control's
        /// actual height.
        /// </summary>
        public static readonly DependencyProperty ProfileHeightProperty =
            DependencyProperty.Register(
                nameof(ProfileHeight),
                typeof(int),
                typeof(ProfileControl),
                new PropertyMetadata(100));

        public static readonly DependencyProperty ProfileTypeProperty =
            DependencyProperty.Register(
                nameof(ProfileType),
                typeof(ProfileType),
                typeof(ProfileControl),
                new PropertyMetadata());

        /// <summary>
        /// Read only in SetDataSource, when the view parameters are built.
        /// </summary>
        public static readonly DependencyProperty ProfileXAxisStartProperty =
            DependencyProperty.Register(
                nameof(ProfileXAxisStart),
                typeof(int),
                typeof(ProfileControl),
                new PropertyMetadata());

        public static readonly DependencyProperty ProfileYAxisStartProperty =
            DependencyProperty.Register(
                nameof(ProfileYAxisStart),
                typeof(int),
                typeof(ProfileControl),
                new PropertyMetadata());
        #endregion

        public ProfileControl()
        {
            // The handlers below act only when DataContext is a ProfileControlViewModel; if it is
            // replaced by another type they return without doing anything.
            DataContext = new ProfileControlViewModel();
            InitializeComponent();
            this.SizeChanged += ProfileControl_SizeChanged;
        }
        
        [System.ComponentModel.Bindable(true)]
        public DataTemplate ProfileViewTemplate
        {
            get { return (DataTemplate)GetValue(ProfileViewTemplateProperty); }
            set { SetValue(ProfileViewTemplateProperty, value); }
        }

        [System.ComponentModel.Bindable(true)]
        public IAxisGeneratorSource DataSource
        {
            get { return (IAxisGeneratorSource)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        #region Profile image property wrappers

        public ContentControl ProfileUnavailableContent
        {
            get { return (ContentControl)GetValue(ProfileUnavailableContentProperty); }
            set { SetValue(ProfileUnavailableContentProperty, value); }
        }

        public ContentControl ProfileImageContent
        {
            get { return (ContentControl)GetValue(ProfileImageContentProperty); }
            set { SetValue(ProfileImageContentProperty, value); }
        }

        public bool ProfileUnavailable
        {
            get { return (bool)GetValue(ProfileUnavailableProperty); }
            set { SetValue(ProfileUnavailableProperty, value); }
        }

        /// <summary>
        /// The getter always returns a value because the property is stored as int, which is why
        /// callers can read .Value directly.
        /// </summary>
        public int? ProfileWidth
        {
            get { return (int)GetValue(ProfileWidthProperty); }
            set { SetValue(ProfileWidthProperty, value); }
        }

        public int? ProfileHeight
        {
            get { return (int)GetValue(ProfileHeightProperty); }
            set { SetValue(ProfileHeightProperty, value); }
        }

        public ProfileType ProfileType
        {
            get { return (ProfileType)GetValue(ProfileTypeProperty); }
            set { SetValue(ProfileTypeProperty, value); }
        }

        public int ProfileXAxisStart
        {
            get { return (int)GetValue(ProfileXAxisStartProperty); }
            set { SetValue(ProfileXAxisStartProperty, value); }
        }

        public int ProfileYAxisStart
        {
            get { return (int)GetValue(ProfileYAxisStartProperty); }
            set { SetValue(ProfileYAxisStartProperty, value); }
        }

        #endregion Profile image property wrappers

        /// <summary>
        /// IUserControl interface implementation
        /// </summary>
        object IUserControl.Tag
        {
            // Exposes the FrameworkElement Tag through the interface.
            get { return this.Tag; }
        }

        private void ProfileControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            int? profileWidth, profileHeight;
            GetProfileSize(this, out profileWidth, out profileHeight);

            var viewModel = DataContext as ProfileControlViewModel;

            if (viewModel == null)
            {
                return;
            }

            // Before a data source has been set the view model has nothing to resize, so size
            // changes are ignored.
            if (viewModel.AxisGeneratorSource == null)
            {
                return;
            }

            viewModel?.Resize(profileWidth.Value, profileHeight.Value);
        }

        private static void DataSourceProperty_ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var profileControl = d as ProfileControl;

            if (profileControl == null)
            {
                return;
            }

            var axisGeneratorSource = e.NewValue as IAxisGeneratorSource;

            // A null value, or one that is not an IAxisGeneratorSource, is ignored, so clearing
            // DataSource leaves the view model with its previous source.
            if (axisGeneratorSource == null)
            {
                return;
            }

            SetDataSource(profileControl, axisGeneratorSource);
        }

        private static void SetDataSource(ProfileControl profileControl, IAxisGeneratorSource axisGeneratorSource)
        {
            int? profileWidth, profileHeight;
            GetProfileSize(profileControl, out profileWidth, out profileHeight);

            var viewModel = profileControl.DataContext as ProfileControlViewModel;

            if (viewModel == null)
            {
                return;
            }
            // Uses the size from GetProfileSize and the current axis start values; the view model
            // receives both together with the new source.
            var axisViewParameters = new ProfileControlViewModel.AxisViewParameters(profileWidth.Value, profileHeight.Value,
                profileControl.ProfileXAxisStart, profileControl.ProfileYAxisStart);
            viewModel.SetAxisSource(axisViewParameters, axisGeneratorSource);
        }

        /// <summary>
        /// A non-zero ProfileWidth or ProfileHeight is returned unchanged; 0 means the value is
        /// derived from the rendered size.
        /// </summary>
        private static void GetProfileSize(ProfileControl profileControl, out int? profileWidth, out int? profileHeight)
        {
            profileWidth = profileControl.ProfileWidth;
            if(profileWidth == 0)
            {
                // Example: an ActualWidth of 800 gives 550, and an ActualWidth of 400 gives 150,
                // which is raised to the minimum of 300. Before layout ActualWidth is 0, which
                // also gives 300.
                profileWidth = (int) profileControl.ActualWidth - 250;
                profileWidth = profileWidth < 300 ? 300 : profileWidth;
            }

            profileHeight = profileControl.ProfileHeight;
            if(profileHeight == 0)
            {
                // Example: an ActualHeight of 300 gives 260, and an ActualHeight of 120 gives 80,
                // which is raised to the minimum of 100.
                profileHeight = (int) profileControl.ActualHeight - 40;
                profileHeight = profileHeight < 100 ? 100 : profileHeight;
            }
        }

        /// <summary>
        /// Asks the view model to refresh its content using whatever source and size it already
        /// holds.
        /// </summary>
        private void ProfileControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProfileControlViewModel;
            if (viewModel == null)
            {
                return;
            }

            viewModel.Refresh();
        }
    }
}
