/*
 * Code-behind for a WPF user control that only loads its XAML layout and exposes the control's own
 * Tag through the explicit IUserControl.Tag member.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
	/// <summary>
	/// Interaction logic for DesignView.xaml
	/// </summary>
	public partial class DesignView : UserControl, IUserControl
	{

        public DesignView()
		{
			InitializeComponent();
		}

        object IUserControl.Tag { get { return Tag; } }
    }

}
