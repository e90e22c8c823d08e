/*
 * Shows the name and outline of the selected opening template, and binds its XAML to itself
 * through GraphicsPathData. The property has no notification of its own, so the CurrentSelected
 * setter raises PropertyChanged by hand after replacing the path.
 */
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for OpeningsPropertyView.xaml
    /// </summary>
    public partial class OpeningsPropertyView : UserControl, IUserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// This path is shown when nothing is selected, and the setter restores it when the
        /// selection is cleared.
        /// </summary>
        public string GraphicsPathData { get; set; } = "M480,500 h10 m10,0 h10 m10,0 h10 m0,10";

        public OpeningsPropertyView()
        {
            InitializeComponent();
            DataContext = this;
        }

        OpeningTemplate _current;
        /// <summary>
        /// The property is write-only; the label is set directly, while the path reaches the view
        /// only through the PropertyChanged event raised below.
        /// </summary>
        public OpeningTemplate CurrentSelected 
        { 
            set
            {
                _current = value;

                if (_current != null)
                {
                    lableName.Content = _current.mName;
                    // The arguments 0.4, 1000 and 1000 are passed to GetGraphicsPathData
                    // unchanged.
                    GraphicsPathData = _current.GetGraphicsPathData(0.4, 1000, 1000); 
                }
                else
                {
                    lableName.Content = string.Empty;
                    GraphicsPathData = "M480,500 h10 m10,0 h10 m10,0 h10 m0,10";
                }

                OnPropertyChanged(nameof(GraphicsPathData));
            }
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
