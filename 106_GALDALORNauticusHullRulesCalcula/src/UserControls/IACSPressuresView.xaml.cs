/*
 * Code-behind that only loads this control's XAML and satisfies IUserControl by forwarding its
 * explicit Tag member to the inherited WPF Tag property.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
	/// <summary>
	/// Interaction logic for IACSPressuresView.xaml
	/// </summary>
	public partial class IACSPressuresView : UserControl, IUserControl
	{

        public IACSPressuresView()
		{
			InitializeComponent();
		}

        object IUserControl.Tag { get { return Tag; } }
    }

}
