/*
 * Code-behind for the wizard view; its constructor only builds the control's XAML-defined content
 * through InitializeComponent.
 */
using PropertyTools.Wpf;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
	/// <summary>
	/// Interaction logic for WizardView.xaml
	/// </summary>
	public partial class WizardView : UserControl
	{
		public WizardView()
		{
			this.InitializeComponent();
		}
	}
}
