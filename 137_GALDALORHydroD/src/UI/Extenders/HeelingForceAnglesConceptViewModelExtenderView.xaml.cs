/*
 * Code-behind for the extender's view; its constructor only loads the layout defined in XAML
 * through InitializeComponent.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace GALDALOR.HydroD.UI.Extenders
{
    /// <summary>
    /// HeelingForceAnglesConceptViewModelExtender.xaml 的交互逻辑
    /// </summary>
    public partial class HeelingForceAnglesConceptViewModelExtenderView : UserControl
    {
        public HeelingForceAnglesConceptViewModelExtenderView()
        {
            InitializeComponent();
        }
    }
}
