using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for NeckBearingView.xaml
    /// </summary>
    public partial class NeckBearingView : IUserControl
    {
        /// <summary>
        /// A plain host for the generic data control; its content comes entirely from the data
        /// context.
        /// </summary>
        public NeckBearingView()
        {
            InitializeComponent();
        } //NeckBearingView
    } //class
} //ns
