using System.Windows.Controls;

namespace GALDALOR.HydroD.UI.Extenders
{
	/// <summary>
	/// The check box of the visibility extender: shows or hides the concepts below.
	/// </summary>
	public partial class FolderConceptVisibilityExtenderView : UserControl
	{
		public FolderConceptVisibilityExtenderView()
		{
			this.InitializeComponent();
		}
	}
}
