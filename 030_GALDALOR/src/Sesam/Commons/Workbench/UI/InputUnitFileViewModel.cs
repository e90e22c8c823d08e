/*
 * Wraps an input unit definition file path as a list item and adds nothing to the base file item.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class InputUnitFileViewModel : FileItemViewModel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filePath">Template file path.</param>
        public InputUnitFileViewModel(string filePath) : base(filePath)
        {
        }
    }
}
