/*
 * Code-behind for the bitmap collection panel. Each instance builds its own
 * BitmapCollectionPropertiesViewModel as DataContext, so each view subscribes to selection
 * messages separately.
 */
namespace GALDALOR.Commons.BitmapPlugin.Views
{
    using System.Windows.Controls;
    using global::GALDALOR.Commons.Plugin.Interfaces;
    using global::GALDALOR.Commons.BitmapPlugin.ViewModel;

    public partial class BitmapCollectionPropertiesView : UserControl, IUserControl
    {
        public BitmapCollectionPropertiesView()
        {
            InitializeComponent();
            this.DataContext = new BitmapCollectionPropertiesViewModel();
        }

        object IUserControl.Tag => this.Tag;
    }
}
