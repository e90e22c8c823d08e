/*
 * Code-behind for the plane-surface creation view, together with CreateSurfaceViewHelper, whose
 * static methods are shared by the surface creation views. Loading marks the
 * CreateSurfaceBaseViewModel active and validates it, and focus changes choose which expression is
 * selected and restore the preview. Unloading clears the selection before deactivating. Escape
 * cancels through CreatePlaneSurfaceViewModel.
 */
using System.Windows;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for CreatePlaneSurfaceView.xaml
    /// </summary>
    public partial class CreatePlaneSurfaceView              
    {
        public CreatePlaneSurfaceView()
        {
            InitializeComponent();

            Loaded += View_Loaded;
            Unloaded += View_Unloaded;

            KeyDown += CreatePlaneSurfaceView_KeyDown;
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.View_Loaded(this.DataContext);
        }

        private void View_Unloaded(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.View_Unloaded(this.DataContext);
        }

        private void CreatePlaneSurfaceView_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                (this.DataContext as ViewModel.CreatePlaneSurfaceViewModel)?.Cancel();
                // Marking the key handled stops Escape from travelling further up the element
                // tree.
                e.Handled = true;
            }
        }
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            CreateSurfaceViewHelper.OnGotFocus(this.DataContext, e.OriginalSource);
        }
    }

    /// <summary>
    /// Each method does nothing unless the DataContext derives from CreateSurfaceBaseViewModel.
    /// </summary>
    public class CreateSurfaceViewHelper
    {
        public static void View_Loaded(object dataContext)
        {
            if (dataContext is ViewModel.CreateSurfaceBaseViewModel viewmodel)
            {
                viewmodel.IsActive = true;
                viewmodel.ValidateOnLoaded(); 
            }
        }

        public static void View_Unloaded(object dataContext)
        {
            if (dataContext is ViewModel.CreateSurfaceBaseViewModel viewmodel)
            {
                // The selected expression is cleared before IsActive is set to false.
                viewmodel.SetSelectedExpression(null);
                viewmodel.IsActive = false;
            }
        }

        public static void OnGotFocus(object dataContext, object originalSource)
        {
            if (dataContext is ViewModel.CreateSurfaceBaseViewModel vm)
            {
                // originalSource is the element that actually received focus, so a TextBox nested
                // in a template is still detected. Its DataContext becomes the selected
                // expression, and focus on any other element clears the selection.
                if (originalSource is System.Windows.Controls.TextBox textBox)
                {
                    vm.SetSelectedExpression(textBox.DataContext);
                }
                else
                {
                    vm.SetSelectedExpression(null);
                }

                vm.RestorePreview();
            }
        }
    }
}
