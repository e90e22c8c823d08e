using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for HeelPintleCouplingView.xaml
    /// </summary>
    public partial class HeelPintleCouplingView : IUserControl
    {
        /// <summary>
        /// A plain host for the generic data control; its fields are supplied by the data context.
        /// </summary>
        public HeelPintleCouplingView()
        {
            InitializeComponent();
        } //HeelPintleCouplingView
    } //class
} //ns
