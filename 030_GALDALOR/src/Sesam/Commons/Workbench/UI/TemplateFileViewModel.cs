using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Template file view model.
    /// </summary>
    public class TemplateFileViewModel : FileItemViewModel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filePath">Template file path.</param>
        public TemplateFileViewModel(string filePath) : base(filePath)
        {
        }
    }
}
