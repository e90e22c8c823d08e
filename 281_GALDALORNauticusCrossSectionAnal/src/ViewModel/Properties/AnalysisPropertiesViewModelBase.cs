/*
 * Base for analysis property view models, reporting every property as visible and editable;
 * subclasses override either check per property name.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    public abstract class AnalysisPropertiesViewModelBase : Observable, IAnalysisPropertiesViewModel
    {
        public virtual bool IsVisibile(string propertyName)
        {
            return true;
        }

        public virtual bool IsReadOnly(string propertyName)
        {
            return false;
        }
    }
}
