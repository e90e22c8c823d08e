using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// The outer shell dialog: the shell's name and its section curves, applied through OuterShellViewModel.
    /// </summary>
    public partial class OuterShellView : UserControl
    {
        public OuterShellView(OuterShellViewModel viewModel) : this()
        {
            DataContext = viewModel;
        }

        public OuterShellView()
        {
            InitializeComponent();
            Loaded += (s, e) => CreateSurfaceViewHelper.View_Loaded(DataContext);
            Unloaded += (s, e) => CreateSurfaceViewHelper.View_Unloaded(DataContext);
            AddHandler(GotFocusEvent, new RoutedEventHandler((s, e) => CreateSurfaceViewHelper.OnGotFocus(DataContext, e.OriginalSource)));
        }

        /// <summary>The view model of the shell, when the view sits inside another dialog with its own data context.</summary>
        public void SetDataContext(object dataContext) => DataContext = dataContext;
    }
}
