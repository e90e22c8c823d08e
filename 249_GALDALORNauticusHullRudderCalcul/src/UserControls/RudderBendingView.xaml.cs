using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RudderBendingView.xaml
    /// </summary>
    public partial class RudderBendingView : IUserControl
    {
        /// <summary>
        /// A plain host for the generic data control; its content comes entirely from the data
        /// context.
        /// </summary>
        public RudderBendingView()
        {
            InitializeComponent();
        } //RudderBendingView
    } //class
} //ns
