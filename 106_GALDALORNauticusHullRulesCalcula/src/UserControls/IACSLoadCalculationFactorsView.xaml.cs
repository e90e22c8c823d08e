/*
 * Code-behind for a WPF user control: the constructor loads the XAML layout, and IUserControl.Tag
 * is implemented explicitly by returning the inherited FrameworkElement Tag property.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
	/// <summary>
	/// Interaction logic for IACSLoadCalculationFactorsView.xaml
	/// </summary>
	public partial class IACSLoadCalculationFactorsView : UserControl, IUserControl
	{

        public IACSLoadCalculationFactorsView()
		{
			InitializeComponent();
		}

        object IUserControl.Tag { get { return Tag; } }
    }

}
