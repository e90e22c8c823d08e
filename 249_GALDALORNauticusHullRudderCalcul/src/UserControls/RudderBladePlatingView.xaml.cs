using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RudderBladePlatingView.xaml
    /// </summary>
    public partial class RudderBladePlatingView : IUserControl
    {
        /// <summary>
        /// A plain host for the generic data control; its fields are supplied by the data context.
        /// </summary>
        public RudderBladePlatingView()
        {
            InitializeComponent();
        } //RudderBladePlatingView
    } //class
} //ns
