/*
 * Code-behind for a drawings panel that feeds its DrawingsViewModel two things. It pushes the
 * current pixel height of ImageContainer on load, on resize and on selection change. It also
 * passes on the paths of supported files dropped from the file system. In offline mode the
 * constructor returns before InitializeComponent, so the control shows no XAML content and wires
 * no Loaded handler.
 */
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using GALDALOR.NMCP.Explorer.Services;

namespace GALDALOR.NMCP.Explorer.View
{
    public partial class DrawingsView : UserControl
    {
        public DrawingsView()
        {
            if (OfflineService.IsOffline)
                return;

            InitializeComponent();

            this.Loaded += DrawingsView_Loaded;
        }

        private void DrawingsView_Loaded(object sender, RoutedEventArgs e)
        {
            RedrawDrawingArea();
        }

        private void ImagePanelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            RedrawDrawingArea();
        }

        private void DrawingItemChanged(object sender, SelectionChangedEventArgs e)
        {
            RedrawDrawingArea();
        }
        /// <summary>
        /// Drag enter and drag over apply the same rule, so the cursor shows Copy only for file
        /// drops, both on entry and while moving.
        /// </summary>
        private void DragEnterDrawing(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = true;
        }

        private void DragOverDrawing(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = true;
        }

        private void DropDrawing(object sender, DragEventArgs e)
        {
            if (this.DataContext is DrawingsViewModel viewModel && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var droppedFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                // Unsupported files are filtered out with Util.IsSupportedDrawingFile; if GetData
                // yields no string array, fileToAdd is null and that null is what AddDrawing
                // receives.
                var fileToAdd = droppedFiles?.ToList().Where(f => Util.IsSupportedDrawingFile(f))?.ToArray();
                viewModel.AddDrawing(fileToAdd);
                e.Handled = true;
            }
        }

        /// <summary>
        /// ActualHeight is a double and the cast truncates it toward zero, e.g. 412.7 becomes 412;
        /// nothing happens when DataContext is not a DrawingsViewModel.
        /// </summary>
        private void RedrawDrawingArea()
        {
            if (this.DataContext is DrawingsViewModel viewModel)
            {
                viewModel.ImagePanelHeight = (int)ImageContainer.ActualHeight;
            }
        }
    }
}
