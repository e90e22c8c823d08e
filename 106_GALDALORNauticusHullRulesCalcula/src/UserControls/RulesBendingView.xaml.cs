/*
 * Loads the XAML layout of this user control and implements IUserControl.Tag explicitly, returning
 * the value of the control's inherited Tag property.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
	/// <summary>
	/// Interaction logic for RulesBendingView.xaml
	/// </summary>
	public partial class RulesBendingView : UserControl, IUserControl
	{

        public RulesBendingView()
		{
			InitializeComponent();
		}

        object IUserControl.Tag { get { return Tag; } }
    }

}
