/*
 * A template file entry; it passes its path to FileItemViewModel and adds nothing.
 */
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	public class TemplateFileViewModel : FileItemViewModel
	{
		public TemplateFileViewModel(string filePath)
			: base(filePath)
		{
		}
	}
}
