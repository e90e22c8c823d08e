/*
 * Code-behind for the view that Extension registers with ElementModelConceptViewModelExtender; the
 * constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace GALDALOR.HydroD.UI.Extenders
{
	/// <summary>
	/// Interaction logic for ElementModelConceptViewModelExtenderView.xaml
	/// </summary>
	public partial class ElementModelConceptViewModelExtenderView : UserControl
	{
		public ElementModelConceptViewModelExtenderView()
		{
			this.InitializeComponent();
		}
	}
}
