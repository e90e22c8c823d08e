/*
 * Code-behind for the view that Extension registers with SectionModelConceptViewModelExtender; the
 * constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace GALDALOR.HydroD.UI.Extenders
{
	/// <summary>
	/// Interaction logic for SectionModelConceptViewModelExtenderView.xaml
	/// </summary>
	public partial class SectionModelConceptViewModelExtenderView : UserControl
	{
		public SectionModelConceptViewModelExtenderView()
		{
			this.InitializeComponent();
		}
	}
}
