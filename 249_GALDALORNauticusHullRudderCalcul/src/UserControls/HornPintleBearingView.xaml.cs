using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for HornPintleBearingView.xaml
    /// </summary>
    public partial class HornPintleBearingView : IUserControl
    {
        /// <summary>
        /// A plain host for the generic data control; its content comes entirely from the data
        /// context.
        /// </summary>
        public HornPintleBearingView()
        {
            InitializeComponent();
        } //HornPintleBearingView
    } //class
} //ns
