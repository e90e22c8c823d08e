/*
 * Code-behind that loads the control's XAML in the constructor and answers the explicit
 * IUserControl.Tag with the inherited WPF Tag value.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
	/// <summary>
	/// Interaction logic for RulesPt5Ch2HGUSView.xaml
	/// </summary>
	public partial class RulesPt5Ch2HGUSView : UserControl, IUserControl
	{

        public RulesPt5Ch2HGUSView()
		{
			InitializeComponent();
		}

        object IUserControl.Tag { get { return Tag; } }
    }

}
