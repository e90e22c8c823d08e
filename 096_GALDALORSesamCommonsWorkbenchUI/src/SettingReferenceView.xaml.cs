/*
 * Code-behind for the setting reference view; its constructor only loads the XAML-defined layout
 * and adds no logic.
 */
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Interaction logic for SettingReferenceView.xaml
    /// </summary>
    public partial class SettingReferenceView
    {
        #region Construction
        public SettingReferenceView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
