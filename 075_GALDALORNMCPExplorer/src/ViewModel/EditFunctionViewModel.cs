using System.Collections.Generic;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// The add/modify function dialog: the function's long and short names and its icon, taken from the function
    /// being modified; the caller writes them back when the dialog is accepted.
    /// </summary>
    public class EditFunctionViewModel : NotifyPropertyChangedBase
    {
        private IMachineryFunction _currentFunction;

        public string Title { get; set; }

        public string LongName { get; set; }

        public string ShortName { get; set; }

        /// <summary>
        /// A new function gets the default folder icon.
        /// </summary>
        public string IconKey { get; set; } = "DefaultFunction";

        /// <summary>
        /// The icons a function can take.
        /// </summary>
        public IList<IconAdapter> Icons => Util.CustomizedImages;

        public IMachineryFunction CurrentFunction
        {
            get => _currentFunction;
            set
            {
                _currentFunction = value;
                LongName = value?.DisplayName;
                ShortName = value?.ShortName;
                IconKey = value?.IconKey;
            }
        }
    }
}
