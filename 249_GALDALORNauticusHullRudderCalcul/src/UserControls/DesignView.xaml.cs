using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for DesignView.xaml
    /// </summary>
    public partial class DesignView : IUserControl
    {
        /// <summary>
        /// A plain host for the generic data control; its content comes entirely from the data
        /// context.
        /// </summary>
        public DesignView()
        {
            InitializeComponent();
        } //DesignView
    } //class
} //ns
