using System.Collections.ObjectModel;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;

namespace GALDALOR.Commons.GenericDataControl.Interface
{
    /// <summary>
    /// Actions available in the generic data control
    /// </summary>
    public interface IGenericDataBaseViewModel
    {
        /// <summary>
        /// Observable so bound lists refresh as rule errors are added or cleared.
        /// </summary>
        ObservableCollection<string> RulesErrorList { get; }
         /// <summary>
         /// Missing entries are kept apart from error text, as structured records.
         /// </summary>
         ObservableCollection<GenericDataBaseModel.GenericDataBaseModel.RulesMissingEntry> RulesMissingEntryList { get; }
    }
}
