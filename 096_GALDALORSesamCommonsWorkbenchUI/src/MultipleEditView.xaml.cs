/*
 * Code-behind for a WPF user control whose constructor only loads the XAML layout through
 * InitializeComponent; it adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Presentation.Controls;
using GALDALOR.Sesam.Commons.PresentationCore;
using PropertyTools.DataAnnotations;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	/// <summary>
	///  Interaction logic for MultipleEditView.xaml
	/// </summary>
	public partial class MultipleEditView : UserControl
	{
		public MultipleEditView()
		{
			this.InitializeComponent();
		}
	}
}
